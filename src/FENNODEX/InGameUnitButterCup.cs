/*
 * Drives a unit that walks its lane, attacks normally, and after a countdown switches into a
 * faster charge that ends in an area strike. The constructor reads the strike's damage multiplier,
 * charge speed multiplier, target count and strike range from the unit's property list, and
 * ResetSpecialActionTriggerTime reads the countdown length from the same list. UpdateMove drains
 * the countdown and, when it runs out, sets _isSpecialState and enters SpecialMove.
 * UpdateSpecialMove moves faster until a target is attackable, then enters SpecialAttack.
 * UpdateSpecialAttack times the hit and calls SpecialAttackAction. A stun or knockback during any
 * special state drops the unit back to Move with both timers reset.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace FENNODEX
{
	public class InGameUnitButterCup : InGameUnitData
	{
		//-----------------------------------------------
		// 변수 & 프로퍼티
		//-----------------------------------------------
		//! 공격 쿨타임 관련
		long _specialActionTriggerTimeTicks;

		/// <summary>
		/// Speed multiplier applied to the normal move step while in SpecialMove.
		/// </summary>
		float _specialActionIncreaseValue;
		/// <summary>
		/// Multiplier applied to GetAttackDamage for each special-strike target.
		/// </summary>
		float _specialAttackDamage;
		/// <summary>
		/// Maximum number of special-strike targets, counting the first target; zero means every
		/// target in range.
		/// </summary>
		int _specialAttackTargetCount;
		/// <summary>
		/// Special strike radius in position units, already scaled from tiles.
		/// </summary>
		float _specialAttackStrikeRange;

		//-----------------------------------------------
		// 메소드
		//-----------------------------------------------
		//! 메모리 할당 및 오브젝트 데이터 정보 초기화
		public InGameUnitButterCup( SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX )
		: base( fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX )
		{
			_specialAttackDamage = Convert.ToSingle(_tableUnitData.propertyValueList[1]);
			_specialActionIncreaseValue = Convert.ToSingle(_tableUnitData.propertyValueList[2]);
			_specialAttackTargetCount = Convert.ToInt32(_tableUnitData.propertyValueList[3]);
			// Converts the range from tiles to position units with the stage manager's tile size,
			// e.g. 1.5 tiles with a tile size of 100 gives 150.
			_specialAttackStrikeRange = Convert.ToSingle(_tableUnitData.propertyValueList[4]) * GSingleton<StageManager>.instance.tileSize;
		}


		//! 공격 트리거 타임을 리셋
		void ResetSpecialActionTriggerTime()
		{
			// Seconds from property 0 turned into ticks, e.g. 3.0 seconds gives 30,000,000 ticks,
			// since TicksPerSecond is 10,000,000.
			_specialActionTriggerTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[0]) * TimeSpan.TicksPerSecond);
		}

		//! 유닛 생성시 진행될 스테이트
		protected override void UpdateSummoning( long deltaTimeTicks, long playTimeTicks )
		{
			// Positive while the creation time is still ahead; zero or negative is how far play
			// time has passed it, e.g. creation 5,000,000 and play time 5,200,000 give -200,000.
			long changeMoveStateTimeTicks = _creationTimeTicks - playTimeTicks;

			if(changeMoveStateTimeTicks > 0) return;

			//! 타겟 탐색
			_trackingTargetUnit = SearchingEnemy();

			//! 스킬 및 공격 쿨타임 초기화
			_isInvoking = false;
			// The overshoot is passed on so the attack cooldown counts from the creation time
			// rather than from this frame.
			InitializeAttackCoolTime(changeMoveStateTimeTicks);
			ResetSpecialCoolTime();
			ResetSpecialActionTriggerTime();

			if (GSingleton<PJConfigHandler>.instance.IsReporterOn()) {
				string label = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", changeMoveStateTimeTicks.ToString());
				QUADABEX.Debug.LogSave(label);
			}

			// An attackable target starts the unit in Attack; otherwise it starts moving at once.
			if (_trackingTargetUnit != null)
			{
				if (IsTrackingTargetAttackPossible())
				{
					//! 타겟 데이터 설정
					_attackFirstTargetUnit = _trackingTargetUnit;
					_attackFirstTargetUnit.attackerList.Add(this);

					ChangeState(UnitState.Attack);
					if (GSingleton<PJConfigHandler>.instance.IsReporterOn()) {
						string label = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());
						QUADABEX.Debug.LogSave(label);
					}
					return;
				}
				else
				{
					// Catches up on movement for the overshoot, e.g. speed 100 and -200,000 ticks
					// (0.02 s) move the unit 2 units.
					UpdateObjPosition( ( int )( _speed * ( -changeMoveStateTimeTicks / ( float )TimeSpan.TicksPerSecond ) ) );

					ChangeState(UnitState.Move);
					if (GSingleton<PJConfigHandler>.instance.IsReporterOn()) {
						string label = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
						QUADABEX.Debug.LogSave(label);
					}
					return;
				}
			}
			else
			{
				UpdateObjPosition( ( int )( _speed * ( -changeMoveStateTimeTicks / ( float )TimeSpan.TicksPerSecond ) ) );

				ChangeState(UnitState.Move);
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn()) {
					string label = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
					QUADABEX.Debug.LogSave(label);
				}
				return;
			}
		}

		//! 이동 스테이트
		protected override void UpdateMove( long deltaTimeTicks, long playTimeTicks )
		{
			// While the special flag is set, Move does nothing, so this state cannot drain the
			// countdown or start normal attacks.
			if(_isSpecialState) return;

			_movingCheckTime += deltaTimeTicks;

			if (_tableUnitData.attackSpeed > 0f)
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
							// If the unit has already moved for at least one attack period minus
							// the invoking lead time, the cooldown starts fresh; otherwise the
							// elapsed moving time is passed in negated. E.g. attackSpeed 1.0 s
							// (10,000,000 ticks) and invoking 2,000,000: a moving time of
							// 9,000,000 reaches 8,000,000 and starts fresh.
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
					else
					{
						// A target that can no longer be tracked is dropped, so the next frame
						// takes the search branch; this frame falls through to movement.
						_trackingTargetUnit = null;
					}
				}
				else
				{
					_trackingTargetUnit = SearchingEnemy();

					if (_trackingTargetUnit != null && IsTrackingTargetAttackPossible())
					{
						//! 타겟 데이터 설정
						_attackFirstTargetUnit = _trackingTargetUnit;
						_attackFirstTargetUnit.attackerList.Add(this);

						_isInvoking = false;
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
			}

			if (_tableUnitData.moveSpeed > 0f)
			{
				//! 현재 좌표 업데이트
				UpdateObjPosition( ( int )( _speed * ( deltaTimeTicks / ( float )TimeSpan.TicksPerSecond ) ) );

				float lineLimitPos = 0f;
				// Allied units reach the base once X passes above the line limit, enemy units once
				// X falls below it, and only while IsConsumePossible allows the opposite side to
				// be consumed.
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

			//! 돌진 시작 시간 감소
			_specialActionTriggerTimeTicks -= (long)(deltaTimeTicks * _attackSpeedRate);
			if(_specialActionTriggerTimeTicks > 0) return;

			//! 필살기 스테이트로 변경
			_isSpecialState = true;
			ResetSpecialCoolTime();
			ResetSpecialActionTriggerTime();
			ChangeState(UnitState.SpecialMove);
		}

		//! 필살기 이동 스테이트
		protected override void UpdateSpecialMove( long deltaTimeTicks, long playTimeTicks )
		{
			// Without the flag the charge is treated as over and the unit returns to Move.
			if(!_isSpecialState)
			{
				ChangeState(UnitState.Move);
				return;
			}

			if (_tableUnitData.attackSpeed > 0f)
			{
				if (_trackingTargetUnit != null)
				{
					if (IsTrackingPossible())
					{
						if (IsTrackingTargetAttackPossible())
						{
							// Unlike Move, the attack cooldown always starts fresh here. The
							// target is stored as the special target, and the timers are reset
							// before SpecialAttack begins.
							_isInvoking = false;
							InitializeAttackCoolTime();
							_specialFirstTargetUnit = _trackingTargetUnit;
							_specialFirstTargetUnit.attackerList.Add(this);

							ResetSpecialCoolTime();
							ResetSpecialActionTriggerTime();
							ChangeState(UnitState.SpecialAttack);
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
					_trackingTargetUnit = SearchingEnemy();

					if (_trackingTargetUnit != null && IsTrackingTargetAttackPossible())
					{
						_isInvoking = false;
						InitializeAttackCoolTime();
						_specialFirstTargetUnit = _trackingTargetUnit;
						_specialFirstTargetUnit.attackerList.Add(this);

						ResetSpecialCoolTime();
						ResetSpecialActionTriggerTime();
						ChangeState(UnitState.SpecialAttack);
						return;
					}
				}
			}

			if (_tableUnitData.moveSpeed > 0f)
			{
				//! 현재 좌표 업데이트
				UpdateObjPosition( ( int )( _speed * ( deltaTimeTicks / ( float )TimeSpan.TicksPerSecond ) * _specialActionIncreaseValue ) );

				float lineLimitPos = 0f;
				if (_teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
				{
					//! 기지 파괴
					if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.enemiesTeamDirection, _curLine))
					{
						lineLimitPos = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, true);
						if (_curPositionX > lineLimitPos)
						{
							// Reaching the base ends the charge, so the flag is cleared before
							// Consume.
							_isSpecialState = false;
							ChangeState(UnitState.Consume);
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
							_isSpecialState = false;
							ChangeState(UnitState.Consume);
						}
					}
				}
			}
		}

		//! 필살기 공격 스테이트
		protected override void UpdateSpecialAttack( long deltaTimeTicks, long playTimeTicks )
		{
			// When ChangeAttackTarget reports true, the special target is replaced or the charge
			// is abandoned. With NotSearch, or with no attackable replacement, the unit clears the
			// flags and targets, reloads both timers and goes back to Move.
			if(ChangeAttackTarget( _specialFirstTargetUnit ))
			{
				_trackingTargetUnit = SearchingEnemy();

				if(_tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
				{
					_isInvoking = false;
					_isSpecialState = false;
					_specialFirstTargetUnit = null;
					_attackFirstTargetUnit = null;
					ResetSpecialActionTriggerTime();
					ResetSpecialCoolTime();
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

							// The new target serves as both the normal and the special target, so
							// the strike goes on against it.
							_specialFirstTargetUnit = _attackFirstTargetUnit;
						}
						else
						{
							_isInvoking = false;
							_isSpecialState = false;
							_attackFirstTargetUnit = null;
							_specialFirstTargetUnit = null;
							ResetSpecialActionTriggerTime();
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
						ResetSpecialActionTriggerTime();
						ResetSpecialCoolTime();
						ChangeState(UnitState.Move);
						return;
					}
				}
			}

			// Remaining special cooldown after this frame.
			long remainTime = UpdateSpecialCoolTime( deltaTimeTicks );

			// Once the remaining cooldown enters the invoking window, and only once per strike,
			// the unit faces its special target, fires the special attack delegate with true and
			// loads the per-hit trigger delays from seconds into ticks.
			if(_isInvoking == false && remainTime <= _specialInvokingTimeTicks)
			{
				if(_specialFirstTargetUnit.curPositionX > _curPositionX)
				{
					_curDirection = UnitDirection.right;
				}
				else
				{
					_curDirection = UnitDirection.left;
				}

				if(_specialAttackDelegate != null)
				{
					_specialAttackDelegate(true);
				}

				_isInvoking = true;

				_multiTriggerTickList.Clear();
				for(int i = 0; i < _multiSpecialAttackTriggerTimeList.Count; i++)
				{
					_multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[i] * TimeSpan.TicksPerSecond));
				}
			}

			// Every pending trigger delay is counted down. When any are pending, the first one
			// decides the hit time; otherwise the cooldown remainder does.
			for(int i = 0; i < _multiTriggerTickList.Count; i++)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}

			long remainTimeTicks = remainTime;
			if(_multiTriggerTickList.Count > 0)
			{
				remainTimeTicks = _multiTriggerTickList[0];
			}

			// E.g. a single trigger of 0.3 s loads 3,000,000 ticks; the hit lands on the frame it
			// reaches zero or below, and only that first entry is removed.
			if(remainTimeTicks <= 0)
			{
				if(_multiTriggerTickList.Count > 0)
				{
					_multiTriggerTickList.RemoveAt(0);
				}
				// The timers are reloaded only if the strike was invoked. The special flag is
				// cleared in either case, and the negative remainder is handed on as the offset.
				if(_isInvoking)
				{
					ResetSpecialCoolTime();
					ResetSpecialActionTriggerTime();
				}
				_isInvoking = false;
				_isSpecialState = false;

				SpecialAttackAction( playTimeTicks, remainTimeTicks );

				// After the strike the unit searches again: an attackable target leads into Attack
				// with the cooldown reset by this frame's delta; anything else clears both targets
				// and goes to Move.
				_trackingTargetUnit = SearchingEnemy();
				if (_trackingTargetUnit != null)
				{
					if (IsTrackingTargetAttackPossible())
					{
						_attackFirstTargetUnit = _trackingTargetUnit;
						_attackFirstTargetUnit.attackerList.Add(this);

						ResetAttackCoolTime(deltaTimeTicks);
						ChangeState(UnitState.Attack);
					}
					else
					{
						_specialFirstTargetUnit = null;
						_attackFirstTargetUnit = null;

						ChangeState(UnitState.Move);
					}
				}
				else
				{
					_specialFirstTargetUnit = null;
					_attackFirstTargetUnit = null;

					ChangeState(UnitState.Move);
				}
			}
		}

		//! 필살기 공격 액션
		void SpecialAttackAction( long playTimeTicks, long offsetTimeTicks )
		{
			// The special target is always the first entry. Further targets are gathered only when
			// the count is zero or larger than one.
			_targetList.Clear();
			_targetList.Add(_specialFirstTargetUnit);

			if(_specialAttackTargetCount == 0 || _specialAttackTargetCount > _targetList.Count)
			{
				System.Collections.IDictionaryEnumerator returnObj = _fieldUnitList.GetEnumerator();

				while ( returnObj.MoveNext() )
				{
					InGameSummonDataBase unitBase = ( InGameSummonDataBase )returnObj.Value;
					if(unitBase.summonType == QUADABEX.UnitSummonType.Spell) continue;

					InGameObjDataBase target = returnObj.Value as InGameObjDataBase;
					// Candidates are tested against the strike radius around the special target.
					// Spell entries are skipped, as both loops here do.
					if (IsRangeAttackableTargetCheck(this, _specialFirstTargetUnit, target, _specialAttackStrikeRange) == true)
					{
						_targetList.Add(target);
					}
					// For a count of zero the scan covers the whole field list; otherwise it stops
					// once the list holds the count, e.g. a count of 3 gives the first target plus
					// at most two more.
					if (_specialAttackTargetCount <= 0) continue;
					if (_targetList.Count >= _specialAttackTargetCount) break;
				}
			}

			for(int i = 0; i < _targetList.Count; i++)
			{
				if(_targetList[i].summonType == QUADABEX.UnitSummonType.Spell) continue;
				InGameObjDataBase target = _targetList[i] as InGameObjDataBase;
				// E.g. a base damage of 200 with a multiplier of 1.5 gives 300 per target.
				float attackDmg = GetAttackDamage(target.summonType) * _specialAttackDamage;

				if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / SpAttackDmg : ", attackDmg.ToString(), " ==="));
				}

				// The hit is applied with a zero time offset.
				target.UpdateHp( playTimeTicks, 0, attackDmg, _userNo, _objSeqNo );

				//! Hp 체크 및 타겟 리셋
				if(target.afterHP <= 0)
				{
					target.attackerList.Remove(this);

					// 필살기에 육박한 대상인지 체크
					if (_targetList[i] == _specialFirstTargetUnit)
					{
						_specialFirstTargetUnit = null;
					}
				}
			}
		}

		//! 상태 효과 적용시 설정될 액션
		protected override void SetStatusAfterUnitStateChangeAction( QUADABEX.UnitStatusEffectType statusEffectType, long offsetTimeTicks )
		{
			// Only Stun and Knockback are handled, and only during SpecialIdle, SpecialMove or
			// SpecialAttack: the charge is cancelled, both timers are reloaded and the unit
			// returns to Move. Other effects and states change nothing here.
			switch( statusEffectType )
			{
				case QUADABEX.UnitStatusEffectType.Stun:
				case QUADABEX.UnitStatusEffectType.Knockback:
					if(_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
					{
						_isInvoking = false;
						_isSpecialState = false;
						ResetSpecialCoolTime();
						ResetSpecialActionTriggerTime();
						ChangeState(UnitState.Move);
						return;
					}
				break;
			}
		}
	}
}
