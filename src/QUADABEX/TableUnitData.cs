/*
 * Turns one tab-separated row of the unit table into typed fields: combat ranges and speeds,
 * flying and summon categories, status-effect immunities, property values, resource name and sound
 * names with their delays. The constructor reads fixed column positions 0 through 47, so a row
 * needs at least 48 fields, or indexing throws IndexOutOfRangeException. Groups of optional
 * columns use the text "-1" for an empty slot and fill lists that only hold the present values.
 * Properties expose the parsed values read-only, and ChangeLocalizeData is the only way to change
 * one after construction, replacing unitName.
 */
using System.Collections.Generic;

namespace QUADABEX
{
	/// <summary>
	/// Unit data.
	/// </summary>
    public class TableUnitData
	{
		protected int		_no;
		protected string _unitName;
		protected FlyingType _attackPossibleFlyingType;
		/// <summary>
		/// Holds zero to three entries from columns 3 to 5, in column order.
		/// </summary>
		protected List<UnitSummonType> _attackPossibleSummonTypeList = new List<UnitSummonType>();
		protected FlyingType _flyingType;
		protected int _minionNo;
		/// <summary>
		/// Read as a float from the table even though it is a count.
		/// </summary>
		protected float _targetCount;
		protected float _strikeRange;
		protected float _attackSpeed;
		protected float _attackMinReach;
		protected float _attackReach;
		protected float _moveSpeed;
		protected float _eyesightRange;
		protected TargetDeadReSearchType _targetDeadReSearchType;
		protected int _buildingLifeTime;
		protected int _statusEffect;
		/// <summary>
		/// Holds zero to three entries from columns 18 to 20.
		/// </summary>
		protected List<StatusEffectImmunityType> _statusEffectImmunityList = new List<StatusEffectImmunityType>();
		protected UnitCreateType _createType;
		/// <summary>
		/// Holds zero to six raw strings from columns 22 to 27, kept unparsed.
		/// </summary>
		protected List<string> _propertyValueList = new List<string>();
		protected int _enemyUnitLink;
		protected string _resourceName;
		protected float _resourceSizeControl;
		protected string _attackUnitSound;
		protected float _attackUnitDelayTime;
		protected string _attackEffectSound;
		protected float _attackEffectDelayTime;
		protected string _hitSound;
		protected float _hitSoundDelayTime;
		protected string _moveSound;
		protected float _moveStartSoundDelayTime;
		protected float _moveLoopDelayTime;
		protected string _deadSound;
		protected float _deadSoundDelayTime;
		protected string _attackSkillSound;
		protected float _attackSkillSoundDelayTime;
		protected string _idleSkillSound;
		protected float _idleSkillSoundDelayTime;
		protected string _moveSkillSound;
		protected float _moveSkillSoundDelayTime;
		/// <summary>
		/// Integer columns throw FormatException on non-numeric text, and enum casts accept any
		/// int, even one with no named member.
		/// </summary>
		public TableUnitData(string[] splitData)
		{
			_no				  = System.Convert.ToInt32(splitData[0]);
			_unitName = splitData[1];
			_attackPossibleFlyingType = (FlyingType) System.Convert.ToInt32(splitData[2]);
			// Only the exact text "-1" marks an empty slot. With columns 3 to 5 reading "2", "-1",
			// "4", the list becomes values 2 and 4, and an empty slot in the middle leaves no gap.
			if(splitData[3] != "-1") _attackPossibleSummonTypeList.Add((UnitSummonType)System.Convert.ToInt32(splitData[3]));
			if(splitData[4] != "-1") _attackPossibleSummonTypeList.Add((UnitSummonType)System.Convert.ToInt32(splitData[4]));
			if(splitData[5] != "-1") _attackPossibleSummonTypeList.Add((UnitSummonType)System.Convert.ToInt32(splitData[5]));
			_flyingType = (FlyingType) System.Convert.ToInt32(splitData[6]);
			_minionNo = System.Convert.ToInt32(splitData[7]);
			// InvariantCulture makes "1.5" parse as one and a half on every device, whatever its
			// locale's decimal separator.
			_targetCount = System.Convert.ToSingle(splitData[8], System.Globalization.CultureInfo.InvariantCulture);
			_strikeRange = System.Convert.ToSingle(splitData[9], System.Globalization.CultureInfo.InvariantCulture);
			_attackSpeed = System.Convert.ToSingle(splitData[10], System.Globalization.CultureInfo.InvariantCulture);
			_attackMinReach = System.Convert.ToSingle(splitData[11], System.Globalization.CultureInfo.InvariantCulture);
			_attackReach = System.Convert.ToSingle(splitData[12], System.Globalization.CultureInfo.InvariantCulture);
			_moveSpeed = System.Convert.ToSingle(splitData[13], System.Globalization.CultureInfo.InvariantCulture);
			_eyesightRange = System.Convert.ToSingle(splitData[14], System.Globalization.CultureInfo.InvariantCulture);
			_targetDeadReSearchType = (TargetDeadReSearchType) System.Convert.ToInt32(splitData[15]);
			_buildingLifeTime = System.Convert.ToInt32(splitData[16]);
			_statusEffect = System.Convert.ToInt32(splitData[17]);
			// The same "-1" rule as the summon columns, giving a list of at most three immunity
			// types.
			if(splitData[18] != "-1") _statusEffectImmunityList.Add((StatusEffectImmunityType)System.Convert.ToInt32(splitData[18]));
			if(splitData[19] != "-1") _statusEffectImmunityList.Add((StatusEffectImmunityType)System.Convert.ToInt32(splitData[19]));
			if(splitData[20] != "-1") _statusEffectImmunityList.Add((StatusEffectImmunityType)System.Convert.ToInt32(splitData[20]));
			_createType = (UnitCreateType) System.Convert.ToInt32(splitData[21]);
			// Property values stay as strings, so their meaning depends on whoever reads
			// propertyValueList.
			if(splitData[22] != "-1") _propertyValueList.Add(splitData[22]);
			if(splitData[23] != "-1") _propertyValueList.Add(splitData[23]);
			if(splitData[24] != "-1") _propertyValueList.Add(splitData[24]);
			if(splitData[25] != "-1") _propertyValueList.Add(splitData[25]);
			if(splitData[26] != "-1") _propertyValueList.Add(splitData[26]);
			if(splitData[27] != "-1") _propertyValueList.Add(splitData[27]);
			_enemyUnitLink = System.Convert.ToInt32(splitData[28]);
			// Resource and sound names are stored as-is, without trimming or checking.
			_resourceName = splitData[29];
			_resourceSizeControl = System.Convert.ToSingle(splitData[30], System.Globalization.CultureInfo.InvariantCulture);
			_attackUnitSound = splitData[31];
			_attackUnitDelayTime = System.Convert.ToSingle(splitData[32], System.Globalization.CultureInfo.InvariantCulture);
			_attackEffectSound = splitData[33];
			_attackEffectDelayTime = System.Convert.ToSingle(splitData[34], System.Globalization.CultureInfo.InvariantCulture);
			_hitSound = splitData[35];
			_hitSoundDelayTime = System.Convert.ToSingle(splitData[36], System.Globalization.CultureInfo.InvariantCulture);
			_moveSound = splitData[37];
			_moveStartSoundDelayTime = System.Convert.ToSingle(splitData[38], System.Globalization.CultureInfo.InvariantCulture);
			// Move sounds carry two delays: one at column 38 for the start and one at column 39
			// for the loop.
			_moveLoopDelayTime = System.Convert.ToSingle(splitData[39], System.Globalization.CultureInfo.InvariantCulture);
			_deadSound = splitData[40];
			_deadSoundDelayTime = System.Convert.ToSingle(splitData[41], System.Globalization.CultureInfo.InvariantCulture);
			_attackSkillSound = splitData[42];
			_attackSkillSoundDelayTime = System.Convert.ToSingle(splitData[43], System.Globalization.CultureInfo.InvariantCulture);
			_idleSkillSound = splitData[44];
			_idleSkillSoundDelayTime = System.Convert.ToSingle(splitData[45], System.Globalization.CultureInfo.InvariantCulture);
			_moveSkillSound = splitData[46];
			// Column 47 is the last one read. Any further columns in the row are ignored.
			_moveSkillSoundDelayTime = System.Convert.ToSingle(splitData[47], System.Globalization.CultureInfo.InvariantCulture);
		}

