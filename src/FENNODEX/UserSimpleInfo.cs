/*
 * Kingdom member entries. KingdomUserSimpleInfoData gathers a user's level, kingdom rank, member
 * type, ladder points, battle counts, round score and donation totals from a UserData, and
 * KingdomUserSimpleInfoBase writes them into its parts. The two concrete classes differ only in
 * their typed current accessor. OnInitialize must run before OnSetSimpleInfo. Labels from the
 * daily battle count onward are optional: any that is null is skipped, so the same code can fill
 * layouts that lack them.
 */
namespace FENNODEX
{
    using System;
    using UnityEngine;
    using QUADABEX;


    /// <summary>
    /// Adds only current, which is null when the base's current entry has another type.
    /// </summary>
    public class KingdomUserSimpleInfo : KingdomUserSimpleInfoBase
    {
        public static KingdomUserSimpleInfo current { get { return _current as KingdomUserSimpleInfo; } }
    }

    
    public class KingdomUserSimpleInfoData: DataStructBase
    {
        public ulong userNo { get; private set; }
        public string userNickname { get; private set; }
        public int userLevel { get; private set; }
        public int ranking { get; private set; }
        public int deltaRanking { get; private set; }
        public KingdomMemberType memberType { get; private set; }
        public int ladderPoint { get; private set; }
        public int totalKingdomScore { get; private set; }
        public int dailyBattleCount { get; private set; }
        public int weeklyBattleCount { get; private set; }
        public int roundScore{ get; private set; }
        public int kingdomDonationQuantity{ get; private set; }
        public int userDonationQuantity{ get; private set; }

        /// <summary>
        /// Most values come from the user's nested kingdomUserData. Level, nickname and ladder
        /// points come from the user itself.
        /// </summary>
        public KingdomUserSimpleInfoData(UserData kingdomUserData)
        {
            userNo = kingdomUserData.userNo;
            userNickname = kingdomUserData.nickName;
            userLevel = kingdomUserData.level;
            ranking = kingdomUserData.kingdomUserData.kingdomMemberKingdomScoreRank;
            // Always 0, since the constructor is the only place it is assigned.
            deltaRanking = 0;
            memberType = kingdomUserData.kingdomUserData.memberType;
            ladderPoint = kingdomUserData.ladderPoint;
            totalKingdomScore = kingdomUserData.kingdomUserData.kingdomBattleTotalScore;
            dailyBattleCount = kingdomUserData.kingdomUserData.dailyKingdomBattleCount;
            weeklyBattleCount = kingdomUserData.kingdomUserData.weeklyKingdomBattleCount;
            roundScore = kingdomUserData.kingdomUserData.kingdomBattleRoundScore;
            kingdomDonationQuantity = kingdomUserData.kingdomUserData.kingdomDonationQuantity;
            userDonationQuantity = kingdomUserData.kingdomUserData.userDonationQuantity;
        }
    }
    
    public class KingdomUserSimpleInfoBase : QUADABEX.SimpleInfoBase
    {
        /// <summary>
        /// Ids run from 1 to 12, then jump to 20 and 21 for the donation labels. The values select
        /// the parts (kDeltaRankParent is used directly as a composition index), so changing a
        /// value rebinds its field.
        /// </summary>
        private enum Parts
        {
            kBaseImage = 1,
            kRank,
            kDeltaRankParent,
            kUserLevel,
            kUserName,
            kMemberTypeIcon,
            kMemberType,
            kKingdomScore,
            kLadderPoint,
            kDailyBattleCount,
            kWeeklyBattleCount,
            kRoundScore,
            kSimpleDonationCount = 20,
            kDetailDonationCount,
        }

        private UISprite _baseImage = null;
        private UILabel _rankLabel = null;
        private DeltaRank _deltaRankItem = null;
        private UILabel _userLevelLabel = null;
        private UILabel _userNameLabel = null;
        
        private UISprite _memberTypeIconSprite = null;
        private UILabel _memberType = null;
        
        private UILabel _kingdomScoreLabel = null;
        private TrophyUIComponent _trophyUIComponent = null;
        
        private UILabel _dailyBattleCountLabel = null;
        private UILabel _weeklyBattleCountLabel = null;
        private UILabel _roundScoreLabel = null;
        
        private UILabel _simpleDonationCountLabel = null;
        private UILabel _detailDonationCountLabel = null;

        private KingdomUserSimpleInfoData _kingdomUserSimpleData = null;

