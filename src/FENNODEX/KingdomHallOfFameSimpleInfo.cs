/*
 * Fills a hall-of-fame entry for one kingdom season from a KingdomHallOfFameSimpleInfoData.
 * OnInitialize resolves the labels and the mark item once. OnSetSimpleInfo then writes the season
 * number, the season date range, the kingdom mark, the kingdom and king names, the location and
 * the score. The data object is kept so that seasonNo can be read back later, so OnSetSimpleInfo
 * must have run before that property is used.
 */
namespace FENNODEX
{
    /// <summary>
    /// 킹덤명예의 전당 키, 건물에 대한 간단 정보 UI Script
    /// </summary>
    public class KingdomHallOfFameSimpleInfo : QUADABEX.SimpleInfoBase
    {
        /// <summary>
        /// Part ids start at 1 and the rest follow in order, from 2 to 7. They select the base
        /// class's parts, so reordering them would bind the fields to the wrong objects.
        /// </summary>
        private enum Parts
        {
            kSeasonLabel = 1,
            kSeasonDutaionLabel,
            kKingdomMarkItemParent,
            kKingdomNameLabel,
            kKingNameLabel,
            kKingdomLocationLabel,
            kKingdomScoreLabel,
        }


        private UILabel _seasonLabel;
        private UILabel _seasonDurationLabel;
        private KingdomMarkItem _kingdomMarkItem;
        private UILabel _kingdomNameLabel;
        private UILabel _kingNameLabel;
        private UILabel _kingdomLocationLabel;
        private UILabel _kingdomScoreLabel;


        private KingdomHallOfFameSimpleInfoData _kingdomHallOfFameSimpleInfoData = null;
        /// <summary>
        /// Throws if read before OnSetSimpleInfo has stored data, because the stored field starts
        /// as null.
        /// </summary>
        public ulong seasonNo
        {
            get
            {
                return _kingdomHallOfFameSimpleInfoData.kingdomSeasonTopRankData.seasonNo;
            }
        }


        /// <summary>
        /// Returns null when the base's current entry is not of this type, because it uses the as
        /// cast.
        /// </summary>
        public static KingdomHallOfFameSimpleInfo current
        {
            get
            {
                return _current as KingdomHallOfFameSimpleInfo;
            }
        }


        protected override void OnInitialize()
        {
            _seasonLabel = GetPart<UILabel>((System.Enum)Parts.kSeasonLabel);
            _seasonDurationLabel = GetPart<UILabel>((System.Enum)Parts.kSeasonDutaionLabel);
            // The mark item is not a part itself. It is found as a child component under the part
            // at composition index 3.
            _kingdomMarkItem = composition[(int)Parts.kKingdomMarkItemParent].GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = GetPart<UILabel>((System.Enum)Parts.kKingdomNameLabel);
            _kingNameLabel = GetPart<UILabel>((System.Enum)Parts.kKingNameLabel);
            _kingdomLocationLabel = GetPart<UILabel>((System.Enum)Parts.kKingdomLocationLabel);
            _kingdomScoreLabel = GetPart<UILabel>((System.Enum)Parts.kKingdomScoreLabel);
        }


        protected override void OnSetSimpleInfo(QUADABEX.DataStructBase data)
        {
            // Data of any other type becomes null here, and the next line then throws.
            _kingdomHallOfFameSimpleInfoData = data as KingdomHallOfFameSimpleInfoData;

            KingdomSeasonTopRankData kingdomSeasonTopRankData = _kingdomHallOfFameSimpleInfoData.kingdomSeasonTopRankData;

            _seasonLabel.text = string.Format(QUADABEX.TableUIString.GetUIString(387), kingdomSeasonTopRankData.seasonNo);

            // Both ends of the season are Unix times. Each is converted and formatted through UI
            // string entry 869 with year, month and day. The two results are then joined on two
            // lines, with the second line starting with a tilde.
            System.DateTime beginTime = Util.ConvertUnixTimeToDateTime(kingdomSeasonTopRankData.startTime);
            string beginTimeString = string.Format(QUADABEX.TableUIString.GetUIString(869), beginTime.Year, beginTime.Month, beginTime.Day);
            System.DateTime endTime = Util.ConvertUnixTimeToDateTime(kingdomSeasonTopRankData.endTime);
            string endTimeString = string.Format(QUADABEX.TableUIString.GetUIString(869), endTime.Year, endTime.Month, endTime.Day);
            _seasonDurationLabel.text = beginTimeString + "\n~" + endTimeString;


            _kingdomMarkItem.SetData(kingdomSeasonTopRankData.kingdomMarkTableNoDictionary);

            _kingdomNameLabel.text = kingdomSeasonTopRankData.kingdomName;
            _kingNameLabel.text = kingdomSeasonTopRankData.kingNickName;
            _kingdomLocationLabel.text = kingdomSeasonTopRankData.kingdomLocation;
            _kingdomScoreLabel.text = kingdomSeasonTopRankData.score.ToString();
        }

        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            base.SetSimpleInfoFuncUnit(func);
        }
    }
}
