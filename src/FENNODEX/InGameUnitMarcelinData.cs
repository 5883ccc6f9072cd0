/*
 * Runs a field unit that, on top of the base move and attack behaviour, keeps queuing clones of a
 * table-linked card next to itself. UpdateState is called every frame. It checks for death,
 * applies damage packs and status effects, then, while the speed rate is positive, dispatches on
 * the current state. OnSpecitalState pushes a Clone spawn request to the battle manager in two
 * cases: once when summoning ends, and each time the special cooldown runs out. That cooldown only
 * drains in Move and Attack, and attack speed scales it. How far play time overshoots each
 * deadline is carried forward as a non-positive tick offset, so clone times and cooldowns do not
 * drift with frame length.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
	/// <summary>
	/// 마셀린 유닛 인게임에 사용되는 정보
	/// </summary>
	public class InGameUnitMarcelinData : InGameUnitData
	{
		/// <summary>
		/// Counts down in ticks to the next clone. It goes zero or negative on the frame it
		/// expires, and that remainder is folded into the reset value.
		/// </summary>
		private long 		_specialSummonCoolTimeTicks;        // 스페셜 소환 쿨타임
		/// <summary>
		/// Horizontal distance added to or subtracted from the current X when a clone is placed. It
		/// comes from property value [1] times StageManager.CONVERT_X_POSITION_VALUE.
		/// </summary>
		private int 		_summonPosAddValue;				// 소환 포지션 추가값
		/// <summary>
		/// Delay between triggering a clone and its spawn time. It is property value [2] in seconds
		/// converted at 10,000,000 ticks per second, so 0.5 becomes 5,000,000.
		/// </summary>
		private long		_cloneSummonTimeTicks;				// 복제 소환 시간

		public InGameUnitMarcelinData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) :
			base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			_summonPosAddValue	 = (int)(System.Convert.ToSingle(_tableUnitData.propertyValueList[1]) * StageManager.CONVERT_X_POSITION_VALUE);
			_cloneSummonTimeTicks = (long)(System.Convert.ToSingle(_tableUnitData.propertyValueList[2]) * 10000000);
		}

		/// <summary>
		/// 매 프레임마다 유닛의 상태에 관한 정보 갱신
		/// </summary>
		public override UnitState UpdateState(long deltaTimeTicks, long playTimeTicks)
		{
			// Death is checked before anything else, so a unit at zero HP does no damage, status
			// or clone work this frame. States at or after Dead skip the check.
			if(_curState < UnitState.Dead && curHP <= 0f)
			{
				ChangeState(UnitState.Dead);

				return _curState;
			}

			UpdateDamagePack(deltaTimeTicks, playTimeTicks);

			UpdateStatusEffectCoolTimeList(playTimeTicks);

			UpdateStatusEffect(playTimeTicks);

			// At a speed rate of zero or below, damage and status effects still update, but the
			// state machine and the clone cooldown are paused.
			if(_speedRate > 0f)
			{
				switch(_curState)
				{
				case UnitState.PreSummoning:
					UpdatePreSummoning(deltaTimeTicks, playTimeTicks);
					break;
				case UnitState.Summoning:
					UpdateSummoning(deltaTimeTicks, playTimeTicks);
					break;
				case UnitState.Move:
					UpdateMove(deltaTimeTicks, playTimeTicks);
					// The clone cooldown drains only while moving or attacking, never during
					// PreSummoning or Summoning.
					UpdateSpecialAttack(deltaTimeTicks, playTimeTicks);
					break;
				case UnitState.Attack:
					UpdateAttack(deltaTimeTicks, playTimeTicks);
					UpdateSpecialAttack(deltaTimeTicks, playTimeTicks);
					break;
				}
			}

			return _curState;
		}
		
		/// <summary>
		/// PreSummonning 종료 체크 & Summonning
		/// </summary>
		protected override void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			// PreSummoning ends as soon as play time reaches the spawn time; an offset of zero is
			// enough.
			long leftSummonTimeTicks = _spawnTimeTicks - playTimeTicks;
			
			if(leftSummonTimeTicks > 0)
				return;
			
			ChangeState(UnitState.Summoning);
		}
		
		/// <summary>
		/// Summonning 종료 체크
		/// </summary>
		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks)
		{
			long leftSummonTimeTicks = _creationTimeTicks - playTimeTicks;
			
			// This waits until play time is strictly past the creation time, so
			// leftSummonTimeTicks is negative from here on and equals how late this frame is.
			// Passing it on puts the first clone at creation time plus the clone delay, and starts
			// the cooldown from creation time. With property [0] of 5 seconds and 200,000 ticks
			// late, the cooldown starts at 49,800,000.
			if(leftSummonTimeTicks >= 0)
				return;

			// 죽은 뒤 복귀했다면, 그 만큼 계산해서 Summon Offset Time에 셋팅해 준다.
			OnSpecitalState(playTimeTicks, leftSummonTimeTicks);

			// 스페셜 쿨타임 계산
			ResetSpecialSummonCoolTime(leftSummonTimeTicks);

			// SpecialFlag 이 상태 초기값이 false이다.
			_isInvoking = false;
			
			// 추적할 타겟
			_trackingTargetUnit = SearchingEnemy();

			// 공속 쿨 부여
			InitializeAttackCoolTime(leftSummonTimeTicks);

			if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				string tempReportMessage = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tUpdateSummoning Off Set : ", leftSummonTimeTicks.ToString());
				QUADABEX.Debug.LogSave(tempReportMessage);
			}

			if(_trackingTargetUnit != null)
			{
				if(IsTrackingTargetAttackPossible())
				{
					_attackFirstTargetUnit = _trackingTargetUnit;
					_attackFirstTargetUnit.attackerList.Add(this);
					
					ChangeState(UnitState.Attack);

					if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
					{
						string tempReportMessage = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tAttack Target : ", _attackFirstTargetUnit.objSeqNo.ToString());
						QUADABEX.Debug.LogSave(tempReportMessage);
					}
				}
				else
				{
					// 늦어진 만큼 앞으로 전진해 있기
					UpdateObjPosition((int)(_speed * (-(leftSummonTimeTicks) / 10000000f)));
					// Catches up for the late frame: speed times lateness in seconds. Speed 100
					// and 5,000,000 ticks late gives 50.
					ChangeState(UnitState.Move);

					if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
					{
						string tempReportMessage = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
						QUADABEX.Debug.LogSave(tempReportMessage);
					}
				}
			}
			else
			{
				// 늦어진 만큼 앞으로 전진해 있기
				UpdateObjPosition((int)(_speed * (-(leftSummonTimeTicks) / 10000000f)));
				ChangeState(UnitState.Move);

				if(GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					string tempReportMessage = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tUnitSeq : ", _objSeqNo.ToString(), "\tMove");
					QUADABEX.Debug.LogSave(tempReportMessage);
				}
			}
		}

		/// <summary>
		/// 스페셜 공격 카운트 갱신
		/// </summary>
		protected override void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks)
		{
			// 스페셜 쿨타임 계산
			long leftCoolTimeTicks = UpdateSpecialSummonCoolTime(deltaTimeTicks);

			// On expiry the non-positive remainder shortens the next cooldown and also backdates
			// the clone. A remainder of -233,333 schedules the clone at play time minus 233,333
			// plus the clone delay.
			if(leftCoolTimeTicks <= 0)
			{
				// 복제
				ResetSpecialSummonCoolTime(leftCoolTimeTicks);
				OnSpecitalState(playTimeTicks, leftCoolTimeTicks);
			}
		}
		#region Command Function
		/// <summary>
		/// 스페셜 공격 타이밍 갱신(쿨타임 계산)
		/// </summary>
		private long UpdateSpecialSummonCoolTime(long deltaTimeTicks)
		{
			float attackSpeed = _attackSpeedRate;
			// Drain is delta times _attackSpeedRate, so at 1.5 the cooldown runs out one and a
			// half times as fast as play time. The result is truncated to long.
			long tempTime = (long)(_specialSummonCoolTimeTicks - (deltaTimeTicks * attackSpeed));

			_specialSummonCoolTimeTicks = tempTime;

			return tempTime;
		}

		/// <summary>
		/// 스페셜 쿨타임 초기화
		/// </summary>
		private void ResetSpecialSummonCoolTime(long deltaTimeTicks)
		{
			// The base cooldown is property value [0] seconds in ticks. The argument is the
			// caller's remaining ticks, which is zero or negative at both call sites.
			_specialSummonCoolTimeTicks = (long)(System.Convert.ToSingle(_tableUnitData.propertyValueList[0]) * 10000000 + deltaTimeTicks);
		}

		/// <summary>
		/// 스페셜 상태 시 처리
		/// </summary>
		private void OnSpecitalState(long playTimeTicks, long offsetTimeTicks)
		{
			// Spawn time is the moment the trigger actually fell due (play time plus a
			// non-positive offset) plus the clone delay.
			long cloneSummonTimeTicks = playTimeTicks + offsetTimeTicks + _cloneSummonTimeTicks;

			// 소환 Position을 결정한다.
			int summonPosition = _curPositionX;
			int summonTileNo = _curTileNo;
			
			// If the unit's team direction differs from the allied one, the offset is subtracted
			// and the tile goes through ConvertTileNoForEnemies. Otherwise the offset is added and
			// the current tile is kept.
			if(_teamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection)
			{
				summonPosition -= _summonPosAddValue;
				summonTileNo = GSingleton<StageManager>.instance.ConvertTileNoForEnemies(_curLine, _curTileNo);
			}
			else
			{
				summonPosition += _summonPosAddValue;
			}

			QUADABEX.TableCardData tableCardData = QUADABEX.TableCard.GetData(_tableUnitData.minionNo);

			// With no card row for minionNo nothing is queued, even though the caller has already
			// reset the cooldown.
			if(tableCardData != null)
			{
				// - CloneUnit 복제한 것의 UnitSeqNo를 셋팅(Load시 시드값 필요, 복제한 객체의 UnitSeqNo로 시드값 생성)
				List<SummonUnit> linkedUnitTypeList = new List<SummonUnit>();

				// returnManaList and unitLinkStatList are read with the same index as
				// unitLinkList, so each needs at least as many entries.
				for(int i = 0; i < tableCardData.unitLinkList.Count; ++i)
				{
					linkedUnitTypeList.Add(new SummonUnit(GSingleton<StorageBattle>.instance.GetCloneSeqNo(objSeqNo, _userNo, tableCardData.unitLinkList[i], playTimeTicks),
						tableCardData.unitLinkList[i],
						_tableUnitStatData.minionLV,
						tableCardData.unitSummonType,
						tableCardData.summonCoolTime,
						tableCardData.returnManaList[i],
						tableCardData.unitLinkStatList[i]));
				}

				string soundFileName = string.Empty;
				float maxVolQuotient = 0f;


				// Spell cards use their start effect sound and every other summon type uses the
				// start unit sound. maxVolQuotient stays 0.
				switch(tableCardData.unitSummonType)
				{
					case QUADABEX.UnitSummonType.Spell:
					soundFileName = tableCardData.startEffectSound;
						break;
					default:
					soundFileName = tableCardData.startUnitSound;
						break;
				}

				// The request carries UnitSpawnType.Clone, the unit's own line, the computed tile
				// and X position, and the backdated spawn time.
				QUADABEX.MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(_userNo,
				                                                                            _unitNo,
				                                                                            tableCardData.no,
				                                                                            cloneSummonTimeTicks,
				                                                                            linkedUnitTypeList,
				                                                                            _tableUnitStatData.minionLV,
				                                                                            _curLine,
				                                                                            0,
				                                                                            soundFileName,
				                                                                            maxVolQuotient,
				                                                                            summonTileNo,
				                                                                            UnitSpawnType.Clone,
				                                                                            summonPosition);
			}
		}
		#endregion
	}
}
