/*
 * Holds the shared state and lifecycle of summoned field objects: owner, table data, position,
 * tile, line, timers and a state machine. The constructor fills all of this through InitData, then
 * sets creation time and starting position by spawn type, and finally derives the tile number.
 * Subclasses implement the abstract per-state updates and attack hooks. ChangeState stores the new
 * state, fires view delegates and runs the callbacks that subclasses register in
 * _stateFunctionList. GetAttackDamage and IsStatusEffectPossible supply the damage and status
 * effect rules that subclass attack code applies.
 */
namespace FENNODEX
{
	using QUADABEX;
	using Protocol;
	using System;
	using System.Collections.Generic;

	public abstract class InGameSummonDataBase
	{
		protected ulong _userNo;
		protected ulong _unitNo;
		protected ulong _objSeqNo;
		/// <summary>
		/// Position in integer units; curResourcePositionX divides it by 1000.
		/// </summary>
		protected int _curPositionX;
		protected int _prevPositionX;
		/// <summary>
		/// One-based card level: InitData picks the stat row with it (level 1 reads index 0), and
		/// status effect stats add level minus one.
		/// </summary>
		protected int _cardLevel = 1;
		/// <summary>
		/// Play time in ticks when the unit appears; for a normal spawn, the creation time is this
		/// plus the summon cool time.
		/// </summary>
		protected long _spawnTimeTicks;
		protected long _creationTimeTicks;
		protected UnitDirection _originDirection;
		protected UnitDirection _curDirection;
		protected TeamDirection _originTeamDirection;
		protected TeamDirection _teamDirection;
		/// <summary>
		/// Stays -1 until the constructor computes it from the starting position.
		/// </summary>
		protected int _curTileNo = -1;
		protected LineType _curLine;
		protected float _stageTileSize;
		protected float _strikeRange = 1f;
		protected UnitSummonType _summonType;
		protected float _summonCoolTime;
		protected float _returnMana;
		protected string _summonSoundName = string.Empty;
		protected float _summonSoundDelayTime;
		/// <summary>
		/// -1 means unset; any other value replaces table damage in GetAttackDamage.
		/// </summary>
		protected float _statusDamage = -1f;
		protected long _movingCheckTime;

		protected UnitState _curState = UnitState.PreSummoning;
		protected TableUnitData _tableUnitData;
		protected TableUnitStatData _tableUnitStatData;
		protected TableUnitStatusEffectAddData _statusEffectDataList;
		protected List<InGameSummonDataBase> _targetList = new List<InGameSummonDataBase>();
		/// <summary>
		/// Per-state callbacks that ChangeState runs after storing the new state; subclasses add
		/// the entries, and a state with no entry runs nothing.
		/// </summary>
		protected Dictionary<UnitState, System.Action> _stateFunctionList = new Dictionary<UnitState, System.Action>();
		/// <summary>
		/// Any effect type present as a key makes IsStatusEffectPossible refuse that effect,
		/// whatever its value.
		/// </summary>
		protected Dictionary<UnitStatusEffectType, StatusEffectCoolTime> _statusEffectCoolTimeList = new Dictionary<UnitStatusEffectType, StatusEffectCoolTime>();

