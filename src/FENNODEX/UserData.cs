/*
 * Keeps a player's profile and ladder standing, plus links to the player's private, in-match and
 * kingdom data objects. ConvertToData builds an instance from a response, and UpdateData later
 * merges a fresh one with the same user number into this one. Both UpdateData and SetTier raise a
 * flag when the maximum tier rises, and it stays set until SetChangedMaxTierComplete clears it.
 * Linked objects are attached and detached only through the link setters and clear methods, and
 * GetUserKingdomNo reads through the kingdom base link.
 */
using QUADABEX;
using Protocol;

namespace FENNODEX
{
    public class UserData : DataPoolingClassBase
    {
        private PrivateUserData _privateUserData;
        private InGameUserData _inGameUserData;
        private KingdomBaseData _kingdomBaseData;
        private KingdomUserData _kingdomUserData;
        private KingdomPrivateUserData _kingdomPrivateUserData;

        private ulong _userNo;
        private string _nickName = string.Empty;
        private string _userID = string.Empty;
        private int _level;

        private LadderTier _maxTier;
        private LadderTier _tier;
        private int _ladderPoint;
        private bool _isChangeMaxTier;

        public UserData(ulong  userNo_, 
                        string nick_, 
                        string userID_,  
                        int    level_, 
                        int    tier_,
                        int    ladderPoint_,
                        int    maxTier_ = -1)
        {
            Debug.LogWarning("Create User Data : " + tier_ + " / " + maxTier_);
            _userNo = userNo_;
            _nickName = nick_;
            _userID = userID_;
            _level = level_;
            _tier = (LadderTier)tier_;
            // A maxTier_ of -1, the default and what ConvertToData passes when the field is
            // absent, is stored as the enum value -1.
            _maxTier = (LadderTier)maxTier_;
            _ladderPoint = ladderPoint_;
        }

        public ulong  userNo       { get { return _userNo; } }
        public string nickName     { get { return _nickName; } } //대문자 닉네임
        public string userID       { get { return _userID; } }   //소문자 ID
        public int    level        { get { return _level; } }

        public LadderTier maxTier         { get { return _maxTier; } }
        public LadderTier tier            { get { return _tier; } }
        public int        ladderPoint     { get { return _ladderPoint; } }
        public bool       isChangeMaxTier { get { return _isChangeMaxTier; } }

        public void SetChangedMaxTierComplete()
        {
            _isChangeMaxTier = false;
        }

        public PrivateUserData privateUserData
        {
            get { return _privateUserData; }
        }

        public InGameUserData inGameUserData
        {
            get { return _inGameUserData; }
        }

        public KingdomBaseData kingdomBaseData
        {
            get { return _kingdomBaseData; }
        }

        public KingdomUserData kingdomUserData
        {
            get { return _kingdomUserData; }
        }

        public KingdomPrivateUserData kingdomPrivateUserData
        {
            get { return _kingdomPrivateUserData; }
        }

        /// <summary>
        /// Only the object reference is stored; reassigning the caller's variable afterwards does
        /// not change this link, while changes made to the object itself are seen through it.
        /// </summary>
        public void SetPrivateUserDataLink(ref PrivateUserData privateUserData_)
        {
            _privateUserData = privateUserData_;
        }

        public void SetInGameUserDataLink(ref InGameUserData inGameUserData_)
        {
            _inGameUserData = inGameUserData_;
        }

        public void SetKingdomBaseDataLink(ref KingdomBaseData kingdomBaseData_)
        {
            _kingdomBaseData = kingdomBaseData_;
        }

        public void SetKingdomUserDataLink(ref KingdomUserData kingdomUserData_)
        {
            _kingdomUserData = kingdomUserData_;
        }

        public void SetKingdomPrivateUserDataLink(ref KingdomPrivateUserData kingdomPrivateUserData_)
        {
            _kingdomPrivateUserData = kingdomPrivateUserData_;
        }

        public void ClearKingdomBaseDataLink()
        {
            _kingdomBaseData = null;
        }

        public void ClearKingdomUserDataLink()
        {
            _kingdomUserData = null;
        }

        public void ClearKingdomPrivateUserDataLink()
        {
            _kingdomPrivateUserData = null;
        }

        public static UserData ConvertToData(HTTPResponse res)
        {
            if (res == null)
                return null;

            var userNo = res.DecodeUInt64("userNo");
            var nick = res.DecodeStr("nick");
            var userID = res.DecodeStr("id");
            var level = res.DecodeInt("level");
            var maxTier = -1;
            // maxTier is decoded only when present; otherwise -1 is passed, which UpdateData then
            // skips because it only accepts values above 0.
            if (!res.IsEmpty("maxTier"))
            {
                maxTier = res.DecodeInt("maxTier");
            }

            var tier = res.DecodeInt("tier");
            var ladderPoint = res.DecodeInt("ladderPoint");

            UserData resultData = new UserData(userNo, nick, userID, level, tier, ladderPoint, maxTier);
            return resultData;
        }

        public void UpdateData(UserData userData)
        {
            // A different user number is logged and the whole update is skipped.
            if (userNo != userData.userNo)
            {
                Debug.LogError("[UserData] UpdateData, userNo is not equal.");
                return;
            }

            // Only a positive incoming maxTier replaces the stored one; it replaces it even when
            // lower but raises the change flag only when higher, e.g. stored 5 and incoming 7 sets
            // the flag and stores 7, while incoming 3 stores 3 without the flag.
            if ((int)userData.maxTier > 0)
            {
                if ((int)this._maxTier < (int)userData.maxTier)
                {
                    _isChangeMaxTier = true;
                    Debug.LogWarning("_isChangeMaxTier : " + _isChangeMaxTier);
                }
                this._maxTier = userData.maxTier;
            }

            // Level, tier and ladder point are copied unconditionally, with none of the range
            // checks SetTier and SetLadderPoint apply.
            this._level = userData.level;
            this._tier = userData.tier;
            this._ladderPoint = userData.ladderPoint;
        }

        public void SetTier(int tier_)
        {
            // Values outside 1 to 109 are ignored; a valid tier above the stored maximum raises
            // the flag and lifts the maximum, e.g. maxTier 5 and tier_ 8 leave both at 8.
            if (tier_ <= 0 || tier_ >= 110)
            {
                return;
            }
            _tier = (LadderTier)tier_;
            if ((int)_maxTier < (int)_tier)
            {
                _isChangeMaxTier = true;
                _maxTier = _tier;
                Debug.Log("[UserData] SetTier, _maxTier up. tier= " + _maxTier);
            }
        }

        public void SetLadderPoint(int ladderPoint_)
        {
            // Negative points are ignored, leaving the previous value; zero is accepted.
            if (ladderPoint_ < 0)
            {
                return;
            }
            _ladderPoint = ladderPoint_;
        }

        public void SetLevel(int level_)
        {
            _level = level_;
        }

        public ulong GetUserKingdomNo()
        {
            // Returns 0 when no kingdom base data is linked, such as after
            // ClearKingdomBaseDataLink.
            if (_kingdomBaseData == null)
            {
                return 0;
            }
            return _kingdomBaseData.kingdomNo;
        }
    }
}
