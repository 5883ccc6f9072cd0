/*
 * Wraps a KingdomSeasonTopRankData in a DataStructBase so it can be handed to a simple info row.
 * The value is set only by the constructor.
 */
using QUADABEX;
using UnityEngine;


namespace FENNODEX
{
    public class KingdomHallOfFameSimpleInfoData : DataStructBase
    {
        public KingdomHallOfFameSimpleInfoData(KingdomSeasonTopRankData kingdomSeasonTopRankData_)
        {
            this.kingdomSeasonTopRankData = kingdomSeasonTopRankData_;
        }

        public KingdomSeasonTopRankData kingdomSeasonTopRankData { get; private set; }
    }
}
