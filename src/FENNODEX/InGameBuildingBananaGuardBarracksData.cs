/*
 * Runs a building whose attack spawns clones instead of hitting a target. Once play time reaches
 * the creation time it goes straight to Attack without searching for an enemy. Each cycle it
 * counts down the attack cooldown and fires the attack delegate once. When the cooldown expires it
 * queues two clone spawns through the battle manager: one on the building's line and one on the
 * next line up. The horizontal offset and the clone delay are read once in the constructor from
 * the first two property values of the unit's table row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
	public class InGameBuildingBananaGuardBarracksData : InGameBuildingData
	{
		/// <summary>
		/// Amount added to the building's X for allied clones and subtracted for enemy clones:
		/// property value 0 scaled by StageManager.CONVERT_X_POSITION_VALUE.
		/// </summary>
		private int _summonPosAddValue;
		/// <summary>
		/// Clone delay in 100-ns ticks (10,000,000 per second); e.g. a property value of 1.5
		/// becomes 15,000,000 ticks.
		/// </summary>
		private Int64 _cloneSummonTimeTicks;

		public InGameBuildingBananaGuardBarracksData(SortedDictionary<UInt64, InGameSummonDataBase> fieldUnitList, UInt64 objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
			: base(fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX)
		{
			// 좌우 생성거리.
			_summonPosAddValue = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[0]) * StageManager.CONVERT_X_POSITION_VALUE);
			// 클론 생성 시간(초).
			_cloneSummonTimeTicks = (Int64)(Convert.ToSingle(_tableUnitData.propertyValueList[1]) * 10000000.0f);
		}

		protected override void UpdateSummoning(Int64 deltaTimeTicks, Int64 playTimeTicks)
		{
			// Past this check the value is zero or negative; e.g. creation at 50,000 and play time
			// 53,000 gives -3,000, and that overshoot is handed to InitializeAttackCoolTime.
			Int64 overTimeTicks = _creationTimeTicks - playTimeTicks;
			if (overTimeTicks > 0)
			{
				return;
			}

			_isInvoking = false;
			InitializeAttackCoolTime(overTimeTicks);
			// Unlike InGameBuildingData.UpdateSummoning, no enemy search is made, because this
			// override of PullTheAttackTrigger needs no target.
			ChangeState(UnitState.Attack);
		}

		protected override void UpdateAttack(Int64 deltaTimeTicks, Int64 playTimeTicks)
		{
			Int64 coolOffsetTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);
			if (!_isInvoking)
			{
				// _isInvoking lets the delegate fire only once per cycle: it is set here and
				// cleared only when the cooldown expires below.
				if (coolOffsetTimeTicks <= _attackInvokingTimeTicks)
				{
					if (_attackDelegate != null)
					{
						_attackDelegate();
					}
					_isInvoking = true;
				}
			}

			if (coolOffsetTimeTicks <= 0)
			{
				// The zero or negative overshoot goes to both the cooldown reset and the
				// spawn-time calculation, so a late frame does not delay the next cycle or the
				// clones.
				ResetAttackCoolTime(coolOffsetTimeTicks);
				_isInvoking = false;
				PullTheAttackTrigger(playTimeTicks, coolOffsetTimeTicks);
			}
		}

		protected override void PullTheAttackTrigger(Int64 playTimeTicks, Int64 offsetTimeTicks)
		{
			// E.g. play time 100,000,000, offset -20,000 and a delay of 15,000,000 give a spawn
			// time of 114,980,000 ticks.
			Int64 cloneSpawnTimeTicks = playTimeTicks + offsetTimeTicks + _cloneSummonTimeTicks;

			for (int i = 0; i < 2; i++)
			{
				Int32 summonPosX = _curPositionX;
				LineType summonLine = (LineType)((int)_curLine + i);
				int summonTileNo = _curTileNo;

				// Enemy-side clones go left and get their tile converted for the target line.
				// Allied clones go right and keep _curTileNo.
				if (_teamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection)
				{
					summonPosX -= _summonPosAddValue;
					summonTileNo = GSingleton<StageManager>.instance.ConvertTileNoForEnemies(summonLine, _curTileNo);
				}
				else
				{
					summonPosX += _summonPosAddValue;
				}

				TableCardData tableCardData = TableCard.GetData(_tableUnitData.minionNo);
				if (tableCardData != null)
				{
					// Builds one SummonUnit per unitLinkList entry and reads returnManaList and
					// unitLinkStatList at the same index, so those lists must be at least as long.
					List<SummonUnit> cloneUnitList = new List<SummonUnit>();

					for (int ii = 0; ii < tableCardData.unitLinkList.Count; ii++)
					{
						cloneUnitList.Add(new SummonUnit(
							GSingleton<StorageBattle>.instance.GetCloneSeqNo(objSeqNo, _userNo, tableCardData.unitLinkList[ii], playTimeTicks)
							, tableCardData.unitLinkList[ii]
							, _tableUnitStatData.minionLV
							, tableCardData.unitSummonType
							, tableCardData.summonCoolTime
							, tableCardData.returnManaList[ii]
							, tableCardData.unitLinkStatList[ii]));
					}

					string soundPath = string.Empty;
					float soundDelay = 0.0f;
					// Spell cards use the effect sound and every other summon type uses the unit
					// sound; the delay stays 0.
					switch (tableCardData.unitSummonType)
					{
						case UnitSummonType.Spell:
							soundPath = tableCardData.startEffectSound;
							break;
						default:
							soundPath = tableCardData.startUnitSound;
							break;
					}

					BattleController.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, tableCardData.no, cloneSpawnTimeTicks, cloneUnitList, _tableUnitStatData.minionLV, summonLine, 0, soundPath, soundDelay, summonTileNo, UnitSpawnType.Clone, summonPosX);
				}
			}
		}
	}
}
