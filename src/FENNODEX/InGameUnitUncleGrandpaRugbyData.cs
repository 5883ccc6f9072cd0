using System;
using System.Collections.Generic;
using UnityEngine;
using FENNODEX;

namespace FENNODEX
{
	public class InGameUnitUncleGrandpaRugbyData : InGameUnitData
	{
		private int _specialAttackPossibleCount;
		private float _specialAttackRange;
		private float _specialAttackDamage;

		private QUADABEX.TableUnitStatusEffectAddData _specialAttackStatusEffectDataList;

		/// <summary>
		/// The special range is the table value times half a tile, so it acts as a half-width on
		/// each side. For example, a value of 4 with tileSize 100 gives 200.
		/// </summary>
		public InGameUnitUncleGrandpaRugbyData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// 스페셜공격 범위
			_specialAttackRange = System.Convert.ToSingle(_tableUnitData.propertyValueList[1]) * 0.5f * tileSize;
			// 스페셜공격 데미지
			_specialAttackDamage = System.Convert.ToSingle(_tableUnitData.propertyValueList[2]);
			// propertyValueList holds, in order: the hit count before a special, the special
			// range, the special damage multiplier and the status-effect table id.
			_specialAttackStatusEffectDataList = QUADABEX.TableUnitStatusEffectAdd.GetData(System.Convert.ToInt32(_tableUnitData.propertyValueList[3]));
		}

		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// A positive offset means the creation tick is still in the future. A zero or negative
			// offset is how long the unit has already existed since that tick.
			long offsetTimeTicks = _creationTimeTicks - playTimeTicks;
			if (offsetTimeTicks > 0)
			{
				// 아직 크리에이션 틱이 흐르지 않았다.
				// Summoning 상태 유지(Idle)
				return;
			}

			_trackingTargetUnit = SearchingEnemy();

			_isInvoking = false;
			// 소환완료
			// 공격 딜레이 계산
			InitializeAttackCoolTime(offsetTimeTicks);
			ResetSpecialCoolTime();
			// Every fresh summon starts with the full count of normal hits before a special
			// attack.
			ResetSpecialAttackPossibleCount();

			{
				string msg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", offsetTimeTicks.ToString());
				QUADABEX.Debug.LogSave(msg);
			}

