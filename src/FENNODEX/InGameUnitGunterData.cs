/*
 * Runs a unit that, once dead, spawns the units of its minion card as clones at its last position
 * after a delay. UpdateHp records when the clones should appear, counting from the hit that left
 * HP at zero or below. OnDead then pushes the spawn request using the time UpdateHp recorded.
 */
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX {
    public class InGameUnitGunterData : InGameUnitData {

        private long _deadTime;
        private long _cloneSummonTimeTicks;

        public InGameUnitGunterData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX) {

            // Clone delay from property 0, converted from seconds to ticks: 1.5 becomes
            // 15,000,000.
            _cloneSummonTimeTicks = (long)(System.Convert.ToSingle(_tableUnitData.propertyValueList[0]) * 10000000f);
        }

        /// <summary>
        /// Returns curHP after the base update rather than the base method's return value.
        /// </summary>
        public override float UpdateHp(long playTimeTicks, long offsetTimeTicks, float deltaHp, ulong lastAttackerUserNo, ulong lastAttackerSeq = 0, long bulletTriggerTimeTicks = 0, List<StatusEffectPack> statusEffectList = null) {

            base.UpdateHp(playTimeTicks, offsetTimeTicks, deltaHp, lastAttackerUserNo, lastAttackerSeq, bulletTriggerTimeTicks, statusEffectList);

            // Any hit while HP is zero or below recomputes the time, so the clone time follows the
            // latest such hit.
            if (this.curHP <= 0) {
                _deadTime = playTimeTicks + offsetTimeTicks + _cloneSummonTimeTicks;
            }

            return this.curHP;
        }

        /// <summary>
        /// After the base death handling, calls the special delegate with false and then queues the
        /// clone spawn.
        /// </summary>
        protected override void OnDead() {
            base.OnDead();

            if (_specialAttackDelegate != null) {
                _specialAttackDelegate(false);
            }

            // When there is no card data for minionNo, no clone is spawned.
            TableCardData data = TableCard.GetData(_tableUnitData.minionNo);

            if(data != null) {
            
                List<SummonUnit> linkList = new List<SummonUnit>();

                // Builds one SummonUnit per linked unit of the card, each with a clone sequence
                // number from StorageBattle and the minion level from this unit's stats.
                for (int i = 0; i < data.unitLinkList.Count; ++i) {

                    linkList.Add(new SummonUnit(GSingleton<StorageBattle>.instance.GetCloneSeqNo(this.objSeqNo, _userNo, data.unitLinkList[i]
                        , 0), data.unitLinkList[i], _tableUnitStatData.minionLV, data.unitSummonType, data.summonCoolTime, data.returnManaList[i], data.unitLinkStatList[i]));
                }

                int tileNo = this._curTileNo;
                // Units not on the allied side convert their tile number before the spawn request.
                if (_teamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection)
                    tileNo = GSingleton<StageManager>.instance.ConvertTileNoForEnemies(_curLine, _curTileNo);

                string effectSoundName = string.Empty;
                float soundDelayTime = 0;

                // Spell cards use their start effect sound and other cards their unit sound. The
                // sound delay is always 0.
                switch (data.unitSummonType) {
                    case UnitSummonType.Spell:

                        effectSoundName = data.startEffectSound;
                        break;
                    default:

                        effectSoundName = data.startUnitSound;
                        break;
                }
                ((BattleController)MonoSingleton<BattleController>.instance).battleManager.PushUnitSpawnData(_userNo
                    , _unitNo, data.no, _deadTime, linkList, _tableUnitStatData.minionLV, _curLine, 0, effectSoundName, soundDelayTime, tileNo, UnitSpawnType.Clone
                    , _curPositionX
                    );
            }
        }
    }
}
