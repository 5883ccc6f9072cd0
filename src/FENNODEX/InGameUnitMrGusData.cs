/*
 * Runs a unit whose normal attacks build toward an area special attack. A strike counter filled
 * from property value [0] drops by one after each attack cycle that ends with the target still in
 * reach. At zero the counter refills and the special state is set, so UpdateAttack takes its
 * special branch: special cooldown, special trigger list and SpecialAttackAction in place of
 * PullTheAttackTrigger. Both branches share _multiTriggerTickList and _isInvoking, and both use
 * the same retarget rule: search again unless the table says NotSearch, otherwise drop to Move.
 * The counter also refills when summoning ends, when the target leaves reach during normal
 * attacks, and on Stun or Knockback during a special state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
	/// <summary>
	/// Mr. Gus 유닛 인게임에 사용되는 정보
	/// </summary>
	public class InGameUnitMrGusData : InGameUnitData
	{
		// 소환 시 참조
		private int _specialAttackPossibleCount;
		/// <summary>
		/// Radius of the special splash around the special target, used by SpecialAttackAction. It
		/// is property value [1] times half a tile, so 3 with a tileSize of 100 gives 150.
		/// </summary>
		private float _specialAttackRange;
		/// <summary>
		/// Multiplier applied to GetAttackDamage on every special hit; 1.5 turns a base of 40 into
		/// 60.
		/// </summary>
		private float _specialAttackDamage;

		/// <summary>
		/// Property value [0] is not read here. ResetSpecialAttackPossibleCount fills the strike
		/// counter once summoning ends.
		/// </summary>
		public InGameUnitMrGusData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) :
			base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// [0] : Special Attack Possible Strike Count
			// [1] : Radius
			// [2] : Special Attack Damage
			_specialAttackRange	 = System.Convert.ToSingle(_tableUnitData.propertyValueList[1]) * 0.5f * tileSize;
			_specialAttackDamage = System.Convert.ToSingle(_tableUnitData.propertyValueList[2]);
		}

		/// <summary>
		/// Summonning 종료 체크
		/// </summary>
		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			long leftSummonTimeTicks = _creationTimeTicks - playTimeTicks;
			
			// Summoning ends as soon as play time reaches the creation time, so the offset passed
			// on below can be zero as well as negative.
			if(leftSummonTimeTicks > 0)
				return;

			// 추적할 타겟
			_trackingTargetUnit = SearchingEnemy();
			// SpecialFlag 이 상태 초기값이 false이다.
			_isInvoking = false;
			
			// 공속 쿨 부여
			InitializeAttackCoolTime(leftSummonTimeTicks);

			// 필살기 쿨 부여
			ResetSpecialCoolTime();
			// The special cooldown and the strike counter both start full, so a new unit needs the
			// full number of normal cycles before its first special.
			ResetSpecialAttackPossibleCount();

			if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				string tempReportMessage = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", leftSummonTimeTicks.ToString());
				QUADABEX.Debug.LogSave(tempReportMessage);
			}

			if(_trackingTargetUnit != null)
			{
				if(IsTrackingTargetAttackPossible())
				{
					_attackFirstTargetUnit = _trackingTargetUnit;
					_attackFirstTargetUnit.attackerList.Add(this);
					
					ChangeState(UnitState.Attack);

					if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
					{
						string tempReportMessage = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());
						QUADABEX.Debug.LogSave(tempReportMessage);
					}
				}
				else
				{
					// Moves ahead by speed times lateness in seconds to make up for the late
					// frame; an offset of zero moves nothing.
					UpdateObjPosition((int)(_speed * (-(leftSummonTimeTicks) / 10000000f)));
					ChangeState(UnitState.Move);

					if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
					{
						string tempReportMessage = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
						QUADABEX.Debug.LogSave(tempReportMessage);
					}
				}
			}
			else
			{
				// 늦어진 만큼 앞으로 전진해 있기
				UpdateObjPosition((int)(_speed * (-(leftSummonTimeTicks) / 10000000f)));
				ChangeState(UnitState.Move);

				if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					string tempReportMessage = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
					QUADABEX.Debug.LogSave(tempReportMessage);
				}
			}
		}
		#region Basic Attack Function
		/// <summary>
		/// 공격 중 상태 매 프레임 갱신 처리
		/// </summary>
		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			// The target is re-checked before any timing work each frame. When ChangeAttackTarget
			// reports true, the unit keeps attacking only if a newly found target is already
			// attackable; that target is registered in its attackerList. Every other outcome
			// clears the target, switches to Move and returns.
			if(ChangeAttackTarget(_attackFirstTargetUnit))
			{
				_trackingTargetUnit = SearchingEnemy();

				// With NotSearch the unit never picks another target here; it walks on even if an
				// enemy is in reach.
				if(_tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
				{
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);

					return;
				}
				else
				{
					// 추적할 타겟
					if(_trackingTargetUnit != null)
					{
						if(IsTrackingTargetAttackPossible())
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

			// 스페셜 공격 체크
			if(!_isSpecialState)
			{
				// 쿨타임 계산
				long leftCoolTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);

				// The wind-up starts once the remaining cooldown drops into the invoking window,
				// and _isInvoking keeps it to once per cycle.
				if(!_isInvoking && leftCoolTimeTicks <= _attackInvokingTimeTicks)
				{
					// If both X positions are equal, the unit faces left.
					if(_attackFirstTargetUnit.curPositionX > _curPositionX)
						_curDirection = UnitDirection.right;
					else
						_curDirection = UnitDirection.left;
					
					// 공격 타이밍 갱신
					SetAttackBulletTriggerTime(_attackFirstTargetUnit);

					// 종료 타이밍은 정상적인 틱 단위에서는 락이 걸리지 않지만, 패킷 지연 등으로 시간 차를 벌릴 수도 있기 때문에 필요하다.
					_specialFirstTargetUnit = _attackFirstTargetUnit;
					
					if(_attackDelegate != null)
					{
						_attackDelegate();
					}

					// 공격 및 쿨타임 갱신 Flag Set
					_isInvoking = true;

					// Per-hit trigger times are rebuilt from seconds to ticks for each new cycle.
					// An empty list means a single hit timed by the cooldown itself.
					_multiTriggerTickList.Clear();

					for(int i = 0; i < _multiAttackTriggerTimeList.Count; ++i)
					{
						_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000));
					}
				}

				// Attack Cool Time Tick을 Ticking 처리
				for(int i = 0; i < _multiTriggerTickList.Count; ++i)
				{
					// Ticking also runs on the frame the list is built, so the first offsets
					// already include this frame's delta.
					_multiTriggerTickList[i] -= deltaTimeTicks;
				}

				// The next due moment is the first remaining hit if there is one, else the
				// cooldown remainder. When it is due, its non-positive value becomes the attack
				// offset.
				long tempTriggerTick = leftCoolTimeTicks;

				if(_multiTriggerTickList.Count > 0)
					tempTriggerTick = _multiTriggerTickList[0];

				// 총알 생성 Offset Time
				if(tempTriggerTick <= 0)
				{
					if(_multiTriggerTickList.Count > 0)
					{
						_multiTriggerTickList.RemoveAt(0);
					}

					// 공격 및 쿨타임 갱신 Flag Set
					if(_isInvoking)
					{
						// Only the first hit of a cycle resets the cooldown, carrying the
						// overshoot, because _isInvoking is cleared right after. Later hits in the
						// same cycle fire while the new cooldown is already running.
						ResetAttackCoolTime(leftCoolTimeTicks);
					}

					_isInvoking = false;
					
					// 공격
					PullTheAttackTrigger(playTimeTicks, tempTriggerTick);

					bool isOutOfReach = false;

					if(_attackFirstTargetUnit != null)
					{
						// 사거리 체크(사거리보다 멀어지면 스페셜 공격카운트 초기화, 다시 이동한다.)
						int targetRange = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);

						// Out of reach means closer than _attackMinReach or farther than
						// _attackMaxReach. The unit then loses its strike progress and walks
						// again.
						if(_attackMinReach > targetRange ||
						   targetRange > _attackMaxReach)
						{
							//스페셜 공격카운트 처리
							ResetSpecialAttackPossibleCount();
							isOutOfReach = true;
							ChangeState(UnitState.Move);
							_attackFirstTargetUnit = null;
							_specialFirstTargetUnit = null;
						}
					}

					// 공격횟수 소진 여부에 따른 스페셜 모션 여부 갱신(마지막 공격 타이밍에만)
					if(!isOutOfReach && _multiTriggerTickList.Count <= 0)
					{
						// Only the final hit of a cycle counts. With property [0] of 3, the third
						// full cycle that ends in reach sets the special state.
						CheckSpecialMotion();
					}
				}
			}
			else
			{
				// 쿨타임 계산
				long leftCoolTimeTicks = UpdateSpecialCoolTime(deltaTimeTicks);

				// The special branch re-checks the target with the same rule as above before its
				// own timing.
				_specialFirstTargetUnit = _attackFirstTargetUnit;

				if(ChangeAttackTarget(_specialFirstTargetUnit))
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
						// 추적할 타겟
						if(_trackingTargetUnit != null)
						{
							if(IsTrackingTargetAttackPossible())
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

				// Same wind-up as the normal branch, but with the special cooldown, the special
				// invoking window and the special trigger list; the delegate is called with true.
				if(!_isInvoking && leftCoolTimeTicks <= _specialInvokingTimeTicks)
				{
					if(_attackFirstTargetUnit.curPositionX > _curPositionX)
						_curDirection = UnitDirection.right;
					else
						_curDirection = UnitDirection.left;
					
					// 공격 타이밍 갱신
					SetSpecialBulletTriggerTime(_specialFirstTargetUnit);

					// 종료 타이밍은 정상적인 틱 단위에서는 락이 걸리지 않지만, 패킷 지연 등으로 시간 차를 벌릴 수도 있기 때문에 필요하다.
					// 스페셜 어택 커멘드 송신
					if(_specialAttackDelegate != null)
					{
						_specialAttackDelegate(true);
					}

					// 공격 및 쿨타임 갱신 Flag Set
					_isInvoking = true;

					_multiTriggerTickList.Clear();

					for(int i = 0; i < _multiSpecialAttackTriggerTimeList.Count; ++i)
					{
						_multiTriggerTickList.Add((long)(_multiSpecialAttackTriggerTimeList[i] * 10000000));
					}
				}

				// Attack Cool Time Tick을 Ticking 처리
				for(int i = 0; i < _multiTriggerTickList.Count; ++i)
				{
					_multiTriggerTickList[i] -= deltaTimeTicks;
				}

				long tempTriggerTick = leftCoolTimeTicks;

				if(_multiTriggerTickList.Count > 0)
					tempTriggerTick = _multiTriggerTickList[0];

				// 총알 생성 Offset Time
				if(tempTriggerTick <= 0)
				{
					if(_multiTriggerTickList.Count > 0)
					{
						_multiTriggerTickList.RemoveAt(0);
					}

					// 공격 및 쿨타임 갱신 Flag Set
					if(_isInvoking)
					{
						// ResetSpecialCoolTime takes no carry-over, so any overshoot on a special
						// hit is not passed into the next cooldown.
						ResetSpecialCoolTime();
					}

					// Both stay set until the last hit, so the special is not started again before
					// its remaining hits land.
					_isInvoking = _multiTriggerTickList.Count > 0;
					// Clearing the special state before the last hit's attack returns the unit to normal
					// attacks even if the attack leaves early on a lost target.
					if(_multiTriggerTickList.Count <= 0)
						_isSpecialState = false;
					
					// 공격
					SpecialAttackAction(playTimeTicks, tempTriggerTick);

					// Leaving reach here switches to Move but keeps the strike counter as it is,
					// unlike the normal branch.
					if(_attackFirstTargetUnit != null) 
					{
						// 사거리 체크(사거리보다 멀어지면 스페셜 공격카운트 초기화, 다시 이동한다.)
						int targetRange = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);
						
						if(_attackMinReach > targetRange ||
						   targetRange > _attackMaxReach)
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
		/// 스페셜 공격
		/// </summary>
		private void SpecialAttackAction(long playTimeTicks, long offsetTimeTicks)
		{
			// The special target is taken from the main target at the start of each special hit
			// and cleared at the end, so it only lives for this call.
			_specialFirstTargetUnit = _attackFirstTargetUnit;
			
			if(ChangeAttackTarget(_specialFirstTargetUnit))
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
					// 추적할 타겟
					if(_trackingTargetUnit != null)
					{
						if(IsTrackingTargetAttackPossible())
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
			
			// Unlike PullTheAttackTrigger there is no targetCount cap. The list is the special
			// target plus every non-spell field unit that passes the range check within
			// _specialAttackRange around it.
			_targetList.Clear();
			_targetList.Add(_specialFirstTargetUnit);
			
			foreach(KeyValuePair<ulong, InGameSummonDataBase> data in _fieldUnitList)
			{
				InGameSummonDataBase summonData = (InGameSummonDataBase)data.Value;

				if(summonData.summonType == QUADABEX.UnitSummonType.Spell)
					continue;

				InGameObjDataBase targetData = data.Value as InGameObjDataBase;

				// 범위 안의 타겟팅이 가능한지
				if(IsRangeAttackableTargetCheck(this, _specialFirstTargetUnit, targetData, _specialAttackRange))
				{
					// 타겟에 추가
					_targetList.Add(targetData);
				}
			}
			
			for(int i = 0; i < _targetList.Count; ++i)
			{
				// Special hits carry no status effect packs and use the special damage trigger
				// time; each hit does base damage times _specialAttackDamage.
				InGameObjDataBase targetData = _targetList[i] as InGameObjDataBase;
				// 공격 데미지의 업데이트
				float tempDamage = GetAttackDamage(targetData.summonType) * _specialAttackDamage;
				
				if(GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : "+ _tableUnitData.no +" / SpAttackDmg : "+ tempDamage +" ==="));
				}
				
				// 시간으로 계산하기 때문에 시간으로 넘겼다.
				targetData.UpdateHp(playTimeTicks, offsetTimeTicks, tempDamage, _userNo, _objSeqNo, _specialDamageTriggerTimeTicks, null);
				
				// A target whose HP after the hit is zero or below leaves this unit's engagement.
				// If it was the main target, the main target is cleared so the check at the end
				// decides what comes next.
				if(targetData.afterHP <= 0f)
				{
					targetData.attackerList.Remove(this);
					
					if(_targetList[i] == _attackFirstTargetUnit)
					{
						_attackFirstTargetUnit = null;
					}
				}
			}

			_specialFirstTargetUnit = null;

			// 스페셜 공격 후 추적할 타겟
			if(ChangeAttackTarget(_attackFirstTargetUnit))
			{
				// This follow-up search does not look at targetDeadReSearchType, unlike the check
				// at the start of the call.
				_trackingTargetUnit = SearchingEnemy();
				
				if(_trackingTargetUnit != null)
				{
					if(IsTrackingTargetAttackPossible())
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
		#endregion // Basic Attack Function
		/// <summary>
		/// 최초로 공격 타이밍이 왔을 때 Refresh Point기준으로 처리해야 될 사항들
		/// </summary>
		protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			// A normal hit does these steps in order: re-check the target, collect splash targets
			// within _strikeRange, build status effect packs per target, apply damage, record
			// status effect cooldowns, then retarget.
			if(ChangeAttackTarget(_attackFirstTargetUnit))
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
					// 추적할 타겟
					if(_trackingTargetUnit != null)
					{
						if(IsTrackingTargetAttackPossible())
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
			
			// A targetCount of 0 means no cap. Otherwise the list stops growing once it reaches
			// targetCount, so 3 gives the main target and at most two more.
			if(_tableUnitData.targetCount == 0f ||
			   _tableUnitData.targetCount > _targetList.Count)
			{
				foreach(KeyValuePair<ulong, InGameSummonDataBase> data in _fieldUnitList)
				{
					InGameSummonDataBase summonData = (InGameSummonDataBase)data.Value;
					
					if(summonData.summonType == QUADABEX.UnitSummonType.Spell)
						continue;
					
					InGameObjDataBase targetData = data.Value as InGameObjDataBase;
					
					// 범위 안의 타겟팅이 가능한지
					if(IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, targetData, _strikeRange))
					{
						// 타겟에 추가
						_targetList.Add(targetData);
					}
					
					if(_tableUnitData.targetCount > 0 &&
					   _targetList.Count >= _tableUnitData.targetCount)
						break;
				}
			}
			
			// 나중에 상태이상 한꺼번에 처리
			List<int> statusEffectUpdateIndexList = new List<int>();
			
			for(int i = 0; i < _targetList.Count; ++i)
			{
				if(_targetList[i].summonType == QUADABEX.UnitSummonType.Spell)
					continue;
				
				InGameObjDataBase targetData = _targetList[i] as InGameObjDataBase;
				List<StatusEffectPack> statusEffectDamagePackList = new List<StatusEffectPack>();
				
				// 상태이상 있는지 체크
				if(_statusEffectDataList != null)
				{
					QUADABEX.UnitStatusEffectType statusEffectType = QUADABEX.UnitStatusEffectType.NONE;
					StatusEffectPack tempSEDamagePack = null;
					int statusEffectStat = 0;
					
					for(int k = 0; k < _statusEffectDataList.statusEffectStatList.Count; ++k)
					{
						statusEffectType = _statusEffectDataList.statusEffectTypeList[k];
						
						// Packs are built only for effect types that IsStatusEffectPossible
						// accepts for this target, so targets can get different packs. Each index
						// is recorded once across all targets, so each effect's cooldown is added
						// at most once per attack.
						bool isStatusEffect = IsStatusEffectPossible(targetData, statusEffectType);
						
						if(isStatusEffect)
						{
							// Strength grows by one per card level above 1: a table stat of 10 at
							// card level 3 gives 12.
							statusEffectStat = _statusEffectDataList.statusEffectStatList[k] + (_cardLevel - 1);
							// 상태이상 팩을 만든다.
							tempSEDamagePack = new StatusEffectPack(_userNo, statusEffectType, statusEffectStat, _curPositionX);
							statusEffectDamagePackList.Add(tempSEDamagePack);
							
							// StatusEffectCoolTime에 추가를 하기 위해 리스트 처리
							if(!statusEffectUpdateIndexList.Contains(k))
								statusEffectUpdateIndexList.Add(k);
						}
					}
				}
				
				// 공격 데미지의 업데이트
				float tempDamage = GetAttackDamage(targetData.summonType);
				
				if(GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : "+ _tableUnitData.no +" / AttackDmg : "+ tempDamage +" ==="));
				}
				
				// 시간으로 계산하기 때문에 시간으로 넘겼다.
				targetData.UpdateHp(playTimeTicks, offsetTimeTicks, tempDamage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusEffectDamagePackList);
				
				if(targetData.afterHP <= 0f)
				{
					targetData.attackerList.Remove(this);

					if(_targetList[i] == _attackFirstTargetUnit)
					{
						// Killing the main target also clears the special target.
						_attackFirstTargetUnit = null;
						_specialFirstTargetUnit = null;
					}
				}
			}
			
			// 상태이상 기록
			for(int i = 0; i < statusEffectUpdateIndexList.Count; ++i)
			{
				int index = statusEffectUpdateIndexList[i];
				QUADABEX.TableUnitStatusEffectData tableSEData = QUADABEX.TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[index]);
				
				// Effects with a positive reStartTime get a cooldown entry keyed by effect type.
				// It starts at this play time and lasts reStartTime seconds in ticks.
				if(tableSEData.reStartTime > 0)
				{
					long tempReStartTimeTicks = (long)(tableSEData.reStartTime * 10000000);
					_statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[index], new StatusEffectCoolTime(playTimeTicks, tempReStartTimeTicks));
				}
			}
			
			// 공격 후 대상을  추적할 타겟
			if(ChangeAttackTarget(_attackFirstTargetUnit))
			{
				// As in SpecialAttackAction, this follow-up search ignores targetDeadReSearchType.
				_trackingTargetUnit = SearchingEnemy();
				
				if(_trackingTargetUnit != null)
				{
					if(IsTrackingTargetAttackPossible())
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
		#region Command Function
		/// <summary>
		/// Called after the last hit of a normal cycle that ends in reach. Counting down to zero
		/// refills the counter and switches UpdateAttack to its special branch for the next cycle.
		/// </summary>
		private void CheckSpecialMotion()
		{
			// 스페셜 모션 체크
			_specialAttackPossibleCount--;
			
			if(_specialAttackPossibleCount <= 0)
			{
				ResetSpecialAttackPossibleCount();
				
				_isSpecialState = true;
			}
		}

		private void ResetSpecialAttackPossibleCount()
		{
			// Property value [0] is converted to an integer strike count.
			_specialAttackPossibleCount = System.Convert.ToInt32(_tableUnitData.propertyValueList[0]);
		}

		/// <summary>
		/// 상태이상을 받기 전에 상태이상 타입에 따른 어떠한 조치가 필요 했을 때 딜리게이트 함수를 호출해준다.
		/// </summary>
		protected override void SetStatusAfterUnitStateChangeAction(QUADABEX.UnitStatusEffectType statusEffectType, long offsetTimeTicks)
		{
			// Other effect types, and these two outside the special states, change nothing here.
			// Because the strike counter refills, the unit must go through all its normal cycles
			// again before the next special.
			switch(statusEffectType)
			{
			case QUADABEX.UnitStatusEffectType.Stun:
			case QUADABEX.UnitStatusEffectType.Knockback:
				if(_curState == UnitState.SpecialIdle ||
					_curState == UnitState.SpecialMove ||
					_curState == UnitState.SpecialAttack)
				{
					// SpecialFlag = False, RangeState or Walking State로 IsGuarded, SpecialCool Tick 초기화, Special을 찾았던 Target 타겟 정보 초기화
					_isInvoking = false;
					_isSpecialState = false;
					ResetSpecialCoolTime();
					ResetSpecialAttackPossibleCount();
					
					ChangeState(UnitState.Move);
				}
				break;
			}
		}
		#endregion // Command Function
	}
}
