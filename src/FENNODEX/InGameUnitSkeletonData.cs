/*
 * Runs a unit's Move, target search and attack-hit steps. While moving, it searches every frame
 * and switches to Attack as soon as the nearest enemy found is attackable. The search keeps the
 * closest non-spell object within tracking reach and prefers Unit-type objects. At the hit, it
 * damages the main target and others near it, applies per-target status effects, records effect
 * cooldowns, and then picks the next target or returns to Move. The target fields and _targetList
 * are rewritten by these steps in that order, and each target's attackerList shows whether this
 * unit is aiming at it.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using QUADABEX;

// 스켈레톤
namespace FENNODEX
{
    public class InGameUnitSkeletonData : InGameUnitData
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public InGameUnitSkeletonData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
            : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
        }

        /// <summary>
        /// Update : Move
        /// 유닛의 Move State
        /// </summary>
        protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
        {
            // Walking time is summed here and used only to credit the cooldown on entering Attack.
            _movingCheckTime += deltaTimeTicks;
            // With zero attack speed, the unit never enters Attack from here.
            if (_tableUnitData.attackSpeed > 0f)  // 기사
            {
                _trackingTargetUnit = SearchingEnemy();
                // Both a found target and IsTrackingTargetAttackPossible are required; otherwise
                // the unit keeps walking.
                if (_trackingTargetUnit != null && IsTrackingTargetAttackPossible() == true)
                {
                    _attackFirstTargetUnit = _trackingTargetUnit;
                    // This unit is registered on the new main target's attackerList and removed
                    // from it after the hit.
                    _attackFirstTargetUnit.attackerList.Add(this);

                    _isInvoking = false;

                    // coolTime 보정 - 2016.10.31
                    if (_movingCheckTime >= ((long)(_tableUnitData.attackSpeed * 10000000.0f) - _attackInvokingTimeTicks))
                    {
                        // The threshold is attack speed in ticks minus the wind-up; for example,
                        // attack speed 2 s and wind-up 6,000,000 ticks give 14,000,000. Walking
                        // that long or longer starts the cooldown at 0.
                        InitializeAttackCoolTime(0L);
                    }
                    else
                    {
                        // A shorter walk is handed over as a negative value, such as -9,000,000
                        // after 0.9 s.
                        ResetAttackCoolTime(-_movingCheckTime);
                    }

                    ResetSpecialCoolTime();

                    // Returning skips this frame's movement.
                    ChangeState(UnitState.Attack);
                    return;
                }
            }

            if (_tableUnitData.moveSpeed > 0f)
            {
                // Movement per frame is _speed times the frame time in seconds, truncated; for
                // example, 150 over 0.1 s moves 15.
                UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000.0f)));

                float limitPosX = 0.0f;

                // Allies reach their limit by going past it toward larger X, and enemies toward
                // smaller X. In both cases the opposite side must allow consuming on this line.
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


        /// <summary>
        /// 유닛이 일단 보이는 적 중에 가장 가까운 유닛을 찾는다.
        /// </summary>
        protected override InGameObjDataBase SearchingEnemy()
        {
            // Every search clears the hit list left from the last attack.
            _targetList.Clear();

            // Zero or negative attack reach means the unit never targets anything.
            if (_attackMaxReach <= 0f)
            {
                return null;
            }

            // Any first candidate within reach beats int.MaxValue.
            int curDist = int.MaxValue;
            ulong targetSeqNumber = 0UL;

            IDictionaryEnumerator field_etor = _fieldUnitList.GetEnumerator();
            InGameObjDataBase nearUnit = null;
            while (field_etor.MoveNext() == true)
            {
                InGameSummonDataBase tempUnit = ((InGameSummonDataBase)field_etor.Value);
                if (tempUnit.summonType == UnitSummonType.Spell)
                {
                    continue;
                }

                InGameObjDataBase obj = field_etor.Value as InGameObjDataBase;

                // The main-target check decides which objects may be aimed at; distance is tested
                // afterwards.
                if (IsAttackableMainTargetCheck(this, obj) == false)
                {
                    continue;
                }

                int dist = Mathf.Abs(obj.curPositionX - _curPositionX);

                // Tracking reach, not attack reach, bounds the search, so the result may lie
                // beyond attack reach.
                if (_trackingReach < dist)
                {
                    continue;
                }

                // Once a Unit is held, non-Unit objects are ignored however close they are.
                if (nearUnit != null && obj.summonType != UnitSummonType.Unit && nearUnit.summonType == UnitSummonType.Unit)
                {
                    continue;
                }

                bool choice = false;

                // A strictly smaller distance wins, so ties keep the earlier entry. A Unit also
                // replaces a held non-Unit whatever its distance.
                if (curDist > dist)
                {
                    choice = true;
                }
                else if (nearUnit != null && nearUnit.summonType != UnitSummonType.Unit && obj.summonType == UnitSummonType.Unit)
                {
                    choice = true;
                }

                if (choice == true)
                {
                    curDist = dist;
                    targetSeqNumber = obj.objSeqNo;
                    nearUnit = obj;
                }
            }

            // Null means no candidate passed all checks.
            return nearUnit;
        }


        /// <summary>
        /// 공격의 순간이 왔을 때, 적을 찾아서 해당 유닛/시설/타워에게 데미지를 입힘.
        /// 공격해야 할 적이 없는 경우는 탐색 상태로 변경됨.
        /// 예외)
        /// 1. 아처, 로드는 공격시작할 때 가장 가까운적 인덱스를 가지고있는 타입
        ///     - 해당 타겟 죽은 경우는 탐색 상태로 변경됨
        /// 2. 파라사이트, 메일리사는 탐색 반경내에 가장 가까운적 인덱스를 가지고 있는 타입
        ///     - 해당 타겟 죽으면 재탐색함
        /// </summary>
        protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
        {
            // If ChangeAttackTarget reports true, the main target is replaced first. With
            // NotSearch in the table, the attack is abandoned and the unit moves on.
            if (ChangeAttackTarget(_attackFirstTargetUnit) == true)
            {
                _trackingTargetUnit = SearchingEnemy();
                if (_tableUnitData.targetDeadReSearchType == TargetDeadReSearchType.NotSearch)
                {
                    _attackFirstTargetUnit = null;
                    ChangeState(UnitState.Move);
                    return;
                }
                else
                {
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
            }

            _targetList.Clear();
            // Slot 0 of the hit list is always the main target.
            _targetList.Add(_attackFirstTargetUnit);

            // A targetCount of 0 gathers every object in strike range of the main target. A
            // positive count caps the list, so a count of 1 hits only the main target and a count
            // of 4 adds up to three more.
            if (_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count)
            {
                IDictionaryEnumerator field_etor = _fieldUnitList.GetEnumerator();
                while (field_etor.MoveNext() == true)
                {
                    InGameSummonDataBase tempUnit = ((InGameSummonDataBase)field_etor.Value);
                    if (tempUnit.summonType == UnitSummonType.Spell)
                    {
                        continue;
                    }

                    InGameObjDataBase obj = field_etor.Value as InGameObjDataBase;

                    if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, obj, _strikeRange) == true)
                    {
                        _targetList.Add(obj);
                    }

                    if (_tableUnitData.targetCount > 0 && _targetList.Count >= _tableUnitData.targetCount)
                    {
                        break;
                    }
                }
            }
            
            // Each applied effect index is kept once, however many targets it landed on.
            List<int> removeStatusEffectIdxList = new List<int>();
            for (int i = 0; i < _targetList.Count; i++)
            {
                if (_targetList[i].summonType == UnitSummonType.Spell)
                {
                    continue;
                }

                InGameObjDataBase targetObj = _targetList[i] as InGameObjDataBase;

                List<StatusEffectPack> statusEffectPackList = new List<StatusEffectPack>();
                // Effects are checked per target, so different targets can receive different
                // packs.
                if (_statusEffectDataList != null)
                {
                    UnitStatusEffectType statusEffectType = UnitStatusEffectType.NONE;
                    StatusEffectPack statusEffectPack = null;
                    int statusValue = 0;
                    for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; j++)
                    {
                        statusEffectType = _statusEffectDataList.statusEffectTypeList[j];
                        bool chanceStatusEffect = IsStatusEffectPossible(targetObj, statusEffectType);
                        if (chanceStatusEffect == true)
                        {
                            // The stat is raised by one for each card level above 1; for example,
                            // 30 at level 4 becomes 33.
                            statusValue = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
                            statusEffectPack = new StatusEffectPack(_userNo, statusEffectType, statusValue, _curPositionX);
                            statusEffectPackList.Add(statusEffectPack);

                            if (removeStatusEffectIdxList.Contains(j) == false)
                            {
                                removeStatusEffectIdxList.Add(j);
                            }
                        }
                    }
                }
                
                // 데미지는 처음에 공격한 녀석 기준.
                float value = GetAttackDamage(targetObj.summonType);
                if (GSingleton<FENNODEX.StorageBattle>.instance.playMode == PlayMode.SINGLE)
                {
                    QUADABEX.Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / AttackDmg : " + value + " ===");
                }
                // Damage and effects reach the target through its UpdateHp, tagged with this
                // attacker's user and object numbers.
                targetObj.UpdateHp(playTimeTicks, offsetTimeTicks, value, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusEffectPackList);

                // Once it has hit the target, this unit is no longer listed as attacking it.
                targetObj.attackerList.Remove(this);
            }

            // 다단히트 몬스터의 상태이상인 경우 상태쿨타임에 정보 저장.
            for (int i = 0; i < removeStatusEffectIdxList.Count; i++)
            {
                int removeEffectIdx = removeStatusEffectIdxList[i];
                // Cooldown data is read using the effect's list entry at that index, and only
                // effects with a positive restart time get a cooldown.
                TableUnitStatusEffectData stTusd = TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[removeEffectIdx]);
                if (stTusd.reStartTime > 0f)
                {
                    // Seconds become ticks at 10,000,000 per second; for example, 1.5 gives
                    // 15,000,000.
                    long reStartTimeTicks = (long)(stTusd.reStartTime * 10000000.0f);
                    _statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[removeEffectIdx], new StatusEffectCoolTime(playTimeTicks, reStartTimeTicks));
                }
            }

            // 타겟 관련 처리.
            _trackingTargetUnit = SearchingEnemy();

            // The next target is chosen right after the hit. Without an attackable one, the unit
            // returns to Move with no main target.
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
