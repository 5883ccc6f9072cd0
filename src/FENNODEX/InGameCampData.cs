/*
 * A stationary camp that sits in Move until attack mode turns on. Attack mode starts either when
 * the battle manager reports that camp attacks are possible for its side, or when it takes damage
 * whose damageTriggerTime is not positive. It then counts down an awake time in SpecialIdle,
 * searches for targets in SpecialMove, and attacks. It goes back to SpecialMove when the target
 * leaves reach, or through Move and SpecialIdle when the target is lost. UpdateState drives every
 * frame: death check, damage packs, frame movement, the attack-mode check, status effects, and
 * then the per-state update, which runs only while _speedRate is positive.
 */
using QUADABEX;
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX {
	public class InGameCampData : InGameObjDataBase {
		/// <summary>
		/// Only ever set to true in this class.
		/// </summary>
		bool _isAttackMode;
		/// <summary>
		/// Awake delay in ticks, counted down in SpecialIdle. It stays 0 if either lookup below
		/// fails, so SpecialIdle then passes on in its first update.
		/// </summary>
		long _awakePlayTimeTicks;

		public delegate void CampDestroyDelegate(ulong userNo);

		public InGameCampData (SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) 
			: base (fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX) {
            _isAttackMode = false;

			UnitControllerData controllerData = StorageUnit.instance.GetUnitControllerData(_tableUnitData.no);
			// Both failure paths log and return early, leaving the awake delay at its default.
			if (controllerData == null) {
				Debug.LogError("[InGameCampData] InGameCampData() controllerData is null...");
				return;
			}
			if (controllerData.addCampData == null) {
				Debug.LogError("[InGameCampData] InGameCampData() addCampData is null...");
				return;
			}
			_awakePlayTimeTicks = (long)(controllerData.addCampData.awakePlayTime * TimeSpan.TicksPerSecond);
		}

		protected override void OnPreSummoning () {
			// Speed is zeroed before the base pre-summon runs.
			_speed = 0f;
			base.OnPreSummoning ();
		}
        protected override void OnMove () {
            ResetSpeed ();
        }
        protected override void OnAttack () {
            base.OnAttack ();
        }

        protected override void OnDead () {
            _speed = 0f;
            base.OnDead ();
        }

		/// <summary>
		/// Public way to force the camp into Dead.
		/// </summary>
		public void ExcuteCampDestroy() {
			ChangeState(UnitState.Dead);
		}

        protected override void UpdateSummoning (long deltaTimeTicks, long playTimeTicks) {
            // Waits until the creation time; the non-positive overshoot then seeds the cooldown.
            long offsetTimeTicks = _creationTimeTicks - playTimeTicks;
            if (offsetTimeTicks > 0) {
                return;
            }

            _isInvoking = false;
            InitializeAttackCoolTime (offsetTimeTicks);

			string log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", offsetTimeTicks.ToString());
			Debug.LogSave(log);

			ChangeState(UnitState.Move);

			log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
			Debug.LogSave(log);
        }

		protected override void UpdateMove (long deltaTimeTicks, long playTimeTicks) {
			// Move does nothing but wait for attack mode. A camp sent back to Move while in attack
			// mode goes on to SpecialIdle and, with its awake time already spent, to SpecialMove.
			if (_isAttackMode) {
				ChangeState(UnitState.SpecialIdle);
			}
		}

        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks) {
            // When ChangeAttackTarget reports true, a NotSearch unit or a failed search returns to
            // Move. Otherwise, a found target that can be attacked is adopted and registered in
            // its attackerList.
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
            // The first time the cooldown reaches the invoking threshold in a cycle, this sets the
            // bullet timing, fires the delegate and converts each multi-hit time from seconds to
            // ticks; for example, [0.1, 0.3] becomes [1,000,000, 3,000,000].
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

            // Every pending hit time counts down by the frame delta.
            for (int i = 0; i < _multiTriggerTickList.Count; i++) {
                _multiTriggerTickList[i] -= deltaTimeTicks;
            }

            // The next hit is the first pending multi-hit time if one exists; otherwise it is the
            // cooldown itself.
            long tempTimeTicks = offsetTimeTicks;
            if (_multiTriggerTickList.Count > 0) {
                tempTimeTicks = _multiTriggerTickList[0];
            }

            if (tempTimeTicks <= 0) {
                if (_multiTriggerTickList.Count > 0) {
                    _multiTriggerTickList.RemoveAt(0);
                }

                // The cooldown resets only on the first hit of a cycle, because _isInvoking is
                // cleared right after; later hits from the list leave it alone.
                if (_isInvoking) {
                    ResetAttackCoolTime(offsetTimeTicks);
                }

                _isInvoking = false;
                PullTheAttackTrigger(playTimeTicks, tempTimeTicks);
				// After a hit, a target outside the range from _attackMinReach to _attackMaxReach
				// is dropped and the camp returns to SpecialMove.
				if (_attackFirstTargetUnit != null) {
					int offsetX = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);
					if (_attackMinReach > offsetX || offsetX > _attackMaxReach) {
						_attackFirstTargetUnit = null;
						ChangeState(UnitState.SpecialMove);
					}
				}
			}
        }

		long UpdateSpecialIdleAwakePlayTime(long deltaTimeTicks) {
			// The countdown scales by _speedRate; a delta of 400,000 at rate 0.5 removes 200,000
			// ticks.
			var awakeTimeTicks = (long)(_awakePlayTimeTicks - (deltaTimeTicks * _speedRate));
			_awakePlayTimeTicks = awakeTimeTicks;
			return awakeTimeTicks;
		}

		protected override void UpdateSpecialIdle(long deltaTimeTicks, long playTimeTicks) {
			long offsetTimeTicks = UpdateSpecialIdleAwakePlayTime(deltaTimeTicks);
			// Once the awake time is spent, the camp starts searching for targets.
			if (_awakePlayTimeTicks <= 0) {
				ChangeState(UnitState.SpecialMove);
			}
		}

		protected override void UpdateSpecialMove (long deltaTimeTicks, long playTimeTicks) {
			// Time spent in SpecialMove; it decides how much cooldown remains when an attack
			// begins.
			_movingCheckTime += deltaTimeTicks;

			// With an attack speed of zero or less, no target is ever tracked or attacked.
			if (_tableUnitData.attackSpeed > 0) {
				if (_trackingTargetUnit != null) {
					// A tracked target that can no longer be followed is cleared, so the next
					// frame searches again.
					if (IsTrackingPossible()) {
						if (IsTrackingTargetAttackPossible()) {
							_attackFirstTargetUnit = _trackingTargetUnit;
							_attackFirstTargetUnit.attackerList.Add(this);
							_isInvoking = false;
							// For example, with attack speed 1.0 s (10,000,000 ticks) and an
							// invoking time of 2,000,000, moving for 8,000,000 ticks or more
							// starts the cooldown fresh; less moving time resets it to minus the
							// time moved.
							if (_movingCheckTime >= (long)(_tableUnitData.attackSpeed * TimeSpan.TicksPerSecond) - _attackInvokingTimeTicks) {
								InitializeAttackCoolTime(0);
							} else {
								ResetAttackCoolTime(0 - _movingCheckTime);
							}
							ResetSpecialCoolTime();
							ChangeState(UnitState.Attack);
						}
					} else {
						_trackingTargetUnit = null;
					}
				} else {
					_trackingTargetUnit = SearchingEnemy();
					if (_trackingTargetUnit != null && IsTrackingTargetAttackPossible()) {
						_attackFirstTargetUnit = _trackingTargetUnit;
						_attackFirstTargetUnit.attackerList.Add(this);
						_isInvoking = false;
						if (_movingCheckTime >= (long)(_tableUnitData.attackSpeed * TimeSpan.TicksPerSecond) - _attackInvokingTimeTicks) {
							InitializeAttackCoolTime(0);
						} else {
							ResetAttackCoolTime(0 - _movingCheckTime);
						}
						ResetSpecialCoolTime();
						ChangeState(UnitState.Attack);
					}
				}
			}
		}

		public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks) {
            // Only states ordered before PreSummoning are checked for death, using a 0.1 HP
            // threshold.
            if (_curState < UnitState.PreSummoning && curHP <= 0.1f) {
                ChangeState(UnitState.Dead);
                return _curState;
			}

			UpdateDamagePack(deltaTimeTicks, playTimeTicks);
			FrameMove(deltaTimeTicks, playTimeTicks);

			// Polled every frame until attack mode is on.
			if (_isAttackMode == false) {
				CheckAttackMode();
			}

			UpdateStatusEffectCoolTimeList(playTimeTicks);
			UpdateStatusEffect(playTimeTicks);

			// At a speed rate of zero or less, no state logic runs, but damage, frame movement and
			// status effects have already been processed above.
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

		void CheckAttackMode() {
			// If the battle manager is not available yet, the check is skipped for this frame.
			if (MonoSingleton<BattleController>.instance.battleManager == null) {
				return;
			}

			// IsAlly picks which side's camp-attack flag applies; a match switches straight to
			// SpecialIdle.
			if (StorageBattle.instance.IsAlly(_userNo)) {
				if (MonoSingleton<BattleController>.instance.battleManager.IsAlliesCampAttackPossible) {
					_isAttackMode = true;
					ChangeState(UnitState.SpecialIdle);
				}
			} else if (MonoSingleton<BattleController>.instance.battleManager.IsEnemiesCampAttackPossible) {
				_isAttackMode = true;
				ChangeState(UnitState.SpecialIdle);
			}
		}

		public override float UpdateHp (long playTimeTicks, long offsetTimeTicks, float deltaHp, ulong lastAttackerUserNo, ulong lastAttackerSeq = 0, long damageTriggerTime = 0, List<StatusEffectPack> statusEffectList = null) {
			base.UpdateHp (playTimeTicks, offsetTimeTicks, deltaHp, lastAttackerUserNo, lastAttackerSeq, damageTriggerTime, statusEffectList);

			// With the default damageTriggerTime of 0, any HP update turns on attack mode. The
			// state is not changed here; the next UpdateMove performs the switch.
			if (damageTriggerTime <= 0 && _isAttackMode == false) {
				_isAttackMode = true;
			}
			return curHP;
		}

		/// <summary>
		/// Stun or knockback during SpecialAttack cancels it, resets the special cooldown and
		/// returns to SpecialMove; other effects and states are ignored.
		/// </summary>
		protected override void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType, long offsetTimeTicks) {
			switch (statusEffectType) {
			case UnitStatusEffectType.Stun:
			case UnitStatusEffectType.Knockback:
				if (_curState == UnitState.SpecialAttack) {
					_isInvoking = false;
					_isSpecialState = false;
					ResetSpecialCoolTime();
					ChangeState(UnitState.SpecialMove);
				}
				break;
			}
		}
	}
}
