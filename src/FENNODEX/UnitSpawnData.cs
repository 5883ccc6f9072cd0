/*
 * Holds one summon event: the owner and unit numbers, the card and its level, the lane, the
 * summoned units, a spawn time in ticks, a sound and its delay, and an optional tile, spawn type
 * and forced x position. Every value except the spawn time is fixed at construction.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
	[System.Serializable]
	public class UnitSpawnData
	{
		private ulong _userNo;
		private ulong _unitNo;
		private ulong _linkUnitSeqNo;
		private int _cardTableNo;
		/// <summary>
		/// The constructor assigns every field, so these initial values are always replaced when
		/// the constructor runs.
		/// </summary>
		private int _cardLevel = 1;
		private QUADABEX.LineType _lineType = QUADABEX.LineType.Top;
		private List<SummonUnit> _summonUnitList;
		private long _spawnTimeTicks;
		private int _tileNo;
		private UnitSpawnType _spawnType;
		private int _forcedPositionX;
		private string _summonSoundName = string.Empty;
		private float _summonSoundDelayTime;

		/// <param name="tileNo_">소환된 유닛이 지나갈 타일의 고유번호.</param>
		/// <param name="unitNo_">유닛들의 그룹번호.</param>
		/// <param name="positionX_">소환될 x축 좌표.</param> 
		public UnitSpawnData(ulong userNo_, ulong unitNo_, int cardTableNo_, List<SummonUnit> summonUnitList_, long spawnTimeTicks_, int cardLevel_, QUADABEX.LineType lineType_, ulong linkUnitSeqNo_, string summonSoundName_, float summonSoundDelayTime_, int tileNo_ = 0, UnitSpawnType spawnType_ = UnitSpawnType.None, int positionX_ = 0)
		{
			_userNo = userNo_;
			_unitNo = unitNo_;
			_linkUnitSeqNo = linkUnitSeqNo_;
			_cardTableNo = cardTableNo_;
			// The list is stored by reference, so later changes made by the caller show through
			// summonUnitList.
			_summonUnitList = summonUnitList_;
			_spawnTimeTicks = spawnTimeTicks_;
			_cardLevel = cardLevel_;
			_lineType = lineType_;
			_tileNo = tileNo_;
			_spawnType = spawnType_;
			_forcedPositionX = positionX_;
			_summonSoundName = summonSoundName_;
			_summonSoundDelayTime = summonSoundDelayTime_;
		}

		public ulong userNo { get { return _userNo; }}
		public ulong unitNo { get { return _unitNo; }}
		public ulong linkUnitSeqNo { get { return _linkUnitSeqNo; }}
		public int cardTableNo { get { return _cardTableNo; }}
		public List<SummonUnit> summonUnitList { get { return _summonUnitList; }}
		public long spawnTimeTicks { get { return _spawnTimeTicks; }}
		public int cardLevel { get { return _cardLevel; }}
		public QUADABEX.LineType lineType { get { return _lineType; }}
		public int tileNo { get { return _tileNo; }}
		public UnitSpawnType spawnType { get { return _spawnType; }}
		public int forcedPositionX { get { return _forcedPositionX; }}
		public string summonSoundName { get { return _summonSoundName; }}
		public float summonSoundDelayTime { get { return _summonSoundDelayTime; }}

		/// <summary>
		/// The only mutating member. It adds to the tick count and returns the new total as a
		/// float; for example, 1000 ticks plus 500 returns 1500.
		/// </summary>
		public float AddSummonTime(long addingTime)
		{
			_spawnTimeTicks += addingTime;
			return _spawnTimeTicks;
		}
	}
}
