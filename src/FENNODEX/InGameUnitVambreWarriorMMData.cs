/*
 * Runs a battlefield warrior unit that can grab the nearest enemy unit on its lane, besides its
 * ordinary attack, by pulling that enemy beside itself and dealing scaled damage. Each tick,
 * UpdateState checks for death, runs shared upkeep, dispatches to the handler for the current
 * state, and then runs CheckSpecialMotion. That method counts down a timer and, once it expires,
 * picks a grab target and raises _isSpecialState. UpdateMove and PullTheAttackTrigger see that
 * flag and switch to SpecialAttack, where UpdateSpecialAttack waits out the special cool time and
 * then calls SpecialAttackAction. The grab timer restarts from property slot 0, and Stun or
 * Knockback cancels a grab that is pending or running.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using ProtoBuf;

using QUADABEX;

namespace FENNODEX
{
    public class InGameUnitVambreWarriorMMData : InGameUnitData
    {
        /// <summary>
        /// Countdown in ticks until grab searches begin. CheckSpecialMotion subtracts each tick's
        /// delta and searches whenever the value is zero or below. It is zeroed at summoning and
        /// refilled by ResetSpecialMotionPossibleTime after a grab or a cancel.
        /// </summary>
        long _specialMotionPossibleTimeTicks;
        /// <summary>
        /// Grab search radius in position units, compared against the absolute X gap to a
        /// candidate. It is property slot 1 times tileSize, so 3 with a tileSize of 100 gives 300.
        /// </summary>
        float _specialMotionRange;

        /// <summary>
        /// Distance from this unit's X at which a grabbed target is placed, on the side the target
        /// came from. It is property slot 2 scaled by StageManager.CONVERT_X_POSITION_VALUE.
        /// </summary>
        int _grabPosGap;
        /// <summary>
        /// Multiplier applied to GetAttackDamage for the grab hit, read from property slot 3. For
        /// example, 1.5 against a base damage of 200 deals 300.
        /// </summary>
        float _grabDamageRate;

        /// <summary>
        /// 전장 유닛
        /// </summary>
        /// <param name="fieldUnitList"></param>
        /// <param name="objSeqNo"></param>
        /// <param name="data"></param>
        /// <param name="summonUnitIdx"></param>
        /// <param name="tileSize"></param>
        /// <param name="offsetPosX"></param>
        public InGameUnitVambreWarriorMMData(SortedDictionary<UInt64, InGameSummonDataBase> fieldUnitList, UInt64 objSeqNo, UnitSpawnData data, Int32 summonUnitIdx, Int32 tileSize, Int32 offsetPosX)
            : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
            // Slots 1 to 3 are read once here. Slot 0, the grab interval in seconds, is re-read on
            // every ResetSpecialMotionPossibleTime call, so propertyValueList needs at least four
            // entries.
            _specialMotionRange = (Convert.ToSingle(_tableUnitData.propertyValueList[1]) * tileSize);

            _grabPosGap = (Convert.ToInt32(_tableUnitData.propertyValueList[2]) * StageManager.CONVERT_X_POSITION_VALUE);
            _grabDamageRate = Convert.ToSingle(_tableUnitData.propertyValueList[3]);
        }

        /// <summary>
        /// Left empty because the grab effect is applied by SpecialAttackAction, called from
        /// UpdateSpecialAttack.
        /// </summary>
        protected override void OnSpecialAttack()
        {
        }

        public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
        {
            // The cast comparison treats every state ordered at or after Dead as already finished.
            // A living-state unit whose HP has reached zero goes to Dead and skips all other
            // updates this tick.
            if ((int)_curState < (int)UnitState.Dead && curHP <= 0)
            {
                ChangeState(UnitState.Dead);
                return _curState;
            }
            else
            {
                // Damage packs, frame movement and status effects are processed every tick, even
                // when the speed rate below is zero.
                UpdateDamagePack(deltaTimeTicks, playTimeTicks);
                FrameMove(deltaTimeTicks, playTimeTicks);
                UpdateStatusEffectCoolTimeList(playTimeTicks);
                UpdateStatusEffect(playTimeTicks);
                // While _speedRate is zero or below, neither the state handlers nor the grab
                // countdown run, so the grab timer does not elapse.
                if (_speedRate > 0)
                {
                    switch (_curState)
                    {
                        case UnitState.PreSummoning:
                            UpdatePreSummoning(deltaTimeTicks, playTimeTicks);
                            break;
                        case UnitState.Summoning:
                            UpdateSummoning(deltaTimeTicks, playTimeTicks);
                            break;
                        case UnitState.Move:
                            UpdateMove(deltaTimeTicks, playTimeTicks);
                            break;
                        case UnitState.Attack:
                            UpdateAttack(deltaTimeTicks, playTimeTicks);
                            break;
                        case UnitState.SpecialAttack:
                            UpdateSpecialAttack(deltaTimeTicks, playTimeTicks);
                            break;
                    }

                    // Runs after the state handler, so a target chosen here is acted on by
                    // UpdateMove or PullTheAttackTrigger on a later tick.
                    CheckSpecialMotion(deltaTimeTicks);
                }
                
                return _curState;
            }
        }

        protected override void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // Positive while the spawn time is still ahead. For example, a spawn time of 5,000,000
            // at play time 4,000,000 leaves 1,000,000 ticks, so the method returns.
            long offsetTicks = _spawnTimeTicks - playTimeTicks;
            if(0 < offsetTicks)
            {
                return;
            }

            ChangeState(UnitState.Summoning);
        }

        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // Once the creation time has passed, this value is zero or negative, and its magnitude
            // is how far this tick overshot creation. It feeds the cool-time start and the
            // catch-up move below.
            long offsetTicks = _creationTimeTicks - playTimeTicks;
            if (0 < offsetTicks)
            {
                return;
            }

            _trackingTargetUnit = SearchingEnemy();
            _isInvoking = false;
            InitializeAttackCoolTime(offsetTicks);
            ResetSpecialCoolTime();
            // Zeroing the grab timer lets the first CheckSpecialMotion search straight away, so a
            // freshly summoned unit can grab at once if an enemy is in range.
            _specialMotionPossibleTimeTicks = 0;

            if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
                string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", objSeqNo.ToString(), 
                                                    "\tUpdateSummoning Off Set : ", offsetTicks.ToString());
                QUADABEX.Debug.LogSave(log);
            }

            if (_trackingTargetUnit != null)
            {
                if (IsTrackingTargetAttackPossible())
                {
                    _attackFirstTargetUnit = _trackingTargetUnit;
                    _attackFirstTargetUnit.attackerList.Add(this);
                    ChangeState(UnitState.Attack);

                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    {
                        string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());
                        QUADABEX.Debug.LogSave(log);
                    }
                }
                else
                {
                    // Catches up the movement missed since creation. Dividing by 10,000,000
                    // converts ticks to seconds, so an overshoot of 2,000,000 ticks at speed 500
                    // moves 0.2 s × 500 = 100 units.
                    UpdateObjPosition((int)(_speed * (-offsetTicks / 10000000f)));
                    ChangeState(UnitState.Move);

                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    {
                        string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", objSeqNo.ToString(), "\tMove");
                        QUADABEX.Debug.LogSave(log);
                    }
                }
            }
            else
            {
                UpdateObjPosition((int)(_speed * (-offsetTicks / 10000000f)));
                ChangeState(UnitState.Move);

                if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                {
                    string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", objSeqNo.ToString(), "\tMove");
                    QUADABEX.Debug.LogSave(log);
                }
            }
        }

        protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
        {
            // Accumulates time spent moving, which decides below whether the attack cool time
            // counts as already elapsed when a target appears.
            _movingCheckTime += deltaTimeTicks;
            // A grab target chosen by CheckSpecialMotion takes priority over attacking or moving.
            if (_isSpecialState && _specialFirstTargetUnit != null)
            {
                _isInvoking = false;
                ResetSpecialCoolTime();
                ChangeState(UnitState.SpecialAttack);
                return;
            }

            // A unit with zero attack speed never looks for targets and only advances.
            if (_tableUnitData.attackSpeed > 0)
            {
                if (_trackingTargetUnit != null)
                {
                    if (IsTrackingPossible())
                    {
                        if (IsTrackingTargetAttackPossible())
                        {
                            _attackFirstTargetUnit = _trackingTargetUnit;
                            _attackFirstTargetUnit.attackerList.Add(this);
                            _isInvoking = false;
                            // Compares moving time with one attack period minus the invoking lead
                            // time. With attackSpeed 1.5 s (15,000,000 ticks) and a lead of
                            // 3,000,000, a unit that has moved 13,000,000 ticks passes 12,000,000
                            // and takes the InitializeAttackCoolTime(0) path. Otherwise the
                            // negated moving time goes to ResetAttackCoolTime.
                            if (_movingCheckTime >= (long)(_tableUnitData.attackSpeed * TimeSpan.TicksPerSecond) - _attackInvokingTimeTicks)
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
                    else
                    {
                        // Dropping a target that can no longer be tracked makes the next tick run
                        // SearchingEnemy instead.
                        _trackingTargetUnit = null;
                    }
                }
                else
                {
                    _trackingTargetUnit = SearchingEnemy();
                    if (_trackingTargetUnit != null && IsTrackingTargetAttackPossible())
                    {
                        _attackFirstTargetUnit = _trackingTargetUnit;
                        _attackFirstTargetUnit.attackerList.Add(this);
                        _isInvoking = false;
                        if (_movingCheckTime >= (long)(_tableUnitData.attackSpeed * TimeSpan.TicksPerSecond) - _attackInvokingTimeTicks)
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
            }

            if (_tableUnitData.moveSpeed > 0)
            {
                // Uses the same ticks-to-seconds conversion as the summoning catch-up.
                UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f)));

                float limitPosition = 0f;
                // The team direction picks the end of the line. Allies consume when past the
                // allied-side limit (greater X), and enemies when below the enemy-side limit
                // (smaller X). Either case applies only when IsConsumePossible allows it for the
                // opposing team on this line.
                if (_teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
                {
                    if (BattleController.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.enemiesTeamDirection, _curLine))
                    {
                        limitPosition = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, true);

                        if (_curPositionX > limitPosition)
                        {
                            ChangeState(UnitState.Consume);
                        }
                    }
                }
                else
                {
                    if (BattleController.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.alliesTeamDirection, _curLine))
                    {
                        limitPosition = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, false);

                        if (_curPositionX < limitPosition)
                        {
                            ChangeState(UnitState.Consume);
                        }
                    }
                }
                
            }
        }

        protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
        {
            // The grab target can be null here, for example after a later CheckSpecialMotion
            // search found nobody. In that case the unit either takes its ordinary attack target
            // as the grab target or abandons the grab and moves.
            if (_specialFirstTargetUnit == null)
            {
                _trackingTargetUnit = SearchingEnemy();
                // With NotSearch, the grab is abandoned even though SearchingEnemy has just run,
                // and the timer and cool time both restart.
                if (_tableUnitData.targetDeadReSearchType == TargetDeadReSearchType.NotSearch)
                {
                    _isInvoking = false;
                    _isSpecialState = false;
                    _specialFirstTargetUnit = null;
                    _attackFirstTargetUnit = null;
                    ResetSpecialMotionPossibleTime();
                    ResetSpecialCoolTime();
                    ChangeState(UnitState.Move);
                    return;
                }

                if (_trackingTargetUnit != null)
                {
                    if (IsTrackingTargetAttackPossible())
                    {
                        _attackFirstTargetUnit = _trackingTargetUnit;
                        _attackFirstTargetUnit.attackerList.Add(this);

                        // The replacement grab target comes from SearchingEnemy, not from the
                        // grab-range search, so it need not lie within _specialMotionRange.
                        _specialFirstTargetUnit = _attackFirstTargetUnit;
                    }
                    else
                    {
                        _isInvoking = false;
                        _isSpecialState = false;
                        _attackFirstTargetUnit = null;
                        _specialFirstTargetUnit = null;
                        ResetSpecialMotionPossibleTime();
                        ResetSpecialCoolTime();
                        ChangeState(UnitState.Move);
                        return;
                    }
                }
                else
                {
                    _isInvoking = false;
                    _isSpecialState = false;
                    _attackFirstTargetUnit = null;
                    _specialFirstTargetUnit = null;
                    ResetSpecialMotionPossibleTime();
                    ResetSpecialCoolTime();
                    ChangeState(UnitState.Move);
                    return;
                }
            }

            // The remaining special cool time starts the animation once it falls to the invoking
            // lead time. The _isInvoking flag keeps the delegate from firing more than once per
            // grab.
            Int64 spTimeOffSet = UpdateSpecialCoolTime(deltaTimeTicks);
            if (_isInvoking == false && spTimeOffSet <= _specialInvokingTimeTicks)
            {
                // The unit faces the grab target before the animation delegate is invoked.
                if (_specialFirstTargetUnit.curPositionX > _curPositionX)
                {
                    _curDirection = UnitDirection.right;
                }
                else
                {
                    _curDirection = UnitDirection.left;
                }
                if (_specialAttackDelegate != null)
                    _specialAttackDelegate(true);
                _isInvoking = true;
            }

            // The grab resolves only when the cool time is fully spent. The overshoot, zero or
            // negative, is passed on as the damage time offset.
            if (spTimeOffSet <= 0)
            {
                ResetSpecialCoolTime();
                _isInvoking = false;
                _isSpecialState = false;

                if (_specialFirstTargetUnit != null)
                {
                    // The next grab countdown starts before the damage is applied.
                    ResetSpecialMotionPossibleTime();
                    SpecialAttackAction(playTimeTicks, spTimeOffSet);
                }

                // SpecialAttackAction nulls _attackFirstTargetUnit when the grab kills it, so this
                // branch resumes attacking only a target that survived. Otherwise a new target is
                // searched for.
                if (_attackFirstTargetUnit != null)
                {
                    InitializeAttackCoolTime(0);
                    ChangeState(UnitState.Attack);
                }
                else
                {
                    _trackingTargetUnit = SearchingEnemy();
                    if (_trackingTargetUnit != null)
                    {
                        if (IsTrackingTargetAttackPossible())
                        {
                            _attackFirstTargetUnit = _trackingTargetUnit;
                            _attackFirstTargetUnit.attackerList.Add(this);
                            ChangeState(UnitState.Attack);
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

        void SpecialAttackAction(long playTimeTicks, long offsetTimeTicks)
        {
            int tempPositionX = 0;
            // The side is judged by resource positions. For a target on the right, with this unit
            // at X 1000 and a gap of 50, the target is placed at 1050. A target on the left lands
            // at 950.
            if(curResourcePositionX - _specialFirstTargetUnit.curResourcePositionX < 0)
            {
                tempPositionX = _curPositionX + _grabPosGap;
            }
            else
            {
                tempPositionX = _curPositionX - _grabPosGap;
            }

            // The base damage depends on the target's summon type and is then multiplied by the
            // grab rate.
            float specialDamage = GetAttackDamage(_specialFirstTargetUnit.summonType) * _grabDamageRate;

            if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
            {
                QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / SpAttackDmg : ", specialDamage.ToString(), " ==="));
            }

            // The target is moved before it is damaged. The hit carries a trigger time of zero and
            // no status-effect packs, unlike the ordinary attack.
            _specialFirstTargetUnit.SetPositionX(tempPositionX);
            _specialFirstTargetUnit.UpdateHp(playTimeTicks, offsetTimeTicks, specialDamage, _userNo, objSeqNo, 0, null);
            if (_specialFirstTargetUnit.afterHP <= 0)
            {
                _specialFirstTargetUnit.attackerList.Remove(this);
                _attackFirstTargetUnit = null; // 이동하는 중에 특수공격으로 죽였을 경우 _attackFirstTargetUnit을 초기화 해줘서 그 다음은 이동에서 다시 설정하도록 한다
            }
        }

        protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
        {
            // 타겟을 변경해준다.
            if (ChangeAttackTarget(_attackFirstTargetUnit))
            {
                // The current target is being replaced before the strike. With NotSearch the unit
                // returns to moving without striking this time.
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

            // The primary target always comes first. The splash search then adds further targets
            // until targetCount is reached, and a targetCount of zero means no limit.
            _targetList.Clear();
            _targetList.Add(_attackFirstTargetUnit);
            if (_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count)
            {
                IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    // 현재 적은 유닛만 해당된다
                    InGameSummonDataBase unitData = (InGameSummonDataBase)enumerator.Value;
                    if (unitData.summonType == QUADABEX.UnitSummonType.Spell)
                    {
                        continue;
                    }
                    InGameObjDataBase testData = enumerator.Value as InGameObjDataBase;
                    // IsRangeAttackableTargetCheck decides splash eligibility relative to the
                    // primary target, using _strikeRange.
                    if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, testData, _strikeRange))
                    {
                        _targetList.Add(testData);
                    }
                    if (_tableUnitData.targetCount <= 0)
                    {
                        continue;
                    }
                    // For example, with targetCount 3 the loop stops once the primary plus two
                    // splash targets are listed.
                    if (_targetList.Count >= _tableUnitData.targetCount)
                    {
                        break;
                    }
                }
            }

            // Records which status-effect indices reached at least one target. This registers each
            // type's cool time once, however many targets it hit.
            List<Int32> setPossibleStatusEffectList = new List<Int32>();
            for (int i = 0; i < _targetList.Count; ++i)
            {
                if (_targetList[i].summonType == QUADABEX.UnitSummonType.Spell)
                {
                    continue;
                }

                InGameObjDataBase targetObj = _targetList[i] as InGameObjDataBase;

                List<StatusEffectPack> statusEffectPackList = new List<StatusEffectPack>();
                if (_statusEffectDataList != null)
                {
                    UnitStatusEffectType statusEffectType = UnitStatusEffectType.NONE;
                    StatusEffectPack statusEffectPack = null;
                    int statusEffectFactor = 0;

                    for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; j++)
                    {
                        statusEffectType = _statusEffectDataList.statusEffectTypeList[j];
                        bool isStatusEffect = IsStatusEffectPossible(targetObj, statusEffectType);
                        if (isStatusEffect == true)
                        {
                            // The effect strength rises by one per card level above 1, so a stat
                            // of 10 at level 3 gives 12.
                            statusEffectFactor = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
                            statusEffectPack = new StatusEffectPack(_userNo, statusEffectType, statusEffectFactor, _curPositionX);
                            statusEffectPackList.Add(statusEffectPack);

                            if (!setPossibleStatusEffectList.Contains(j))
                            {
                                setPossibleStatusEffectList.Add(j);
                            }
                        }
                    }
                }

                float attackDamage = GetAttackDamage(targetObj.summonType);
                if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
                {
                    QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / AttackDmg : ", attackDamage.ToString(), " ==="));
                }

                // Unlike the grab, the ordinary hit passes the attack's trigger time and the
                // status-effect packs built for this target.
                targetObj.UpdateHp(playTimeTicks, offsetTimeTicks, attackDamage, this._userNo, this.objSeqNo, _attackDamageTriggerTimeTicks, statusEffectPackList);
                if (targetObj.afterHP <= 0)
                {
                    targetObj.attackerList.Remove(this);
                    // Uses reference equality, so only the exact primary target clears
                    // _attackFirstTargetUnit when it dies.
                    if ((object)_targetList[i] == (object)_attackFirstTargetUnit)
                    {
                        _attackFirstTargetUnit = null;
                    }
                }
            }

            for (int i = 0; i < setPossibleStatusEffectList.Count; i++)
            {
                int index = setPossibleStatusEffectList[i];

                TableUnitStatusEffectData subStatusEffectData = TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[index]);
                if (subStatusEffectData.reStartTime > 0f)
                {
                    // The re-start time in seconds becomes ticks, so 2.5 s is 25,000,000 ticks.
                    // The entry is keyed by effect type and starts at this play time.
                    long reStartTicks = (long)(subStatusEffectData.reStartTime * TimeSpan.TicksPerSecond);
                    _statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[index], new StatusEffectCoolTime(playTimeTicks, reStartTicks)); // Value는 StartTimeTicks
                }
            }

            // 이동하는 중에 특수공격을 사용했을 경우 타겟을 설정할 수 있도록 함
            if (_isSpecialState && _specialFirstTargetUnit != null)
            {
                // The grab interrupts attacking only after this strike's damage has been dealt.
                _isInvoking = false;
                ChangeState(UnitState.SpecialAttack);
                return;
            }

            // Checks again after the strike because the target may have just died. Unlike the
            // first check, this one does not honour NotSearch.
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

        #region Methods of Special avility

        /// <summary>
        /// Returns the closest living, already-spawned enemy of Unit type on the same line whose X
        /// gap is within _specialMotionRange, or null if there is none. On equal gaps, the strict
        /// comparison keeps the first one found in the field list's key order.
        /// </summary>
        InGameObjDataBase SearchingSpecialMotionTarget()
        {
            int testDistance = int.MaxValue;
            IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();
            InGameObjDataBase retObj = null;

            while (enumerator.MoveNext())
            {
                // 현재 적은 유닛만 해당된다
                InGameSummonDataBase unitData = enumerator.Value as InGameSummonDataBase;

                if (unitData.summonType != UnitSummonType.Unit)
                    continue;

                InGameObjDataBase testData = enumerator.Value as InGameObjDataBase;
                if (testData == null)
                {
                    continue;
                }

                if (testData == this)
                {
                    continue;
                }
                if (testData.afterHP <= 0)
                {
                    continue;
                }

                if (testData.teamDirection == _teamDirection)
                {
                    continue;
                }
                if (testData.curLine != _curLine)
                {
                    continue;
                }
                // Skips units that are dead or in a later state, and units not yet summoned.
                if ((int)testData.state >= (int)UnitState.Dead || testData.state == UnitState.PreSummoning)
                {
                    continue;
                }
                // NONE means any flying type may be grabbed. Otherwise the candidate's flying type
                // must match exactly.
                if (_tableUnitData.attackPossibleFlyingType != FlyingType.NONE && _tableUnitData.attackPossibleFlyingType != testData.tableUnitData.flyingType)
                {
                    continue;
                }
                
                int xGap = Mathf.Abs((testData.curPositionX - _curPositionX));
                // A gap exactly equal to the range still qualifies.
                if (_specialMotionRange < xGap)
                {
                    continue;
                }

                if (testDistance > xGap)
                {
                    testDistance = xGap;
                    retObj = testData;
                }
            }

            return retObj;
        }

        void CheckSpecialMotion(long deltaTimeTicks)
        {
            // The timer keeps falling below zero while no one is in range, so the search repeats
            // every tick until a grab resets it.
            _specialMotionPossibleTimeTicks -= deltaTimeTicks;

            if (_specialMotionPossibleTimeTicks <= 0)
            {
                // Because the timer stays expired until the grab resolves, this search also runs
                // during SpecialAttack and may switch to a closer target or to null. A null result
                // does not clear _isSpecialState.
                _specialFirstTargetUnit = SearchingSpecialMotionTarget();

                if (_specialFirstTargetUnit != null)
                {
                    _isSpecialState = true;
                }
            }
        }

        void ResetSpecialMotionPossibleTime()
        {
            // Converts slot 0 from seconds to ticks, so 4 gives 40,000,000 ticks until searching
            // resumes.
            _specialMotionPossibleTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[0]) * TimeSpan.TicksPerSecond);
        }

        #endregion

        protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType, long offsetTimeTicks)
        {
            // InGameUnitData에는 영향을 끼치지 않고 본 클래스에만 영향을 미쳐야하는 공통적으로 처리해야할 기능 제어
            switch (statusEffectType)
            {
                case UnitStatusEffectType.Stun:
                case UnitStatusEffectType.Knockback:
                    {
                        // Stun and Knockback cancel any special phase: they clear the flags,
                        // restart both timers and return the unit to Move. All other effect types
                        // leave the state unchanged.
                        if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
                        {
                            _isInvoking = false;
                            _isSpecialState = false;
                            ResetSpecialCoolTime();
                            ResetSpecialMotionPossibleTime();
                            ChangeState(UnitState.Move);
                        }
                    }
                    break;
            }
        }
    }
}
