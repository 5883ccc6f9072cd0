/*
 * Displays one kingdom's entry in a season top-rank detail list.
 * KingdomHallOfFameDetailSimpleInfoData wraps a KingdomSeasonTopRankDetailData for the row.
 * OnInitialize caches the labels and finds the KingdomMarkItem under its parent part.
 * OnSetSimpleInfo writes the rank, mark, formatted level, kingdom and king names, location and
 * score.
 */
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class KingdomHallOfFameDetailSimpleInfoData : DataStructBase
    {
        public KingdomHallOfFameDetailSimpleInfoData(KingdomSeasonTopRankDetailData kingdomSeasonTopRankDetailData_)
        {
            this.kingdomSeasonTopRankDetailData = kingdomSeasonTopRankDetailData_;
        }

        public KingdomSeasonTopRankDetailData kingdomSeasonTopRankDetailData { get; private set; }
    }

    public class KingdomHallOfFameDetailSimpleInfo : SimpleInfoBase
    {
        private enum Parts
        {
            /// <summary>
            /// Numbering starts at 1 and continues in order up to kScroeLabel at 7, matching the
            /// row's parts.
            /// </summary>
            kRankLabel = 1,
            kKingdomMarkItemParent,
            kLevelLabel,
            kKingdomNameLabel,
            kKingNameLabel,
            kKingdomLocationLabel,
            kScroeLabel,
        }

        UILabel _rankLabel = null;
        KingdomMarkItem _kingdomMarkItem = null;
        UILabel _levelLabel = null;
        UILabel _kingdomNameLabel = null;
        UILabel _kingNameLabel = null;
        UILabel _kingdomLocationLabel = null;
        UILabel _scoreLabel = null;

        KingdomHallOfFameDetailSimpleInfoData _kingdomHallOfFameDetailSimpleInfoData = null;

        public static KingdomHallOfFameDetailSimpleInfo current
        {
            get { return _current as KingdomHallOfFameDetailSimpleInfo; }
        }

        public KingdomSeasonTopRankDetailData kingdomSeasonTopRankDetailData
        {
            // Throws if read before data has been set.
            get { return _kingdomHallOfFameDetailSimpleInfoData.kingdomSeasonTopRankDetailData; }
        }

        protected override void OnInitialize()
        {
            _rankLabel = this.GetPart<UILabel>((int)Parts.kRankLabel);
            // The mark item is found as a child component of the numbered part, so it must already
            // exist inside that part.
            _kingdomMarkItem = this.composition[(int)Parts.kKingdomMarkItemParent].GetComponentInChildren<KingdomMarkItem>();
            _levelLabel = this.GetPart<UILabel>((int)Parts.kLevelLabel);
            _kingdomNameLabel = this.GetPart<UILabel>((int)Parts.kKingdomNameLabel);
            _kingNameLabel = this.GetPart<UILabel>((int)Parts.kKingNameLabel);
            _kingdomLocationLabel = this.GetPart<UILabel>((int)Parts.kKingdomLocationLabel);
            _scoreLabel = this.GetPart<UILabel>((int)Parts.kScroeLabel);
        }

        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            // data must be a KingdomHallOfFameDetailSimpleInfoData, or the following reads throw
            // on null.
            _kingdomHallOfFameDetailSimpleInfoData = data as KingdomHallOfFameDetailSimpleInfoData;
            var kingdomSeasonTopRankDetailData = _kingdomHallOfFameDetailSimpleInfoData.kingdomSeasonTopRankDetailData;

            _rankLabel.text = kingdomSeasonTopRankDetailData.rank.ToString();
            _kingdomMarkItem.SetData(kingdomSeasonTopRankDetailData.kingdomMarkTableNoDictionary);
            // The kingdom level is inserted with string.Format into UI string 432, so that string
            // must contain a {0} placeholder.
            _levelLabel.text = string.Format(TableUIString.GetUIString(432), kingdomSeasonTopRankDetailData.kingdomLevel);
            _kingdomNameLabel.text = kingdomSeasonTopRankDetailData.kingdomName;
            _kingNameLabel.text = kingdomSeasonTopRankDetailData.kingNickName;
            _kingdomLocationLabel.text = kingdomSeasonTopRankDetailData.kingdomLocation;
            _scoreLabel.text = kingdomSeasonTopRankDetailData.score.ToString();
        }

        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            base.SetSimpleInfoFuncUnit(func);
        }
    }
}
