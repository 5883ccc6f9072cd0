/*
 * Shows one row of the kingdom ranking list from a KingdomRankingData wrapped in
 * KingdomRankingSimpleInfoData. OnInitialize binds the labels, the rank medal sprite, the
 * delta-rank item and the mark item once. OnSetSimpleInfo then writes the rank, medal, mark,
 * level, names, location, member count and score. The stored data backs the kingdomNo property, so
 * that property can be used only after a row has been filled.
 */
namespace FENNODEX
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using QUADABEX;



    /// <summary>
    /// Thin wrapper that carries a KingdomRankingData through the DataStructBase-typed simple info
    /// calls.
    /// </summary>
    public class KingdomRankingSimpleInfoData : DataStructBase
    {
        public KingdomRankingData kingdomRankingData { get; private set; }

        public KingdomRankingSimpleInfoData(KingdomRankingData kingdomRankingData_)
        {
            kingdomRankingData = kingdomRankingData_;
        }
    }
    
    public class KingdomRankingSimpleInfo : QUADABEX.SimpleInfoBase
    {
        /// <summary>
        /// Ids start at 1 and count up to 10. The two parent entries are used as composition
        /// indexes rather than through GetPart.
        /// </summary>
        private enum Parts
        {
            kRankLabel = 1,
            kRankMarkSprite,
            kDeltaRankParent,
            kKingdomMarkItemParent,
            kKingdomLevelLabel,
            kKingdomNameLabel,
            kKingNameLabel,
            kKingdomLocationLabel,
            kKingdomMemberCountLabel,
            kScoreLabel,
        }
        
        private UILabel _rankLabel = null;
        private UISprite _rankMarkSprite = null;
        private DeltaRank _deltaRankItem = null;
        
        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomLevelLabel = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _kingNameLabel = null;
        private UILabel _kingdomLocationLabel = null;
        private UILabel _kingdomMemberCountLabel = null;
        private UILabel _scoreLabel = null;
        
        /// <summary>
        /// Only ranks 1, 2 and 3 have a medal sprite; every other rank hides the sprite.
        /// </summary>
        private static readonly Dictionary<int, string> TOP_RANK_COUNT_MARK_IMAGE_NAME = 
        new Dictionary<int, string>()
        {
            {1, "gold_medal_icon"}, {2, "silver_icon"}, {3, "copper_icon"}
        };

        private KingdomRankingSimpleInfoData _kingdomRankingSimpleInfoData = null;
        public ulong kingdomNo
        {
            get
            {
                return _kingdomRankingSimpleInfoData.kingdomRankingData.kingdomNo;
            }
        }


        public static KingdomRankingSimpleInfo current
        {
            get
            {
                return _current as KingdomRankingSimpleInfo;
            }
        }
        


        protected override void OnInitialize()
        {
            _rankLabel = GetPart<UILabel>((System.Enum)Parts.kRankLabel);
            _rankMarkSprite = GetPart<UISprite>((System.Enum)Parts.kRankMarkSprite);
            // The delta-rank item is found under its parent part and is initialized once here, not
            // on each fill.
            _deltaRankItem = composition[(int)Parts.kDeltaRankParent].GetComponentInChildren<DeltaRank>();
            _deltaRankItem.Initialize();
            _kingdomMarkItem= composition[(int)Parts.kKingdomMarkItemParent].GetComponentInChildren<KingdomMarkItem>();
            _kingdomLevelLabel = GetPart<UILabel>((System.Enum)Parts.kKingdomLevelLabel);
            _kingdomNameLabel = GetPart<UILabel>((System.Enum)Parts.kKingdomNameLabel);
            _kingNameLabel = GetPart<UILabel>((System.Enum)Parts.kKingNameLabel);
            _kingdomLocationLabel = GetPart<UILabel>((System.Enum)Parts.kKingdomLocationLabel);
            _kingdomMemberCountLabel = GetPart<UILabel>((System.Enum)Parts.kKingdomMemberCountLabel);
            _scoreLabel = GetPart<UILabel>((System.Enum)Parts.kScoreLabel);
        }


        protected override void OnSetSimpleInfo(QUADABEX.DataStructBase data)
        {
            _kingdomRankingSimpleInfoData = data as KingdomRankingSimpleInfoData;

            KingdomRankingData kingdomRankingData = _kingdomRankingSimpleInfoData.kingdomRankingData;

            int rank = kingdomRankingData.rank;
            
            _rankLabel.text = rank.ToString();
            
            // For example, rank 2 shows silver_icon and turns the sprite on, while rank 4 finds no
            // key and turns it off. The else branch keeps a medal set by an earlier call from
            // staying visible.
            if (TOP_RANK_COUNT_MARK_IMAGE_NAME.ContainsKey(rank)) 
            {
                _rankMarkSprite.spriteName = TOP_RANK_COUNT_MARK_IMAGE_NAME[rank];
                _rankMarkSprite.gameObject.SetActive(true);
            }
            else
            {
                _rankMarkSprite.gameObject.SetActive(false);
            }
            
            _kingdomMarkItem.SetData(kingdomRankingData.kingdomMarkTableNoDictionary);
            
            // The level is the only argument to the format from UI string entry 432.
            _kingdomLevelLabel.text = string.Format(QUADABEX.TableUIString.GetUIString(432), kingdomRankingData.kingdomLevel);
            _kingdomNameLabel.text = kingdomRankingData.kingdomName;
            _kingNameLabel.text = kingdomRankingData.kingNickName;
            _kingdomLocationLabel.text = kingdomRankingData.kingdomLocation;

            // Shown as current over maximum; for example, 12 and 30 give 12/30.
            _kingdomMemberCountLabel.text = 
                kingdomRankingData.kingdomMemberCount.ToString() + "/" 
                + kingdomRankingData.kingdomMaxMemberCount.ToString();

            _scoreLabel.text = kingdomRankingData.score.ToString();
            
            return;            
        }

        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            base.SetSimpleInfoFuncUnit(func);
        }
    }
}
