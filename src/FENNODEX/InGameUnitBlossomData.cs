/*
 * A unit that alternates between normal attacks and a special area attack. Each full normal attack
 * lowers a counter loaded from the unit table, and when it reaches zero the unit enters special
 * state so its next cycle runs the special. The special hits the primary target plus nearby
 * non-spell units for a multiple of normal damage. UpdateSummoning places the unit after its
 * creation time, and UpdateAttack drives both cycles through a shared multi-trigger tick list, the
 * _isInvoking flag and _isSpecialState. Before and after each hit the target is checked again and
 * may be replaced, and stun or knockback during a special state cancels the special.
 */
namespace FENNODEX
{
    using System;
    using UnityEngine;
    using System.Collections.Generic;
    using QUADABEX;

    public class InGameUnitBlossomData : InGameUnitData
    {
        /// <summary>
        /// Normal attacks left before the special fires. CheckSpecialMotion lowers it by one, and
        /// it is reloaded from the table on summon, when the special is armed, and when stun or
        /// knockback cancels a special.
        /// </summary>
        private int _specialAttackPossibleCount;

        /// <summary>
        /// Range handed to IsRangeAttackableTargetCheck when collecting special targets, in
        /// position units. It is the table value halved and scaled by tile size: a table value of 4
        /// with tileSize 100 gives 4 * 0.5 * 100 = 200.
        /// </summary>
        private float _specialAttackRange;
        /// <summary>
        /// A multiplier on the normal damage from GetAttackDamage, not a flat amount: base 50 with
        /// a value of 1.5 gives a special hit of 75.
        /// </summary>
        private float _specialAttackDamage;

        /// <summary>
        /// Status effects added by each special hit; SpecialAttackAction checks it for null and
        /// then adds no effects.
        /// </summary>
        private TableUnitStatusEffectAddData _specialAttackStatusEffectDataList;
            

        public InGameUnitBlossomData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
        : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)

        {
            _specialAttackRange = Convert.ToSingle(_tableUnitData.propertyValueList[(int)QUADABEX.TablePropUnitSpecialType.SpecialAttackRange] ) * 0.5f * tileSize;
            _specialAttackDamage = Convert.ToSingle(_tableUnitData.propertyValueList[(int)QUADABEX.TablePropUnitSpecialType.SpecialDamage]);
            // The stored property is an index into the status-effect-add table, converted to int
            // before the lookup.
            _specialAttackStatusEffectDataList = TableUnitStatusEffectAdd.GetData(Convert.ToInt32(_tableUnitData.propertyValueList[(int)QUADABEX.TablePropUnitSpecialType.SpecialAddStatusIdx]));
        }

        /// <summary>
        /// 유닛이 전장에 소환됨.
        /// </summary>
        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // Ticks from now until the creation time. A positive value means the unit is not due
            // yet, so it waits for a later frame. Zero or negative is how late the summon runs:
            // creation 10,000,000 with play time 12,500,000 gives -2,500,000, a quarter second
            // late.
            long offsetTimeTicks = (this._creationTimeTicks - playTimeTicks);
            if (offsetTimeTicks > 0) return;

            _trackingTargetUnit = SearchingEnemy();

            _isInvoking = false;

