/*
 * Simulates one combat unit on a lane for a tick-driven battle. UpdateState runs each frame: it
 * first resolves death, queued damage and status effects, then dispatches to the Update handler
 * for the current UnitState. Movement, target search and attack timing share tick counters and the
 * fields _trackingTargetUnit and _attackFirstTargetUnit, which UpdateSummoning, UpdateMove,
 * UpdateAttack and PullTheAttackTrigger pass between each other. Hits go through UpdateHp on the
 * target, which either applies them at once or queues a DamagePack. Each unit keeps its current HP
 * and shield and also an "after" projection that already counts pending hits, and the target
 * filters read that projection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Assertions;
using QUADABEX;

using JsonFx.Json;

namespace FENNODEX
{
	/// <summary>
	/// Abstract base for field units. Times are ticks at 10,000,000 per second, positions are
	/// integer x coordinates, and reaches are table values multiplied by the stage tile size.
	/// </summary>
	public abstract class InGameObjDataBase : InGameSummonDataBase
	{
		/// <summary>
		/// A delayed hit. UpdateHp creates one when the damage trigger time is positive, and
		/// UpdateDamagePack counts it down and applies it once its timer goes below zero.
		/// </summary>
		public class DamagePack
		{
			public bool hasDamage;
			public float deltaHP;
			/// <summary>
			/// Ticks left until the hit lands. It starts at the trigger time plus the caller's
			/// offset and may end negative.
			/// </summary>
			public long damageTimer;
			public ulong lastAttackerUserNo = 0;
			public ulong lastAttackerSeq = 0;
			public List<StatusEffectPack> statusEffectList;

			public DamagePack(float deltaHP_, long damageTimer_, ulong lastAttackerUserNo_, ulong lastAttackerSeq_, List<StatusEffectPack> statusEffectList_)
			{
				hasDamage = true;
				deltaHP = deltaHP_;
				damageTimer = damageTimer_;
				lastAttackerUserNo = lastAttackerUserNo_;
				lastAttackerSeq = lastAttackerSeq_;
				statusEffectList = statusEffectList_;
			}

			/// <summary>
			/// Subtracts the frame's ticks and returns what is left. For example, 300,000 left
			/// minus a 500,000 frame gives -200,000; UpdateDamagePack then passes that overshoot to
			/// UpdateHp as the offset.
			/// </summary>
			public long DecreaseTimer(long deltaTimer_)
			{
				damageTimer -= deltaTimer_;
				return damageTimer;
			}
		}

		protected bool _tileChanged = false;

		/// <summary>
		/// Counts down each attack frame, scaled by _attackSpeedRate. The swing starts when it
		/// reaches _attackInvokingTimeTicks, and without multi triggers the damage fires when it
		/// reaches zero.
		/// </summary>
		protected long _attackCoolTimeTicks = 1;
		protected float _attackSpeedRate = 1.0F;

		private float _originMaxShieldHP;
		private float _curMaxShieldHP;// 변경된 최종 쉴드 값
		private float _curShieldHP = 0;
		private float _curHP = 0;

		/// <summary>
		/// Projected shield and HP after every queued DamagePack lands. Target checks use afterHP
		/// so that no unit aims at a target whose pending hits will already kill it.
		/// </summary>
		private float _afterShieldHP = 0;
		private float _afterHP = 0;

		protected List<DamagePack> _gainDamagePackList = new List<DamagePack>();
		/// <summary>
		/// Scratch list, so UpdateDamagePack can drop finished packs after its loop rather than
		/// while it walks _gainDamagePackList.
		/// </summary>
		private List<DamagePack> _removeDamagePack = new List<DamagePack>();
		protected float _speed = 1;
		protected float _speedRate = 1;

		/// <summary>
		/// World-unit reaches. Tracking sets how far a target can be seen and followed; min and max
		/// bound the distance at which an attack can start.
		/// </summary>
		protected float		_trackingReach;
		protected float		_attackMinReach;
		protected float		_attackMaxReach = 1.0F;

		/// <summary>
		/// Trigger delays in seconds from the controller data. The tick versions below are
		/// recomputed per target by the bullet trigger helpers.
		/// </summary>
		private float	_attackDamageTriggerTime;
		private float	_specialDamageTriggerTime;

		protected long		_attackInvokingTimeTicks;
		protected long		_attackDamageTriggerTimeTicks;

		protected long		_specialInvokingTimeTicks;
		protected long		_specialDamageTriggerTimeTicks;
		protected long		_specialCoolTimeTicks = 10000000;  // 최초 한번만 발동

		protected List<BulletMoveType>	_attackBulletMoveTypeList;
		protected List<BulletMoveType>	_specialBulletMoveTypeList;

		/// <summary>
		/// Units that picked this one as their attack target. Attackers append themselves;
		/// PullTheAttackTrigger removes the attacker once this unit's projected HP reaches zero.
		/// </summary>
		protected List<InGameObjDataBase>	_attackerList = new List<InGameObjDataBase>();
		protected InGameObjDataBase		_trackingTargetUnit;
		protected InGameObjDataBase		_attackFirstTargetUnit;
		protected InGameObjDataBase		_specialFirstTargetUnit;
		/// <summary>
		/// Sequence number of the unit that last hit this one; zero after ResetLastAttacker.
		/// </summary>
		protected ulong             _lastAttackerSeq = 0;
		private bool              _isConsume = false;
		protected ulong             _lastAttackerUserNo;

		/// <summary>
		/// True from the start of an attack swing until its first damage trigger fires. While it is
		/// set, no new swing starts.
		/// </summary>
		protected bool				_isInvoking = false;

		/// <summary>
		/// At most one active effect per type. A new effect of the same type overwrites the old one
		/// in SetStatusEffectSequence.
		/// </summary>
		protected Dictionary<UnitStatusEffectType, StatusEffect> _statusEffectList;

		/// <summary>
		/// Cleared here when a stun or knockback lands during a special state.
		/// </summary>
		protected bool				_isSpecialState = false;

		public InGameObjDataBase(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) :
			base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// Without controller data, the animation and trigger tick fields stay at zero and both
			// bullet move lists stay null, so bullet delays come out as zero.
			UnitControllerData unitControllerData = StorageUnit.instance.GetUnitControllerData(_tableUnitData.no);

			if(unitControllerData != null)
			{
				// Seconds become ticks. For example, an animation time of 0.5 gives 5,000,000
				// ticks.
				_attackInvokingTimeTicks = (long)(unitControllerData.attackAnimationTime * 10000000.0F);
				_attackDamageTriggerTime = unitControllerData.attackDamageTriggerTime;
				_attackDamageTriggerTimeTicks = (long)(_attackDamageTriggerTime * 10000000.0F);

				_specialInvokingTimeTicks = (long)(unitControllerData.specialAnimationTime * 10000000.0F);
				_specialDamageTriggerTime = unitControllerData.specialTriggerTime;
				_specialDamageTriggerTimeTicks = (long)(_specialDamageTriggerTime * 10000000.0F);

				_multiAttackTriggerTimeList = unitControllerData.attackMultiTriggerTimeList;
				_multiSpecialAttackTriggerTimeList = unitControllerData.specialMultiTriggerTimeList;

				_attackBulletMoveTypeList = unitControllerData.attackBulletMoveTypeList;
				_specialBulletMoveTypeList = unitControllerData.specialBulletMoveTypeList;
			}

			// Tick countdowns for the current swing's extra triggers, rebuilt from the attack
			// trigger times each time a swing starts.
			_multiTriggerTickList = new List<long>();

			// Until something hits the unit, its own user number stands in as the last attacker.
			_lastAttackerUserNo = _userNo;

			// The unit starts with full shield and base HP, and the after values match because no
			// damage is pending yet.
			_originMaxShieldHP = _tableUnitStatData.shieldHP;
			_curMaxShieldHP = _originMaxShieldHP;
			_curShieldHP = _originMaxShieldHP;
			_curHP = _tableUnitStatData.baseHp;
			_afterHP = _curHP;
			_afterShieldHP = _curShieldHP;
			// Table values are per tile. For example, attackReach 3 with tileSize 100 gives a max
			// reach of 300. Strike range is halved because it is used as the distance on each side
			// of the main target.
			_speed = _tableUnitData.moveSpeed * tileSize;
			_attackMinReach = _tableUnitData.attackMinReach * tileSize;
			_attackMaxReach = _tableUnitData.attackReach * tileSize;
			_strikeRange = _tableUnitData.strikeRange * 0.5F * tileSize;

			// A non-positive eyesight range falls back to the max attack reach, so such a unit
			// only tracks what it can already hit.
			if(_tableUnitData.eyesightRange > 0)
			{
				_trackingReach = _tableUnitData.eyesightRange * tileSize;
			}
			else
			{
				_trackingReach = _attackMaxReach;
			}

			// Pairs each UnitState with its On handler in the base class's state table.
			_stateFunctionList.Add(UnitState.Idle, this.OnIdle);
			_stateFunctionList.Add(UnitState.PreSummoning, this.OnPreSummoning);
			_stateFunctionList.Add(UnitState.Summoning, this.OnSummoning);
			_stateFunctionList.Add(UnitState.Move, this.OnMove);
			_stateFunctionList.Add(UnitState.Attack, this.OnAttack);
			_stateFunctionList.Add(UnitState.Dead, this.OnDead);
			_stateFunctionList.Add(UnitState.Remove, this.OnRemove);
			_stateFunctionList.Add(UnitState.Consume, this.OnConsume);
			_stateFunctionList.Add(UnitState.SpecialIdle, this.OnSpecialIdle);
			_stateFunctionList.Add(UnitState.SpecialAttack, this.OnSpecialAttack);
			_stateFunctionList.Add(UnitState.SpecialMove, this.OnSpecialMove);

			_statusEffectList = new Dictionary<UnitStatusEffectType, StatusEffect>();
		}

		// virtual function
		protected virtual void FrameMove(long deltaTimeTicks, long playTimeTicks){}

		/// <summary>
		/// No special behaviour at this level; derived classes override these three handlers.
		/// </summary>
		protected override void UpdateSpecialIdle(long deltaTimeTicks, long playTimeTicks) {}

		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks) {}

		protected override void UpdateSpecialMove(long deltaTimeTicks, long playTimeTicks) {}

		/// <summary>
		/// Attack speed scales the countdown. For example, 5,000,000 left, a 1,000,000 frame and
		/// rate 0.5 leave 4,500,000, so a slow of 0.5 doubles the wait.
		/// </summary>
		protected override long UpdateAttackCoolTime(long deltaTimeTicks)
		{
			long attackCoolTime = (long)(_attackCoolTimeTicks - (deltaTimeTicks * _attackSpeedRate));
			_attackCoolTimeTicks = attackCoolTime;

			return attackCoolTime;
		}

		/// <summary>
		/// Setting the cooldown exactly to the invoking time makes the next UpdateAttack start the
		/// swing at once, because its decremented value is then at or below the threshold.
		/// </summary>
		protected void InitializeAttackCoolTime(long deltaTimeTicks = 0)
		{
			_attackCoolTimeTicks = _attackInvokingTimeTicks;
		}

		/// <summary>
		/// Full attack period plus a carry-over. In UpdateAttack the carry-over is the cooldown's
		/// overshoot: with a period of 10,000,000 and a cooldown of -200,000, the result is
		/// 9,800,000. UpdateMove passes minus the time spent moving.
		/// </summary>
		protected void ResetAttackCoolTime(long deltaTimeTicks)
		{
			_attackCoolTimeTicks = (long)(_tableUnitData.attackSpeed * 10000000.0F) + deltaTimeTicks;
		}

		/// <summary>
		/// Same scaling by _attackSpeedRate as the attack cooldown, applied to the special
		/// countdown.
		/// </summary>
		protected long UpdateSpecialCoolTime(long deltaTimeTicks)
		{
			long specialCoolTime = (long)(_specialCoolTimeTicks - (deltaTimeTicks * _attackSpeedRate));
			_specialCoolTimeTicks = specialCoolTime;

			return specialCoolTime;
		}

		protected void ResetSpecialCoolTime()
		{
			_specialCoolTimeTicks = _specialInvokingTimeTicks;
		}

		public bool tileChanged
		{
			get => _tileChanged;
		}

		public float attackSpeedRate
		{
			get => _attackSpeedRate;
		}

		public float curMaxShieldHP
		{
			get => _curMaxShieldHP;
		}

		public float curShieldHP
		{
			get => _curShieldHP;
		}

		public float curHP
		{
			get => _curHP;
		}

		public float afterShieldHP
		{
			get => _afterShieldHP;
		}

		/// <summary>
		/// Projected HP including queued hits. It can be at or below zero while curHP is still
		/// positive.
		/// </summary>
		public float afterHP
		{
			get => _afterHP;
		}

		public float speed
		{
			get => _speed;
		}

		public float speedRate
		{
			get => _speedRate;
		}

		public float trackingReach
		{
			get => _trackingReach;
		}

		public float attackMinReach
		{
			get => _attackMinReach;
		}

		public float attackMaxReach
		{
			get => _attackMaxReach;
		}

		public ulong lastAttackerSeq
		{
			get => _lastAttackerSeq;
		}

		public void ResetLastAttacker()
		{
			_lastAttackerSeq = 0;
		}

		public bool isConsume
		{
			get => _isConsume;
		}

		public ulong lastAttackerUserNo
		{
			get => _lastAttackerUserNo;
		}

		public long attackInvokingTimeTicks
		{
			get => _attackInvokingTimeTicks;
		}

		public long attackDamageTriggerTimeTicks
		{
			get => _attackDamageTriggerTimeTicks;
		}

		public long specialInvokingTimeTicks
		{
			get => _specialInvokingTimeTicks;
		}

		public long specialDamageTriggerTimeTicks
		{
			get => _specialDamageTriggerTimeTicks;
		}

		public List<InGameObjDataBase> attackerList
		{
			get => _attackerList;
		}

		public InGameObjDataBase trackingTargetUnit
		{
			get => _trackingTargetUnit;
		}

		public InGameObjDataBase attackFirstTargetUnit
		{
			get => _attackFirstTargetUnit;
		}

		public InGameObjDataBase specialFirstTargetUnit
		{
			get => _specialFirstTargetUnit;
		}

		public Dictionary<UnitStatusEffectType, StatusEffect> statusEffectList
		{
			get => _statusEffectList;
		}

		public bool isSpecialState
		{
			get => _isSpecialState;
		}

		/// <summary>
		/// deltaHp is damage, so it is negated before it is applied. A positive damageTriggerTime
		/// queues the hit. Zero applies it at once and also updates the projection. A negative
		/// value, which is what UpdateDamagePack passes, applies it at once without touching the
		/// projection again, because the hit was projected when it was queued. The method returns
		/// curHP, which stays unchanged for a queued hit.
		/// </summary>
		public virtual float UpdateHp(long playTimeTicks, long offsetTimeTicks, float deltaHp, ulong lastAttackerUserNo, ulong lastAttackerSeq = 0, long damageTriggerTime = 0, List<StatusEffectPack> statusEffectList = null) 
		{
			// 취소 할 때 Shield 증가치 고려 하기 위해 추가
			if(damageTriggerTime >= 0)
			{
				AdjustAfterHP(-deltaHp);
			}

			if(damageTriggerTime > 0)
			{
				// Timer is the delay plus the caller's offset. For example, a delay of 3,000,000
				// with an offset of -200,000 lands the hit after 2,800,000 ticks.
				DamagePack damagePack = new DamagePack(deltaHp, (damageTriggerTime + offsetTimeTicks), lastAttackerUserNo, lastAttackerSeq, statusEffectList);
				_gainDamagePackList.Add(damagePack);

				return _curHP;
			}

			float prevShieldHP = _curShieldHP;
			float prevHP = _curHP;

			// The shield absorbs the damage first; see AdjustCurrentHP.
			AdjustCurrentHP(-deltaHp);

			_lastAttackerSeq = lastAttackerSeq;
			_lastAttackerUserNo = lastAttackerUserNo;

			// Status effects carried by the hit are applied only if the unit survived it.
			if(_curHP > 0)
			{
				SetStatusEffectSequence(statusEffectList, playTimeTicks, offsetTimeTicks);				
			}

			if(GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
			{
				QUADABEX.Debug.LogWarning("=== Target : " + _tableUnitData.no.ToString() + " / prevHP : " + prevHP.ToString() + " / curHP : " + _curHP.ToString() + " / prevShield : " + prevShieldHP.ToString() + " / curShield : " + _curShieldHP.ToString() + " ===");
			}

			if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				string string_szLOG = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnit: ", _tableUnitData.no.ToString(), "\tUserNo : ", _lastAttackerUserNo.ToString(), 
					"\tASeq : ", _lastAttackerSeq.ToString(), "\tTSeq : ", _objSeqNo.ToString(), "\tDmg : ", deltaHp.ToString(), "\tLeftHP : ", _curHP.ToString());

				QUADABEX.Debug.LogSave(string_szLOG);
			}

			// Fires only for hits applied now, not for hits that are queued.
			if(_damageDelegate != null)
			{
				_damageDelegate();
			}
			
			return _curHP;
		}

		/// <summary>
		/// The step is scaled by _speedRate and truncated to an int. The unit moves toward its
		/// tracked target; with no target, allies move right and enemies move left.
		/// </summary>
		protected virtual void UpdateObjPosition(int deltaPos)
		{
			_prevPositionX = _curPositionX;

			// For example, a step of 30 at speed rate 0.5 moves 15; a rate of zero moves nothing.
			int _deltaPos = (int)(deltaPos * _speedRate);

			if(_trackingTargetUnit != null)
			{
				if(_trackingTargetUnit.curPositionX > _curPositionX)
				{
					_curDirection = UnitDirection.right;
					_curPositionX += _deltaPos;
				}
				else
				{
					_curDirection = UnitDirection.left;
					_curPositionX -= _deltaPos;
				}
			}
			else
			{
				if(isAlly)
				{
					_curDirection = UnitDirection.right;
					_curPositionX += _deltaPos;
				}
				else
				{
					_curDirection = UnitDirection.left;
					_curPositionX -= _deltaPos;
				}
			}
		}

		/// <summary>
		/// Recomputes the base speed from the table and the stage tile size.
		/// </summary>
		public void ResetSpeed()
		{
			_speed = _tableUnitData.moveSpeed;
			_speed *= _stageTileSize;
		}

		protected virtual void OnIdle()
		{
			if(_idleDelegate != null) 
			{
				_idleDelegate();
			}
		}

		protected virtual void OnPreSummoning()
		{
			if(_preSummoningDelegate != null)
			{
				_preSummoningDelegate();
			}
		}

		protected virtual void OnSummoning()
		{
			if(_summoningDelegate != null)
			{
				_summoningDelegate();
			}
		}

		protected virtual void OnMove()
		{
			if(_moveDelegate != null) 
			{
				_moveDelegate();
			}
		}

		protected virtual void OnAttack()
		{
		}

		/// <summary>
		/// Clears the attack target before the move to Remove, so later logic does not keep aiming
		/// through a dead unit.
		/// </summary>
		protected virtual void OnDead()
		{
			if(_dieDelegate != null)
			{
				_dieDelegate();
			}
			_attackFirstTargetUnit = null;
			ChangeState(UnitState.Remove);
		}

		/// <summary>
		/// Clones skip the consume callback and never set isConsume, but they still go to Remove
		/// like other units.
		/// </summary>
		protected virtual void OnConsume()
		{
			if (_isClone == false)
			{
				if(_consumeDelegate != null)
				{
					_consumeDelegate();
				}

				_isConsume = true;
			}
			_attackFirstTargetUnit = null;
			ChangeState(UnitState.Remove);
		}

		protected virtual void OnSpecialIdle()
		{
			if(_specialIdleDelegate != null) 
			{
				_specialIdleDelegate();
			}
		}

		protected virtual void OnSpecialAttack()
		{
			if(_specialAttackDelegate != null)
			{
				_specialAttackDelegate(true);
			}
		}

		protected virtual void OnSpecialMove()
		{
			if(_specialMoveDelegate != null) 
			{
				_specialMoveDelegate();
			}
		}

		protected virtual void OnRemove()
		{
			if(_removeDelegate != null)
			{
				_removeDelegate();
			}
		}

		public void ForceDead()
		{
			ChangeState(UnitState.Dead);
		}

		public void ChangeStateIdle()
		{
			ChangeState(UnitState.Idle);
		}

		/// <summary>
		/// Two passes: the first applies overdue packs, passing the negative timer as the offset
		/// and -1 as the trigger time so they take the immediate path; the second removes them from
		/// the pending list.
		/// </summary>
		protected virtual void UpdateDamagePack(long deltaTimeTicks, long playTimeTicks)
		{
			for(int i = 0; i < _gainDamagePackList.Count; i++)
			{
				long timer = _gainDamagePackList[i].DecreaseTimer(deltaTimeTicks);

				if(timer < 0)
				{
					UpdateHp(playTimeTicks, timer, _gainDamagePackList[i].deltaHP, _gainDamagePackList[i].lastAttackerUserNo, _gainDamagePackList[i].lastAttackerSeq, -1, _gainDamagePackList[i].statusEffectList);
					_removeDamagePack.Add(_gainDamagePackList[i]);
				}
			}

			for(int i = 0; i < _removeDamagePack.Count; i++)
			{
				_gainDamagePackList.Remove(_removeDamagePack[i]);
			}

			_removeDamagePack.Clear();
		}

		/// <summary>
		/// The target must lie within the inclusive distance band. For example, with min 50 and max
		/// 300, a distance of 40 or 301 fails.
		/// </summary>
		protected bool IsTrackingTargetAttackPossible()
		{
			if(_trackingTargetUnit == null)
			{
				return false;
			}

			int deltaPosX = Mathf.Abs(_trackingTargetUnit.curPositionX - _curPositionX);
			if(_attackMinReach > deltaPosX || deltaPosX > _attackMaxReach)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Waits until play time reaches the spawn time, then enters Summoning.
		/// </summary>
		protected override void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			long offsetTimeTicks = _spawnTimeTicks - playTimeTicks;

			if(offsetTimeTicks > 0)
			{
				return;
			}

			ChangeState(UnitState.Summoning);
		}

		/// <summary>
		/// Waits until the creation time. Once it passes, offsetTimeTicks is zero or negative and
		/// holds how far this frame overshot that time.
		/// </summary>
		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			long offsetTimeTicks = _creationTimeTicks - playTimeTicks;

			if(offsetTimeTicks > 0)
			{
				return;
			}

			// Clears the swing flag so a unit summoned again does not carry over a stale swing.
			_trackingTargetUnit = SearchingEnemy();

			// 오브젝트가 소환될 때 이전 공격 모션 여부를 초기화하지 않아서 생기는 이슈로 isInvoking 초기화
			_isInvoking = false;

			// 팔랑스 버프 인게임 시스템 종료 후 텀이 필요한 경우, 소환시간 + 텀 수치를 체크 하기 위해 '0' 아닌 offsetTimeTicks 로 계산 해야 함.
			InitializeAttackCoolTime(offsetTimeTicks);

			if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				string string_szLOG = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", offsetTimeTicks.ToString());

				QUADABEX.Debug.LogSave(string_szLOG);
			}

			if(_trackingTargetUnit != null)
			{
				if(IsTrackingTargetAttackPossible())
				{
					_attackFirstTargetUnit = _trackingTargetUnit;
					// Registers this unit on the target's attackerList.
					_attackFirstTargetUnit.attackerList.Add(this);
					ChangeState(UnitState.Attack);

					if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
					{
						string string_szLOG = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());

						QUADABEX.Debug.LogSave(string_szLOG);
					}

				}
				else
				{
					// Catches up the movement lost to the overshoot. For example, speed 200 per
					// second with a 1,000,000-tick overshoot (0.1 s) moves 20.
					UpdateObjPosition((int)(_speed * (-offsetTimeTicks / 10000000.0F)));
					ChangeState(UnitState.Move);

					if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
					{
						string string_szLOG = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");

						QUADABEX.Debug.LogSave(string_szLOG);
					}
				}
			}
			else
			{
				UpdateObjPosition((int)(_speed * (-offsetTimeTicks / 10000000.0F)));
				ChangeState(UnitState.Move);

				if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					string string_szLOG = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");

					QUADABEX.Debug.LogSave(string_szLOG);
				}
			}
		}

		/// <summary>
		/// The target is still trackable while its x distance is at most _trackingReach.
		/// </summary>
		protected bool IsTrackingPossible()
		{
			if(_trackingTargetUnit == null)
			{
				return false;
			}

			int deltaPosX = Mathf.Abs(_trackingTargetUnit.curPositionX - _curPositionX);
			if(_trackingReach < deltaPosX)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// _movingCheckTime adds up the time spent moving. Only units with a positive attackSpeed
		/// look for or engage targets; a target that moved beyond tracking reach is dropped here,
		/// and a new one is searched for on the next frame.
		/// </summary>
		protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
		{
			_movingCheckTime += deltaTimeTicks;

			if(_tableUnitData.attackSpeed > 0)
			{
				if(_trackingTargetUnit != null)
				{
					if(IsTrackingPossible())
					{
						if(IsTrackingTargetAttackPossible())
						{
							_attackFirstTargetUnit = _trackingTargetUnit;
							_attackFirstTargetUnit.attackerList.Add(this);

							_isInvoking = false;

							// If the unit has already moved for at least the period minus the
							// swing time, the swing starts at once. Otherwise the remaining wait
							// is the period minus the time moved: with a period of 10,000,000 and
							// 3,000,000 moved, the cooldown becomes 7,000,000.
							if(_movingCheckTime >= (long)(_tableUnitData.attackSpeed * 10000000.0F) - _attackInvokingTimeTicks)
							{
								InitializeAttackCoolTime(0);
							}
							else
							{
								ResetAttackCoolTime(-_movingCheckTime);
							}

							// Entering Attack also restarts the special countdown at the special
							// animation length.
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
					if(_trackingTargetUnit != null)
					{
						if(IsTrackingTargetAttackPossible())
						{
							_attackFirstTargetUnit = _trackingTargetUnit;
							_attackFirstTargetUnit.attackerList.Add(this);

							_isInvoking = false;

							if(_movingCheckTime >= (long)(_tableUnitData.attackSpeed * 10000000.0F) - _attackInvokingTimeTicks)
							{
								InitializeAttackCoolTime(0);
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
			}

			// Units with no move speed stay in place and never reach the consume check.
			if(_tableUnitData.moveSpeed > 0)
			{
				// Distance is speed times frame seconds, truncated. For example, speed 200 over
				// 166,666 ticks gives 3.
				UpdateObjPosition((int)(_speed * (deltaTimeTicks / 10000000.0F)));

				float limitPos = 0;
				// The limit flag is true for allies and false for enemies. Knockback clamping uses
				// the true limit as the upper bound. An ally past its line's upper limit, or an
				// enemy below the lower one, is consumed if the battle manager allows consume for
				// the opposing side on that line.
				if(_teamDirection == StorageBattle.instance.alliesTeamDirection)
				{
					if(MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(StorageBattle.instance.enemiesTeamDirection, _curLine))
					{
						limitPos = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, true);

						if(_curPositionX > limitPos)
						{
							ChangeState(UnitState.Consume);
						}
					}
				}
				else
				{
					if(MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(StorageBattle.instance.alliesTeamDirection, _curLine))
					{
						limitPos = GSingleton<StageManager>.instance.GetLineLimitPosition(_curLine, false);

						if(_curPositionX < limitPos)
						{
							ChangeState(UnitState.Consume);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true when the current target must be replaced: it is null, it is projected to
		/// die, it is now on this unit's team (for example after a mind control swap), or its state
		/// is Dead or later in the enum.
		/// </summary>
		protected bool ChangeAttackTarget(InGameObjDataBase attackTarget)
		{
			if(attackTarget == null)
			{
				return true;
			}

			if(attackTarget.afterHP <= 0 || attackTarget.teamDirection == _teamDirection || attackTarget.state >= UnitState.Dead)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Revalidates the target first. A NotSearch unit goes back to Move when its target is
		/// lost. Other units take the nearest new enemy only if it is already in attack range;
		/// otherwise they go back to Move.
		/// </summary>
		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
		{
			if(ChangeAttackTarget(_attackFirstTargetUnit))
			{
				_trackingTargetUnit = SearchingEnemy();

				if(_tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
				{
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
					return;
				}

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

			long attackCoolTime = UpdateAttackCoolTime(deltaTimeTicks);

			// Starts a swing: the unit faces the target, the bullet delay is computed for that
			// target, and the attack callback fires once.
			if(!_isInvoking && attackCoolTime <= _attackInvokingTimeTicks)
			{
				if(_attackFirstTargetUnit.curPositionX > _curPositionX)
				{
					_curDirection = UnitDirection.right;
				}
				else
				{
					_curDirection = UnitDirection.left;
				}

				SetAttackBulletTriggerTime(_attackFirstTargetUnit);

				if(_attackDelegate != null)
				{
					_attackDelegate();
				}

				_isInvoking = true;

				// Extra trigger times become ticks counted from the swing start.
				_multiTriggerTickList.Clear();
				for(int i = 0; i < _multiAttackTriggerTimeList.Count; i++)
				{
					_multiTriggerTickList.Add((long)(_multiAttackTriggerTimeList[i] * 10000000.0F));
				}
			}

			for(int i = 0; i < _multiTriggerTickList.Count; i++)
			{
				_multiTriggerTickList[i] -= deltaTimeTicks;
			}

			// Without extra triggers the cooldown decides when damage fires. With them only the
			// head entry is checked, so at most one trigger fires per frame.
			long firstTriggerTimer = attackCoolTime;
			if(_multiTriggerTickList.Count > 0)
			{
				firstTriggerTimer = _multiTriggerTickList[0];
			}

			// 발사 타이밍 체크
			if(firstTriggerTimer <= 0)
			{
				if(_multiTriggerTickList.Count > 0)
				{
					_multiTriggerTickList.RemoveAt(0);
				}

				// Only the first trigger of a swing resets the cooldown, because _isInvoking is
				// cleared right after. Later multi triggers in the same swing leave the countdown
				// running.
				if(_isInvoking == true)
				{
					ResetAttackCoolTime(attackCoolTime);
				}

				_isInvoking = false;

				// The trigger's overshoot, zero or negative, goes in as the offset, so lag
				// shortens the bullet delay by the same amount.
				PullTheAttackTrigger(playTimeTicks, firstTriggerTimer);

				// After firing, the unit leaves Attack if the target drifted out of the attack
				// band.
				if(_attackFirstTargetUnit != null)
				{
					int deltaPosX = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);
					if(_attackMinReach > deltaPosX || deltaPosX > _attackMaxReach)
					{
						_attackFirstTargetUnit = null;
						ChangeState(UnitState.Move);
					}
				}
			}
		}

		/// <summary>
		/// Per-frame order: death check, queued damage, FrameMove, status cooldowns, status
		/// effects, and only then the state handler. A speed rate of zero or below freezes the
		/// state handler while effects keep ticking.
		/// </summary>
		public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
		{
			// Relies on enum order: states before Dead count as alive. HP is clamped to zero here
			// because the HP adjusters have no lower bound.
			if((int)_curState < (int)UnitState.Dead && _curHP <= 0)
			{
				_curHP = 0;
				ChangeState(UnitState.Dead);
				return _curState;
			}

			UpdateDamagePack(deltaTimeTicks, playTimeTicks);

			FrameMove(deltaTimeTicks, playTimeTicks);

			UpdateStatusEffectCoolTimeList(playTimeTicks);

			UpdateStatusEffect(playTimeTicks);//상태이상(넉백) ==> 이동 동작보다 우선 적용하여 여기에 위치

			if(_speedRate <= 0)
			{
				return _curState;
			}

			switch(_curState)
			{
				//========================== 배치시간 ==========================
				case UnitState.PreSummoning :
					UpdatePreSummoning(deltaTimeTicks, playTimeTicks);
					break;
				//============================================================
				//========================== 소환시간 ==========================
				case UnitState.Summoning :
					UpdateSummoning(deltaTimeTicks, playTimeTicks);
					break;
				//============================================================
				case UnitState.Move :
					UpdateMove(deltaTimeTicks, playTimeTicks);
					break;
				case UnitState.Attack :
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

			return _curState;
		}

		/// <summary>
		/// Returns the enemy with the smallest x distance within tracking reach, skipping spells
		/// and any unit the main-target filter rejects. _fieldUnitList is sorted by sequence number
		/// and the comparison is strict, so ties go to the lowest sequence number. Returns null
		/// without searching when the max attack reach is not positive.
		/// </summary>
		protected override InGameObjDataBase SearchingEnemy()
		{
			_targetList.Clear();

			if(_attackMaxReach <= 0)
			{
				return null;
			}
			
			int nearPosX = int.MaxValue;
			ulong attackTarget = 0;
			IDictionaryEnumerator it = (IDictionaryEnumerator)_fieldUnitList.GetEnumerator();
			InGameObjDataBase targetUnit = null;
			while(it.MoveNext( ))
			{
				InGameSummonDataBase unit = (InGameSummonDataBase) it.Value;
				if(unit.summonType == QUADABEX.UnitSummonType.Spell)
				{
					continue;
				}

				InGameObjDataBase otherObj = it.Value as InGameObjDataBase;

				if(IsAttackableMainTargetCheck(this, otherObj) == false)
				{
					continue;
				}

				int distance = Mathf.Abs(otherObj.curPositionX - _curPositionX);

				if(_summonType == QUADABEX.UnitSummonType.Camp
					|| _summonType == QUADABEX.UnitSummonType.Guardian)
				{
					if(_curLine == otherObj.curLine)
					{
						// Camp and Guardian units treat same-line targets as half a tile closer.
						// For example, with a tile size of 100 a distance of 320 counts as 270.
						distance -= (int)(_stageTileSize * 0.5F);
					}
				}

				if(_trackingReach < distance)
				{
					continue;
				}

				if(nearPosX > distance)
				{
					nearPosX = distance;
					attackTarget = otherObj.objSeqNo;
					targetUnit = otherObj;
				}
			}
			return targetUnit;
		}

		/// <summary>
		/// Filters main targets: not itself, not null, projected alive, on the other team, neither
		/// dead nor pre-summoning, of an allowed flying type (zero allows any) and of an allowed
		/// summon type. Line rules follow, and where more than one applies, the last one wins.
		/// </summary>
		protected bool IsAttackableMainTargetCheck(InGameObjDataBase attacker, InGameObjDataBase target)
		{
			if(target == this)
			{
				return false;
			}

			if(target == null)
			{
				return false;
			}

			if(target.afterHP <= 0)
			{
				return false;
			}

			if(target.teamDirection == attacker.teamDirection)
			{
				return false;
			}

			if(target.state >= UnitState.Dead || target.state == UnitState.PreSummoning)
			{
				return false;
			}

			if(_tableUnitData.attackPossibleFlyingType != 0 && _tableUnitData.attackPossibleFlyingType != target.tableUnitData.flyingType)
			{
				return false;
			}

			// At least one entry must be All or equal the target's summon type. NONE entries are
			// skipped, so an empty list or a list of only NONE rejects every target.
			bool check = false;
			for(int i = 0; i < attacker._tableUnitData.attackPossibleSummonTypeList.Count; i++)
			{
				if(attacker._tableUnitData.attackPossibleSummonTypeList[i] == QUADABEX.UnitSummonType.NONE)
				{
					continue;
				}

				if(attacker._tableUnitData.attackPossibleSummonTypeList[i] == QUADABEX.UnitSummonType.All
					|| attacker._tableUnitData.attackPossibleSummonTypeList[i] == target.summonType)
				{
					check = true;
				}
			}

			if(check == false)
			{
				return false;
			}

			check = target.curLine == attacker.curLine;

			// 타겟과 공격자가 다른 라인에 있을 수 있는 유닛 조건 추가
			if(attacker.summonType == QUADABEX.UnitSummonType.Camp) 
			{
				check = true;
			}

			// 타겟과 공격자가 형제 라인에 있을 수 있는 유닛 조건 추가
			if(attacker.summonType == QUADABEX.UnitSummonType.Guardian)
			{
				int deltaLine = (int)target.curLine - (int)attacker.curLine;
				// A Guardian reaches its own line and both neighbouring lines; a line difference
				// of 2 fails.
				check = System.Math.Abs(deltaLine) < 2;
			}
			
			// 타겟과 공격자가 span 라인에 있을 수 있는 유닛 조건 추가
			if(attacker.summonType == QUADABEX.UnitSummonType.Building)
			{
				int deltaLine = (int)attacker.curLine - (int)target.curLine;
				// A Building attacker accepts targets whose line index is equal or one higher:
				// attacker minus target must be -1 or 0.
				check = (-2 < deltaLine) && (deltaLine < 1);
			}
			
			// 타겟과 공격자가 span 라인에 있을 수 있는 유닛 조건 추가
			if(target.summonType == QUADABEX.UnitSummonType.Building)
			{
				int deltaLine = (int)attacker.curLine - (int)target.curLine;
				// A Building target can be hit from its own line or from one line index higher:
				// attacker minus target must be 0 or 1. This overrides every earlier rule.
				check = (-1 < deltaLine) && (deltaLine < 2);
			}


			return check;
		}

		/// <summary>
		/// Filters splash targets around the main target. A candidate must have the same userNo as
		/// the main target, be a different unit, be an enemy, be alive and summoned, and have
		/// allowed flying and summon types. Its x must lie within the main target's x plus or minus
		/// _strikeRange, inclusive.
		/// </summary>
		protected bool IsRangeAttackableTargetCheck(InGameObjDataBase attacker, InGameObjDataBase mainTarget, InGameObjDataBase target, float strikeRange)
		{
			if(attacker == null || mainTarget == null || target == null)
			{
				return false;
			}

			if(mainTarget.userNo != target.userNo)
			{
				return false;
			}

			if(mainTarget == target)
			{
				return false;
			}

			if(attacker.teamDirection == target.teamDirection)
			{
				return false;
			}

			if(target.state >= UnitState.Dead || target.state == UnitState.PreSummoning)
			{
				return false;
			}

			if(target.afterHP <= 0)
			{
				return false;
			}

			if(_tableUnitData.attackPossibleFlyingType != 0 && _tableUnitData.attackPossibleFlyingType != target.tableUnitData.flyingType)
			{
				return false;
			}

			bool check = false;
			for(int i = 0; i < _tableUnitData.attackPossibleSummonTypeList.Count; i++)
			{
				if(attacker.tableUnitData.attackPossibleSummonTypeList[i] == QUADABEX.UnitSummonType.NONE)
				{
					continue;
				}

				if(attacker.tableUnitData.attackPossibleSummonTypeList[i] == QUADABEX.UnitSummonType.All
					|| attacker.tableUnitData.attackPossibleSummonTypeList[i] == target.summonType)
				{
					check = true;
				}
			}

			if(check == false)
			{
				return false;
			}

			float targetPosX = target.curPositionX;
			float minRange = mainTarget.curPositionX - _strikeRange; 
			float maxRange = mainTarget.curPositionX + _strikeRange;

			if((minRange <= targetPosX && targetPosX <= maxRange))
			{
				// Around a Building main target, other buildings must share its line, and other
				// units must share the attacker's line.
				if(mainTarget.summonType == QUADABEX.UnitSummonType.Building)
				{
					if(target.summonType == QUADABEX.UnitSummonType.Building)
					{
						if(target.curLine == mainTarget.curLine)
						{
							return true;
						}
					}
					else
					{
						if(target.curLine == _curLine)
						{
							return true;
						}
					}
				}
				else if(target.summonType == QUADABEX.UnitSummonType.Building)
				{
					// A Building splash target may sit on the main target's line or one line index
					// lower.
					if(mainTarget.curLine == target.curLine || (int)(mainTarget.curLine) - 1 == (int)(target.curLine))
					{
						return true;
					}
				}
				else
				{
					if(target.curLine == mainTarget.curLine)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Revalidates the target the same way UpdateAttack does. It then builds the target list
		/// (main target first, then splash targets), sends each one damage plus any status effects,
		/// starts effect cooldowns, and picks a new target if the main one is now doomed.
		/// </summary>
		protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks)
		{
			if(ChangeAttackTarget(_attackFirstTargetUnit))
			{
				_trackingTargetUnit = SearchingEnemy();

				if(_tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
				{
					_attackFirstTargetUnit = null;
					ChangeState(UnitState.Move);
					return;
				}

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

			_targetList.Clear();
			_targetList.Add(_attackFirstTargetUnit);

			// targetCount 0 means unlimited. For example, a targetCount of 3 allows the main
			// target plus up to two splash targets, and the loop breaks once the list holds three.
			if(_tableUnitData.targetCount == 0 || _tableUnitData.targetCount > _targetList.Count)
			{
				IDictionaryEnumerator it = (IDictionaryEnumerator)_fieldUnitList.GetEnumerator();

				while(it.MoveNext( ))
				{
					InGameSummonDataBase unit = (InGameSummonDataBase) it.Value;
					if(unit.summonType == QUADABEX.UnitSummonType.Spell)
					{
						continue;
					}

					InGameObjDataBase otherObj = it.Value as InGameObjDataBase;

					if(IsRangeAttackableTargetCheck(this, _attackFirstTargetUnit, otherObj, _strikeRange))
					{
						_targetList.Add(otherObj);
					}

					if(_tableUnitData.targetCount <= 0)
					{
						continue;
					}

					if(_targetList.Count >= _tableUnitData.targetCount)
					{
						break;
					}
				}
			}

			List<int> addedIndexList = new List<int>();

			for(int i = 0; i < _targetList.Count; i++)
			{
				if(_targetList[i].summonType == QUADABEX.UnitSummonType.Spell)
				{
					continue;
				}

				InGameObjDataBase otherObj = _targetList[i] as InGameObjDataBase;
				List<StatusEffectPack> statusList = new List<StatusEffectPack>();

				if(_statusEffectDataList != null)
				{
					UnitStatusEffectType statusType = UnitStatusEffectType.NONE;
					StatusEffectPack eachSetting = null;
					int dataNo = 0;
					for(int n = 0 ; n < _statusEffectDataList.statusEffectStatList.Count ; ++n)
					{
						statusType = _statusEffectDataList.statusEffectTypeList[n];
						bool statusEffetActionCheckResult = IsStatusEffectPossible(otherObj, statusType);

						if(statusEffetActionCheckResult == true)
						{
							// The effect row is offset by card level. For example, base row 500 at
							// card level 3 becomes 502.
							dataNo = _statusEffectDataList.statusEffectStatList[n] + (_cardLevel - 1);

							eachSetting =  new StatusEffectPack(_userNo, statusType, dataNo, _curPositionX);
							statusList.Add(eachSetting);

							// Records each effect index once, so each effect starts its cooldown
							// once per trigger however many targets it hit.
							if(addedIndexList.Contains(n) == false)
							{
								addedIndexList.Add(n);
							}
						}
					}
				}

				float damage = GetAttackDamage(otherObj.summonType);

				if(GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
				{
					QUADABEX.Debug.LogWarning("=== Attacker : " + _tableUnitData.no.ToString() + " / AttackDmg : " + damage + " ===");
				}

				// A trigger delay of zero applies the hit at once; a positive delay queues it on
				// the target.
				otherObj.UpdateHp(playTimeTicks, offsetTimeTicks, damage, _userNo, _objSeqNo, _attackDamageTriggerTimeTicks, statusList);

				// 주변 공격에서 이 타이밍이 잡혀있는데 실제 데미지 받는 타이밍이 지연되어 공격에 성공했지만 맞기 전에 공격대상이 죽어버리는 경우 처리
				if(otherObj.afterHP <= 0)
				{
					otherObj.attackerList.Remove(this);

					if(_targetList[i] == _attackFirstTargetUnit)
					{
						_attackFirstTargetUnit = null;
					}
				}
			}

			for(int i = 0 ; i < addedIndexList.Count ; ++i)
			{
				int addedIndex = addedIndexList[i];
				// The cooldown length comes from the base effect row, not the level-adjusted one.
				// reStartTime is in seconds and is converted to ticks.
				TableUnitStatusEffectData statusData = TableUnitStatusEffect.GetData(_statusEffectDataList.statusEffectStatList[addedIndex]);
				if(statusData.reStartTime > 0)
				{
					long cooltTimeTicks = (long)(statusData.reStartTime * 10000000.0f);
					_statusEffectCoolTimeList.Add(_statusEffectDataList.statusEffectTypeList[addedIndex], new StatusEffectCoolTime(playTimeTicks, cooltTimeTicks));
				}
			}

			// Looks for a new target right after the damage, so the next swing does not start on a
			// unit already projected to die. The NotSearch rule is not consulted here.
			if(ChangeAttackTarget(_attackFirstTargetUnit))
			{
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

		/// <summary>
		/// Each pack loads its table row and takes the special damage, or the building damage when
		/// this unit is a Building, Camp or Guardian. The new effect replaces any same-type effect.
		/// MindControl flips the team on every application; DamageDecrease sets _statusDamage. A
		/// null list does nothing.
		/// </summary>
		public void SetStatusEffectSequence(List<StatusEffectPack> statusList, long playTimeTicks, long offsetTimeTicks)
		{
			if(statusList == null)	return;

			StatusEffectPack each = null;
			TableUnitStatusEffectData tableData = null;
			float heritDamage = 0;
			for(int i = 0 ; i < statusList.Count ; ++i)
			{
				each = statusList[i];
				tableData = TableUnitStatusEffect.GetData(each.statusEffectDataNo);

				heritDamage = tableData.specialDamage;
				switch(_summonType)
				{
				case UnitSummonType.Building:
				case UnitSummonType.Camp:
				case UnitSummonType.Guardian:
					heritDamage = tableData.specialBuildingDamage;
					break;
				}
				
				StatusEffect statusEffect = new StatusEffect(each.useUserNo, tableData, heritDamage, playTimeTicks, each.posX);
				
				_statusEffectList[each.statusEffectType] = statusEffect;

				// 조종의 경우 유닛 진영 변경
				if(each.statusEffectType == UnitStatusEffectType.MindControl)
				{
					if(_teamDirection == Protocol.TeamDirection.TEAM_LEFT)
					{
						_teamDirection = Protocol.TeamDirection.TEAM_RIGHT;
					}
					else
					{
						_teamDirection = Protocol.TeamDirection.TEAM_LEFT;
					}
				}
				else if(each.statusEffectType == UnitStatusEffectType.DamageDecrease)
				{
					_statusDamage = tableData.damageValue;
				}

				SetStatusAfterUnitStateChangeAction(each.statusEffectType, offsetTimeTicks);
			}
		}

		/// <summary>
		/// Derived classes can add reactions for other effect types; here only Stun and Knockback
		/// act.
		/// </summary>
		protected virtual void SetStatusAfterUnitStateChangeAction(UnitStatusEffectType statusEffectType, long offsetTimeTicks)
		{
			switch (statusEffectType)
			{
				case UnitStatusEffectType.Stun:
				case UnitStatusEffectType.Knockback:
					{
						// 특수스킬 사용 중 스턴 등 액션 관련 상태이상을 받을 경우 일반상태 초기화 시켜 기본 공격을 시전하게 함.
						if(_curState == UnitState.SpecialIdle
							|| _curState == UnitState.SpecialMove
							|| _curState == UnitState.SpecialAttack)
						{
							_isInvoking = false;
							_isSpecialState = false;
							ResetSpecialCoolTime();
							ChangeState(UnitState.Move);
						}

						break;
					}
				default:
					break;
			}
		}

		/// <summary>
		/// Collects the expired cooldown keys first and removes them afterwards, because removing
		/// entries while enumerating them is not allowed.
		/// </summary>
		protected void UpdateStatusEffectCoolTimeList(long playTimeTicks)
		{
			IDictionaryEnumerator iterElem = (IDictionaryEnumerator)_statusEffectCoolTimeList.GetEnumerator();

			List<UnitStatusEffectType> removeKeyList = new List<UnitStatusEffectType>();

			StatusEffectCoolTime coolTime = null;
			while(iterElem.MoveNext())
			{
				coolTime = iterElem.Value as StatusEffectCoolTime;

				if(coolTime.UpdateCoolTimeAfterFinish(playTimeTicks))
				{
					removeKeyList.Add((UnitStatusEffectType)iterElem.Key);
				}
			}

			for(int n = 0 ; n < removeKeyList.Count ; ++n)
			{
				_statusEffectCoolTimeList.Remove(removeKeyList[n]);
			}
		
		}

		/// <summary>
		/// Rebuilds both rate multipliers from 1.0 each frame, then takes the lowest rate among
		/// active effects. It also expires effects, applies damage over time, moves the unit, and
		/// undoes each side effect when its effect is removed.
		/// </summary>
		protected void UpdateStatusEffect(long playTimeTicks )
		{
			_speedRate = 1.0F;
			_attackSpeedRate = 1.0F;

			List<UnitStatusEffectType> removeKeyList = new List<UnitStatusEffectType>();

			Dictionary<UnitStatusEffectType, StatusEffect>.Enumerator iter = _statusEffectList.GetEnumerator();
			while(iter.MoveNext())
			{
				long offsetTimeTicks = 0;

				// Knockback skips the expiry check; it is removed after its push is applied once.
				if( iter.Current.Key != UnitStatusEffectType.Knockback )
				{
					offsetTimeTicks = iter.Current.Value.UpdateAliveStatusEffectCoolTime(playTimeTicks);

					if( offsetTimeTicks < 0 )
					{
						removeKeyList.Add(iter.Current.Key);
						continue;
					}
				}
				
				float dotHp = iter.Current.Value.UpdateDotHp(playTimeTicks);
				if( dotHp > 0 )
				{
					// Damage over time goes through UpdateHp with a zero trigger time, so it
					// applies at once and updates the projection too.
					UpdateHp(playTimeTicks, offsetTimeTicks, dotHp, iter.Current.Value.useUserNo);
				}

				_curPositionX += iter.Current.Value.UpdatePosition(playTimeTicks, _curPositionX, this);//상태이상(마인드컨트롤)

				//상태이상(넉백)이동
				if( iter.Current.Value.knockbackPow > 0 )
				{
					// The unit is pushed away from the effect's source x. For example, at x 400
					// with the source at 500 and a power of 60, it ends at 340, clamped to the
					// line's limit.
					if( _curPositionX < iter.Current.Value.objPostionX )
					{
						//상태이상 넉백 타겟이 소환 주체(요새+유닛들) 우측에 있을 경우.
						_curPositionX = _curPositionX - iter.Current.Value.knockbackPow;

						//상태이상 넉백 위치가 맵시작 위치보다 작으면 맵시작위치로 최종 넉백위치 보정
						if( _curPositionX < GSingleton<FENNODEX.StageManager>.instance.GetLineLimitPosition(_curLine, false) )//넉백 이동후 위치좌표에 대한 보정.
						{
							_curPositionX = GSingleton<FENNODEX.StageManager>.instance.GetLineLimitPosition(_curLine, false);
						}
					}
					else
					{
						//상태이상 넉백 타겟이 소환 주체(요새+유닛들) 좌측에 있을 경우.
						_curPositionX = _curPositionX + iter.Current.Value.knockbackPow;

						//상태이상 넉백 위치가 맵끝 위치보다 크면 맵끝위치로 최종 넉백위치 보정
						if( _curPositionX > GSingleton<FENNODEX.StageManager>.instance.GetLineLimitPosition(_curLine, true) )//넉백 이동후 위치좌표에 대한 보정.
						{
							_curPositionX = GSingleton<FENNODEX.StageManager>.instance.GetLineLimitPosition(_curLine, true);
						}
					}

					//상태이상 넉백 이동완료 이후 제거. (유닛 icon상태 원복)
					removeKeyList.Add(iter.Current.Key);
				}

				// For example, two slows of 0.7 and 0.5 leave a speed rate of 0.5. Effects that
				// expired this frame hit the continue and do not count.
				if(_speedRate > iter.Current.Value.moveSpeedRate)
				{
					_speedRate = iter.Current.Value.moveSpeedRate;
				}
				
				if(_attackSpeedRate > iter.Current.Value.attackSpeedRate)
				{
					_attackSpeedRate = iter.Current.Value.attackSpeedRate;
				}
			}

			// Undoes side effects: MindControl restores the original team, DamageDecrease resets
			// _statusDamage to -1, and Stun or Knockback clear both attack targets so they are
			// picked again.
			for(int i = 0; i < removeKeyList.Count; i++)
			{
				if(removeKeyList[i] == UnitStatusEffectType.MindControl)
				{
					_teamDirection = _originTeamDirection;
				}
				else if(removeKeyList[i] == UnitStatusEffectType.DamageDecrease)
				{
					_statusDamage = -1;
				}
				else if(removeKeyList[i] == UnitStatusEffectType.Stun || removeKeyList[i] == UnitStatusEffectType.Knockback)
				{
					_attackFirstTargetUnit = null;
					_specialFirstTargetUnit = null;
				}

				//상태이상(넉백) 리스트삽입을 프레임 갱신처리에 따라 상단에 설정해주어야 한다.(포지션 갱신)
				_statusEffectList.Remove(removeKeyList[i]);

			}
		}

		/// <summary>
		/// A null target keeps the previous delay.
		/// </summary>
		protected void SetAttackBulletTriggerTime(InGameObjDataBase target)
		{
			if(target == null)
			{
				return;
			}

			_attackDamageTriggerTimeTicks = GetAttackBulletTriggerTime(target);
		}

		protected void SetSpecialBulletTriggerTime(InGameObjDataBase target)
		{
			if(target == null)
			{
				return;
			}

			_specialDamageTriggerTimeTicks = GetSpecialBulletTriggerTime(target);
		}

		/// <summary>
		/// Starts from the base delay. With no bullet list the delay is zero, so the hit is
		/// immediate. Each Forward entry scales the delay by the distance over the standard
		/// distance, and several Forward entries compound. For example, 2,000,000 ticks at distance
		/// 300 against a standard of 600 gives 1,000,000.
		/// </summary>
		private long GetAttackBulletTriggerTime(InGameObjDataBase target)
		{
			long triggerTime = (long)(_attackDamageTriggerTime * 10000000.0F);

			if(_attackBulletMoveTypeList != null)
			{
				for(int i = 0; i < _attackBulletMoveTypeList.Count; i++)
				{
					if(_attackBulletMoveTypeList[i] != BulletMoveType.Forward)
					{
						continue;
					}

					float distance = Mathf.Abs(curResourcePositionX - target.curResourcePositionX);
					float standardDistance = GSingleton<StageManager>.instance.GetBulletSpeedStandardDistance();
					float rate = distance / standardDistance;

					triggerTime = (long)(triggerTime * rate);
				}
			}
			else
			{
				triggerTime = 0;
			}

			return triggerTime;
		}

		/// <summary>
		/// Same calculation as the attack version, using the special delay and the special bullet
		/// list.
		/// </summary>
		private long GetSpecialBulletTriggerTime(InGameObjDataBase target)
		{
			long triggerTime = (long)(_specialDamageTriggerTime * 10000000.0F);

			if(_specialBulletMoveTypeList != null)
			{
				for(int i = 0; i < _specialBulletMoveTypeList.Count; i++)
				{
					if(_specialBulletMoveTypeList[i] == BulletMoveType.Forward)
					{
						float distance = Mathf.Abs(curResourcePositionX - target.curResourcePositionX);
						float standardDistance = GSingleton<StageManager>.instance.GetBulletSpeedStandardDistance();
						float rate = distance / standardDistance;

						triggerTime = (long)(triggerTime * rate);
					}
				}
			}
			else
			{
				triggerTime = 0;
			}

			return triggerTime;
		}

		/// <summary>
		/// Replays every pending pack against the after values, which the caller has just set equal
		/// to the current values.
		/// </summary>
		private void ResetSyncShieldAndHP()
		{
			for(int i = 0; i < _gainDamagePackList.Count; i++)
			{
				AdjustAfterHP(-_gainDamagePackList[i].deltaHP);
			}
		}

		/// <summary>
		/// Raises both the current and the max shield, then rebuilds the projection from the
		/// current values plus the pending hits, so queued damage is measured against the larger
		/// shield.
		/// </summary>
		public void AddShieldHP(float addValue)
		{
			_curShieldHP += addValue;
			_curMaxShieldHP += addValue;

			_afterShieldHP = _curShieldHP;
			_afterHP = _curHP;

			ResetSyncShieldAndHP();

			if(GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
			{
				QUADABEX.Debug.LogWarning("=== Target : " + _tableUnitData.no.ToString() + " / prevShield : ??? / AddShield : " + addValue.ToString() + " / curShield : " + _curShieldHP.ToString() + " ===");
			}
		}

		/// <summary>
		/// Damage goes to the projected shield while any remains, and damage beyond the shield is
		/// dropped for that hit: a shield of 20 hit for 50 ends at 0 with HP unchanged. Healing, or
		/// damage when no shield is left, changes HP, which is capped at base HP but has no lower
		/// bound.
		/// </summary>
		public void AdjustAfterHP(float deltaValue)
		{
			if(deltaValue < 0 && _afterShieldHP > 0)
			{
				_afterShieldHP += deltaValue;
				if(_afterShieldHP < 0)
				{
					_afterShieldHP = 0;
				}

				return;
			}

			_afterHP += deltaValue;

			if(_afterHP > _tableUnitStatData.baseHp)
			{
				_afterHP = _tableUnitStatData.baseHp;
			}
		}

		/// <summary>
		/// Same rules as AdjustAfterHP, applied to the current values. When the shield breaks, the
		/// max shield returns to its original value, which drops any bonus added by AddShieldHP.
		/// </summary>
		public void AdjustCurrentHP(float deltaValue)
		{
			if(deltaValue < 0 && _curShieldHP > 0) 
			{
				_curShieldHP += deltaValue;

				if(_curShieldHP <= 0) 
				{
                    _curShieldHP = 0;
					_curMaxShieldHP = _originMaxShieldHP;
				}

				return;
			}

			_curHP += deltaValue;

			if(_curHP > _tableUnitStatData.baseHp)
			{
				_curHP = _tableUnitStatData.baseHp;
			}
		}
	}
}