		/// <summary>
		/// View callbacks can only be set from outside; each stays null until assigned, and every
		/// call site shown checks for null first.
		/// </summary>
		protected System.Action _idleDelegate;
		public System.Action idleDelegate { set { _idleDelegate = value; } }
		protected System.Action _attackDelegate;
		public System.Action attackDelegate { set { _attackDelegate = value; } }
		protected System.Action _preSummoningDelegate;
		public System.Action preSummoningDelegate { set { _preSummoningDelegate = value; } }
		protected System.Action _summoningDelegate;
		public System.Action summoningDelegate { set { _summoningDelegate = value; } }
		protected System.Action _moveDelegate;
		public System.Action moveDelegate { set { _moveDelegate = value; } }
		protected System.Action _dieDelegate;
		public System.Action deadDelegate { set { _dieDelegate = value; } }
		protected System.Action _removeDelegate;
		public System.Action removeDelegate { set { _removeDelegate = value; } }
		protected System.Action _damageDelegate;
		public System.Action damageDelegate { set { _damageDelegate = value; } }
		protected System.Action _consumeDelegate;
		public System.Action consumeDelegate { set { _consumeDelegate = value; } }
		protected System.Action _specialIdleDelegate;
		public System.Action specialIdleDelegate { set { _specialIdleDelegate = value; } }
		protected SpecialAction _specialAttackDelegate;
		public SpecialAction specialAttackDelegate { set { _specialAttackDelegate = value; } }
		protected System.Action _specialMoveDelegate;
		public System.Action specialMoveDelegate { set { _specialMoveDelegate = value; } }
		protected ChangeStateAction _changeStateDelegate;
		public ChangeStateAction changeStateDelegate { set { _changeStateDelegate = value; } }
		/// <summary>
		/// Multi-hit trigger times in seconds; their count also divides damage in GetAttackDamage.
		/// </summary>
		protected List<float> _multiAttackTriggerTimeList;
		protected List<float> _multiSpecialAttackTriggerTimeList;
		/// <summary>
		/// Countdown in ticks for each pending trigger, built from the trigger times.
		/// </summary>
		protected List<long> _multiTriggerTickList;

		protected bool _isClone;
		public delegate void SpecialAction(bool isPlayAni);

		public ulong userNo { get { return _userNo; } }
		public ulong unitNo { get { return _unitNo; } }
		public ulong objSeqNo { get { return _objSeqNo; } }
		public int curPositionX { get { return _curPositionX; } }
		public float curResourcePositionX { get { return _curPositionX / 1000f; } }
		public int prevPositionX { get { return _prevPositionX; } }
		public UnitDirection originDirection { get { return _originDirection; } }
		public UnitDirection curDirection { get { return _curDirection; } }
		public TeamDirection teamDirection { get { return _teamDirection; } }
		public int curTileNo { get { return _curTileNo; } }
		public LineType curLine { get { return _curLine; } }
		public UnitSummonType summonType { get { return _summonType; } }
		public float returnMana { get { return _returnMana; } }
		public string summonSoundName { get { return _summonSoundName; } }
		public float summonSoundDelayTime { get { return _summonSoundDelayTime; } }
		public float statusDamage { get { return _statusDamage; } }

		public UnitState state { get { return _curState; } }
		public bool isClone { get { return _isClone; } }
		public TableUnitData tableUnitData { get { return _tableUnitData; } }
		public TableUnitStatData tableUnitStatData { get { return _tableUnitStatData; } }
		public TableUnitStatusEffectAddData statusEffectDataList { get { return _statusEffectDataList; } }
		public long creationTimeTicks { get { return _creationTimeTicks; } }
		/// <summary>
		/// Compares against the local player's team, so it is true for the local side, not for a
		/// fixed side.
		/// </summary>
		public bool isAlly { get { return GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.teamDirection == _teamDirection; } }

		/// <summary>
		/// Field units keyed by sequence number, held by reference and read to find targets and
		/// linked units.
		/// </summary>
		protected SortedDictionary<ulong, InGameSummonDataBase> _fieldUnitList;
		/// <summary>
		/// Reciprocal of tile size, used by ConvertTileNoFromPositionX.
		/// </summary>
		protected float _stageTilePerMultiply;

