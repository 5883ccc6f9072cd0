/*
 * Drives a field unit that heals itself in a special state after a set number of completed normal
 * attack cycles. The cycle count comes from the first entry of the unit table's property list, and
 * the heal is attack times the second entry. Both are read at construction, and the count is read
 * again each time it refills. UpdateSummoning waits for the creation time and then sends the unit
 * to Attack or Move. UpdateAttack runs either the normal multi-trigger cycle, which calls
 * PullTheAttackTrigger and CheckSpecialMotion, or the special cycle, which calls
 * SpecialMotionAction. Both branches share _isSpecialState and _isInvoking, and a stun or
 * knockback during a special state clears them.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class InGameUnitBubblesData : InGameUnitData
    {
        /// <summary>
        /// Normal attack cycles left before the special state begins. CheckSpecialMotion counts it
        /// down, and it is refilled from propertyValueList[0].
        /// </summary>
        int _specialMotionPossibleCount;
        /// <summary>
        /// Hit points restored by each special motion. The value is fixed at construction from the
        /// stat table's attack.
        /// </summary>
        float _specialMotionHeal;
        public InGameUnitBubblesData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo,
            UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data,
            summonUnitIdx, tileSize, offsetPosX)
        {
            // Both property values are converted from the table entry, so the list must hold at
            // least two convertible values or construction throws.
            _specialMotionPossibleCount = System.Convert.ToInt32(_tableUnitData.propertyValueList[0]);
            float healPer = System.Convert.ToSingle(_tableUnitData.propertyValueList[1]);
            // For example, attack 100 and a second property value of 0.5 give a heal of 50 per
            // special motion.
            _specialMotionHeal = _tableUnitStatData.attack * healPer;
        }

        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // 생성된 직후에 업데이트를 돌으면 생성 시간이 음수가 될 수 있기 때문에 이때 이동속도를 보정해줌
            long offSetTimeTicks = _creationTimeTicks - playTimeTicks;
            // A positive offset means the creation time is still ahead of the play time, so the
            // unit stays in summoning and tries again on a later frame.
            if (offSetTimeTicks > 0) { return; }

            _trackingTargetUnit = SearchingEnemy();
            _isInvoking = false;
            // From here the offset is zero or negative, and its size is the time already elapsed
            // since creation. It is handed to the attack cool time so that the elapsed time can be
            // taken into account.
            InitializeAttackCoolTime(offSetTimeTicks);
            ResetSpecialCoolTime();
            // Each summon starts with a full count of normal cycles before its first special
            // motion.
            ResetSpecialAttackPossibleCount();

            if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
                var textData = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", offSetTimeTicks.ToString());
                QUADABEX.Debug.LogSave(textData);
            }
            
            if (_trackingTargetUnit != null)
            {
                if (IsTrackingTargetAttackPossible() == true)
                {
                    _attackFirstTargetUnit = _trackingTargetUnit;
                    _attackFirstTargetUnit.attackerList.Add(this);
                    ChangeState(UnitState.Attack);
                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    {
                        var textData = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());
                        QUADABEX.Debug.LogSave(textData);
                    }
                }
                else
                {
                    // 이동
                    UpdateObjPosition((int)(_speed * (-offSetTimeTicks / 10000000.0f)));
                    // The move just applied covers the time since creation. Speed 200 and an
                    // offset of -5,000,000 ticks (0.5 s at 10,000,000 ticks per second) shift the
                    // unit by 100.
                    ChangeState(UnitState.Move);
                    if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    {
                        var textData = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
                        QUADABEX.Debug.LogSave(textData);
                    }
                }
            }
            else
            {
                // 이동
                UpdateObjPosition((int)(_speed * (-offSetTimeTicks / 10000000.0f)));
                // The same catch-up move is made when no enemy was found at all.
                ChangeState(UnitState.Move);
                if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
                {
                    var textData = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
                    QUADABEX.Debug.LogSave(textData);
                }
            }
        }

        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
        {
            // When ChangeAttackTarget reports that the first target must be replaced, the target
            // is chosen again before any timing runs. A NotSearch table setting, no enemy, or an
            // enemy out of attack reach all drop the target and return to Move for this frame.
            if (ChangeAttackTarget(_attackFirstTargetUnit))
            {
                _trackingTargetUnit = SearchingEnemy();
                if ((int)_tableUnitData.targetDeadReSearchType == (int)TargetDeadReSearchType.NotSearch)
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

            // Normal attacks run only outside the special state. CheckSpecialMotion sets the flag
            // once enough cycles are counted, and the special branch clears it again.
            if (!_isSpecialState)
            {
                long coolTime = UpdateAttackCoolTime(deltaTimeTicks);

                // The animation starts once, when the remaining cool time falls within the
                // invoking lead time. _isInvoking blocks a restart until a trigger fires.
                if (_isInvoking == false && coolTime <= _attackInvokingTimeTicks)
                {
                    // 보고 있는 방향 체크
                    if (_attackFirstTargetUnit.curPositionX > _curPositionX) _curDirection = UnitDirection.right;
                    else _curDirection = UnitDirection.left;
                    // 애니메이션 플레이
                    SetAttackBulletTriggerTime(_attackFirstTargetUnit); // 투사체 날라가는 시간 설정
                    if (_attackDelegate != null) _attackDelegate();

                    _isInvoking = true;

                    //_multiTriggerTickList 는 이중 발동 공격 체크용도 리스트
                    _multiTriggerTickList.Clear();
                    // Trigger times are given in seconds and stored as ticks, so [0.2, 0.5]
                    // becomes [2,000,000, 5,000,000]. Each entry is one hit of this cycle.
                    for (int i = 0; i < _multiAttackTriggerTimeList.Count; ++i) _multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000));
                }

                // All pending triggers count down together by the frame time, so each stays
                // measured from the animation start.
                for (int i = 0; i < _multiTriggerTickList.Count; ++i) _multiTriggerTickList[i] -= deltaTimeTicks;

                // With no pending triggers, the cool time itself decides when the single hit
                // lands.
                long attackDamageOffSetTimeTicks = coolTime;
                // Delay
                if (_multiTriggerTickList.Count > 0) attackDamageOffSetTimeTicks = _multiTriggerTickList[0];

                // Invoking - If the start time of the attack animation has elapsed, the attack is called.
                // 공격 시작
                if (attackDamageOffSetTimeTicks <= 0)
                {
                    // At most one trigger fires per frame. With the example list, the hit at
                    // 2,000,000 fires first and the one at 5,000,000 stays pending.
                    if (_multiTriggerTickList.Count > 0) _multiTriggerTickList.RemoveAt(0);
                    // _isInvoking is still true only on the first hit of a cycle, so the cool time
                    // is reset once per cycle rather than once per trigger.
                    if (_isInvoking)
                    {
                        ResetAttackCoolTime(coolTime); // 공격 주기 초기화
                    }

                    _isInvoking = false;
                    
                    // The offset passed on is zero or negative: it is how far this frame overshot
                    // the trigger moment.
                    PullTheAttackTrigger(playTimeTicks, attackDamageOffSetTimeTicks); // 가하기
                    // 공격타겟이 있을 경우
                    if (_attackFirstTargetUnit != null)
                    {
                        // PullTheAttackTrigger may have replaced or cleared the first target, so
                        // reach is checked against the current target's present position.
                        int distance = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);

                        if (_attackMinReach > distance || distance > _attackMaxReach)
                        {
                            // Moving out of reach also counts toward the special motion, so a
                            // cycle cut short still advances the counter; a last hit is counted
                            // below.
                            if (_multiTriggerTickList.Count > 0)
                            {
                                CheckSpecialMotion();
                            }
                            ChangeState(UnitState.Move);
                            _attackFirstTargetUnit = null;
                        }
                    }
                    
                    // 애니메이션이 다 끝났을 때
                    if (_multiTriggerTickList.Count <= 0)
                    {
                        // A cycle is counted once all its triggers have fired, once, whether or not
                        // the target left reach.
                        CheckSpecialMotion();
                    }
                }
            }
            else
            {
                // In the special state the special cool time takes over, and pending normal
                // triggers are not counted down meanwhile.
                long specialCoolTime = UpdateSpecialCoolTime(deltaTimeTicks);

                if (_isInvoking == false && specialCoolTime <= _specialInvokingTimeTicks)
                {
                    // As with the normal attack, the special animation and its projectile timing
                    // start once, when the cool time comes within _specialInvokingTimeTicks.
                    SetSpecialBulletTriggerTime(_specialFirstTargetUnit); // 투사체 날라가는 시간 설정
                    if (_specialAttackDelegate != null) _specialAttackDelegate(true);

                    _isInvoking = true;
                }

                // Delay
                long specialMotionTriggerTimeTicks = specialCoolTime;

                // Invoking - If the start time of the attack animation has elapsed, the attack is called.
                // 공격 시작
                if (specialMotionTriggerTimeTicks <= 0)
                {
                    // The special cool time is reset as soon as the special fires.
                    ResetSpecialCoolTime(); // 스페셜 쿨타임 초기화
                    
                    _isInvoking = false;
                    // Clearing _isSpecialState sends the next frame back to normal attacks. The
                    // heal below is skipped when afterHP is already zero or less, so a unit whose
                    // pending HP has run out is not healed.
                    _isSpecialState = false;
                    
                    // 스킬 발동
                    if(afterHP > 0) SpecialMotionAction(playTimeTicks, specialMotionTriggerTimeTicks);
                    
                    // 공격타겟이 있을 경우
                    if (_attackFirstTargetUnit != null)
                    {
                        // Unlike the normal branch, leaving reach here does not count toward the
                        // special motion.
                        int distance = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);
                        if (_attackMinReach > distance || distance > _attackMaxReach)
                        {
                            ChangeState(UnitState.Move);
                            _attackFirstTargetUnit = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts one finished normal cycle. At zero the counter refills at once and the special
        /// state begins, so with a count of 3 every third cycle is followed by a special motion.
        /// </summary>
        void CheckSpecialMotion()
        {
            _specialMotionPossibleCount--;
            if (_specialMotionPossibleCount <= 0)
            {
                ResetSpecialAttackPossibleCount();
                _isSpecialState = true;
            }
        }
        /// <summary>
        /// Heals the unit by _specialMotionHeal, raising afterHP and curHP by the same amount so
        /// the two stay in step. It is called from the special branch of UpdateAttack.
        /// </summary>
        void SpecialMotionAction(long playTimeTicks, long offsetTimeTicks)
        {
            // This value is kept for the single-play log below.
            float beforeHp = curHP;
            AdjustAfterHP(_specialMotionHeal);
            AdjustCurrentHP(_specialMotionHeal);
            if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
            {
                QUADABEX.Debug.LogWarning("=== Target : " + _tableUnitData.no + " / prevHP : " + beforeHp + " / addHP : " + _specialMotionHeal + " / curHP : " + curHP + " ===");
            }
        }

        /// <summary>
        /// Deals one hit to the first target and, by strike range, to further field units, then
        /// applies status effects and their cool times. If the first target was killed, it chooses
        /// a new one. The offset is forwarded to each target's UpdateHp.
        /// </summary>
        protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
        {
            // 공격타겟이 잘못 됐을 경우 타겟 갱신
            if (ChangeAttackTarget(_attackFirstTargetUnit))
            {
                _trackingTargetUnit = SearchingEnemy();
                if ((int)_tableUnitData.targetDeadReSearchType == (int)TargetDeadReSearchType.NotSearch)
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

            _targetList.Clear();
            // 광역 공격 타겟 찾기
            _targetList.Add(_attackFirstTargetUnit);
            // A targetCount of 0 means no limit. With a count of 3, the loop stops once the first
            // target plus two more are collected.
            if (_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count)
            {
                IDictionaryEnumerator iter = _fieldUnitList.GetEnumerator();
                while (iter.MoveNext())
                {
                    if (((InGameSummonDataBase)iter.Value).summonType == UnitSummonType.Spell) continue;

                    InGameObjDataBase unit = iter.Value as InGameObjDataBase;

                    // Units are judged by strike range around the first target, and spells are
                    // skipped because they carry no InGameObjDataBase data.
                    if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, unit, _strikeRange))
                    {
                        _targetList.Add(unit);
                    }

                    if (_tableUnitData.targetCount <= 0) continue;
                    if (_targetList.Count >= _tableUnitData.targetCount) break;
                }
            }

            List<int> statusEffectIndexList = new List<int>();
            // 공격 및 스탯 이펙트 적용
            for (int i = 0; i < _targetList.Count; ++i)
            {
                // 공간 카드는 패스 (공간 카드는 InGameObjDataBase 값을 사용하지 않음)
                if (_targetList[i].summonType == UnitSummonType.Spell) continue;

                InGameObjDataBase targetInGameUnitData = _targetList[i] as InGameObjDataBase;

                var _statusEffectPackDataList = new List<StatusEffectPack>();
                if (_statusEffectDataList != null)
                {
                    // 스탯 이펙트 체크
                    var statusEffectType = UnitStatusEffectType.NONE;
                    StatusEffectPack statusEffectData = null;
                    int statusEffectDataNo = 0;
                    for (int effectIndex = 0; effectIndex < _statusEffectDataList.statusEffectStatList.Count; ++effectIndex)
                    {
                        statusEffectType = _statusEffectDataList.statusEffectTypeList[effectIndex];

                        bool isStausEffectPossible = IsStatusEffectPossible(targetInGameUnitData, statusEffectType);
                        if (isStausEffectPossible)
                        {
                            // The table number is the base stat number plus card level minus one,
                            // so base 500 at level 3 gives 502.
                            statusEffectDataNo = _statusEffectDataList.statusEffectStatList[effectIndex] + (_cardLevel - 1);
                            statusEffectData = new StatusEffectPack(_userNo, statusEffectType, statusEffectDataNo,
                                _curPositionX);
                            _statusEffectPackDataList.Add(statusEffectData);

                            // Each effect index is recorded once, however many targets received
                            // it, so its cool time below is set once per strike.
                            if (!statusEffectIndexList.Contains(effectIndex)) statusEffectIndexList.Add(effectIndex);
                        }
                    }
                }

#region >>>> Energy Calculation <<<<
                // Damage depends on the target's summon type.
                float getEnergy = GetAttackDamage(targetInGameUnitData.summonType);
                
                if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
                {
                    QUADABEX.Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / AttackDmg : " + getEnergy + " ===");
                }
                
                // 상대 에너지 흡수
                targetInGameUnitData.UpdateHp(playTimeTicks, offsetTimeTicks, getEnergy, _userNo, this._objSeqNo,
                    this._attackDamageTriggerTimeTicks, _statusEffectPackDataList);

                // 에너지 초과 체크
                if (targetInGameUnitData.afterHP <= 0)
                {
                    // A target whose pending HP reaches zero no longer lists this unit as an
                    // attacker.
                    targetInGameUnitData.attackerList.Remove(this);
                    // 타겟이 죽을 경우 타겟 첫타겟을 null로 만듦. 최적화를 위해 for 처리하기 떄문에 다중 타겟 처리 이후에는 배열을 돌면서 타겟을 초기화해줄 필요가 있음
                    if (_targetList[i] == _attackFirstTargetUnit) _attackFirstTargetUnit = null;
                }
#endregion
            }

            // 스탯 이펙트 체크
            for (int i = 0; i < statusEffectIndexList.Count; ++i)
            {
                int index = statusEffectIndexList[i];
                // The base table number is used here, not the level-adjusted one.
                var oStatusEffectData = TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[index]);
                if (oStatusEffectData.reStartTime > 0)
                {
                    // reStartTime is given in seconds, so 1.5 becomes 15,000,000 ticks.
                    long statusEffectCoolTimeTicks = (long)(oStatusEffectData.reStartTime * 10000000);
                    _statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[index], new StatusEffectCoolTime(playTimeTicks, statusEffectCoolTimeTicks));
                }
            }

            // 다중 공격 몬스터의 타겟을 위해 타겟 초기화
            if (ChangeAttackTarget(_attackFirstTargetUnit))
            {
                // When a kill cleared the first target, a new one is chosen right away so the next
                // trigger of a multi-hit cycle has a target. If there is no enemy, or the one
                // found is out of reach, the unit goes to Move.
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

        void ResetSpecialAttackPossibleCount()
        {
            // Refills the cycle counter from the same table value the constructor uses.
            _specialMotionPossibleCount = System.Convert.ToInt32(_tableUnitData.propertyValueList[0]);
        }

        protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType, long offsetTimeTicks)
        {
            switch (statusEffectType)
            {
                case UnitStatusEffectType.Stun:
                case UnitStatusEffectType.Knockback:
                {
                    // A stun or knockback during a special state cancels it. Both flags, the
                    // special cool time and the counter are reset, so the special cycle starts
                    // over from a full count and the unit returns to Move.
                    if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
                    {
                        _isInvoking = false;
                        _isSpecialState = false;
                        ResetSpecialCoolTime();
                        ResetSpecialAttackPossibleCount();
                        ChangeState(UnitState.Move);
                    }
                }
                    break;
            }
        }
    }
}
