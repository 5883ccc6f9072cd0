/*
 * Drives a unit that alternates normal strikes with an area special attack. After a set number of
 * finished attack motions it switches into a special state, hits the units that pass a range check
 * around its target, then goes back to normal attacks. UpdateSummoning waits out the spawn delay
 * and picks Attack or Move. UpdateAttack then runs either the normal branch or the special branch
 * each frame, and both branches time their hits through the same list of per-trigger countdowns
 * and the same _isInvoking flag. Normal hits go through PullTheAttackTrigger and feed
 * CheckSpecialMotion, which sets _isSpecialState; special hits go through SpecialAttackAction.
 * Stun or knockback during a special state resets the counter and cool time and sends the unit
 * back to moving.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public class InGameUnitStevenQuartzUniverseData : InGameUnitData
    {
        /// <summary>
        /// Attack motions still to finish before the special state begins; CheckSpecialMotion
        /// counts it down and it is refilled from propertyValueList[0]. The constructor does not
        /// set it, so the reset in UpdateSummoning is what first fills it.
        /// </summary>
        private int _specialAttackPossibleCount;
        /// <summary>
        /// Radius around the special target that SpecialAttackAction passes to
        /// IsRangeAttackableTargetCheck, in the same units as positions.
        /// </summary>
        private float _specialAttackRange;
        /// <summary>
        /// Multiplier applied to GetAttackDamage on each special hit.
        /// </summary>
        private float _specialAttackDamage;
        /// <summary>
        /// Status effects carried by each special hit; when null, special hits carry none.
        /// </summary>
        private QUADABEX.TableUnitStatusEffectAddData _specialAttackStatusEffectDataList;

        /// <summary>
        /// Reads the special settings from the unit table's property list. Index 1 is a width in
        /// tiles, halved into a radius: 3 with tileSize 100 gives 3 * 0.5 * 100 = 150. Index 2 is
        /// the damage multiplier and index 3 is the id looked up in TableUnitStatusEffectAdd. Index
        /// 0 is read later by ResetSpecialAttackPossibleCount.
        /// </summary>
        public InGameUnitStevenQuartzUniverseData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
            //추가 정보
            _specialAttackRange = Convert.ToSingle(_tableUnitData.propertyValueList[1]) * 0.5f * tileSize;
            _specialAttackDamage = Convert.ToSingle(_tableUnitData.propertyValueList[2]);
            _specialAttackStatusEffectDataList = TableUnitStatusEffectAdd.GetData(Convert.ToInt32(_tableUnitData.propertyValueList[3]));
        }

        /// <summary>
        /// Runs each frame until the creation time is reached, then picks the unit's first state.
        /// At that point tickRemain is zero or negative, and its size is the time already overshot;
        /// that overshoot goes into the attack cool time and into the first movement step.
        /// </summary>
        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // Positive while play time is still before the creation time: creation at 10,000,000
            // ticks and play time at 9,000,000 gives 1,000,000, so the method returns and waits.
            long tickRemain = _creationTimeTicks - playTimeTicks;
            if (tickRemain > 0)
                return;

            _trackingTargetUnit = SearchingEnemy();
            // Clearing _isInvoking makes UpdateAttack start a fresh motion instead of waiting on
            // an earlier one.
            _isInvoking = false;
            // Receives the negative overshoot, the same value the movement branches turn into
            // distance.
            InitializeAttackCoolTime(tickRemain);
            ResetSpecialCoolTime();
            // Both special counters start full here, so the first special needs the whole
            // propertyValueList[0] count of motions.
            ResetSpecialAttackPossibleCount();

            if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
            {
                string message = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(),
                    "\tUpdateSummoning Off Set : ", tickRemain.ToString());
                Debug.LogSave(message);
            }

            if (_trackingTargetUnit != null)
            {
                // Whenever the unit takes a target, it adds itself to that target's attackerList;
                // the hit methods remove it again when the target's HP drops to zero.
                if (IsTrackingTargetAttackPossible() == true)
                {
                    _attackFirstTargetUnit = _trackingTargetUnit;
                    _attackFirstTargetUnit.attackerList.Add(this);
                    ChangeState(FENNODEX.UnitState.Attack);

                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
                    {
                        string message = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(),
                            "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());
                        Debug.LogSave(message);
                    }
                }
                else
                {
                    // Catch-up move for the time overshot past creation: -tickRemain ticks are
                    // turned into seconds and multiplied by _speed, then truncated to int. With
                    // speed 300 and an overshoot of 5,000,000 ticks (0.5 s), the step is 150.
                    UpdateObjPosition((int)(_speed * (-tickRemain / (float)TimeSpan.TicksPerSecond)));
                    ChangeState(UnitState.Move);

                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
                    {
                        string message = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
                        Debug.LogSave(message);
                    }

                }
            }
            else
            {
                // Same catch-up step when no enemy was found at all.
                UpdateObjPosition((int)(_speed * (-tickRemain / (float)TimeSpan.TicksPerSecond)));
                ChangeState(UnitState.Move);

                if (GSingleton<PJConfigHandler>.instance.IsReporterOn() == true)
                {
                    string message = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
                    Debug.LogSave(message);
                }
            }
        }

        /// <summary>
        /// Per-frame attack logic. It first re-checks the current target, then runs the normal
        /// branch (cool time, trigger list, PullTheAttackTrigger, special counter), or the special
        /// branch while _isSpecialState is set (special cool time, special trigger list,
        /// SpecialAttackAction). Because both branches share _multiTriggerTickList and _isInvoking,
        /// only one motion is in flight at a time.
        /// </summary>
        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
        {
            // When ChangeAttackTarget returns true, the unit drops to Move if the table says
            // NotSearch or no attackable replacement exists. Otherwise it adopts the newly
            // searched target and carries on in the same frame. The search at the next line runs
            // in both cases.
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

            if (_isSpecialState == false)
            {
                // Remaining cool time after this frame's delta; the motion starts once it falls
                // within the wind-up window _attackInvokingTimeTicks.
                long tickRemain = UpdateAttackCoolTime(deltaTimeTicks);
                
                // The _isInvoking check lets this block run once per motion; otherwise the trigger
                // list would be rebuilt every frame inside the window and would never reach zero.
                if (_isInvoking == false && tickRemain <= _attackInvokingTimeTicks)
                {
                    // The unit faces the target before the motion starts; an equal X faces left.
                    if (_attackFirstTargetUnit.curPositionX > _curPositionX)
                        _curDirection = UnitDirection.right;
                    else
                        _curDirection = UnitDirection.left;

                    SetAttackBulletTriggerTime(_attackFirstTargetUnit);
                    _specialFirstTargetUnit = _attackFirstTargetUnit;

                    if (_attackDelegate != null)
                    {
                        _attackDelegate.Invoke();
                    }

                    _isInvoking = true;

                    // Trigger times from the table are in seconds and become tick countdowns: 0.2
                    // and 0.45 become 2,000,000 and 4,500,000 ticks, at 10,000,000 ticks per
                    // second.
                    _multiTriggerTickList.Clear();
                    for (int i = 0; i < _multiAttackTriggerTimeList.Count; i++)
                    {
                        _multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * (float)TimeSpan.TicksPerSecond));
                    }
                }

                // All pending triggers count down together, so later entries keep their offsets
                // from the start of the motion.
                for (int i = 0; i < _multiTriggerTickList.Count; i++)
                {
                    _multiTriggerTickList[i] -= deltaTimeTicks;
                }

                // The next hit is timed by the first pending trigger, or by the cool time itself
                // when the motion has no trigger list. A negative value is how late the hit is and
                // is passed on as the offset.
                long compareValue = tickRemain;
                if (_multiTriggerTickList.Count > 0)
                    compareValue = _multiTriggerTickList[0];

                if (compareValue <= 0)
                {
                    if (_multiTriggerTickList.Count > 0)
                    {
                        // Only the head entry is consumed per frame, so two triggers that are due
                        // in the same frame land on consecutive frames.
                        _multiTriggerTickList.RemoveAt(0);
                    }

                    // The cool time is reset only on the first hit of a motion, because
                    // _isInvoking is cleared right after; later triggers of the same motion do not
                    // restart it.
                    if (_isInvoking == true)
                    {
                        ResetAttackCoolTime(tickRemain);

                    }
                    _isInvoking = false;
                                    
                    // This may replace or clear _attackFirstTargetUnit, so the reach check below
                    // reads the target as it stands after the hit.
                    PullTheAttackTrigger(playTimeTicks, compareValue);

                    if (_attackFirstTargetUnit != null)
                    {
                        int distance = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);
                        // If the target leaves the allowed reach, the unit goes back to moving.
                        // A motion cut short still counts for the special counter; a last hit is
                        // counted below.
                        if (_attackMinReach > distance || distance > _attackMaxReach)
                        {
                            if (_multiTriggerTickList.Count > 0)
                            {
                                CheckSpecialMotion();
                            }
                            ChangeState(UnitState.Move);
                            _attackFirstTargetUnit = null;
                        }

                    }

                    // A motion counts toward the special once, when its last trigger has fired; a
                    // motion with no trigger list counts on every hit.
                    if (_multiTriggerTickList.Count <= 0)
                    {
                        CheckSpecialMotion();
                    }
                }
            }
            else
            {
                // Special branch, entered after CheckSpecialMotion sets _isSpecialState. It
                // mirrors the normal branch but uses the special cool time, the special wind-up
                // window and the special trigger list.
                long tickRemain = UpdateSpecialCoolTime(deltaTimeTicks);
                
                // 스페셜 상태에서는 PullTheAttackTrigger 가 실행될 때 필요한 null 체크 혹은 타깃 변환을 따로 해준다.
                _specialFirstTargetUnit = _attackFirstTargetUnit;
                if (ChangeAttackTarget(_specialFirstTargetUnit) == true)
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
                                _specialFirstTargetUnit = _attackFirstTargetUnit;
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

                if (_isInvoking == false && tickRemain <= _specialInvokingTimeTicks)
                {
                    if (_specialFirstTargetUnit.curPositionX > _curPositionX)
                        _curDirection = UnitDirection.right;
                    else
                        _curDirection = UnitDirection.left;

                    SetSpecialBulletTriggerTime(_specialFirstTargetUnit);

                    if (_specialAttackDelegate != null)
                    {
                        _specialAttackDelegate.Invoke(true);
                    }

                    _isInvoking = true;

                    // The special motion reuses the shared trigger list, so any entries left over
                    // from a normal motion are dropped here.
                    _multiTriggerTickList.Clear();
                    for (int i = 0; i < _multiSpecialAttackTriggerTimeList.Count; i++)
                    {
                        _multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[i] * (float)TimeSpan.TicksPerSecond));
                    }
                }

                for (int i = 0; i < _multiTriggerTickList.Count; i++)
                {
                    _multiTriggerTickList[i] -= deltaTimeTicks;
                }

                long compareValue = tickRemain;
                if (_multiTriggerTickList.Count > 0)
                    compareValue = _multiTriggerTickList[0];


                if (compareValue <= 0)
                {
                    if (_multiTriggerTickList.Count > 0)
                    {
                        _multiTriggerTickList.RemoveAt(0);
                    }

                    if (_isInvoking == true)
                    {
                        // As in the normal branch, the special cool time restarts only on the
                        // first special hit of the motion.
                        ResetSpecialCoolTime();

                    }
                    // Both stay set until the last trigger, so the special is not started again
                    // before its remaining triggers land. The special state is left before the
                    // last hit is applied, so the next frame goes back to normal attacks however
                    // SpecialAttackAction ends.
                    _isInvoking = _multiTriggerTickList.Count > 0;
                    _isSpecialState = _multiTriggerTickList.Count > 0;
                    SpecialAttackAction(playTimeTicks, compareValue); //타깃 변경 여부는 여기서

                    // After a special hit the reach check still uses the normal attack reach;
                    // leaving it clears both targets.
                    if (_attackFirstTargetUnit != null)
                    {
                        int distance = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);
                        if (_attackMinReach > distance || distance > _attackMaxReach)
                        {
                            ChangeState(UnitState.Move);
                            _attackFirstTargetUnit = null;
                            _specialFirstTargetUnit = null;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Applies one special hit. It re-checks the target as UpdateAttack does, then builds
        /// _targetList from the special target plus each non-spell field unit that passes
        /// IsRangeAttackableTargetCheck within _specialAttackRange of it, with no targetCount
        /// limit. It damages each listed unit, applies the special status effects, and ends by
        /// re-checking the main target for the next frame.
        /// </summary>
        private void SpecialAttackAction(long playTimeTicks, long offsetTimeTicks)
        {
            // Special Attack은 스페셜 타겟을 중심으로 해서만 타격한다.

            _specialFirstTargetUnit = _attackFirstTargetUnit; // 스페셜 어택 타격 시점에는 여기를 스페셜 타깃 변경 여부로 보고 처리한다.
            if (ChangeAttackTarget(_specialFirstTargetUnit) == true)
            {
                _trackingTargetUnit = SearchingEnemy();
                if (_tableUnitData.targetDeadReSearchType == TargetDeadReSearchType.NotSearch)
                {
                    _attackFirstTargetUnit = null;
                    ChangeState(UnitState.Move);
                    return;
                }
                if (_trackingTargetUnit != null)
                {
                    if (IsTrackingTargetAttackPossible() == true)
                    {
                        _attackFirstTargetUnit = _trackingTargetUnit;
                        _attackFirstTargetUnit.attackerList.Add(this);
                        _specialFirstTargetUnit = _attackFirstTargetUnit;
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

            // The special target goes in first, so _targetList[0] is the centre of the area.
            _targetList.Clear();
            _targetList.Add(_specialFirstTargetUnit);

            IDictionaryEnumerator ie = (IDictionaryEnumerator)_fieldUnitList.GetEnumerator();
            while (ie.MoveNext())
            {
                InGameSummonDataBase value = (InGameSummonDataBase)ie.Value;
                if (value.summonType == UnitSummonType.Spell)
                    continue;

                InGameObjDataBase attackTarget = ie.Value as InGameObjDataBase;
                if (IsRangeAttackableTargetCheck(this, _specialFirstTargetUnit, attackTarget, _specialAttackRange) == true)
                {
                    _targetList.Add(attackTarget);
                }


            }

            // Unlike PullTheAttackTrigger, this loop neither skips spell entries nor records
            // restart cool times for status effects.
            for (int i = 0; i < _targetList.Count; i++)
            {
                InGameObjDataBase target = _targetList[i] as InGameObjDataBase;

                List<StatusEffectPack> statusEffectList = new List<StatusEffectPack>();

                if (_specialAttackStatusEffectDataList != null)
                {
                    StatusEffectPack pack;
                    UnitStatusEffectType statusEffectType;
                    int effectStatNo;

                    for (int j = 0; j < _specialAttackStatusEffectDataList.statusEffectStatList.Count; j++)
                    {
                        statusEffectType = _specialAttackStatusEffectDataList.statusEffectTypeList[j];
                        bool isPossible = IsStatusEffectPossible(target, statusEffectType);
                        if (isPossible == true)
                        {
                            // The stat number is offset by card level: a base of 2001 at card
                            // level 4 gives 2001 + 3 = 2004.
                            effectStatNo = _specialAttackStatusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);

                            pack = new StatusEffectPack(_userNo, statusEffectType, effectStatNo, _curPositionX);
                            statusEffectList.Add(pack);
                        }
                    }
                }

                //데미지 부여
                float attackDamage = GetAttackDamage(target.summonType) * _specialAttackDamage;

                if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
                {
                    Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / SpAttackDmg : " + attackDamage + " ===");
                }

                // The hit is stamped with _specialDamageTriggerTimeTicks, not the normal damage
                // trigger time.
                target.UpdateHp(playTimeTicks, offsetTimeTicks, attackDamage, _userNo, _objSeqNo, _specialDamageTriggerTimeTicks, statusEffectList);
                // A target at or below zero HP after the hit releases this unit from its
                // attackerList. If that target was the main target, the main target is cleared so
                // the check below can look for another.
                if (target.afterHP <= 0f)
                {
                    target.attackerList.Remove(this);
                    if (_targetList[i] == _attackFirstTargetUnit)
                    {
                        _attackFirstTargetUnit = null;
                    }
                }
            }

            _specialFirstTargetUnit = null;

            // Unlike the check at the top of this method, this post-hit check does not consult
            // targetDeadReSearchType.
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

        /// <summary>
        /// Applies one normal hit. It re-checks the target as UpdateAttack does, gathers the main
        /// target plus units within _strikeRange of it up to targetCount, and damages each one and
        /// applies status effects. It then registers restart cool times for the effects that landed
        /// and re-checks the main target.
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

            // targetCount 0 means no limit; otherwise the scan runs only while more targets are
            // allowed and stops once the list is full. For example, targetCount 3 stops at the
            // main target plus two others, while targetCount 1 skips the scan, and so does a
            // negative targetCount.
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

                            // A slot is recorded once even when its effect landed on several
                            // targets, so each effect slot yields at most one cool-time entry per
                            // hit.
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
                
                if (target.afterHP <= 0f)
                {
                    target.attackerList.Remove(this);
                    if (_targetList[i] == _attackFirstTargetUnit)
                    {
                        _attackFirstTargetUnit = null;
                    }
                }
                
            }

            // Runs only after every target has been hit. The table lookup uses the base stat
            // number, without the card-level offset used for the packs, and reStartTime in seconds
            // becomes ticks: 1.5 s gives 15,000,000.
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

            // Post-hit re-check that, like the one in SpecialAttackAction, ignores
            // targetDeadReSearchType.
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

        /// <summary>
        /// Counts one finished attack motion; when the counter reaches zero, it refills it and sets
        /// _isSpecialState so the next UpdateAttack frame takes the special branch. With
        /// propertyValueList[0] = 3, every third motion leads to a special; with a value of 0 or
        /// less, every motion does.
        /// </summary>
        private void CheckSpecialMotion()
        {
            _specialAttackPossibleCount--;
            if (_specialAttackPossibleCount <= 0)
            {
                ResetSpecialAttackPossibleCount();
                _isSpecialState = true;
            }
        }

        /// <summary>
        /// Refilled at summon, each time the special state is armed, and when stun or knockback
        /// cancels a special.
        /// </summary>
        private void ResetSpecialAttackPossibleCount()
        {
            _specialAttackPossibleCount = Convert.ToInt32(_tableUnitData.propertyValueList[0]);
        }

        /// <summary>
        /// Only Stun and Knockback are handled, and only while the unit is in one of the three
        /// special states. In that case the special is cancelled outright: both flags, the special
        /// cool time and the motion counter are reset, and the unit goes back to Move. Other effect
        /// types and other states change nothing here.
        /// </summary>
        protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType, long offsetTimeTicks)
        {
            switch (statusEffectType)
            {
                case UnitStatusEffectType.Stun:
                case UnitStatusEffectType.Knockback:
                    //기절과 넉백 시 그로가 스페셜 상태였다면 추가로 정리해 줄 것이 있다.
                    if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
                    {
                        _isInvoking = false;
                        _isSpecialState = false;
                        ResetSpecialCoolTime();
                        ResetSpecialAttackPossibleCount();
                        ChangeState(FENNODEX.UnitState.Move);
                    }
                    break;
            }
        }
    }
}