			// 타켓의 거리를 확인
			if (_trackingTargetUnit != null)
			{
				if (IsTrackingTargetAttackPossible())
				{
					// 사정거리 안에 들어있다. 
					// 유닛을 공격 가능한 상태로 둔다
					_attackFirstTargetUnit = _trackingTargetUnit;
					// Being in the target's attackerList links the two units while this one
					// attacks it.
					_attackFirstTargetUnit.attackerList.Add(this);
					ChangeState(UnitState.Attack);

					{
						string msg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());
						QUADABEX.Debug.LogSave(msg);
					}
				}
				else
				{
					// Ticks are 10,000,000 per second, so the unit catches up on the time it has
					// already existed. For example, an offset of -5,000,000 is 0.5 s, and at a
					// speed of 200 the unit moves 100.
					UpdateObjPosition((int)(_speed * (-offsetTimeTicks / 10000000.0f)));
					ChangeState(UnitState.Move);
					{
						string msg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
						QUADABEX.Debug.LogSave(msg);
					}
				}
			}
			else
			{
				UpdateObjPosition((int)(_speed * (-offsetTimeTicks / 10000000.0f)));
				ChangeState(UnitState.Move);
				{
					string msg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
					QUADABEX.Debug.LogSave(msg);
				}
			}
		}

		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			// A target change is checked before any timing, so a dead or lost target is replaced
			// or the unit moves before it can fire at nothing.
			if (ChangeAttackTarget(_attackFirstTargetUnit) == true)
			{
				_trackingTargetUnit = SearchingEnemy();
				// With NotSearch the unit never picks a new target after a loss, even when one is
				// in range.
				if (_tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
				{
					// 이 타입은 죽음 후 어떠한 경우도 타겟을 서치하지 않음으로 move 상태로 변환
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
					return;
				}
				else if (_trackingTargetUnit != null)
				{
					// 타겟이 존재하면 변경시도
					if (IsTrackingTargetAttackPossible())
					{
						// 사정거리 안에 들어있다. 
						// 유닛을 공격 가능한 상태로 둔다
						_attackFirstTargetUnit = _trackingTargetUnit;
						_attackFirstTargetUnit.attackerList.Add(this);
					}
					else
					{
						// 타겟이 사정거리 안에 들어오지 못하면 Move 상태로 변경
						_attackFirstTargetUnit = null;
						ChangeState(UnitState.Move);
						return;
					}
				}
				else if (_trackingTargetUnit == null)
				{
					// 타겟이 없으면 타겟을 해제한다.
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
					return;
				}
			}

			if (_isSpecialState == false)
			{
				// 애니메이션의 특정 프레임에 도달하도록 진행 (1초, 24프레임 = 약 1/24초씩 진행함)
				long remainTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);
				// ※StatusEffect가 강화하는 속도가 적용안됨
				if (!_isInvoking && remainTimeTicks <= _attackInvokingTimeTicks)
				{
					// 정해진 시간이 되었다.
					// 공격 시작!!!
					// 애니메이션 채이밍에 맞추어 이벤트를 호출 한다.
					if (_attackFirstTargetUnit.curPositionX > _curPositionX)
					{
						// The unit turns toward the target when the swing starts, not when the
						// damage lands.
						_curDirection = UnitDirection.right;
					}
					else
					{
						_curDirection = UnitDirection.left;
					}

					SetAttackBulletTriggerTime(_attackFirstTargetUnit);

					// The special target follows the target in use at the start of the swing.
					_specialFirstTargetUnit = _attackFirstTargetUnit;

					if (_attackDelegate != null)
					{
						_attackDelegate();
					}

					_isInvoking = true;

					_multiTriggerTickList.Clear();
					for (int i = 0; i < _multiAttackTriggerTimeList.Count; ++i)
					{
						// Trigger times are in seconds and become ticks here. For example, 0.25 s
						// becomes 2,500,000.
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000));
					}
				}

				for (int i = 0; i < _multiTriggerTickList.Count; ++i)
				{
					// Every pending trigger ages by the same frame time, so their spacing is kept.
					_multiTriggerTickList[i] -= deltaTimeTicks;
				}

				// In the normal attack, firing follows the cooldown alone, and each firing counts
				// as one hit toward the special.
				long triggerTimeTicks = remainTimeTicks;

				if (triggerTimeTicks <= 0)
				{
					if (_multiTriggerTickList.Count > 0)
					{
						_multiTriggerTickList.Clear();
					}

					if (_isInvoking)
					{
						// The leftover cooldown (zero or negative) carries into the next cycle, so
						// frame overshoot does not add up over time.
						ResetAttackCoolTime(remainTimeTicks);
					}

					_isInvoking = false;

					// 공격 실행
					PullTheAttackTrigger(playTimeTicks, remainTimeTicks);


					if (_attackFirstTargetUnit != null)
					{
						// 타겟과의 거리 체크
						int dist = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);

						if (_attackMinReach > dist ||
							dist > _attackMaxReach)
						{
							// The hit is counted by the check below, which runs with or without a
							// target.
							// 타겟이 사정거리를 벗어나면 Move로 변경
							ChangeState(UnitState.Move);
							_attackFirstTargetUnit = null;
							_specialFirstTargetUnit = null;
						}
					}

					// The list is emptied on every firing, so the count moves once per cycle
					// whatever the number of trigger times.
					if (_multiTriggerTickList.Count <= 0) // 한발만 존재하거나 마지막 발
					{
						CheckSpecialMotion();
					}
				}
			}
			else
			{
				long remainTimeTicks = UpdateSpecialCoolTime(deltaTimeTicks);

				// The special always aims at the current attack target, so a target swap made in
				// the normal cycle carries over.
				_specialFirstTargetUnit = _attackFirstTargetUnit;

				if (ChangeAttackTarget(_specialFirstTargetUnit) == true)
				{
					_trackingTargetUnit = SearchingEnemy();
					if (_tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
					{
						// 이 타입은 죽음 후 어떠한 경우도 타겟을 서치하지 않음으로 move 상태로 변환
						_attackFirstTargetUnit = null;
						ChangeState(UnitState.Move);
						return;
					}
					else if (_trackingTargetUnit != null)
					{
						// 타겟이 존재하면 변경시도
						if (IsTrackingTargetAttackPossible())
						{
							// 사정거리 안에 들어있다. 
							// 유닛을 공격 가능한 상태로 둔다
							_attackFirstTargetUnit = _trackingTargetUnit;
							_attackFirstTargetUnit.attackerList.Add(this);
							_specialFirstTargetUnit = _attackFirstTargetUnit;
						}
						else
						{
							// 타겟이 사정거리 안에 들어오지 못하면 Move 상태로 변경
							_attackFirstTargetUnit = null;
							ChangeState(UnitState.Move);
							return;
						}
					}
					else if (_trackingTargetUnit == null)
					{
						// 타겟이 없으면 타겟을 해제한다.
						_attackFirstTargetUnit = null;
						ChangeState(UnitState.Move);
						return;
					}
				}

				if (!_isInvoking && remainTimeTicks <= _specialInvokingTimeTicks)
				{
					// 정해진 시간이 되었다.
					// 공격 시작!!!
					// 애니메이션 채이밍에 맞추어 이벤트를 호출 한다.
					if (_specialFirstTargetUnit.curPositionX > _curPositionX)
					{
						_curDirection = UnitDirection.right;
					}
					else
					{
						_curDirection = UnitDirection.left;
					}

					SetSpecialBulletTriggerTime(_specialFirstTargetUnit);

					if (_specialAttackDelegate != null)
					{
						_specialAttackDelegate(true);
					}

					_isInvoking = true;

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

				long triggerTimeTicks = remainTimeTicks;

				// In the special attack, the first pending trigger time decides when damage lands.
				// The cooldown is used only when no trigger times are set.
				if (_multiTriggerTickList.Count > 0)
				{
					triggerTimeTicks = _multiTriggerTickList[0];
				}

				if (triggerTimeTicks <= 0)
				{
					if (_multiTriggerTickList.Count > 0)
					{
						_multiTriggerTickList.RemoveAt(0);
					}

					if (_isInvoking)
					{
						ResetSpecialCoolTime();
					}

					// Both stay set until the last trigger, so the special is not started again
					// before its remaining triggers land. The special state is cleared before the
					// last damage is dealt, so the next cycle is a normal attack even if the special
					// ends by switching targets.
					_isInvoking = _multiTriggerTickList.Count > 0;
					_isSpecialState = _multiTriggerTickList.Count > 0;

					SpecialAttackAction(playTimeTicks, triggerTimeTicks);

					if (_attackFirstTargetUnit != null)
					{
						// 타겟과의 거리 체크
						int dist = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);

						if (_attackMinReach > dist ||
							dist > _attackMaxReach)
						{
							// 타겟이 사정거리를 벗어나면 Move로 변경
							ChangeState(UnitState.Move);
							_attackFirstTargetUnit = null;
							_specialFirstTargetUnit = null;
						}
					}
				}
			}
			
		}

		/// <summary>
		/// The special hits the main target plus every non-spell unit that
		/// IsRangeAttackableTargetCheck accepts within the special range around it. Each one takes
		/// the normal damage times the special multiplier, plus the special status effects.
		/// </summary>
		private void SpecialAttackAction(long playTimeTicks, long offsetTimeTicks)
		{
			_specialFirstTargetUnit = _attackFirstTargetUnit;

			if (ChangeAttackTarget(_specialFirstTargetUnit) == true)
			{
				_trackingTargetUnit = SearchingEnemy();
				if (_tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
				{
					// 이 타입은 죽음 후 어떠한 경우도 타겟을 서치하지 않음으로 move 상태로 변환
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
					return;
				}
				else if (_trackingTargetUnit != null)
				{
					// 타겟이 존재하면 변경시도
					if (IsTrackingTargetAttackPossible())
					{
						// 사정거리 안에 들어있다. 
						// 유닛을 공격 가능한 상태로 둔다
						_attackFirstTargetUnit = _trackingTargetUnit;
						_attackFirstTargetUnit.attackerList.Add(this);
						_specialFirstTargetUnit = _attackFirstTargetUnit;
					}
					else
					{
						// 타겟이 사정거리 안에 들어오지 못하면 Move 상태로 변경
						_attackFirstTargetUnit = null;
						ChangeState(UnitState.Move);
						return;
					}
				}
				else if (_trackingTargetUnit == null)
				{
					// 타겟이 없으면 타겟을 해제한다.
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
					return;
				}
			}

			_targetList.Clear();
			// 사거리 안에 유닛 추가
			_targetList.Add(_specialFirstTargetUnit);

			// 범위 안에 있는 유닛들을 검색하여 추가함
			System.Collections.IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();
			while (enumerator.MoveNext())
			{
				InGameSummonDataBase summonData = enumerator.Value as InGameSummonDataBase;
				// Spell summons are skipped, so they never take area damage or status effects.
				if (summonData.summonType == QUADABEX.UnitSummonType.Spell) continue;

				InGameObjDataBase attackableObjData = enumerator.Value as InGameObjDataBase;

				if (IsRangeAttackableTargetCheck(this, _specialFirstTargetUnit, attackableObjData, _specialAttackRange))
				{
					_targetList.Add(attackableObjData);
				}
			}

			for (int i = 0; i < _targetList.Count; ++i)
			{
				InGameObjDataBase targetObjData = _targetList[i] as InGameObjDataBase;

				List<StatusEffectPack> statusEffectPackList = new List<StatusEffectPack>();
				if (_specialAttackStatusEffectDataList != null)
				{
					QUADABEX.UnitStatusEffectType statusEffectStatus = QUADABEX.UnitStatusEffectType.NONE;
					StatusEffectPack statusEffectPack = null;
					int statusEffectId = 0;

					for (int j = 0; j < _specialAttackStatusEffectDataList.statusEffectStatList.Count; ++j)
					{
						statusEffectStatus = _specialAttackStatusEffectDataList.statusEffectTypeList[j];
						bool isPossible = IsStatusEffectPossible(targetObjData, statusEffectStatus);
						if (isPossible)
						{
							// Effect ids step by card level. For example, a base id of 1000 at
							// level 3 becomes 1002, so the table must hold one row per level.
							statusEffectId = _specialAttackStatusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
							statusEffectPack = new StatusEffectPack(_userNo, statusEffectStatus, statusEffectId, _curPositionX);
							statusEffectPackList.Add(statusEffectPack);
						}
					}
				}

				{
					// GetAttackDamage is scaled by the table multiplier. For example, 100 with a
					// multiplier of 2.5 gives 250.
					float damage = GetAttackDamage(targetObjData.summonType) * _specialAttackDamage;
					if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
					{
						QUADABEX.Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / SpAttackDmg : " + damage + " ===");
					}
					targetObjData.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, _objSeqNo, _specialDamageTriggerTimeTicks, statusEffectPackList);
				}

				if (targetObjData.afterHP <= 0.0f)
				{
					// A killed unit no longer lists this unit as an attacker, and losing the main
					// target sends the unit back to searching.
					targetObjData.attackerList.Remove(this);
					if (_targetList[i] == _attackFirstTargetUnit)
					{
						_attackFirstTargetUnit = null;
					}
				}
			}

			_specialFirstTargetUnit = null;

			// After kills, a new target is picked or the unit moves, so the next frame does not
			// aim at a dead unit.
			if (ChangeAttackTarget(_attackFirstTargetUnit) == true)
			{
				_trackingTargetUnit = SearchingEnemy();
				if (_trackingTargetUnit != null)
				{
					// 타겟이 존재하면 변경시도
					if (IsTrackingTargetAttackPossible())
					{
						// 사정거리 안에 들어있다. 
						// 유닛을 공격 가능한 상태로 둔다
						_attackFirstTargetUnit = _trackingTargetUnit;
						_attackFirstTargetUnit.attackerList.Add(this);
					}
					else
					{
						// 타겟이 사정거리 안에 들어오지 못하면 Move 상태로 변경
						_attackFirstTargetUnit = null;
						ChangeState(UnitState.Move);
					}
				}
				else
				{
					// 타겟이 없으면 타겟을 해제한다.
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
				}
			}
		}

		protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			if (ChangeAttackTarget(_attackFirstTargetUnit) == true)
			{
				_trackingTargetUnit = SearchingEnemy();
				if (_tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
				{
					// 이 타입은 죽음 후 어떠한 경우도 타겟을 서치하지 않음으로 move 상태로 변환
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
					return;
				}
				else if (_trackingTargetUnit != null)
				{
					// 타겟이 존재하면 변경시도
					if (IsTrackingTargetAttackPossible())
					{
						// 사정거리 안에 들어있다. 
						// 유닛을 공격 가능한 상태로 둔다
						_attackFirstTargetUnit = _trackingTargetUnit;
						_attackFirstTargetUnit.attackerList.Add(this);
					}
					else
					{
						// 타겟이 사정거리 안에 들어오지 못하면 Move 상태로 변경
						_attackFirstTargetUnit = null;
						ChangeState(UnitState.Move);
						return;
					}
				}
				else if (_trackingTargetUnit == null)
				{
					// 타겟이 없으면 타겟을 해제한다.
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
					return;
				}
			}

			_targetList.Clear();
			// 사거리 안에 유닛 추가
			_targetList.Add(_attackFirstTargetUnit);

			// A targetCount of 0 means no limit. Otherwise extra units are added only until the
			// limit is met, counting the main target.
			if (_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count)
			{
				// 타겟이 여러명일 경우, 범위 안에 있는 유닛들을 검색하여 추가함
				System.Collections.IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();
				while (enumerator.MoveNext())
				{
					InGameSummonDataBase summonData = enumerator.Value as InGameSummonDataBase;
					if (summonData.summonType == QUADABEX.UnitSummonType.Spell) continue;

					InGameObjDataBase attackableObjData = enumerator.Value as InGameObjDataBase;

					if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, attackableObjData, _strikeRange))
					{
						_targetList.Add(attackableObjData);
					}

					// With no limit the loop scans every unit. With a limit it stops as soon as
					// the list is full.
					if (_tableUnitData.targetCount <= 0) continue;

					if (_targetList.Count >= _tableUnitData.targetCount) break;
				}
			}

			List<int> applyStatusEffectList = new List<int>();
			for (int i = 0; i < _targetList.Count; ++i)
			{
				// Spells are dropped here too, since the main target was added without a type
				// check.
				if (_targetList[i].summonType == QUADABEX.UnitSummonType.Spell)
				{
					continue;
				}

				InGameObjDataBase targetObjData = _targetList[i] as InGameObjDataBase;

				List<StatusEffectPack> statusEffectPackList = new List<StatusEffectPack>();

				if (_statusEffectDataList != null)
				{
					QUADABEX.UnitStatusEffectType statusEffectStatus = QUADABEX.UnitStatusEffectType.NONE;
					StatusEffectPack statusEffectPack = null;
					int statusEffectId = 0;

					for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; ++j)
					{
						statusEffectStatus = _statusEffectDataList.statusEffectTypeList[j];
						bool isPossible = IsStatusEffectPossible(targetObjData, statusEffectStatus);
						if (isPossible)
						{
							statusEffectId = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
							statusEffectPack = new StatusEffectPack(_userNo, statusEffectStatus, statusEffectId, _curPositionX);
							statusEffectPackList.Add(statusEffectPack);

							// Each effect index is stored once, so its restart cooldown is added
							// once per attack, however many units it hit.
							if (!applyStatusEffectList.Contains(j))
							{
								applyStatusEffectList.Add(j);
							}
						}
					}
				}
				float damage = GetAttackDamage(targetObjData.summonType);
				if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / AttackDmg : " + damage + " ===");
				}
				targetObjData.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusEffectPackList);

				if (targetObjData.afterHP <= 0.0f)
				{
					targetObjData.attackerList.Remove(this);
					if (_targetList[i] == _attackFirstTargetUnit)
					{
						_attackFirstTargetUnit = null;
						_specialFirstTargetUnit = null;
					}
				}
			}

			for (int i = 0; i < applyStatusEffectList.Count; ++i)
			{
				int index = applyStatusEffectList[i];
				QUADABEX.TableUnitStatusEffectData tableUnitStatusEffectData = QUADABEX.TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[index]);
				// reStartTime == 0은 재시작 부분이 없는 것임.
				if (tableUnitStatusEffectData.reStartTime > 0.0f)
				{
					// For example, a reStartTime of 1.5 s becomes 15,000,000 ticks, starting from
					// this attack's play time.
					long durationTick = (long)(tableUnitStatusEffectData.reStartTime * 10000000);
					_statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[index], new StatusEffectCoolTime(playTimeTicks, durationTick));
				}
			}

			if (ChangeAttackTarget(_attackFirstTargetUnit) == true)
			{
				_trackingTargetUnit = SearchingEnemy();
				if (_trackingTargetUnit != null)
				{
					// 타겟이 존재하면 변경시도
					if (IsTrackingTargetAttackPossible())
					{
						// 사정거리 안에 들어있다. 
						// 유닛을 공격 가능한 상태로 둔다
						_attackFirstTargetUnit = _trackingTargetUnit;
						_attackFirstTargetUnit.attackerList.Add(this);
					}
					else
					{
						// 타겟이 사정거리 안에 들어오지 못하면 Move 상태로 변경
						_attackFirstTargetUnit = null;
						ChangeState(UnitState.Move);
					}
				}
				else if (_trackingTargetUnit == null)
				{
					// 타겟이 없으면 타겟을 해제한다.
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
				}
			}
		}

		private void CheckSpecialMotion()
		{
			// This counts finished normal attack cycles. When the count reaches zero it is
			// refilled from propertyValueList[0] and the next cycle runs the special. With a value
			// of 3, every fourth cycle is a special.
			_specialAttackPossibleCount--;

			if (_specialAttackPossibleCount <= 0)
			{
				ResetSpecialAttackPossibleCount();
				_isSpecialState = true;
			}
		}

		private void ResetSpecialAttackPossibleCount()
		{
			_specialAttackPossibleCount = System.Convert.ToInt32(_tableUnitData.propertyValueList[0]);
		}

		/// <summary>
		/// A stun or knockback during any special state cancels the pending special. It also
		/// refills the hit count, so the unit must land the full number of normal hits again.
		/// </summary>
		protected override void SetStatusAfterUnitStateChangeAction(QUADABEX.UnitStatusEffectType statusEffectType, long offsetTimeTicks)
		{
			switch (statusEffectType)
			{
				case QUADABEX.UnitStatusEffectType.Stun:
				case QUADABEX.UnitStatusEffectType.Knockback:
					if (_curState == UnitState.SpecialIdle ||
						_curState == UnitState.SpecialMove ||
						_curState == UnitState.SpecialAttack)
					{
						_isInvoking = false;
						_isSpecialState = false;
						ResetSpecialCoolTime();
						ResetSpecialAttackPossibleCount();
						// Move is forced so the unit leaves the special animation state and
						// searches again.
						ChangeState(UnitState.Move);
					}
					break;
			}
		}
	}
}