            // The attack cooldown starts from the lateness offset so the missed time counts. The
            // special cooldown and counter are reset, so each summon needs the full count of
            // attacks before its first special.
            InitializeAttackCoolTime(offsetTimeTicks);
            ResetSpecialCoolTime();
            ResetSpecialAttackPossibleCount();
            // Trace logging only happens when the reporter is on and does not change state.
            if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
                string str = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(),
                   "\tUpdateSummoning Off Set : ", offsetTimeTicks.ToString());
                QUADABEX.Debug.LogSave(str);
            }

            // 타겟이 존재 할 경우.
            if (_trackingTargetUnit != null)
            {
                // 추적 유닛이 공격 가능 범위 안일 경우.
                if (IsTrackingTargetAttackPossible())
                {
                    // Registering in the target's attackerList pairs with the removals done when a
                    // hit takes the target's afterHP to zero or below.
                    _attackFirstTargetUnit = _trackingTargetUnit;
                    _attackFirstTargetUnit.attackerList.Add(this);
                    ChangeState(UnitState.Attack);

                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    {
                        string str = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(),
                           "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());
                        QUADABEX.Debug.LogSave(str);
                    }
                }
                // 공격 가능 범위 밖일 경우.
                else
                {
                    // Makes up the movement missed while late: speed times seconds late, at
                    // 10,000,000 ticks per second. Speed 200 with offset -2,500,000 is 200 * 0.25
                    // = 50, and the int cast drops any fraction.
                    UpdateObjPosition((int)(_speed * (-offsetTimeTicks / 10000000f)));
                    ChangeState(UnitState.Move);

                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    {
                        string str = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(),"\tMove");
                        QUADABEX.Debug.LogSave(str);
                    }
                }
            }
            // 타겟이 존재 하지 않을 경우.
            else
            {
                // Same late-start movement as above, used when no enemy was found at all.
                UpdateObjPosition((int)(_speed * (-offsetTimeTicks / 10000000f)));
                ChangeState(UnitState.Move);

                if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                {
                    string str = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
                    QUADABEX.Debug.LogSave(str);
                }
            }
        }	

        /// <summary>
        /// 타겟을 공격 함.
        /// </summary>
        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
        {
            // 이전 타겟 변경을 할지 유무 파악 함.
            if (ChangeAttackTarget(_attackFirstTargetUnit))
            {
                // A target change is needed, so search again. With NotSearch the unit drops its
                // target and moves even if the search found another enemy.
                _trackingTargetUnit = SearchingEnemy();
                if (_tableUnitData.targetDeadReSearchType == TargetDeadReSearchType.NotSearch)
                {
                    _attackFirstTargetUnit = null;
                    ChangeState(UnitState.Move);
                    return;
                }

                if (_trackingTargetUnit != null)
                {
                    if (IsTrackingTargetAttackPossible())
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

            // Normal and special cycles share _isInvoking and _multiTriggerTickList;
            // _isSpecialState chooses which cycle owns them this frame.
            if (_isSpecialState == false)
            {

                //--------------------------------------------------------------------------------------------------------
                // 유닛의 일반 공격 관련 처리 구간.
                long offsetAttackCoolTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);

                // 발동 이벤트
                if (!_isInvoking && offsetAttackCoolTimeTicks <= _attackInvokingTimeTicks)
                {
                    // Faces the target before the attack starts; at equal positions the unit faces
                    // left.
                    if (_attackFirstTargetUnit.curPositionX > _curPositionX)
                    {
                        _curDirection = UnitDirection.right;
                    }
                    else
                    {
                        _curDirection = UnitDirection.left;
                    }

                    SetAttackBulletTriggerTime(_attackFirstTargetUnit);

                    // Keeps the special target in step with the normal target, so it is current if
                    // the count arms the special.
                    _specialFirstTargetUnit = _attackFirstTargetUnit;

                    // delegate.
                    if (_attackDelegate != null)
                    {
                        _attackDelegate();
                    }

                    // Blocks this start step from running again until the first hit clears the
                    // flag.
                    _isInvoking = true;

                    // Hit times in seconds become ticks, and all of them count down from this
                    // moment, not from the previous hit. Times 0.2 and 0.5 become 2,000,000 and
                    // 5,000,000, so the hits land 0.2 and 0.5 seconds after the start.
                    _multiTriggerTickList.Clear();
                    for (int i = 0; i < _multiAttackTriggerTimeList.Count; ++i)
                    {
                        _multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000));
                    }
                }

                for (int i = 0; i < _multiTriggerTickList.Count; ++i)
                {
                    _multiTriggerTickList[i] -= deltaTimeTicks;
                }

                // With no multi-hit times the single hit waits for the cooldown offset; otherwise
                // the earliest queued time decides.
                long waitAttackTriggerTime = offsetAttackCoolTimeTicks;
                if (_multiTriggerTickList.Count > 0)
                {
                    waitAttackTriggerTime = _multiTriggerTickList[0];
                }

                // 공격을 한다
                if (waitAttackTriggerTime <= 0)
                {
                    // Only one queued time is removed per frame, so two times that expire in the
                    // same frame land on consecutive frames.
                    if (_multiTriggerTickList.Count > 0)
                    {
                        _multiTriggerTickList.RemoveAt(0);
                    }

                    // Only the first hit of a cycle resets the cooldown, because _isInvoking is
                    // cleared right after it.
                    if (_isInvoking)
                    {
                        ResetAttackCoolTime(offsetAttackCoolTimeTicks);
                    }
                    _isInvoking = false;
                   
                    // This call may replace the target or set it to null, so the range check below
                    // reads the target after the hit.
                    PullTheAttackTrigger(playTimeTicks, offsetAttackCoolTimeTicks);

                    if (_attackFirstTargetUnit != null)
                    {
                        // Leaving range on either side sends the unit to Move: a target closer
                        // than _attackMinReach counts as out of reach, just like one beyond
                        // _attackMaxReach.
                        int distance = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);
                        if (_attackMinReach > distance || distance > _attackMaxReach)
                        {
                            // An attack cut short is counted toward the special before the unit
                            // leaves attack range, so a target that steps out does not lose the
                            // count; a last hit is counted below.
                            if (_multiTriggerTickList.Count > 0)
                            {
                                CheckSpecialMotion();
                            }

                            // The target is cleared after the state change, so the next attack
                            // cycle must find a new target.
                            ChangeState(UnitState.Move);
                            _attackFirstTargetUnit = null;
                        }
                    }

                    // Counts a full attack only after its last multi-hit trigger, once, whether or
                    // not the target left range.
                    if (_multiTriggerTickList.Count <= 0)
                    {
                        CheckSpecialMotion();
                    }
                }
            }
            else
            {
                // The special cooldown advances only in this branch, while the normal cooldown
                // stands still.
                long offsetSpecialCoolTimeTicks = UpdateSpecialCoolTime(deltaTimeTicks);
                _specialFirstTargetUnit = _attackFirstTargetUnit;

                // Special 공격은 일반 공격의 타겟 체크를 사용 함.
                if (ChangeAttackTarget(_specialFirstTargetUnit))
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
                        if (IsTrackingTargetAttackPossible())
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

                //--------------------------------------------------------------------------------------------------------
                // 유닛의 스페셜 공격 관련 처리 구간.

                // 발동 이벤트
                if (!_isInvoking && offsetSpecialCoolTimeTicks <= _specialInvokingTimeTicks)
                {
                    if (_specialFirstTargetUnit.curPositionX > _curPositionX)
                    {
                        _curDirection = UnitDirection.right;
                    }
                    else
                    {
                        _curDirection = UnitDirection.left;
                    }

                    SetSpecialBulletTriggerTime(_specialFirstTargetUnit);

                    // delegate.
                    if (_specialAttackDelegate != null)
                    {
                        // The special delegate takes a flag, passed as true when the special
                        // starts.
                        _specialAttackDelegate(true);
                    }

                    _isInvoking = true;

                    // Reuses the shared list, discarding any normal-attack times still queued.
                    _multiTriggerTickList.Clear();
                    for (int i = 0; i < _multiSpecialAttackTriggerTimeList.Count; ++i)
                    {
                        _multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[i] * 10000000));
                    }
                }

                for (int i = 0; i < _multiTriggerTickList.Count; ++i)
                {
                    _multiTriggerTickList[i] -= deltaTimeTicks;
                }

                // Without queued times the special fires when its cooldown offset reaches zero.
                long waitSpecialAttackTriggerTime = offsetSpecialCoolTimeTicks;
                if (_multiTriggerTickList.Count > 0)
                {
                    waitSpecialAttackTriggerTime = _multiTriggerTickList[0];
                }

                // 스페셜 공격을 한다.
                if (waitSpecialAttackTriggerTime <= 0)
                {
                    if (_multiTriggerTickList.Count > 0)
                    {
                        _multiTriggerTickList.RemoveAt(0);
                    }

                    // Unlike the normal cycle, the special cooldown reset takes no offset, so
                    // lateness in this frame is not carried over.
                    if (_isInvoking)
                    {
                        ResetSpecialCoolTime();
                    }

                    // Both stay set until the last trigger, so the special is not started again
                    // before its remaining triggers land. They are cleared before the last
                    // trigger's damage is applied, so the next frame goes back to normal attacks
                    // even if SpecialAttackAction returns early.
                    _isInvoking = _multiTriggerTickList.Count > 0;
                    _isSpecialState = _multiTriggerTickList.Count > 0;
                    // The remaining wait, zero or below, is passed on as the offset into UpdateHp,
                    // telling how far past its due tick the hit lands.
                    SpecialAttackAction(playTimeTicks, waitSpecialAttackTriggerTime);
                    if (_attackFirstTargetUnit != null)
                    {
                        int distance = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);
                        if (_attackMinReach > distance || distance > _attackMaxReach)
                        {
                            // Both targets are cleared, because the special and normal cycles
                            // share the same primary target.
                            ChangeState(UnitState.Move);
                            _attackFirstTargetUnit = null;
                            _specialFirstTargetUnit = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deals one special hit. It first checks again whether the primary target must change and
        /// returns without damage if no usable target remains. It then collects the primary target
        /// plus every non-spell field unit in special range, with no targetCount cap. Each
        /// collected target takes normal damage times the special multiplier, plus any allowed
        /// status effects. Dead targets drop this unit from their attacker list, and the method
        /// ends by seeking a replacement if the primary target needs one.
        /// </summary>
        private void SpecialAttackAction(long playTimeTicks, long offsetTimeTicks)
        {
            _specialFirstTargetUnit = _attackFirstTargetUnit;

            if (ChangeAttackTarget(_specialFirstTargetUnit))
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
                    if (IsTrackingTargetAttackPossible())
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

            //--------------------------------------------------------------------------------------------------------
            // 타겟 관련 로직.
            _targetList.Clear();
            // The primary target goes in first and is not filtered by summon type; the scan below
            // skips spell units.
            _targetList.Add(_specialFirstTargetUnit);

            var enumerator = _fieldUnitList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var unit = enumerator.Current.Value;
                if (unit.summonType == UnitSummonType.Spell)
                {
                    continue;
                }

                // Field values that are not InGameObjDataBase become null here.
                var target = (enumerator.Current.Value as InGameObjDataBase);
                if (IsRangeAttackableTargetCheck(this, _specialFirstTargetUnit, target, _specialAttackRange))
                {
                    _targetList.Add(target);
                }
            }

            //--------------------------------------------------------------------------------------------------------
            // 타겟 별 데미지 계산 및 그 외 로직

            for (int i = 0; i < _targetList.Count; ++i)
            {
                var target = (_targetList[i] as InGameObjDataBase);
                
                // Each target gets its own list, so no StatusEffectPack is shared between targets.
                List<StatusEffectPack> createStateList = new List<StatusEffectPack>();
                if (_specialAttackStatusEffectDataList != null)
                {
                    UnitStatusEffectType type = UnitStatusEffectType.NONE;
                    StatusEffectPack createStatusEffect = null;
                    int statusEffectBuffValue = 0;
                    for (int j = 0; j < _specialAttackStatusEffectDataList.statusEffectStatList.Count; ++j)
                    {
                        type = _specialAttackStatusEffectDataList.statusEffectTypeList[j];
                        bool isStatusEffectPossible = IsStatusEffectPossible(target, type);
                        if (isStatusEffectPossible)
                        {
                            // The type list and stat list are paired by index. The amount is the
                            // stat plus one per card level above 1: stat 3 at card level 5 gives 3
                            // + 4 = 7.
                            statusEffectBuffValue = _specialAttackStatusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
                            createStatusEffect = new StatusEffectPack(this._userNo, type, statusEffectBuffValue, _curPositionX);
                            createStateList.Add(createStatusEffect);
                        }
                    }
                }

                // Base damage depends on the target's summon type and is then scaled: base 40 with
                // multiplier 2 gives 80.
                float damage =  GetAttackDamage(target.summonType) * _specialAttackDamage;

                if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
                {
                    QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / SpAttackDmg : ", damage.ToString(), " ===") );
                }
                // Uses the special damage trigger time, where normal hits use
                // _attackDamageTriggerTimeTicks.
                target.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, this._objSeqNo, _specialDamageTriggerTimeTicks, createStateList);

                // Target이 사망했을 경우 attacker 리스트에 삭제 함.
                if (target.afterHP <= 0)
                {
                    // A target whose afterHP is zero or below drops this attacker. If it was the
                    // primary target, the primary is cleared so the check below searches again.
                    target.attackerList.Remove(this);
                    if (_targetList[i] == _attackFirstTargetUnit)
                    {
                        _attackFirstTargetUnit = null;
                    }
                }
            }

            //--------------------------------------------------------------------------------------------------------

            _specialFirstTargetUnit = null;

            // 공격 후 타겟 스타일에 대한 설정 함.
            if (ChangeAttackTarget(_attackFirstTargetUnit))
            {
                // This last check does not look at targetDeadReSearchType, so even a NotSearch
                // unit takes a new in-range target here.
                _trackingTargetUnit = SearchingEnemy();

                if (_trackingTargetUnit != null)
                {
                    if (IsTrackingTargetAttackPossible())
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
        /// Deals one normal hit. The target is checked again first, and an early return means no
        /// damage. Targets are then gathered up to targetCount, and each takes damage and any
        /// status effects not on cooldown. Status cooldowns start for the effects that were
        /// applied, and the method ends by checking the target again.
        /// </summary>
        protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
        {
            if (ChangeAttackTarget(_attackFirstTargetUnit))
            {
                _trackingTargetUnit = SearchingEnemy();
                if (_tableUnitData.targetDeadReSearchType == TargetDeadReSearchType.NotSearch)
                {
                    _attackFirstTargetUnit = null;
                    ChangeState(UnitState.Move);
                    return;
                }

                // 타겟이 다음 타겟이 정상적으로 존재 할 경우(1차 Switching이 정상적으로 이루어 졌을 경우).
                if (_trackingTargetUnit != null)
                {
                    if (IsTrackingTargetAttackPossible())
                    {
                        _attackFirstTargetUnit = _trackingTargetUnit;
                        _attackFirstTargetUnit.attackerList.Add(this);
                    }
                    // 타겟과의 거리가 공격 거리 밖일 경우.
                    else
                    {
                        _attackFirstTargetUnit = null;
                        ChangeState(UnitState.Move);
                        return;
                    }
                }
                // 타겟이 존재하지 않을 경우.
                else
                {
                    _attackFirstTargetUnit = null;
                    ChangeState(UnitState.Move);
                    return;
                }
            }

            //--------------------------------------------------------------------------------------------------------
            // 타겟 관련 로직.
            _targetList.Clear();
            _targetList.Add(_attackFirstTargetUnit);

            // The list already holds the primary target, so the scan runs only when more targets
            // are allowed. targetCount 0 means no cap. targetCount 1 skips the scan, because 1 > 1
            // is false. targetCount 3 scans until the list holds 3. A negative count also skips
            // the scan, giving a single target.
            if (_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count)
            {
                var enumerator = _fieldUnitList.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var unit = enumerator.Current.Value;
                    if (unit.summonType == UnitSummonType.Spell)
                    {
                        continue;
                    }

                    var target = (enumerator.Current.Value as InGameObjDataBase);
                    if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, target, _strikeRange))
                    {
                        _targetList.Add(target);
                    }

                    // This is reached inside the scan only when targetCount is 0, so the scan
                    // never stops early in that case.
                    if (_tableUnitData.targetCount <= 0)
                    {
                        continue;
                    }

                    // Checked after each addition, so the list never grows past targetCount.
                    if (_targetList.Count >= _tableUnitData.targetCount)
                    {
                        break;
                    }
                }
            }

            //--------------------------------------------------------------------------------------------------------
            // 타겟 별 데미지 계산 및 그 외 로직
            List<int> deleteStatusList = new List<int>();

            for (int i = 0; i < _targetList.Count; ++i)
            {
                // 타겟 유닛이 마법 스펠일 경우 계산 하지 않음.
                if (_targetList[i].summonType == UnitSummonType.Spell)
                {
                    continue;
                }

                var target = (_targetList[i] as InGameObjDataBase);
                
                List<StatusEffectPack> createStateList = new List<StatusEffectPack>();
                if (_statusEffectDataList != null)
                {
                    UnitStatusEffectType type = UnitStatusEffectType.NONE;
                    StatusEffectPack createStatusEffect = null;
                    int statusEffectBuffValue = 0;
                    for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; ++j)
                    {
                        type = _statusEffectDataList.statusEffectTypeList[j];
                        bool isStatusEffectPossible = IsStatusEffectPossible(target, type);
                        if (isStatusEffectPossible)
                        {
                            statusEffectBuffValue = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
                            createStatusEffect = new StatusEffectPack(this._userNo, type, statusEffectBuffValue, _curPositionX);
                            createStateList.Add(createStatusEffect);

                            // An entry applied to many targets is recorded only once.
                            if (!deleteStatusList.Contains(j))
                            {
                                deleteStatusList.Add(j);
                            }
                        }
                    }
                }

                // Normal hits use the base damage for the target's summon type, with no special
                // multiplier.
                float damage = GetAttackDamage(target.summonType);

                if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
                {
                    QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / AttackDmg : ", damage.ToString(), " ==="));
                }
                target.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, this._objSeqNo, _attackDamageTriggerTimeTicks, createStateList);

                // Target이 사망했을 경우 attacker 리스트에 삭제 함.
                if (target.afterHP <= 0)
                {
                    target.attackerList.Remove(this);
                    if (_targetList[i] == _attackFirstTargetUnit)
                    {
                        // The special target is cleared too, so a special armed by this attack
                        // will take a fresh target.
                        _attackFirstTargetUnit = null;
                        _specialFirstTargetUnit = null;
                    }
                }
            }

            //--------------------------------------------------------------------------------------------------------
            // 상태 이상 쿨타임이 존재할 경우 쿨타임 처리를 해줌.
            // 쿨타임이 끝났을 때 타겟 대상이 지정되지 않으므로 대상이 존재 할 때 쿨타임을 돌림.
            for (int i = 0; i < deleteStatusList.Count; ++i)
            {
                // The stat value that set the buff amount above also serves as the key into
                // TableUnitStatusEffect.
                int idx = deleteStatusList[i];
                var data = TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[idx]);
                if (data.reStartTime > 0)
                {
                    // The restart time in seconds becomes ticks: 2.5 gives 25,000,000. A restart
                    // time of zero or below starts no cooldown.
                    long cooltimeTickes = (long)(data.reStartTime * 10000000);
                    // The cooldown is keyed by effect type and starts at the current play time.
                    _statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[idx], new StatusEffectCoolTime(playTimeTicks, cooltimeTickes));
                }
            }

            // A primary target cleared by a killing blow is replaced here if an in-range enemy
            // exists; otherwise the unit moves.
            if (ChangeAttackTarget(_attackFirstTargetUnit))
            {
                _trackingTargetUnit = SearchingEnemy();
                if (_trackingTargetUnit != null)
                {
                    if (IsTrackingTargetAttackPossible())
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
        /// Called once per full normal attack, and also when a multi-hit attack is cut short by the
        /// target leaving range. With a table count of 3, the third call arms the special and
        /// reloads 3. A table count of 0 or below arms the special on every call.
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

        private void ResetSpecialAttackPossibleCount()
        {
            // Reads the count from the same table properties used in the constructor.
            _specialAttackPossibleCount = Convert.ToInt32(_tableUnitData.propertyValueList[(int)TablePropUnitSpecialType.SpecialMotionPossibleCount]);
        }

        /// <summary>
        /// Stun and knockback in any special state cancel the special: flags are cleared, the
        /// special cooldown and count are reset, and the unit moves. The unit must then finish the
        /// full count of normal attacks again. Other effect types and non-special states are left
        /// unchanged.
        /// </summary>
        protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType, long offsetTimeTicks)
        {
            switch (statusEffectType)
            {
                // 공격 딜레이 Timer를 초기화 함.
                case UnitStatusEffectType.Stun:
                // Stun falls through to this case and gets the same handling.
                case UnitStatusEffectType.Knockback:
                    if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
                    {
                        _isInvoking = false;

                        _isSpecialState = false;
                        ResetSpecialCoolTime();
                        ResetSpecialAttackPossibleCount();

                        ChangeState(UnitState.Move);
                    }
                    break;

            }
        }
    }
}
