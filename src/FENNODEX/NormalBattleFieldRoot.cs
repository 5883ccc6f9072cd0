using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace FENNODEX
{

    /// <summary>
    /// Subclasses must implement SummonSelectedCard and may override UpdateDrawCard and
    /// DropAbleAdditionalConditionCheck to change how drops are judged.
    /// </summary>
    public abstract class NormalBattleFieldRoot : BattleFieldRootBase
    {
        #region Constant Constant

        /// <summary>
        /// Loaded by the nested UnitGhostInfo.Initialize, once per ghost instance, under the parent
        /// transform it receives.
        /// </summary>
        private const string SUMMON_UNIT_INFO_PREFAB_PATH = "InGameUI/SummonUnitInfo";

        /// <summary>
        /// Used both as a GameObject tag for hit tests and as the layer name for the picker's
        /// LayerMask, so tile objects need a tag and a layer with this name.
        /// </summary>
        private const string TILE_TAG = "Tile";
        private const string BACK_COLLIDER_TAG = "InGameBackCollider";
        private const string HAND_COLLIDER_TAG = "InGameHandCollider";
        /// <summary>
        /// Minimum seconds between two "no place to summon" toasts; compared with
        /// _checkToastMessageRestartTime, which UpdateBattleField grows by Time.deltaTime.
        /// </summary>
        private const float TOASTMESSAGE_RESTART_COOLTIME = 1.0f;

        #endregion Constant Constant

        #region Properties

        /// <summary>
        /// Filled by direct casts in BattleFieldInitialize; StartDirectionSkip null-checks each of
        /// these views before use.
        /// </summary>
        protected InGameUIBattleStart _battleStartUI = null;
        protected InGameUITileScoreBase _scoreUI = null;
        protected InGameUIBattleTimer _battleTimeUI = null;
        /// <summary>
        /// Also drives card position, reservation hide, cancel and replay calls; every use below
        /// null-checks it.
        /// </summary>
        protected NormalInGameUIUserHand _userHandUI = null;

        /// <summary>
        /// Taken from the same GameObject; if the component is missing, InitPicker in
        /// BattleFieldInitialize throws a NullReferenceException.
        /// </summary>
        protected ObjectPicker _objectPicker = null;

        /// <summary>
        /// 소환 타일 연출 온/오프 체크
        /// </summary>
        private bool _isCheckSummonTileDirecting = true;

        /// <summary>
        /// 소환 타일 연출 온/오프
        /// </summary>
        private bool _isSummonTileDirectingOn = false;

        /// <summary>
        /// 현재 선택한 타일
        /// </summary>
        protected InGameTile _curSelectedTile = null;

        /// <summary>
        /// 유닛 가이드 정보
        /// </summary>
        private UnitGhostInfo _summonUnitGhostInfo = null;

        /// <summary>
        /// 소환 예약 유닛 가이드 정보
        /// </summary>
        private UnitGhostInfo _reservationUnitGhostInfo = null;

        /// <summary>
        /// 소환 예약 카드 데이터
        /// </summary>
        private CardData _reservationUnitCardData = null;

        /// <summary>
        /// 소환 예약 타일
        /// </summary>
        private InGameTile _reservationTile = null;


        /// <summary>
        /// Controllers of the dragged ghost's units, collected on the first press for Unit and
        /// Building cards only; emptied after every release and after a replayed reservation, so
        /// the next press collects them again.
        /// </summary>
        private List<FennodexObjControllerBase> _summonUnitControllerList = new List<FennodexObjControllerBase>();
        /// <summary>
        /// Sequence numbers of enemy units currently showing the attack-possible mark and red
        /// blink; the Contains checks keep each id in the list at most once.
        /// </summary>
        private List<ulong> _enemiesAttackPossibleUnitList = new List<ulong>();
        /// <summary>
        /// Sequence numbers of enemy units currently showing the in-summon-range indicator; each id
        /// is added at most once.
        /// </summary>
        private List<ulong> _summonUnitAttackRangeInTargetList = new List<ulong>();

        /// <summary>
        /// Deferred reset flags read at the start of UpdateDrawCard. All three are set true each
        /// frame before picking. The valid-tile press path clears the two list flags, and the reset
        /// methods clear their own flag. This one is only ever set true in this class, so once set,
        /// every later frame hides the ghost units' attack-possible marks.
        /// </summary>
        private bool _isResetSummonUnitAttackPossibleMark = false;
        private bool _isResetEnemiesAttackPossibleUnitMark = false;
        private bool _isResetSummonUnitAttackRangeInTargetList = false;

        /// <summary>
        /// Screen aspect ratio relative to 1.7777778, computed once; it scales the building picking
        /// offset passed to the picker.
        /// </summary>
        protected float _pickingRatio = 1.0f;

        /// <summary>
        /// Counts up from zero, so the first invalid-drop toast cannot appear until
        /// TOASTMESSAGE_RESTART_COOLTIME seconds have passed after initialization.
        /// </summary>
        private float _checkToastMessageRestartTime = 0.0f;

        /// <summary>
        /// One-shot latch so StartDirectionSkip forwards the skip to the map and UI views only once
        /// per battle.
        /// </summary>
        private bool _isStartDirectionSkip = false;
        #endregion Properties

        #region BattleFieldRoot Methods

        /// <summary>
        /// 배틀 필드 초기화 하는 함수
        /// </summary>
        protected override void BattleFieldInitialize()
        {
            // The base initialization runs before any of the UI lookups below.
            base.BattleFieldInitialize();

            // A direct cast throws InvalidCastException if the view has another type; a null view
            // stays null.
            _battleStartUI = (InGameUIBattleStart)GetInGameUI(QUADABEX.UIInGameViewNo.kBattleStart);

            _scoreUI = (InGameUITileScoreBase)GetInGameUI(QUADABEX.UIInGameViewNo.kScoreTile);

            _battleTimeUI = (InGameUIBattleTimer)GetInGameUI(QUADABEX.UIInGameViewNo.kBattleTimer);

            _userHandUI = (NormalInGameUIUserHand)GetInGameUI(QUADABEX.UIInGameViewNo.kUserHands);

            _objectPicker = GetComponent<ObjectPicker>();
            // The mask comes from the layer named like the tile tag, so the picker only reports
            // objects on that layer.
            _objectPicker.InitPicker(LayerMask.GetMask(TILE_TAG), true);

            // Width over height divided by 1.7777778; for example, 1920x1080 gives about 1.0, and
            // 2400x1080 gives 2.2222 / 1.7777778 = 1.25.
            _pickingRatio = (float)UICamera.mainCamera.pixelWidth / (float)UICamera.mainCamera.pixelHeight / 1.7777778f;

            // The dragged-card ghost is built with a summon grid (true); the reservation ghost
            // below is built without one.
            _summonUnitGhostInfo = new UnitGhostInfo();
            _summonUnitGhostInfo.Initialize(_progressUIRoot, true);

            _reservationUnitGhostInfo = new UnitGhostInfo();
            _reservationUnitGhostInfo.Initialize(_progressUIRoot, false);

            // Marks the field as ready; this flag is inherited from the base class.
            _isInitialize = true;
        }

        /// <summary>
        /// Input handling runs before the toast timer advances, so a toast reset to zero this frame
        /// counts the current frame's delta.
        /// </summary>
        protected override void UpdateBattleField()
        {
            UpdateDrawCard();

            _checkToastMessageRestartTime += Time.deltaTime;
        }

        #endregion

        /// <summary>
        /// Called when an affordable card is dropped on a valid tile and when a reservation becomes
        /// affordable; at both points selectedCardData and _curSelectedTile are already set.
        /// UseCardAndDirection and SummonFailedDirection reset that same selection state.
        /// </summary>
        protected abstract void SummonSelectedCard();

        #region Check Direction

        /// <summary>
        /// 건설 유닛 타일 연출용 체크 하는 함수
        /// </summary>
        /// <param name="tile"></param>
        /// <returns></returns>
        private bool CheckBuildingSummonTileDirecting(InGameTile tile)
        {
            // Decides whether a building tile is highlighted. Negative tile numbers never
            // highlight.
            if (tile.tileNo < 0)
            {
                return false;
            }

            // 건설하려는 타일의 팀이 동일한지 체크
            QUADABEX.LineType otherLine = (QUADABEX.LineType)((int)tile.lineType + 1);
            // A building tile on line L is checked together with the tile with the same index on
            // line L+1, and both must be on the allied team side.
            if (_tileListInLine[tile.lineType][tile.tileNo].tileTeamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection ||
                _tileListInLine[otherLine][tile.tileNo].tileTeamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection)
            {
                return false;
            }

            // The field list is a SortedDictionary, whose struct enumerator is boxed here as an
            // IDictionaryEnumerator so that Value can be read as an object.
            IDictionaryEnumerator numerator = (IDictionaryEnumerator)QUADABEX.MonoSingleton<BattleController>.instance.battleManager.fieldUnitList.GetEnumerator();

            while (numerator.MoveNext())
            {
                InGameSummonDataBase summon = (InGameSummonDataBase)numerator.Value;
                if (summon.summonType != QUADABEX.UnitSummonType.Building)
                {
                    // 건설 타입이 아니면 리턴
                    continue;
                }

                if (summon.curLine != tile.lineType)
                {
                    // 라인 타입이 다르면 리턴
                    continue;
                }

                // Blocked span around an existing building: an allied building at tile n blocks
                // n-1..n, and an enemy one blocks n..n+2. For example, an allied building at 4
                // blocks 3 and 4, and an enemy building at 4 blocks 4, 5 and 6.
                int startTileNo = summon.curTileNo;
                int endTileNo = summon.curTileNo;

                if (summon.teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
                {
                    // 아군팀의 건설물일경우
                    startTileNo--;
                }
                else
                {
                    // 적군팀의 건설물일경우
                    endTileNo += 2;
                }

                // Both ends must fall outside the line for the building to be skipped; a span that
                // reaches past only one end still blocks.
                if (startTileNo < 0 && endTileNo >= GSingleton<StageManager>.instance.GetTileCount(tile.lineType))
                {
                    // 건설 자리가 비었을경우
                    continue;
                }

                // Inclusive bounds, so a tile on either edge of a blocked span is rejected.
                if (startTileNo <= tile.tileNo && tile.tileNo <= endTileNo)
                {
                    // 건설할 공간이 비어있지 않음
                    return false;
                }
            }

            // 건설할 공간이 비어있음
            return true;
        }

        /// <summary>
        /// 건설 유닛 소환을 위한 체크 하는 함수
        /// </summary>
        /// <param name="tile"></param>
        /// <returns></returns>
        private bool CheckBuildingSummonTile(InGameTile tile)
        {
            // Tile 0 is rejected because the check below also reads index tileNo - 1 on both
            // lines.
            if (tile.tileNo <= 0)
            {
                // 0이하면 FALSE를 리턴 해줌
                return false;
            }

            // This placement check is stricter than the highlight check above: the tile and its
            // left neighbour must be allied on line L and on line L+1.
            if (_tileListInLine[tile.lineType][tile.tileNo].tileTeamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection ||
                _tileListInLine[(QUADABEX.LineType)((int)tile.lineType + 1)][tile.tileNo].tileTeamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection ||
                _tileListInLine[tile.lineType][tile.tileNo - 1].tileTeamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection ||
                _tileListInLine[(QUADABEX.LineType)((int)tile.lineType + 1)][tile.tileNo - 1].tileTeamDirection != GSingleton<StorageBattle>.instance.alliesTeamDirection)
            {
                // 건설하려는 타일의 팀이 동일한지 체크
                return false;
            }

            IDictionaryEnumerator numerator = (IDictionaryEnumerator)QUADABEX.MonoSingleton<BattleController>.instance.battleManager.fieldUnitList.GetEnumerator();

            while (numerator.MoveNext())
            {
                InGameSummonDataBase summon = (InGameSummonDataBase)numerator.Value;
                if (summon.summonType != QUADABEX.UnitSummonType.Building)
                {
                    // 건설 타입이 아니면 리턴
                    continue;
                }

                if (summon.curLine != tile.lineType)
                {
                    // 라인 타입이 다르면 리턴
                    continue;
                }

                // 건설하려는 타일이 건설물들과 +-1이내에 있는지 체크
                int startTileNo = summon.curTileNo;
                // For placement an allied building blocks n-1..n+1, one tile wider than in
                // CheckBuildingSummonTileDirecting; for example, an allied building at 4 rejects
                // drops on 3, 4 and 5.
                int endTileNo = summon.curTileNo;

                if (summon.teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection)
                {
                    // 아군팀의 건설물일경우
                    startTileNo--;
                    endTileNo++;
                }
                else
                {
                    // 적군팀의 건설물일경우
                    endTileNo += 2;
                }

                if (startTileNo < 0 && endTileNo >= GSingleton<StageManager>.instance.GetTileCount(tile.lineType))
                {
                    // 건설 자리가 비었을경우
                    continue;
                }

                if (startTileNo <= tile.tileNo && tile.tileNo <= endTileNo)
                {
                    // 건설할 공간이 비어있지 않음
                    return false;
                }
            }

            // 건설할 공간이 비어있음
            return true;
        }

        /// <summary>
        /// 선택된 카드의 소환 타입에 맞게 소환 타일 연출 하는 함수
        /// </summary>
        private void CheckSetSummonTileDirecting()
        {
            // With no selected card, nothing changes, including _isCheckSummonTileDirecting.
            if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData == null) return;

            // Highlights every tile for the selected card's summon type. Summon types without a
            // case, such as Camp or Guardian, leave tiles as they are but still set the flag
            // below.
            QUADABEX.TableCardData cardData = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData.cardTableData;

            switch (cardData.unitSummonType)
            {
                case QUADABEX.UnitSummonType.Unit:
                {
                    CheckSetSummonTileDirectingUnitSummonTypeToUnit(cardData);
                }
                break;
                case QUADABEX.UnitSummonType.Building:
                {
                    CheckSetSummonTileDirectingUnitSummonTypeToBuilding(cardData);
                }
                break;
                case QUADABEX.UnitSummonType.Spell:
                {
                    CheckSetSummonTileDirectingUnitSummonTypeToSpell(cardData);
                }
                break;
            }

            // Tells UpdateDrawCard that highlights may be on, so SummonTileDirectingClear runs
            // once the selection or drag ends.
            _isCheckSummonTileDirecting = true;
        }

        /// <summary>
        /// 소환 타일 연출 (UnitSummonType.Unit)
        /// </summary>
        /// <param name="cardData"></param>
        private void CheckSetSummonTileDirectingUnitSummonTypeToUnit(QUADABEX.TableCardData cardData)
        {
            // Enumerates LineType from Top up to Count, so _tileListInLine must hold every line in
            // that range; building lists are optional per line.
            InGameTile curTile = null;
            bool isDirectionTile = false;
            for (QUADABEX.LineType curLine = QUADABEX.LineType.Top; curLine < QUADABEX.LineType.Count; curLine += 1)
            {
                for (int i = 0; i < _tileListInLine[curLine].Count; i++)
                {
                    isDirectionTile = true;
                    curTile = _tileListInLine[curLine][i];
                    // For cards not allowed everywhere, only tiles on the allied side highlight;
                    // for example, with location All every middle tile highlights.
                    if (cardData.unitLocationType != QUADABEX.UnitLocationType.All)
                    {
                        // 내 진영에만 소환이 가능한 유닛 타입이면
                        isDirectionTile = curTile.tileTeamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection ? true : false;
                    }

                    // The first and last index of each line never highlight for unit cards,
                    // matching the drop rule in UpdateDrawCard.
                    if (curTile.tileNo == 0 || curTile.tileNo == GSingleton<StageManager>.instance.GetTileCount(curTile.lineType) - 1)
                    {
                        // 첫, 마지막 타일이면 소환 불가
                        isDirectionTile = false;
                    }

                    curTile.SetSummonTileDirecting(isDirectionTile);
                }

                if (_buildingTileListInLine.ContainsKey(curLine))
                {
                    for (int i = 0; i < _buildingTileListInLine[curLine].Count; i++)
                    {
                        curTile = _buildingTileListInLine[curLine][i];
                        curTile.SummonTileDirectingOFF();
                    }
                }
            }
        }

        /// <summary>
        /// 건물 타일 연출 (UnitSummonType.Building)
        /// </summary>
        /// <param name="cardData"></param>
        private void CheckSetSummonTileDirectingUnitSummonTypeToBuilding(QUADABEX.TableCardData cardData)
        {
            // For building cards, all normal tiles are switched off and only building tiles that
            // pass CheckBuildingSummonTileDirecting are lit.
            InGameTile curTile = null;
            bool isDirectionTile = false;
            for (QUADABEX.LineType curLine = QUADABEX.LineType.Top; curLine < QUADABEX.LineType.Count; curLine += 1)
            {
                for (int i = 0; i < _tileListInLine[curLine].Count; i++)
                {
                    curTile = _tileListInLine[curLine][i];
                    curTile.SummonTileDirectingOFF();
                }

                if (_buildingTileListInLine.ContainsKey(curLine))
                {
                    for (int i = 0; i < _buildingTileListInLine[curLine].Count; i++)
                    {
                        curTile = _buildingTileListInLine[curLine][i];
                        isDirectionTile = CheckBuildingSummonTileDirecting(curTile);
                        curTile.SetSummonTileDirecting(isDirectionTile);
                    }
                }
            }
        }

        /// <summary>
        /// 주문 타일 연출 (UnitSummonType.Spell)
        /// </summary>
        /// <param name="cardData"></param>
        private void CheckSetSummonTileDirectingUnitSummonTypeToSpell(QUADABEX.TableCardData cardData)
        {
            // Spell cards light every normal tile with no side or edge rule, and switch every
            // building tile off.
            InGameTile curTile = null;
            for (QUADABEX.LineType curLine = QUADABEX.LineType.Top; curLine < QUADABEX.LineType.Count; curLine++)
            {
                for (int i = 0; i < _tileListInLine[curLine].Count; i++)
                {
                    curTile = _tileListInLine[curLine][i];
                    curTile.SetSummonTileDirecting(true);
                }

                if (_buildingTileListInLine.ContainsKey(curLine))
                {
                    for (int i = 0; i < _buildingTileListInLine[curLine].Count; i++)
                    {
                        curTile = _buildingTileListInLine[curLine][i];
                        curTile.SummonTileDirectingOFF();
                    }
                }
            }
        }

        /// <summary>
        /// 소환 타일 연출 초기화
        /// </summary>
        protected void SummonTileDirectingClear()
        {
            // Walks the keys actually present in _tileListInLine rather than the LineType range,
            // then drops the flag so later idle frames skip this work.
            IDictionaryEnumerator numerator = (IDictionaryEnumerator)_tileListInLine.GetEnumerator();

            while (numerator.MoveNext())
            {
                QUADABEX.LineType lineType = (QUADABEX.LineType)numerator.Key;
                for (int i = 0; i < _tileListInLine[lineType].Count; i++)
                {
                    _tileListInLine[lineType][i].SummonTileDirectingOFF();
                }

                if (_buildingTileListInLine.ContainsKey(lineType))
                {
                    for (int i = 0; i < _buildingTileListInLine[lineType].Count; i++)
                    {
                        _buildingTileListInLine[lineType][i].SummonTileDirectingOFF();
                    }
                }
            }

            _isCheckSummonTileDirecting = false;
        }

        #endregion Check Direction

        #region card direction

        /// <summary>
        /// 카드 소환 실패 연출
        /// </summary>
        protected void SummonFailedDirection()
        {
            // Resets both ghosts' table data and any reservation without clearing selectedCardData
            // or the request queue. UseCardAndDirection does both of those.
            _summonUnitGhostInfo.ClearUnitTableData();
            _reservationUnitGhostInfo.ClearUnitTableData();
            _reservationUnitCardData = null;

            // Hides the reservation ghost and forgets its unit objects, so a later reservation
            // creates fresh ones.
            _reservationUnitGhostInfo.ClearUnits();

            _curSelectedTile = null;
            // Stops the per-frame tile highlighting; the next idle frame then clears the
            // highlights.
            _isSummonTileDirectingOn = false;
        }

        /// <summary>
        /// 카드 소환 연출
        /// </summary>
        protected void UseCardAndDirection(long unitSpawnTime)
        {
            // Shows the cost popup and progress widget above the chosen tile, then resets all
            // selection state. Without a selected tile only the reset runs. When a tile is set,
            // selectedCardData must be non-null, because its table data is read here.
            if (_curSelectedTile != null)
            {
                QUADABEX.TableCardData cardData = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData.cardTableData;
                Vector3 targetPos = _curSelectedTile.transform.position;

                switch (cardData.unitSummonType)
                {
                    // Building cards are shifted left by half a tile and get z set to minus the
                    // building offset. The drag ghost subtracts the offset instead of assigning
                    // it.
                    case QUADABEX.UnitSummonType.Building:
                    {
                        // 건설일 경우 포지션 넘버가 다르므로 처리해줘야함
                        targetPos.x -= GSingleton<StageManager>.instance.tileSize * 0.5f;
                        targetPos.z = -_buildingPosOffset;
                    }
                    break;
                }

                // 변경된 UI Layer에 따라 얼라이먼트 수정 : In game Scene에서 호출됨
                Vector3 spawnPos = Camera.main.WorldToViewportPoint(targetPos);
                // World point through the main camera to viewport, then back to world through the
                // UI camera, then into _progressUIRoot local space, so the widgets line up with
                // the tile on screen.
                spawnPos = _uiCamera.ViewportToWorldPoint(spawnPos);
                spawnPos = _progressUIRoot.InverseTransformPoint(spawnPos);
                spawnPos.z = 0.0f;

                GameObject costObj = QUADABEX.ResourceLoader.CreatePrefab("Directing/ConsumeSummonCost", _progressUIRoot, false);
                // The cost text sits 50 units above the spawn point; for a summonCost of 3 it
                // reads "-3".
                costObj.transform.localPosition = spawnPos + Vector3.up * 50.0f;

                UIMultiPurposeObject text0 = costObj.GetComponentInChildren<UIMultiPurposeObject>();
                text0.Initialize();
                string cost = "-" + cardData.summonCost;
                text0.SetTexts(new string[] { cost });
                text0.SetUI();

                GameObject progressObj = QUADABEX.ResourceLoader.CreatePrefab("Directing/SummonProgress", _progressUIRoot, false);
                SummonProgress progress = progressObj.GetComponent<SummonProgress>();
                // The progress widget sits 20 units above the spawn point and is driven by
                // unitSpawnTime and the card data.
                progress.transform.localPosition = spawnPos + Vector3.up * 20.0f;
                progress.SetData(unitSpawnTime, cardData);
                QUADABEX.Debug.Log("[NormalBattleFiledRoot] UseCardAndDirection, _curSelectedTile != null");
            }

            // The reset below runs whether or not a tile was chosen, and it also clears a pending
            // reservation.
            QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData = null;
            _summonUnitGhostInfo.ClearUnitTableData();
            _reservationUnitGhostInfo.ClearUnitTableData();
            _reservationUnitCardData = null;

            _reservationUnitGhostInfo.ClearUnits();

            _curSelectedTile = null;
            _isSummonTileDirectingOn = false;
            QUADABEX.Debug.Log("[NormalBattleFiledRoot] UseCardAndDirection");

            // Drops the oldest pending card request once the card has been used.
            QUADABEX.MonoSingleton<BattleController>.instance.battleManager.RemoveRequestCardNoAtFirst();
        }

        /// <summary>
        /// An override returning true forces a tile drop to count as valid, whatever the side, edge
        /// and building checks decide; non-tile drops never consult it.
        /// </summary>
        protected virtual bool DropAbleAdditionalConditionCheck()
        {
            return false;
        }

        protected void ResetSummonUnitAttackRangeInTargetList()
        {
            // Units that no longer resolve to a controller are skipped but still removed, because
            // the whole list is cleared afterwards.
            FennodexObjControllerBase controller = null;
            for (int i = 0; i < _summonUnitAttackRangeInTargetList.Count; i++)
            {
                controller = QUADABEX.MonoSingleton<FieldSummonObjManager>.instance.GetSummonObj(_summonUnitAttackRangeInTargetList[i]) as FennodexObjControllerBase;
                if (controller != null)
                {
                    controller.SetActiveSummonUnitAttackRangeIn(false);
                }
            }
            _summonUnitAttackRangeInTargetList.Clear();
            _isResetSummonUnitAttackRangeInTargetList = false;
        }

        /// <summary>
        /// 유닛 카드를 클릭하여 드래그하기 시작할때 타겟이 안되는 유닛들의 Target마크 off 하는 함수
        /// </summary>
        protected void ResetEnemiesAttackPossibleUnitList()
        {
            // Turns off both the attack-possible mark and the red blink that
            // CheckEnemiesAttackPossibleMarkOnUnits turned on, then empties the list and its flag.
            FennodexObjControllerBase controller = null;
            for (int i = 0; i < _enemiesAttackPossibleUnitList.Count; i++)
            {
                controller = QUADABEX.MonoSingleton<FieldSummonObjManager>.instance.GetSummonObj(_enemiesAttackPossibleUnitList[i]) as FennodexObjControllerBase;
                if (controller != null)
                {
                    controller.SetActiveAttackPossibleMark(false);
                    controller.SetColorBlink(false, QUADABEX.BlinkColorType.Red);
                }
            }
            _enemiesAttackPossibleUnitList.Clear();
            _isResetEnemiesAttackPossibleUnitMark = false;
        }

        /// <summary>
        /// 유닛 카드를 클릭하여 드래그하기 시작할 때 타겟이 될수있는 유닛들의 타겟마크 on 하는 함수
        /// </summary>
        /// <param name="isActive"></param>
        protected void SetActiveSummonUnitAttackPossible(bool isActive)
        {
            // Only marks whose activeInHierarchy differs from the request are toggled. Controllers
            // without a mark log a warning on every call.
            for (int i = 0; i < _summonUnitControllerList.Count; i++)
            {
                // 내 유닛에 타겟을 할수있는 유닛(=렌지유닛)만 활성화 시킴
                if (_summonUnitControllerList[i].attackPossibleMark == null)
                {
                    QUADABEX.Debug.LogWarning("[NormalBattleFiledRoot] SetActiveSummonUnitAttackPossible is null.");
                    continue;
                }

                if (_summonUnitControllerList[i].attackPossibleMark.activeInHierarchy != isActive)
                {
                    _summonUnitControllerList[i].SetActiveAttackPossibleMark(isActive);
                }
            }
        }

        /// <summary>
        /// TRUE : 타겟 지정 가능한 유닛 있음
        /// FALSE : 타겟 지정 가능한 유닛 없음
        /// </summary>
        /// <returns></returns>
        protected bool CheckSummonUnitAttackPossible(QUADABEX.TableCardData attackerCardData, InGameTile attackerPosTile)
        {
            // Returns true once any living, non-spell enemy is a legal target for the first linked
            // unit and lies within its eyesight; spell cards and units with no attack reach return
            // false at once.
            if (attackerCardData.unitSummonType == QUADABEX.UnitSummonType.Spell)
            {
                return false;
            }

            // The first entry of unitLinkList stands for the whole card in these targeting checks.
            QUADABEX.TableUnitData attackerUnitData = QUADABEX.TableUnit.GetData(attackerCardData.unitLinkList[0]);

            if (attackerUnitData.attackReach <= 0)
            {
                return false;
            }

            SortedDictionary<ulong, InGameSummonDataBase>.Enumerator numerator = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.fieldUnitList.GetEnumerator();

            InGameObjDataBase targetData = null;
            while (numerator.MoveNext())
            {
                if (numerator.Current.Value.summonType == QUADABEX.UnitSummonType.Spell)
                {
                    continue;
                }

                targetData = numerator.Current.Value as InGameObjDataBase;
                if (targetData.isAlly == true)
                {
                    // 적팀이 아니면 패스
                    continue;
                }

                // Relies on the UnitState order: Dying and every later state are skipped, and so
                // is PreSummoning.
                if (targetData.state >= UnitState.Dying || targetData.state == UnitState.PreSummoning)
                {
                    // Summoning, Dying 이면 패스
                    continue;
                }

                if (IsAttackableTargetFromTarget(attackerCardData, attackerUnitData, attackerPosTile.lineType, targetData) == true)
                {
                    // Tile x in local space is scaled by CONVERT_X_POSITION_VALUE into the units
                    // of curPositionX. For example, eyesightRange 3 with convertTileSize 100
                    // allows 300, so a target 350 away is skipped.
                    int distance = Mathf.Abs(targetData.curPositionX - (int)(attackerPosTile.transform.localPosition.x * StageManager.CONVERT_X_POSITION_VALUE));

                    if (attackerUnitData.eyesightRange * GSingleton<StageManager>.instance.convertTileSize < distance)
                    {
                        // 시야 밖의 타겟들에게는 타겟 마크가 뜨지 않아야 하므로 continue 처리
                        continue;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 자신의 공격범위 안에 들어있는 타겟인지 체크하는 함수
        /// </summary>
        /// <param name="attackerCardData"></param>
        /// <param name="attackerPosTile"></param>
        protected void CheckSummonUnitAttackRangeInTargetUnits(QUADABEX.TableCardData attackerCardData, InGameTile attackerPosTile)
        {
            // Syncs the in-range indicators with the current drag tile: enemies that are legal
            // targets and within half the summon range get the indicator, and enemies that fail
            // either test lose it.
            if (attackerCardData == null) return;

            // 선택 가능 범위 타입, 깃발 형태일 경위 return 됨.
            if (attackerCardData.summonRangeActivateType == QUADABEX.SummonRangeActivateType.NONE)
            {
                return;
            }

            // Enemies that have left the field list keep their indicator until
            // ResetSummonUnitAttackRangeInTargetList runs.
            QUADABEX.TableUnitData attackerUnitData = QUADABEX.TableUnit.GetData(attackerCardData.unitLinkList[0]);

            SortedDictionary<ulong, InGameSummonDataBase>.Enumerator numerator = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.fieldUnitList.GetEnumerator();

            InGameObjDataBase targetData = null;
            FennodexObjControllerBase controller = null;

            while (numerator.MoveNext())
            {
                if (numerator.Current.Value.summonType == QUADABEX.UnitSummonType.Spell)
                {
                    continue;
                }

                targetData = numerator.Current.Value as InGameObjDataBase;
                if (targetData.isAlly == true)
                {
                    // 적팀이 아니면 패스
                    continue;
                }

                if (targetData.state >= UnitState.Dying || targetData.state == UnitState.PreSummoning)
                {
                    // Summoning, Dying 이면 패스
                    continue;
                }

                if (IsAttackableTargetFromTarget(attackerCardData, attackerUnitData, attackerPosTile.lineType, targetData) == true)
                {
                    bool isInAttackableRange = true;

                    // 드래그 선택시 타겟의 y좌표
                    int distance = Mathf.Abs(targetData.curPositionX - (int)(attackerPosTile.transform.localPosition.x * StageManager.CONVERT_X_POSITION_VALUE));

                    // 드래그하고 있는 유닛 카드 소환범위(타일 단위)를 실제 소환 좌표로 변경한 좌표
                    float selectingCardRearRange = 0;
                    // Spells widen the range by one tile. For example, with summonRangeValue 2 and
                    // convertTileSize 100, a unit card reaches 100 and a spell reaches 150.
                    switch (attackerCardData.unitSummonType)
                    {
                        case QUADABEX.UnitSummonType.Spell:
                            selectingCardRearRange = (attackerCardData.summonRangeValue + 1) * 0.5f * GSingleton<StageManager>.instance.convertTileSize;
                            break;
                        default:
                            selectingCardRearRange = attackerCardData.summonRangeValue * 0.5f * GSingleton<StageManager>.instance.convertTileSize;
                            break;
                    }

                    // A distance exactly equal to the range still counts as inside.
                    if (selectingCardRearRange < distance)
                    {
                        isInAttackableRange = false;
                    }

                    // 유닛카드 소환시 선택된 유닛들과 타겟의 true/false값을 저장하고 해당 값이 true인 유닛들의 EffectWarningRangeRight를 활성화 시킴.
                    if (isInAttackableRange)
                    {
                        // Adds the id only after a controller is found, so the list never holds
                        // units whose indicator was not turned on.
                        if (!_summonUnitAttackRangeInTargetList.Contains(targetData.objSeqNo))
                        {
                            controller = QUADABEX.MonoSingleton<FieldSummonObjManager>.instance.GetSummonObj(targetData.objSeqNo) as FennodexObjControllerBase;
                            if (controller != null)
                            {
                                controller.SetActiveSummonUnitAttackRangeIn(true);
                                _summonUnitAttackRangeInTargetList.Add(targetData.objSeqNo);
                            }
                        }
                    }
                    else
                    {
                        if (_summonUnitAttackRangeInTargetList.Contains(targetData.objSeqNo))
                        {
                            controller = QUADABEX.MonoSingleton<FieldSummonObjManager>.instance.GetSummonObj(targetData.objSeqNo) as FennodexObjControllerBase;
                            if (controller != null)
                            {
                                controller.SetActiveSummonUnitAttackRangeIn(false);
                            }
                            // The id is removed even when the controller lookup fails, so the list
                            // does not keep stale ids.
                            _summonUnitAttackRangeInTargetList.Remove(targetData.objSeqNo);
                        }
                    }
                }
                else
                {
                    if (_summonUnitAttackRangeInTargetList.Contains(targetData.objSeqNo))
                    {
                        controller = QUADABEX.MonoSingleton<FieldSummonObjManager>.instance.GetSummonObj(targetData.objSeqNo) as FennodexObjControllerBase;
                        if (controller != null)
                        {
                            controller.SetActiveSummonUnitAttackRangeIn(false);
                        }
                        _summonUnitAttackRangeInTargetList.Remove(targetData.objSeqNo);
                    }
                }
            }
        }

        /// <summary>
        /// 적 유닛들중 숨어있는 유닛 타겟팅에 대한 on 여부
        /// </summary>
        protected void CheckEnemiesAttackPossibleMarkOnUnits(QUADABEX.TableCardData targetCardData, InGameTile targetPosTile)
        {
            // Marks the enemy units that could attack the card being placed on targetPosTile; the
            // card is treated as the target here.
            QUADABEX.TableUnitData targetUnitData = QUADABEX.TableUnit.GetData(targetCardData.unitLinkList[0]);

            SortedDictionary<ulong, InGameSummonDataBase>.Enumerator numerator = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.fieldUnitList.GetEnumerator();

            InGameObjDataBase attackerData = null;
            FennodexObjControllerBase attackerController = null;

            while (numerator.MoveNext())
            {
                // Spell cards stop the loop on its first pass, so no marks are added or removed
                // for them.
                if (targetCardData.unitSummonType == QUADABEX.UnitSummonType.Spell)
                {
                    break;
                }

                if (numerator.Current.Value.summonType == QUADABEX.UnitSummonType.Spell)
                {
                    continue;
                }

                attackerData = numerator.Current.Value as InGameObjDataBase;
                if (attackerData.isAlly == true)
                {
                    // 적팀이 아니면 패스
                    continue;
                }

                if (attackerData.state >= UnitState.Dying || attackerData.state == UnitState.PreSummoning)
                {
                    // Summoning, Dying 이면 패스
                    continue;
                }

                // An enemy is marked when the line and type rules allow it, it has a positive
                // attackMaxReach, and its trackingReach covers the distance to the drop tile. For
                // example, trackingReach 200 against a distance of 250 removes the mark.
                if (IsAttackableTargetFromAttacker(attackerData, targetCardData, targetUnitData, targetPosTile.lineType) == true)
                {
                    bool isAttackableUnit = true;

                    // 드래그 선택시 타겟의 y좌표
                    int distance = Mathf.Abs((int)(targetPosTile.transform.localPosition.x * StageManager.CONVERT_X_POSITION_VALUE) - attackerData.curPositionX);

                    if (attackerData.attackMaxReach <= 0)
                    {
                        isAttackableUnit = false;
                    }

                    if (attackerData.trackingReach < distance)
                    {
                        isAttackableUnit = false;
                    }

                    if (isAttackableUnit == true)
                    {
                        attackerController = QUADABEX.MonoSingleton<FieldSummonObjManager>.instance.GetSummonObj(attackerData.objSeqNo) as FennodexObjControllerBase;
                        if (attackerController != null)
                        {
                            // The mark and blink are turned on only the first time an id is seen,
                            // so dragging across tiles does not restart the blink.
                            if (!_enemiesAttackPossibleUnitList.Contains(attackerData.objSeqNo))
                            {
                                attackerController.SetActiveAttackPossibleMark(true);
                                attackerController.SetColorBlink(true, QUADABEX.BlinkColorType.Red);
                                _enemiesAttackPossibleUnitList.Add(attackerData.objSeqNo);
                            }
                        }
                        else
                        {
                            // If the controller cannot be found, the id is not recorded, so the
                            // lookup is tried again on the next frame.
                            QUADABEX.Debug.LogWarning("[NormalBattleField] isAttackable. CheckEnemiesAttackPosibleMarkOnUnits, attackerController is null.");
                        }
                    }
                    else
                    {
                        if (_enemiesAttackPossibleUnitList.Contains(attackerData.objSeqNo))
                        {
                            attackerController = QUADABEX.MonoSingleton<FieldSummonObjManager>.instance.GetSummonObj(attackerData.objSeqNo) as FennodexObjControllerBase;
                            if (attackerController != null)
                            {
                                attackerController.SetActiveAttackPossibleMark(false);
                                attackerController.SetColorBlink(false, QUADABEX.BlinkColorType.Red);
                            }
                            else
                            {
                                QUADABEX.Debug.LogWarning("[NormalBattleField] !isAttackable. CheckEnemiesAttackPosibleMarkOnUnits, attackerController is null.");
                            }
                            // The id is removed whether or not its controller still exists.
                            _enemiesAttackPossibleUnitList.Remove(attackerData.objSeqNo);
                        }
                    }
                }
                else
                {
                    if (_enemiesAttackPossibleUnitList.Contains(attackerData.objSeqNo))
                    {
                        attackerController = QUADABEX.MonoSingleton<FieldSummonObjManager>.instance.GetSummonObj(attackerData.objSeqNo) as FennodexObjControllerBase;
                        if (attackerController != null)
                        {
                            attackerController.SetActiveAttackPossibleMark(false);
                            attackerController.SetColorBlink(false, QUADABEX.BlinkColorType.Red);
                        }
                        else
                        {
                            QUADABEX.Debug.LogWarning("[NormalBattleField] !isAttackable. CheckEnemiesAttackPosibleMarkOnUnits, attackerController is null.");
                        }
                        _enemiesAttackPossibleUnitList.Remove(attackerData.objSeqNo);
                    }
                }
            }
        }

        /// <summary>
        /// 공격가능한 타겟인지 Attacker기반으로 체크해주는 함수
        /// </summary>
        /// <returns></returns>
        protected bool IsAttackableTargetFromAttacker(InGameSummonDataBase attacker, QUADABEX.TableCardData targetCardData, QUADABEX.TableUnitData targetUnitData, QUADABEX.LineType targetLine)
        {
            // The attacker is a unit already on the field and the target is the card being
            // dragged; the flying filter is skipped when the attacker's type is NONE.
            if (attacker == null) return false;
            if (targetCardData == null || targetUnitData == null) return false;

            // This checks whether the attacker can hit the target's flying type, unless the
            // attacker's type is NONE (both).
            if (attacker.tableUnitData.attackPossibleFlyingType != QUADABEX.FlyingType.NONE &&
                attacker.tableUnitData.attackPossibleFlyingType != targetUnitData.flyingType)
            {
                return false;
            }

            // At least one entry must be All or equal the target card's summon type; NONE entries
            // are ignored, and an empty list rejects every target.
            bool anyMatch = false;
            for (int i = 0; i < attacker.tableUnitData.attackPossibleSummonTypeList.Count; i++)
            {
                if (attacker.tableUnitData.attackPossibleSummonTypeList[i] == QUADABEX.UnitSummonType.NONE)
                {
                    continue;
                }

                if (attacker.tableUnitData.attackPossibleSummonTypeList[i] == QUADABEX.UnitSummonType.All ||
                    attacker.tableUnitData.attackPossibleSummonTypeList[i] == targetCardData.unitSummonType)
                {
                    anyMatch = true;
                }
            }

            if (!anyMatch)
            {
                return false;
            }

            // Line rules apply in order, and a later rule overwrites an earlier one. The default
            // is the same line only; a Guardian attacker also reaches adjacent lines (difference
            // below 2).
            anyMatch = targetLine == attacker.curLine;

            if (attacker.summonType == QUADABEX.UnitSummonType.Guardian)
            {
                int lineCount = (int)targetLine - (int)attacker.curLine;
                anyMatch = (Mathf.Abs(lineCount) < 2);
            }

            if (attacker.summonType == QUADABEX.UnitSummonType.Building)
            {
                int lineCount = (int)attacker.curLine - (int)targetLine;
                anyMatch = (-2 < lineCount) && (lineCount < 1);
            }

            // A Building target on line L is hit from L or L+1 (attacker minus target is 0 or 1).
            // This matches building tiles being validated on line L and L+1, and it overrides both
            // earlier rules.
            if (targetCardData.unitSummonType == QUADABEX.UnitSummonType.Building)
            {
                int lineCount = (int)attacker.curLine - (int)targetLine;
                anyMatch = (-1 < lineCount) && (lineCount < 2);
            }

            return anyMatch;
        }

        /// <summary>
        /// 공격가능한 타겟인지 Target기반으로 체크해주는 함수
        /// </summary>
        /// <returns></returns>
        protected bool IsAttackableTargetFromTarget(QUADABEX.TableCardData attackerCardData, QUADABEX.TableUnitData attackerUnitData, QUADABEX.LineType attackerLine, InGameObjDataBase target)
        {
            // Mirror of IsAttackableTargetFromAttacker: the attacker is the dragged card and the
            // target is a field unit, so the summon type comes from the card for the attacker and
            // from the field data for the target.
            if (attackerCardData == null || attackerUnitData == null) return false;
            if (target == null) return false;

            if (attackerUnitData.attackPossibleFlyingType != QUADABEX.FlyingType.NONE &&
                attackerUnitData.attackPossibleFlyingType != target.tableUnitData.flyingType)
            {
                return false;
            }

            bool anyMatch = false;
            for (int i = 0; i < attackerUnitData.attackPossibleSummonTypeList.Count; i++)
            {
                if (attackerUnitData.attackPossibleSummonTypeList[i] == QUADABEX.UnitSummonType.NONE)
                {
                    continue;
                }

                if (attackerUnitData.attackPossibleSummonTypeList[i] == QUADABEX.UnitSummonType.All ||
                    attackerUnitData.attackPossibleSummonTypeList[i] == target.summonType)
                {
                    anyMatch = true;
                }
            }

            if (!anyMatch)
            {
                return false;
            }

            // Same line arithmetic as the attacker-based version; the last rule, for a Building
            // target, takes precedence.
            anyMatch = target.curLine == attackerLine;

            if (attackerCardData.unitSummonType == QUADABEX.UnitSummonType.Guardian)
            {
                int lineCount = (int)target.curLine - (int)attackerLine;
                anyMatch = (Mathf.Abs(lineCount) < 2);
            }

            if (attackerCardData.unitSummonType == QUADABEX.UnitSummonType.Building)
            {
                int lineCount = (int)attackerLine - (int)target.curLine;
                anyMatch = (-2 < lineCount) && (lineCount < 1);
            }

            if (target.summonType == QUADABEX.UnitSummonType.Building)
            {
                int lineCount = (int)attackerLine - (int)target.curLine;
                anyMatch = (-1 < lineCount) && (lineCount < 2);
            }

            return anyMatch;
        }
        #endregion 

        /// <summary>
        /// 카드 입력 처리 함수
        /// </summary>
        protected virtual void UpdateDrawCard()
        {
            // Any input release skips the start presentation once; StartDirectionSkip guards
            // itself as well.
            if (Util.GetInputUp())
            {
                if (_isStartDirectionSkip == false)
                {
                    StartDirectionSkip();
                }
            }

            // Returning here also skips the deferred resets, so marks from the last frame stay
            // visible while a UI button is current.
            if (UIButton.current != null)
            {

                // UI et. 설정 창 등 만지고 있으면
                // 유닛 인포 창을 제외한 다른 UI가 열렸을 시 유닛의 소환실패가 실행되던 문제 수정 (4.26)
                return;
            }

            // Deferred resets for marks that last frame's pass did not confirm; they run before
            // the reservation replay, which may return early.
            if (_isResetEnemiesAttackPossibleUnitMark)
            {
                ResetEnemiesAttackPossibleUnitList();
            }

            if (_isResetSummonUnitAttackRangeInTargetList)
            {
                ResetSummonUnitAttackRangeInTargetList();
            }

            if (_isResetSummonUnitAttackPossibleMark)
            {
                SetActiveSummonUnitAttackPossible(false);
            }

            // A stored reservation takes priority over dragging: once mana reaches its cost, it
            // becomes the selected card and is summoned on its saved tile.
            if (_reservationUnitCardData != null)
            {
                // 예약유닛이 있다면

                int cost = _reservationUnitCardData.cardTableData.summonCost;
                float currnetMana = GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.mana;

                // Mana is a float compared against an int cost; equality counts as affordable.
                if (currnetMana >= cost)
                {
                    // 예약유닛의 비용이 충족된다면
                    CardData oldData = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData;
                    // If another card was mid-drag, its hand card is moved back before the
                    // selection is replaced.
                    if (oldData != null)
                    {
                        if (oldData.cardNo != _reservationUnitCardData.cardNo)
                        {
                            if (_userHandUI != null)
                            {
                                _userHandUI.SetCardPositionToZero(oldData);
                            }
                        }
                    }

                    // This block does not clear _reservationUnitCardData; UseCardAndDirection and
                    // SummonFailedDirection do, so until one of them runs, the same reservation is
                    // replayed on every frame that mana covers it.
                    QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData = _reservationUnitCardData;
                    _curSelectedTile = _reservationTile; // 변수에 이전타일 정보를 저장함.

                    if (_userHandUI != null)
                    {
                        _userHandUI.ReservationSummon(_reservationUnitCardData);
                    }


                    // SummonSelectedCard sees the reserved card as selectedCardData and the
                    // reserved tile as _curSelectedTile.
                    SummonSelectedCard();

                    // The dragged ghost is hidden and its controllers forgotten, because the drag
                    // is abandoned for this frame.
                    _summonUnitGhostInfo.ClearUnits();
                    _summonUnitControllerList.Clear();

                    // 리턴 하여 기존의 드래그 로직은 무시한다.
                    return;
                }
            }

            if (_userHandUI != null)
            {
                // The emoticon menu blocks dragging only when the hand UI exists.
                if (_userHandUI.isEmoticonMenuOpen || UIButton.current != null)
                {
                    return;
                }
            }


            // With no selection, highlights are cleared once and nothing else runs.
            if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData == null)
            {
                // 선택된 카드가 없으면
                if (_isCheckSummonTileDirecting)
                {
                    // 소환판정 타이들이 켜져있으면
                    SummonTileDirectingClear();
                }

                return;
            }

            // 선택된 카드와 유닛리스트의 카드가 다르면
            bool refreshUnit = false;
            // The ghost is rebound when it has no table data (after any ClearUnitTableData) or
            // when the selected card's table number differs from the one shown.
            if (_summonUnitGhostInfo.cardTableData == null)
            {
                refreshUnit = true;
            }
            else
            {
                if (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData.tableNo != _summonUnitGhostInfo.cardTableData.no)
                {
                    refreshUnit = true;
                }
            }

            if (refreshUnit)
            {
                _summonUnitGhostInfo.SetUnit(QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData);
            }

            // From here on the ghost's table data stands for the selected card.
            QUADABEX.TableCardData cardData = _summonUnitGhostInfo.cardTableData;
            GameObject hitObj = null;
            Vector3 spawnPosOffset = Vector3.zero;
            switch (cardData.unitSummonType)
            {
                case QUADABEX.UnitSummonType.Building:
                    {
                        // Only buildings use a picking offset: half a tile in x and 50 in y, both
                        // scaled by _pickingRatio. For example, tileSize 100 and ratio 1.25 give
                        // (62.5, 62.5, 0).
                        spawnPosOffset = new Vector3(GSingleton<StageManager>.instance.tileSize * 0.5f * _pickingRatio, 50.0f * _pickingRatio, 0.0f);
                    }
                    break;
            }

            // Reset all marks next frame unless a valid-tile press below clears the two list flags
            // after recomputing.
            _isResetEnemiesAttackPossibleUnitMark = true;
            _isResetSummonUnitAttackRangeInTargetList = true;
            _isResetSummonUnitAttackPossibleMark = true;

            Vector3 spawnPos = Vector3.zero;
            // The picker returns the press state, the hit object (null when nothing is hit) and a
            // fallback spawnPos used when the ghost is not snapped to a tile.
            MouseState state = _objectPicker.UpdatePickerFrame(out hitObj, spawnPosOffset, out spawnPos); // NGUI와 연동해서 카메라위치를 계산

            if (state == MouseState.DOWN)
            {
                // Ghost units are created only on a press that finds the list empty, and the
                // controllers of Unit and Building ghosts are collected at the same time.
                if (_summonUnitGhostInfo.unitList.Count <= 0)
                {
                    // 아직 유닛(유닛리스트)이 만들어지지 않았으면
                    _summonUnitGhostInfo.CreateUnits();

                    switch (cardData.unitSummonType)
                    {
                        case QUADABEX.UnitSummonType.Unit:
                        case QUADABEX.UnitSummonType.Building:
                            {
                                for (int i = 0; i < _summonUnitGhostInfo.unitList.Count; i++)
                                {
                                    FennodexObjControllerBase unitController = _summonUnitGhostInfo.unitList[i].GetComponent<FennodexObjControllerBase>();
                                    _summonUnitControllerList.Add(unitController);
                                }
                            }
                            break;
                    }
                }

                // 유닛(유닛리스트) 셋팅
                _summonUnitGhostInfo.SetUnitsActive(true);

                // Only unit cards show the summon grid, and only the dragged-card ghost was
                // created with one.
                if (cardData.unitSummonType == QUADABEX.UnitSummonType.Unit)
                {
                    // 유닛 소환 그리드 활성화
                    _summonUnitGhostInfo.ActiveUnitSummonGrid();
                }

                // 소환 가능 타일 연출
                int cost = cardData.summonCost;
                // Semi-transparent black when mana covers the cost, grey otherwise; the tile
                // checks below may overwrite it with red.
                if (GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.mana >= cost)
                {
                    _summonUnitGhostInfo.SetUnitsColor(new Color32(0, 0, 0, 128));
                }
                else
                {
                    _summonUnitGhostInfo.SetUnitsColor(new Color32(128, 128, 128, 128));
                }

                if (hitObj != null)
                {
                    // For buildings the ghost moves half a tile left and back by
                    // _buildingPosOffset, mirroring the shift in UseCardAndDirection, which
                    // assigns z instead.
                    Vector3 adjustSpawnPos = Vector3.zero;
                    switch (cardData.unitSummonType)
                    {
                        case QUADABEX.UnitSummonType.Building:
                            {
                                // 건설일 경우 포지션 넘버가 다르므로 처리해줘야함
                                adjustSpawnPos.x -= GSingleton<StageManager>.instance.tileSize * 0.5f;
                                adjustSpawnPos.z -= _buildingPosOffset;
                            }
                            break;
                    }

                    if (hitObj.CompareTag(TILE_TAG))
                    {
                        // 타일에 히트했으면
                        InGameTile tile = hitObj.GetComponent<InGameTile>();

                        // The ghost snaps to the tile's world position before any building
                        // adjustment.
                        Vector3 lineCameraPos = hitObj.transform.position;

                        _summonUnitGhostInfo.SetPosition(lineCameraPos);

                        // 상대 라인에 소환하지 않도록 처리
                        bool isDirectionTile = false;
                        // Here isDirectionTile means the drop is invalid, the opposite of its
                        // meaning in the highlight methods. Cards limited in location are invalid
                        // on enemy-side tiles.
                        if (cardData.unitLocationType != QUADABEX.UnitLocationType.All)
                        {
                            // 아군 영역에 소환만 할수있는 건 귀주머니 둘빼고 없음
                            isDirectionTile = tile.tileTeamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection ? false : true;
                        }

                        // 유닛들이 첫/마지막 스폰에 나와선 안됨.
                        if (cardData.unitSummonType != QUADABEX.UnitSummonType.Spell)
                        {
                            // For non-spell cards, the first and last tile of a line are invalid.
                            // For example, on a 10-tile line, tiles 0 and 9 are rejected.
                            if (tile.tileNo == 0 || tile.tileNo == GSingleton<StageManager>.instance.GetTileCount(tile.lineType) - 1)
                            {
                                isDirectionTile = true;
                            }
                        }

                        // Building cards are always invalid on the Top line; on other lines
                        // CheckBuildingSummonTile runs only if the tile is still valid.
                        if (cardData.unitSummonType == QUADABEX.UnitSummonType.Building)
                        {
                            // 룬라인은 건설이 안되므로 타일 연출은 항상 X
                            if (tile.lineType - QUADABEX.LineType.Top == 0)
                            {
                                isDirectionTile = true;
                            }
                            else if (isDirectionTile == false)
                            {
                                isDirectionTile = !CheckBuildingSummonTile(tile);
                            }

                            // On the Bottom line the ghost follows the picker's spawnPos instead
                            // of the tile. AdjustPosition then adds the offset, so it must come
                            // after the SetPosition calls in this frame, or the shift would
                            // accumulate.
                            if (tile.lineType == QUADABEX.LineType.Bottom)
                            {
                                // 마지막 타일의 베이스라인에는 건설 불가능이하이므로 Backcollider의 값으로 해줌.
                                _summonUnitGhostInfo.SetPosition(spawnPos);
                            }

                            // _buildingPosOffset 값으로 수정해 줌
                            _summonUnitGhostInfo.AdjustPosition(adjustSpawnPos);
                        }

                        // Only a valid tile keeps marks: clearing each flag before its check lets
                        // those marks survive the next frame's reset.
                        if (isDirectionTile == false)
                        {
                            _isResetEnemiesAttackPossibleUnitMark = false;

                            CheckEnemiesAttackPossibleMarkOnUnits(cardData, tile);

                            _isResetSummonUnitAttackRangeInTargetList = false;

                            CheckSummonUnitAttackRangeInTargetUnits(cardData, tile);
                        }
                        else
                        {
                            _summonUnitGhostInfo.SetUnitsColor(new Color32(255, 0, 0, 128));
                        }
                    }
                    else if (hitObj.CompareTag(BACK_COLLIDER_TAG) || hitObj.CompareTag(HAND_COLLIDER_TAG))
                    {
                        // Back collider (DownXLine) 면
                        // 유닛이나 건물이 스폰하면 안되는 위치
                        _summonUnitGhostInfo.SetUnitsColor(new Color32(255, 0, 0, 128));
                        // Back and hand colliders show a red ghost that follows the pointer;
                        // buildings still get the same half-tile and depth offset.
                        _summonUnitGhostInfo.SetPosition(spawnPos);

                        if (cardData.unitSummonType == QUADABEX.UnitSummonType.Building)
                        {
                            // _buildingPosOffset 값으로 수정해 줌
                            _summonUnitGhostInfo.AdjustPosition(adjustSpawnPos);
                        }
                    }
                }
                else
                {
                    // With no hit at all, the ghost also turns red and follows the picker's
                    // spawnPos.
                    _summonUnitGhostInfo.SetUnitsColor(new Color32(255, 0, 0, 128));
                    _summonUnitGhostInfo.SetPosition(spawnPos);
                }

                // Keeps tile highlighting on from the first press until a card use or a failed
                // summon turns it off.
                _isSummonTileDirectingOn = true;
            }
            else if (state == MouseState.UP)
            {
                // 드래그 유닛 드랍

                StartDirectionSkip();

                // Release: the start presentation is skipped, and only a tile hit can lead to a
                // summon or a reservation.
                if (hitObj != null)
                {
                    if (hitObj.CompareTag(TILE_TAG))
                    {
                        // Stored even for an invalid drop; a later SummonSelectedCard or
                        // reservation uses it.
                        _curSelectedTile = hitObj.GetComponent<InGameTile>(); // 타일의 정보를 받아옴
                        // 상대 라인에 소환하지 않도록 처리
                        bool isDirectionTile = false;
                        // Same side, edge and building rules as the press path, without the
                        // Bottom-line repositioning.
                        if (cardData.unitLocationType != QUADABEX.UnitLocationType.All)
                        {
                            // 아군 영역에 소환만 할수있는 건 귀주머니 둘빼고 없음
                            isDirectionTile = _curSelectedTile.tileTeamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection ? false : true;
                        }

                        // 유닛들이 첫/마지막 스폰에 나와선 안됨.
                        if (cardData.unitSummonType != QUADABEX.UnitSummonType.Spell)
                        {
                            if (_curSelectedTile.tileNo == 0 || _curSelectedTile.tileNo == GSingleton<StageManager>.instance.GetTileCount(_curSelectedTile.lineType) - 1)
                            {
                                isDirectionTile = true;
                            }
                        }

                        if (cardData.unitSummonType == QUADABEX.UnitSummonType.Building)
                        {
                            // 룬라인은 건설이 안되므로 타일 연출은 항상 X
                            if (_curSelectedTile.lineType - QUADABEX.LineType.Top == 0)
                            {
                                isDirectionTile = true;
                            }
                            else if (isDirectionTile == false)
                            {
                                isDirectionTile = !CheckBuildingSummonTile(_curSelectedTile);
                            }
                        }

                        // The subclass hook runs after all other checks, so it can only turn an
                        // invalid drop into a valid one.
                        if (DropAbleAdditionalConditionCheck() == true)
                        {
                            isDirectionTile = false;
                        }

                        // isDirectionTile == true 이면 소환 실패 이펙트
                        if (isDirectionTile == true)
                        {
                            // Invalid drop: all marks are reset next frame and the card stays
                            // selected.
                            _isResetEnemiesAttackPossibleUnitMark = true;
                            _isResetSummonUnitAttackRangeInTargetList = true;
                            _isResetSummonUnitAttackPossibleMark = true;

                            // 소환할수 있는 공간이 없는 메시지 출력
                            if (_checkToastMessageRestartTime >= TOASTMESSAGE_RESTART_COOLTIME)
                            {
                                // Shown with a sound at most once per
                                // TOASTMESSAGE_RESTART_COOLTIME; the timer restarts only when a
                                // toast is actually shown.
                                string resValue = QUADABEX.TableContentsClientError.GetMessage(33); // 소환할 곳이 없습니다.
                                QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(resValue, 0.75f, 0.0f); // 0.75초 동안 토스트메시지 출력
                                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", "ingame_not_summon_sound", false, 0.0f, 0, 1.0f); // 소환 실패시 경고 출력

                                _checkToastMessageRestartTime = 0.0f;
                            }
                        }
                        else
                        {
                            // At this point oldData is the card being dropped, which becomes the
                            // reservation if mana falls short.
                            CardData oldData = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData;
                            float currnetMana = GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.mana;
                            int cost = cardData.summonCost;

                            // When mana is short, the card can still be reserved if the shortfall
                            // is less than the margin M read from the table.
                            if (currnetMana < cost)
                            {
                                // 예약소환
                                float maxReservationCost = QUADABEX.TableInitTable.GetCardSummonReservationCost(1); // 코스트 예약 가능 선차감은 딱 1까지

                                // Reservation is allowed when mana exceeds cost minus M. For
                                // example, with cost 5 and M 1, mana 4.5 reserves the card, while
                                // mana 4 shows the cost toast.
                                float temp = cost - maxReservationCost;

                                if (currnetMana > temp)
                                {
                                    // A different earlier reservation is cancelled in the hand UI
                                    // and replaced by this one.
                                    if (_reservationUnitCardData != null)
                                    {
                                        if (oldData.cardNo != _reservationUnitCardData.cardNo)
                                        {
                                            if (_userHandUI != null)
                                            {
                                                _userHandUI.ReservationCancel(_reservationUnitCardData);
                                            }
                                        }
                                        else
                                        {
                                            // Dropping the card that is already reserved returns
                                            // at once, which skips the ghost cleanup and the tile
                                            // highlight update at the end of this method for this
                                            // frame.
                                            return;
                                        }
                                    }

                                    // The reservation ghost is drawn grey at the dragged ghost's
                                    // current local position. _reservationTile keeps the drop tile
                                    // for the replay at the top of UpdateDrawCard.
                                    _reservationUnitCardData = oldData;
                                    _reservationUnitGhostInfo.SetUnit(_reservationUnitCardData);
                                    _reservationUnitGhostInfo.CreateUnits();
                                    _reservationUnitGhostInfo.SetUnitsColor(new Color32(128, 128, 128, 128));

                                    _reservationUnitGhostInfo.SetPosition(_summonUnitGhostInfo.unitGhostInfoPosition);
                                    _reservationTile = _curSelectedTile; // 이전 타일의 정보를 변수에 저장함.

                                    if (_userHandUI != null)
                                    {
                                        _userHandUI.HideReservationCard(_reservationUnitCardData);
                                    }

                                    // 드래그 중인 카드는 undrag 상태로 되돌림.
                                    QUADABEX.MonoSingleton<BattleController>.instance.battleManager.selectedCardData = null;
                                    // The selection is dropped, and the dragged ghost loses its
                                    // table data so the next selection rebuilds it.
                                    _summonUnitGhostInfo.ClearUnitTableData();
                                }
                                else
                                {
                                    // Too little mana even with the margin: marks are reset and a
                                    // cost toast is shown, without the cooldown or sound used for
                                    // invalid tiles.
                                    _isResetEnemiesAttackPossibleUnitMark = true;
                                    _isResetSummonUnitAttackRangeInTargetList = true;
                                    _isResetSummonUnitAttackPossibleMark = true;

                                    string resValue = QUADABEX.TableContentsClientError.GetMessage(8); // 코스트가 부족합니다.
                                    QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(resValue, 0.75f, 0.0f); // 0.75초 동안 토스트메시지 출력
                                }
                            }
                            else
                            {
                                // 현재 남은 코스트가 그대로 소모됨.
                                if (_reservationUnitCardData != null)
                                {
                                    // A different pending reservation is cancelled in the hand UI
                                    // before the direct summon. Its stored data is cleared later
                                    // by UseCardAndDirection or SummonFailedDirection.
                                    if (oldData.cardNo != _reservationUnitCardData.cardNo)
                                    {
                                        if (_userHandUI != null)
                                        {
                                            _userHandUI.ReservationCancel(_reservationUnitCardData);
                                        }
                                    }
                                }

                                // A direct summon with the card still selected and
                                // _curSelectedTile set.
                                SummonSelectedCard();
                            }
                        }
                    }
                    else if (hitObj.CompareTag(BACK_COLLIDER_TAG))
                    {
                        // 유닛, 마법 모두 해당

                        _isResetEnemiesAttackPossibleUnitMark = true;
                        // Dropping on the back collider only resets marks; a drop on the hand
                        // collider changes nothing more here.
                        _isResetSummonUnitAttackRangeInTargetList = true;
                        _isResetSummonUnitAttackPossibleMark = true;
                    }
                }
                else
                {
                    // Releasing over nothing is treated like a cancelled drop: marks are reset
                    // next frame.
                    _isResetEnemiesAttackPossibleUnitMark = true;
                    _isResetSummonUnitAttackRangeInTargetList = true;
                    _isResetSummonUnitAttackPossibleMark = true;
                }

                // Every release, except the early return for an already-reserved card, hides the
                // dragged ghost and forgets its controllers, so the next press collects them
                // again.
                _summonUnitGhostInfo.ClearUnits();
                _summonUnitControllerList.Clear();
            }

            // Highlights are refreshed every frame while turned on. Once off, they are cleared on
            // one frame only, because SummonTileDirectingClear drops _isCheckSummonTileDirecting.
            if (_isSummonTileDirectingOn)
            {
                CheckSetSummonTileDirecting();
            }
            else
            {
                if (_isCheckSummonTileDirecting)
                {
                    SummonTileDirectingClear();
                }
            }
        }

        private void StartDirectionSkip()
        {
            // Runs at most once: after the first call, every later call returns here.
            if (_isStartDirectionSkip)
            {
                return;
            }

            // The map skip runs first, then each UI view that was found during initialization.
            MapStartDirectionSkip();

            if (_battleStartUI != null)
            {
                _battleStartUI.StartDirectionSkip();
            }

            if (_scoreUI != null)
            {
                _scoreUI.StartDirectionSkip();
            }

            if (_battleTimeUI != null)
            {
                _battleTimeUI.StartDirectionSkip();
            }

            if (_userHandUI != null)
            {
                _userHandUI.StartDirectionSkip();
            }

            _isStartDirectionSkip = true;
        }

        /// <summary>
        /// 가고스트 정보 클래스
        /// </summary>
        private class UnitGhostInfo
        {
            #region Static

            /// <summary>
            /// Formation offsets shared by every ghost instance, filled from the formation sheet by
            /// the first Initialize. CreateUnits indexes it by the number of linked units, so for a
            /// card with 3 units the sheet needs key 3 with at least 3 positions.
            /// </summary>
            private static Dictionary<int, List<Vector3>> _formation = new Dictionary<int, List<Vector3>>();

            #endregion Static

            #region Properties

            /// <summary>
            /// Info UI created under the parent given to Initialize; SetUnit binds it to the ghost
            /// parent and a card.
            /// </summary>
            private SummonUnitInfoUI _summonUnitInfoUI = null;
            /// <summary>
            /// Created with no parent, so its localPosition, which SetPosition and AdjustPosition
            /// change, is also its world position.
            /// </summary>
            private GameObject _unitGhostInfoParent = null;
            /// <summary>
            /// Ghost unit objects for the current card; ClearUnits hides them and empties this list
            /// without destroying them.
            /// </summary>
            private List<QUADABEX.DirectingController> _unitList = new List<QUADABEX.DirectingController>();
            
            /// <summary>
            /// Null when no card is bound; UpdateDrawCard treats null as a reason to call SetUnit
            /// again.
            /// </summary>
            private QUADABEX.TableCardData _cardTableData = null;

            /// <summary>
            /// Present only on ghosts initialized with hasSummonGrid; it is toggled by
            /// ActiveUnitSummonGrid and ClearUnits.
            /// </summary>
            private GameObject _unitSummonGridObj = null;

            /// <summary>
            /// Guards Initialize, so a second call keeps the first info UI, parent and grid.
            /// </summary>
            private bool _isInitialize = false;

            #endregion Properties

            #region Accessors

            public SummonUnitInfoUI summonUnitInfoUI
            {
                get
                {
                    return _summonUnitInfoUI;
                }
            }

            public GameObject unitGhostInfoParent
            {
                get
                {
                    return _unitGhostInfoParent;
                }
            }

            /// <summary>
            /// Read when a reservation is made, so the reservation ghost appears exactly where the
            /// dragged ghost was.
            /// </summary>
            public Vector3 unitGhostInfoPosition
            {
                get
                {
                    return _unitGhostInfoParent.transform.localPosition;
                }
            }

            public QUADABEX.TableCardData cardTableData
            {
                get
                {
                    return _cardTableData;
                }
            }

            public List<QUADABEX.DirectingController> unitList
            {
                get
                {
                    return _unitList;
                }
            }

            #endregion Accessors

            #region Public Method

            /// <summary>
            /// 유닛 가이드 초기화 하는 함수
            /// </summary>
            /// <param name="parent"></param>
            public void Initialize(Transform parent, bool hasSummonGrid)
            {
                // Builds the formation cache if empty, creates the info UI under parent, and
                // creates an unparented ghost root with an optional hidden grid.
                if (_isInitialize)
                {
                    return;
                }

                // 유닛 배치 위치 초기화
                if(_formation.Count <= 0)
                {
                    // Each sheet entry becomes a list of (x, 0, z) offsets built from two parallel
                    // lists; the z list must be at least as long as the x list.
                    IDictionaryEnumerator enumerator = QUADABEX.TableCardInGameFormation.GetSheet().GetEnumerator();
                    QUADABEX.TableCardInGameFormationData tableData = null;

                    while (enumerator.MoveNext())
                    {
                        int key = (int)enumerator.Key;
                        tableData = enumerator.Value as QUADABEX.TableCardInGameFormationData;

                        List<Vector3> unitPosList = new List<Vector3>();

                        for (int i = 0; i < tableData.unitFormationXList.Count; i++)
                        {
                            float tempX = tableData.unitFormationXList[i];
                            float tempZ = tableData.unitFormationZList[i];

                            Vector3 tempPos = new Vector3(tempX, 0, tempZ);

                            unitPosList.Add(tempPos);
                        }

                        _formation.Add(key, unitPosList);
                    }
                }

                _summonUnitInfoUI = QUADABEX.ResourceLoader.CreatePrefab(SUMMON_UNIT_INFO_PREFAB_PATH, parent, false).GetComponent<SummonUnitInfoUI>();
                _summonUnitInfoUI.Initialize();

                _unitGhostInfoParent = new GameObject("UnitGhostInfoParent");

                if (hasSummonGrid)
                {
                    _unitSummonGridObj = QUADABEX.ResourceLoader.CreatePrefab(QUADABEX.PJConst.UNIT_SUMMON_GRID_RESOURCE_PATH, _unitGhostInfoParent.transform, false);
                    // The grid sits 10 units left of the ghost root and starts hidden until
                    // ActiveUnitSummonGrid runs.
                    _unitSummonGridObj.transform.localPosition = new Vector3(-10, 0, 0);
                    _unitSummonGridObj.SetActive(false);
                }

                // The root's layer is copied to every ghost unit and its children in CreateUnits.
                _unitGhostInfoParent.layer = LayerMask.NameToLayer("InGameUnit");

                _isInitialize = true;
            }

            /// <summary>
            /// 카드 정보 셋팅 하는 함수
            /// </summary>
            /// <param name="selectedCardData"></param>
            public void SetUnit(CardData selectedCardData)
            {
                // Stores the card's table data for CreateUnits and binds the info UI to the ghost
                // root.
                _cardTableData = selectedCardData.cardTableData;
                _summonUnitInfoUI.SetData(_unitGhostInfoParent.transform, selectedCardData);
            }

            public void ClearUnitTableData()
            {
                // Only the table reference is dropped; the unit objects and the info UI are left
                // as they are.
                _cardTableData = null;
            }

            /// <summary>
            /// 가이드 유닛들 생성 하는 함수
            /// </summary>
            public void CreateUnits()
            {
                // Creates ghosts only when the list is empty, using _cardTableData from SetUnit;
                // calling it again without ClearUnits does nothing.
                if (_unitList.Count <= 0)
                {
                    string resourceDirString = string.Empty;
                    QUADABEX.TableUnitData unitTableData = null;
                    GameObject tempUnitObj = null;

                    for (int i = 0; i < _cardTableData.unitLinkList.Count; i++)
                    {
                        unitTableData = QUADABEX.TableUnit.GetData(_cardTableData.unitLinkList[i]);

                        resourceDirString = "ingameunit/" + unitTableData.resourceName;
                        // Objects come from the pooling manager by resource name and are placed
                        // under the ghost root.
                        tempUnitObj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(unitTableData.resourceName, resourceDirString);

                        tempUnitObj.transform.parent = _unitGhostInfoParent.transform;

                        switch (_cardTableData.unitSummonType)
                        {
                            case QUADABEX.UnitSummonType.Unit:
                            case QUADABEX.UnitSummonType.Camp:
                            case QUADABEX.UnitSummonType.Guardian:
                                {
                                    // Unit, Camp and Guardian ghosts spread out by formation
                                    // offsets; other types, such as Building and Spell, sit at the
                                    // root's origin.
                                    tempUnitObj.transform.localPosition = _formation[_cardTableData.unitLinkList.Count][i];
                                }
                                break;

                            default:
                                tempUnitObj.transform.localPosition = Vector3.zero;
                                break;
                        }
                        // Scaled by the unit's resourceSizeControl; the layer is set on the object
                        // and, through NGUITools, on all of its children.
                        tempUnitObj.transform.localScale = Vector3.one * unitTableData.resourceSizeControl;
                        tempUnitObj.layer = _unitGhostInfoParent.layer;
                        NGUITools.SetChildLayer(tempUnitObj.transform, _unitGhostInfoParent.layer);

                        tempUnitObj.SetActive(true);

                        switch (_cardTableData.unitSummonType)
                        {
                            case QUADABEX.UnitSummonType.Unit:
                            case QUADABEX.UnitSummonType.Building:
                                {
                                    FennodexObjControllerBase controller = tempUnitObj.GetComponent<FennodexObjControllerBase>();
                                    // Unit and Building ghosts face right in a pre-idle pose;
                                    // their data x is the local x times CONVERT_X_POSITION_VALUE.
                                    controller.SetDirection(UnitDirection.right);
                                    controller.OnAnimation(UnitState.PreIdle);

                                    if (controller.objData != null)
                                    {
                                        int posX = (int)(tempUnitObj.transform.localPosition.x * StageManager.CONVERT_X_POSITION_VALUE);
                                        controller.objData.SetPositionX(posX);
                                    }

                                    // The attack-possible mark is created once per controller,
                                    // placed under the info UI's parent, and made to follow the
                                    // controller's mark transform. It starts hidden.
                                    if (controller.attackPossibleMark == null)
                                    {
                                        // 최초 1회만 생성
                                        GameObject attackPossibleMaker = QUADABEX.ResourceLoader.CreatePrefab("InGameUI/AttackPossibleMark", _summonUnitInfoUI.transform.parent, false);
                                        UIFollowTarget trasnformComponent = attackPossibleMaker.GetComponent<UIFollowTarget>();
                                        trasnformComponent.target = controller.GetAttackPossibleMarkTrans();
                                        controller.SetAttackPossibleMark(attackPossibleMaker);
                                    }
                                    controller.SetActiveAttackPossibleMark(false);
                                }
                                break;
                            case QUADABEX.UnitSummonType.Spell:
                                {
                                    // Spell ghosts use the range spell controller in Idle, with
                                    // data x fixed at 0.
                                    FennodexRangeSpellController spellController = tempUnitObj.GetComponent<FennodexRangeSpellController>();
                                    spellController.SetDirection(UnitDirection.right);
                                    spellController.OnAnimation(UnitState.Idle);

                                    if (spellController.objData != null)
                                    {
                                        spellController.objData.SetPositionX(0);
                                    }
                                }
                                break;
                            default:
                                // Camp and Guardian ghosts reach this warning but are still added
                                // to the list below.
                                QUADABEX.Debug.LogWarning("[NormalBattleField] UpdateDrawCard, Can't find process. type= " + _cardTableData.unitSummonType.ToString());
                                break;
                        }

                        // Every ghost's DirectingController is kept for color and active-state
                        // changes.
                        _unitList.Add(tempUnitObj.GetComponent<QUADABEX.DirectingController>());
                    }
                }
            }

            /// <summary>
            /// 가이드 위치 이동
            /// </summary>
            /// <param name="position"></param>
            public void SetPosition(Vector3 position)
            {
                // Replaces the root position; AdjustPosition calls must follow it in the same
                // frame to avoid stacking offsets.
                _unitGhostInfoParent.transform.localPosition = position;
            }

            /// <summary>
            /// 생겨난 위치 조정
            /// </summary>
            /// <param name="adjustPosition"></param>
            public void AdjustPosition(Vector3 adjustPosition)
            {
                // Adds to the current position, so two calls without a SetPosition between them
                // double the offset.
                _unitGhostInfoParent.transform.localPosition += adjustPosition;
            }

            /// <summary>
            /// 가이드 유닛 색상 셋팅 하는 함수
            /// </summary>
            /// <param name="color"></param>
            public void SetUnitsColor(Color32 color)
            {
                for (int i = 0; i < _unitList.Count; i++)
                {
                    // The same color goes to every ghost's SetAddColor; UpdateDrawCard reapplies
                    // it on every press frame.
                    _unitList[i].SetAddColor(color);
                }
            }

            /// <summary>
            /// 가이드 유닛 비, 활성화 하는 함수
            /// </summary>
            /// <param name="isActive"></param>
            public void SetUnitsActive(bool isActive)
            {
                for (int i = 0; i < _unitList.Count; i++)
                {
                    // The info UI's active state follows the units.
                    _unitList[i].gameObject.SetActive(isActive);
                }

                _summonUnitInfoUI.gameObject.SetActive(isActive);
            }

            /// <summary>
            /// 유닛 소환 그리드 활성화
            /// </summary>
            public void ActiveUnitSummonGrid()
            {
                if (_unitSummonGridObj != null)
                {
                    // Does nothing on the reservation ghost, which was initialized without a grid.
                    _unitSummonGridObj.SetActive(true);
                }
            }

            /// <summary>
            /// 가이드 유닛들 정리 하는 함수
            /// </summary>
            public void ClearUnits()
            {
                // Color.black converts to an opaque black Color32 before the ghosts are hidden and
                // forgotten; emptying the list lets the next CreateUnits fetch new objects.
                SetUnitsColor(Color.black);
                SetUnitsActive(false);

                if (_unitSummonGridObj != null)
                {
                    _unitSummonGridObj.SetActive(false);
                }

                _unitList.Clear();
            }

            #endregion Public Method
        }
    }
}
