/*
 * Plain data records for kingdom features. Each is filled from one server record by a static
 * ConvertToData that returns null for a null response and otherwise copies the decoded fields into
 * a new instance. Most types also have UpdateData, which compares the identifying fields with the
 * incoming record, logs and returns unchanged on a mismatch, and otherwise copies the changeable
 * fields; callers therefore find the stored entry by that key first. KingdomPrivateUserData keeps
 * the local member's donation limits, per-type totals and card likes in lists merged by the same
 * find-then-update pattern, and several records treat absent keys as 0 through IsEmpty.
 */
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Private data of the local member. ConvertToData sets only the four scalar fields; the three
    /// lists start empty and are filled by the Set...Data methods from their own arrays.
    /// </summary>
    public class KingdomPrivateUserData
    {
        public KingdomPrivateUserData(int kingdomLikeLeftCount_ , string kingdomLastDonationRequestTime_ , int kingdomLastDailyRewardTabelNo_ , string kingdomWithdrawTime_)
        {
            _kingdomLikeLeftCount          = kingdomLikeLeftCount_;
            _kingdomLastDonationRequestTime= kingdomLastDonationRequestTime_;
            _kingdomLastDailyRewardTableNo = kingdomLastDailyRewardTabelNo_;
            _kingdomWithdrawTime           = kingdomWithdrawTime_;
        }
        int _kingdomLikeLeftCount = 0;
        string _kingdomLastDonationRequestTime = string.Empty;
        int _kingdomLastDailyRewardTableNo = 0;
        string _kingdomWithdrawTime = string.Empty;
        /// <summary>
        /// One entry per cardTableNo once SetDonationLimitData has merged rows.
        /// </summary>
        List<KingdomDonationLimitData> _kingdomDonationLimitDataList = new List<KingdomDonationLimitData>();
        /// <summary>
        /// One entry per donation type once SetDonationTotalLimitData has merged rows.
        /// </summary>
        List<KingdomDonationTotalLimitData> _kingdomDonationTotalLimitDataList = new List<KingdomDonationTotalLimitData>();
        /// <summary>
        /// One entry per card table number, whichever userNo the rows carry.
        /// </summary>
        List<KingdomMemberCardLikeData> _kingdomMemberCardLikeDataList = new List<KingdomMemberCardLikeData>();

        public int kingdomLikeLeftCount {get {return _kingdomLikeLeftCount;}}
        public string kingdomLastDonationRequestTime {get {return _kingdomLastDonationRequestTime;}}
        public int kingdomLastDailyRewardTableNo {get {return _kingdomLastDailyRewardTableNo;}}
        public string kingdomWithdrawTime {get {return _kingdomWithdrawTime;}}

        public static KingdomPrivateUserData ConvertToData(HTTPResponse res)
        {
            if (res == null) return null;

            // The wire keys differ from the field names: leftLikeCount, lastDonationRequestTime,
            // lastDailyRewardTableNo and withdrawTime.
            int kingdomLikeLeftCount_              = res.DecodeInt("leftLikeCount");
            string kingdomLastDonationRequestTime_ = res.DecodeStr("lastDonationRequestTime");
            int kingdomLastDailyRewardTabelNo_     = res.DecodeInt("lastDailyRewardTableNo");
            string kingdomWithdrawTime_            = res.DecodeStr("withdrawTime");

            KingdomPrivateUserData kingdomPrivateUserDataData = new KingdomPrivateUserData(kingdomLikeLeftCount_ , kingdomLastDonationRequestTime_ , kingdomLastDailyRewardTabelNo_,kingdomWithdrawTime_);

            return kingdomPrivateUserDataData;
        }

        // 기사단 길드원 개인의 기부 요청 시간 갱신
        public void SetKingdomLastIndividualDonationRequestTime(string lastDonationRequestTime)
        {
            _kingdomLastDonationRequestTime = lastDonationRequestTime;
        }

        // 기사단 길드원의 카드별 기부 제한 설정
        public void SetDonationLimitData(HTTPResponse[] responseArray)
        {
            if (responseArray == null) return;

            HTTPResponse res                 = null;
            // The local has the same name as its type. C# binds the ConvertToData call below to
            // the type's static method, so the call works while the local is still null.
            KingdomDonationLimitData KingdomDonationLimitData = null;

            for (int i = 0; i < responseArray.Length; ++i)
            {
                res = responseArray[i];

                KingdomDonationLimitData = KingdomDonationLimitData.ConvertToData(res);

                bool isSame = false;

                // Linear search keyed by cardTableNo: a match is updated in place and ends the
                // search, otherwise the record is appended, so repeated rows for one card collapse
                // into one entry.
                for (int j = 0; j < _kingdomDonationLimitDataList.Count; ++j)
                {
                    if (_kingdomDonationLimitDataList[j].cardTableNo == KingdomDonationLimitData.cardTableNo)
                    {
                        _kingdomDonationLimitDataList[j].UpdateData(KingdomDonationLimitData);
                        isSame = true;
                        break;
                    }
                }

                if(isSame == false)
                {
                    _kingdomDonationLimitDataList.Add(KingdomDonationLimitData);
                }
            }
        }

        // 기사단 나의 등급별 기부 현황 가져오기
        public Dictionary<CardRarity , int> GetDonationCountDictionary()
        {
            // Sums donated quantity per card rarity, taking the rarity from TableCard; cards
            // without a table row are skipped. Two cards of the same rarity with quantities 2 and
            // 3 give that rarity 5, and rarities with no donations are absent from the result
            // rather than 0.
            Dictionary<CardRarity , int> donationDictionary = new Dictionary<CardRarity, int>();

            if(_kingdomDonationLimitDataList == null) return donationDictionary;

            KingdomDonationLimitData donationInfo;
            TableCardData tableData;

            for(int i = 0; i < _kingdomDonationLimitDataList.Count; ++i)
            {
                donationInfo = _kingdomDonationLimitDataList[i];

                tableData = TableCard.GetData(donationInfo.cardTableNo);

                if(tableData == null) continue;

                CardRarity rearity = tableData.rarity;

                if(donationDictionary.ContainsKey(rearity) == false)
                {
                    donationDictionary.Add(rearity , donationInfo.quantity);
                }
                else
                {

                    // A later card of an already seen rarity adds to the running total instead of
                    // replacing it.
                    donationDictionary[rearity] += donationInfo.quantity;
                }
            }

            return donationDictionary;
        }

        // 기사단 길드원의 용병 / 장비에 따른 기부 수량 설정
        public void SetDonationTotalLimitData(HTTPResponse[] responseArray)
        {
            if (responseArray == null) return;

            HTTPResponse res                      = null;
            // Same name-as-type local as in SetDonationLimitData; the call still resolves to the
            // static ConvertToData.
            KingdomDonationTotalLimitData KingdomDonationTotalLimitData = null;

            for (int i = 0; i < responseArray.Length; ++i)
            {
                res = responseArray[i];

                KingdomDonationTotalLimitData = KingdomDonationTotalLimitData.ConvertToData(res);

                bool isSame = false;

                // Merged by donationType, so each type keeps one entry holding the latest daily
                // and total quantities.
                for (int j = 0; j < _kingdomDonationTotalLimitDataList.Count; ++j)
                {
                    if (_kingdomDonationTotalLimitDataList[j].donationType == KingdomDonationTotalLimitData.donationType)
                    {
                        _kingdomDonationTotalLimitDataList[j].UpdateData(KingdomDonationTotalLimitData);
                        isSame = true;
                        break;
                    }
                }

                if(isSame == false)
                {
                    _kingdomDonationTotalLimitDataList.Add(KingdomDonationTotalLimitData);
                }
            }
        }

        // 기사단 일일 타입별 기부 가져오기
        public int GetDonationDailyTotalCount(DonationType donationType)
        {
            // Returns the dailyQuantity of the first entry with the requested type; both a missing
            // type and a type with 0 give 0.
            if(_kingdomDonationTotalLimitDataList == null) return 0;

            KingdomDonationTotalLimitData donationInfo;
            
            for(int i = 0; i < _kingdomDonationTotalLimitDataList.Count; ++i)
            {
                donationInfo = _kingdomDonationTotalLimitDataList[i];

                if(donationInfo.donationType != donationType) continue;

                return donationInfo.dailyQuantity;
            }

            return 0;
        }

        /// <summary>
        /// Merges like rows by cardTableNo alone. userNo is decoded but not used for matching, so
        /// rows for different users on one card share an entry.
        /// </summary>
        public void SetCardLikeData(HTTPResponse[] responseArray)
        {
            if(responseArray == null) return;

            HTTPResponse res                      = null;
            KingdomMemberCardLikeData KingdomMemberCardLikeData = null;

            for(int i = 0; i < responseArray.Length; ++i)
            {
                res                   = responseArray[i];
            
                KingdomMemberCardLikeData = KingdomMemberCardLikeData.ConvertToData(res);

                bool isSame = false;

                for(int j = 0; j < _kingdomMemberCardLikeDataList.Count; ++j)
                {
                    if(_kingdomMemberCardLikeDataList[j].cardTableNo == KingdomMemberCardLikeData.cardTableNo)
                    {
                        // Only the liked flag changes on a match; the stored userNo stays as first
                        // decoded.
                        _kingdomMemberCardLikeDataList[j].UpdateData(KingdomMemberCardLikeData);
                        isSame = true;
                        break;
                    }
                }

                if(isSame == false)
                {
                    _kingdomMemberCardLikeDataList.Add(KingdomMemberCardLikeData);
                }
            }
        }

        // 카드 선호 여부 체크
        public bool IsUserLikeCard(int cardTableNo)
        {
            // A card with no like row counts as not liked.
            if(_kingdomMemberCardLikeDataList == null) return false;

            KingdomMemberCardLikeData kingdomMemberData = null;

            for(int i = 0; i < _kingdomMemberCardLikeDataList.Count; ++i)
            {
                kingdomMemberData = _kingdomMemberCardLikeDataList[i];

                if(kingdomMemberData.cardTableNo == cardTableNo)
                {
                    return kingdomMemberData.liked;                    
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Adds a like count to CardData. The base constructor receives the table number twice, once
    /// widened to ulong and once as int, and the identity check in UpdateData uses the base
    /// originTableNo.
    /// </summary>
    public class KingdomCardData : CardData
    {
        private int _like = 0;

        public int like {get {return this._like;}}

        //기사단 유저 카드 정보
        public KingdomCardData(int tableNo_, int level_, int quantity_ , int like_, int slotCount_) : base((ulong)tableNo_,tableNo_,level_,quantity_,slotCount_)
        {
            _like = like_;
        }

        // 기사단 유저 카드 좋아요 초기화
        // 표시용으로 사용
        public void ResetCardLikeCount()
        {
            this._like = 0;
        }

        public static KingdomCardData ConvertToData(HTTPResponse res)
        {
            if (res == null) return null;

            // Every key is read as an int, including slotCount, which the base constructor
            // receives last.
            int tableNo_  = res.DecodeInt("tableNo");
            int level_    = res.DecodeInt("level");
            int quantity_ = res.DecodeInt("quantity");
            int like_     = res.DecodeInt("like");
            int slotCount = res.DecodeInt("slotCount");

            KingdomCardData kingdomCardData = new KingdomCardData(tableNo_ , level_ , quantity_ , like_ , slotCount);

            return kingdomCardData;
        }

        /// <summary>
        /// Refuses an update whose originTableNo differs and logs it; otherwise UpdateCardData
        /// copies the base fields and the like count is replaced.
        /// </summary>
        public void UpdateData(KingdomCardData kingdomCardData)
        {
            if(this.originTableNo != kingdomCardData.originTableNo)
            {
                Debug.LogError("[KingdomCardData] UpdateData, tableNo is not equal.");
                return;
            }
            UpdateCardData(kingdomCardData);
            this._like = kingdomCardData.like; 
        }
    }

    /// <summary>
    /// Adds nothing to OutGameDeckData; SetKingdomDeckDataDictionary passes unit numbers already
    /// ordered by card index.
    /// </summary>
    public class KingdomDeckData : OutGameDeckData
    {
        public KingdomDeckData(int deckIndex_ , List<ulong> unitNoList) : base(deckIndex_,unitNoList){}
    }


    /// <summary>
    /// Ownership record of a special card, identified by cardTableNo; slotIndex is the only field
    /// UpdateData changes.
    /// </summary>
    public class KingdomSpecialData
    {
        public KingdomSpecialData(int cardTableNo_ , int slotIndex_)
        {
            _cardTableNo = cardTableNo_;
            _slotIndex   = slotIndex_;
        }

        int _cardTableNo = 0;
        int _slotIndex   = -1; // slotIndex == -1 기사단 특성이 아닌경우 , -1 이외는 슬롯 위치에 착용한 특성

        public int cardTableNo { get { return _cardTableNo; } }
        /// <summary>
        /// Only positive values lead SetKingdomSpecialDataListDictionaryWithCardData to equip the
        /// special on its card; SetProductDataList creates specials with slot index 1.
        /// </summary>
        public int slotIndex   { get { return _slotIndex; } }

        public static KingdomSpecialData ConvertToData(HTTPResponse res)
        {
            if (res == null) return null;

            int cardTableNo_     = res.DecodeInt("cardTableNo");
            // The wire key is slotIdx.
            int slotIndex_       = res.DecodeInt("slotIdx");

            KingdomSpecialData kingdomSpecialData = new KingdomSpecialData(cardTableNo_, slotIndex_);

            return kingdomSpecialData;
        }

        public void UpdateData(KingdomSpecialData kingdomSpecialData)
        {
            if(this._cardTableNo != kingdomSpecialData.cardTableNo)
            {
                Debug.LogError("[KingdomSpecialData] UpdateData, _cardTableNo is not equal.");
                return;
            }
            
            // The table number is the identity and is never overwritten.
            _slotIndex  = kingdomSpecialData.slotIndex;
        }
    }

    #region non-unit 관련

    // 기사단 non-unt 용병 정보
    public class KingdomNonUnitCardData
    {
        /// <summary>
        /// Identity is the summon type, decoded from the type key; UpdateData copies only the
        /// level.
        /// </summary>
        private UnitSummonType _unitSummonType;
        private int _unitLevel;

        public KingdomNonUnitCardData(int unitSummonType_, int unitLevel_)
        {
            _unitSummonType = (UnitSummonType)unitSummonType_;
            _unitLevel = unitLevel_;
        }

        public UnitSummonType unitSummonType { get { return _unitSummonType; } }
        public int unitLevel { get { return _unitLevel; } }

        public static KingdomNonUnitCardData ConvertToData(HTTPResponse res)
        {
            if (res == null) return null;

            // The int from the type key is cast to UnitSummonType without checking that it names a
            // defined member.
            int unitSummonType_ = res.DecodeInt("type");
            int unitLevel_ = res.DecodeInt("level");
            KingdomNonUnitCardData kingdomNonUnitCardData
            = new KingdomNonUnitCardData(unitSummonType_, unitLevel_);

            return kingdomNonUnitCardData;
        }


        public void UpdateData(KingdomNonUnitCardData kingdomNonUnitCardData)
        {
            if (this._unitSummonType != kingdomNonUnitCardData.unitSummonType)
            {
                Debug.LogError("[KingdomNonUnitCardData] UpdateData, _unitSummonType is not equal.");
                return;
            }
            this._unitLevel = kingdomNonUnitCardData.unitLevel;
        }
    }

    // 기사단 non-unt 스킨 정보
    public class KingdomNonUnitCostumeData 
    {
        /// <summary>
        /// Identity is the pair of skin type and tableNo; UpdateData refuses a change of either and
        /// then copies only the used flag.
        /// </summary>
        private KingdomSkinType _kingdomSkinType;
        private int _tableNo = 0;
        private bool _used = false;

        public KingdomNonUnitCostumeData(int type_ , int tableNo_ , bool used_)
        {
            _kingdomSkinType = (KingdomSkinType)type_;
            _tableNo = tableNo_;
            _used = used_;
        }

        public KingdomSkinType kingdomSkinType { get { return _kingdomSkinType; } }
        public int tableNo { get { return _tableNo; } }
        public bool used { get { return _used; } }

        public static KingdomNonUnitCostumeData ConvertToData(HTTPResponse res)
        {
            if(res == null) return null;

            int type_    = res.DecodeInt("type");
            int tableNo_ = res.DecodeInt("tableNo");
            // used is read as a bool; in SetKingdomNonUnitCostumeDataListDictionary it is the only
            // value an existing entry takes from a later row.
            bool used_   = res.DecodeBool("used");

            KingdomNonUnitCostumeData kingdomNonUnitCostume = new KingdomNonUnitCostumeData(type_ , tableNo_,used_);

            return kingdomNonUnitCostume;
        }

        public void UpdateData(KingdomNonUnitCostumeData kingdomNonUnitCostumeData)
        {
            if (_kingdomSkinType != kingdomNonUnitCostumeData.kingdomSkinType)
            {
                Debug.LogError("[KingdomNonUnitCostumeData] UpdateData, _kingdomSkinType is not equal.");
                return;
            }

            if (_tableNo != kingdomNonUnitCostumeData.tableNo)
            {
                Debug.LogError("[KingdomNonUnitCostumeData] UpdateData, _tableNo is not equal.");
                return;
            }

            _used = kingdomNonUnitCostumeData.used;

        }
    }

    // 기사단 non-unt 마크 정보
    public class KingdomMarkData 
    {
        /// <summary>
        /// logoType comes from the type key. UpdateData matches on tableNo alone, which is enough
        /// because SetKingdomMarkDataList only compares entries inside one logo type's list, and it
        /// copies only used.
        /// </summary>
        private QUADABEX.LogoType _logoType;
        private int _tableNo = 0;
        private bool _used = false;

        public KingdomMarkData(int logoType_ , int tableNo_, bool used_)
        {
            _logoType = (QUADABEX.LogoType)logoType_;
            _tableNo = tableNo_;
            _used = used_;
        }

        public LogoType logoType { get { return _logoType; } }
        public int tableNo { get { return _tableNo; } }
        public bool used { get { return _used; } }

        public static KingdomMarkData ConvertToData(HTTPResponse res)
        {
            if(res == null) return null;

            int type_    = res.DecodeInt("type");
            int tableNo_ = res.DecodeInt("tableNo");
            // used is what GetKingdomCurrentMarkTableNoDictionary uses to pick the current mark
            // per logo type.
            bool used_   = res.DecodeBool("used");

            KingdomMarkData kingdomNonUnitMark = new KingdomMarkData(type_ , tableNo_,used_);

            return kingdomNonUnitMark;
        }

        public void UpdateData(KingdomMarkData kingdomMarkData)
        {
           if (_tableNo != kingdomMarkData.tableNo)
            {
                Debug.LogError("[KingdomMarkData] UpdateData, _tableNo is not equal.");
                return;
            }

            _used = kingdomMarkData.used;

        }
    }



    #endregion
    // 기사단 유저 재화 데이터
    public class KingdomWealthData
    {
        /// <summary>
        /// The wealth type is decoded from the tableNo key and the amount from quantity as a 64-bit
        /// value. There is no UpdateData; SetKingdomWealthDictionary copies the quantity into its
        /// own dictionary instead of keeping this object.
        /// </summary>
        private WealthType _wealthType;
        private ulong _quantity = 0;

        public KingdomWealthData(int wealthType_ , ulong quantity_)
        {
            _wealthType = (WealthType)wealthType_;
            _quantity = quantity_;
        }

        public WealthType wealthType { get { return _wealthType; } }
        public ulong quantity { get { return _quantity; } }

        public static KingdomWealthData ConvertToData(HTTPResponse res)
        {
            if (res == null) return null;

            int wealthType_        = res.DecodeInt("tableNo");
            ulong quantity_        = res.DecodeUInt64("quantity");

            KingdomWealthData kingdomWealthData = new KingdomWealthData(wealthType_ , quantity_);

            return kingdomWealthData;
        }
    }

    // 좋아하는 카드 정보
    public class KingdomMemberCardLikeData
    {
        /// <summary>
        /// The card number comes from the tableNo key; UpdateData matches on cardTableNo only and
        /// changes only liked.
        /// </summary>
        private ulong _userNo      = 0;
        private int _cardTableNo   = 0;
        private bool _liked = false;

        public KingdomMemberCardLikeData(ulong userNo_ , int cardTableNo_ , bool liked_)
        {
            _userNo        = userNo_;
            _cardTableNo   = cardTableNo_;
            _liked         = liked_;
        }

        public ulong userNo { get { return _userNo; } }
        public int cardTableNo { get { return _cardTableNo; } }
        public bool liked { get { return _liked; } }

        public static KingdomMemberCardLikeData ConvertToData(HTTPResponse res)
        {
            if(res == null) return null;

            ulong userNo_        = res.DecodeUInt64("userNo");
            int cardTableNo_     = res.DecodeInt("tableNo");
            bool liked_          = res.DecodeBool("liked");

            KingdomMemberCardLikeData kingdomPreferenceData = 
            new KingdomMemberCardLikeData(userNo_ , cardTableNo_ , liked_);

            return kingdomPreferenceData;
        }
        public void UpdateData(KingdomMemberCardLikeData kingdomMemberCardLikeData)
        {
            if (_cardTableNo != kingdomMemberCardLikeData.cardTableNo)
            {
                Debug.LogError("[KingdomMemberCardLikeData] UpdateData, _cardTableNo is not equal.");
                return;
            }

            _liked = kingdomMemberCardLikeData.liked;
        }

    }

    // 기사단 히스토리 데이터
    public class KingdomHistoryData
    {
        /// <summary>
        /// Read-only entry of the kingdom's history. Only userNo, nick, type and memberType are
        /// always decoded; every other field is 0 when its key is absent.
        /// </summary>
        private ulong _userNo = 0;
        private string _nick = string.Empty;
        private KingdomHistoryType _historyType;
        private UnitSummonType _cardType;
        private int _cardTableNo = 0;
        private KingdomMemberType _memberType;
        private WealthType _wealthType;
        private int _beforeLevel = 0;
        private int _afterLevel = 0;
        private int _beforeQuantity = 0;
        private int _afterQuantity = 0;


        /// <summary>
        /// The parameter order puts wealthType before cardType; ConvertToData passes them in that
        /// order, and any new caller has to as well.
        /// </summary>
        public KingdomHistoryData(ulong userNo_ , string nick_ , int historyType_  , int wealthType_ , int cardType_ ,    int cardTableNo_ ,
         int memberType_ , int beforeLevel_ , int afterLevel_ , 
        int beforeQuantity_ , int afterQuantity_)
        {
            _userNo             = userNo_;
            _nick               = nick_;
            // Raw ints are cast straight to enums, so a field whose key was absent becomes the
            // enum value 0.
            _historyType        = (KingdomHistoryType)historyType_;
            _wealthType         = (WealthType)wealthType_;
            _cardType           = (UnitSummonType)cardType_;
            _cardTableNo        = cardTableNo_;
            _memberType         = (KingdomMemberType)memberType_;
            _beforeLevel        = beforeLevel_;
            _afterLevel         = afterLevel_;
            _beforeQuantity     = beforeQuantity_;
            _afterQuantity      = afterQuantity_;
        }
        public ulong userNo { get { return _userNo; } }
        public string nick { get { return _nick; } }
        public KingdomHistoryType historyType { get {return this._historyType;}}
        public UnitSummonType cardType { get {return this._cardType;}}
        public int cardTableNo { get {return this._cardTableNo;}}
        public KingdomMemberType memberType { get {return this._memberType;}}
        public WealthType wealthType { get {return this._wealthType;}}
        public int beforeLevel { get { return this._beforeLevel; } }
        public int afterLevel { get { return this._afterLevel; } }
        public int beforeQuantity { get { return this._beforeQuantity; } }
        public int afterQuantity { get { return this._afterQuantity; } }


        public static KingdomHistoryData ConvertToData(HTTPResponse res)
        {
            if (res == null) return null;

            ulong userNo_             = res.DecodeUInt64("userNo");
            string nick_              = res.DecodeStr("nick");
            int historyType_          = res.DecodeInt("type");
            int memberType_          = res.DecodeInt("memberType");

            int wealthType_           = 0;
            // IsEmpty guards each optional key; the value stays 0 when the key is absent or empty.
            if(res.IsEmpty("wealthType") == false)  wealthType_      = res.DecodeInt("wealthType");
            
            int beforeLevel_          = 0;
            if(res.IsEmpty("beforeLevel") == false)  beforeLevel_      = res.DecodeInt("beforeLevel");

            int cardType_          = 0;
            if(res.IsEmpty("cardType") == false)  cardType_      = res.DecodeInt("cardType");
              
            int cardTableNo_          = 0;
            if(res.IsEmpty("cardTableNo") == false)  cardTableNo_      = res.DecodeInt("cardTableNo");
            
            int afterLevel_           = 0;
            if(res.IsEmpty("afterLevel") == false) afterLevel_ = res.DecodeInt("afterLevel");
            
            int beforeQuantity_       = 0;
            if(res.IsEmpty("beforeQuantity") == false)  beforeQuantity_      = res.DecodeInt("beforeQuantity");
            
            int afterQuantity_        = 0;
            if(res.IsEmpty("afterQuantity") == false)  afterQuantity_      = res.DecodeInt("afterQuantity");

            KingdomHistoryData KingdomHistoryData =
            new KingdomHistoryData(userNo_ , nick_ , historyType_, wealthType_, cardType_ , cardTableNo_, memberType_, 
            beforeLevel_ , afterLevel_, beforeQuantity_ , afterQuantity_);

            return KingdomHistoryData;
        }
    }

    /// <summary>
    /// Identity is the schedule type plus no. no, seasonNo and idx are optional and default to 0,
    /// so schedules without a no all share identity 0 within a type.
    /// </summary>
    public class KingdomScheduleData
    {
        KingdomBattleScheduleType _battleScheduleType;

        string _startTime = string.Empty;
        string _endTime = string.Empty;
        ulong _no               = 0;
        ulong _kingdomBattleSeasonNo = 0;
        int _kingdomBattleRoundIndex = 0;


        public KingdomScheduleData 
        (int battleScheduleType_ , string startTime_  , string endTime_ , 
         ulong no_ = 0 , ulong kingdomBattleSeasonNo_ = 0 , int kingdomBattleRoundIndex_ = 0)
        {
            _battleScheduleType     = (KingdomBattleScheduleType)battleScheduleType_;
            _startTime              = startTime_;
            _endTime                = endTime_;
            _no                     = no_;
            _kingdomBattleSeasonNo  = kingdomBattleSeasonNo_;
            _kingdomBattleRoundIndex= kingdomBattleRoundIndex_;
        }

        public KingdomBattleScheduleType battleScheduleType { get { return _battleScheduleType; } }
        public string startTime { get { return _startTime; } }
        public string endTime { get { return _endTime; } }
        public ulong no { get { return _no; }}
        public ulong kingdomBattleSeasonNo {get {return this._kingdomBattleSeasonNo;}}
        public int kingdomBattleRoundIndex {get {return this._kingdomBattleRoundIndex;}} 

        public static KingdomScheduleData ConvertToData(HTTPResponse res)
        {
            if (res == null) return null;

            int    battleScheduleType_      = res.DecodeInt("type");
            string startTime_               = res.DecodeStr("startTime");
            string endTime_                 = res.DecodeStr("endTime");

            ulong no_               = 0;
            // The wire keys are seasonNo and idx for the season and round fields.
            if(res.IsEmpty("no") == false) no_      = res.DecodeUInt64("no");

            ulong kingdomBattleSeasonNo_               = 0;
            if(res.IsEmpty("seasonNo") == false) kingdomBattleSeasonNo_ = res.DecodeUInt64("seasonNo");

            int kingdomBattleRoundIndex_               = 0;
            if(res.IsEmpty("idx") == false) kingdomBattleRoundIndex_ = res.DecodeInt("idx");

            KingdomScheduleData kingdomBattleScheduleData =
            new KingdomScheduleData(battleScheduleType_ , startTime_ , endTime_ , no_,
            kingdomBattleSeasonNo_ , kingdomBattleRoundIndex_);

            return kingdomBattleScheduleData;
        }
        /// <summary>
        /// Copies start and end time, season and round; type and no are the key and are never
        /// changed.
        /// </summary>
        public void UpdateData(KingdomScheduleData kingdomBattleScheduleData)
        {
            if (_battleScheduleType != kingdomBattleScheduleData.battleScheduleType)
            {
                Debug.LogError("[KingdomBattleScheduleData] UpdateData, _battleScheduleType is not equal.");
                return;
            }

            if (_no != kingdomBattleScheduleData.no)
            {
                Debug.LogError("[KingdomBattleScheduleData] UpdateData, _no is not equal.");
                return;
            }

            _startTime = kingdomBattleScheduleData.startTime;
            _endTime = kingdomBattleScheduleData.endTime;
            _kingdomBattleSeasonNo = kingdomBattleScheduleData.kingdomBattleSeasonNo;
            _kingdomBattleRoundIndex = kingdomBattleScheduleData.kingdomBattleRoundIndex;
        }
    }

    // 기사단 기부 제한 카드 정보
    public class KingdomDonationLimitData
    {
        /// <summary>
        /// Matched by cardTableNo; UpdateData changes only quantity and leaves userNo as first
        /// decoded.
        /// </summary>
        private ulong _userNo              = 0;
        private int _cardTableNo           = 0;
        private int _quantity              = 0;

        public KingdomDonationLimitData(ulong userNo_ , int cardTableNo_ , int quantity_)
        {
            _userNo        = userNo_;
            _cardTableNo   = cardTableNo_;
            _quantity      = quantity_;
        }

        public ulong userNo { get { return _userNo; } }
        public int cardTableNo { get { return _cardTableNo; } }
        public int quantity { get { return _quantity; } }

        public static KingdomDonationLimitData ConvertToData(HTTPResponse res)
        {
            if(res == null) return null;

            ulong userNo_        = res.DecodeUInt64("userNo");
            int cardTableNo_     = res.DecodeInt("cardTableNo");
            int quantity_        = res.DecodeInt("quantity");

            KingdomDonationLimitData kingdomDonationLimitData = 
            new KingdomDonationLimitData(userNo_ , cardTableNo_ , quantity_);

            return kingdomDonationLimitData;
        }
        public void UpdateData(KingdomDonationLimitData kingdomDonationLimitData)
        {
            if (_cardTableNo != kingdomDonationLimitData.cardTableNo)
            {
                Debug.LogError("[KingdomDonationLimitData] UpdateData, _cardTableNo is not equal.");
                return;
            }

            _quantity = kingdomDonationLimitData.quantity;
        }
    }

    // 기사단 기부 타입별 토탈 제한 정보
    public class KingdomDonationTotalLimitData
    {
        /// <summary>
        /// Keyed by donation type, decoded from the type key; UpdateData replaces both the daily
        /// and the total quantity.
        /// </summary>
        private ulong _userNo              = 0;
        private DonationType _donationType;
        private int _dailyQuantity         = 0;
        private int _totalQuantity         = 0;

        public KingdomDonationTotalLimitData(ulong userNo_ , int donationType_ , int dailyQuantity_ ,int totalQuantity_)
        {
            _userNo         = userNo_;
            _donationType   = (DonationType)donationType_;
            _dailyQuantity  = dailyQuantity_;
            _totalQuantity  = totalQuantity_;
        }

        public ulong userNo { get { return _userNo; } }
        public DonationType donationType { get { return _donationType; } }
        public int dailyQuantity { get { return _dailyQuantity; } }
        public int totalQuantity { get { return _totalQuantity; } }

        public static KingdomDonationTotalLimitData ConvertToData(HTTPResponse res)
        {
            if(res == null) return null;

            ulong userNo_        = res.DecodeUInt64("userNo");
            int donationType_    = res.DecodeInt("type");
            int dailyQuantity_   = res.DecodeInt("dailyQuantity");
            int totalQuantity_   = res.DecodeInt("totalQuantity");

            KingdomDonationTotalLimitData kingdomDonationTotalLimitData = 
            new KingdomDonationTotalLimitData(userNo_ , donationType_ , dailyQuantity_ , totalQuantity_);

            return kingdomDonationTotalLimitData;
        }
        public void UpdateData(KingdomDonationTotalLimitData kingdomDonationTotalLimitData)
        {
            if (_donationType != kingdomDonationTotalLimitData.donationType)
            {
                Debug.LogError("[KingdomDonationLimitData] UpdateData, _donationType is not equal.");
                return;
            }

            _dailyQuantity = kingdomDonationTotalLimitData.dailyQuantity;
            _totalQuantity = kingdomDonationTotalLimitData.totalQuantity;
        }
    }

    #region Ranking

    /// <summary>
    /// Ranking row keyed by schedule type and the ranking number from the no key. UpdateData
    /// refreshes rank and score only, so kingdomNo and percentage keep their first decoded values.
    /// </summary>
    public class KingdomRankingInfoData
    {
        private KingdomBattleScheduleType _kingdomBattleScheduleType;
        private ulong _rankingNo = 0;
        private ulong _kingdomNo = 0;
        private int _rank = 0;
        private int _score = 0;
        private float _percentage = 0f;

        public KingdomRankingInfoData(int kingdomBattleScheduleType_, ulong rankingNo_, ulong kingdomNo_, 
        int rank_, int score_ , float percentage_)
        {
            _kingdomBattleScheduleType = (KingdomBattleScheduleType)kingdomBattleScheduleType_;
            _rankingNo = rankingNo_;
            _kingdomNo = kingdomNo_;
            _rank = rank_;
            _score = score_;
            _percentage = percentage_;
        }

        public KingdomBattleScheduleType kingdomBattleScheduleType { get { return _kingdomBattleScheduleType; } }
        public ulong rankingNo { get { return _rankingNo; } }
        public ulong kingdomNo { get { return _kingdomNo; } }
        public int rank { get { return _rank; } }
        public int score { get { return _score; } }
        public float percentage { get { return _percentage; } }

        public static KingdomRankingInfoData ConvertToData(HTTPResponse res)
        {
            if (res == null) return null;

            int kingdomBattleScheduleType_ = res.DecodeInt("type");
            ulong rankingNo_ = res.DecodeUInt64("no");
            ulong kingdomNo_ = res.DecodeUInt64("kingdomNo");
            int rank_ = res.DecodeInt("rank");
            int score_ = res.DecodeInt("score");
            // percentage is the only float field and is read with DecodeFloat.
            float percentage_ = res.DecodeFloat("percentage");

            KingdomRankingInfoData kingdomRankingInfoData =
            new KingdomRankingInfoData(kingdomBattleScheduleType_, rankingNo_, kingdomNo_, rank_ , score_ , percentage_);

            return kingdomRankingInfoData;
        }

        public void UpdateData(KingdomRankingInfoData kingdomRankingInfoData)
        {
            if (_kingdomBattleScheduleType != kingdomRankingInfoData.kingdomBattleScheduleType)
            {
                Debug.LogError("[KingdomRankingInfoData] UpdateData, _kingdomBattleScheduleType is not equal.");
                return;
            }

            if (_rankingNo != kingdomRankingInfoData.rankingNo)
            {
                Debug.LogError("[KingdomRankingInfoData] UpdateData, _rankingNo is not equal.");
                return;
            }

            _rank = kingdomRankingInfoData.rank;
            _score = kingdomRankingInfoData.score;
        }
    }

    /// <summary>
    /// Holds lastRankingNo per kingdom and schedule type; both must match in UpdateData, which then
    /// only moves lastRankingNo.
    /// </summary>
    public class KingdomRankingRewardData
    {
        private ulong _kingdomNo = 0;
        private KingdomBattleScheduleType _kingdomBattleScheduleType;
        private ulong _lastRankingNo = 0;

        public KingdomRankingRewardData(ulong kingdomNo_ , int kingdomBattleScheduleType_ , ulong lastRankingNo_)
        {
            _kingdomNo = kingdomNo_;
            _kingdomBattleScheduleType = (KingdomBattleScheduleType)kingdomBattleScheduleType_;
            _lastRankingNo = lastRankingNo_;
        }

        public ulong kingdomNo { get { return _kingdomNo; } }
        public KingdomBattleScheduleType kingdomBattleScheduleType { get { return _kingdomBattleScheduleType; } }
        public ulong lastRankingNo { get { return _lastRankingNo; } }

        public static KingdomRankingRewardData ConvertToData(HTTPResponse res)
        {
            if (res == null) return null;

            ulong kingdomNo_                = res.DecodeUInt64("kingdomNo");
            int kingdomBattleScheduleType_  = res.DecodeInt("type");
            ulong lastRankingNo_            = res.DecodeUInt64("lastRankingNo");

            KingdomRankingRewardData kingdomRankingRewardData =
            new KingdomRankingRewardData(kingdomNo_, kingdomBattleScheduleType_, lastRankingNo_);

            return kingdomRankingRewardData;
        }

        public void UpdateData(KingdomRankingRewardData kingdomRankingRewardData)
        {
            if (_kingdomNo != kingdomRankingRewardData.kingdomNo)
            {
                Debug.LogError("[KingdomRankingRewardData] UpdateData, _kingdomNo is not equal.");
                return;
            }

            if (_kingdomBattleScheduleType != kingdomRankingRewardData.kingdomBattleScheduleType)
            {
                Debug.LogError("[KingdomRankingRewardData] UpdateData, _kingdomBattleScheduleType is not equal.");
                return;
            }

            _lastRankingNo = kingdomRankingRewardData.lastRankingNo;
        }
    }

    /// <summary>
    /// Same shape as KingdomRankingRewardData, but keyed by userNo and schedule type instead of
    /// kingdomNo.
    /// </summary>
    public class KingdomRankingMemberRewardData
    {
        private ulong _userNo = 0;
        private KingdomBattleScheduleType _kingdomBattleScheduleType;
        private ulong _lastRankingNo = 0;

        public KingdomRankingMemberRewardData(ulong userNo_, int kingdomBattleScheduleType_ , ulong lastRankingNo_)
        {
            _userNo = userNo_;
            _kingdomBattleScheduleType = (KingdomBattleScheduleType)kingdomBattleScheduleType_;
            _lastRankingNo = lastRankingNo_;
        }

        public ulong userNo { get { return _userNo; } }
        public KingdomBattleScheduleType kingdomBattleScheduleType { get { return _kingdomBattleScheduleType; } }
        public ulong lastRankingNo { get { return _lastRankingNo; } }

        public static KingdomRankingMemberRewardData ConvertToData(HTTPResponse res)
        {
            if (res == null) return null;

            ulong userNo_                   = res.DecodeUInt64("userNo");
            int kingdomBattleScheduleType_  = res.DecodeInt("type");
            ulong lastRankingNo_            = res.DecodeUInt64("lastRankingNo");

            KingdomRankingMemberRewardData kingdomRankingMemberRewardData =
            new KingdomRankingMemberRewardData(userNo_, kingdomBattleScheduleType_, lastRankingNo_);

            return kingdomRankingMemberRewardData;
        }

        public void UpdateData(KingdomRankingMemberRewardData kingdomRankingMemberRewardData)
        {
            if (_userNo != kingdomRankingMemberRewardData.userNo)
            {
                Debug.LogError("[KingdomRankingMemberRewardData] UpdateData, _userNo is not equal.");
                return;
            }

            if (_kingdomBattleScheduleType != kingdomRankingMemberRewardData.kingdomBattleScheduleType)
            {
                Debug.LogError("[KingdomRankingMemberRewardData] UpdateData, _kingdomBattleScheduleType is not equal.");
                return;
            }

            // Only lastRankingNo changes; userNo and schedule type act as the key and stay fixed.
            _lastRankingNo = kingdomRankingMemberRewardData.lastRankingNo;
        }
    }
    #endregion

}
