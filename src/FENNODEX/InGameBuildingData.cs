/*
 * Handles stationary buildings in battle. The constructor places the building half a tile off its
 * tile and mirrors the tile number for the enemy side. Every frame, HP drains at a constant rate
 * that empties baseHp over buildingLifeTime seconds. Summoning leads to Attack if SearchingEnemy
 * finds the nearest attackable non-spell unit within the reach band, and to Move otherwise. In
 * Move the building only searches again. Attack runs the cooldown, faces the target, fires the
 * delegate and the optional multi-trigger countdowns, and returns to Move when the target leaves
 * reach or is replaced without a new one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using Protocol;

namespace FENNODEX
{
	public class InGameBuildingData : InGameObjDataBase
	{
		/// <summary>
		/// Play time of the last HP drain; it starts at creation, so the first drain covers the
		/// time since the building was created.
		/// </summary>
		private Int64 _prevDecreaseTimeTicks;
		/// <summary>
		/// HP lost per second of play.
		/// </summary>
		private Single _hpDecreaseRate;

		public InGameBuildingData(SortedDictionary<UInt64, InGameSummonDataBase> fieldUnitList, UInt64 objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// The team comes from the spawning user's record, so data.userNo must be registered in
			// StorageBattle.
			TeamDirection teamDirection = GSingleton<StorageBattle>.instance.GetUserData(data.userNo).inGameUserData.teamDirection;
			if (GSingleton<StorageBattle>.instance.alliesTeamDirection == teamDirection)
			{
				_curTileNo = data.tileNo;
				List<UserData> enemiesList = GSingleton<StorageBattle>.instance.GetEnemiesList();
				// Takes the first enemy, so the enemy list must not be empty.
				_lastAttackerUserNo = enemiesList[0].userNo;
				// E.g. a tileSize of 100 moves the building 50 units to the left of its tile
				// position.
				_curPositionX -= (int)(((float)tileSize) * 0.5f);
			}
			else
			{
				// tileCountList is indexed by line minus one, so lines start at 1. The tile is
				// mirrored: a line of 10 tiles and tileNo 2 give tile 7.
				int stageTileNoCount = (int)GSingleton<StageManager>.instance.curStageData.tileCountList[(int)_curLine - 1];
				_curTileNo = stageTileNoCount - data.tileNo - 1;
				_lastAttackerUserNo = GSingleton<StorageBattle>.instance.myUserNo;
				_curPositionX += (int)(((float)tileSize) * 0.5f);
			}

			_prevDecreaseTimeTicks = _creationTimeTicks;
			// Per-second rate; e.g. baseHp 300 and a buildingLifeTime of 60 drain 5 HP per second.
			_hpDecreaseRate = _tableUnitStatData.baseHp / _tableUnitData.buildingLifeTime;

			// Logs the final X on every construction.
			QUADABEX.Debug.LogWarning(_objSeqNo + " ----------------Building _curPositionX : " + _curPositionX);
		}

		protected override void OnPreSummoning()
		{
			// Speed is zeroed before the base runs, so the building cannot move.
			_speed = 0.0f;

			base.OnPreSummoning();
		}

		protected override void OnSummoning()
		{
			base.OnSummoning();
		}

		protected override void OnMove()
		{
			ResetSpeed();

			base.OnMove();
		}

		protected override void OnDead()
		{
			_speed = 0.0f;

			base.OnDead();
		}

		protected override void FrameMove(Int64 deltaTimeTicks, Int64 playTimeTicks)
		{
			base.FrameMove(deltaTimeTicks, playTimeTicks);

			// The drain runs after the base frame logic on every frame, whatever the state.
			ReduceLifeTime(playTimeTicks);
		}

		private void ReduceLifeTime(Int64 playTimeTicks)
		{
			Int64 elapsedTimeTicks = playTimeTicks - _prevDecreaseTimeTicks;
			// If the play time is equal to or earlier than the last drain, neither HP nor the
			// timestamp changes.
			if (elapsedTimeTicks <= 0)
				return;

			_prevDecreaseTimeTicks = playTimeTicks;

			// Elapsed ticks become seconds; e.g. 5,000,000 ticks (0.5 s) at 10 HP per second
			// removes 5 HP.
			Single decreaseHP = _hpDecreaseRate * ((Single)elapsedTimeTicks / 10000000.0f);

			// The after-HP and the current HP both drop by the same amount.
			AdjustAfterHP(-decreaseHP);
			AdjustCurrentHP(-decreaseHP);
		}

		protected override void UpdateDamagePack(Int64 deltaTimeTicks, Int64 playTimeTicks)
		{
			base.UpdateDamagePack(deltaTimeTicks, playTimeTicks);
		}

        protected override InGameObjDataBase SearchingEnemy()
        {
            _targetList.Clear();
            // With a max reach of zero or less the building never gets a target; _targetList is
            // still cleared first.
            if (_attackMaxReach <= 0.0f)
            {
                return null;
            }

            // A linear scan keeps the closest unit. Because the comparison is strict, a tie keeps
            // the unit found first in the sorted dictionary's ascending sequence-number order.
            int distance = Int32.MaxValue;
            UInt64 seqNo = 0;
            IDictionaryEnumerator fieldUnitEnumerator = (IDictionaryEnumerator)_fieldUnitList.GetEnumerator();
            InGameObjDataBase result = null;
            while (fieldUnitEnumerator.MoveNext())
            {
                InGameSummonDataBase unit = (InGameSummonDataBase)fieldUnitEnumerator.Value;
                // Spell summons are never targets.
                if (unit.summonType == UnitSummonType.Spell)
                {
                    continue;
                }

                InGameObjDataBase enemyData = fieldUnitEnumerator.Value as InGameObjDataBase;
                if (IsAttackableMainTargetCheck(this, enemyData))
                {
                    int distanceTemp = Mathf.Abs(enemyData.curPositionX - _curPositionX);
                    // Both reach bounds are inclusive: a unit at exactly min or max reach is
                    // accepted.
                    if (distanceTemp < _attackMinReach || distanceTemp > _attackMaxReach)
                    {
                        continue;
                    }

                    if (distance > distanceTemp)
                    {
                        distance = distanceTemp;
                        seqNo = enemyData.objSeqNo;
                        result = enemyData;
                    }
                }
            }
            return result;
        }

        protected override void UpdateSummoning(Int64 deltaTimeTicks, Int64 playTimeTicks)
		{
			Int64 overTimeTicks = _creationTimeTicks - playTimeTicks;
			if (overTimeTicks > 0)
			{
				return;
			}

			// The target found when summoning ends decides between Attack and Move.
			_attackFirstTargetUnit = SearchingEnemy();
			_isInvoking = false;
			InitializeAttackCoolTime(overTimeTicks);

			// Reporter logs are written only when the config handler has them turned on.
			if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				String log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", overTimeTicks.ToString());
				QUADABEX.Debug.LogSave(log);
			}

			if (_attackFirstTargetUnit != null)
			{
				// Adds this building to the target's attackerList before it switches to Attack.
				_attackFirstTargetUnit.attackerList.Add(this);
				ChangeState(UnitState.Attack);
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					String log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());
					QUADABEX.Debug.LogSave(log);
				}
			}
			else
			{
				ChangeState(UnitState.Move);
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					String log = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
					QUADABEX.Debug.LogSave(log);
				}
			}
		}

        protected override void UpdateMove(Int64 deltaTimeTicks, Int64 playTimeTicks)
        {
            // Keeps adding up the time spent in Move; it decides how the cooldown starts once a
            // target appears.
            _movingCheckTime += deltaTimeTicks;

            // Buildings with an attackSpeed of 0 or less never search, so they stay in Move.
            if (_tableUnitData.attackSpeed > 0)
            {
                _attackFirstTargetUnit = SearchingEnemy();

                if (_attackFirstTargetUnit != null)
                {
                    _attackFirstTargetUnit.attackerList.Add(this);

                    _isInvoking = false;
                    // The threshold is attackSpeed in ticks minus the invoking lead. E.g. 2 s with
                    // a lead of 5,000,000 gives 15,000,000. Then 16,000,000 ticks in Move uses
                    // InitializeAttackCoolTime(0), while 8,000,000 uses
                    // ResetAttackCoolTime(-8,000,000).
                    if (_movingCheckTime >= (Int64)(_tableUnitData.attackSpeed * 10000000.0f) - _attackInvokingTimeTicks)
                    {
                        InitializeAttackCoolTime(0);
                    }
                    else
                    {
                        ResetAttackCoolTime(-_movingCheckTime);
                    }

                    ResetSpecialCoolTime();

                    ChangeState(UnitState.Attack);
                }
            }
        }

        protected override void UpdateAttack(Int64 deltaTimeTicks, Int64 playTimeTicks)
        {
            // When ChangeAttackTarget returns true, NotSearch units drop to Move. Other units
            // search again and drop to Move only when nothing is in reach.
            if (ChangeAttackTarget(_attackFirstTargetUnit))
            {
                if (_tableUnitData.targetDeadReSearchType == TargetDeadReSearchType.NotSearch)
                {
                    _attackFirstTargetUnit = null;
                    ChangeState(UnitState.Move);
                    return;
                }
                else
                {
                    _attackFirstTargetUnit = SearchingEnemy();
                    if (_attackFirstTargetUnit != null)
                    {
                        _attackFirstTargetUnit.attackerList.Add(this);
                    }
                    else
                    {
                        ChangeState(UnitState.Move);
                        return;
                    }
                }
            }

            Int64 coolOffsetTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);

            if (!_isInvoking)
            {
                if (coolOffsetTimeTicks <= _attackInvokingTimeTicks)
                {
                    // The building turns toward the target just before the delegate fires; a
                    // target at the same X gives left.
                    if (_attackFirstTargetUnit.curPositionX > _curPositionX)
                    {
                        _curDirection = UnitDirection.right;
                    }
                    else
                    {
                        _curDirection = UnitDirection.left;
                    }

                    SetAttackBulletTriggerTime(_attackFirstTargetUnit);

                    if (_attackDelegate != null)
                    {
                        _attackDelegate();
                    }
                    _isInvoking = true;

                    // Each multi-attack time in seconds becomes a tick countdown, and the list is
                    // rebuilt on every invoke.
                    _multiTriggerTickList.Clear();
                    for (int i = 0; i < _multiAttackTriggerTimeList.Count; ++i)
                    {
                        _multiTriggerTickList.Add((Int64)(_multiAttackTriggerTimeList[i] * 10000000.0f));
                    }
                }
            }

            // The countdowns run down every frame, separately from the main cooldown.
            for (int i = 0; i < _multiTriggerTickList.Count; ++i)
            {
                _multiTriggerTickList[i] -= deltaTimeTicks;
            }

            Int64 curTriggerTicks = coolOffsetTimeTicks;
            // While countdowns remain, the front entry decides when to fire instead of the
            // cooldown offset. Only index 0 is checked, so entries fire in list order.
            if (_multiTriggerTickList.Count > 0)
            {
                curTriggerTicks = _multiTriggerTickList[0];
            }

            if (curTriggerTicks <= 0)
            {
                if (_multiTriggerTickList.Count > 0)
                {
                    _multiTriggerTickList.RemoveAt(0);
                }

                // The cooldown is reset only on the first trigger after an invoke. Later
                // multi-triggers in the same cycle find _isInvoking already false and fire without
                // a reset.
                if (_isInvoking)
                {
                    ResetAttackCoolTime(curTriggerTicks);
                }
                _isInvoking = false;
                // Receives the cooldown offset, not curTriggerTicks, even when a multi-trigger
                // fired.
                PullTheAttackTrigger(playTimeTicks, coolOffsetTimeTicks);

                if (_attackFirstTargetUnit != null)
                {
                    int distance = Mathf.Abs(_attackFirstTargetUnit.curPositionX - _curPositionX);
                    // After firing, a target outside the inclusive reach band is dropped and the
                    // building returns to Move.
                    if (_attackMinReach > distance || distance > _attackMaxReach)
                    {
                        _attackFirstTargetUnit = null;
                        ChangeState(UnitState.Move);
                    }
                }
            }
        }
    }
}
