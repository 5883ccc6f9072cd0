/*
 * Drives the lobby backdrop: it swaps tier-specific map prefabs with a timed overlap, shows a
 * per-tier guide character, places a card's units in a formation and animates them, and tweens the
 * lobby camera. OnInitialize must run first, since it binds the scene parts and builds the
 * formation table that SetLobbyUnit indexes by unit count. Unit controllers and guide characters
 * are created on first use, then cached and reused by toggling their active state.
 * SetLobbyUnitState and the animation-time queries act only on the units placed by the latest
 * SetLobbyUnit call.
 */
namespace FENNODEX
{
    using DictionaryForEach = System.Collections.IDictionaryEnumerator;

    public class LobbyMain : QUADABEX.MonoSingleton<LobbyMain>
    {
        private enum Parts
        {
            kLobbyRoot               = 1,
            kLobbyCharacterParent            = 2,
            kLobbyCamera             = 10,
            kLobbyBlurCamera         = 11,
            kGuideParent             = 20,
        }

        /// <summary>
        /// Fallback card number, used when SetLobbyUnit receives 0 and the current deck holds no
        /// card whose summon type is Unit.
        /// </summary>
        private const int DEFAULT_LOBBY_CARD_TABLE_NO = 9;

        UnityEngine.GameObject                       _lobbyRootGameObject;
        UnityEngine.Transform                        _lobbyCharacterParent;
        UnityEngine.GameObject                       _guideParent;
        UnityEngine.Camera                           _lobbyCamera;
        UnityEngine.Camera                           _lobbyBlurCamera;
        /// <summary>
        /// These starting values hold only until OnInitialize replaces them with the camera's real
        /// local position and size, which the ToOrigin methods later tween back to.
        /// </summary>
        UnityEngine.Vector3                          _lobbyCameraOriginPosition = UnityEngine.Vector3.zero;
        float                                        _lobbyCameraOriginOrthographicSize = 360.0f;

        /// <summary>
        /// Maps a unit count to one local position per unit. SetLobbyUnit looks up the entry whose
        /// key equals the number of units linked to the card.
        /// </summary>
        System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<UnityEngine.Vector3>> _formation = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<UnityEngine.Vector3>>();
        readonly string                                LOBBY_PREFAB_PATH            = "LobbyPrefab/";
        System.Collections.Generic.List<FennodexUnitController> _currentActiveUnitControllerList = new System.Collections.Generic.List<FennodexUnitController>();
        /// <summary>
        /// Pool of unit controllers keyed by unit table number followed by slot index, so the same
        /// unit in a different slot gets its own instance.
        /// </summary>
        System.Collections.Generic.Dictionary<string, FennodexUnitController>        _inGameUnitControllerDictionary = new System.Collections.Generic.Dictionary<string, FennodexUnitController>();
        /// <summary>
        /// Guide characters and their sound names are cached per tier the first time SetLobbyPrefab
        /// sees that tier. OnGuideCharacterSound plays a sound only for tiers cached this way.
        /// </summary>
        System.Collections.Generic.Dictionary<QUADABEX.LadderTier, UnityEngine.GameObject> _tierGuideUnitList = new System.Collections.Generic.Dictionary<QUADABEX.LadderTier, UnityEngine.GameObject>();
        System.Collections.Generic.Dictionary<QUADABEX.LadderTier, string> _tierGuideUnitSoundNameList = new System.Collections.Generic.Dictionary<QUADABEX.LadderTier, string>();

        /// <summary>
        /// The lobby map panel currently in front. Older panels wait in _openLobbyList until
        /// DestroyPrevObject removes them, oldest first.
        /// </summary>
        UIPanel _nextLobbyPanel;
        System.Collections.Generic.List<UIPanel> _openLobbyList = new System.Collections.Generic.List<UIPanel>();
        QUADABEX.LadderTier _curTier;
        QUADABEX.TableCardData _lobbyCurrentCardTableData;
        AnimationController _lobbyMapAnimationController;
        /// <summary>
        /// Card number from the previous SetLobbyUnit call, compared with the new argument to
        /// decide whether to shake the camera.
        /// </summary>
        int _prelobbyCardTableNo;
        int _curlobbyCardTableNo;

        public UnityEngine.Transform lobbyCharacterParent
        {
            get { return _lobbyCharacterParent;}
        }

        public QUADABEX.LadderTier curTier
        {
            get { return _curTier; }
        }

