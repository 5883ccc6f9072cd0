/*
 * Runs a building-type unit that, once its creation time arrives, pushes clone spawns of its
 * minion card onto two lanes and repeats this on a fixed period for as long as it stays in
 * SpecialAttack. UpdateSummoning fires the first wave and arms the period. UpdateSpecialAttack
 * drains the period each frame and fires again when it runs out. Both reset paths add the negative
 * overshoot, so the waves keep to the period without drifting with the frame timing.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace FENNODEX
{
	public class InGameUnitDeathData : InGameBuildingData
	{
		//-----------------------------------------------
		// 변수 & 프로퍼티
		//-----------------------------------------------
		private double _specialSummonCoolTimeTicks;

		//-----------------------------------------------
		// 메소드
		//-----------------------------------------------
		//! 메모리 할당 및 오브젝트 데이터 정보 초기화
		public InGameUnitDeathData( SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX )
		: base( fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX )
		{
		}

		//! 유닛 생성시 진행될 스테이트
		protected override void UpdateSummoning( long deltaTimeTicks, long playTimeTicks )
		{
			// Zero or negative means creation time has been reached, and the value is the
			// overshoot.
			long changeSpecialAttackStateTimeTicks = _creationTimeTicks - playTimeTicks;

			if(changeSpecialAttackStateTimeTicks > 0) return;

			OnSpecitalState( playTimeTicks, changeSpecialAttackStateTimeTicks );

			// Subtracting the overshoot makes the period count from the creation time, e.g. a 4 s
			// period with -200,000 ticks of overshoot arms 39,800,000.
			ResetSpecialSummonCoolTime( changeSpecialAttackStateTimeTicks );
			ChangeState( UnitState.SpecialAttack );
		}

		//! 필살기 공격 스테이트
		protected override void UpdateSpecialAttack( long deltaTimeTicks, long playTimeTicks )
		{
			// UpdateSpecialSummonCoolTime drains the timer by the frame time scaled by
			// _attackSpeedRate and truncates the result to whole ticks.
			long remainTimeTicks = UpdateSpecialSummonCoolTime( deltaTimeTicks );

			if( remainTimeTicks <= 0 )
			{
				// The reset comes first, so the negative remainder carries into the next period;
				// the spawn creation time is backdated by the same amount.
				ResetSpecialSummonCoolTime( remainTimeTicks );
				OnSpecitalState( playTimeTicks, remainTimeTicks );
			}
		}

		private long UpdateSpecialSummonCoolTime(long deltaTimeTicks)
		{
			long remainTimeTicks = ( long )( _specialSummonCoolTimeTicks - deltaTimeTicks * _attackSpeedRate );
			_specialSummonCoolTimeTicks = remainTimeTicks;

			return remainTimeTicks;
		}

		private void ResetSpecialSummonCoolTime( long deltaTimeTicks )
		{
			// Period from property 0 in seconds, turned into ticks, plus the signed offset.
			_specialSummonCoolTimeTicks = ( long )( Convert.ToSingle( _tableUnitData.propertyValueList[0] ) * TimeSpan.TicksPerSecond + deltaTimeTicks );
		}

		//! 특수 상태시 진행할 작업
		private void OnSpecitalState( long playTimeTicks, long offsetTimeTicks )
		{
			// 생성 시간
			long creationTimeTicks = playTimeTicks + offsetTimeTicks;

			// 양쪽 라인을 모두 체크
			for ( int count = 0; count < 2; count++ )
			{
				// 유닛 체크 라인 번호 계산
				QUADABEX.LineType lineType = ( QUADABEX.LineType )( ( int )_curLine + count );

				// 유닛 체크 타일 번호
				int tileNo = _curTileNo;

				// 적팀일 땐 미니언 소환 좌표를 참조하기 위해 타일 번호를 변환
				if ( _teamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection ) tileNo = GSingleton<StageManager>.instance.ConvertTileNoForEnemies( lineType, _curTileNo );

				// 미니언 소환 유닛 설정
				QUADABEX.TableCardData tableSummonCardData = QUADABEX.TableCard.GetData( _tableUnitData.minionNo );

				// This block runs for the current lane and for the lane one enum value above it.
				// If the minion card has no table entry, that lane spawns nothing.
				if ( tableSummonCardData != null )
				{
					List<SummonUnit> minionList = new List<SummonUnit>();
					// Creates one SummonUnit for each unit linked to the card, at the minion level
					// from the stat table, using the card's matching mana return and stat entries.
					for ( int unitCount = 0; unitCount < tableSummonCardData.unitLinkList.Count; unitCount++ )
					{
						minionList.Add( new SummonUnit(
							GSingleton<StorageBattle>.instance.GetCloneSeqNo( objSeqNo, _userNo, tableSummonCardData.unitLinkList[unitCount], playTimeTicks ),
							tableSummonCardData.unitLinkList[unitCount],
							_tableUnitStatData.minionLV,
							tableSummonCardData.unitSummonType,
							tableSummonCardData.summonCoolTime,
							tableSummonCardData.returnManaList[unitCount],
							tableSummonCardData.unitLinkStatList[unitCount]
						) );
					}

					// 사운드 이름
					string audioName = string.Empty;
					float volume = 0f;
					// Spell cards use the start effect sound, and every other summon type uses the
					// start unit sound; the volume is passed as 0.
					switch( tableSummonCardData.unitSummonType )
					{
						case QUADABEX.UnitSummonType.Spell:
							audioName = tableSummonCardData.startEffectSound;
							break;
						default:
							audioName = tableSummonCardData.startUnitSound;
							break;
					}

					// The spawn is queued with the backdated creation time, the lane's tile number
					// (converted for the enemy side) and this unit's current X.
					QUADABEX.MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(
							_userNo,
							_unitNo,
							tableSummonCardData.no,
							creationTimeTicks,
							minionList,
							_tableUnitStatData.minionLV,
							lineType, 0, audioName, volume, tileNo,
							UnitSpawnType.Clone, _curPositionX
					);
				}
			}
		}
	}
}
