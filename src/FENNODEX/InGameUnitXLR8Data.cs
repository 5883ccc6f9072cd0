/*
 * Runs one field unit through a per-frame state machine that adds a special wind-up, dash and
 * strike to the usual move-and-attack loop. UpdateState first runs the shared updates, then hands
 * control to one handler for the current state, and the handlers move the unit between Move,
 * Attack, SpecialIdle, SpecialMove and SpecialAttack. A special sequence can start only after the
 * special cooldown has run out and IsSpecialAttackPossible finds an enemy within the action range,
 * and a normal target in reach always wins over it. The unit waits in SpecialIdle, dashes in
 * SpecialMove until it is within strike range, then lands one scaled hit in SpecialAttack before
 * going back to Attack or Move. Each path in this class that leaves a special state restarts the
 * cooldown, and the cooldown counts down every frame in UpdateState. Every timer is in ticks,
 * 10,000,000 per second, converted from second values in the unit's table property list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class InGameUnitXLR8Data : InGameUnitData
    {
        /// <summary>
        /// Largest x-distance at which IsSpecialAttackPossible will pick a special target, in
        /// position units (table tiles times tileSize); e.g. 3 tiles at tileSize 100 gives 300.
        /// </summary>
        private float _specialActionTriggerRange;
        /// <summary>
        /// A multiplier on GetAttackDamage for the special hit, not a flat damage amount.
        /// </summary>
        private float _specialAttackDamage;
        /// <summary>
        /// Wind-up left in SpecialIdle before the dash starts; it runs down faster or slower with
        /// _attackSpeedRate.
        /// </summary>
        private long _specialAttackWaitTimeTicks;
        /// <summary>
        /// Speed multiplier used only while dashing in UpdateSpecialMove.
        /// </summary>
        private float _specialActionIncreaseValue;
        /// <summary>
        /// Distance to the special target at which the dash stops and SpecialAttack begins.
        /// </summary>
        private float _specialAttackTriggerRange;
        /// <summary>
        /// Ticks left before another special sequence may start; it falls every frame and may go
        /// below zero, which IsSpecialAttackPossible treats the same as zero.
        /// </summary>
        private long _specialStatePossibleCoolTimeTicks;

        /// <summary>
        /// Reads table properties 1 to 4 once; the two tick timers from properties 0 and 5 stay at
        /// zero until UpdateSummoning resets them, so the property list needs at least six entries.
        /// </summary>
        public InGameUnitXLR8Data(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
          : base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
        {
            this._specialActionTriggerRange = Convert.ToSingle(this._tableUnitData.propertyValueList[1]) * tileSize;
            this._specialAttackDamage = Convert.ToSingle(this._tableUnitData.propertyValueList[2]);
            this._specialAttackTriggerRange = Convert.ToSingle(this._tableUnitData.propertyValueList[3]) * tileSize;
            this._specialActionIncreaseValue = Convert.ToSingle(this._tableUnitData.propertyValueList[4]);
        }

        private void ResetSpecialStatePossibleCoolTime()
        {
            // Converts the table's seconds to ticks; e.g. 2.5 s becomes 25,000,000 ticks, with any
            // fraction of a tick truncated.
            this._specialStatePossibleCoolTimeTicks = (long)(Convert.ToSingle(this._tableUnitData.propertyValueList[5]) * 10000000f);
        }

        private void UpdateSpecialStatePossibleCoolTime(long deltaTimeTicks)
        {
            // No lower bound is applied, so time spent in any state counts toward the cooldown.
            this._specialStatePossibleCoolTimeTicks -= deltaTimeTicks;
        }

        private void ResetSpecialAttackWaitTime()
        {
            // Property 0 is the SpecialIdle wind-up in seconds, scaled to ticks the same way.
            this._specialAttackWaitTimeTicks = (long)(Convert.ToSingle(this._tableUnitData.propertyValueList[0]) * 10000000f);
        }

        /// <summary>
        /// Picks the nearest attackable non-spell unit within the special action range and records
        /// it as the special target; returns false while the cooldown is positive or when no unit
        /// qualifies.
        /// </summary>
        private bool IsSpecialAttackPossible()
        {
            if (this._specialStatePossibleCoolTimeTicks > 0L)
                return false;
            // Starting at int.MaxValue lets the first unit in range win the comparison.
            int minDistance = int.MaxValue;
            // The SortedDictionary enumerator also implements IDictionaryEnumerator, and entries
            // arrive in ascending key order, so on equal distances the unit with the lower key is
            // kept because the comparison below is strict.
            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)this._fieldUnitList.GetEnumerator();
            InGameObjDataBase nearestUnit = (InGameObjDataBase)null;
            while (enumerator.MoveNext())
            {
                if (((InGameSummonDataBase)enumerator.Value).summonType != QUADABEX.UnitSummonType.Spell)
                {
                    InGameObjDataBase unit = enumerator.Value as InGameObjDataBase;
                    if (this.IsAttackableMainTargetCheck((InGameHitDataBase)this, unit))
                    {
                        int distance = Mathf.Abs(unit.curPositionX - this._curPositionX);
                        // Example: range 300 with candidates at distances 250 then 120: 250 is
                        // taken first, then replaced by 120; a unit at 350 is never taken.
                        if ((double)this._specialActionTriggerRange >= (double)distance && minDistance > distance)
                        {
                            minDistance = distance;
                            nearestUnit = unit;
                        }
                    }
                }
            }
            if (nearestUnit == null)
                return false;
            // On success the chosen unit becomes the special target and this unit is added to its
            // attackerList, which happens on every true result.
            this._specialFirstTargetUnit = nearestUnit;
            this._specialFirstTargetUnit.attackerList.Add((InGameObjDataBase)this);
            return true;
        }

        /// <summary>
        /// Per-frame entry point; returns the state the unit is in after this frame.
        /// </summary>
        public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
        {
            // A live unit whose HP reached zero switches to Dead and skips every other update this
            // frame, timers included; states ordered at or after Dead in UnitState are not changed
            // here.
            if (this._curState < UnitState.Dead && this.curHP <= 0.0)
            {
                this.ChangeState(UnitState.Dead);
                return this._curState;
            }
            // These shared updates run before the state handler, and the special cooldown counts
            // down here whatever the current state is.
            this.UpdateDamagePack(deltaTimeTicks, playTimeTicks);
            this.FrameMove(deltaTimeTicks, playTimeTicks);
            this.UpdateStatusEffectCoolTimeList(playTimeTicks);
            this.UpdateStatusEffect(playTimeTicks);
            this.UpdateSpecialStatePossibleCoolTime(deltaTimeTicks);
            // With a speed rate of zero or less no state handler runs, but the timers above still
            // advance.
            if (this._speedRate > 0.0)
            {
                switch (this._curState)
                {
                    case UnitState.PreSummoning:
                        this.UpdatePreSummoning(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.Summoning:
                        this.UpdateSummoning(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.Move:
                        this.UpdateMove(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.Attack:
                        this.UpdateAttack(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.SpecialIdle:
                        this.UpdateSpecialIdle(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.SpecialAttack:
                        this.UpdateSpecialAttack(deltaTimeTicks, playTimeTicks);
                        break;
                    case UnitState.SpecialMove:
                        this.UpdateSpecialMove(deltaTimeTicks, playTimeTicks);
                        break;
                }
            }
            return this._curState;
        }

        protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
        {
            // Zero or negative once the creation time has passed, and its size is how late this
            // frame is; e.g. creation at 10,000,000 and play time 10,500,000 gives -500,000 ticks.
            long offsetTicks = this._creationTimeTicks - playTimeTicks;
            if (offsetTicks > 0L)
                return;
            // Every timer is reset before any branch below, so the special cooldown is full when
            // the checks run.
            this._trackingTargetUnit = this.SearchingEnemy();
            this._isInvoking = false;
            this.InitializeAttackCoolTime(offsetTicks);
            this.ResetSpecialCoolTime();
            this.ResetSpecialAttackWaitTime();
            this.ResetSpecialStatePossibleCoolTime();
            if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
            {
                string message = Util.StringFormat(new string[] { "PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", this._objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", offsetTicks.ToString() });
                QUADABEX.Debug.LogSave(message);
            }
            if (this._trackingTargetUnit != null)
            {
                if (this.IsTrackingTargetAttackPossible())
                {
                    this._attackFirstTargetUnit = this._trackingTargetUnit;
                    this._attackFirstTargetUnit.attackerList.Add((InGameObjDataBase)this);
                    this.ChangeState(UnitState.Attack);
                    // The early returns here and below only skip the report log; the state change
                    // has already been made.
                    if (!GSingleton<PJConfigHandler>.instance.IsReporterOn())
                        return;
                    string message = Util.StringFormat(new string[] { "PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", this._objSeqNo.ToString(), "\tAttack Target : ", this._attackFirstTargetUnit.objSeqNo.ToString() });
                    QUADABEX.Debug.LogSave(message);
                }
                else if (this.IsSpecialAttackPossible())
                {
                    this.ChangeState(UnitState.SpecialIdle);
                }
                else
                {
                    // Makes up the distance missed since the creation time: speed 200 and an
                    // offset of -5,000,000 ticks (0.5 s) moves 100 units before the switch to
                    // Move.
                    this.UpdateObjPosition((int)(this._speed * ((float)(-offsetTicks) / 10000000f)));
                    this.ChangeState(UnitState.Move);
                    if (!GSingleton<PJConfigHandler>.instance.IsReporterOn())
                        return;
                    string message = Util.StringFormat(new string[] { "PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", this._objSeqNo.ToString(), "\tMove" });
                    QUADABEX.Debug.LogSave(message);
                }
            }
            else if (this.IsSpecialAttackPossible())
            {
                this.ChangeState(UnitState.SpecialIdle);
            }
            else
            {
                this.UpdateObjPosition((int)(this._speed * ((float)(-offsetTicks) / 10000000f)));
                this.ChangeState(UnitState.Move);
                if (!GSingleton<PJConfigHandler>.instance.IsReporterOn())
                    return;
                string message = Util.StringFormat(new string[] { "PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", this._objSeqNo.ToString(), "\tMove" });
                QUADABEX.Debug.LogSave(message);
            }
        }

        /// <summary>
        /// Handles one frame of normal attacking: retargets if needed, starts the wind-up when the
        /// cooldown enters the invoking window, fires on the earliest pending trigger, then leaves
        /// Attack when the target is out of reach.
        /// </summary>
        protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks)
        {
            // When ChangeAttackTarget returns true for the current target a new one is searched
            // for, and units set to NotSearch stop attacking and walk on.
            if (this.ChangeAttackTarget(this._attackFirstTargetUnit))
            {
                this._trackingTargetUnit = this.SearchingEnemy();
                if (this._tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
                {
                    this._attackFirstTargetUnit = (InGameObjDataBase)null;
                    this.ChangeState(UnitState.Move);
                    return;
                }
                else if (this._trackingTargetUnit != null)
                {
                    // When the new target is out of normal reach, a special sequence is preferred
                    // over walking.
                    if (!this.IsTrackingTargetAttackPossible())
                    {
                        if (this.IsSpecialAttackPossible())
                        {
                            this.ResetSpecialAttackWaitTime();
                            this.ChangeState(UnitState.SpecialIdle);
                            return;
                        }
                        this._attackFirstTargetUnit = (InGameObjDataBase)null;
                        this.ChangeState(UnitState.Move);
                        return;
                    }
                    this._attackFirstTargetUnit = this._trackingTargetUnit;
                    this._attackFirstTargetUnit.attackerList.Add((InGameObjDataBase)this);
                }
                else
                {
                    if (this.IsSpecialAttackPossible())
                    {
                        this.ResetSpecialAttackWaitTime();
                        this.ChangeState(UnitState.SpecialIdle);
                        return;
                    }
                    this._attackFirstTargetUnit = (InGameObjDataBase)null;
                    this.ChangeState(UnitState.Move);
                    return;
                }
            }
            // Remaining cooldown ticks after this frame's time is taken off.
            long attackCoolTime = this.UpdateAttackCoolTime(deltaTimeTicks);
            // The wind-up starts once, when the remaining cooldown enters the invoking window;
            // _isInvoking keeps it from starting again on later frames.
            if (!this._isInvoking && attackCoolTime <= this._attackInvokingTimeTicks)
            {
                this._curDirection = this._attackFirstTargetUnit.curPositionX <= this._curPositionX ? UnitDirection.left : UnitDirection.right;
                this.SetAttackBulletTriggerTime(this._attackFirstTargetUnit);
                if (this._attackDelegate != null)
                    this._attackDelegate();
                this._isInvoking = true;
                this._multiTriggerTickList.Clear();
                // Trigger offsets are stored in seconds; e.g. [0.2, 0.4] become 2,000,000 and
                // 4,000,000 ticks.
                for (int index = 0; index < this._multiAttackTriggerTimeList.Count; ++index)
                    this._multiTriggerTickList.Add((long)(this._multiAttackTriggerTimeList[index] * 10000000f));
            }
            // Every pending trigger counts down each frame, including after the first one has
            // fired.
            for (int index = 0; index < this._multiTriggerTickList.Count; ++index)
                this._multiTriggerTickList[index] -= deltaTimeTicks;
            // With no trigger list the cooldown itself decides when the hit lands; otherwise only
            // the earliest trigger does.
            long matchTimeTicks = attackCoolTime;
            if (this._multiTriggerTickList.Count > 0)
                matchTimeTicks = this._multiTriggerTickList[0];
            if (matchTimeTicks > 0L)
                return;
            if (this._multiTriggerTickList.Count > 0)
                this._multiTriggerTickList.RemoveAt(0);
            // Only the first hit of a wind-up restarts the cooldown; later triggers from the same
            // list find _isInvoking false and leave the cooldown alone.
            if (this._isInvoking)
                this.ResetAttackCoolTime(attackCoolTime);
            this._isInvoking = false;
            // matchTimeTicks is zero or negative here: how far past its due time the hit is.
            this.PullTheAttackTrigger(playTimeTicks, matchTimeTicks);
            // Stops here if the target was cleared during the hit.
            if (this._attackFirstTargetUnit == null)
                return;
            int distance = Mathf.Abs(this._attackFirstTargetUnit.curPositionX - this._curPositionX);
            // Example: with reach 50 to 200, a distance of 150 keeps attacking and 250 leaves
            // Attack.
            if (this._attackMinReach <= distance && distance <= this._attackMaxReach)
                return;
            if (this.IsSpecialAttackPossible())
            {
                this.ResetSpecialAttackWaitTime();
                this.ChangeState(UnitState.SpecialIdle);
            }
            else
            {
                this._attackFirstTargetUnit = (InGameObjDataBase)null;
                this.ChangeState(UnitState.Move);
            }
        }

        /// <summary>
        /// Advances a walking unit: a unit that can attack first looks for a normal target, then a
        /// special one, and only if neither applies does it step forward and check the line limit.
        /// </summary>
        protected override void UpdateMove(long deltaTimeTicks, long playTimeTicks)
        {
            // Time spent walking, used below to work out how much of the attack cooldown has
            // already passed.
            this._movingCheckTime += deltaTimeTicks;
            // Units with an attackSpeed of zero or less never search for targets and only walk.
            if (this._tableUnitData.attackSpeed > 0.0)
            {
                if (this._trackingTargetUnit != null)
                {
                    if (this.IsTrackingPossible())
                    {
                        if (this.IsTrackingTargetAttackPossible())
                        {
                            this._attackFirstTargetUnit = this._trackingTargetUnit;
                            this._attackFirstTargetUnit.attackerList.Add((InGameObjDataBase)this);
                            this._isInvoking = false;
                            // Example: attackSpeed 1.5 s gives 15,000,000 ticks, and with
                            // 3,000,000 invoking ticks the threshold is 12,000,000; after 0.5 s of
                            // walking the else branch passes -5,000,000 to ResetAttackCoolTime,
                            // while after 13,000,000 the cooldown is initialised from zero.
                            if (this._movingCheckTime >= (long)(this._tableUnitData.attackSpeed * 10000000f) - this._attackInvokingTimeTicks)
                                this.InitializeAttackCoolTime(0L);
                            else
                                this.ResetAttackCoolTime(-this._movingCheckTime);
                            this.ResetSpecialCoolTime();
                            this.ChangeState(UnitState.Attack);
                            return;
                        }
                        if (this.IsSpecialAttackPossible())
                        {
                            this.ResetSpecialCoolTime();
                            this.InitializeAttackCoolTime(0L);
                            this.ResetSpecialAttackWaitTime();
                            this.ChangeState(UnitState.SpecialIdle);
                            return;
                        }
                    }
                    else
                    {
                        // A target that can no longer be tracked is dropped, so a later frame
                        // searches again.
                        this._trackingTargetUnit = (InGameObjDataBase)null;
                        if (this.IsSpecialAttackPossible())
                        {
                            this.ResetSpecialCoolTime();
                            this.InitializeAttackCoolTime(0L);
                            this.ResetSpecialAttackWaitTime();
                            this.ChangeState(UnitState.SpecialIdle);
                            return;
                        }
                    }
                }
                else
                {
                    this._trackingTargetUnit = this.SearchingEnemy();
                    if (this._trackingTargetUnit != null)
                    {
                        if (this.IsTrackingTargetAttackPossible())
                        {
                            this._attackFirstTargetUnit = this._trackingTargetUnit;
                            this._attackFirstTargetUnit.attackerList.Add((InGameObjDataBase)this);
                            this._isInvoking = false;
                            if (this._movingCheckTime >= (long)(this._tableUnitData.attackSpeed * 10000000f) - this._attackInvokingTimeTicks)
                                this.InitializeAttackCoolTime(0L);
                            else
                                this.ResetAttackCoolTime(-this._movingCheckTime);
                            this.ResetSpecialCoolTime();
                            this.ChangeState(UnitState.Attack);
                            return;
                        }
                        if (this.IsSpecialAttackPossible())
                        {
                            this.ResetSpecialCoolTime();
                            this.InitializeAttackCoolTime(0L);
                            this.ResetSpecialAttackWaitTime();
                            this.ChangeState(UnitState.SpecialIdle);
                            return;
                        }
                    }
                    else if (this.IsSpecialAttackPossible())
                    {
                        this.ResetSpecialCoolTime();
                        this.InitializeAttackCoolTime(0L);
                        this.ResetSpecialAttackWaitTime();
                        this.ChangeState(UnitState.SpecialIdle);
                        return;
                    }
                }
            }
            // Units with a move speed of zero or less stay where they are even when nothing is in
            // range.
            if (this._tableUnitData.moveSpeed <= 0.0)
                return;
            // Float division turns ticks into seconds; e.g. speed 120 over 500,000 ticks moves 6
            // units, truncated to an int.
            this.UpdateObjPosition((int)(this._speed * (deltaTimeTicks / 10000000f)));
            float limitX = 0.0f;
            // Allied units reach Consume past the limit on the greater-x side and enemy units past
            // it on the smaller-x side; each side first asks whether the opposing side can be
            // consumed on this line.
            if (this._teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
            {
                if (!QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.enemiesTeamDirection, this._curLine))
                    return;
                limitX = GSingleton<StageManager>.instance.GetLineLimitPosition(this._curLine, true);
                if ((double)this._curPositionX <= (double)limitX)
                    return;
                this.ChangeState(UnitState.Consume);
            }
            else
            {
                if (!QUADABEX.MonoSingleton<BattleController>.instance.battleManager.IsConsumePossible(GSingleton<StorageBattle>.instance.alliesTeamDirection, this._curLine))
                    return;
                limitX = GSingleton<StageManager>.instance.GetLineLimitPosition(this._curLine, false);
                if ((double)this._curPositionX >= (double)limitX)
                    return;
                this.ChangeState(UnitState.Consume);
            }
        }

        /// <summary>
        /// Wind-up before the dash: a normal target in reach cancels it in favour of Attack, losing
        /// every special target sends the unit back to Move, and otherwise the wait time runs down.
        /// </summary>
        protected override void UpdateSpecialIdle(long deltaTimeTicks, long playTimeTicks)
        {
            this._trackingTargetUnit = this.SearchingEnemy();
            if (this._trackingTargetUnit != null)
            {
                if (this.IsTrackingTargetAttackPossible())
                {
                    this._attackFirstTargetUnit = this._trackingTargetUnit;
                    this._attackFirstTargetUnit.attackerList.Add((InGameObjDataBase)this);
                    this._isInvoking = false;
                    this.ResetSpecialAttackWaitTime();
                    this.ResetAttackCoolTime(deltaTimeTicks);
                    this.ResetSpecialCoolTime();
                    // Leaving for Attack restarts the special cooldown as well as the wait, so no
                    // new special can start right away.
                    this.ResetSpecialStatePossibleCoolTime();
                    this.ChangeState(UnitState.Attack);
                    return;
                }
                // A true result also re-picks the nearest special target, so the dash heads for
                // whichever unit is nearest when the wait ends.
                if (!this.IsSpecialAttackPossible())
                {
                    this.ResetSpecialAttackWaitTime();
                    this.ResetSpecialStatePossibleCoolTime();
                    this.ChangeState(UnitState.Move);
                    return;
                }
            }
            else if (!this.IsSpecialAttackPossible())
            {
                this.ResetSpecialAttackWaitTime();
                this.ResetSpecialStatePossibleCoolTime();
                this.ChangeState(UnitState.Move);
                return;
            }
            // Scaled by _attackSpeedRate: a 1.0 s wait (10,000,000 ticks) at rate 2.0 ends after
            // 0.5 s of frames.
            this._specialAttackWaitTimeTicks -= (long)(deltaTimeTicks * this._attackSpeedRate);
            if (this._specialAttackWaitTimeTicks > 0L)
                return;
            // Reset here so the next entry to SpecialIdle starts with the full wait.
            this.ResetSpecialAttackWaitTime();
            this.ChangeState(UnitState.SpecialMove);
        }

        /// <summary>
        /// Dashes toward the special target; every path into SpecialIdle goes through a true
        /// IsSpecialAttackPossible, which is what sets _specialFirstTargetUnit.
        /// </summary>
        protected override void UpdateSpecialMove(long deltaTimeTicks, long playTimeTicks)
        {
            // Reaching the strike range starts SpecialAttack with a fresh special cooldown, so its
            // wind-up timing is counted from here.
            if ((double)Mathf.Abs(this._specialFirstTargetUnit.curPositionX - this._curPositionX) <= (double)this._specialAttackTriggerRange)
            {
                this._isInvoking = false;
                this.ResetSpecialCoolTime();
                this.ChangeState(UnitState.SpecialAttack);
            }
            else
            {
                this._prevPositionX = this._curPositionX;
                // Example: speed 100, 1,000,000 ticks (0.1 s), increase 3 and speed rate 1 give 30
                // units, truncated to an int; the position is set directly rather than through
                // UpdateObjPosition.
                int moveDistance = (int)(this._speed * (deltaTimeTicks / 10000000f) * this._specialActionIncreaseValue * this._speedRate);
                if (this._specialFirstTargetUnit.curPositionX > this._curPositionX)
                {
                    this._curDirection = UnitDirection.right;
                    this._curPositionX += moveDistance;
                }
                else
                {
                    this._curDirection = UnitDirection.left;
                    this._curPositionX -= moveDistance;
                }
                // _tileChanged marks a tile crossing for this frame only: it is cleared first and
                // set again only when the tile number differs.
                int tileNo = this.ConvertTileNoFromPositionX(this._curPositionX);
                this._tileChanged = false;
                if (this._curTileNo == tileNo)
                    return;
                this._prevTileNo = this._curTileNo;
                this._curTileNo = tileNo;
                this._tileChanged = true;
            }
        }

        /// <summary>
        /// Uses the same timing as UpdateAttack but with the special cooldown and the special
        /// trigger list; after the first hit every path leaves this state for Attack or Move.
        /// </summary>
        protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
        {
            // Same retarget rules as UpdateAttack, except that each exit to Move also restarts the
            // special cooldown.
            if (this.ChangeAttackTarget(this._specialFirstTargetUnit))
            {
                this._trackingTargetUnit = this.SearchingEnemy();
                if (this._tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
                {
                    this._attackFirstTargetUnit = (InGameObjDataBase)null;
                    this.ResetSpecialStatePossibleCoolTime();
                    this.ChangeState(UnitState.Move);
                    return;
                }
                if (this._trackingTargetUnit != null)
                {
                    if (this.IsTrackingTargetAttackPossible())
                    {
                        this._attackFirstTargetUnit = this._trackingTargetUnit;
                        this._attackFirstTargetUnit.attackerList.Add((InGameObjDataBase)this);
                        // The new target becomes both the normal and the special target, so the
                        // hit below lands on it.
                        this._specialFirstTargetUnit = this._attackFirstTargetUnit;
                    }
                    else
                    {
                        this._attackFirstTargetUnit = (InGameObjDataBase)null;
                        this.ResetSpecialStatePossibleCoolTime();
                        this.ChangeState(UnitState.Move);
                        return;
                    }
                }
                else
                {
                    this._attackFirstTargetUnit = (InGameObjDataBase)null;
                    this.ResetSpecialStatePossibleCoolTime();
                    this.ChangeState(UnitState.Move);
                    return;
                }
            }
            // Remaining special cooldown ticks after this frame.
            long specialCoolTimeTicks = this.UpdateSpecialCoolTime(deltaTimeTicks);
            if (!this._isInvoking && specialCoolTimeTicks <= this._specialInvokingTimeTicks)
            {
                this._curDirection = this._specialFirstTargetUnit.curPositionX <= this._curPositionX ? UnitDirection.left : UnitDirection.right;
                if (this._specialAttackDelegate != null)
                    this._specialAttackDelegate(true);
                this._isInvoking = true;
                this._multiTriggerTickList.Clear();
                for (int index = 0; index < this._multiSpecialAttackTriggerTimeList.Count; ++index)
                    this._multiTriggerTickList.Add((long)(this._multiSpecialAttackTriggerTimeList[index] * 10000000f));
            }
            for (int index = 0; index < this._multiTriggerTickList.Count; ++index)
                this._multiTriggerTickList[index] -= deltaTimeTicks;
            long matchTimeTicks = specialCoolTimeTicks;
            if (this._multiTriggerTickList.Count > 0)
                matchTimeTicks = this._multiTriggerTickList[0];
            if (matchTimeTicks > 0L)
                return;
            if (this._multiTriggerTickList.Count > 0)
                this._multiTriggerTickList.RemoveAt(0);
            // As in UpdateAttack, only the first trigger of a wind-up restarts the special
            // cooldown.
            if (this._isInvoking)
                this.ResetSpecialCoolTime();
            this._isInvoking = false;
            // SpecialAttackAction may already switch to Move, but the search below runs either way
            // and sets the final state.
            this.SpecialAttackAction(playTimeTicks, matchTimeTicks);
            this._trackingTargetUnit = this.SearchingEnemy();
            if (this._trackingTargetUnit != null)
            {
                if (this.IsTrackingTargetAttackPossible())
                {
                    this._attackFirstTargetUnit = this._trackingTargetUnit;
                    this._attackFirstTargetUnit.attackerList.Add((InGameObjDataBase)this);
                    this.ResetAttackCoolTime(deltaTimeTicks);
                    // Each exit restarts the special-state cooldown, so a new sequence cannot
                    // start until it has run down again.
                    this.ResetSpecialStatePossibleCoolTime();
                    this.ChangeState(UnitState.Attack);
                }
                else
                {
                    this.ResetSpecialStatePossibleCoolTime();
                    this.ChangeState(UnitState.Move);
                }
            }
            else
            {
                this.ResetSpecialStatePossibleCoolTime();
                this.ChangeState(UnitState.Move);
            }
        }

        /// <summary>
        /// Deals the special hit: applies the same retarget rules once more, then the scaled
        /// damage, and releases the target when its afterHP reaches zero or less.
        /// </summary>
        private void SpecialAttackAction(long playTimeTicks, long offsetTimeTicks)
        {
            if (this.ChangeAttackTarget(this._specialFirstTargetUnit))
            {
                this._trackingTargetUnit = this.SearchingEnemy();
                if (this._tableUnitData.targetDeadReSearchType == QUADABEX.TargetDeadReSearchType.NotSearch)
                {
                    this._attackFirstTargetUnit = (InGameObjDataBase)null;
                    this.ResetSpecialStatePossibleCoolTime();
                    this.ChangeState(UnitState.Move);
                    return;
                }
                if (this._trackingTargetUnit != null)
                {
                    if (this.IsTrackingTargetAttackPossible())
                    {
                        this._attackFirstTargetUnit = this._trackingTargetUnit;
                        this._attackFirstTargetUnit.attackerList.Add((InGameObjDataBase)this);
                        this._specialFirstTargetUnit = this._attackFirstTargetUnit;
                    }
                    else
                    {
                        this._attackFirstTargetUnit = (InGameObjDataBase)null;
                        this.ResetSpecialStatePossibleCoolTime();
                        this.ChangeState(UnitState.Move);
                        return;
                    }
                }
                else
                {
                    this._attackFirstTargetUnit = (InGameObjDataBase)null;
                    this.ResetSpecialStatePossibleCoolTime();
                    this.ChangeState(UnitState.Move);
                    return;
                }
            }
            // Example: GetAttackDamage of 120 for the target's summon type and a multiplier of 2.5
            // give 300.
            float amt = this.GetAttackDamage(this._specialFirstTargetUnit.summonType) * this._specialAttackDamage;
            // The damage log is written only in single-player mode.
            if (GSingleton<StorageBattle>.instance.playMode == PlayMode.SINGLE)
                QUADABEX.Debug.LogWarning((object)Util.StringFormat(new string[] { "=== Attacker : ", this._tableUnitData.no.ToString(), " / SpAttackDmg : ", amt.ToString(), " ===" }));
            this._specialFirstTargetUnit.UpdateHp(playTimeTicks, 0L, amt, this._userNo, this._objSeqNo, 0L, (List<StatusEffectPack>)null);
            if (this._specialFirstTargetUnit.afterHP > 0.0)
                return;
            // Only the normal target is cleared; the special target reference stays as it is.
            this._specialFirstTargetUnit.attackerList.Remove((InGameObjDataBase)this);
            this._attackFirstTargetUnit = (InGameObjDataBase)null;
        }

        /// <summary>
        /// Left empty, so no base special-attack hook runs for this unit; its special hit comes
        /// from SpecialAttackAction instead.
        /// </summary>
        protected override void OnSpecialAttack()
        {
        }

        /// <summary>
        /// A stun or knockback during any special state aborts the sequence, resets all special
        /// timers and returns the unit to Move; other effect types, and these two outside the
        /// special states, change nothing here.
        /// </summary>
        protected override void SetStatusAfterUnitStateChangeAction(QUADABEX.UnitStatusEffectType statusEffectType, long offsetTimeTicks)
        {
            switch (statusEffectType)
            {
                case QUADABEX.UnitStatusEffectType.Stun:
                case QUADABEX.UnitStatusEffectType.Knockback:
                    if (this._curState != UnitState.SpecialIdle && this._curState != UnitState.SpecialMove && this._curState != UnitState.SpecialAttack)
                        break;
                    this._isInvoking = false;
                    this._isSpecialState = false;
                    this.ResetSpecialCoolTime();
                    this.ResetSpecialAttackWaitTime();
                    this.ResetSpecialStatePossibleCoolTime();
                    this.ChangeState(UnitState.Move);
                    break;
            }
        }
    }
}