        public QUADABEX.TableCardData lobbyCurrentCardTableData
        {
            get{ return _lobbyCurrentCardTableData;}
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // 이하 초기화.
            var dictionary = TREE.GetChildList<UnityEngine.GameObject>(this.gameObject);

            // 빌트인 파츠 연결..
            _lobbyRootGameObject = dictionary[(int)Parts.kLobbyRoot];
            // Parts values are used as the integer keys of the child dictionary, so each enum
            // number must match a child's key.
            _lobbyCharacterParent = dictionary[(int)Parts.kLobbyCharacterParent].transform;
            _guideParent         = dictionary[(int)Parts.kGuideParent];
            _lobbyCamera          = dictionary[(int)Parts.kLobbyCamera].GetComponent<UnityEngine.Camera>();
            _lobbyBlurCamera      = dictionary[(int)Parts.kLobbyBlurCamera].GetComponent<UnityEngine.Camera>();

            _lobbyCameraOriginPosition        = _lobbyCamera.transform.localPosition;
            _lobbyCameraOriginOrthographicSize = _lobbyCamera.orthographicSize;

            // Each formation row becomes a list of positions. The X list sets the count, so the Z
            // list must have at least as many entries or the indexing fails.
            DictionaryForEach itrFormation = QUADABEX.TableCardLobbyFormation.GetSheet().GetEnumerator() as DictionaryForEach;
            QUADABEX.TableCardLobbyFormationData formationData = null;

            while(itrFormation.MoveNext())
            {
                int key = (int)itrFormation.Key;
                formationData = itrFormation.Value as QUADABEX.TableCardLobbyFormationData;
                System.Collections.Generic.List<UnityEngine.Vector3> localList = new System.Collections.Generic.List<UnityEngine.Vector3>();

                for (int i = 0; i < formationData.unitFormationXList.Count; i++ )
                {
                    float x = formationData.unitFormationXList[i];
                    float y = formationData.unitFormationZList[i];
                    // The Z table value fills both y and z, e.g. X 40 and Z -20 give (40, -20,
                    // -20).
                    UnityEngine.Vector3 temp = new UnityEngine.Vector3(x, y , y);
                    localList.Add(temp);
                }

                _formation.Add(key, localList);
            }
        }

        /// <summary>
        /// Both methods need SetLobbyPrefab to have run first, since the animation controller comes
        /// from the current lobby panel.
        /// </summary>
        public void StartLobbyAnimation()
        {
            _lobbyMapAnimationController.StartAnimation();
        }

        public void StopLobbyAnimation()
        {
            _lobbyMapAnimationController.StopAnimation();
        }

        /// <summary>
        /// Each call layers panels by depth: every queued older panel drops to 0, the panel that
        /// was in front moves to 1 and joins the queue, and the newly created panel sits on top at
        /// 4 with its map animation started.
        /// </summary>
        public void SetLobbyPrefab(QUADABEX.LadderTier tier)
        {
            QUADABEX.Debug.LogWarning("Setting Lobby");
            _curTier = tier;
            for (int i = 0; i < _openLobbyList.Count; i++ )
            {
                _openLobbyList[i].depth = 0;
            }

            UIPanel beforeLobby = _nextLobbyPanel;

            string prefabName = LOBBY_PREFAB_PATH + QUADABEX.TableLadderTier.GetLobbyResourcePrefab((int)tier);
            QUADABEX.Debug.LogWarning("prefabName : " + prefabName);

            _nextLobbyPanel = QUADABEX.ResourceLoader.CreatePrefab(prefabName, _lobbyRootGameObject.transform, false).GetComponent<UIPanel>();
            _lobbyMapAnimationController = _nextLobbyPanel.GetComponent<AnimationController>();
            _lobbyMapAnimationController.StartAnimation();
            if( beforeLobby != null )
            {
                beforeLobby.depth = 1;
                _openLobbyList.Add(beforeLobby);
            }

            _nextLobbyPanel.depth = 4;
            // The delayed cleanup is scheduled only when units are already shown. Invoke finds the
            // method by its name string, so renaming DestroyPrevObject stops it without an error,
            // and without the Invoke the queued panels stay alive.
            if ( _currentActiveUnitControllerList.Count > 0 )
                Invoke("DestroyPrevObject", 1.2f);

            // 가이드 캐릭터 처리.
            DictionaryForEach itrDic = _tierGuideUnitList.GetEnumerator() as DictionaryForEach;

            UnityEngine.GameObject obj = null;
            while( itrDic.MoveNext() )
            {
                obj = (itrDic.Value as UnityEngine.GameObject);
                obj.SetActive(false);
            }

            if( _tierGuideUnitList.ContainsKey( _curTier ) )
            {
                _tierGuideUnitList[ _curTier ].SetActive( true );
            }
            else
            {
                string prefab = "ingameunit/" + QUADABEX.TableLadderTier.GetLobbyGuideCharacter((int)_curTier) ;
                var guideCharacter = QUADABEX.ResourceLoader.CreatePrefab( prefab, _guideParent.transform, true);
                _tierGuideUnitList.Add( _curTier, guideCharacter );
                _tierGuideUnitSoundNameList.Add( _curTier, QUADABEX.TableLadderTier.GetGuideCharacterSound((int)_curTier) );
                QUADABEX.Debug.LogWarning(guideCharacter + " Guide Setting : " +prefab);
            }
        }

