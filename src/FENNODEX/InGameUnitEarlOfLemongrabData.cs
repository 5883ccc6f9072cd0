/*
 * Runs a unit that walks toward enemies, fires normal attack volleys and, after a set number of
 * finished volleys, switches to a special attack that hits its target and every unit the range
 * check accepts around it. UpdateSummoning starts the unit once its spawn delay has passed.
 * UpdateAttack then runs either the normal branch, which ends in PullTheAttackTrigger and
 * CheckSpecialMotion, or the special branch, which ends in SpecialAttackAction; _isSpecialState
 * chooses between them. Both branches share _isInvoking and _multiTriggerTickList, which hold the
 * pending hit times of whichever volley is in progress. A stun or knockback during a special state
 * cancels it and restarts the volley count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX {
    /// <summary>
    /// The unit table property values are used as follows: index 0 is the number of normal volleys
    /// before a special, 1 the special range scaled by half a tile, 2 the special damage
    /// multiplier, and 3 the status-effect set the special applies.
    /// </summary>
    public class InGameUnitEarlOfLemongrabData : InGameUnitData {

        /// <summary>
        /// Normal volleys left before the special state starts. It is reloaded from property 0 on
        /// summon, on entering the special, and when a stun or knockback cancels the special.
        /// </summary>
        private int _specialAttackPossibleCount;
        /// <summary>
        /// Radius passed to IsRangeAttackableTargetCheck when the special gathers units around its
        /// first target, in position units.
        /// </summary>
        private float _specialAttackRange;
        /// <summary>
        /// Multiplier applied to GetAttackDamage on each special hit; it is not a flat damage
        /// amount.
        /// </summary>
        private float _specialAttackDamage;
        /// <summary>
        /// Status effects added on each special hit. When this is null, special hits carry no
        /// status effects.
        /// </summary>
        private TableUnitStatusEffectAddData _specialAttackStatusEffectDataList;

        public InGameUnitEarlOfLemongrabData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX) {
            // Converts the table value to position units. For example, a value of 4 with a tile
            // size of 100 gives 4 * 0.5 * 100 = 200.
            _specialAttackRange = Convert.ToSingle(_tableUnitData.propertyValueList[1]) * 0.5f * tileSize;
            _specialAttackDamage = Convert.ToSingle(_tableUnitData.propertyValueList[2]);
            // The effect set is looked up once here, and SpecialAttackAction checks the result for
            // null before using it.
            _specialAttackStatusEffectDataList = TableUnitStatusEffectAdd.GetData(Convert.ToInt32(_tableUnitData.propertyValueList[3]));
        }

        /// <summary>
        /// On the first call at or after the creation time, picks the first state, resets the cool
        /// times and the special counter, and makes up for the ticks that passed since creation.
        /// </summary>
        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks) {

            // Positive while the creation time is still ahead. Once it reaches zero or below, its
            // magnitude is how far this frame overshot the creation time.
            long offsetTimeTicks = _creationTimeTicks - playTimeTicks;

            // 소환 후 지연시간이 지나지 않았으면 지연시간까지 대기
            if (offsetTimeTicks > 0) {
                return;
            }

            // The search result is kept in _trackingTargetUnit, which
            // IsTrackingTargetAttackPossible reads below.
            _trackingTargetUnit = SearchingEnemy();

            // _isInvoking starts false so the first volley begins as soon as the cool time allows
            // it.
            _isInvoking = false;

            // 공격 준비 쿨타임 초기화
            InitializeAttackCoolTime(offsetTimeTicks);
            // Special cool time and volley count start fresh for every newly summoned unit.
            ResetSpecialCoolTime();
            ResetSpecialAttackPossibleCount();

            // 리포트 (Summoning)
            if (GSingleton<PJConfigHandler>.instance.IsReporterOn()) {
                string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", offsetTimeTicks.ToString());
                QUADABEX.Debug.LogSave(log);
            }

            // 타겟 찾기
            if (_trackingTargetUnit != null) {
                // 타겟이 있으면 이동 또는 대기
                if (IsTrackingTargetAttackPossible()) {

                    // 공격 타겟 셋팅
                    _attackFirstTargetUnit = _trackingTargetUnit;
                    _attackFirstTargetUnit.attackerList.Add(this);

                    // 공격 상태로 변경
                    ChangeState(UnitState.Attack);

                    // 리포트 (Attack)
                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn()) {
                        string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());
                        QUADABEX.Debug.LogSave(log);
                    }
                } else {
                    // Moves by the overshoot so a late start keeps pace. Ticks run 10,000,000 per
                    // second, so an overshoot of 5,000,000 ticks at speed 100 moves (int)(100 *
                    // 0.5) = 50.
                    UpdateObjPosition((int)(_speed * (-offsetTimeTicks / 10000000f)));
                    ChangeState(UnitState.Move);

                    // 리포트 (Move)
                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn()) {
                        string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
                        QUADABEX.Debug.LogSave(log);
                    }
                }
            } else {
                // With no enemy found, the unit walks and covers the same catch-up distance.
                UpdateObjPosition((int)(_speed * (-offsetTimeTicks / 10000000f)));
                ChangeState(UnitState.Move);

                // 리포트 (Move)
                if (GSingleton<PJConfigHandler>.instance.IsReporterOn()) {
                    string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
                    QUADABEX.Debug.LogSave(log);
                }
            }

        }

        /// <summary>
        /// Per-frame attack update. It first replaces a target that ChangeAttackTarget rejects,
        /// then runs the normal or the special volley depending on _isSpecialState. Each volley has
        /// two stages: it starts once the cool time falls to the invoking time, then its hit times
        /// count down and damage is dealt as each one reaches zero.
        /// </summary>
        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks) {

            // 타겟 체크
            if (ChangeAttackTarget(_attackFirstTargetUnit)) {

                _trackingTargetUnit = SearchingEnemy();

                // With NotSearch, the unit gives up its target and walks even if the search just
                // found an enemy.
                if (_tableUnitData.targetDeadReSearchType == TargetDeadReSearchType.NotSearch) {
                    _attackFirstTargetUnit = null;

                    ChangeState(UnitState.Move);
                    return;
                }

                if (_trackingTargetUnit != null) {
                    // 타겟과 거리가 사정거리내에 들어왔으면 공격.
                    if (IsTrackingTargetAttackPossible()) {

                        _attackFirstTargetUnit = _trackingTargetUnit;
                        _attackFirstTargetUnit.attackerList.Add(this);

                    } else {
                        _attackFirstTargetUnit = null;

                        ChangeState(UnitState.Move);
                        return;
                    }
                } else {
                    _attackFirstTargetUnit = null;

                    ChangeState(UnitState.Move);
                    return;
                }
            }

            // Normal branch. Each volley ends in PullTheAttackTrigger and is counted toward the
            // special by CheckSpecialMotion.
            if(_isSpecialState == false) {

                // Remaining cool time after this frame. It also serves as the hit time when the
                // volley has no multi-trigger list.
                long curTime = UpdateAttackCoolTime(deltaTimeTicks);

#region SET BULLET TIME

                // bullet shot
                if (_isInvoking == false && curTime <= _attackInvokingTimeTicks) {

                    // 방향 설정
                    if (_attackFirstTargetUnit.curPositionX > this._curPositionX) {
                        _curDirection = UnitDirection.right;
                    } else {
                        _curDirection = UnitDirection.left;
                    }

                    // 총알 발사 예약
                    SetAttackBulletTriggerTime(_attackFirstTargetUnit);

                    // attack first target 을 special target 에 등록
                    _specialFirstTargetUnit = _attackFirstTargetUnit;

                    if (_attackDelegate != null) {
                        _attackDelegate();
                    }

                    // Marks the volley as started so the invoking check above does not restart it
                    // while its hits are still pending.
                    _isInvoking = true;

#region CREATE MULTITRIGGER TIME LIST
                    // Hit times from _multiAttackTriggerTimeList are in seconds and become tick
                    // countdowns; 0.2 s and 0.5 s give 2,000,000 and 5,000,000. Clearing the list
                    // first drops any hits left over from an earlier volley.
                    _multiTriggerTickList.Clear();
                    for (int i = 0; i < _multiAttackTriggerTimeList.Count; ++i) {

                        _multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000f));
                    }
#endregion
                }
#endregion

#region multi attack trigger check
                // Every pending hit counts down by the frame time, so all of them stay measured
                // from the moment the volley started.
                for (int i = 0; i < _multiTriggerTickList.Count; ++i) {
                    _multiTriggerTickList[i] -= deltaTimeTicks;
                }

                // Without a multi-trigger list, a volley has a single hit that lands when the cool
                // time itself reaches zero.
                long attackDamageTriggerTime = curTime;

                if (_multiTriggerTickList.Count > 0)
                    attackDamageTriggerTime = _multiTriggerTickList[0];

                // Only the earliest pending hit is handled per frame, even if later ones are also
                // due. Its non-positive value is the overshoot, passed on as the hit offset.
                if (attackDamageTriggerTime <= 0) {
                    if (_multiTriggerTickList.Count > 0)
                        _multiTriggerTickList.RemoveAt(0);

                    // Only the first hit of a volley resets the cool time, because _isInvoking is
                    // cleared right after; later hits of the same volley leave the cool time
                    // running.
                    if (_isInvoking)
                        ResetAttackCoolTime(curTime);

                    _isInvoking = false;

                    // 데미지 전달 및 스펠
                    PullTheAttackTrigger(playTimeTicks, attackDamageTriggerTime);

                    if (_attackFirstTargetUnit != null) {
                        // Reach is checked on horizontal distance only, and the unit stays in
                        // reach when that distance is between _attackMinReach and _attackMaxReach
                        // inclusive.
                        int distancePosX = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);

                        // The target has left reach after the hit, so the special counter still
                        // advances before the unit starts walking; a last hit is counted below.
                        if (_attackMinReach > distancePosX || distancePosX > _attackMaxReach) {

                            if (_multiTriggerTickList.Count > 0)
                                CheckSpecialMotion();

                            ChangeState(UnitState.Move);

                            _attackFirstTargetUnit = null;
                            _specialFirstTargetUnit = null;
                        }
                    }

                    // When the last pending hit has landed, or a single-hit volley has fired, the
                    // volley counts once toward the special.
                    if (_multiTriggerTickList.Count <= 0) {
                        CheckSpecialMotion();
                    }
                }
#endregion
            }
            else {
                // Special branch. It follows the same two stages as the normal branch but uses the
                // special cool time, invoking time and trigger list, and ends each hit in
                // SpecialAttackAction.
                long curTime = UpdateSpecialCoolTime(deltaTimeTicks);

                // The special target is set from the attack target every frame, so any change
                // SpecialAttackAction made to it is overwritten here.
                _specialFirstTargetUnit = _attackFirstTargetUnit;

                // 타겟 체크
                if (ChangeAttackTarget(_specialFirstTargetUnit)) {

                    _trackingTargetUnit = SearchingEnemy();

                    if (_tableUnitData.targetDeadReSearchType == TargetDeadReSearchType.NotSearch) {
                        _attackFirstTargetUnit = null;

                        ChangeState(UnitState.Move);
                        return;
                    }

                    if (_trackingTargetUnit != null) {
                        // 타겟과 거리가 사정거리내에 들어왔으면 공격.
                        if (IsTrackingTargetAttackPossible()) {

                            _attackFirstTargetUnit = _trackingTargetUnit;
                            _attackFirstTargetUnit.attackerList.Add(this);

                            _specialFirstTargetUnit = _attackFirstTargetUnit;

                        } else {
                            _attackFirstTargetUnit = null;

                            ChangeState(UnitState.Move);
                            return;
                        }
                    } else {
                        _attackFirstTargetUnit = null;

                        ChangeState(UnitState.Move);
                        return;
                    }
                }

#region SET BULLET TIME

                // bullet shot
                if (_isInvoking == false && curTime <= _specialInvokingTimeTicks) {

                    // 방향 설정
                    if (_specialFirstTargetUnit.curPositionX > this._curPositionX) {
                        _curDirection = UnitDirection.right;
                    } else {
                        _curDirection = UnitDirection.left;
                    }

                    // 총알 발사 예약
                    SetSpecialBulletTriggerTime(_specialFirstTargetUnit);

                    if (_specialAttackDelegate != null) {
                        _specialAttackDelegate(true);
                    }

                    // Marks the special volley as started so the check above does not restart it
                    // while its hits are pending.
                    _isInvoking = true;

#region CREATE MULTITRIGGER TIME LIST
                    // Special hit times in seconds become tick countdowns the same way as in the
                    // normal volley, replacing any hits still pending.
                    _multiTriggerTickList.Clear();
                    for (int i = 0; i < _multiSpecialAttackTriggerTimeList.Count; ++i) {

                        _multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[i] * 10000000f));
                    }
#endregion
                }
#endregion

#region multi attack trigger check
                for (int i = 0; i < _multiTriggerTickList.Count; ++i) {
                    _multiTriggerTickList[i] -= deltaTimeTicks;
                }

                long attackDamageTriggerTime = curTime;

                if (_multiTriggerTickList.Count > 0)
                    attackDamageTriggerTime = _multiTriggerTickList[0];

                // _isInvoking and _isSpecialState stay set until the last trigger, so the special is
                // not started again before its remaining triggers land. They are cleared before the
                // last damage is applied, so the next frame goes back to normal attacks even if
                // SpecialAttackAction retargets or changes state.
                if (attackDamageTriggerTime <= 0) {
                    if (_multiTriggerTickList.Count > 0)
                        _multiTriggerTickList.RemoveAt(0);

                    // Because _isInvoking stays true until the last hit, the special cool time is
                    // reset on every hit of the volley, not only on the first.
                    if (_isInvoking)
                        ResetSpecialCoolTime();

                    _isInvoking = _multiTriggerTickList.Count > 0;

                    _isSpecialState = _multiTriggerTickList.Count > 0;

                    // 데미지 전달 및 스펠
                    SpecialAttackAction(playTimeTicks, attackDamageTriggerTime);

                    // Unlike the normal branch, leaving reach here changes neither the volley
                    // count nor the special target.
                    if (_attackFirstTargetUnit != null) {
                        int distancePosX = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);

                        if (_attackMinReach > distancePosX || distancePosX > _attackMaxReach) {

                            ChangeState(UnitState.Move);

                            _attackFirstTargetUnit = null;
                        }
                    }
                }
#endregion
            }
        }

        /// <summary>
        /// Applies one special hit. It makes sure there is a living enemy special target, then
        /// damages it and every non-spell unit within _specialAttackRange of it, using the normal
        /// damage times the multiplier. It returns without damage when the special target is
        /// missing or on its own team. A special target that is already dead is replaced, and the
        /// hit goes to the replacement.
        /// </summary>
        private void SpecialAttackAction(long playTimeTicks, long offsetTimeTicks) {

            // first target 타겟 처리
            if(_specialFirstTargetUnit == null) {
            
                _trackingTargetUnit = SearchingEnemy();

                if (_trackingTargetUnit != null) {
                    if (IsTrackingTargetAttackPossible()) {

                        _attackFirstTargetUnit = _trackingTargetUnit;
                        _attackFirstTargetUnit.attackerList.Add(this);

                    } else {
                        _attackFirstTargetUnit = null;

                        ChangeState(UnitState.Move);
                    }
                } else {
                    _attackFirstTargetUnit = null;

                    ChangeState(UnitState.Move);
                }

                return;
            }

            // 예약 타겟 난투 사망후 처리
            if(_specialFirstTargetUnit.afterHP <= 0) {

                // afterHP at or below zero means damage already applied has left the target with
                // no HP, so the hit moves to a newly found enemy.
                _specialFirstTargetUnit = null;
            
                    _trackingTargetUnit = SearchingEnemy();

                if(_trackingTargetUnit != null) {
                    if(!IsTrackingTargetAttackPossible()) {

                        _attackFirstTargetUnit = null;

                        ChangeState(UnitState.Move);

                        return;
                    }

                    _attackFirstTargetUnit = _trackingTargetUnit;
                    _attackFirstTargetUnit.attackerList.Add(this);

                    _specialFirstTargetUnit = _attackFirstTargetUnit;
                } else {

                    _attackFirstTargetUnit = null;

                    ChangeState(UnitState.Move);

                    return;
                }
            }

            // If the special target is on this unit's own team, this hit is skipped: the special
            // target is reset from _attackFirstTargetUnit and the method returns.
            if(_specialFirstTargetUnit.teamDirection == _teamDirection) {

                _specialFirstTargetUnit = null;
              
                _trackingTargetUnit = SearchingEnemy();

                if (_trackingTargetUnit != null) {
                    if (!IsTrackingTargetAttackPossible()) {

                        _attackFirstTargetUnit = null;

                        ChangeState(UnitState.Move);

                        return;
                    }

                    _specialFirstTargetUnit = _attackFirstTargetUnit;
                } else {

                    _attackFirstTargetUnit = null;

                    ChangeState(UnitState.Move);
                }
                return;
            }

            // The special target always comes first. The scan below adds units with no
            // target-count cap.
            _targetList.Clear();
            _targetList.Add(_specialFirstTargetUnit);

            // SortedDictionary enumerates in ascending key order, so the targets after the first
            // are added in that order.
            IDictionaryEnumerator tempEnumerator = _fieldUnitList.GetEnumerator();
            while (tempEnumerator.MoveNext()) {
                InGameSummonDataBase value = (InGameSummonDataBase)tempEnumerator.Value;

                if (value.summonType == UnitSummonType.Spell)
                    continue;

                InGameObjDataBase inGameObjDataBase = tempEnumerator.Value as InGameObjDataBase;

                // A unit is added when the range check accepts it, measured from the special
                // target with _specialAttackRange.
                if (IsRangeAttackableTargetCheck(this, _specialFirstTargetUnit, inGameObjDataBase, _specialAttackRange)) {
                    _targetList.Add(inGameObjDataBase);
                }
            }

            for (int i = 0; i < _targetList.Count; ++i) {
                InGameObjDataBase unitObjData =  _targetList[i] as InGameObjDataBase;

                List<StatusEffectPack> statusEffectList = new List<StatusEffectPack>();

                if (_specialAttackStatusEffectDataList != null) {
                    UnitStatusEffectType type = UnitStatusEffectType.NONE;
                    StatusEffectPack statusEffect = null;
                    int statusEffectLV = 0;
                    for (int j = 0; j < _specialAttackStatusEffectDataList.statusEffectStatList.Count; ++j) {
                        type = _specialAttackStatusEffectDataList.statusEffectTypeList[j];

                        bool isPossible = IsStatusEffectPossible(unitObjData, type);
                        if (isPossible) {

                            // Effect level rises by one for each card level above 1. A table level
                            // of 3 on a level-5 card gives 3 + (5 - 1) = 7.
                            statusEffectLV = _specialAttackStatusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);

                            statusEffect = new StatusEffectPack(this._userNo, type, statusEffectLV, _curPositionX);
                            statusEffectList.Add(statusEffect);
                        }
                    }
                }

                // For example, a normal damage of 120 against this target type with a multiplier
                // of 1.5 gives 180 per special hit.
                float attackDmg = GetAttackDamage(unitObjData.summonType) * _specialAttackDamage;

                // 밸런싱 테스트용 리포트
                if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE) {

                    QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / SpAttackDmg : ", attackDmg.ToString(), " ==="));
                }

                // _specialDamageTriggerTimeTicks is passed here in the position where the normal
                // hit passes _attackDamageTriggerTimeTicks.
                unitObjData.UpdateHp(playTimeTicks, offsetTimeTicks, attackDmg, _userNo, _objSeqNo, _specialDamageTriggerTimeTicks, statusEffectList);

                // 타겟 조정
                if (unitObjData.afterHP <= 0) {
                    // A killed unit drops this attacker from its list. If it was the attack
                    // target, that target is cleared so a new one is searched for below.
                    unitObjData.attackerList.Remove(this);

                    if (_targetList[i] == _attackFirstTargetUnit)
                        _attackFirstTargetUnit = null;
                }
            }

            // 타겟팅 조정
            _specialFirstTargetUnit = null;

            // A new target is searched for only when a hit killed the attack target. Otherwise the
            // attack target stays, and the next special frame copies it back into the special
            // target.
            if (_attackFirstTargetUnit == null) {

                _trackingTargetUnit = SearchingEnemy();

                if (_trackingTargetUnit != null) {
                    if (IsTrackingTargetAttackPossible()) {

                        _attackFirstTargetUnit = _trackingTargetUnit;
                        _attackFirstTargetUnit.attackerList.Add(this);

                    } else {
                        _attackFirstTargetUnit = null;

                        ChangeState(UnitState.Move);
                    }
                } else {
                    _attackFirstTargetUnit = null;

                    ChangeState(UnitState.Move);
                }
            }
        }

        /// <summary>
        /// Deals one normal hit. It retargets if needed, gathers up to targetCount units within
        /// _strikeRange of the first target, applies damage and status effects, records
        /// status-effect cool times, and retargets again if the first target died.
        /// </summary>
        protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks) {

            // 타겟 체크
            if (ChangeAttackTarget(_attackFirstTargetUnit)) {

                _trackingTargetUnit = SearchingEnemy();
                
                if (_tableUnitData.targetDeadReSearchType == TargetDeadReSearchType.NotSearch) {
                    _attackFirstTargetUnit = null;

                    ChangeState(UnitState.Move);
                    return;
                }

                if (_trackingTargetUnit != null) {
                    if (IsTrackingTargetAttackPossible()) {

                        _attackFirstTargetUnit = _trackingTargetUnit;
                        _attackFirstTargetUnit.attackerList.Add(this);
                    } else {
                        _attackFirstTargetUnit = null;

                        ChangeState(UnitState.Move);
                        return;
                    }
                } else {
                    _attackFirstTargetUnit = null;

                    ChangeState(UnitState.Move);
                    return;
                }
            }

            // The first target is always in the list, so targetCount includes it. A count of 3
            // adds at most 2 more units, a count of 1 skips the scan, and 0 means no cap.
            _targetList.Clear();
            _targetList.Add(_attackFirstTargetUnit);

            if (_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count) {
                IDictionaryEnumerator tempEnumerator = _fieldUnitList.GetEnumerator();
                while (tempEnumerator.MoveNext()) {
                    InGameSummonDataBase value = (InGameSummonDataBase)tempEnumerator.Value;

                    if (value.summonType == UnitSummonType.Spell)
                        continue;

                    InGameObjDataBase inGameObjDataBase = tempEnumerator.Value as InGameObjDataBase;

                    if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, inGameObjDataBase, _strikeRange)) {
                        _targetList.Add(inGameObjDataBase);
                    }

                    // 타겟 숫자 체크
                    if (_tableUnitData.targetCount <= 0)
                        continue;

                    // The cap is checked after each add, so a positive targetCount is never
                    // exceeded.
                    if (_targetList.Count >= _tableUnitData.targetCount)
                        break;
                }
            }

            // Indices of status-effect slots that landed on at least one target, each listed once,
            // so each slot gets a single cool-time entry.
            List<int> addedSlotEffectList = new List<int>();

            for (int i = 0; i < _targetList.Count; ++i) {

                if (_targetList[i].summonType == UnitSummonType.Spell)
                    continue;

                InGameObjDataBase unitObjData = _targetList[i] as InGameObjDataBase;

                List<StatusEffectPack> statusEffectList = new List<StatusEffectPack>();

                if (_statusEffectDataList != null) {
                    UnitStatusEffectType type = UnitStatusEffectType.NONE;
                    StatusEffectPack statusEffect = null;
                    int statusEffectLV = 0;
                    for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; ++j) {
                        type = _statusEffectDataList.statusEffectTypeList[j];

                        bool isPossible = IsStatusEffectPossible(unitObjData, type);
                        if (isPossible) {

                            statusEffectLV = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);

                            statusEffect = new StatusEffectPack(this._userNo, type, statusEffectLV, _curPositionX);
                            statusEffectList.Add(statusEffect);

                            if (addedSlotEffectList.Contains(j) == false) {
                                addedSlotEffectList.Add(j);
                            }
                        }
                    }
                }

                float attackDmg = GetAttackDamage(unitObjData.summonType);

                // 밸런싱 테스트용 리포트
                if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE) {

                    QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString()," / AttackDmg : ", attackDmg.ToString(), " ==="));
                }

                unitObjData.UpdateHp(playTimeTicks, offsetTimeTicks, attackDmg, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusEffectList);

                // 타겟 조정
                if (unitObjData.afterHP <= 0) {
                    unitObjData.attackerList.Remove(this);

                    if (_targetList[i] == _attackFirstTargetUnit) {
                        _attackFirstTargetUnit = null;
                        _specialFirstTargetUnit = null;
                    }
                }
            }

            // Each slot whose effect data has a positive reStartTime gets a cool time starting
            // now, keyed by effect type. The time is converted from seconds, so 2.5 s becomes
            // 25,000,000 ticks.
            for (int i = 0; i < addedSlotEffectList.Count; ++i) {
                int tempIdx = addedSlotEffectList[i];
                QUADABEX.TableUnitStatusEffectData tempData = TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[tempIdx]);

                if (tempData.reStartTime > 0) {
                    long reStartTimeTicks = (long)(tempData.reStartTime * 10000000f);

                    _statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[tempIdx], new StatusEffectCoolTime(playTimeTicks, reStartTimeTicks));
                }
            }

            // 타겟팅 조정
            if (ChangeAttackTarget(_attackFirstTargetUnit)) {

                // A target killed above was cleared, so this search finds the next enemy or sends
                // the unit walking.
                _trackingTargetUnit = SearchingEnemy();

                if (_trackingTargetUnit != null) {
                    if (IsTrackingTargetAttackPossible()) {

                        _attackFirstTargetUnit = _trackingTargetUnit;
                        _attackFirstTargetUnit.attackerList.Add(this);
                    } else {
                        _attackFirstTargetUnit = null;

                        ChangeState(UnitState.Move);
                    }
                } else {
                    _attackFirstTargetUnit = null;

                    ChangeState(UnitState.Move);
                }
            }
        }

        /// <summary>
        /// Called once per finished normal volley, or when the target leaves reach mid-volley. With
        /// a count of 3, the third such call sets _isSpecialState; a table value of 0 or less makes
        /// every call set it.
        /// </summary>
        private void CheckSpecialMotion() {
            _specialAttackPossibleCount -= 1;

            if(_specialAttackPossibleCount <= 0) {
                ResetSpecialAttackPossibleCount();

                _isSpecialState = true;
            }
        }


        private void ResetSpecialAttackPossibleCount() {
            _specialAttackPossibleCount = Convert.ToInt32(_tableUnitData.propertyValueList[0]);
        }


        /// <summary>
        /// A stun or knockback while the unit is in a special state abandons the special. The flags
        /// are cleared so the next attack frame takes the normal branch, and the cool time and
        /// volley count start over. Other effect types change nothing here.
        /// </summary>
        protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType, long offsetTimeTicks) {

            switch (statusEffectType) {
                case UnitStatusEffectType.Stun:
                case UnitStatusEffectType.Knockback:

                    if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack) {

                        _isInvoking = false;
                        _isSpecialState = false;

                        ResetSpecialCoolTime();
                        ResetSpecialAttackPossibleCount();

                        ChangeState(UnitState.Move);
                    }
                    break;
                default:
                    break;
            }
        }

    }
}
