/*
 * A building that, once its creation time is reached, runs a repeating attack cooldown. Each time
 * the cooldown expires, it queues clone spawns of the card given by its minion number in two
 * lanes: its current lane and the lane whose enum value is one higher. UpdateSummoning waits for
 * the creation time, arms the cooldown and switches to Attack. UpdateAttack then counts the
 * cooldown down, fires the attack delegate once per cycle at the invoking threshold, and calls
 * PullTheAttackTrigger when the cooldown reaches zero.
 */
using System;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX {
	public class InGameBuildingKingOfMarsData : InGameBuildingData {
		/// <summary>
		/// Horizontal spawn offset from table property 0, scaled by
		/// StageManager.CONVERT_X_POSITION_VALUE; it is added on the allies' side and subtracted on
		/// the other side.
		/// </summary>
		int _summonPosAddValue;
		/// <summary>
		/// Delay before the clones spawn, read in seconds from table property 1; for example, 1.5
		/// becomes 15,000,000 ticks.
		/// </summary>
		long _cloneSummonTimeTicks;

		public InGameBuildingKingOfMarsData (SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX) : base (fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX) {
			_summonPosAddValue = (int)(Convert.ToSingle(_tableUnitData.propertyValueList[0]) * StageManager.CONVERT_X_POSITION_VALUE);
			_cloneSummonTimeTicks = (long)(Convert.ToSingle(_tableUnitData.propertyValueList[1]) * TimeSpan.TicksPerSecond);
        }

		protected override void UpdateSummoning(long deltaTimeTicks, long playTimeTicks) {
			// Zero or negative once the creation time has passed; that overshoot is handed to the
			// cooldown setup.
			var offsetTimeTicks = _creationTimeTicks - playTimeTicks;
			if (offsetTimeTicks > 0) {
				return;
			}
            _isInvoking = false;
			InitializeAttackCoolTime(offsetTimeTicks);
			ChangeState(UnitState.Attack);
		}

		protected override void UpdateAttack(long deltaTimeTicks, long playTimeTicks) {
			long offsetTimeTicks = UpdateAttackCoolTime(deltaTimeTicks);
			// _isInvoking makes the delegate fire only once per cooldown cycle.
			if (!_isInvoking && offsetTimeTicks <= _attackInvokingTimeTicks) {
				if (_attackDelegate != null) {
					_attackDelegate();
				}
				_isInvoking = true;
			}
			if (offsetTimeTicks <= 0) {
				ResetAttackCoolTime(offsetTimeTicks);
				_isInvoking = false;
				PullTheAttackTrigger(playTimeTicks, offsetTimeTicks);
			}
		}

		protected override void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks) {
			// For example, play time 100,000,000, overshoot -200,000 and a delay of 15,000,000
			// give a spawn at 114,800,000.
			long spawnTimeTicks = playTimeTicks + offsetTimeTicks + _cloneSummonTimeTicks;
			for (int n = 0; n < 2; n++) {
				int posX = _curPositionX;
                LineType line = (LineType)((int)_curLine + n);
				int positionNo = _curTileNo;
				// On the side that is not the allies' direction, the offset is mirrored and the
				// tile number is converted for enemies.
				if (_teamDirection != StorageBattle.instance.alliesTeamDirection) {
					posX -= _summonPosAddValue;
					positionNo = StageManager.instance.ConvertTileNoForEnemies(line, _curTileNo);
				} else {
					posX += _summonPosAddValue;
				}

				// If the card is not found, nothing is queued for that lane.
				TableCardData cardData = TableCard.GetData(_tableUnitData.minionNo);
				if (cardData != null) {
					List<SummonUnit> summonUnitList = new List<SummonUnit>();
					// Index i also reads returnManaList and unitLinkStatList, so both lists must
					// be at least as long as unitLinkList.
					for (int i = 0; i < cardData.unitLinkList.Count; i++) {
						ulong seqNo = StorageBattle.instance.GetCloneSeqNo(objSeqNo, _userNo, cardData.unitLinkList[i], playTimeTicks);
						summonUnitList.Add(new SummonUnit(seqNo, cardData.unitLinkList[i], _tableUnitStatData.minionLV, cardData.unitSummonType, cardData.summonCoolTime, cardData.returnManaList[i], cardData.unitLinkStatList[i]));
					}

					string startSound = string.Empty;
					float latency = 0;
					// Spell cards use the effect sound; every other summon type uses the unit
					// sound.
					switch (cardData.unitSummonType) {
					default:
						startSound = cardData.startUnitSound;
						break;
					case UnitSummonType.Spell:
						startSound = cardData.startEffectSound;
						break;
					}

					MonoSingleton<BattleController>.instance.battleManager.PushUnitSpawnData(_userNo, _unitNo, cardData.no, spawnTimeTicks, summonUnitList, _tableUnitStatData.minionLV, line, _objSeqNo, startSound, latency, positionNo, UnitSpawnType.Clone, posX);
				}
			}
		}
	}
}