		public int		no 					{	get { return _no; }	}
		public string unitName { get { return _unitName; } }
		public FlyingType attackPossibleFlyingType { get { return _attackPossibleFlyingType; } }
		/// <summary>
		/// These getters return the stored lists themselves, so a caller that adds or removes items
		/// changes this row's data.
		/// </summary>
		public List<UnitSummonType>  attackPossibleSummonTypeList	{ get { return _attackPossibleSummonTypeList; } }
		public FlyingType flyingType { get { return _flyingType; } }
		public int minionNo { get { return _minionNo; } }
		public float targetCount { get { return _targetCount; } }
		public float strikeRange { get { return _strikeRange; } }
		public float attackSpeed { get { return _attackSpeed; } }
		public float attackMinReach { get { return _attackMinReach; } }
		public float attackReach { get { return _attackReach; } }
		public float moveSpeed { get { return _moveSpeed; } }
		public float eyesightRange { get { return _eyesightRange; } }
		public TargetDeadReSearchType targetDeadReSearchType { get { return _targetDeadReSearchType; } }
		public int buildingLifeTime { get { return _buildingLifeTime; } }
		public int statusEffect { get { return _statusEffect; } }
		public List<StatusEffectImmunityType>  statusEffectImmunityList	{ get { return _statusEffectImmunityList; } }
		public UnitCreateType createType { get { return _createType; } }
		public List<string>  propertyValueList	{ get { return _propertyValueList; } }
		public int enemyUnitLink { get { return _enemyUnitLink; } }
		public string resourceName { get { return _resourceName; } }
		public float resourceSizeControl { get { return _resourceSizeControl; } }
		public string attackUnitSound { get { return _attackUnitSound; } }
		public float attackUnitDelayTime { get { return _attackUnitDelayTime; } }
		public string attackEffectSound { get { return _attackEffectSound; } }
		public float attackEffectDelayTime { get { return _attackEffectDelayTime; } }
		public string hitSound { get { return _hitSound; } }
		public float hitSoundDelayTime { get { return _hitSoundDelayTime; } }
		public string moveSound { get { return _moveSound; } }
		public float moveStartSoundDelayTime { get { return _moveStartSoundDelayTime; } }
		public float moveLoopDelayTime { get { return _moveLoopDelayTime; } }
		public string deadSound { get { return _deadSound; } }
		public float deadSoundDelayTime { get { return _deadSoundDelayTime; } }
		public string attackSkillSound { get { return _attackSkillSound; } }
		public float attackSkillSoundDelayTime { get { return _attackSkillSoundDelayTime; } }
		public string idleSkillSound { get { return _idleSkillSound; } }
		public float idleSkillSoundDelayTime { get { return _idleSkillSoundDelayTime; } }
		public string moveSkillSound { get { return _moveSkillSound; } }
		public float moveSkillSoundDelayTime { get { return _moveSkillSoundDelayTime; } }


        // ================================================================================================================
        /// <summary>
        /// change function.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
			// Only unitName changes. The list must have at least one element, or
			// ArgumentOutOfRangeException is thrown, and any elements after the first are ignored.
			_unitName = localizeString[0];
        }
	}
}
