/*
 * A guard object that has zero speed until it enters Move. It uses the common state loop and
 * overrides only the attack step. UpdateState handles the death check, damage packs, frame
 * movement and status effects every frame, and dispatches the per-state update only while
 * _speedRate is positive. UpdateAttack replaces lost targets, schedules multi-hit triggers from
 * one cooldown cycle, and returns to Move when the target leaves reach.
 */
using QUADABEX;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX {
	public class InGameGuardData : InGameObjDataBase {
		public delegate void GuardDestroyDelegate (ulong userNo, int tableNo);

		public InGameGuardData (SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base (fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX) {

        }

		protected override void OnPreSummoning () {
			// Speed is held at zero through pre-summoning.
			_speed = 0f;
			base.OnPreSummoning ();
		}

		protected override void OnMove () {
			// Speed is restored before the base move handling runs.
			ResetSpeed ();

			base.OnMove ();
		}

		protected override void OnDead () {
			_speed = 0f;
			base.OnDead ();
		}

		public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks) {
            // The death check applies only to states ordered before PreSummoning, with HP at or
            // below 0.1.
            if (_curState < UnitState.PreSummoning && curHP <= 0.1f) {
                ChangeState(UnitState.Dead);
                return _curState;
			}

			UpdateDamagePack(deltaTimeTicks, playTimeTicks);
			FrameMove(deltaTimeTicks, playTimeTicks);

			UpdateStatusEffectCoolTimeList(playTimeTicks);
			UpdateStatusEffect(playTimeTicks);

			// Damage, movement and status effects above still run when the speed rate is zero;
			// only the state logic pauses.
			if (_speedRate > 0) {
				switch (_curState) {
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
				case UnitState.SpecialIdle:
					UpdateSpecialIdle(deltaTimeTicks, playTimeTicks);
					break;
				case UnitState.SpecialAttack:
					UpdateSpecialAttack(deltaTimeTicks, playTimeTicks);
					break;
				case UnitState.SpecialMove:
					UpdateSpecialMove(deltaTimeTicks, playTimeTicks);
					break;
				}
			}
			return _curState;
		}

        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks) {
            // A NotSearch unit, or a search that finds nothing attackable, drops the target and
            // returns to Move; a found attackable target is adopted and joins its attackerList.
            if (ChangeAttackTarget(_attackFirstTargetUnit)) {
				_trackingTargetUnit = SearchingEnemy();
				if (_tableUnitData.targetDeadReSearchType == TargetDeadReSearchType.NotSearch) {
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
					return;
				} else if (_trackingTargetUnit != null) {
					if (IsTrackingTargetAttackPossible()) {
						_attackFirstTargetUnit = _trackingTargetUnit;
						_attackFirstTargetUnit.attackerList.Add(this);
					} else {
						_attackFirstTargetUnit = null;
						ChangeState(UnitState.Move);
						return;
					}
				} else {
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
					return;
				}
            }

            long offsetTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);
            // Once per cycle: set the bullet timing, fire the delegate and turn the multi-hit
            // seconds into tick countdowns.
            if (!_isInvoking && offsetTimeTicks <= _attackInvokingTimeTicks) {
                SetAttackBulletTriggerTime(_attackFirstTargetUnit);
                if (_attackDelegate != null) {
                    _attackDelegate();
                }

                _isInvoking = true;

                _multiTriggerTickList.Clear();
                for (int i = 0; i < _multiAttackTriggerTimeList.Count; i++) {
                    _multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * TimeSpan.TicksPerSecond));
                }
            }

            for (int i = 0; i < _multiTriggerTickList.Count; i++) {
                _multiTriggerTickList[i] -= deltaTimeTicks;
            }

            // The first pending multi-hit tick decides the next hit; with none, the cooldown
            // itself decides.
            long tempTimeTicks = offsetTimeTicks;
            if (_multiTriggerTickList.Count > 0) {
                tempTimeTicks = _multiTriggerTickList[0];
            }

            if (tempTimeTicks <= 0) {
                if (_multiTriggerTickList.Count > 0) {
                    _multiTriggerTickList.RemoveAt(0);
                }

                // Only the first hit of a cycle resets the cooldown, with its overshoot carried.
                if (_isInvoking) {
                    ResetAttackCoolTime(offsetTimeTicks);
                }

                _isInvoking = false;
                PullTheAttackTrigger(playTimeTicks, tempTimeTicks);
				// A target beyond _attackMinReach to _attackMaxReach after a hit sends the guard
				// back to Move.
				if (_attackFirstTargetUnit != null) {
					int offsetX = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);
					if (_attackMinReach > offsetX || offsetX > _attackMaxReach) {
						_attackFirstTargetUnit = null;
						ChangeState(UnitState.Move);
					}
				}
			}
        }
    }
}
