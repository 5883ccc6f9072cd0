/*
 * Drives a unit that, on its first pre-summoning tick, requests a clone spawn of the card named by
 * its minionNo at its own line, tile and position, then runs a move-and-attack cycle. Its enemy
 * search prefers Unit-type targets over other summon types within tracking reach, and UpdateMove
 * reruns that search on every tick while attack speed is positive. After each strike it removes
 * itself from every hit target's attacker list and searches again, falling back to Move when no
 * enemy can be attacked.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using QUADABEX;

namespace FENNODEX
{
	public class InGameUnitIceKingData : InGameUnitData
	{
		/// <summary>
		/// Set once the clone spawn request has been made, so the request is issued at most once
		/// even though UpdatePreSummoning runs on every tick until the spawn time.
		/// </summary>
		private bool _isSummonAttack;

		public InGameUnitIceKingData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			_isSummonAttack = false;
		}

		protected override void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// The flag is set even when the card lookup returns null, so a missing card is not
			// retried.
			if (_isSummonAttack == false)
			{
				TableCardData tableCardData = TableCard.GetData(_tableUnitData.minionNo);
				if (tableCardData != null)
				{
					List<SummonUnit> summonUnitList = new List<SummonUnit>();
					for (int i = 0; i < tableCardData.unitLinkList.Count; i++)
					{
						// Each linked unit gets its own clone sequence number from StorageBattle.
						// returnManaList and unitLinkStatList are read at the same index as
						// unitLinkList.
						ulong cloneSeqNo = StorageBattle.instance.GetCloneSeqNo(objSeqNo, _userNo, tableCardData.unitLinkList[i], playTimeTicks);
						summonUnitList.Add(new SummonUnit(cloneSeqNo, tableCardData.unitLinkList[i], _tableUnitStatData.minionLV, tableCardData.unitSummonType, tableCardData.summonCoolTime, tableCardData.returnManaList[i], tableCardData.unitLinkStatList[i]));
					}
					String startSound = String.Empty;
					float offsetPosX = 0f;
					// Spells use the card's effect sound; every other summon type uses its unit
					// sound.
					switch (tableCardData.unitSummonType)
					{
					case UnitSummonType.Spell:
						startSound = tableCardData.startEffectSound;
						break;
					default:
						startSound = tableCardData.startUnitSound;
						break;
					}
					// The clone is scheduled at this unit's own spawn time as UnitSpawnType.Clone,
					// placed at the current line, tile and X position; offsetPosX stays zero.
					MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, tableCardData.no, _spawnTimeTicks, summonUnitList, _tableUnitStatData.minionLV, _curLine, _objSeqNo, startSound, offsetPosX, _curTileNo, UnitSpawnType.Clone, _curPositionX);
				}
				_isSummonAttack = true;
			}
			// After the request, the unit waits in PreSummoning until play time reaches
			// _spawnTimeTicks.
			long offsetTimeTicks = _spawnTimeTicks - playTimeTicks;
			if (offsetTimeTicks <= 0)
			{
				ChangeState(UnitState.Summoning);
			}
		}

		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			_movingCheckTime += deltaTimeTicks;
			// A fresh SearchingEnemy runs on each tick while attack speed is positive. Its result
			// is kept in _trackingTargetUnit even when that enemy cannot be attacked yet.
			if (_tableUnitData.attackSpeed > 0f && (_trackingTargetUnit = SearchingEnemy()) != null && IsTrackingTargetAttackPossible())
			{
				_attackFirstTargetUnit = _trackingTargetUnit;
				_attackFirstTargetUnit.attackerList.Add(this);
				_isInvoking = false;
				// Time already spent moving counts toward the first attack. At least attackSpeed
				// seconds in ticks minus _attackInvokingTimeTicks means an immediate attack;
				// otherwise the negated moving time goes to ResetAttackCoolTime.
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
			}
			else if (_tableUnitData.moveSpeed > 0f)
			{
				// Moves by speed times elapsed seconds, then applies the per-side Consume check
				// against the line's limit position.
				UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000f)));
				float limitPos = 0f;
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
		}

		protected override InGameObjDataBase SearchingEnemy()
		{
			// _targetList is emptied on every search, including the early null return when
			// _attackMaxReach is zero or less.
			_targetList.Clear();
			if (_attackMaxReach <= 0f)
			{
				return null;
			}
			int nearPosX = int.MaxValue;
			System.Collections.IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();
			InGameObjDataBase targetUnit = null;
			while (enumerator.MoveNext())
			{
				if (((InGameSummonDataBase)enumerator.Value).summonType == UnitSummonType.Spell)
				{
					continue;
				}
				InGameObjDataBase otherObj = enumerator.Value as InGameObjDataBase;
				if (!IsAttackableMainTargetCheck(this, otherObj))
				{
					continue;
				}
				int distance = Mathf.Abs(otherObj.curPositionX - _curPositionX);
				// Candidates must be within _trackingReach, inclusive. A Unit-type candidate
				// replaces a non-Unit choice regardless of distance, a non-Unit candidate is
				// ignored once a Unit is chosen, and otherwise the closer one wins. For example, a
				// non-Unit at 100, then a Unit at 300, a non-Unit at 50 and a Unit at 200 end with
				// the Unit at 200.
				if (!(_trackingReach < distance) && (targetUnit == null || otherObj.summonType == UnitSummonType.Unit || targetUnit.summonType != UnitSummonType.Unit))
				{
					bool flag = false;
					if (nearPosX > distance || (targetUnit != null && otherObj.summonType == UnitSummonType.Unit && targetUnit.summonType != UnitSummonType.Unit))
					{
						flag = true;
					}
					if (flag)
					{
						nearPosX = distance;
						targetUnit = otherObj;
					}
				}
			}
			return targetUnit;
		}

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
			// The main target goes first, then other non-spell summons within _strikeRange of it
			// until targetCount entries are reached; a targetCount of zero means no cap.
			if (_tableUnitData.targetCount == 0f || _targetList.Count < _tableUnitData.targetCount)
			{
				System.Collections.IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (((InGameSummonDataBase)enumerator.Value).summonType != UnitSummonType.Spell)
					{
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
			}
			List<int> addedIndexList = new List<int>();
			for (int i = 0; i < _targetList.Count; i++)
			{
				if (_targetList[i].summonType == UnitSummonType.Spell)
				{
					continue;
				}
				InGameObjDataBase otherObj = _targetList[i] as InGameObjDataBase;
				List<StatusEffectPack> statusList = new List<StatusEffectPack>();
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
							// The effect data number is offset by card level, so level 1 uses the
							// base entry itself.
							dataNo = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
							eachSetting = new StatusEffectPack(_userNo, statusType, dataNo, _curPositionX);
							statusList.Add(eachSetting);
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
				// This unit leaves every hit target's attacker list whether or not the target
				// died; the target chosen below is added back.
				otherObj.attackerList.Remove(this);
			}
			for (int k = 0; k < addedIndexList.Count; k++)
			{
				int addedIndex = addedIndexList[k];
				// Each effect index applied in this strike gets one cooldown entry if its
				// reStartTime is positive, converted from seconds to ticks.
				if (TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[addedIndex]).reStartTime > 0f)
				{
					long coolTimeTicks = (long)(TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[addedIndex]).reStartTime * 10000000f);
					_statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[addedIndex], new StatusEffectCoolTime(playTimeTicks, coolTimeTicks));
				}
			}
			// After every strike the preferred enemy is searched for again, so the unit may switch
			// targets between hits; if none can be attacked, it returns to Move.
			if ((_trackingTargetUnit = SearchingEnemy()) == null)
			{
				_attackFirstTargetUnit = null;
				ChangeState(UnitState.Move);
			}
			else if (IsTrackingTargetAttackPossible())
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
	}
}
