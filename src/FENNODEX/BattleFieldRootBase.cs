/*
 * Builds and runs the visible battle field for a stage. It loads the map prefab, places the lane
 * parents, preloads pooled unit objects, draws lane tiles, and places summoned objects with their
 * HP bars and attack marks. Subclasses implement Initialize, which Awake calls first.
 * BattleFieldInitialize has to run before the other members, because they read the lane parents,
 * map camera and progress UI it stores. Each frame Update checks the battle manager's play state,
 * plays the start camera and map animation once when play begins, and then hands over to
 * UpdateBattleField once _isInitialize is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocol;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Unity adds an ObjectPicker to the object when this component is added, if the object has
    /// none.
    /// </summary>
    [RequireComponent(typeof(ObjectPicker))]
    public abstract class BattleFieldRootBase : MonoBehaviour
    {
        /// <summary>
        /// Parent of every HP bar and attack mark that RenderSummonObj creates; its UIPanel is kept
        /// in the next field so its alpha can be faded.
        /// </summary>
        protected Transform                             _progressUIRoot;
        private UIPanel                                 _progressUIRootPanel;
        /// <summary>
        /// Lane unit parents from the map prefab, keyed by the integer value of LineType; the lane
        /// loop in BattleFieldInitialize needs an entry for every lane.
        /// </summary>
        protected Dictionary<int, Transform>            _lineParentList;
        /// <summary>
        /// Filled by DrawTile per lane in tile index order, so index n is the tile at x = tileSize
        /// × n.
        /// </summary>
        protected Dictionary<LineType, List<InGameTile>> _tileListInLine = new Dictionary<LineType, List<InGameTile>>();
        /// <summary>
        /// Building parents exist only for some lanes, so each use checks ContainsKey first.
        /// </summary>
        protected Dictionary<int, Transform>            _buildingLineParentList;
        protected Dictionary<LineType, List<InGameTile>> _buildingTileListInLine = new Dictionary<LineType, List<InGameTile>>();
        private GameObject                              _fieldObject;
        /// <summary>
        /// The map camera's animator and the land's animator; the start directing pauses the first
        /// and later plays both together.
        /// </summary>
        private Animator                                _fieldStartAnimation, _landStartAnimation;
        protected Camera                                _uiCamera;
        /// <summary>
        /// Half the z gap between the middle and bottom lane parents; RenderSummonObj puts
        /// buildings at minus this value on z.
        /// </summary>
        protected float                                 _buildingPosOffset;

        /// <summary>
        /// Set once the start directing has run, so Update plays it only once per call to
        /// BattleFieldInitialize.
        /// </summary>
        private bool                                    _isStartDirecting = false;

        /// <summary>
        /// Keys into the child map that TREE.GetChildList returns for the map prefab;
        /// BattleFieldInitialize reads the background, tile parent, building tile parent, land and
        /// camera parent entries.
        /// </summary>
        protected enum Parts
        {
            kBackground,                 
            kTileParent,
            kObjParent,
            kBuildingTileParent = 11,
            kLand = 20,
            kMainCameraParent = 99,
        }

        /// <summary>
        /// Keys into the children of the scene object named UI Root.
        /// </summary>
        protected enum UIParts
        {
            InGameUIRoot = 1,
            ProgressRoot = 2,
        }
        
        // CAMERA.
        private Vector3                                 _originCamPos = Vector3.one;
        /// <summary>
        /// With _originCamPos, the local pose the map camera is tweened back to when play starts.
        /// BattleFieldInitialize takes it from the map camera; Awake takes it from the main camera
        /// only when no map camera exists.
        /// </summary>
        private Vector3                                 _originCamRot = Vector3.one;
        /// <summary>
        /// Gets a CameraShaker at load; the map camera is the first Camera found under it.
        /// </summary>
        private Transform                               _mapCameraParentTrans;
        protected Camera                                _mapCamera;
        /// <summary>
        /// Set by subclasses; while false, Update still plays the start directing but skips
        /// UpdateBattleField.
        /// </summary>
        protected bool _isInitialize = false;

        /// <summary>
        /// Initialize runs first so BattleFieldInitialize, if a subclass calls it there, takes the
        /// map camera pose; the lines below fall back to the main camera's local pose only when
        /// no map camera was set.
        /// </summary>
        void Awake()
        {
            Initialize();

            if (_mapCamera == null)
            {
                _originCamPos = Camera.main.transform.localPosition;
                _originCamRot = Camera.main.transform.localEulerAngles;
            }
        }

        /// <summary>
        /// Runs from Awake before the main camera fallback, so a map camera set here keeps the pose
        /// read from the map prefab.
        /// </summary>
        protected abstract void Initialize();

        /// <summary>
        /// Loads the current stage's field and stores everything the other members index into.
        /// Calling it again loads one more map prefab under this object and resets the start
        /// directing flag.
        /// </summary>
        protected virtual void BattleFieldInitialize()
        {
            // UI Camera setting.
            if (_uiCamera == null)
            {
                // Looked up only when a subclass has not assigned one; NGUI returns the camera
                // that draws the UI layer.
                _uiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
            }

            // UI Root parts.
            _progressUIRoot                 = GetProgressUI();
            // The progress root must exist and carry a UIPanel. Alpha 0 hides every HP bar until
            // ActiveProgressUIPanel fades it in.
            _progressUIRootPanel            = _progressUIRoot.GetComponent<UIPanel>();
            _progressUIRootPanel.alpha = 0;

            // 창에있는 맵데이터를 로드
            string fieldLoadPath            = "InGameBG/" + GSingleton<StageManager>.instance.curStageData.mapResourceName;
            _fieldObject                    = ResourceLoader.CreatePrefab( fieldLoadPath, transform, false );
            // Children are keyed by the Parts values, so the map prefab must have each index read
            // below, or the dictionary lookup throws KeyNotFoundException.
            Dictionary<int,GameObject> temp = TREE.GetChildList<GameObject>( _fieldObject.gameObject ); //돌고 돌고 돌아 맵데이터에 있는 계층구조 저장
            GameObject background           = temp[(int)Parts.kBackground];         // 1.백그라운드
            _mapCameraParentTrans           = temp[(int)Parts.kMainCameraParent].transform;// 99.카메라
            _mapCameraParentTrans.gameObject.AddComponent<CameraShaker>();
            _mapCamera                      = _mapCameraParentTrans.GetComponentInChildren<Camera>();
            _fieldStartAnimation            = _mapCamera.GetComponent<Animator>();
            _landStartAnimation             = temp[(int)Parts.kLand].GetComponent<Animator>();
            // This local pose is the target of the camera tween in Update at play start.
            _originCamPos                   = _mapCamera.transform.localPosition;
            _originCamRot                   = _mapCamera.transform.localEulerAngles;
            // Reset so a newly loaded field plays its start directing again.
            this._isStartDirecting          = false;

            Camera mainCamera               = Camera.main;
            mainCamera.enabled              = false;
            _mapCamera.enabled              = true;
            mainCamera.enabled              = true;
            _lineParentList                 = TREE.GetChildList<Transform>( temp[(int)Parts.kTileParent].gameObject );
            _buildingLineParentList         = TREE.GetChildList<Transform>( temp[(int)Parts.kBuildingTileParent].gameObject );

            // Walks every lane from Top up to, but not including, Count. The tile parent must exist
            // for each lane; the building parent is optional.
            for ( LineType line = LineType.Top; line < LineType.Count; line++ )
            {
                // Only x changes; y and z keep the prefab's values. For example, a start position
                // of -300 moves a parent at (0, 5, 40) to (-300, 5, 40), and the lane's building
                // parent gets the same x.
                float targetPos             = GSingleton<StageManager>.instance.GetLineStartPosition( line );
                Vector3 localPos            = _lineParentList[(int)line].localPosition;
                _lineParentList[(int)line].localPosition = new Vector3( targetPos, localPos.y, localPos.z );

                if ( _buildingLineParentList.ContainsKey( (int)line ) )
                {
                    localPos                = _buildingLineParentList[(int)line].localPosition;
                    _buildingLineParentList[(int)line].localPosition = new Vector3( targetPos, localPos.y, localPos.z );
                }
            }

            // Example: Middle at z 40 and Bottom at z 0 give an offset of 20, so buildings go to
            // local z -20. Both lanes must be in _lineParentList.
            _buildingPosOffset              = ( _lineParentList[ (int)LineType.Middle ].localPosition.z - _lineParentList[ (int)LineType.Bottom ].localPosition.z ) / 2.0f;
        }

        /// <summary>
        /// Takes pooled objects ahead of battle for every unit that can appear: my placement units,
        /// the first enemy's placement units, and the units of both decks, transformation cards
        /// included. Each unit gets two objects, and so does each unit of its minion card. For
        /// example, a card with one unit whose minion card lists three units yields 2 + 3 × 2 = 8
        /// objects. Every object is registered with StorageUnit and switched off again at the end.
        /// </summary>
        protected void SetUnitPreLoad()
        {
            List<GameObject> prevObj = new List<GameObject>();
            List<CardData> cardList = null;
            string resourcePath = string.Empty;
            TableCardData tableCardData = null;
            TableUnitData tableUnitData = null;
            // 캠프 or 미니언 테이블.
            TableCardData tableCardDataTemp = null;
            TableUnitData tableUnitDataTemp = null;

            // Placement units are registered under their own SummonType, cast to UnitSummonType,
            // not a card's type.
            var playerPlacementUnitList = GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.placementUnitList;
            for ( int cnt = 0; cnt < playerPlacementUnitList.Count; ++cnt )
            {
                tableUnitData = TableUnit.GetData(playerPlacementUnitList[cnt].TableNo);
                resourcePath = "ingameunit/" + tableUnitData.resourceName;

                // PM-4836
                // 배치 유닛의 경우 무조건 2개씩 생성해서 보유합니다.
                for(int maxPrevCnt=0; maxPrevCnt<2; ++maxPrevCnt)
                {
                    GameObject unitObj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableUnitData.resourceName,resourcePath);
                    unitObj.SetActive(true);
                    prevObj.Add(unitObj);

                    // Both objects are registered one by one, so StorageUnit receives two entries
                    // for each unit number.
                    GSingleton<StorageUnit>.instance.AddUnitControllerData((UnitSummonType)playerPlacementUnitList[cnt].SummonType,
                        tableUnitData.no,unitObj);
                }

                // 캠프 or 미니언.
                tableCardDataTemp = TableCard.GetData(tableUnitData.minionNo);
                // When no card is found for minionNo, the unit has no camp or minion units to
                // preload and this step is skipped.
                if (tableCardDataTemp != null)
                {
                    for (int i = 0; i < tableCardDataTemp.unitLinkList.Count; ++i)
                    {
                        tableUnitDataTemp = TableUnit.GetData(tableCardDataTemp.unitLinkList[i]);
                        resourcePath = "ingameunit/" + tableUnitDataTemp.resourceName;
                        // PM-4836
                        // 캠프/미니언의 경우 무조건 2개씩 생성해서 보유합니다.
                        for (int maxPrevCnt = 0; maxPrevCnt < 2; ++maxPrevCnt)
                        {
                            GameObject unitObj = GSingleton<ObjectPoolingManager>.instance
                                .GetIngameUnitObject(tableUnitDataTemp.resourceName, resourcePath);
                            unitObj.SetActive(true);
                            prevObj.Add(unitObj);

                            GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardDataTemp.unitSummonType,
                                tableUnitDataTemp.no, unitObj);
                        }
                    }
                }
            }

            // Only the first entry of the enemies list is read, so it must hold at least one user.
            var enemyPlacementUnitList = GSingleton<StorageBattle>.instance.GetEnemiesList()[0].inGameUserData.placementUnitList;
            for ( int cnt = 0; cnt < enemyPlacementUnitList.Count; ++cnt )
            {
                tableUnitData         = TableUnit.GetData(enemyPlacementUnitList[cnt].TableNo);
                int enemyUnitLinkNo = tableUnitData.enemyUnitLink;
                // A positive enemyUnitLink swaps in the enemy-only unit. Its resource, number and
                // minion card are then used in place of the original's; zero or less keeps the
                // original.
                if (enemyUnitLinkNo > 0)
                {
                    // 적 전용 유닛을 가지는 경우
                    tableUnitData   = TableUnit.GetData(enemyUnitLinkNo);
                }
                resourcePath = "ingameunit/" + tableUnitData.resourceName;

                // PM-4836
                // 배치 유닛의 경우 무조건 2개씩 생성해서 보유합니다.
                for(int maxPrevCnt=0; maxPrevCnt<2; ++maxPrevCnt)
                {
                    GameObject unitObj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(tableUnitData.resourceName,resourcePath);
                    unitObj.SetActive(true);
                    prevObj.Add(unitObj);

                    GSingleton<StorageUnit>.instance.AddUnitControllerData((UnitSummonType)enemyPlacementUnitList[cnt].SummonType,
                        tableUnitData.no,unitObj);
                }

                // 캠프 or 미니언.
                tableCardDataTemp = TableCard.GetData(tableUnitData.minionNo);
                if (tableCardDataTemp != null)
                {
                    for (int i = 0; i < tableCardDataTemp.unitLinkList.Count; ++i)
                    {
                        tableUnitDataTemp = TableUnit.GetData(tableCardDataTemp.unitLinkList[i]);
                        resourcePath = "ingameunit/" + tableUnitDataTemp.resourceName;

                        // PM-4836
                        // 캠프/미니언의 경우 무조건 2개씩 생성해서 보유합니다.
                        for (int maxPrevCnt = 0; maxPrevCnt < 2; ++maxPrevCnt)
                        {
                            GameObject unitObj = GSingleton<ObjectPoolingManager>.instance
                                .GetIngameUnitObject(tableUnitDataTemp.resourceName, resourcePath);
                            unitObj.SetActive(true);
                            prevObj.Add(unitObj);

                            GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardDataTemp.unitSummonType,
                                tableUnitDataTemp.no, unitObj);
                        }
                    }
                }
            }

            // Deck units are registered under their card's summon type; minion units use the
            // minion card's type.
            cardList = GSingleton<StorageBattle>.instance.GetMyUserData().inGameUserData.inGameDeckData.cardListInDeck;
            for ( int cardCnt = 0; cardCnt < cardList.Count; ++cardCnt )
            {
                tableCardData       = TableCard.GetData( cardList[cardCnt].tableNo );

                // 본체 카드 데이터.
                for ( int unitCnt = 0; unitCnt < tableCardData.unitLinkList.Count; ++unitCnt )
                {
                    tableUnitData   = TableUnit.GetData( tableCardData.unitLinkList[unitCnt] );
                    resourcePath    = "ingameunit/" + tableUnitData.resourceName;
                    // PM-4836
                    // 메인덱 카드의 본체 유닛의 경우 무조건 2개씩 생성해서 보유합니다.
                    for(int maxPrevCnt=0; maxPrevCnt<2; ++maxPrevCnt)
                    {
                        GameObject unitObj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(
                            tableUnitData.resourceName,resourcePath);
                        unitObj.SetActive(true);
                        prevObj.Add(unitObj);
                    
                        GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardData.unitSummonType,tableUnitData.no,unitObj);
                    }
                
                    // 캠프 or 미니언.
                    tableCardDataTemp = TableCard.GetData(tableUnitData.minionNo);
                    if (tableCardDataTemp != null)
                    {
                        for (int i = 0; i < tableCardDataTemp.unitLinkList.Count; ++i)
                        {
                            tableUnitDataTemp = TableUnit.GetData(tableCardDataTemp.unitLinkList[i]);
                            resourcePath = "ingameunit/" + tableUnitDataTemp.resourceName;
                            // PM-4836
                            // 캠프/미니언의 경우 무조건 2개씩 생성해서 보유합니다.
                            for (int maxPrevCnt = 0; maxPrevCnt < 2; ++maxPrevCnt)
                            {
                                GameObject unitObj = GSingleton<ObjectPoolingManager>.instance
                                    .GetIngameUnitObject(tableUnitDataTemp.resourceName, resourcePath);
                                unitObj.SetActive(true);
                                prevObj.Add(unitObj);

                                GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardDataTemp.unitSummonType,
                                    tableUnitDataTemp.no, unitObj);
                            }
                        }
                    }
                }

                // 변신 카드 데이터.
                if ( cardList[cardCnt].transformationData != null )
                {
                    // The transformation card is looked up by subTableNo, and its units and their
                    // minions are preloaded the same way as the main card's.
                    tableCardData   = TableCard.GetData( cardList[cardCnt].transformationData.subTableNo );
                    for ( int unitCnt = 0; unitCnt < tableCardData.unitLinkList.Count; ++unitCnt )
                    {
                        tableUnitData   = TableUnit.GetData( tableCardData.unitLinkList[unitCnt] );
                        resourcePath    = "ingameunit/" + tableUnitData.resourceName;
                        // PM-4836
                        // 변신카드의 본체 유닛의 경우 무조건 2개씩 생성해서 보유합니다.
                        for(int maxPrevCnt=0; maxPrevCnt<2; ++maxPrevCnt)
                        {
                            GameObject unitObj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(
                                tableUnitData.resourceName,resourcePath);
                            unitObj.SetActive(true);
                            prevObj.Add(unitObj);
                    
                            GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardData.unitSummonType,tableUnitData.no,unitObj);
                        }
                
                        // 캠프 or 미니언.
                        tableCardDataTemp = TableCard.GetData(tableUnitData.minionNo);
                        if (tableCardDataTemp != null)
                        {
                            for (int i = 0; i < tableCardDataTemp.unitLinkList.Count; ++i)
                            {
                                tableUnitDataTemp = TableUnit.GetData(tableCardDataTemp.unitLinkList[i]);
                                resourcePath = "ingameunit/" + tableUnitDataTemp.resourceName;
                                // PM-4836
                                // 캠프/미니언의 경우 무조건 2개씩 생성해서 보유합니다.
                                for (int maxPrevCnt = 0; maxPrevCnt < 2; ++maxPrevCnt)
                                {
                                    GameObject unitObj = GSingleton<ObjectPoolingManager>.instance
                                        .GetIngameUnitObject(tableUnitDataTemp.resourceName, resourcePath);
                                    unitObj.SetActive(true);
                                    prevObj.Add(unitObj);

                                    GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardDataTemp.unitSummonType,
                                        tableUnitDataTemp.no, unitObj);
                                }
                            }
                        }
                    }
                }
            }

            // The same pass for the first enemy's deck; only the main card's units go through the
            // enemyUnitLink swap.
            cardList = GSingleton<StorageBattle>.instance.GetEnemiesList()[0].inGameUserData.inGameDeckData.cardListInDeck;
            for ( int cardCnt = 0; cardCnt < cardList.Count; ++cardCnt )
            {
                tableCardData       = TableCard.GetData( cardList[cardCnt].tableNo );

                // 본체 카드 데이터.
                for ( int unitCnt = 0; unitCnt < tableCardData.unitLinkList.Count; ++unitCnt )
                {
                    tableUnitData   = TableUnit.GetData( tableCardData.unitLinkList[unitCnt] );
                    int enemyUnitLinkNo = tableUnitData.enemyUnitLink;
                    if ( enemyUnitLinkNo > 0 )
                    {
                        // 적 전용 유닛을 가지는 경우
                        tableUnitData   = TableUnit.GetData(enemyUnitLinkNo);
                    }

                    resourcePath    = "ingameunit/" + tableUnitData.resourceName;
                    // PM-4836
                    // 메인덱 카드의 본체 유닛의 경우 무조건 2개씩 생성해서 보유합니다.
                    for(int maxPrevCnt=0; maxPrevCnt<2; ++maxPrevCnt)
                    {
                        GameObject unitObj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(
                            tableUnitData.resourceName,resourcePath);
                        unitObj.SetActive(true);
                        prevObj.Add(unitObj);
                    
                        GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardData.unitSummonType,tableUnitData.no,unitObj);
                    }
                
                    // 캠프 or 미니언.
                    tableCardDataTemp = TableCard.GetData(tableUnitData.minionNo);
                    if (tableCardDataTemp != null)
                    {
                        for (int i = 0; i < tableCardDataTemp.unitLinkList.Count; ++i)
                        {
                            tableUnitDataTemp = TableUnit.GetData(tableCardDataTemp.unitLinkList[i]);
                            resourcePath = "ingameunit/" + tableUnitDataTemp.resourceName;
                            // PM-4836
                            // 캠프/미니언의 경우 무조건 2개씩 생성해서 보유합니다.
                            for (int maxPrevCnt = 0; maxPrevCnt < 2; ++maxPrevCnt)
                            {
                                GameObject unitObj = GSingleton<ObjectPoolingManager>.instance
                                    .GetIngameUnitObject(tableUnitDataTemp.resourceName, resourcePath);
                                unitObj.SetActive(true);
                                prevObj.Add(unitObj);

                                GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardDataTemp.unitSummonType,
                                    tableUnitDataTemp.no, unitObj);
                            }
                        }
                    }
                }

                // 변신 카드 데이터.
                if ( cardList[cardCnt].transformationData != null )
                {
                    // Transformation units on the enemy side are loaded as listed, with no
                    // enemyUnitLink lookup.
                    tableCardData   = TableCard.GetData( cardList[cardCnt].transformationData.subTableNo );
                    for ( int unitCnt = 0; unitCnt < tableCardData.unitLinkList.Count; ++unitCnt )
                    {
                        tableUnitData   = TableUnit.GetData( tableCardData.unitLinkList[unitCnt] );
                        resourcePath    = "ingameunit/" + tableUnitData.resourceName;
                        // PM-4836
                        // 변신카드의 본체 유닛의 경우 무조건 2개씩 생성해서 보유합니다.
                        for(int maxPrevCnt=0; maxPrevCnt<2; ++maxPrevCnt)
                        {
                            GameObject unitObj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(
                                tableUnitData.resourceName,resourcePath);
                            unitObj.SetActive(true);
                            prevObj.Add(unitObj);
                    
                            GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardData.unitSummonType,tableUnitData.no,unitObj);
                        }
                    
                        // 캠프 or 미니언.
                        tableCardDataTemp = TableCard.GetData(tableUnitData.minionNo);
                        if (tableCardDataTemp != null)
                        {
                            for (int i = 0; i < tableCardDataTemp.unitLinkList.Count; ++i)
                            {
                                tableUnitDataTemp = TableUnit.GetData(tableCardDataTemp.unitLinkList[i]);
                                resourcePath = "ingameunit/" + tableUnitDataTemp.resourceName;
                                // PM-4836
                                // 캠프/미니언의 경우 무조건 2개씩 생성해서 보유합니다.
                                for (int maxPrevCnt = 0; maxPrevCnt < 2; ++maxPrevCnt)
                                {
                                    GameObject unitObj = GSingleton<ObjectPoolingManager>.instance
                                        .GetIngameUnitObject(tableUnitDataTemp.resourceName, resourcePath);
                                    unitObj.SetActive(true);
                                    prevObj.Add(unitObj);

                                    GSingleton<StorageUnit>.instance.AddUnitControllerData(tableCardDataTemp.unitSummonType,
                                        tableUnitDataTemp.no, unitObj);
                                }
                            }
                        }
                    }
                }
            }

            // Pre load 처리.
            for ( int i = 0; i < prevObj.Count; ++i )
            {
                // Objects stay active through the whole pass and are switched off only here, after
                // every request and registration is done.
                prevObj[i].SetActive(false);
            }

            QUADABEX.Debug.Log( "BattleFieldRootBase --- Unit Pre-load." );
        }

        /// <summary>
        /// Returns null only when UI Root has no children; otherwise a child at the ProgressRoot
        /// key must exist.
        /// </summary>
        protected Transform GetProgressUI()
        {
            // GameObject.Find matches by name and finds only active objects, so the UI root must
            // be active and named exactly UI Root.
            GameObject rootObj = GameObject.Find("UI Root");
            Dictionary<int, GameObject> prevChildList = TREE.GetChildList<GameObject>(rootObj);

            if (prevChildList.Count <= 0)
                return null;

            return prevChildList[(int)UIParts.ProgressRoot].transform;
        }
        
        /// <summary>
        /// Returns the view stored under the given view number among the children of the
        /// InGameUIRoot child. Returns null when UI Root has no children or lacks that child; a
        /// view number with no matching child throws.
        /// </summary>
        protected InGameUIBase GetInGameUI( UIInGameViewNo no )
        {
            GameObject rootObj                          = GameObject.Find( "UI Root" );
            Dictionary<int, GameObject> prevChildList   = TREE.GetChildList<GameObject>( rootObj );

            if ( prevChildList.Count <= 0 )
                return null;

            if ( false == prevChildList.ContainsKey( (int)UIParts.InGameUIRoot ) )
                return null;

            Dictionary<int, InGameUIBase> tempChildList = TREE.GetChildList<InGameUIBase>(prevChildList[(int)UIParts.InGameUIRoot]);

            return tempChildList[(int)no];
        }

        /// <summary>
        /// Nothing happens without a battle manager, or while the play state is GAME_RESULT or
        /// NON_SETTING.
        /// </summary>
        void Update()
        {
            if ( BattleController.instance.battleManager == null )
            {
                return;
            }

            if ( BattleController.instance.battleManager.playState == PlayState.GAME_RESULT ||
                 BattleController.instance.battleManager.playState == PlayState.NON_SETTING )
            {
                return;
            }

            // Runs once, on the first PLAYING frame. From that frame, the camera tween takes 1.0
            // s, the map animations start at 1.1 s, and the progress UI starts fading in at 3.0 s
            // and is fully shown about a second later.
            if ( false == _isStartDirecting && BattleController.instance.battleManager.playState == PlayState.PLAYING )
            {
                // 게임 시작 (로딩 창)
                if(Camera.main.GetComponent<LookAtTargetWithDirenting>() != null)
                {
                    Camera.main.GetComponent<LookAtTargetWithDirenting>().StartCameraDirecting();
                }
                iTween.MoveTo( _mapCamera.gameObject, iTween.Hash( "position", _originCamPos, "islocal", true, "time", 1.0f ) );
                iTween.RotateTo( _mapCamera.gameObject, iTween.Hash( "rotation", _originCamRot, "islocal", true, "time", 1.0f ) );
                // The camera animator stays off during the tween and is switched back on by
                // PlayMapDirection.
                _fieldStartAnimation.enabled    = false;

                // Invoke calls by method name, so renaming PlayMapDirection breaks this call
                // without a compile error.
                Invoke( "PlayMapDirection", 1.1f );
                _isStartDirecting = true;

                // Started by name, so StopCoroutine with the same string can stop it.
                StartCoroutine( "ActiveProgressUIPanel" );
            }

            // The start directing above does not wait for this flag; only the per-frame field
            // update does.
            if ( false == _isInitialize )
                return;

            UpdateBattleField();
        }

        /// <summary>
        /// Waits three seconds, then raises the panel alpha by each frame's delta time until the
        /// sum reaches 1. At any frame rate this takes about one second.
        /// </summary>
        IEnumerator ActiveProgressUIPanel()
        {
            yield return new WaitForSeconds(3.0f );

            float timer = 0.0f;
            while ( timer < 1.0f )
            {
                timer += Time.deltaTime;
                _progressUIRootPanel.alpha = timer;
                yield return null;
            }
        }

        protected abstract void UpdateBattleField();

        /// <summary>
        /// Switches the camera animator back on and plays the Play state on both the camera and
        /// land animators.
        /// </summary>
        protected virtual void PlayMapDirection()
        {
            _fieldStartAnimation.enabled = true;
            _fieldStartAnimation.Play( "Play" );
            _landStartAnimation.Play( "Play" );
        }

        /// <summary>
        /// Speeds both start animations up 2.5 times, so a 2 s clip ends after 0.8 s; the speed is
        /// not reset here.
        /// </summary>
        protected void MapStartDirectionSkip()
        {
            _fieldStartAnimation.speed = 2.5f;
            _landStartAnimation.speed = 2.5f;
        }
        
        /// <summary>
        /// Takes a pooled object for the summon, hangs it under its lane's unit parent with the
        /// lane's layer, and initializes its controller. Spells get a range spell controller facing
        /// right for allies and left otherwise. Every other type gets an HP bar and an attack mark,
        /// created only when the pooled object lacks them and reused after that.
        /// </summary>
        protected void RenderSummonObj( InGameSummonDataBase unitData, string unitResourceName, Vector3 vcOffsetPos, bool isRandPosZ )
        {
            string path             = "ingameunit/" + unitResourceName;

            GameObject unitObj = GSingleton<ObjectPoolingManager>.instance.GetIngameUnitObject(unitResourceName,path);
            unitObj.SetActive(true);
            
            unitObj.transform.parent        = _lineParentList[ (int)unitData.curLine ];
            unitObj.transform.localPosition = Vector3.zero;
            unitObj.transform.localScale    = Vector3.one;
            NGUITools.SetChildLayer( unitObj.transform, _lineParentList[ (int)unitData.curLine ].gameObject.layer );
            unitObj.layer                   = _lineParentList[ (int)unitData.curLine ].gameObject.layer;

            // For non-negative objSeqNo, Flying gives z from -18 to -7, Ground from -6 to 18, and
            // other types from -18 to 18. Example: Ground with objSeqNo 30 gives -6 + 30 % 25 =
            // -1. The same objSeqNo and flying type give the same depth.
            if ( unitData.summonType == UnitSummonType.Unit && isRandPosZ )
            {
                float randZPos                  = 0.0f;
                switch ( unitData.tableUnitData.flyingType )
                {
                case FlyingType.Flying:     randZPos  = -18.0f + ( unitData.objSeqNo % 12 );     break;
                case FlyingType.Ground:     randZPos  = -6.0f + ( unitData.objSeqNo % 25 );     break;
                default:                    randZPos  = -18.0f + ( unitData.objSeqNo % 37 );     break;
                }

                unitObj.transform.localPosition = Vector3.forward * randZPos;
            }
            else if( unitData.summonType == UnitSummonType.Building )
            {
                unitObj.transform.localPosition = Vector3.forward * -_buildingPosOffset;
            }
            else
            {
                // Units without random depth, and types other than Building, use only the z of
                // vcOffsetPos; in every branch x and y stay 0.
                unitObj.transform.localPosition = Vector3.forward * vcOffsetPos.z;
            }

            if ( unitData.summonType == UnitSummonType.Spell )
            {
                FennodexRangeSpellController rangeObj   = unitObj.GetComponent<FennodexRangeSpellController>();
                rangeObj.Init( unitData );
                rangeObj.SetDirection( unitData.isAlly ? UnitDirection.RIGHT : UnitDirection.LEFT );
            }
            else
            {
                FennodexObjControllerBase fennodexObj   = unitObj.GetComponent<FennodexObjControllerBase>();
                fennodexObj.Init( unitData );
                fennodexObj.SetUIRoot( _progressUIRoot );
                UnitSummonType type = fennodexObj.objData.summonType;

                bool isDrawPower    = true;
                // A pooled object may still carry a bar from an earlier summon; only a missing one
                // is created under the progress root, following the unit's HP transform.
                if ( fennodexObj.progressBar == null )
                {
                    string unitUIPrefabPath = string.Empty;

                    switch (type)
                    {
                    case UnitSummonType.Guardian:           unitUIPrefabPath = "InGameUI/HPProgressGuardian";   break;
                    // Camp bars are drawn without the power display.
                    case UnitSummonType.Camp:               unitUIPrefabPath = "InGameUI/HPProgressCamp";  isDrawPower = false;  break;
                    default:                                unitUIPrefabPath = "InGameUI/HPProgress";           break;
                    }

                    GameObject uiObj 	= ResourceLoader.CreatePrefab( unitUIPrefabPath, _progressUIRoot, false );
                    uiObj.GetComponent<UIFollowTarget>().target = fennodexObj.GetHpProgressUiTrans();

                    InGameUIProgressBase unitUI         = uiObj.GetComponent<InGameUIProgressBase>();
                    fennodexObj.SetProgressBar( unitUI );
                }

                // Attack Possible Mark.
                if ( fennodexObj.attackPossibleMark == null )
                {
                    string unitUIPrefabPath = "InGameUI/AttackPossibleMark";
                    GameObject uiObj 	= ResourceLoader.CreatePrefab( unitUIPrefabPath, _progressUIRoot, false );
                    uiObj.GetComponent<UIFollowTarget>().target = fennodexObj.GetAttackPossibleMarkTrans();
                    fennodexObj.SetAttackPossibleMark( uiObj );
                }

                // The mark starts hidden on every summon, including reused objects.
                fennodexObj.SetActiveAttackPossibleMark( false );

                // PM-4188 들어온 정보로 보여주기만.
                fennodexObj.progressBar.InitializeProgressBar(
                    unitData.summonType, unitData.teamDirection, fennodexObj.objData.curShieldHP, unitData.tableUnitStatData.shieldHP,
                    fennodexObj.objData.curHP, unitData.tableUnitStatData.baseHp, unitData.tableUnitStatData.unitLv, isDrawPower );
                fennodexObj.SetDirection( unitData.curDirection );
                fennodexObj.UpdateController();
            }
        }

        /// <summary>
        /// Builds one lane's tiles: an upper tile on the unit parent for each entry of
        /// scoreTileList and, when the lane has a building parent, the same number of lower tiles
        /// there. fixedTileList must have at least as many entries as scoreTileList.
        /// </summary>
        protected void DrawTile( LineType line, List<TeamDirection> scoreTileList, List<TeamDirection> fixedTileList )
        {
            TableStageData stageData                = GSingleton<StageManager>.instance.curStageData;
            int tileCount                           = stageData.tileCountList[(int)line-1];
            List<InGameTile> tileListInLine         = new List<InGameTile>();
            List<InGameTile> buildingTileListInLine = new List<InGameTile>();
            InGameTile tileObj                      = null;
            // The collider is one tile wide, 70% of a tile high and 200 deep; with tileSize 10
            // that gives (10, 7, 200).
            Vector3 vtBoxColliderSize               = new Vector3( GSingleton<StageManager>.instance.tileSize, GSingleton<StageManager>.instance.tileSize * 0.7f, 200.0f );
            string[] tilePrefabPath                 = { "InGameTile/" + stageData.mapLineResourceName + "_upper_0", "InGameTile/" + stageData.mapLineResourceName + "_upper_1" };

            for ( int i = 0; i < scoreTileList.Count; ++i )
            {
                // Prefabs alternate by index parity: tiles 0, 2, 4 use _0 and tiles 1, 3, 5 use
                // _1. Tile i sits at x = tileSize × i, for example tile 3 at x 30 with tileSize
                // 10.
                tileObj             = ResourceLoader.CreatePrefab( tilePrefabPath[i % 2], _lineParentList[(int)line], false ).GetComponent<InGameTile>();
                tileObj.SetTileInfo( InGameTile.TileType.UnitLine, line, i );
                tileObj.GetComponent<BoxCollider>().size       = vtBoxColliderSize;

                Vector3 tempVec     = tileObj.transform.localPosition;
                float targetPos     = GSingleton<StageManager>.instance.tileSize * i;
                tileObj.transform.localPosition = new Vector3( targetPos, tempVec.y, tempVec.z );

                tileListInLine.Add( tileObj );

                bool isFixedTile = false;

                // Any value other than NONE_TD in fixedTileList marks the tile as fixed.
                if ( fixedTileList[i] != TeamDirection.NONE_TD )
                {
                    isFixedTile = true;
                }

                tileObj.SetTileChangedResult( scoreTileList[i], isFixedTile );
            }

            // Redrawing a lane replaces its stored list, so later tile changes address the newest
            // tiles.
            if ( _tileListInLine.ContainsKey( line ) )
            {
                _tileListInLine[ line ].Clear();
                _tileListInLine.Remove( line );
            }

            _tileListInLine.Add( line, tileListInLine );

            tilePrefabPath[0]   = "InGameTile/" + stageData.mapLineResourceName + "_lower_0";
            tilePrefabPath[1]   = "InGameTile/" + stageData.mapLineResourceName + "_lower_1";
            if ( _buildingLineParentList.ContainsKey( (int)line ) )
            {
                for ( int i = 0; i < scoreTileList.Count; ++i )
                {
                    // Building tiles keep the prefab's collider size and use the same index
                    // spacing as the upper tiles.
                    tileObj             = ResourceLoader.CreatePrefab( tilePrefabPath[i % 2], _buildingLineParentList[(int)line], false ).GetComponent<InGameTile>();
                    tileObj.SetTileInfo( InGameTile.TileType.BuildingLine, line, i );

                    Vector3 tempVec     = tileObj.transform.localPosition;
                    float targetPos     = GSingleton<StageManager>.instance.tileSize * i;
                    tileObj.transform.localPosition = new Vector3( targetPos, tempVec.y, tempVec.z );
                    buildingTileListInLine.Add( tileObj );
                }

                if ( _buildingTileListInLine.ContainsKey( line ) )
                {
                    _buildingTileListInLine[ line ].Clear();
                    _buildingTileListInLine.Remove( line );
                }

                _buildingTileListInLine.Add( line, buildingTileListInLine );
            }
        }

        /// <summary>
        /// The lane must have been drawn by DrawTile, and tileNo must be below its tile count.
        /// </summary>
        protected void StartChangeTile( LineType line, int tileNo, TeamDirection direction )
        {
            List<InGameTile> tileListInLine     = _tileListInLine[ line ];
            tileListInLine[tileNo].StartChangeTileDireting();
        }

        /// <summary>
        /// Sets the tile's final owner and clears its fixed state. The same lane and index rules as
        /// StartChangeTile apply.
        /// </summary>
        protected void SetChangedTile( LineType line, int tileNo, TeamDirection direction )
        {
            List<InGameTile> tileListInLine     = _tileListInLine[ line ];
            tileListInLine[tileNo].SetTileChangedResult( direction, false );
        }
    }
}