        /// <summary>
        /// Destroys only the oldest queued panel per call, then settles the front panel at depth 2,
        /// above any queued panel still at 1 or 0.
        /// </summary>
        public void DestroyPrevObject()
        {
            if( _openLobbyList.Count > 0 )
            {
                UnityEngine.Object.Destroy( _openLobbyList[0].gameObject );
                _openLobbyList.RemoveAt(0);
                QUADABEX.Debug.LogWarning("DestroyObject");
            }

            _nextLobbyPanel.depth = 2;
        }

        /// <summary>
        /// The guide parent is shown only once the given tutorial number reaches the Section15
        /// start number: with a start of N, N-1 hides it and N shows it.
        /// </summary>
        public void SetTutorialUI(int tutorialTableNo)
        {
            int revengeTutorialTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                               .GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section15);

            _guideParent.gameObject.SetActive(tutorialTableNo >= revengeTutorialTableNo);
        }

        public void SetLobbyActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Moves the camera in local space with easeOutQuart over time seconds. iTween animates the
        /// move over later frames rather than setting the position at once.
        /// </summary>
        public void SetLobbyCameraPosition(UnityEngine.Vector3 position, float time=1.0f )
        {
            iTween.MoveTo(
                _lobbyCamera.gameObject,
                iTween.Hash("position", position, "islocal", true, "time", time, "easetype", iTween.EaseType.easeOutQuart)
            );
            QUADABEX.Debug.LogWarning("\t\t\tSetLobbyCameraPosition : " + position.y);
        }

        public void SetLobbyCameraPositionToOrigin(float time=1.0f)
        {
            SetLobbyCameraPosition(_lobbyCameraOriginPosition, time);
        }

        public void SetLobbyCameraOrthographicSize(float size, float time = 1.0f)
        {
            // iTween calls the update method by its name string, so OniTweenValueToUpdateCallback
            // must keep that name. Each step writes the tweened value straight into the camera's
            // orthographic size.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", _lobbyCamera.orthographicSize, "to", size, "time", time, "onupdate", "OniTweenValueToUpdateCallback", "easetype", iTween.EaseType.easeOutQuart));
        }

        public void SetLobbyCameraOrthographicSizeToOrigin(float time=1.0f)
        {
            SetLobbyCameraOrthographicSize(_lobbyCameraOriginOrthographicSize, time);
        }

        void OniTweenValueToUpdateCallback( float newValue )
        {
            _lobbyCamera.orthographicSize = newValue;
        }