		public InGameSummonDataBase(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
		{
			// Set first because ConvertTileNoFromPositionX at the end of this constructor needs
			// it.
			_stageTilePerMultiply = 1f / tileSize;

			InitData(fieldUnitList, data.unitNo, data.userNo, objSeqNo, data.summonUnitList[summonUnitIdx].tableNo, data.summonUnitList[summonUnitIdx].statControlLinkNo
				, data.summonUnitList[summonUnitIdx].summonType, data.summonUnitList[summonUnitIdx].summonCoolTime, data.summonUnitList[summonUnitIdx].returnMana, data.summonSoundName, data.summonSoundDelayTime, data.cardLevel, data.lineType, data.spawnTimeTicks, tileSize, data.tileNo, offsetPosX);

			// Normal spawns wait summonCoolTime seconds before creation (1.5 s adds 15,000,000
			// ticks) and take their X from the tile. The other listed spawn types appear at once
			// at a forced X and start in Summoning.
			switch (data.spawnType)
			{
				case UnitSpawnType.None:
					{
						_creationTimeTicks = _spawnTimeTicks + (long)(_summonCoolTime * TimeSpan.TicksPerSecond);
						_curPositionX = GSingleton<StageManager>.instance.ConvertUnitPositionFromTileNo(!isAlly, data.lineType, data.tileNo, offsetPosX);
						_isClone = false;
					}
					break;
				case UnitSpawnType.Clone:
				case UnitSpawnType.MoveToRight:
				case UnitSpawnType.MoveToLeft:
					{
						_creationTimeTicks = _spawnTimeTicks;
						// Allies add offsetPosX and enemies subtract it: forced X 5000 with offset
						// 200 gives 5200 or 4800.
						_curPositionX = isAlly ? data.forcedPositionX + offsetPosX : data.forcedPositionX - offsetPosX;
						// This runs during base construction, before a subclass constructor body
						// registers state callbacks and before any delegate can be set, so only
						// the state value changes.
						ChangeState(UnitState.Summoning);
						_isClone = true;
					}
					break;
			}
			// The unit starts with no movement recorded, and its tile comes from the final
			// starting X.
			_prevPositionX = _curPositionX;
			_curTileNo = ConvertTileNoFromPositionX(_curPositionX);
		}

		abstract public UnitState UpdateState(long deltaTimeTicks, long playTimeTicks);
		abstract protected void UpdatePreSummoning(long deltaTimeTicks, long playTimeTicks);
		abstract protected void UpdateSummoning(long deltaTimeTicks, long playTimeTicks);
		abstract protected void UpdateMove(long deltaTimeTicks, long playTimeTicks);
		abstract protected void UpdateAttack(long deltaTimeTicks, long playTimeTicks);

		abstract protected void UpdateSpecialIdle(long deltaTimeTicks, long playTimeTicks);
		abstract protected void UpdateSpecialAttack(long deltaTimeTicks, long playTimeTicks);
		abstract protected void UpdateSpecialMove(long deltaTimeTicks, long playTimeTicks);

		abstract protected InGameObjDataBase SearchingEnemy();
		abstract protected void PullTheAttackTrigger(long playTimeTicks, long offsetTimeTicks);
		abstract protected long UpdateAttackCoolTime(long deltaTimeTicks);

		public void SetPositionX(int posX)
		{
			_curPositionX = posX;
		}

		public void AddPositionX(int posX)
		{
			_curPositionX += posX;
		}

		protected void InitData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitData, ulong unitNo_, ulong userNo_, ulong unitSeq_, int unitTableNo_, int statControlLinkNo_, UnitSummonType summonType_, float summonCoolTime_, float returnMana_, string summonSoundName_, float summonSoundDelayTime_, int level_, LineType summonLine_, long spawnTimeTicks_, float tileSize_, int tileNo_, int offsetPosX)
		{
			_fieldUnitList = fieldUnitData;

			// The team comes from the owning user's battle data and must be stored before isAlly
			// is read two lines below.
			TeamDirection teamDir = GSingleton<StorageBattle>.instance.GetUserData(userNo_).inGameUserData.teamDirection;
			_teamDirection = teamDir;
			_originTeamDirection = _teamDirection;
			_originDirection = (isAlly ? UnitDirection.right : UnitDirection.left);
			_curDirection = _originDirection;

			_userNo = userNo_;
			_unitNo = unitNo_;
			_objSeqNo = unitSeq_;
			_tableUnitData = TableUnit.GetData(unitTableNo_);
			_summonType = summonType_;
			_summonCoolTime = summonCoolTime_;
			_returnMana = returnMana_;
			_summonSoundName = summonSoundName_;
			_summonSoundDelayTime = summonSoundDelayTime_;
			_cardLevel = level_;

			TableUnitStatControlData statLinkData = TableUnitStatControl.GetData(statControlLinkNo_);
			// The stat row is chosen by card level through the control table: level 1 reads the
			// first link.
			_tableUnitStatData = TableUnitStat.GetData(statLinkData.statTableLinkList[_cardLevel - 1]);

			// -1 means no status effect; _statusEffectDataList then stays null, and attack code
			// checks for that.
			if (_tableUnitData.statusEffect != -1)
			{
				_statusEffectDataList = TableUnitStatusEffectAdd.GetData(_tableUnitData.statusEffect);
			}

			_stageTileSize = tileSize_;

			_spawnTimeTicks = spawnTimeTicks_;
			_curLine = summonLine_;
			ChangeState(UnitState.PreSummoning);
		}

