using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// Objects that are hit and hit back in battle: the base of InGameUnitData.
    /// </summary>
    public abstract class InGameHitDataBase : InGameObjDataBase
    {
        public InGameHitDataBase(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
            : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
        }
    }
}