        public void SetActiveBlurCamera(bool isActive)
        {
            _lobbyBlurCamera.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// None and Idle are ignored entirely. Move starts the lobby map animation and any other
        /// state stops it; every active unit then receives the state, and Attack also plays the
        /// card's start sound when a card is set.
        /// </summary>
        public void SetLobbyUnitState( UnitState unitState )
        {
            if( unitState == UnitState.None ||
                unitState == UnitState.Idle )
                return;

            if( unitState != UnitState.Move )
                StopLobbyAnimation();
            else
                StartLobbyAnimation();

            for( int i = 0; i < _currentActiveUnitControllerList.Count; ++i )
            {
                _currentActiveUnitControllerList[i].OnAnimation(unitState);
            }

            if( _lobbyCurrentCardTableData != null )
            {
                if( unitState == UnitState.Attack )
                {
                    QUADABEX.ResourceLoader.PlayEffectSound("Sound/Unit/", _lobbyCurrentCardTableData.startUnitSound);
                }
            }
        }

        // 유닛들 중 가장 긴 공격 시간을 가져온다..
        public float GetAttackAnimationTime()
        {
            if ( _lobbyCurrentCardTableData == null)
                return 0.0f;

            // Takes the largest attackSpeed among the card's linked units, starting from 0: speeds
            // 0.8 and 1.2 give 1.2, and a card with no links gives 0.
            float output = 0.0f;
            float temp   = 0.0f;
            int lobbyCardLinkCount = _lobbyCurrentCardTableData.unitLinkList.Count;

            QUADABEX.TableUnitData tableUnitData = null;

            for( int i = 0; i < lobbyCardLinkCount; ++i )
            {
                tableUnitData = QUADABEX.TableUnit.GetData( _lobbyCurrentCardTableData.unitLinkList[i] );
                temp = tableUnitData.attackSpeed;
                if( output < temp )
                {
                    output = temp;
                }
            }

            return output;
        }

        private UnityEngine.Coroutine _animationTimeCoroutine;

        public void GetAnimationTime( System.Action<float> action )
        {
            // Any earlier pending query is stopped so only the most recent callback fires.
            if (_animationTimeCoroutine != null)
                StopCoroutine(_animationTimeCoroutine);
            _animationTimeCoroutine = StartCoroutine(GetActiveUnitCurrentAnimationTime(action));
        }

        System.Collections.IEnumerator GetActiveUnitCurrentAnimationTime( System.Action<float> action )
        {
            // Play times are read only at the end of the current frame. The result never drops
            // below 0.5, so times 0.3 and 0.4 still give 0.5, while 0.9 gives 0.9.
            yield return new UnityEngine.WaitForEndOfFrame();

            float output = 0.5f;
            float tempTime = 0.0f;
            for( int i = 0; i < _currentActiveUnitControllerList.Count; ++i )
            {
                tempTime = _currentActiveUnitControllerList[i].GetCurrentAnimationPlayTime();
                if( output < tempTime )
                {
                    output = tempTime;
                }
            }

            action( output );
        }

        /// <summary>
        /// The previous number is recorded before the argument is resolved, so after a call with 0
        /// the stored current number is the chosen card, not 0.
        /// </summary>
        public void SetLobbyUnit( int cardTableNo = 0 )
        {
            _prelobbyCardTableNo = _curlobbyCardTableNo;
            _curlobbyCardTableNo = cardTableNo;

            // With 0, a card is drawn at random from the unit-type cards of the current deck. If
            // there are none, the fallback card number stays.
            if(_curlobbyCardTableNo == 0)
            {
                _curlobbyCardTableNo = DEFAULT_LOBBY_CARD_TABLE_NO;
                OutGameDeckData outGameDeckData = GSingleton<StorageUser>.instance.userData.privateUserData.currentDeckData;

                System.Collections.Generic.List<CardData> list = new System.Collections.Generic.List<CardData>( outGameDeckData.cardUnitNoList.Count );

                ulong cardUnitNo = 0;
                for( int i = 0; i < outGameDeckData.cardUnitNoList.Count; ++i )
                {
                    cardUnitNo = outGameDeckData.cardUnitNoList[i];
                    list.Add( GSingleton<StorageUser>.instance.GetCardData( cardUnitNo ) );
                }

                System.Collections.Generic.List<int> cardTableNoList = new System.Collections.Generic.List<int>();
                QUADABEX.TableCardData cardTableData = null;

                for( int i = 0; i < list.Count; ++i )
                {
                    cardTableData = list[i].cardTableData;
                    if( cardTableData.unitSummonType == QUADABEX.UnitSummonType.Unit )
                    {
                        cardTableNoList.Add(cardTableData.no);
                    }
                }

                if( cardTableNoList.Count > 0 )
                {
                    // Range with int bounds excludes the upper bound, so with 3 candidates it
                    // yields 0 to 29, and % 3 maps that to index 0, 1 or 2.
                    int randomCount = cardTableNoList.Count * 10;
                    int index = UnityEngine.Random.Range( 0, randomCount ) % cardTableNoList.Count;

                    _curlobbyCardTableNo = cardTableNoList[index];
                }
            }

            // The resolved number must exist in the card table, since its data is read right away.
            _lobbyCurrentCardTableData = QUADABEX.TableCard.GetData(_curlobbyCardTableNo);

            // 로비에 등장할 유닛이 아니다. Return.
            if( _lobbyCurrentCardTableData.unitSummonType != QUADABEX.UnitSummonType.Unit )
            {
                // Returning here leaves the previously shown units in place, while the stored card
                // data and numbers already point to the new card.
                return;
            }

            // Cancels any pending Invoke of the named method before the units are rebuilt.
            CancelInvoke("SetCurrentUnitsToMove");

            // Every pooled controller is deactivated and the active list emptied, so only this
            // card's units end up shown.
            ClearInGameUnit();

            int cardLinkCount = _lobbyCurrentCardTableData.unitLinkList.Count;

            QUADABEX.TableUnitData tableUnitData = null;

            FennodexUnitController temp = null;
            for( int i = 0; i < cardLinkCount; ++i )
            {
                tableUnitData = QUADABEX.TableUnit.GetData( _lobbyCurrentCardTableData.unitLinkList[i] );

                temp = GetUnitController( tableUnitData, i );
                // The formation is chosen by the card's link count and the slot by i, e.g. a card
                // with 3 links uses _formation[3][0] to [2]. A count with no formation row makes
                // this lookup fail.
                temp.transform.localPosition = _formation[cardLinkCount][i];
                temp.transform.localScale = UnityEngine.Vector3.one * tableUnitData.resourceSizeControl;
                temp.gameObject.SetActive( true );
                temp.OnAnimation( UnitState.Move );
                _currentActiveUnitControllerList.Add(temp);
            }

            // This compares against the raw argument rather than the resolved number, so a call
            // with 0 shakes whenever the previous resolved number was non-zero. The shake starts
            // 0.1 seconds later.
            if ( _prelobbyCardTableNo != cardTableNo )
            {
                Invoke("ShakeCam", 0.1f);
            }
        }

        void ClearInGameUnit()
        {
            SetActiveAllInGameUnit(false);
            _currentActiveUnitControllerList.Clear();
        }

        /// <summary>
        /// Shakes the camera vertically by up to 5 units for 0.2 seconds. It is reached by name
        /// through Invoke.
        /// </summary>
        void ShakeCam()
        {
            iTween.ShakePosition(_lobbyCamera.gameObject, UnityEngine.Vector3.up * 5.0f, 0.2f);
        }

        // 인게임에 사용되는 유닛들의 메모리풀 역할을 한다...
        void SetActiveAllInGameUnit(bool isActive)
        {
            DictionaryForEach itrLocalDictionary = _inGameUnitControllerDictionary.GetEnumerator() as DictionaryForEach;
            FennodexUnitController localUnitController = null;
            while (itrLocalDictionary.MoveNext())
            {
                localUnitController = itrLocalDictionary.Value as FennodexUnitController;
                localUnitController.gameObject.SetActive( isActive );
            }
        }

        /// <summary>
        /// Returns the pooled controller for a unit and slot, creating it on first request under
        /// the lobby character parent with its renderers moved to LobbyLayer; unit 105 in slot 0
        /// uses key 1050. Newly created controllers are left for the caller to position and
        /// activate.
        /// </summary>
        FennodexUnitController GetUnitController(QUADABEX.TableUnitData unitTableData, int index=0)
        {
            string key = unitTableData.no.ToString() + index.ToString();

            if ( !_inGameUnitControllerDictionary.ContainsKey( key ) )
            {
                string prefabPath = "ingameunit/" + unitTableData.resourceName;
                UnityEngine.GameObject fennodexUnitObject = QUADABEX.ResourceLoader.CreatePrefab( prefabPath , _lobbyCharacterParent, true);
                QUADABEX.DirectingController directingController = fennodexUnitObject.GetComponent<QUADABEX.DirectingController>();
                directingController.SetLayerAllRenderer(UnityEngine.LayerMask.NameToLayer("LobbyLayer"));
                directingController.SetSortingPositionMultipleValue(10000);
                _inGameUnitControllerDictionary.Add( key, fennodexUnitObject.GetComponent<FennodexUnitController>() );
            }

            return _inGameUnitControllerDictionary[key];
        }

        public void OnGuideCharacterSound(QUADABEX.LadderTier tier)
        {
            if(_tierGuideUnitSoundNameList.ContainsKey(tier))
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Unit/", _tierGuideUnitSoundNameList[tier] );
            }
        }
    }
}
