/*
 * Drives a field unit that checks each frame while moving whether it can attack. If it cannot, it
 * advances and switches to Consume once it passes its line's limit position. Its SearchingEnemy
 * picks the nearest attackable enemy within tracking reach and prefers Unit summons over any other
 * type; UpdateMove and PullTheAttackTrigger both use it. PullTheAttackTrigger strikes the first
 * target plus its strike-range neighbours, applies status effects, and then always searches again,
 * so each hit goes to whatever is nearest at that moment. SearchingEnemy clears the shared
 * _targetList, so the list is rebuilt after every search.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class InGameUnitBusinessManData : InGameUnitData
    {
        public InGameUnitBusinessManData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo,
            UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data,
            summonUnitIdx, tileSize, offsetPosX)
        {
        }
        
        protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
        {
            // Moving time accumulates here and decides below how much of the attack cool time
            // counts as already passed.
            _movingCheckTime += deltaTimeTicks;
            
            // 공격
            if (_tableUnitData.attackSpeed > 0)
            {
                _trackingTargetUnit = SearchingEnemy();
                if (_trackingTargetUnit != null && IsTrackingTargetAttackPossible() == true)
                {
                    _attackFirstTargetUnit = _trackingTargetUnit;
                    _attackFirstTargetUnit.attackerList.Add(this);

                    // The attack cycle starts with no animation in progress.
                    _isInvoking = false;
                  
                    // The threshold is the attack period minus the invoking lead, so attackSpeed
                    // 1.0 s with a lead of 2,000,000 ticks gives 8,000,000. After 9,000,000 ticks
                    // of moving the cool time is initialised with 0; after 3,000,000 it is reset
                    // with -3,000,000.
                    if (_movingCheckTime >= (long)(_tableUnitData.attackSpeed * 10000000) - _attackInvokingTimeTicks) InitializeAttackCoolTime(0);
                    else ResetAttackCoolTime(-_movingCheckTime);
                    ResetSpecialCoolTime();
                    
                    ChangeState(UnitState.Attack);
                    // Returning here skips the move for this frame.
                    return;
                }
            }

            // 이동
            if (_tableUnitData.moveSpeed > 0)
            {
                // Speed is per second and ticks are divided by 10,000,000, so speed 200 over a
                // 500,000-tick frame moves 10.
                UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000.0f)));
                
                #region >>>> 에너지 소모 체크 <<<<
                
                float limitPosition = 0;
                // 유저 라인에 적 에너지 소모 가능한지 체크 후 소모
                if (_teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
                {
                    // Allied units check the enemies' side of the line and must pass beyond the
                    // limit position (greater X). The other team checks the allies' side and must
                    // fall below it.
                    if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.enemiesTeamDirection, _curLine))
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
                    if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.alliesTeamDirection, _curLine))
                    {
                        limitPosition = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, false);
                        if (_curPositionX < limitPosition)
                        {
                            ChangeState(UnitState.Consume);
                        }
                    }
                }
                #endregion
            }
        }
        
        protected override InGameObjDataBase SearchingEnemy()
        {
            _targetList.Clear();
            
            // A unit with no attack reach never targets anything.
            if (_attackMaxReach <= 0)
            {
                return null;
            }
            
            int inMinDistance = int.MaxValue;
            ulong inMinTargetSeqNo = 0;
            
            IDictionaryEnumerator iter = _fieldUnitList.GetEnumerator();
            InGameObjDataBase enemyData = null;
            while (iter.MoveNext())
            {
                if (((InGameSummonDataBase)iter.Value).summonType == UnitSummonType.Spell) continue;
                var unit = iter.Value as InGameObjDataBase;
                InGameObjDataBase tempEnemyData = unit;
                if (IsAttackableMainTargetCheck(this, tempEnemyData))
                {
                    // Enemies beyond _trackingReach are ignored even when they are attackable.
                    var tempDistance = UnityEngine.Mathf.Abs(tempEnemyData.curPositionX - _curPositionX);
                    //만약 경계값을 넘어가면 타겟으로 잡지 않음.
                    if (_trackingReach < tempDistance)
                    {
                        continue;
                    }

                    //타워가 타겟으로 잡힌 상태에 유닛이 새롭게 잡히는 경우는 유닛으로 타겟을 변경시킴
                    if (enemyData != null && tempEnemyData.summonType != UnitSummonType.Unit &&
                        enemyData.summonType == UnitSummonType.Unit)
                    {
                        // Once a Unit is held, no other summon type can replace it.
                        continue;
                    }

                    bool isMinDistance = false;

                    // A closer enemy wins, and ties go to the one met first in key order. A Unit
                    // also beats a non-Unit held so far even if it is farther: with a tower at 50
                    // and a unit at 120, the unit is chosen and 120 becomes the new minimum.
                    if (inMinDistance > tempDistance)
                    {
                        isMinDistance = true;
                    }
                    else if (enemyData != null && enemyData.summonType != UnitSummonType.Unit && tempEnemyData.summonType == UnitSummonType.Unit)
                    {
                        isMinDistance = true;
                    }

                    if (isMinDistance)
                    {
                        inMinDistance = tempDistance;
                        inMinTargetSeqNo = tempEnemyData.objSeqNo;
                        enemyData = tempEnemyData;
                    }
                }
            }

            return enemyData;
        }
        
        /// <summary>
        /// Re-validates the first target, collects up to targetCount targets around it by strike
        /// range, and applies damage and status effects. Every struck target then drops this unit
        /// from its attackerList, and the first target is always chosen again at the end.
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
            // A targetCount of 0 means no limit. Otherwise collection stops as soon as the list
            // reaches the count.
            if (_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count)
            {
                IDictionaryEnumerator iter = _fieldUnitList.GetEnumerator();
                while (iter.MoveNext())
                {
                    if (((InGameSummonDataBase)iter.Value).summonType == UnitSummonType.Spell) continue;

                    InGameObjDataBase enemyData = iter.Value as InGameObjDataBase;

                    if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, enemyData, _strikeRange))
                    {
                        _targetList.Add(enemyData);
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
                            // The status table number is the base number plus card level minus
                            // one.
                            statusEffectDataNo = _statusEffectDataList.statusEffectStatList[effectIndex] + (_cardLevel - 1);
                            statusEffectData = new StatusEffectPack(_userNo, statusEffectType, statusEffectDataNo,
                                _curPositionX);
                            _statusEffectPackDataList.Add(statusEffectData);

                            if (!statusEffectIndexList.Contains(effectIndex)) statusEffectIndexList.Add(effectIndex);
                        }
                    }
                }

#region >>>> Energy Calculation <<<<
                float getEnergy = GetAttackDamage(targetInGameUnitData.summonType);
                
                if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
                {
                    QUADABEX.Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / AttackDmg : " + getEnergy + " ===");
                }
                
                // 상대 에너지 흡수
                targetInGameUnitData.UpdateHp(playTimeTicks, offsetTimeTicks, getEnergy, _userNo, this._objSeqNo,
                    this._attackDamageTriggerTimeTicks, _statusEffectPackDataList);

                // Every struck target drops this unit from its attackerList, whether killed or
                // not. The search at the end re-adds the unit to the list of whichever target it
                // picks as first target.
                targetInGameUnitData.attackerList.Remove(this);
#endregion
            }

            // 스탯 이펙트 체크
            for (int i = 0; i < statusEffectIndexList.Count; ++i)
            {
                int index = statusEffectIndexList[i];
                // Cool times use the base table number and are recorded once per effect index per
                // strike.
                var oStatusEffectData = TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[index]);
                if (oStatusEffectData.reStartTime > 0)
                {
                    // reStartTime is converted from seconds to ticks at 10,000,000 per second.
                    long statusEffectCoolTimeTicks = (long)(oStatusEffectData.reStartTime * 10000000);
                    _statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[index], new StatusEffectCoolTime(playTimeTicks, statusEffectCoolTimeTicks));
                }
            }

            // 다중 공격 몬스터의 타겟을 위해 타겟 초기화
            _trackingTargetUnit = SearchingEnemy();
            // This search runs after every strike, not only after a kill, so each hit is aimed at
            // the nearest enemy at that moment. The search also clears _targetList.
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