		protected int ConvertTileNoFromPositionX(int positionX)
		{
			// Truncates X times 1/tileSize, and left-facing units count one tile further: tileSize
			// 100 and X 250 give 2, or 3 when facing left.
			int tileNo = (int)(positionX * _stageTilePerMultiply);
			if (_curDirection == UnitDirection.left)
				++tileNo;
			return tileNo;
		}

		protected void ChangeState(UnitState state)
		{
			// Before the new state is stored, entering Attack or SpecialAttack plays the special
			// move for Camp units and idle for all others.
			if (state == UnitState.Attack || state == UnitState.SpecialAttack)
			{
				if (_summonType == UnitSummonType.Camp)
				{
					if (_specialMoveDelegate != null)
						_specialMoveDelegate();
				}
				else
				{
					if (_idleDelegate != null)
						_idleDelegate();
				}
			}

			if (state == UnitState.Move)
			{
				_movingCheckTime = 0;
			}

			// The state is stored before the callbacks run, so callbacks and listeners see the new
			// value.
			_curState = state;

			if (_stateFunctionList.ContainsKey(state))
			{
				_stateFunctionList[state]();
			}

			if (_changeStateDelegate != null)
			{
				_changeStateDelegate(state);
			}
		}

		protected float GetAttackDamage(UnitSummonType targetSummonType)
		{
			// Starts from table attack; Building, Camp and Guardian targets use buildingAttack
			// instead when it is positive.
			float damage = _tableUnitStatData.attack;
			switch (targetSummonType)
			{
				case UnitSummonType.Building:
				case UnitSummonType.Camp:
				case UnitSummonType.Guardian:
					{
						if (_tableUnitStatData.buildingAttack > 0)
						{
							damage = _tableUnitStatData.buildingAttack;
						}
					}
					break;
			}

			// A linked statusDamage overrides both table values.
			if (_statusDamage != -1f)
			{
				damage = _statusDamage;
			}

			// Damage is split across hits: attack 300 with three trigger times gives 100 per
			// trigger.
			if (_multiAttackTriggerTimeList.Count > 0)
			{
				damage /= _multiAttackTriggerTimeList.Count;
			}

			return damage;
		}

		protected bool IsStatusEffectPossible(InGameObjDataBase target, UnitStatusEffectType statusEffect)
		{
			// NONE never applies. Knockback is blocked by KnockBack or PositionFixed immunity,
			// Magnet by Magnet or PositionFixed, and MindControl by MindControl; other types go
			// straight to the cooldown check.
			if (statusEffect == UnitStatusEffectType.NONE)
				return false;

			switch (statusEffect)
			{
				case UnitStatusEffectType.Knockback:
					{
						bool knockBackImmunity = target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.KnockBack);
						bool positionFixImmunity = target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.PositionFixed);
						if (knockBackImmunity || positionFixImmunity)
						{
							return false;
						}
					}
					break;
				case UnitStatusEffectType.Magnet:
					{
						// 끌어당기기 면역 상태 or 거점.성벽 유닛
						bool magnetImmunity = target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.Magnet);
						bool positionFixImmunity = target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.PositionFixed);
						if (magnetImmunity || positionFixImmunity)
						{
							return false;
						}
					}
					break;
				case UnitStatusEffectType.MindControl:
					{
						bool confusionImmunity = target.tableUnitData.statusEffectImmunityList.Contains(StatusEffectImmunityType.MindControl);
						if (confusionImmunity)
						{
							return false;
						}
					}
					break;
			}

			// An effect that is still cooling down on this unit is refused.
			if (_statusEffectCoolTimeList.ContainsKey(statusEffect))
			{ // 쿨타임 체크
				return false;
			}

			return true;
		}
	}
}