        /// <summary>
        /// Exposes the last data set; it is null before the first OnSetSimpleInfo call.
        /// </summary>
        public KingdomUserSimpleInfoData kingdomUserSimpleData { get { return _kingdomUserSimpleData; } }

        protected override void OnInitialize()
        {
            _baseImage = GetPart<UISprite>((System.Enum)Parts.kBaseImage);
            _rankLabel = GetPart<UILabel>((System.Enum)Parts.kRank);
            
            // The delta-rank item is found under its parent part and is initialized once here.
            _deltaRankItem = composition[(int)Parts.kDeltaRankParent].GetComponentInChildren<DeltaRank>();
            _deltaRankItem.Initialize();
            
            _userLevelLabel = GetPart<UILabel>((System.Enum)Parts.kUserLevel);
            _userNameLabel = GetPart<UILabel>((System.Enum)Parts.kUserName);

            _memberTypeIconSprite = GetPart<UISprite>((System.Enum)Parts.kMemberTypeIcon);
            _memberType = GetPart<UILabel>((System.Enum)Parts.kMemberType);

            _kingdomScoreLabel = GetPart<UILabel>((System.Enum)Parts.kKingdomScore);
            
            // The ladder point part is a TrophyUIComponent, and it is initialized once before any
            // data is set.
            _trophyUIComponent = GetPart<TrophyUIComponent>((System.Enum)Parts.kLadderPoint);
            _trophyUIComponent.Initialize();

            _dailyBattleCountLabel = GetPart<UILabel>((System.Enum)Parts.kDailyBattleCount);
            _weeklyBattleCountLabel = GetPart<UILabel>((System.Enum)Parts.kWeeklyBattleCount);
            _roundScoreLabel = GetPart<UILabel>((System.Enum)Parts.kRoundScore);
            
            _simpleDonationCountLabel = GetPart<UILabel>((System.Enum)Parts.kSimpleDonationCount);
            _detailDonationCountLabel = GetPart<UILabel>((System.Enum)Parts.kDetailDonationCount);
        }

        protected override void OnSetSimpleInfo(QUADABEX.DataStructBase data)
        {
            // Data must be a KingdomUserSimpleInfoData. Any other type becomes null, and the lines
            // below then throw.
            _kingdomUserSimpleData = data as KingdomUserSimpleInfoData;

            _rankLabel.text = _kingdomUserSimpleData.ranking.ToString();
            _userLevelLabel.text = _kingdomUserSimpleData.userLevel.ToString();
            _userNameLabel.text = _kingdomUserSimpleData.userNickname;

            // The icon sprite and the label text for the member type both come from FENNODEXUtil.
            _memberTypeIconSprite.spriteName = FENNODEXUtil.GetKingdomMemberTypeLogoSpriteName(_kingdomUserSimpleData.memberType);
            _memberType.text = FENNODEXUtil.GetKingdomUserMemberTypeName(_kingdomUserSimpleData.memberType);
            
            _kingdomScoreLabel.text = _kingdomUserSimpleData.totalKingdomScore.ToString();
            
            // Ladder points go to the trophy component with an empty second argument.
            _trophyUIComponent.SetData(_kingdomUserSimpleData.ladderPoint, string.Empty);
            
            // From here on, each label is written only when it is not null.
            if(_dailyBattleCountLabel != null)
            {
                _dailyBattleCountLabel.text = _kingdomUserSimpleData.dailyBattleCount.ToString();
            }
            
            if(_weeklyBattleCountLabel != null)
            {
                _weeklyBattleCountLabel.text = _kingdomUserSimpleData.weeklyBattleCount.ToString();
            }
            
            if(_roundScoreLabel != null)
            {
                _roundScoreLabel.text = _kingdomUserSimpleData.roundScore.ToString();
            }

            // The simple donation label shows only the user's own quantity.
            if(_simpleDonationCountLabel != null)
            {
                _simpleDonationCountLabel.text = _kingdomUserSimpleData.userDonationQuantity.ToString();
            }
            
            if(_detailDonationCountLabel != null)
            {
                // Shows the user's donation over the kingdom's; for example, 3 and 50 give 3/50.
                _detailDonationCountLabel.text = 
                    _kingdomUserSimpleData.userDonationQuantity.ToString() + "/" + _kingdomUserSimpleData.kingdomDonationQuantity.ToString();
            }
        }

        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            base.SetSimpleInfoFuncUnit(func);
        }
    }
}
