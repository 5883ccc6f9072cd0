/*
 * While moving, the unit watches for a target in reach and switches to Attack, with its first cool
 * time adjusted for the time it has already spent moving. Otherwise it walks on and enters Consume
 * once it passes the line limit. Its SearchingEnemy picks the nearest attackable non-spell object
 * within tracking reach, preferring Unit summons over any other kind. PullTheAttackTrigger hits
 * the main target plus in-range units up to targetCount, then always searches again, so each
 * strike goes to whichever target that search prefers at that moment.
 */
using QUADABEX;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class InGameUnitSwordFinData : InGameUnitData
    {

        public InGameUnitSwordFinData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {

        }

        /// <summary>
        /// Each frame adds the delta to _movingCheckTime, which measures how long the unit has been
        /// moving and decides how soon its first attack can land.
        /// </summary>
        protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
        {
            _movingCheckTime += deltaTimeTicks;

            // A unit whose attack speed is zero or less never looks for targets and only moves.
            if (_tableUnitData.attackSpeed > 0f)
            {
                _trackingTargetUnit = SearchingEnemy();
                if (_trackingTargetUnit != null && IsTrackingTargetAttackPossible() == true)
                {
                    //타겟이 있으면
                    _attackFirstTargetUnit = _trackingTargetUnit;
                    _attackFirstTargetUnit.attackerList.Add(this);
                    _isInvoking = false;
                    // If the moving time already covers the attack interval minus the wind-up, the
                    // cool time starts at zero; otherwise the moving time is credited to it. For
                    // example, with attackSpeed 1.0 s (10,000,000 ticks) and a 2,000,000-tick
                    // wind-up, 9,000,000 ticks of moving calls InitializeAttackCoolTime(0), while
                    // 3,000,000 calls ResetAttackCoolTime(-3,000,000).
                    if (_movingCheckTime >= (long)(_tableUnitData.attackSpeed * (float)TimeSpan.TicksPerSecond) - _attackInvokingTimeTicks)
                    {
                        InitializeAttackCoolTime(0);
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

            if (_tableUnitData.moveSpeed > 0)
            {
                // Moves speed times this frame's seconds, truncated to int.
                UpdateObjPosition((int)(_speed * (deltaTimeTicks / (float)TimeSpan.TicksPerSecond)));
                float _limitLineX = 0f;
                // An ally crosses the limit by going above it in X and an enemy by going below it.
                // Consume is entered only when IsConsumePossible allows it for the opposing side
                // on this line.
                if (_teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
                {
                    if (BattleController.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.enemiesTeamDirection, _curLine) == true)
                    {
                        _limitLineX = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, true);
                        if (_curPositionX > _limitLineX)
                        {
                            ChangeState(UnitState.Consume);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if (BattleController.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.alliesTeamDirection, _curLine) == true)
                    {
                        _limitLineX = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, false);
                        if (_curPositionX < _limitLineX)
                        {
                            ChangeState(UnitState.Consume);
                        }
                    }
                    else
                    {
                        return;
                    }
                }
            }

        }

        /// <summary>
        /// Also empties _targetList, and a unit whose max reach is zero or less finds nothing. A
        /// candidate must be non-spell, pass IsAttackableMainTargetCheck and lie within
        /// _trackingReach. Among candidates, a Unit summon beats any other kind; within the same
        /// kind the nearer one wins, and a tie keeps the one met first in the sorted field list.
        /// </summary>
        protected override InGameObjDataBase SearchingEnemy()
        {
            _targetList.Clear();
            if (_attackMaxReach <= 0f)
                return null;

            int reachTemp = int.MaxValue;
            ulong targetObjSeqNo = 0;
            IDictionaryEnumerator ie = (IDictionaryEnumerator)_fieldUnitList.GetEnumerator();
            InGameObjDataBase compareTarget = null;
            while (ie.MoveNext())
            {
                if (((InGameSummonDataBase)ie.Value).summonType == UnitSummonType.Spell)
                    continue;

                InGameObjDataBase inGameObj = ie.Value as InGameObjDataBase;

                if (IsAttackableMainTargetCheck(this, inGameObj) == false)
                    continue;

                int reachDistance = Mathf.Abs(inGameObj.curPositionX - _curPositionX);

                if (_trackingReach < reachDistance)
                    continue;

                // Once a Unit is held, non-Unit candidates are skipped even when they are nearer.
                if (compareTarget != null)
                {
                    if (inGameObj.summonType != UnitSummonType.Unit && compareTarget.summonType == UnitSummonType.Unit)
                        continue;
                }

                // Example: a non-Unit at distance 50 is taken first, then a Unit at 80 replaces it
                // despite being farther. A second Unit at 60 replaces that one as nearer, and a
                // non-Unit at 30 is then skipped.
                bool isReachable = false;
                if (reachTemp > reachDistance)
                    isReachable = true;
                else if (compareTarget != null && compareTarget.summonType != UnitSummonType.Unit && inGameObj.summonType == UnitSummonType.Unit)
                    isReachable = true;

                if (isReachable)
                {
                    reachTemp = reachDistance;
                    targetObjSeqNo = inGameObj.objSeqNo;
                    compareTarget = inGameObj;
                }
            }
            return compareTarget;
        }

        /// <summary>
        /// Re-checks the target, then gathers the main target plus units within _strikeRange up to
        /// targetCount, where 0 means no limit. It damages each one, applies status effects and
        /// registers restart cool times for the effects that landed, and finally picks the next
        /// target with a fresh search.
        /// </summary>
        protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
        {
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
            _targetList.Add(_attackFirstTargetUnit);

            if (_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count)
            {
                IDictionaryEnumerator ie = (IDictionaryEnumerator)_fieldUnitList.GetEnumerator();
                while (ie.MoveNext())
                {
                    InGameSummonDataBase value = (InGameSummonDataBase)ie.Value;
                    if (value.summonType == UnitSummonType.Spell)
                        continue;
                    
                    InGameObjDataBase attackTarget = ie.Value as InGameObjDataBase;
                    if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, attackTarget, _strikeRange) == true)
                    {
                        _targetList.Add(attackTarget);
                    }

                    if (_tableUnitData.targetCount <= 0)
                        continue;

                    if (_targetList.Count >= _tableUnitData.targetCount)
                    {
                        break;
                    }
                }
            }

            // collider방식에서, 넉백에 의해 벌어질 수 있는 문제를 막기 위해, 각 인덱스별, 상태이상의 Index를 리스트로 담아둔다.
            List<int> reStartSlotList = new List<int>();
            for (int i = 0; i < _targetList.Count; i++)
            {
                if (_targetList[i].summonType == UnitSummonType.Spell)
                    continue;
                
                InGameObjDataBase target = _targetList[i] as InGameObjDataBase;

                List<StatusEffectPack> statusEffectList = new List<StatusEffectPack>();

                if (_statusEffectDataList != null)
                {
                    StatusEffectPack pack;
                    UnitStatusEffectType statusEffectType;
                    int effectStatNo;

                    for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; j++)
                    {
                        statusEffectType = _statusEffectDataList.statusEffectTypeList[j];
                        bool isPossible = IsStatusEffectPossible(target, statusEffectType);
                        if (isPossible == true)
                        {
                            effectStatNo = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);

                            pack = new StatusEffectPack(_userNo, statusEffectType, effectStatNo, _curPositionX);
                            statusEffectList.Add(pack);

                            if (reStartSlotList.Contains(j) == false)
                            {
                                reStartSlotList.Add(j);
                            }
                        }
                    }
                }

                //데미지 부여
                float attackDamage = GetAttackDamage(target.summonType);
                if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
                {
                    Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / AttackDmg : " + attackDamage + " ===");
                }

                target.UpdateHp(playTimeTicks, offsetTimeTicks, attackDamage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusEffectList);
                // Each hit target drops this unit from its attackerList whether or not it died;
                // the search below re-registers only the target chosen next.
                target.attackerList.Remove(this);
            }

            // Restart cool times use the base stat number, without the card-level offset, and turn
            // reStartTime seconds into ticks; they are added only after all targets are hit.
            for (int i = 0; i < reStartSlotList.Count; i++)
            {
                int slot = reStartSlotList[i];
                TableUnitStatusEffectData data = TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[slot]);
                if (data.reStartTime > 0)
                {
                    long cooltimeTicks = (long)(data.reStartTime * (float)TimeSpan.TicksPerSecond);
                    _statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[slot], new StatusEffectCoolTime(playTimeTicks, cooltimeTicks));
                }
            }

            // This search runs after every strike, not just on target loss, so the main target can
            // switch to a nearer or Unit-type object between hits; targetDeadReSearchType is not
            // consulted here.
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
