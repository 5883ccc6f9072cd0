/*
 * Gives a unit an attack that queues two minion spawns with the battle manager instead of dealing
 * damage. At the wind-up point of each attack cycle it faces its target and sends two spawn
 * requests; the second is delayed further and takes the opposite spawn type. The constructor reads
 * the delays and the position offset from the table property list. UpdateAttack checks the target
 * both before spawning and when the cooldown runs out, and falls back to Move when nothing can be
 * attacked.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using QUADABEX;

// 프히아스 아미조네스
namespace FENNODEX
{
    public class InGameUnitProhyasWarriorBMData : InGameUnitData
    {
        /// <summary>
        /// Extra delay of the second spawn after the first, in ticks, from table property 0 given
        /// in seconds.
        /// </summary>
        private long _secondAttackSummonDelayTimeTicks;
        /// <summary>
        /// Delay from the wind-up point to the first spawn, in ticks, from table property 1.
        /// </summary>
        private long _attackSummonTriggerTimeTicks;

        /// <summary>
        /// X offset of the first spawn's destination, from table property 2 scaled by
        /// StageManager.CONVERT_X_POSITION_VALUE.
        /// </summary>
        private int _summonPosAddValue;
        /// <summary>
        /// Constructor
        /// </summary>
        public InGameUnitProhyasWarriorBMData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
            : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
            // Seconds are converted to ticks at 10,000,000 per second; for example, 0.3 becomes
            // 3,000,000.
            _secondAttackSummonDelayTimeTicks = (long)((Convert.ToSingle(_tableUnitData.propertyValueList[0])) * 10000000.0f);
            _attackSummonTriggerTimeTicks = (long)((Convert.ToSingle(_tableUnitData.propertyValueList[1])) * 10000000.0f);
            _summonPosAddValue = (int)((Convert.ToSingle(_tableUnitData.propertyValueList[2])) * StageManager.CONVERT_X_POSITION_VALUE);
        }

        /// <summary>
        /// Update : Attack
        /// 유닛의 Attack State
        /// </summary>
        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
        {
            // 공격 쿨타임 업데이트
            long curCoolTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);

            // 공격 대기시간 체크
            if (_isInvoking == false && curCoolTimeTicks <= _attackInvokingTimeTicks)
            {
                // Spawns fire once per cycle, because _isInvoking is set after queuing and cleared
                // only when the cooldown reaches zero. Before spawning, the target is confirmed or
                // replaced, and the unit leaves for Move when none is attackable.
                if (ChangeAttackTarget(_attackFirstTargetUnit) == true)
                {
                    _trackingTargetUnit = SearchingEnemy();
                    if (_trackingTargetUnit != null)
                    {
                        if (IsTrackingTargetAttackPossible() == true)
                        {
                            _attackFirstTargetUnit = _trackingTargetUnit;
                            _attackFirstTargetUnit.attackerList.Add(this);
                        }
                        else
                        {
                            _attackFirstTargetUnit = null;
                            ChangeState(UnitState.Move);
                            return;
                        }
                    }
                    else
                    {
                        _attackFirstTargetUnit = null;
                        ChangeState(UnitState.Move);
                        return;
                    }
                }

                // The unit turns to face the target, and this facing decides where both minions
                // head.
                if (_attackFirstTargetUnit.curPositionX > _curPositionX)
                {
                    _curDirection = UnitDirection.right;
                }
                else
                {
                    _curDirection = UnitDirection.left;
                }

                if (_attackDelegate != null)
                {
                    _attackDelegate();
                }

                _isInvoking = true;

                //Summoning Type & Pos Value Setting
                int servantCreateTileNo = _curTileNo;
                // Enemy units convert their tile number with ConvertTileNoForEnemies before it
                // goes out with the spawn.
                if (_teamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection)
                {
                    servantCreateTileNo = GSingleton<FENNODEX.StageManager>.instance.ConvertTileNoForEnemies(_curLine, _curTileNo);
                }

                UnitSpawnType unitSpawnType = UnitSpawnType.None;
                List<SummonUnit> unitDataList = new List<SummonUnit>();
                int moveToPos = 0;
                // curCoolTimeTicks is at or below the wind-up here, so this offset is zero or
                // negative. It moves the spawn time back by how far this frame overshot; for
                // example, wind-up 3,000,000 and cooldown 2,800,000 give -200,000.
                long offsetTimeTicks = curCoolTimeTicks - _attackInvokingTimeTicks;

                TableCardData tableData = TableCard.GetData(_tableUnitData.minionNo);
                long baseSummonTriggerTimeTicks = playTimeTicks + _attackSummonTriggerTimeTicks + offsetTimeTicks;
                // The first minion uses entry 0 of the minion card's link, mana and stat lists;
                // the second uses entry 1.
                unitDataList.Add(new SummonUnit(GSingleton<FENNODEX.StorageBattle>.instance.GetCloneSeqNo(_objSeqNo, _userNo, tableData.unitLinkList[0], playTimeTicks), tableData.unitLinkList[0], _cardLevel, tableData.unitSummonType, tableData.summonCoolTime, tableData.returnManaList[0], tableData.unitLinkStatList[0]));
                // The first minion moves in the facing direction toward a point _summonPosAddValue
                // ahead of this unit.
                if (_curDirection == UnitDirection.right)
                {
                    unitSpawnType = UnitSpawnType.MoveToRight;
                    moveToPos = _curPositionX + _summonPosAddValue;
                }
                else
                {
                    unitSpawnType = UnitSpawnType.MoveToLeft;
                    moveToPos = _curPositionX - _summonPosAddValue;
                }

                MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, tableData.no, baseSummonTriggerTimeTicks, unitDataList, _cardLevel, _curLine, _objSeqNo, string.Empty, 0, servantCreateTileNo, unitSpawnType, moveToPos);
                // The second spawn is queued later by _secondAttackSummonDelayTimeTicks.
                baseSummonTriggerTimeTicks += _secondAttackSummonDelayTimeTicks;

                unitDataList = new List<SummonUnit>();
                unitDataList.Add(new SummonUnit(GSingleton<FENNODEX.StorageBattle>.instance.GetCloneSeqNo(_objSeqNo, _userNo, tableData.unitLinkList[1], playTimeTicks), tableData.unitLinkList[1], _cardLevel, tableData.unitSummonType, tableData.summonCoolTime, tableData.returnManaList[1], tableData.unitLinkStatList[1]));
                // The second minion gets the spawn type opposite to the facing, with its
                // destination at attack max reach ahead of this unit.
                if (_curDirection == UnitDirection.right)
                {
                    unitSpawnType = UnitSpawnType.MoveToLeft;
                    moveToPos = (int)(_curPositionX + _attackMaxReach);
                }
                else
                {
                    unitSpawnType = UnitSpawnType.MoveToRight;
                    moveToPos = (int)(_curPositionX - _attackMaxReach);
                }
                MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, tableData.no, baseSummonTriggerTimeTicks, unitDataList, _cardLevel, _curLine, _objSeqNo, string.Empty, 0, servantCreateTileNo, unitSpawnType, moveToPos);
            }

            // When the cooldown runs out, the overshoot is passed to ResetAttackCoolTime and the
            // next cycle is free to spawn again.
            if (curCoolTimeTicks <= 0)
            {
                // 이펙트 상태 초기화 - 2016.10.18
                ResetAttackCoolTime(curCoolTimeTicks);

                _isInvoking = false;

                // 공격 후 처리
                if (_attackFirstTargetUnit != null)
                {
                    // A target now outside the min-to-max attack reach is dropped before
                    // ChangeAttackTarget is consulted.
                    int distance = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);
                    if (_attackMinReach > distance || distance > _attackMaxReach)
                    {
                        _attackFirstTargetUnit = null;
                    }
                }

                if (ChangeAttackTarget(_attackFirstTargetUnit) == true)
                {
                    _trackingTargetUnit = SearchingEnemy();
                    if (_trackingTargetUnit != null)
                    {
                        if (IsTrackingTargetAttackPossible() == true)
                        {
                            _attackFirstTargetUnit = _trackingTargetUnit;
                            _attackFirstTargetUnit.attackerList.Add(this);
                        }
                        else
                        {
                            _attackFirstTargetUnit = null;
                            ChangeState(UnitState.Move);
                        }
                    }
                    else
                    {
                        _attackFirstTargetUnit = null;
                        ChangeState(UnitState.Move);
                    }
                }
            }
        }
    }
}
