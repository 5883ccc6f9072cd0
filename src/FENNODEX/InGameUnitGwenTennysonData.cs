/*
 * Drives a support unit that, besides its normal move-and-attack cycle, looks for the nearest
 * living ally on its own line at intervals and grants it a shield. UpdateState does the shared
 * per-tick bookkeeping, dispatches on the current state, and then calls CheckSpecialMotion.
 * CheckSpecialMotion counts down a search timer and sets _isSpecialState once an ally is within
 * range. UpdateMove and PullTheAttackTrigger check that flag and switch to SpecialAttack. There
 * the special cooldown runs down, the cast is started, and the shield is applied before the unit
 * goes back to attacking or moving. A stun or knockback during any special state cancels it and
 * restarts the search timer.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using QUADABEX;

namespace FENNODEX
{
	public class InGameUnitGwenTennysonData : InGameUnitData
	{
		/// <summary>
		/// Ticks left before the next ally search. It counts down only while no special is pending,
		/// starts from table property 0 in seconds, and is set to zero on summoning so the first
		/// search happens on the first tick after that.
		/// </summary>
		private long _specialMotionPossibleTimeTicks;

		/// <summary>
		/// Largest horizontal distance at which an ally can receive the shield: table property 1 in
		/// tiles times tileSize, so 2.5 tiles at tileSize 100 gives 250.
		/// </summary>
		private int _specialMotionRange;

		/// <summary>
		/// Shield amount given per cast, scaled from this unit's attack stat by table property 2;
		/// attack 200 with factor 0.5 gives 100.
		/// </summary>
		private float _addShieldHP;

		public InGameUnitGwenTennysonData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			_specialMotionRange = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[1]) * (float)tileSize);
			_addShieldHP = _tableUnitStatData.attack * Convert.ToSingle(_tableUnitData.propertyValueList[2]);
			// Starts the search countdown at the table delay; UpdateSummoning later overwrites it
			// with zero.
			ResetSpecialMotionPossibleTime();
		}

		/// <summary>
		/// Does nothing here; this unit's special effect is applied by SpecialAttackAction when the
		/// special cooldown expires in UpdateSpecialAttack.
		/// </summary>
		protected override void OnSpecialAttack()
		{
		}

		public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
		{
			// Death is checked before any other update, so a unit whose HP has reached zero does
			// no status, movement or attack work on this tick.
			if (_curState < UnitState.Dead && curHP <= 0f)
			{
				ChangeState(UnitState.Dead);
				return _curState;
			}
			UpdateDamagePack(deltaTimeTicks, playTimeTicks);
			FrameMove(deltaTimeTicks, playTimeTicks);
			UpdateStatusEffectCoolTimeList(playTimeTicks);
			UpdateStatusEffect(playTimeTicks);
			// With a speed rate of zero or less, neither the state handlers nor the ally-search
			// countdown run, so every timer they drive stays frozen.
			if (_speedRate > 0f)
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
				// Runs after the state handler, so a special flagged here is acted on in a later
				// UpdateMove or attack trigger, not in the same tick.
				CheckSpecialMotion(deltaTimeTicks);
			}
			return _curState;
		}

		protected override void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// Positive while the scheduled spawn time is still ahead; the unit stays pre-summoned
			// until play time reaches _spawnTimeTicks.
			long offsetTimeTicks = _spawnTimeTicks - playTimeTicks;
			if (offsetTimeTicks > 0)
			{
				return;
			}
			ChangeState(UnitState.Summoning);
		}

		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// Same wait, measured against _creationTimeTicks. Once it is reached, offsetTimeTicks
			// is zero or negative and holds the time overshot, which is fed into the attack
			// cooldown and the catch-up movement.
			long offsetTimeTicks = _creationTimeTicks - playTimeTicks;
			if (offsetTimeTicks > 0)
			{
				return;
			}
			_trackingTargetUnit = SearchingEnemy();
			_isInvoking = false;
			InitializeAttackCoolTime(offsetTimeTicks);
			ResetSpecialCoolTime();
			// Zero makes CheckSpecialMotion search for an ally on the first tick after summoning
			// instead of waiting out the table delay.
			_specialMotionPossibleTimeTicks = 0L;
			if (PJConfigHandler.instance.IsReporterOn())
			{
				string msg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", offsetTimeTicks.ToString());
				QUADABEX.Debug.LogSave(msg);
			}
			if (_trackingTargetUnit != null)
			{
				if (IsTrackingTargetAttackPossible())
				{
					_attackFirstTargetUnit = _trackingTargetUnit;
					_attackFirstTargetUnit.attackerList.Add(this);
					ChangeState(UnitState.Attack);
					if (PJConfigHandler.instance.IsReporterOn())
					{
						string msg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());
						QUADABEX.Debug.LogSave(msg);
					}
				}
				else
				{
					// offsetTimeTicks is zero or negative here, so dividing by a negative tick count yields a
					// positive catch-up distance for the time overshot past creation (10,000,000
					// ticks per second).
					UpdateObjPosition((int)(_speed * ((float)offsetTimeTicks / -10000000f)));
					ChangeState(UnitState.Move);
					if (PJConfigHandler.instance.IsReporterOn())
					{
						string msg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
						QUADABEX.Debug.LogSave(msg);
					}
				}
			}
			else
			{
				UpdateObjPosition((int)(_speed * ((float)offsetTimeTicks / -10000000f)));
				ChangeState(UnitState.Move);
				if (PJConfigHandler.instance.IsReporterOn())
				{
					string msg = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
					QUADABEX.Debug.LogSave(msg);
				}
			}
		}

		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			// Accumulates time spent moving so that a later attack can count it toward its
			// cooldown.
			_movingCheckTime += deltaTimeTicks;
			// A pending shield takes priority over finding or attacking an enemy.
			if (_isSpecialState && _specialFirstTargetUnit != null)
			{
				_isInvoking = false;
				ChangeState(UnitState.SpecialAttack);
				return;
			}
			if (_tableUnitData.attackSpeed > 0f)
			{
				if (_trackingTargetUnit != null)
				{
					// A target that can no longer be tracked is dropped so the next tick runs a
					// fresh search; the unit still moves on this tick.
					if (IsTrackingPossible())
					{
						if (IsTrackingTargetAttackPossible())
						{
							_attackFirstTargetUnit = _trackingTargetUnit;
							_attackFirstTargetUnit.attackerList.Add(this);
							_isInvoking = false;
							// If the unit has moved for at least the attack interval minus
							// _attackInvokingTimeTicks, it attacks without waiting. For example,
							// attackSpeed 1.5 s is 15,000,000 ticks, and with 3,000,000 invoking
							// ticks any move of 12,000,000 ticks or more qualifies. Otherwise the
							// moved time is passed, negated, to ResetAttackCoolTime.
							if (_movingCheckTime >= (long)(_tableUnitData.attackSpeed * 10000000f) - _attackInvokingTimeTicks)
							{
								InitializeAttackCoolTime(0L);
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
						if (_movingCheckTime >= (long)(_tableUnitData.attackSpeed * 10000000f) - _attackInvokingTimeTicks)
						{
							InitializeAttackCoolTime(0L);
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
			// Units with no move speed stop here and never reach the Consume checks.
			if (!(_tableUnitData.moveSpeed > 0f))
			{
				return;
			}
			// Distance per tick is speed times elapsed seconds, truncated to int; speed 300 over
			// 500,000 ticks (0.05 s) gives 15.
			UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f)));
			float limitPos = 0f;
			// Allies advance toward larger X and switch to Consume once past the line's limit
			// position; enemies advance toward smaller X and switch once below it. Each side first
			// checks IsConsumePossible with the opposing team's direction.
			if (_teamDirection == StorageBattle.instance.alliesTeamDirection)
			{
				if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(StorageBattle.instance.enemiesTeamDirection, _curLine))
				{
					limitPos = StageManager.instance.GetLineLimitPosition(_curLine, true);
					if (_curPositionX > limitPos)
					{
						ChangeState(UnitState.Consume);
					}
				}
			}
			else if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(StorageBattle.instance.alliesTeamDirection, _curLine))
			{
				limitPos = StageManager.instance.GetLineLimitPosition(_curLine, false);
				if (_curPositionX < limitPos)
				{
					ChangeState(UnitState.Consume);
				}
			}
		}

		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{
			// flag marks that the ally target is gone or dead (afterHP at or below zero, or state
			// Dead or later), so a replacement must be searched for.
			bool flag = false;
			if (_specialFirstTargetUnit == null)
			{
				flag = true;
			}
			else if (_specialFirstTargetUnit.afterHP <= 0f || _specialFirstTargetUnit.state >= UnitState.Dead)
			{
				flag = true;
			}
			if (flag)
			{
				_specialFirstTargetUnit = SearchingSpecialMotionTarget();
				// With no ally left in range, the special is dropped and the unit falls back to
				// attacking or moving. _specialMotionPossibleTimeTicks is still at or below zero,
				// so CheckSpecialMotion searches again on the next tick.
				if (_specialFirstTargetUnit == null)
				{
					_isSpecialState = false;
					_trackingTargetUnit = SearchingEnemy();
					if (_trackingTargetUnit != null)
					{
						if (IsTrackingTargetAttackPossible())
						{
							InitializeAttackCoolTime(0L);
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
					return;
				}
			}
			long offsetSpecialCoolTimeTicks = UpdateSpecialCoolTime(deltaTimeTicks);
			// The cast starts once the remaining cooldown falls to _specialInvokingTimeTicks or
			// less: the unit turns toward the ally and the delegate fires. _isInvoking keeps this
			// from repeating on every tick.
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
				if (_specialAttackDelegate != null)
				{
					_specialAttackDelegate(true);
				}
				_isInvoking = true;
			}
			// The shield is granted only when the cooldown reaches zero; until then the unit stays
			// in SpecialAttack.
			if (offsetSpecialCoolTimeTicks > 0)
			{
				return;
			}
			ResetSpecialCoolTime();
			_isInvoking = false;
			_isSpecialState = false;
			if (_specialFirstTargetUnit != null)
			{
				// The search delay restarts only after a cast, so the next shield comes at least
				// the table delay later.
				ResetSpecialMotionPossibleTime();
				SpecialAttackAction(playTimeTicks, offsetSpecialCoolTimeTicks);
			}
			// An enemy target kept from before the special is resumed at once with a fresh attack
			// cooldown; otherwise a new search decides between Attack and Move.
			if (_attackFirstTargetUnit != null)
			{
				InitializeAttackCoolTime(0L);
				ChangeState(UnitState.Attack);
				return;
			}
			_trackingTargetUnit = SearchingEnemy();
			if (_trackingTargetUnit != null)
			{
				if (IsTrackingTargetAttackPossible())
				{
					InitializeAttackCoolTime(0L);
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

		private void SpecialAttackAction(long playTimeTicks, long offsetTimeTicks)
		{
			// Logging happens only in single-play mode; the shield itself is applied in every
			// mode.
			if (StorageBattle.instance.playMode == FENNODEX.PlayMode.SINGLE)
			{
				QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " AddShield : ", _addShieldHP.ToString(), " ==="));
			}
			_specialFirstTargetUnit.AddShieldHP(_addShieldHP);
		}

		protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			// When ChangeAttackTarget returns true, a new target is searched for. Units whose
			// table says NotSearch give up and move instead.
			if (ChangeAttackTarget(_attackFirstTargetUnit))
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
			_targetList.Add(_attackFirstTargetUnit);
			// A targetCount of zero means no cap. Otherwise, other non-spell summons within
			// _strikeRange of the main target are added until the list holds targetCount entries,
			// the main target included.
			if (_tableUnitData.targetCount == 0f || _targetList.Count < _tableUnitData.targetCount)
			{
				System.Collections.IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (((InGameSummonDataBase)enumerator.Value).summonType == UnitSummonType.Spell)
					{
						continue;
					}
					InGameObjDataBase otherObj = enumerator.Value as InGameObjDataBase;
					if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, otherObj, _strikeRange))
					{
						_targetList.Add(otherObj);
					}
					if (!(_tableUnitData.targetCount <= 0f) && _targetList.Count >= _tableUnitData.targetCount)
					{
						break;
					}
				}
			}
			System.Collections.Generic.List<int> addedIndexList = new System.Collections.Generic.List<int>();
			for (int i = 0; i < _targetList.Count; i++)
			{
				if (_targetList[i].summonType == UnitSummonType.Spell)
				{
					continue;
				}
				InGameObjDataBase otherObj = _targetList[i] as InGameObjDataBase;
				System.Collections.Generic.List<StatusEffectPack> statusList = new System.Collections.Generic.List<StatusEffectPack>();
				if (_statusEffectDataList != null)
				{
					UnitStatusEffectType statusType = UnitStatusEffectType.NONE;
					StatusEffectPack eachSetting = null;
					int dataNo = 0;
					for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; j++)
					{
						statusType = _statusEffectDataList.statusEffectTypeList[j];
						if (IsStatusEffectPossible(otherObj, statusType))
						{
							// The effect data number is offset by card level; a base of 5000 at
							// card level 3 gives 5002.
							dataNo = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
							eachSetting = new StatusEffectPack(_userNo, statusType, dataNo, _curPositionX);
							statusList.Add(eachSetting);
							// Records each effect index applied to at least one target, so its
							// cooldown is registered once per strike rather than once per target.
							if (!addedIndexList.Contains(j))
							{
								addedIndexList.Add(j);
							}
						}
					}
				}
				float attackDamage = GetAttackDamage(otherObj.summonType);
				if (StorageBattle.instance.playMode == FENNODEX.PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / AttackDmg : ", attackDamage.ToString(), " ==="));
				}
				otherObj.UpdateHp(playTimeTicks, offsetTimeTicks, attackDamage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusList);
				// A target killed by this hit drops this unit from its attacker list, and a dead
				// main target is cleared before the retargeting below.
				if (otherObj.afterHP <= 0f)
				{
					otherObj.attackerList.Remove(this);
					if (_targetList[i] == _attackFirstTargetUnit)
					{
						_attackFirstTargetUnit = null;
					}
				}
			}
			for (int k = 0; k < addedIndexList.Count; k++)
			{
				int addedIndex = addedIndexList[k];
				// Only effects with a positive reStartTime get a cooldown entry, converted from
				// seconds to ticks and starting at playTimeTicks.
				if (TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[addedIndex]).reStartTime > 0f)
				{
					long coolTimeTicks = (long)(TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[addedIndex]).reStartTime * 10000000f);
					_statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[addedIndex], new StatusEffectCoolTime(playTimeTicks, coolTimeTicks));
				}
			}
			// A pending shield interrupts the attack cycle right after this strike lands.
			if (_isSpecialState && _specialFirstTargetUnit != null)
			{
				_isInvoking = false;
				ChangeState(UnitState.SpecialAttack);
				return;
			}
			// Retargets after the strike; if no reachable enemy remains, the unit goes back to
			// moving.
			if (ChangeAttackTarget(_attackFirstTargetUnit))
			{
				if ((_trackingTargetUnit = SearchingEnemy()) != null)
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

		private InGameObjDataBase SearchingSpecialMotionTarget()
		{
			// Picks the closest qualifying ally: a Unit-type summon that is not this unit, on the
			// same team and line, neither dead nor pre-summoning, and within _specialMotionRange
			// inclusive. Because the comparison is strict, a tie keeps the ally met first in the
			// sorted field list's key order. Returns null if none qualifies.
			int nearPosX = int.MaxValue;
			System.Collections.IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();
			InGameObjDataBase result = null;
			while (enumerator.MoveNext())
			{
				if ((enumerator.Value as InGameSummonDataBase).summonType != UnitSummonType.Unit)
				{
					continue;
				}
				InGameObjDataBase otherObj = enumerator.Value as InGameObjDataBase;
				if (!(otherObj == null) && otherObj != this && otherObj.teamDirection == _teamDirection && otherObj.curLine == _curLine && !(otherObj.state >= UnitState.Dead) && otherObj.state != UnitState.PreSummoning)
				{
					int distance = Mathf.Abs(otherObj.curPositionX - _curPositionX);
					if (!(_specialMotionRange < distance) && nearPosX > distance)
					{
						nearPosX = distance;
						result = otherObj;
					}
				}
			}
			return result;
		}

		private void CheckSpecialMotion(long deltaTimeTicks)
		{
			// The countdown pauses while a special is pending. Once it is at or below zero, it
			// keeps searching on every tick until an ally is found.
			if (!_isSpecialState)
			{
				_specialMotionPossibleTimeTicks -= deltaTimeTicks;
				if (_specialMotionPossibleTimeTicks <= 0)
				{
					_specialFirstTargetUnit = SearchingSpecialMotionTarget();
					if (_specialFirstTargetUnit != null)
					{
						_isSpecialState = true;
					}
				}
			}
		}

		private void ResetSpecialMotionPossibleTime()
		{
			// Table property 0 is read as seconds, so 8 gives 80,000,000 ticks.
			_specialMotionPossibleTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[0]) * 10000000f);
		}

		protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType, long offsetTimeTicks)
		{
			// Only stun and knockback interrupt a special state. They cancel the cast, restart
			// both the special cooldown and the ally-search delay, and return the unit to moving;
			// other effects leave the state untouched.
			switch (statusEffectType)
			{
			case UnitStatusEffectType.Stun:
			case UnitStatusEffectType.Knockback:
				if (_curState == UnitState.SpecialIdle || _curState == UnitState.SpecialMove || _curState == UnitState.SpecialAttack)
				{
					_isInvoking = false;
					_isSpecialState = false;
					ResetSpecialCoolTime();
					ResetSpecialMotionPossibleTime();
					ChangeState(UnitState.Move);
				}
				break;
			}
		}
	}
}
