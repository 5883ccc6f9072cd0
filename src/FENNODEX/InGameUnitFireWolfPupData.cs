/*
 * Runs a unit that makes a single normal hit and then ends itself. PullTheAttackTrigger picks
 * targets around the first target, applies damage and status effects, sets a death time and
 * switches to SpecialAttack. UpdateSpecialAttack then waits for that time before changing to Dead.
 * If the hit cannot keep or find a target, the method returns before any of this and the unit
 * walks on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX {
    public class InGameUnitFireWolfPupData : InGameUnitData {

        /// <summary>
        /// Play time in ticks at which the unit dies. It stays 0 until a hit sets it, so entering
        /// SpecialAttack without a hit makes the unit die on its next update.
        /// </summary>
        private long _deadTimeTicks;


		public InGameUnitFireWolfPupData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX) {
        }

		/// <summary>
		/// Nothing else happens in this state; the unit only waits for its death time.
		/// </summary>
		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks) {

			if(_deadTimeTicks <= playTimeTicks) {
				ChangeState(UnitState.Dead);
			}
		}

		protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks) {

			// 타겟 체크
			if (ChangeAttackTarget(_attackFirstTargetUnit)) {

				_trackingTargetUnit = SearchingEnemy();

				if (_tableUnitData.targetDeadReSearchType == TargetDeadReSearchType.NotSearch) {
					_attackFirstTargetUnit = null;

					ChangeState(UnitState.Move);
					return;
				}

				if (_trackingTargetUnit != null) {
					if (IsTrackingTargetAttackPossible()) {

						_attackFirstTargetUnit = _trackingTargetUnit;
						_attackFirstTargetUnit.attackerList.Add(this);
					}
					else {
						_attackFirstTargetUnit = null;

						ChangeState(UnitState.Move);
						return;
					}
				}
				else {
					_attackFirstTargetUnit = null;

					ChangeState(UnitState.Move);
					return;
				}
			}

			_targetList.Clear();
			_targetList.Add(_attackFirstTargetUnit);

			// targetCount includes the first target. A count of 0 hits every unit the range check
			// accepts, and a count of 1 hits only the first target.
			if (_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count) {
				IDictionaryEnumerator tempEnumerator = _fieldUnitList.GetEnumerator();
				while (tempEnumerator.MoveNext()) {
					InGameSummonDataBase value = (InGameSummonDataBase)tempEnumerator.Value;

					if (value.summonType == UnitSummonType.Spell)
						continue;

					InGameObjDataBase inGameObjDataBase = tempEnumerator.Value as InGameObjDataBase;

					if (IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, inGameObjDataBase, _strikeRange)) {
						_targetList.Add(inGameObjDataBase);
					}

					// 타겟 숫자 체크
					if (_tableUnitData.targetCount <= 0)
						continue;

					if (_targetList.Count >= _tableUnitData.targetCount)
						break;
				}
			}

			List<int> addedSlotEffectList = new List<int>();

			for (int i = 0; i < _targetList.Count; ++i) {

				if (_targetList[i].summonType == UnitSummonType.Spell)
					continue;

				InGameObjDataBase unitObjData = _targetList[i] as InGameObjDataBase;

				List<StatusEffectPack> statusEffectList = new List<StatusEffectPack>();

				if (_statusEffectDataList != null) {
					UnitStatusEffectType type = UnitStatusEffectType.NONE;
					StatusEffectPack statusEffect = null;
					int statusEffectLV = 0;
					for (int j = 0; j < _statusEffectDataList.statusEffectStatList.Count; ++j) {
						type = _statusEffectDataList.statusEffectTypeList[j];

						bool isPossible = IsStatusEffectPossible(unitObjData, type);
						if (isPossible) {

							statusEffectLV = _statusEffectDataList.statusEffectStatList[j] + (_cardLevel - 1);

							statusEffect = new StatusEffectPack(this._userNo, type, statusEffectLV, _curPositionX);
							statusEffectList.Add(statusEffect);

							if (addedSlotEffectList.Contains(j) == false) {
								addedSlotEffectList.Add(j);
							}
						}
					}
				}

				float attackDmg = GetAttackDamage(unitObjData.summonType);

				// 밸런싱 테스트용 리포트
				if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE) {

					QUADABEX.Debug.LogWarning(Util.StringFormat("=== Attacker : ", _tableUnitData.no.ToString()," / AttackDmg : ", attackDmg.ToString(), " ==="));
				}

				unitObjData.UpdateHp(playTimeTicks, offsetTimeTicks, attackDmg, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusEffectList);

				// 타겟 조정
				if (unitObjData.afterHP <= 0) {
					unitObjData.attackerList.Remove(this);

					if (_targetList[i] == _attackFirstTargetUnit)
						_attackFirstTargetUnit = null;
				}
			}

			// Effect slots that landed and have a positive reStartTime get a cool time; 1.5 s
			// becomes 15,000,000 ticks.
			for (int i = 0; i < addedSlotEffectList.Count; ++i) {
				int tempIdx = addedSlotEffectList[i];
				QUADABEX.TableUnitStatusEffectData tempData = TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[tempIdx]);

				if (tempData.reStartTime > 0) {
					long reStartTimeTicks = (long)(tempData.reStartTime * 10000000f);

					_statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[tempIdx], new StatusEffectCoolTime(playTimeTicks, reStartTimeTicks));
				}
			}

			// Death waits for the damage trigger time plus 1,000,000 ticks (0.1 s). A hit at play
			// time 50,000,000 with a trigger time of 3,000,000 dies at 54,000,000.
			_deadTimeTicks = playTimeTicks + _attackDamageTriggerTimeTicks + 1000000L;
			// SpecialAttack hands later updates to UpdateSpecialAttack. There is no retarget after
			// this hit.
			ChangeState(UnitState.SpecialAttack);
		}

    }
}
