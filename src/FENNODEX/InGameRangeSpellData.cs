/*
 * Models a spell summon that waits out its spawn and creation times, strikes every eligible enemy
 * in range one or more times, and then removes itself. The game loop calls UpdateState each tick,
 * and the spell moves from PreSummoning to Summoning to Attack through ChangeState. ChangeState
 * runs the On* handlers registered in the constructor, and those pass the change on to the view
 * delegates. In Attack, per-hit trigger times from the spell controller table count down, and each
 * expiry runs PullTheAttackTrigger. That method filters the shared field unit dictionary through
 * IsAttackableTargetCheck and applies damage plus status effects. After the last trigger the spell
 * enters Remove.
 */
namespace FENNODEX
{
	using QUADABEX;
	using Protocol;
	using System;
	using System.Collections.Generic;

	public class InGameRangeSpellData : InGameSummonDataBase
	{
		/// <summary>
		/// Countdown in ticks for a single strike, reduced by UpdateAttackCoolTime; it only decides
		/// when to fire while no multi-hit trigger times are loaded.
		/// </summary>
		protected long _attackTriggerTimeTicks;
		/// <summary>
		/// Set on the first Attack update so the trigger tick list is built only once;
		/// UpdateSummoning clears it just before switching to Attack.
		/// </summary>
		protected bool _isInvoking = false;

		public long attackTriggerTimeTicks
		{
			get { return _attackTriggerTimeTicks; }
			set { _attackTriggerTimeTicks = value; }
		}

		public InGameRangeSpellData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// Multi-hit trigger times come from the spell controller table, keyed by the unit
			// table number; when there is no entry, this constructor does not assign the field.
			SpellControllerData controllerData = GSingleton<StorageUnit>.instance.GetSpellControllerData(_tableUnitData.no);
			if (controllerData != null)
			{
				_multiAttackTriggerTimeList = controllerData.attackMultiTriggerTimeList;
			}

			// These registrations run after the base constructor has already called ChangeState,
			// so the PreSummoning change made there (and Summoning, for clone-type spawns) runs no
			// handler from this list.
			_stateFunctionList.Add(UnitState.PreSummoning, OnPreSummoning);
			_stateFunctionList.Add(UnitState.Summoning, OnSummoning);
			_stateFunctionList.Add(UnitState.Attack, OnAttack);
			_stateFunctionList.Add(UnitState.Remove, OnRemove);

			// Half of (table strike range + 1) tiles, in position units: strikeRange 2 and
			// tileSize 100 give 3 * 0.5 * 100 = 150, the half-width of the hit window around the
			// spell's X.
			_strikeRange = (int)((_tableUnitData.strikeRange + 1f) * 0.5f * tileSize);

			_multiTriggerTickList = new List<long>();
			_isInvoking = false;

			// A spell linked to a unit still on the field takes that unit's statusDamage;
			// GetAttackDamage then uses it in place of table attack unless it is -1.
			if ((data.linkUnitSeqNo > 0) && _fieldUnitList.ContainsKey(data.linkUnitSeqNo))
			{
				_statusDamage = _fieldUnitList[data.linkUnitSeqNo].statusDamage;
			}
		}

		/// <summary>
		/// The On* handlers run from ChangeState after the new state is stored; each one only calls
		/// its view delegate if one has been assigned.
		/// </summary>
		protected virtual void OnPreSummoning()
		{
			if (_preSummoningDelegate != null)
				_preSummoningDelegate();
		}

		protected virtual void OnSummoning()
		{
			if (_summoningDelegate != null)
				_summoningDelegate();
		}

		protected virtual void OnAttack()
		{
			if (_attackDelegate != null)
				_attackDelegate();
		}

		protected virtual void OnRemove()
		{
			if (_removeDelegate != null)
				_removeDelegate();
		}

		/// <summary>
		/// Spells choose their targets in PullTheAttackTrigger instead, so no single enemy is
		/// searched for here.
		/// </summary>
		protected override InGameObjDataBase SearchingEnemy()
		{
			return null;
		}

