/*
 * A spell that slides horizontally from its spawn position across a table range over a table
 * duration, following a curve selected by movingType. Each time its cooldown expires, it damages
 * units within strike range. It hits each unit at most once, applying status effects that scale
 * with card level. Summoning records the start and end of the path and enters Attack. Attack moves
 * and hits on each cooldown expiry, and switches to Dead once the end time passes; Dead then calls
 * the die delegate and asks for removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX {
	public class InGameMovingSpellData : InGameRangeSpellData {
		private MovingValueType _movingType;

		/// <summary>
		/// Sequence numbers of units already hit; this class never clears it, so each unit is
		/// damaged at most once per spell.
		/// </summary>
		List<ulong> _attackedTargetList;

		int _movingStartPosX;
		int _movingEndPosX;

		long _movingStartTimeTicks;
		long _movingEndTimeTicks;

		long _durationTimeTicks;

		int _movingRange;

		long _attackCoolTimeTicks;

		public InGameMovingSpellData (SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX, MovingValueType movingType) : base (fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX) {
			_attackedTargetList = new List<ulong>();

			_stateFunctionList.Add(UnitState.Dead, OnDead);
			
            // The first hit waits one full trigger interval.
            _attackCoolTimeTicks = _attackTriggerTimeTicks;
			_durationTimeTicks = (long)(System.Convert.ToSingle(_tableUnitData.propertyValueList[0]) * TimeSpan.TicksPerSecond);
			// Path length is table property 1 in tiles times the tile size; for example, 3 × 100 =
			// 300.
			_movingRange = (int)(System.Convert.ToSingle(_tableUnitData.propertyValueList[1]) * _stageTileSize);
			_movingType = movingType;
			
			// MoveToRight moves right; every other spawn type moves left.
			if (data.spawnType == UnitSpawnType.MoveToRight) {
				_curDirection = UnitDirection.right;
			} else {
				_curDirection = UnitDirection.left;
			}

			// Half the table strike range in tiles, times the tile size; for example, 2 tiles at
			// 100 gives 100.
			_strikeRange = (int)((tableUnitData.strikeRange * 0.5f) * tileSize);
		}

		protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks) {
			IDictionaryEnumerator itr = _fieldUnitList.GetEnumerator();

			// Spells and units already hit are skipped; each new target in range is recorded so it
			// is not hit again.
			_targetList.Clear();
			while (itr.MoveNext()) {
				InGameSummonDataBase summonData = (InGameSummonDataBase)itr.Value;
				if (summonData.summonType == UnitSummonType.Spell) {
					continue;
				}

				if (_attackedTargetList.Contains(summonData.objSeqNo)) {
					continue;
				}

				InGameObjDataBase enemyObj = itr.Value as InGameObjDataBase;

				if (IsAttackableTargetCheck(this, enemyObj, _strikeRange)) {
					_targetList.Add(enemyObj);
					_attackedTargetList.Add(enemyObj.objSeqNo);
				}
			}

			for (int i = 0; i < _targetList.Count; i++) {
				if (_targetList[i].summonType == UnitSummonType.Spell) {
					continue;
				}
				InGameObjDataBase enemyObj = _targetList[i] as InGameObjDataBase;

				List<StatusEffectPack> statusEffectDataList = new List<StatusEffectPack>();
				if (_statusEffectDataList != null) {
					UnitStatusEffectType statusEffectType = UnitStatusEffectType.NONE;
					StatusEffectPack statusEffectPack = null;
					int value = 0;
					for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; j++) {
						statusEffectType = _statusEffectDataList.statusEffectTypeList[j];

						bool isStatusEffectPossible = IsStatusEffectPossible(enemyObj, statusEffectType);
						if (isStatusEffectPossible == false) {
							continue;
						}

						// Effect value = table stat + (card level − 1); for example, stat 5 at
						// level 3 gives 7. Effects the target cannot receive are skipped.
						value = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);
						statusEffectPack = new StatusEffectPack(_userNo, statusEffectType, value, _curPositionX);
						statusEffectDataList.Add(statusEffectPack);
					}
				}

				float dmg = GetAttackDamage(enemyObj.summonType);

				if (StorageBattle.instance.playMode == PlayMode.SINGLE) {
					Debug.LogWarning("=== Attacker : " + _tableUnitData.no + " / AttackDmg : " + dmg + " ===");
				}
				enemyObj.UpdateHp(playTimeTicks, offsetTimeTicks, dmg, _userNo, _objSeqNo, 0, statusEffectDataList);
			}
		}

		protected override void UpdateSummoning (long deltaTimeTicks, long playTimeTicks) {
			var offSetTimeTicks = _creationTimeTicks - playTimeTicks;
			if (offSetTimeTicks > 0) {
				return;
			}

			// The path runs from the current X to ±_movingRange, depending on direction.
			_movingStartPosX = _curPositionX;

			switch (_curDirection) {
			case UnitDirection.right:
				_movingEndPosX = _curPositionX + _movingRange;
				break;
			case UnitDirection.left:
				_movingEndPosX = _curPositionX - _movingRange;
				break;
			}

			_movingStartTimeTicks = playTimeTicks;
			_movingEndTimeTicks = playTimeTicks + _durationTimeTicks;

            _isInvoking = false;
			// The cooldown is set with the overshoot from the creation time.
			ResetAttackCoolTime(offSetTimeTicks);
			ChangeState(UnitState.Attack);
		}

		/// <summary>
		/// Slow start, fast finish: 1 − √(1 − t²); t = 0.5 gives about 0.134, and t = 1 gives 1.
		/// </summary>
		float GetMovingIncreaseValue(float t) {
			return -1 * (UnityEngine.Mathf.Sqrt(1 - t * t) - 1);
		}

		/// <summary>
		/// Fast start, slow finish: √(1 − (t − 1)²); t = 0.5 gives about 0.866, and t = 0 gives 0.
		/// </summary>
		float GetMovingDecreaseValue(float t) {
			float a = 1;
			float b = 1;
			float c = t - 1;
			t = c;
			return a * UnityEngine.Mathf.Sqrt(b - c * t);
		}

		protected override void UpdateAttack (long deltaTimeTicks, long playTimeTicks) {
			var offsetTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);
			if (offsetTimeTicks <= 0) {
				// t runs from 0 to 1 over the duration and is held within that range past the end,
				// so Sqrt never receives a negative value.
				float t = UnityEngine.Mathf.Clamp01((float)(playTimeTicks - _movingStartTimeTicks) / (_movingEndTimeTicks - _movingStartTimeTicks));
				// For any other moving type, d stays 0 and the spell stays at its start position.
				float d = 0;
				switch (_movingType) {
				case MovingValueType.Increase:
					d = GetMovingIncreaseValue(t);
					break;
				case MovingValueType.Decrease:
					d = GetMovingDecreaseValue(t);
					break;
				}

				// For example, start 1000, end 1300 and d = 0.866 give X = 1259; the position
				// updates only on frames where the cooldown expires.
				_curPositionX = (int)UnityEngine.Mathf.Lerp(_movingStartPosX, _movingEndPosX, d);
				PullTheAttackTrigger(playTimeTicks, offsetTimeTicks);
				// The position is updated before the hit check, so targets are measured from the
				// new X.
				ResetAttackCoolTime(offsetTimeTicks);
			}

			// Death depends only on time, so a frame with no expiry ends the spell at its last
			// updated position.
			if (_movingEndTimeTicks <= playTimeTicks) {
				ChangeState(UnitState.Dead);
			}
		}

		/// <summary>
		/// Carries the overshoot into the next interval; for example, a trigger of 2,000,000 with
		/// an overshoot of -300,000 gives 1,700,000.
		/// </summary>
		void ResetAttackCoolTime(long offsetTimeTicks) {
			_attackCoolTimeTicks = _attackTriggerTimeTicks + offsetTimeTicks;
		}

		protected override long UpdateAttackCoolTime(long deltaTimeTicks) {
			var coolTimeTicks = _attackCoolTimeTicks - deltaTimeTicks;
			_attackCoolTimeTicks = coolTimeTicks;
			return coolTimeTicks;
		}

		void OnDead () {
			// The die delegate runs before the spell requests its own removal.
			if (_dieDelegate != null) {
				_dieDelegate();
			}
			ChangeState(UnitState.Remove);
		}
	}
}
