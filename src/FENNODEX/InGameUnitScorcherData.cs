/*
 * Gives a unit a limited number of position swaps with the nearest opposing Unit on its line. A
 * swap is tried when the unit finishes summoning and after each Move step, as long as swaps remain
 * and the speed rate is positive. UpdateSummoning waits for the creation time, tries a swap, then
 * enters Attack or Move, catching up the movement owed since creation. UpdateMove keeps a held
 * tracking target while it stays trackable and searches only when none is held. ExchangePosition
 * picks the partner, and OnSpecialState swaps the two X positions and uses up one swap.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using QUADABEX;

/// <summary>
/// 스코처
/// </summary>
namespace FENNODEX
{
    public class InGameUnitScorcherData : InGameUnitData
    {
        /// <summary>
        /// Swaps left, from table property 0; each swap decrements it, and swapping stops at zero.
        /// </summary>
        private int _exchangePositionCount;
        /// <summary>
        /// Swap range in tiles, from table property 1; it is multiplied by the stage tile size when
        /// searching.
        /// </summary>
        private float _exchangeRange;

        /// <summary>
        /// Constructor
        /// </summary>
        public InGameUnitScorcherData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
            : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
            _exchangePositionCount = Convert.ToInt32(_tableUnitData.propertyValueList[0]);
            _exchangeRange = Convert.ToSingle(_tableUnitData.propertyValueList[1]);
        }


        /// <summary>
        /// Update : Summoning / speedZero
        /// 
        /// 소환중 or 대기중 -> 소환중 or 대기중 Off Set에 대해서도 계산해줘야함
        /// 
        /// </summary>
        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // A positive value means the creation time is still ahead, so the unit waits.
            // Otherwise its magnitude is how far play time has passed creation.
            long offSetTimeTicks = _creationTimeTicks - playTimeTicks;
            if (offSetTimeTicks > 0L)
            {
                return;
            }

            // The swap happens before the target search, so the search sees the new position.
            if (_speedRate > 0 && _exchangePositionCount > 0)
            {
                ExchangePosition();
            }

            _trackingTargetUnit = SearchingEnemy();

            // 소환(출발) 대기 - 2016.10.31
            _isInvoking = false;
            // The cooldown starts with the same non-positive offset, so attack timing counts from
            // creation rather than from this frame.
            InitializeAttackCoolTime(offSetTimeTicks);

            // 체크
            if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
            {
                // These log lines are written only while the reporter is switched on.
                string msg = "PlayTime : " + playTimeTicks + "\tUnitSeq : " + _objSeqNo + "\tUpdateSummoning Off Set : " + offSetTimeTicks;
                QUADABEX.Debug.LogSave(msg);
            }

            if (_trackingTargetUnit != null)
            {
                if (IsTrackingTargetAttackPossible() == true)
                {
                    _attackFirstTargetUnit = _trackingTargetUnit;
                    _attackFirstTargetUnit.attackerList.Add(this);
                    ChangeState(UnitState.Attack);

                    // 체크
                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
                    {
                        string msg = "PlayTime : " + playTimeTicks + "\tUnitSeq : " + _objSeqNo + "\tAttack Target : " + _attackFirstTargetUnit.objSeqNo;
                        QUADABEX.Debug.LogSave(msg);
                    }
                    return;
                }
                else
                {
                    // Movement owed since creation is applied at once; for example, _speed 300 and
                    // 1,000,000 ticks past creation (0.1 s) move 30.
                    UpdateObjPosition((int)(_speed * (-offSetTimeTicks / 10000000.0f)));
                    ChangeState(UnitState.Move);

                    // 체크
                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
                    {
                        string msg = "PlayTime : " + playTimeTicks + "\tUnitSeq : " + _objSeqNo + "\tMove";
                        QUADABEX.Debug.LogSave(msg);
                    }
                    return;
                }
            }
            else
            {
                UpdateObjPosition((int)(_speed * (-offSetTimeTicks / 10000000.0f)));
                ChangeState(UnitState.Move);

                // 체크
                if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
                {
                    string msg = "PlayTime : " + playTimeTicks + "\tUnitSeq : " + _objSeqNo + "\tMove";
                    QUADABEX.Debug.LogSave(msg);
                }
                return;
            }
        }


        /// <summary>
        /// Update : Move
        /// 유닛의 Move State
        /// </summary>
        protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
        {
            _movingCheckTime += deltaTimeTicks;
            if (_tableUnitData.attackSpeed > 0f)  // 기사
            {
                // A held tracking target is kept while IsTrackingPossible holds. Once it fails,
                // the target is cleared, and the search runs on a later frame.
                if (_trackingTargetUnit != null)
                {
                    if(IsTrackingPossible() == true)
                    {
                        // A trackable target that is not yet attackable is kept without a new
                        // search, and the unit walks on toward it.
                        if (IsTrackingTargetAttackPossible() == true)
                        {
                            _attackFirstTargetUnit = _trackingTargetUnit;
                            _attackFirstTargetUnit.attackerList.Add(this);

                            _isInvoking = false;

                            // coolTime 보정 - 2016.10.31
                            if (_movingCheckTime >= ((long)(_tableUnitData.attackSpeed * 10000000.0f) - _attackInvokingTimeTicks))
                            {
                                InitializeAttackCoolTime(0L);
                            }
                            else
                            {
                                ResetAttackCoolTime(-_movingCheckTime);
                            }

                            ResetSpecialCoolTime();

                            ChangeState(UnitState.Attack);
                            return;
                        }
                    }
                    else
                    {
                        _trackingTargetUnit = null;
                    }
                }
                else
                {
                    // 타겟의 파괴등 사라진 타겟.
                    _trackingTargetUnit = SearchingEnemy();
                    // The field is searched only when no target is held.
                    if (_trackingTargetUnit != null && IsTrackingTargetAttackPossible() == true)
                    {
                        _attackFirstTargetUnit = _trackingTargetUnit;
                        _attackFirstTargetUnit.attackerList.Add(this);

                        _isInvoking = false;

                        // coolTime 보정 - 2016.10.31
                        if (_movingCheckTime >= ((long)(_tableUnitData.attackSpeed * 10000000.0f) - _attackInvokingTimeTicks))
                        {
                            InitializeAttackCoolTime(0L);
                        }
                        else
                        {
                            ResetAttackCoolTime(-_movingCheckTime);
                        }

                        ResetSpecialCoolTime();

                        ChangeState(UnitState.Attack);
                        return;
                    }
                }
            }

            if (_tableUnitData.moveSpeed > 0f)
            {
                UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000.0f)));

                // The swap is tried after this frame's movement, so distances use the updated
                // position.
                if (_speedRate > 0 && _exchangePositionCount > 0)
                {
                    ExchangePosition();
                }

                float limitPosX = 0.0f;

                if (_teamDirection == GSingleton<FENNODEX.StorageBattle>.instance.alliesTeamDirection)
                {
                    if (MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(GSingleton<FENNODEX.StorageBattle>.instance.enemiesTeamDirection, _curLine))
                    {
                        limitPosX = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, true);
                        if (_curPositionX > limitPosX)
                        {
                            ChangeState(UnitState.Consume);
                        }
                    }
                }
                else
                {
                    if (MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(GSingleton<FENNODEX.StorageBattle>.instance.alliesTeamDirection, _curLine))
                    {
                        limitPosX = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, false);
                        if (_curPositionX < limitPosX)
                        {
                            ChangeState(UnitState.Consume);
                        }
                    }
                }
            }
        }


        protected void ExchangePosition()
        {
            IDictionaryEnumerator field_etor = _fieldUnitList.GetEnumerator();

            InGameSummonDataBase tempUnit = null;
            InGameObjDataBase targetUnit = null;

            // Starting curDist at the range makes the range a strict limit. For example, range 2
            // and tile size 100 give 200, and a Unit exactly 200 away is not picked.
            float curDist = _exchangeRange * _stageTileSize;
            while (field_etor.MoveNext() == true)
            {
                tempUnit = ((InGameSummonDataBase)field_etor.Value);
                if (tempUnit == this)
                {
                    continue;
                }

                // Only Units of the other team on this line qualify, and those immune to
                // ExchangePosition or PositionFixed are skipped.
                if (tempUnit.teamDirection == _teamDirection
                    || _curLine != tempUnit.curLine
                    || tempUnit.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.ExchangePosition) == true
                    || tempUnit.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.PositionFixed) == true
                    || tempUnit.summonType != UnitSummonType.Unit)
                {
                    continue;
                }

                InGameObjDataBase obj = field_etor.Value as InGameObjDataBase;

                // Objects whose state is at or beyond NormalStateMax, or still PreSummoning, are
                // left alone.
                if ((int)obj.state >= (int)UnitState.NormalStateMax
                    || obj.state == UnitState.PreSummoning)
                {
                    continue;
                }

                float dist = Mathf.Abs(obj.curPositionX - _curPositionX);

                // Among equally near candidates, the first in the sorted field list's key order is
                // kept.
                if (curDist > dist)
                {
                    curDist = dist;
                    targetUnit = obj;
                }
            }

            // With no partner in range, nothing happens and no swap is used up.
            if (targetUnit != null)
            {
                OnSpecialState(targetUnit);
            }
        }

        protected void OnSpecialState(InGameObjDataBase target)
        {
            // The old X is saved before it is overwritten, so the target can take it.
            int changePos = _curPositionX;
            _curPositionX = target.curPositionX;
            target.SetPositionX(changePos);

            // Each swap uses one charge, and the special attack delegate is invoked with false
            // afterwards.
            --_exchangePositionCount;
            if (_specialAttackDelegate != null)
            {
                _specialAttackDelegate(false);
            }
        }
    }
}
