/*
 * Runs the shared, client-side core of a two-team lane battle: queued spawn requests become unit
 * data in a field list ordered by sequence number, each unit's state is advanced every update, and
 * per-line tile ownership lists are kept and changed. Derived classes supply the battle data,
 * summon requests, tile-change requests and destruction handling through the abstract members. The
 * constructor runs OnInitialize to build the formation table. LoadingComplete then stores the draw
 * and tile callbacks before SetBattleData runs, and InitializeBattleManager clears the battle
 * lists and builds the consume table. During an update, UpdateUnitSpawnData fills both the field
 * list and the create-pack table, InstantiateUnits turns the packs into scene objects through the
 * draw callback, and UpdateTileChangeCallbackList applies tile changes whose time has come.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	/// <summary>
	/// Derived managers own the timing of UpdateBattleData, UpdateUnitSpawnData, InstantiateUnits
	/// and UpdateTileChangeCallbackList. This base only fixes how each of those steps reads and
	/// writes the shared lists.
	/// </summary>
	public abstract class BattleManagerBase
	{
		// 게임 플레이 상태
		protected PlayState _playState = PlayState.NONE;
		// UI와 연출 업데이트를 위한 Delta Time
		protected long _addedDeltaTimeTicks = 0;
		// Draw Callback
		protected OnDrawUnit _createUnitObjCallback = null;
		/// <summary>
		/// Both draw callbacks are stored by LoadingComplete. InstantiateUnits skips the unit
		/// callback when it is null.
		/// </summary>
		protected OnDrawTile _createTileObjCallback = null;
		// Changing Score Callback
		protected OnStartChangeTile _startChangeTileCallback = null;
		/// <summary>
		/// UpdateTileChangeCallbackList calls _setChangedTileCallback without a null check, so
		/// LoadingComplete must have supplied it before any tile change comes due.
		/// </summary>
		protected OnSetChangedTile _setChangedTileCallback = null;
		// GameResult Callback
		protected OnNormalGameResult _normalGameResultCallBack = null;
		// 감정표 수신 Callback
		protected OnReceiveEmoticon _receiveEmoticonCallback = null;
		// 현재 소환할 CardData
		protected CardData _selectedCardData = null;
		// 생성되는 유닛 시퀀스
		protected ulong _alliesCampSeqNo;
		/// <summary>
		/// These sequence counters are not read or written in this base class.
		/// </summary>
		protected ulong _enemiesCampSeqNo;
		// 타일 & 타입별 위치 정보 리스트
		protected Dictionary<Protocol.TeamDirection, Dictionary<QUADABEX.LineType, bool>> _consumeCheckList = null;
		// 타일 별 소유자 리스트 ( NO - ALLIES - ENEMIES )
		protected Dictionary<QUADABEX.LineType, List<Protocol.TeamDirection>> _fixedTileList = new Dictionary<QUADABEX.LineType, List<Protocol.TeamDirection>>();
		/// <summary>
		/// Both maps are keyed by line and indexed by tile number, with the owning team as the
		/// value. _fixedTileList marks tiles that cannot be captured (any value other than
		/// NONE_TD), and _tileList holds current ownership. Only _tileList is cleared by
		/// InitializeBattleManager.
		/// </summary>
		protected Dictionary<QUADABEX.LineType, List<Protocol.TeamDirection>> _tileList = new Dictionary<QUADABEX.LineType, List<Protocol.TeamDirection>>();
		// 마나 획득 비율
		protected float _increaseManaRatePerTick = 0f;
		/// <summary>
		/// Both rates are set by SetBattleMana already divided down to a per-tick amount.
		/// </summary>
		protected float _increaseManaUnderOneMinRatePerTick = 0f;
		// 유닛 데이터 업데이트 딜레이 타임
		protected long _frameAsyncTicks = 100000;
		// 플레이유닛 리스트
		protected SortedDictionary<ulong, InGameSummonDataBase> _fieldUnitList = new SortedDictionary<ulong,InGameSummonDataBase>();
		// 파괴된 유닛 리스트, 바나나가드 체크를 위함. key - unitNo, Data - data
		protected Dictionary<ulong, InGameSummonDataBase> _destroyedUnitList = new Dictionary<ulong, InGameSummonDataBase>();
		// 제거될 유닛 리스트
		protected List<ulong> _removeUnitList = new List<ulong>();
		// instantiate unit data dictionary
		protected Dictionary<ulong, UnitCreatePack> _instantiateUnitDataDictionary = new Dictionary<ulong,UnitCreatePack>();
		// 타일 변경 목록
		protected List<ChangeTilePack> _tileChangeCallbackList = new List<ChangeTilePack>();
		// 유닛 스폰 목록
		protected List<UnitSpawnData> _spawnList = new List<UnitSpawnData>();
		// 배경 업데이트 타이머
		protected BattleTimer _battleTimer = new BattleTimer();
		// 적 캠프 파괴 카운트
		protected int _alliesCampDestroyCount = 0;
		/// <summary>
		/// These counters are reset by InitializeBattleManager and exposed read-only. The code
		/// shown never increments them.
		/// </summary>
		protected int _enemiesCampDestroyCount = 0;
		// 아군 캠프 공격 가능여부
		protected bool _isAlliesCampAttackPossible = false;
		/// <summary>
		/// The camp-attack flags are only read here, through the properties below.
		/// </summary>
		protected bool _isEnemiesCampAttackPossible = false;
		// 소환 요청 타입 리스트, SummonCallback 호출 전까지 Add/Remove 로 큐로 사용.
		protected List<ulong> _requestCardNoList = new List<ulong>();
		// 각 유닛 좌표값 딕셔너리
		protected Dictionary<int, List<Vector3>> _formation = new Dictionary<int, List<Vector3>>();
		// 아군팀 마나회수 효과
		protected bool _isAlliesManaReturnEffectOn = false;
		// 적 팀 마나회수 효과
		protected bool _isEnemiesManaReturnEffectOn = false;

		public BattleManagerBase()
		{
			// OnInitialize is virtual and runs from the base constructor, before any derived
			// constructor body has run.
			this.OnInitialize();
		}

		protected abstract void SetBattleData(List<int> dummyUnits = null);
		public abstract void SetPlacementUnitList();
		public	abstract bool RequestSummon(QUADABEX.LineType lineType, int tileNo, IxviLio.ResponseDelegate summonCallback = null);
		public	abstract void UpdateBattle();
		protected abstract bool IsTileChangeAble(InGameObjDataBase data);
		protected abstract void RequestTileChange(InGameObjDataBase data, long currentTimeTicks);
		protected abstract void DestroyUnit(InGameObjDataBase objData, long playTimeTicks);


		/// <summary>
		/// 타일 보유량
		/// </summary>
		public int GetTileCount(Protocol.TeamDirection teamDirection) {
			int totalTileCount = 0;
			// Visits every line from Top up to, but not including, Count. Lines with no tile list
			// add nothing.
			for (QUADABEX.LineType lineType = QUADABEX.LineType.Top; lineType < QUADABEX.LineType.Count; ++lineType) {
				if (_tileList.ContainsKey(lineType) == false) continue;
				totalTileCount += GetTileCount(teamDirection, lineType);
			}
			return totalTileCount;
		}

		/// <summary>
		/// 지정한 line 타일 보유량
		/// </summary>
		public int GetTileCount(Protocol.TeamDirection teamDirection, QUADABEX.LineType line) {
			int tileCount = 0;
			if (_tileList.ContainsKey(line) == false) return tileCount;
			for (int i = 0; i < _tileList[line].Count; ++i) {
				if (_tileList[line][i] != teamDirection) continue;
				++tileCount;
			}
			return tileCount;
		}

		/// <summary>
		/// 라인 & 타일 키 값
		/// </summary>
		protected int GetLineTileKey(QUADABEX.LineType line, int tileNo) {
			// Packs line and tile into one int, which stays unique only while tileNo is in
			// 0..9999. For example, a line value of 2 with tile 15 gives 20015.
			return (int)line * 10000 + tileNo;
		}

		//---------------------------------------------------------------------
		#region Properties
		//---------------------------------------------------------------------

		public PlayState playState {
			get { return _playState; }
		}

		public SortedDictionary<UInt64, InGameSummonDataBase> fieldUnitList {
			get { return _fieldUnitList; }
		}

		public OnNormalGameResult gameResultCallBack {
			set { _normalGameResultCallBack = value; }
		}

		public OnReceiveEmoticon receiveEmoticonCallBack {
			set { _receiveEmoticonCallback = value; }
		}

		public BattleTimer battleTimer {
			get { return _battleTimer; }
		}

		public CardData selectedCardData {
			get { return _selectedCardData;	}
			set { _selectedCardData = value; }
		}

		public int alliesCampDestroyCount {
			get { return _alliesCampDestroyCount; }
		}

		public int enemiesCampDestroyCount {
			get { return _enemiesCampDestroyCount; }
		}

		public bool IsConsumePossible(Protocol.TeamDirection direction, QUADABEX.LineType line)
		{
			// This has no fallback, so it needs InitializeBattleManager to have built
			// _consumeCheckList. Before that, the call fails on a null table.
			return _consumeCheckList[direction][line];
		}

		public bool IsAlliesCampAttackPossible {
			get { return _isAlliesCampAttackPossible; }
		}

		public bool IsEnemiesCampAttackPossible {
			get { return _isEnemiesCampAttackPossible; }
		}

		public bool IsAlliesManaReturnEffectOn {
			get { return _isAlliesManaReturnEffectOn; }
			set { _isAlliesManaReturnEffectOn = value; }
		}

		public bool IsEnemiesManaReturnEffectOn {
			get { return _isEnemiesManaReturnEffectOn;	}
			set { _isEnemiesManaReturnEffectOn = value; }
		}

		//---------------------------------------------------------------------
		#endregion
		//---------------------------------------------------------------------


		#region Initializing

		protected virtual void OnInitialize()
		{
			// A configured asyncTime replaces the 100000-tick default only when it is positive.
			// Zero or a negative value keeps the default.
			if (GSingleton<PJConfigHandler>.instance.configData.asyncTime > 0)
			{
				this._frameAsyncTicks = GSingleton<PJConfigHandler>.instance.configData.asyncTime;
			}
			QUADABEX.Debug.LogWarning("BattleManager _frameAsyncTime : " + this._frameAsyncTicks);

			// formation
			var sheet = QUADABEX.TableCardInGameFormation.GetSheet();
			// The formation table is keyed by the number of units in a spawn. Each entry lists one
			// relative position per unit slot.
			var iter = (System.Collections.IDictionaryEnumerator)sheet.GetEnumerator();
			while (iter.MoveNext()) {
				int key = (int)iter.Key;
				QUADABEX.TableCardInGameFormationData cardFormationTableData = (QUADABEX.TableCardInGameFormationData)iter.Value;

				var formationList = new List<Vector3>();
				for (int i = 0; i < cardFormationTableData.unitFormationXList.Count; ++i)
				{
					float x = cardFormationTableData.unitFormationXList[i];
					float z = cardFormationTableData.unitFormationZList[i];

					Vector3 relativePosition = new Vector3(x, 0, z);
					// Only x is scaled by 1000, and y is always 0. The Z list is read by the same
					// index, so it must be at least as long as the X list.
					relativePosition.x *= 1000f;

					formationList.Add(relativePosition);
				}
				// Dictionary.Add throws on a repeated key, so this table is built only once per
				// manager instance.
				_formation.Add(key, formationList);
			}

			// selected card list
			_selectedCardData = null;

			// request card list
			_requestCardNoList.Clear();
		}

		public void LoadingComplete(OnDrawUnit createUnitObjCallback, OnDrawTile createTileObjCallback, OnStartChangeTile startChangeTile, OnSetChangedTile setChangedTile, List<int> dummyUnits = null)
		{
			// A battle that has already reached GAME_RESULT keeps that state, and any other state
			// becomes WAIT.
			if (_playState != PlayState.GAME_RESULT)
				_playState = PlayState.WAIT;

			// draw object callback
			this._createUnitObjCallback = createUnitObjCallback;
			this._createTileObjCallback = createTileObjCallback;
			// tile change callback
			this._startChangeTileCallback = startChangeTile;
			// All four callbacks are stored before SetBattleData runs, so the derived setup can
			// already draw tiles and units through them.
			this._setChangedTileCallback = setChangedTile;

			// Set Data
			SetBattleData(dummyUnits);
		}

		public void InitializeBattleManager()
		{
			// 타일 & 유닛 리스트 & 목표로 하는 타입&위치 초기화
			_spawnList.Clear();
			// The field, destroyed and create-pack collections are cleared together, so no
			// sequence number carries over from a previous battle.
			_fieldUnitList.Clear();
			_destroyedUnitList.Clear();
			_removeUnitList.Clear();
			_instantiateUnitDataDictionary.Clear();
			_tileChangeCallbackList.Clear();
			_tileList.Clear();

			// 초기화
			_addedDeltaTimeTicks = 0;
			_alliesCampDestroyCount = 0;
			_enemiesCampDestroyCount = 0;
			// 타일 변경 가능여부 체크.
			{
				// This builds a false entry for every team from TEAM_LEFT through TEAM_RIGHT,
				// across every line from Top up to but not including Count. IsConsumePossible can
				// then index any such pair without a missing-key error.
				_consumeCheckList = new Dictionary<Protocol.TeamDirection, Dictionary<QUADABEX.LineType, bool>>();
				for (Protocol.TeamDirection teamDirection = Protocol.TeamDirection.TEAM_LEFT; teamDirection <= Protocol.TeamDirection.TEAM_RIGHT; ++teamDirection)
				{
					_consumeCheckList.Add(teamDirection, new Dictionary<QUADABEX.LineType, bool>());
					for (QUADABEX.LineType lineType = QUADABEX.LineType.Top; lineType < QUADABEX.LineType.Count; ++lineType)
					{
						_consumeCheckList[teamDirection].Add(lineType, false);
					}
				}
			}
		}

		public void SetBattleMana(float manaRate, float underOneMinManaRate)
		{
			// Dividing by 10,000,000, the number of .NET ticks in one second, turns each rate into
			// a per-tick amount. For example, a rate of 2.8 is stored as 0.00000028.
			_increaseManaRatePerTick = manaRate / 10000000.0f;
			_increaseManaUnderOneMinRatePerTick = underOneMinManaRate / 10000000.0f;
		}

		// 점령상태값 리스트 생성.
		protected List<Protocol.TeamDirection> MakeTileState(int lineIdx, List<int> alliesTiles, List<int> enemiesTiles)
		{
			// The tile count for this line comes from the current stage's table entry at lineIdx.
			int lineTileCount = QUADABEX.TableStage.GetTileCountList(GSingleton<StageManager>.instance.curStageData.no)[lineIdx];
			List<Protocol.TeamDirection> tileStateList = new List<Protocol.TeamDirection>();
			for (int i = 0; i < lineTileCount; ++i)
			{
				// Ally indices count from the start of the line and enemy indices from the far
				// end, and an ally match wins when both match. With 5 tiles and enemiesTiles {0},
				// tile 4 goes to the enemy; with alliesTiles {0}, tile 0 goes to the ally. Any
				// other tile is NONE_TD.
				Protocol.TeamDirection ownerDirection = Protocol.TeamDirection.NONE_TD;
				if (alliesTiles.Contains(i))
				{
					ownerDirection = GSingleton<StorageBattle>.instance.alliesTeamDirection;
				}
				else if (enemiesTiles.Contains(lineTileCount - 1 - i))
				{
					ownerDirection = GSingleton<StorageBattle>.instance.enemiesTeamDirection;
				}
				tileStateList.Add(ownerDirection);
			}
			return tileStateList;
		}

		// 캠프 (게임판 위 우리팀 캠프존 표시 유닛) 생성
		protected void CreateCamp(UserData userData, QUADABEX.LineType line, SummonUnit unit, int cardLevel)
		{
			int tileId = 0;
			List<SummonUnit> summonUnits = new List<SummonUnit>();
			summonUnits.Add(unit);
			// Queued with unitNo 0, so UpdateDeckDataUserCard uses no card for it. The spawn time
			// of -2 is not positive, so the late-spawn check in UpdateUnitSpawnData lets it
			// through.
			this.PushUnitSpawnData(userData.userNo, 0, -1, -2, summonUnits, cardLevel, line, 0, string.Empty, 0, tileId);
		}

		
		//타일 점령 요청
		private bool TileChangeLogic(InGameObjDataBase data, long currentTimeTicks)
		{
			// 이동하지 않는 유닛 타일 변경 불가
			if (data.tableUnitData.moveSpeed <= 0)
				return false;
			// 타일 변경 가능 영역이 아니라면 종료
			if ((data.curTileNo < 0) || (data.curTileNo >= _fixedTileList[data.curLine].Count))
				return false;
			// 점령이 불가능한 영역이라면 종료
			if (_fixedTileList[data.curLine][data.curTileNo] != Protocol.TeamDirection.NONE_TD)
				return false;
			// 적군 유닛이 타일 변경 가능 위치 도착했는지 체크
			if (data.tileChanged == false)
				return false;
			// 이미 점령한 타일에서 더 이상 체크하지 않음
			if (_tileList[data.curLine][data.curTileNo] == data.teamDirection)
				return false;
			// 점령 가능 여부 조건 체크.
			if (!IsTileChangeAble(data))
				return false;
			// 서버에 타일 변경 요청
			RequestTileChange(data, currentTimeTicks);
			// True only after every guard has passed: the unit moves, stands on a tile inside the
			// fixed list, that tile is capturable, the unit's tileChanged flag is set, the tile is
			// not already owned by this unit's team, and IsTileChangeAble agrees. The caller
			// ignores this result.
			return true;
		}


		#endregion




		#region Updating

		/// <summary>
		/// Advances every field unit by one step. Moving non-spell units may request a tile
		/// capture, and units at Destroy or beyond are removed after the loop. deltaTimeTicks and
		/// curTimeTicks are passed straight to each unit's UpdateState.
		/// </summary>
		protected virtual void UpdateBattleData(long deltaTimeTicks, long curTimeTicks, bool onlyData=false)
		{
			// 필드 유닛 로직 최신화
			var dictIter = (System.Collections.IDictionaryEnumerator)_fieldUnitList.GetEnumerator();
			// Removal is deferred to this list because a SortedDictionary cannot be modified while
			// it is being enumerated.
			_removeUnitList.Clear();
			while (dictIter.MoveNext())
			{
				var unitData = dictIter.Value as InGameSummonDataBase;
				// The checks below rely on UnitState ordering: every value from Destroy upward
				// counts as gone.
				var state = unitData.UpdateState(deltaTimeTicks, curTimeTicks);
				// 유닛 타일 체크
				if (state == UnitState.Move || state == UnitState.SpecialMove)
				{
					// 스펠은 대상에게 바로 가므로 타일 체크하지 않음.
					if (unitData.summonType != QUADABEX.UnitSummonType.Spell)
						TileChangeLogic(unitData as InGameObjDataBase, curTimeTicks);
				}
				// 유닛 사망 체크
				else if (state >= UnitState.Destroy)
				{
					// Spells and clones are still removed from the field, but they skip the
					// destroyed list and DestroyUnit.
					ulong unitSeqNo = (ulong)dictIter.Key;
					_removeUnitList.Add(unitSeqNo);
					var data = dictIter.Value as InGameSummonDataBase;
					// 스펠이나 클론은 파괴 리스트에 추가하지 않음.
					if (data.summonType != QUADABEX.UnitSummonType.Spell && data.isClone == false)
					{
						// Only the first recorded data is kept for a sequence number, so a
						// repeated number does not throw.
						if (!_destroyedUnitList.ContainsKey(unitSeqNo))
						{
							_destroyedUnitList.Add(unitSeqNo, data);
						}
						// DestroyUnit runs once per unit, because the unit is removed from the
						// field list right after this pass.
						DestroyUnit(data as InGameObjDataBase, curTimeTicks);
					}
				}
			}

			// The field list is updated by key only after enumeration has finished.
			for (int i = 0; i < _removeUnitList.Count; ++i)
			{
				_fieldUnitList.Remove(_removeUnitList[i]);
			}
		}

		/// <summary>
		/// Drains the spawn queue from the front. For each spawn it creates unit data, records a
		/// create pack for InstantiateUnits, and charges the owner's deck.
		/// </summary>
		protected InGameObjDataBase UpdateUnitSpawnData(long deltaTimeTicks, long curTimeTicks, bool onlyData)
		{
			while (true)
			{
				// Only a late spawn ends the loop early. Every other queued entry is created in
				// this same call, whatever its spawn time.
				if (_spawnList.Count < 1)
					break;
				// A None-type spawn with a positive spawn time earlier than curTimeTicks counts as
				// late. It opens the error popup, whose confirm action is ChangeLoginScene, then
				// stops the timer and drops the whole queue.
				UnitSpawnData unitSpawnData = _spawnList[0];
				// 유닛 생성 시간 검사
				if (unitSpawnData.spawnType == UnitSpawnType.None &&
				    unitSpawnData.spawnTimeTicks > 0 && unitSpawnData.spawnTimeTicks < curTimeTicks)
				{
					GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(QUADABEX.StringIndex.Error), QUADABEX.TableContentsClientError.GetMessage(28), QUADABEX.TableUIString.GetUIString(QUADABEX.StringIndex.OK), ChangeLoginScene);

					QUADABEX.Debug.LogError("[BattleManagerBase] UpdateUnitSpawnData, unitSpawnData.spawnTimeTicks lower than curTimeTicks");
					_battleTimer.StopTimer();
					_spawnList.Clear();
					break;
				}


				// The unit count also selects the formation entry, so a spawn with 3 units uses
				// _formation[3][0..2].
				int unitCount = unitSpawnData.summonUnitList.Count;
				for (int i = 0; i < unitCount; ++i)
				{
					// Camps are offset by 15000 and guardians by 25000 along x. Plain units take
					// their formation slot, and other types stay at zero.
					Vector3 offsetPos = Vector3.zero;
					switch (unitSpawnData.summonUnitList[i].summonType)
					{
						case QUADABEX.UnitSummonType.Camp :
							offsetPos += new Vector3(15000f, 0, 0);
							break;
						case QUADABEX.UnitSummonType.Guardian :
							offsetPos += new Vector3(25000f, 0, 0);
							break;
						case QUADABEX.UnitSummonType.Unit :
							// Needs a formation entry keyed by this unit count. Without one, the
							// dictionary lookup throws.
							offsetPos = _formation[unitCount][i];
							break;
						default:
							break;
					}

					ulong objSeqNo = unitSpawnData.summonUnitList[i].seqNo;
					int tableUnitNo = unitSpawnData.summonUnitList[i].tableNo;
					int statControlLinkNo = unitSpawnData.summonUnitList[i].statControlLinkNo;
					QUADABEX.UnitSummonType summonType = unitSpawnData.summonUnitList[i].summonType;
					// Only the x offset, truncated to int, is passed to the unit data. The full
					// Vector3 travels in the create pack instead.
					InGameSummonDataBase createUnitData = this.CreateUnitData(_fieldUnitList, objSeqNo, unitSpawnData, i, GSingleton<StageManager>.instance.convertTileSize, (int)offsetPos.x);
					if (createUnitData != null)
						_fieldUnitList.Add(objSeqNo, createUnitData);

					// 유닛 생성을 위한 UnitCreatePack 세팅
					if (createUnitData != null)
					{
						// Random y placement is used only for single-unit spawns, so multi-unit
						// formations keep their laid-out positions.
						bool isRandPosY = unitCount > 1 ? false : true;
						QUADABEX.TableUnitData usedTableData = createUnitData.tableUnitData;
						// An enemy unit whose table row has a positive enemyUnitLink takes its
						// resource name from the linked row. Its stats still come from its own
						// tableUnitData.
						if (createUnitData.isAlly == false)
						{
							int enemyUnitLink = usedTableData.enemyUnitLink;
							if (enemyUnitLink > 0)
							{
								usedTableData = QUADABEX.TableUnit.GetData(enemyUnitLink);
							}
						}

						UnitCreatePack createPackData = new UnitCreatePack();
						createPackData.resourceName = usedTableData.resourceName;
						createPackData.isRandPosY = isRandPosY;
						createPackData.offsetPos = offsetPos;

						// Dictionary.Add throws if this sequence number already has a pending
						// pack.
						_instantiateUnitDataDictionary.Add(objSeqNo, createPackData);
					}
				}

				// Runs even when no unit data was created for this spawn.
				this.UpdateDeckDataUserCard(unitSpawnData);

				// Removes this entry from the front of the queue.
				_spawnList.Remove(unitSpawnData);
			}

			// Always returns null in this base implementation.
			return null;
		}

		/// <summary>
		/// Charges a card to the owner's in-game deck only for a real card summon.
		/// </summary>
		protected virtual void UpdateDeckDataUserCard(UnitSpawnData spawnData)
		{
			if (spawnData == null)
				return;

			// A unitNo of 0 marks a spawn that has no card, such as a camp queued by CreateCamp.
			if (spawnData.unitNo == 0)
				return;

			// Clone and move spawns reuse existing units, so no card is used for them.
			if ((spawnData.spawnType == UnitSpawnType.Clone) || (spawnData.spawnType == UnitSpawnType.MoveToLeft) || (spawnData.spawnType == UnitSpawnType.MoveToRight))
				return;

			CardData cardData = GSingleton<StorageBattle>.instance.GetCardData(spawnData.userNo, spawnData.unitNo);
			if (cardData != null)
			{
				GSingleton<StorageBattle>.instance.GetUserData(spawnData.userNo).inGameUserData.inGameDeckData.UseCard(cardData);
			}
		}

		private InGameSummonDataBase CreateUnitData(SortedDictionary<ulong, InGameSummonDataBase> fieldUnitList, ulong objSeqNo, UnitSpawnData data, int summonUnitIdx, int tileSize, int offsetPosX)
		{
			InGameSummonDataBase createUnitData = null;
			// The create type comes from the unit table row and selects the data class. Both
			// moving-speed spells share one class and differ only in the Increase or Decrease
			// flag.
			QUADABEX.UnitCreateType createType = QUADABEX.TableUnit.GetCreateType(data.summonUnitList[summonUnitIdx].tableNo);
			switch (createType)
			{
				case QUADABEX.UnitCreateType.UnitCommon:
					createUnitData = new InGameUnitData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.CampCommon:
					createUnitData = new InGameCampData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.GuardCommon:
					createUnitData = new InGameGuardData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.SpellCommon:
					createUnitData = new InGameRangeSpellData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.BuildingCommon:
					createUnitData = new InGameBuildingData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitBusinessMan:
					createUnitData = new InGameUnitBusinessManData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitIceKing:
					createUnitData = new InGameUnitIceKingData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitDukeOfNuts:
					createUnitData = new InGameUnitDukeOfNutsData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitSwordFin:
					createUnitData = new InGameUnitSwordFinData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitSkeleton:
					createUnitData = new InGameUnitSkeletonData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitPrincessBubblegum:
					createUnitData = new InGameUnitPrincessBubblegumData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitScorcher:
					createUnitData = new InGameUnitScorcherData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitGunter:
					createUnitData = new InGameUnitGunterData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.BuildingKingOfMars:
					createUnitData = new InGameBuildingKingOfMarsData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.BuildingSkeletonTomb:
					createUnitData = new InGameBuildingSkeletonTombData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.BuildingBananaGuardBarracks:
					createUnitData = new InGameBuildingBananaGuardBarracksData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitDeath:
					createUnitData = new InGameUnitDeathData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitFireWolfPup:
					createUnitData = new InGameUnitFireWolfPupData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitMarceline:
					createUnitData = new InGameUnitMarcelinData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitEarlOfLemongrab:
					createUnitData = new InGameUnitEarlOfLemongrabData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitBlossom:
					createUnitData = new InGameUnitBlossomData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitMrGus:
					createUnitData = new InGameUnitMrGusData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitStevenQuartzUniverse:
					createUnitData = new InGameUnitStevenQuartzUniverseData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitUncleGrandpaRugby:
					createUnitData = new InGameUnitUncleGrandpaRugbyData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitBubbles:
					createUnitData = new InGameUnitBubblesData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitVambreWarriorMM:
					createUnitData = new InGameUnitVambreWarriorMMData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitProhyasWarriorBM:
					createUnitData = new InGameUnitProhyasWarriorBMData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitGwenTennyson:
					createUnitData = new InGameUnitGwenTennysonData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitXLR8:
					createUnitData = new InGameUnitXLR8Data(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.UnitButtercup:
					createUnitData = new InGameUnitButterCup(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX);
					break;
				case QUADABEX.UnitCreateType.SpellMovingSpeedIncreaseType:
					createUnitData = new InGameMovingSpellData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX, MovingValueType.Increase);
					break;
				case QUADABEX.UnitCreateType.SpellMovingSpeedDecreaseType:
					createUnitData = new InGameMovingSpellData(_fieldUnitList, objSeqNo, data, summonUnitIdx, tileSize, offsetPosX, MovingValueType.Decrease);
					break;
				// An unknown create type only logs a warning and returns null. The caller then
				// adds nothing to the field or the create-pack table.
				default:
					QUADABEX.Debug.LogWarning("Wrong unit create type : " + createType);
					break;
			}
			
			if (createUnitData != null && GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				string log = Util.StringFormat(
					"[BattleManagerBase] CreateUnitData, CreationTime : ",
					createUnitData.creationTimeTicks.ToString(),
					"\tUnitTableNo : ",
					createUnitData.tableUnitData.no.ToString(),
					"\tSequence : ",
					createUnitData.objSeqNo.ToString());
				QUADABEX.Debug.LogSave(log);
			}
			return createUnitData;
		}

		/// <summary>
		/// Applies queued tile captures in list order up to the current time, writing new ownership
		/// into _tileList and notifying the view.
		/// </summary>
		protected void UpdateTileChangeCallbackList(long currentTimeTicks)
		{
			// 타일 변경 목록 출력 및 현재 정보 삭제
			while (true)
			{
				// The loop stops at the first pack that is not yet due. Any later packs wait as
				// well, so the list must be kept in time order.
				if (_tileChangeCallbackList.Count < 1)
					break;
				ChangeTilePack pack = _tileChangeCallbackList[0];
				// 타일 변경시간 체크
				if (pack.changedTimeTicks > currentTimeTicks)
				{
					break;
				}
				// The new owner is the team of the user who made the capture, looked up by userNo.
				Protocol.TeamDirection direction = GSingleton<StorageBattle>.instance.GetUserData(pack.userNo).inGameUserData.teamDirection;
				_tileList[pack.lineType][pack.tileNo] = direction;
				// The view is updated in the same step as _tileList, so the two stay in step.
				_setChangedTileCallback(pack.lineType, pack.tileNo, direction);
				if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
				{
					int tileNo = pack.tileNo;
					// When allies sit on TEAM_LEFT, the logged tile number is reversed through
					// StageManager. Only the log changes, not the stored number.
					if (GSingleton<StorageBattle>.instance.alliesTeamDirection == Protocol.TeamDirection.TEAM_LEFT)
					{
						tileNo = GSingleton<StageManager>.instance.ReverseTileNo(pack.lineType, pack.tileNo);
					}
					string log = Util.StringFormat(
						"PlayTime : ",
						currentTimeTicks.ToString(),
						"\tTileChange ChangeTimeTicks : ",
						pack.changedTimeTicks.ToString(),
						"\tOwnerUserNo : ",
						pack.userNo.ToString(),
						"\tLine : ",
						pack.lineType.ToString(),
						"\tTileNo : ",
						tileNo.ToString());
					QUADABEX.Debug.LogSave(log);
				}
				// The pack is removed only after it has been applied.
				_tileChangeCallbackList.RemoveAt(0);
			}
		}

		/// <summary>
		/// Creates scene objects for every pending create pack, then empties the table.
		/// </summary>
		protected void InstantiateUnits()
		{
			if (_instantiateUnitDataDictionary.Count == 0)
				return;

			var iter = (System.Collections.IDictionaryEnumerator)_instantiateUnitDataDictionary.GetEnumerator();
			ulong key = 0;
			UnitCreatePack unitCreatePackData = null;
			while (iter.MoveNext())
			{
				key = (ulong)iter.Key;
				unitCreatePackData = iter.Value as UnitCreatePack;

				// A unit that left the field before this call gets no object, but its pack is
				// still discarded.
				if (_fieldUnitList.ContainsKey(key))
				{
					// 유닛 Instantiate
					if (_createUnitObjCallback != null)
					{
						_createUnitObjCallback(_fieldUnitList[key], unitCreatePackData.resourceName, unitCreatePackData.offsetPos, unitCreatePackData.isRandPosY);
					}
				}
			}
			// Cleared even when the draw callback is null, so those packs are not retried.
			_instantiateUnitDataDictionary.Clear();
		}

		/// 유닛 스폰
		public	void	PushUnitSpawnData(ulong userNo, ulong unitNo, int cardTableNo, long spawnTimeTicks, List<SummonUnit> summonUnitList, int cardLevel, QUADABEX.LineType line, ulong linkUnitSeqNo, string summonSoundName, float summonSoundDelayTime, int tileId=0, UnitSpawnType spawnType = UnitSpawnType.None, int positionX = 0)
		{
			// Bundles the arguments into one UnitSpawnData and sends it through the virtual
			// overload, so derived classes see every push.
			UnitSpawnData unitData = new UnitSpawnData(userNo, unitNo, cardTableNo, summonUnitList, spawnTimeTicks, cardLevel, line, linkUnitSeqNo, summonSoundName, summonSoundDelayTime, tileId, spawnType, positionX);
			this.PushUnitSpawnData(unitData);
		}

		protected virtual void PushUnitSpawnData(UnitSpawnData spawnData)
		{
			if (spawnData == null)
				return;
			// Appended at the back, so UpdateUnitSpawnData handles spawns in the order they were
			// pushed.
			_spawnList.Add(spawnData);
		}


		/// 캠프 & 가디언 파괴
		public void DestroyGuardian()
		{
			// Forces every non-spell guardian on the field to die. Spells are skipped before the
			// cast to InGameObjDataBase.
			var dictIter = _fieldUnitList.GetEnumerator();
			while(dictIter.MoveNext())
			{
				// Spell은 타입이 아님.
				if (dictIter.Current.Value.summonType == QUADABEX.UnitSummonType.Spell)
					continue;
				InGameObjDataBase data = (InGameObjDataBase)dictIter.Current.Value;
				if (data.summonType == QUADABEX.UnitSummonType.Guardian)
				{
					// The unit is not removed here. UpdateBattleData removes it once its state
					// reaches Destroy.
					data.ForceDead();
				}
			}
		}

		/// <summary>
		/// 필드 내 유닛 파괴
		/// </summary>
		public void DestroyFieldUnit()
		{
			// Forces every non-spell unit to die except guardians and camps, on both sides.
			var dictIter = _fieldUnitList.GetEnumerator();
			while(dictIter.MoveNext())
			{
				// Spell은 타입이 아님.
				if (dictIter.Current.Value.summonType == QUADABEX.UnitSummonType.Spell)
					continue;
				InGameObjDataBase data = (InGameObjDataBase)dictIter.Current.Value;
				if (data.summonType == QUADABEX.UnitSummonType.Guardian || data.summonType == QUADABEX.UnitSummonType.Camp)
					continue;
				data.ForceDead();
			}
		}

		/// <summary>
		/// 필드 내 나의 유닛 파괴
		/// </summary>
		public void DestroyLeftFieldUnit()
		{
			// Same filter as DestroyFieldUnit, limited to units whose isAlly is true.
			var dictIter = _fieldUnitList.GetEnumerator();
			while(dictIter.MoveNext())
			{
				// Spell은 타입이 아님.
				if (dictIter.Current.Value.summonType == QUADABEX.UnitSummonType.Spell)
					continue;
				InGameObjDataBase data = (InGameObjDataBase)dictIter.Current.Value;
				if (data.isAlly == false)
					continue;
				if (data.summonType == QUADABEX.UnitSummonType.Guardian || data.summonType == QUADABEX.UnitSummonType.Camp)
					continue;
				data.ForceDead();
			}
		}

		/// <summary>
		/// 필드 내 상대방(AI or OtherUser) 유닛 파괴
		/// </summary>
		public void DestroyRightFieldUnit()
		{
			var dictIter = _fieldUnitList.GetEnumerator();
			while(dictIter.MoveNext())
			{
				// Spell은 타입이 아님.
				if (dictIter.Current.Value.summonType == QUADABEX.UnitSummonType.Spell)
					continue;
				InGameObjDataBase data = (InGameObjDataBase)dictIter.Current.Value;
				if (data.isAlly == true)
					continue;
				if (data.summonType == QUADABEX.UnitSummonType.Guardian || data.summonType == QUADABEX.UnitSummonType.Camp)
					continue;
				data.ForceDead();
			}
		}

		/// <summary>
		/// 패배한 진영의 유닛들 파괴
		/// </summary>
		public void DestroyLoseFieldUnits(bool isAlly)
		{
			// Spells are skipped. Every other unit on the losing side, camps and guardians
			// included, is forced dead, and every unit on the winning side is set idle.
			var dictIter = _fieldUnitList.GetEnumerator();
			while(dictIter.MoveNext())
			{
				// Spell은 타입이 아님.
				if (dictIter.Current.Value.summonType == QUADABEX.UnitSummonType.Spell)
					continue;
				InGameObjDataBase data = (InGameObjDataBase)dictIter.Current.Value;
				// isAlly names the losing side: true means the ally units die.
				if (isAlly == true)
				{
					if (data.isAlly == true)
					{
						data.ForceDead();
					}
					else
					{
						data.ChangeStateIdle();
					}
				}
				else
				{
					if (data.isAlly == false)
					{
						data.ForceDead();
					}
					else
					{
						data.ChangeStateIdle();
					}
				}
			}
		}

		public bool AddRequestCardData()
		{
			// Reads the selected card through the BattleController singleton's manager rather than
			// this instance's field. A null selection throws here.
			ulong cardNo = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData.cardNo;
			// A card number already in the list is not added again, and the false result tells the
			// caller nothing was queued.
			bool bAdd = true;
			for (int i = 0; i < _requestCardNoList.Count; ++i)
			{
				if (_requestCardNoList[i] == cardNo)
				{
					bAdd = false;
					break;
				}
			}

			if (bAdd)
			{
				_requestCardNoList.Add(cardNo);
			}

			return bAdd;
		}

		public void RemoveRequestCardNoAtFirst()
		{
			if (_requestCardNoList.Count > 0)
			{
				_requestCardNoList.RemoveAt(0);
			}
		}

		public bool IsSummonRequestAble()
		{
			// Allows a new summon request only when no earlier request is still waiting for
			// RemoveRequestCardNoAtFirst.
			return _requestCardNoList.Count <= 0;
		}

		protected virtual void ChangeLoginScene()
		{
			// Resets the pooled in-game unit objects and sets play mode to NONE before loading the
			// login scene.
			GSingleton<ObjectPoolingManager>.instance.ResetIngameUnitObjectList();
			GSingleton<StorageBattle>.instance.playMode = PlayMode.NONE;
			
			QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.Login);
		}

		#endregion

		/// <summary>
		/// Holds one timed tile capture for UpdateTileChangeCallbackList. Every value is set once
		/// in the constructor and then only read.
		/// </summary>
		public class ChangeTilePack
		{
			private ulong _sequence;
			private ulong _userNo;
			private QUADABEX.LineType _lineType;
			private int _tileNo;
			private long _changedTimeTicks = 0;

			public ChangeTilePack(ulong sequence_, ulong userNo_, QUADABEX.LineType lineType_, int tileNo_, long changedTimeTicks_)
			{
				this._sequence = sequence_;
				this._userNo = userNo_;
				this._lineType = lineType_;
				this._tileNo = tileNo_;
				this._changedTimeTicks = changedTimeTicks_;
			}


			public ulong sequence {
				get { return _sequence; }
			}
			public ulong userNo {
				get { return _userNo; }
			}
			public QUADABEX.LineType lineType {
				get { return _lineType; }
			}
			public int tileNo {
				get { return _tileNo; }
			}
			public long changedTimeTicks {
				get { return _changedTimeTicks; }
			}
		}

		/// <summary>
		/// Carries the view data that InstantiateUnits passes to the unit draw callback: resource
		/// name, offset and random-y flag.
		/// </summary>
		public class UnitCreatePack
		{
			public bool isRandPosY = false;
			public string resourceName = string.Empty;
			public Vector3 offsetPos = Vector3.zero;
		}

	// 유닛 오브젝트 생성 시 호출되는 콜백.
	public delegate void OnDrawUnit(InGameSummonDataBase unitData, string unitResourceName, Vector3 vcOffsetPos, bool isRandPosY);
	
		/// <summary>
		/// Both tile delegates take the line, the tile number and the new owning team.
		/// </summary>
		public delegate void OnStartChangeTile(QUADABEX.LineType lineType, int tileNo, Protocol.TeamDirection direction);
	
		public delegate void OnSetChangedTile(QUADABEX.LineType lineType, int tileNo, Protocol.TeamDirection direction);
	
		public delegate void OnDrawTile(QUADABEX.LineType lineType, List<Protocol.TeamDirection> scoreTileList, List<Protocol.TeamDirection> fixedTileList);
	// GameResult Callback - Tutorial에서도 사용함
	public delegate void OnGameStart(UserData allies, UserData enemies);
	/// <summary>
	/// endTime is a double, while the rest of this class measures time in long ticks.
	/// </summary>
	public delegate void OnNormalGameResult(QUADABEX.GameResult resultType, double endTime, int gainLadderPoint, int gainShopItemNo, int gainTilePoint, int gainGold, QUADABEX.BattleModeType battleMode);
	public delegate void OnReceiveEmoticon(UInt64 userNo, int emoticonNo, int emoticonIdx);
	}
}
