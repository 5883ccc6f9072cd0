/*
 * Parses one status-effect row from thirteen cells into read-only fields: an integer number,
 * eleven floats and a prefab name.
 */
using UnityEngine;
using System;
using System.Collections.Concurrent;
using System.Globalization;

using QUADABEX;

namespace QUADABEX
{
	public class TableUnitStatusEffectData
	{
		protected int _no;
		protected float _specialDamage;
		protected float _specialBuildingDamage;
		protected float _cardInfoDurationValue;
		protected float _statusEffectDuration;
		protected float _statusEffectApplyTime;
		protected float _reStartTime;
		protected float _damageValue;
		protected float _moveSpeedRate;
		protected float _attackSpeedRate;
		protected float _magnetMovePos;
		protected float _knockbackPow;
		protected string _prefabName;
		
		/// <summary>
		/// Needs at least thirteen cells; fewer throw IndexOutOfRangeException, and a non-numeric
		/// cell throws FormatException.
		/// </summary>
		public TableUnitStatusEffectData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			// Parsed with the invariant culture, so the decimal separator is always a dot.
			_specialDamage = Convert.ToSingle(splitData[1], CultureInfo.InvariantCulture);
			_specialBuildingDamage = Convert.ToSingle(splitData[2], CultureInfo.InvariantCulture);
			_cardInfoDurationValue = Convert.ToSingle(splitData[3], CultureInfo.InvariantCulture);
			_statusEffectDuration = Convert.ToSingle(splitData[4], CultureInfo.InvariantCulture);
			_statusEffectApplyTime = Convert.ToSingle(splitData[5], CultureInfo.InvariantCulture);
			_reStartTime = Convert.ToSingle(splitData[6], CultureInfo.InvariantCulture);
			_damageValue = Convert.ToSingle(splitData[7], CultureInfo.InvariantCulture);
			_moveSpeedRate = Convert.ToSingle(splitData[8], CultureInfo.InvariantCulture);
			_attackSpeedRate = Convert.ToSingle(splitData[9], CultureInfo.InvariantCulture);
			_magnetMovePos = Convert.ToSingle(splitData[10], CultureInfo.InvariantCulture);
			_knockbackPow = Convert.ToSingle(splitData[11], CultureInfo.InvariantCulture);
			// Stored exactly as given, with no trimming or parsing.
			_prefabName = splitData[12];
		}		
		
		public int no { get { return _no; } }
		public float specialDamage { get { return _specialDamage; } }
		public float specialBuildingDamage { get { return _specialBuildingDamage; } }
		public float cardInfoDurationValue { get { return _cardInfoDurationValue; } }
		public float statusEffectDuration { get { return _statusEffectDuration; } }
		public float statusEffectApplyTime { get { return _statusEffectApplyTime; } }
		public float reStartTime { get { return _reStartTime; } }
		public float damageValue { get { return _damageValue; } }
		public float moveSpeedRate { get { return _moveSpeedRate; } }
		public float attackSpeedRate { get { return _attackSpeedRate; } }
		public float magnetMovePos { get { return _magnetMovePos; } }
		public float knockbackPow { get { return _knockbackPow; } }
		public string prefabName { get { return _prefabName; } }
	}
}