		/// <summary>
		/// Rejects targets on the same team, targets at Remove or later in enum order, targets
		/// still in PreSummoning, and targets with no HP left, then checks flying type and summon
		/// type before position.
		/// </summary>
		protected bool IsAttackableTargetCheck(InGameRangeSpellData attacker, InGameObjDataBase target, float strikeRange)
		{
			if (attacker == null || target == null)
				return false;

			if (attacker.teamDirection == target.teamDirection)
				return false;

			if (target.state >= UnitState.Remove || target.state == UnitState.PreSummoning)
			{
				return false;
			}
			if (target.afterHP <= 0f)
			{
				return false;
			}

			// 공격할 수 있는 비행 타입인지 비교
			if (attacker.tableUnitData.attackPossibleFlyingType != QUADABEX.FlyingType.NONE)
			{
				if (_tableUnitData.attackPossibleFlyingType != target.tableUnitData.flyingType)
				{
					return false;
				}
			}

			// 공격할 수 있는 소환물 타입인지 비교
			bool possibleAttack = false;
			// NONE entries are skipped and All accepts any target summon type; one matching entry
			// is enough to allow the attack.
			for (int i = 0; i < _tableUnitData.attackPossibleSummonTypeList.Count; ++i)
			{
				if (attacker.tableUnitData.attackPossibleSummonTypeList[i] == QUADABEX.UnitSummonType.NONE)
				{
					continue;
				}

				if (attacker.tableUnitData.attackPossibleSummonTypeList[i] == QUADABEX.UnitSummonType.All
					|| attacker.tableUnitData.attackPossibleSummonTypeList[i] == target.summonType)
				{
					possibleAttack = true;
				}
			}
			if (!possibleAttack)
			{
				return false;
			}

			// 공격 라인과 사거리 체크
			float targetX = target.curPositionX;
			float minX = attacker.curPositionX - _strikeRange;
			float maxX = attacker.curPositionX + _strikeRange;
			// The X window is inclusive: with the spell at 1000 and range 150, targets from 850 to
			// 1150 pass.
			if (minX <= targetX && targetX <= maxX)
			{
				if (target.summonType == UnitSummonType.Building)
				{
					int temp = (int)attacker.curLine - (int)target.curLine;
					if ((-1 < temp) && (temp < 2))
					{
						return true;
					}
				}
				else if (attacker.curLine == target.curLine)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// _targetList is rebuilt from every non-spell field unit on each call, so a target that is
		/// still eligible is hit again by the next trigger.
		/// </summary>
		protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			var iter = _fieldUnitList.GetEnumerator();
			_targetList.Clear();
			// 대상을 찾는다.
			while (iter.MoveNext())
			{
				var target = iter.Current.Value as InGameSummonDataBase;
				if (target.summonType == UnitSummonType.Spell)
				{
					continue;
				}

				var temp = iter.Current.Value as InGameObjDataBase;
				if (IsAttackableTargetCheck(this, temp, _strikeRange))
				{
					_targetList.Add(temp);
				}
			}

			UnitStatusEffectType statusEffectType = UnitStatusEffectType.NONE;
			StatusEffectPack statusEffect = null;
			int effectStat = 0;
			for (int i = 0; i < _targetList.Count; ++i)
			{
				if (_targetList[i].summonType == UnitSummonType.Spell)
				{
					continue;
				}

				var targetData = _targetList[i] as InGameObjDataBase;

				// 대상에게 적용할 상태이상 정보를 만든다.
				List<StatusEffectPack> attachEffect = new List<StatusEffectPack>();
				if (_statusEffectDataList != null)
				{
					// Effect types and stats are parallel lists read by the same index; each
					// allowed effect gets its stat plus card level minus one, so stat 5 at level 3
					// gives 7.
					for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; ++j)
					{
						statusEffectType = _statusEffectDataList.statusEffectTypeList[j];

						bool isPossibleEffect = IsStatusEffectPossible(targetData, statusEffectType);
						if (isPossibleEffect)
						{
							effectStat = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
							statusEffect = new StatusEffectPack(_userNo, statusEffectType, effectStat, _curPositionX);
							attachEffect.Add(statusEffect);
						}
					}
				}

				// Damage for one trigger, already divided by the multi-hit count in
				// GetAttackDamage.
				float damage = GetAttackDamage(targetData.summonType);
				if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / AttackDmg : " + damage + " ===");
				}
				// offsetTimeTicks is the zero or negative overshoot past the trigger moment,
				// passed along with the damage and the effect list.
				targetData.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, _objSeqNo, 0, attachEffect);
			}
		}

		public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
		{
			switch (_curState)
			{
				case UnitState.PreSummoning: UpdatePreSummoning(deltaTimeTicks, playTimeTicks); break;
				case UnitState.Summoning: UpdateSummoning(deltaTimeTicks, playTimeTicks); break;
				case UnitState.Attack: UpdateAttack(deltaTimeTicks, playTimeTicks); break;
			}

			return _curState;
		}

		protected override void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// Stays in PreSummoning until play time reaches the spawn time.
			long remainingTime = _spawnTimeTicks - playTimeTicks;
			if (remainingTime > 0)
				return;

			ChangeState(UnitState.Summoning);
		}

		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// Stays in Summoning until play time reaches the creation time.
			long remainingTime = _creationTimeTicks - playTimeTicks;
			if (remainingTime > 0)
				return;

			_isInvoking = false;
			// remainingTime is zero or negative here, so the strike countdown grows by the
			// overshoot: 1000 ticks with remaining -200 becomes 1200.
			UpdateAttackCoolTime(remainingTime);
			ChangeState(UnitState.Attack);
		}

		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks) { }

		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			if (!_isInvoking)
			{
				_multiTriggerTickList.Clear();
				// Trigger times are seconds counted from entering Attack; 0.5 becomes 5,000,000
				// ticks.
				for (int i = 0; i < _multiAttackTriggerTimeList.Count; ++i)
				{
					_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * TimeSpan.TicksPerSecond));
				}

				_isInvoking = true;
			}

			// Every pending trigger counts down together, but only the front entry is checked, so
			// list order sets the firing order.
			for (int i = 0; i < _multiTriggerTickList.Count; ++i)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}

			// The single countdown runs every frame, but a non-empty trigger list replaces its
			// result with the front entry.
			long remainingTicks = UpdateAttackCoolTime(deltaTimeTicks);
			if (_multiTriggerTickList.Count > 0)
			{
				remainingTicks = _multiTriggerTickList[0];
			}

			// At most one trigger fires per update. With times [0.2, 0.5] the first fires after
			// 0.2 s and the second after 0.5 s, and then the spell moves to Remove. With no
			// trigger times, the single countdown fires once and also leads to Remove.
			if (remainingTicks <= 0)
			{
				if (_multiTriggerTickList.Count > 0)
				{
					_multiTriggerTickList.RemoveAt(0);
				}
				PullTheAttackTrigger(playTimeTicks, remainingTicks);

				if (_multiTriggerTickList.Count <= 0)
				{
					ChangeState(UnitState.Remove);
				}
			}
		}

		protected override void UpdateSpecialIdle(long deltaTimeTicks, long playTimeTicks) { }

		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks) { }

		protected override void UpdateSpecialMove(long deltaTimeTicks, long playTimeTicks) { }

		protected override long UpdateAttackCoolTime(long deltaTimeTicks)
		{
			// Stores and returns the reduced countdown; a negative value means the strike is
			// overdue by that many ticks.
			long remainingTimeTicks = _attackTriggerTimeTicks - deltaTimeTicks;
			_attackTriggerTimeTicks = remainingTimeTicks;
			return remainingTimeTicks;
		}

	}
}
