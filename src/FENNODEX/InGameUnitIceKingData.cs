using UnityEngine;

using System;
using System.Collections.Generic;

using QUADABEX;

namespace FENNODEX
{
	/// <summary>
	/// Unit that spawns its minion card's units on arrival and targets the closest enemy,
	/// preferring units.
	/// </summary>
	public class InGameUnitIceKingData : InGameUnitData
	{
		private bool _isSummonAttack;

		public InGameUnitIceKingData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			_isSummonAttack = false;
		}

		protected override void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// The flag ensures the minion spawn is pushed only once even though PreSummoning runs
			// every tick until spawn time.
			if (_isSummonAttack == false)
			{
				TableCardData tableCardData = TableCard.GetData(_tableUnitData.minionNo);
				if (tableCardData != null)
				{
					List<SummonUnit> list = new List<SummonUnit>();
					for (int i = 0; i < tableCardData.unitLinkList.Count; i++)
					{
						// Each linked unit gets its own clone sequence number derived from this
						// unit's number.
						ulong cloneSeqNo = StorageBattle.instance.GetCloneSeqNo(objSeqNo, _userNo, tableCardData.unitLinkList[i], playTimeTicks);
						list.Add(new SummonUnit(cloneSeqNo, tableCardData.unitLinkList[i], _tableUnitStatData.minionLV, tableCardData.unitSummonType, tableCardData.summonCoolTime, tableCardData.returnManaList[i], tableCardData.unitLinkStatList[i]));
					}
					String empty = String.Empty;
					float offsetPosX = 0f;
					switch (tableCardData.unitSummonType)
					{
					case UnitSummonType.Spell:
						empty = tableCardData.startEffectSound;
						break;
					default:
						empty = tableCardData.startUnitSound;
						break;
					}
					// Minions share this unit's spawn time, lane, tile and position.
					MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, tableCardData.no, _spawnTimeTicks, list, _tableUnitStatData.minionLV, _curLine, _objSeqNo, empty, offsetPosX, _curTileNo, UnitSpawnType.Clone, _curPositionX);
				}
				// Set even when the minion card is missing, so the lookup is not retried every
				// tick.
				_isSummonAttack = true;
			}
			long num = _spawnTimeTicks - playTimeTicks;
			if (num <= 0)
			{
				ChangeState(UnitState.Summoning);
			}
		}

		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			_movingCheckTime += deltaTimeTicks;
			// Every Move tick searches afresh instead of keeping a tracked target.
			if (_tableUnitData.attackSpeed > 0f && (_trackingTargetUnit = SearchingEnemy()) != null && IsTrackingTargetAttackPossible())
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
			}
			else if (_tableUnitData.moveSpeed > 0f)
			{
				UpdateObjPosition((int)(_speed * ((float)deltaTimeTicks / 10000000f)));
				float num = 0f;
				if (_teamDirection == StorageBattle.instance.alliesTeamDirection)
				{
					if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(StorageBattle.instance.enemiesTeamDirection, _curLine))
					{
						num = StageManager.instance.GetLineLimitPosition(_curLine, true);
						if (_curPositionX > num)
						{
							ChangeState(UnitState.Consume);
						}
					}
				}
				else if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(StorageBattle.instance.alliesTeamDirection, _curLine))
				{
					num = StageManager.instance.GetLineLimitPosition(_curLine, false);
					if (_curPositionX < num)
					{
						ChangeState(UnitState.Consume);
					}
				}
			}
		}

		protected override InGameObjDataBase SearchingEnemy()
		{
			_targetList.Clear();
			// A unit with no attack reach never targets anything.
			if (_attackMaxReach <= 0f)
			{
				return null;
			}
			int num = int.MaxValue;
			System.Collections.IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();
			InGameObjDataBase inGameObjDataBase = null;
			while (enumerator.MoveNext())
			{
				if (((InGameSummonDataBase)enumerator.Value).summonType == UnitSummonType.Spell)
				{
					continue;
				}
				InGameObjDataBase inGameObjDataBase2 = enumerator.Value as InGameObjDataBase;
				if (!IsAttackableMainTargetCheck(this, inGameObjDataBase2))
				{
					continue;
				}
				int num3 = Mathf.Abs(inGameObjDataBase2.curPositionX - _curPositionX);
				// A unit candidate can always replace a non-unit, but a non-unit never replaces a
				// unit; within that rule the nearest within tracking reach wins.
				if (!(_trackingReach < num3) && (inGameObjDataBase == null || inGameObjDataBase2.summonType == UnitSummonType.Unit || inGameObjDataBase.summonType != UnitSummonType.Unit))
				{
					bool flag = false;
					if (num > num3 || (inGameObjDataBase != null && inGameObjDataBase2.summonType == UnitSummonType.Unit && inGameObjDataBase.summonType != UnitSummonType.Unit))
					{
						flag = true;
					}
					if (flag)
					{
						num = num3;
						inGameObjDataBase = inGameObjDataBase2;
					}
				}
			}
			return inGameObjDataBase;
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
			if (_tableUnitData.targetCount == 0f || (float)_targetList.Count < _tableUnitData.targetCount)
			{
				System.Collections.IDictionaryEnumerator enumerator = _fieldUnitList.GetEnumerator();
				while (enumerator.MoveNext())
				{
					if (((InGameSummonDataBase)enumerator.Value).summonType != UnitSummonType.Spell)
					{
						InGameObjDataBase inGameObjDataBase = enumerator.Value as InGameObjDataBase;
						if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, inGameObjDataBase, _strikeRange))
						{
							_targetList.Add(inGameObjDataBase);
						}
						if (!(_tableUnitData.targetCount <= 0f) && (float)_targetList.Count >= _tableUnitData.targetCount)
						{
							break;
						}
					}
				}
			}
			List<int> list = new List<int>();
			for (int i = 0; i < _targetList.Count; i++)
			{
				if (_targetList[i].summonType == UnitSummonType.Spell)
				{
					continue;
				}
				InGameObjDataBase inGameObjDataBase2 = _targetList[i] as InGameObjDataBase;
				List<StatusEffectPack> list2 = new List<StatusEffectPack>();
				if (_statusEffectDataList != null)
				{
					UnitStatusEffectType unitStatusEffectType = UnitStatusEffectType.NONE;
					StatusEffectPack item = null;
					int num = 0;
					for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; j++)
					{
						unitStatusEffectType = _statusEffectDataList.statusEffectTypeList[j];
						if (IsStatusEffectPossible(inGameObjDataBase2, unitStatusEffectType))
						{
							num = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
							item = new StatusEffectPack(_userNo, unitStatusEffectType, num, _curPositionX);
							list2.Add(item);
							if (!list.Contains(j))
							{
								list.Add(j);
							}
						}
					}
				}
				float attackDamage = GetAttackDamage(inGameObjDataBase2.summonType);
				if (StorageBattle.instance.playMode == FENNODEX.PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString(), " / AttackDmg : ", attackDamage.ToString(), " ==="));
				}
				inGameObjDataBase2.UpdateHp(playTimeTicks, offsetTimeTicks, attackDamage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, list2);
				// The attacker is removed from every hit target even if it survived, since the
				// main target is re-chosen below.
				inGameObjDataBase2.attackerList.Remove(this);
			}
			for (int k = 0; k < list.Count; k++)
			{
				int num2 = list[k];
				if (TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[num2]).reStartTime > 0f)
				{
					long num3 = (long)(TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[num2]).reStartTime * 10000000f);
					_statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[num2], new StatusEffectCoolTime(playTimeTicks, num3));
				}
			}
			// After each hit the target is re-selected, so attacks always follow the currently
			// nearest eligible enemy.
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
