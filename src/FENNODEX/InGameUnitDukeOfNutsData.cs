/*
 * Runs a unit whose Move state searches for a target every frame instead of following a tracked
 * one. Its SearchingEnemy picks the nearest attackable object within tracking reach, preferring
 * Unit-type summons over other kinds. Its PullTheAttackTrigger damages the main target and any
 * splash targets, applies status effects and starts cooldowns for them, then searches again to
 * either keep attacking or return to Move.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace FENNODEX
{
	public class InGameUnitDukeOfNutsData : InGameUnitData
	{
		//-----------------------------------------------
		// 변수 & 프로퍼티
		//-----------------------------------------------

		//-----------------------------------------------
		// 메소드
		//-----------------------------------------------
		//! 메모리 할당 및 오브젝트 데이터 정보 초기화
		public InGameUnitDukeOfNutsData( SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX )
		: base( fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX ){}


		//! 이동 스테이트
		protected override void UpdateMove( long deltaTimeTicks, long playTimeTicks )
		{
			_movingCheckTime += deltaTimeTicks;

			if (_tableUnitData.attackSpeed > 0f)
			{
				// A new search runs on every Move frame, so no target is carried between frames.
				_trackingTargetUnit = SearchingEnemy();
				if (_trackingTargetUnit != null && IsTrackingTargetAttackPossible())
				{
					//! 타겟 데이터 설정
					_attackFirstTargetUnit = _trackingTargetUnit;
					_attackFirstTargetUnit.attackerList.Add(this);

					_isInvoking = false;
					// If the unit has moved for at least one attack period minus the invoking lead
					// time, the cooldown starts fresh; otherwise the elapsed moving time is passed
					// in negated.
					if(_movingCheckTime >= (long)(_tableUnitData.attackSpeed * TimeSpan.TicksPerSecond) - _attackInvokingTimeTicks)
					{
						InitializeAttackCoolTime();
					}
					else
					{
						ResetAttackCoolTime( -_movingCheckTime );
					}
					ResetSpecialCoolTime();

					ChangeState(UnitState.Attack);
					return;
				}
			}

			if (_tableUnitData.moveSpeed > 0f)
			{
				//! 현재 좌표 업데이트
				UpdateObjPosition( ( int )( _speed * ( deltaTimeTicks / ( float )TimeSpan.TicksPerSecond ) ) );

				float lineLimitPos = 0f;
				if (_teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
				{
					//! 기지 파괴
					if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.enemiesTeamDirection, _curLine))
					{
						lineLimitPos = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, true);
						if (_curPositionX > lineLimitPos)
						{
							ChangeState(UnitState.Consume);
							return;
						}
					}
				}
				else
				{
					//! 기지 파괴
					if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.alliesTeamDirection, _curLine))
					{
						lineLimitPos = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, false);
						if (_curPositionX < lineLimitPos)
						{
							ChangeState(UnitState.Consume);
							return;
						}
					}
				}
			}
		}

		//! 타겟 몬스터 검색
		protected override InGameObjDataBase SearchingEnemy()
		{
			_targetList.Clear();
			// The target list is cleared first, and a unit with no attack reach finds nothing.
			if (_attackMaxReach <= 0f) return null;

			int targetReachValue = int.MaxValue;
			ulong targetUnitSeqNo = 0;

			System.Collections.IDictionaryEnumerator returnObj = _fieldUnitList.GetEnumerator();

			InGameObjDataBase searchTargetUnit = null;
			while ( returnObj.MoveNext() )
			{
				InGameSummonDataBase unitBase = ( InGameSummonDataBase )returnObj.Value;
				if(unitBase.summonType == QUADABEX.UnitSummonType.Spell) continue;
				InGameObjDataBase tempUnitBase = returnObj.Value as InGameObjDataBase;

				if (IsAttackableMainTargetCheck(this, tempUnitBase) == true)
				{
					int reachValue = Mathf.Abs(tempUnitBase.curPositionX - _curPositionX);

					// Candidates farther than the tracking reach are skipped.
					if (_trackingReach < reachValue) continue;

					// 이전 타겟이 유닛이 아닌 타겟들은 Sorting 하지 않고 유닛 타겟으로 설정 후 검색
					if (searchTargetUnit != null && tempUnitBase.summonType != QUADABEX.UnitSummonType.Unit && searchTargetUnit.summonType == QUADABEX.UnitSummonType.Unit)
					{
						continue;
					}

					bool changeTargetUnit = false;
					// A nearer candidate wins, and a Unit-type candidate also replaces a non-Unit
					// holder even when farther, e.g. a building at distance 50 loses to a unit at
					// distance 80. On equal distance the candidate found first, with the lower
					// key, stays.
					if (targetReachValue > reachValue)
					{
						changeTargetUnit = true;
					}
					else if (searchTargetUnit != null && searchTargetUnit.summonType != QUADABEX.UnitSummonType.Unit && tempUnitBase.summonType == QUADABEX.UnitSummonType.Unit)
					{
						changeTargetUnit = true;
					}

					if (changeTargetUnit == true)
					{
						targetReachValue = reachValue;
						targetUnitSeqNo = tempUnitBase.objSeqNo;
						searchTargetUnit = tempUnitBase;
					}
				}
			}
			return searchTargetUnit;
		}

		// Targeting
		protected override void PullTheAttackTrigger( long playTimeTicks, long offsetTimeTicks )
		{
			// After a target change, NotSearch or the lack of an attackable replacement sends the
			// unit to Move without striking.
			if(ChangeAttackTarget( _attackFirstTargetUnit ))
			{
				_trackingTargetUnit = SearchingEnemy();

				if(_tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
				{
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
					return;
				}
				else
				{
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
			}

			_targetList.Clear();
			_targetList.Add(_attackFirstTargetUnit);

			// A target count of zero adds every object in strike range of the main target.
			// Otherwise the scan stops once the list holds the count, and a count of one skips the
			// scan.
			if(_tableUnitData.targetCount == 0f || _tableUnitData.targetCount > _targetList.Count)
			{
				System.Collections.IDictionaryEnumerator returnObj = _fieldUnitList.GetEnumerator();

				while ( returnObj.MoveNext() )
				{
					InGameSummonDataBase unitBase = ( InGameSummonDataBase )returnObj.Value;
					if(unitBase.summonType == QUADABEX.UnitSummonType.Spell) continue;

					InGameObjDataBase target = returnObj.Value as InGameObjDataBase;
					if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, target, _strikeRange) == true)
					{
						_targetList.Add(target);
					}
					if (_tableUnitData.targetCount <= 0f) continue;
					if (_targetList.Count >= _tableUnitData.targetCount) break;
				}
			}

			// Indices of status effects applied to at least one target, so that each effect's
			// cooldown is registered once per strike.
			List<int> nonInsertedStatusEffectIdxList = new List<int>();
			for(int i = 0; i < _targetList.Count; i++)
			{
				if(_targetList[i].summonType == QUADABEX.UnitSummonType.Spell) continue;
				InGameObjDataBase target = _targetList[i] as InGameObjDataBase;

				List<StatusEffectPack> statusEffectList = new List<StatusEffectPack>();
				if (_statusEffectDataList != null)
				{
					QUADABEX.UnitStatusEffectType targetStatusEffecType = QUADABEX.UnitStatusEffectType.NONE;
					StatusEffectPack targetstatusEffectPack = null;
					int targetStatusValue = 0;

					for(int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; j++)
					{
						targetStatusEffecType = _statusEffectDataList.statusEffectTypeList[j];

						bool isTargetStatusEffect = IsStatusEffectPossible(target, targetStatusEffecType);
						if (isTargetStatusEffect == true)
						{
							// The effect value grows with card level, e.g. a stat of 5 at level 3
							// gives 7.
							targetStatusValue = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
							targetstatusEffectPack = new StatusEffectPack(_userNo, targetStatusEffecType, targetStatusValue, _curPositionX);
							statusEffectList.Add( targetstatusEffectPack );

							if(!nonInsertedStatusEffectIdxList.Contains(j)) nonInsertedStatusEffectIdxList.Add(j);
						}
					}
				}

				float attackDmg = GetAttackDamage(target.summonType);

				if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / AttackDmg : ", attackDmg.ToString(), " ==="));
				}


				target.UpdateHp( playTimeTicks, offsetTimeTicks, attackDmg, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusEffectList );
				// Each struck target drops this unit from its attacker list.
				target.attackerList.Remove(this);
			}

			for(int i = 0; i < nonInsertedStatusEffectIdxList.Count; i++)
			{
				int statusEffectIdx = nonInsertedStatusEffectIdxList[i];
				QUADABEX.TableUnitStatusEffectData tableUnitStatuseEffectData = QUADABEX.TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[statusEffectIdx]);
				// Only effects whose table entry has a positive restart time get a cooldown entry,
				// keyed by effect type and starting at this play time.
				if (tableUnitStatuseEffectData.reStartTime > 0f)
				{
					long statusEffectReStartTimeTicks = (long)(tableUnitStatuseEffectData.reStartTime * TimeSpan.TicksPerSecond);
					_statusEffectCoolTimeList.Add(
						_statusEffectDataList.statusEffectTypeList[statusEffectIdx],
						new StatusEffectCoolTime(
							playTimeTicks,
							statusEffectReStartTimeTicks
						)
					);
				}
			}

			// After every strike the target is chosen again: an attackable one keeps the unit
			// attacking, and otherwise the unit returns to Move.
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
}
