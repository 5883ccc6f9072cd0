/*
 * Shows the player ranking screen: a fixed row of top-rank slots, the user's own rank entry, and a
 * scrolling list of ranked players, all filled from one server ranking request. Every data change
 * follows the same path: RequestPlayerRanking stores the three lists from the response, then the
 * caller's callback runs SetData to rebuild the scrolling list and SetUI to refresh the slots, own
 * entry, location choice and kingdom button. Nickname searches and location type changes each
 * issue a new request that keeps the other setting. Clicking any entry with a non-zero user number
 * opens that user's profile popup.
 */
namespace FENNODEX
{
    public class PlayerRankingInfoListView : ListViewerBase
    {
        private enum Parts
        {
            kPlayerRankingButton          = 1,
            kKingdomRankingButton         = 2,
            kTopRankPlayerInfoListParent = 10,
            kMyRankingInfoItemParent     = 11,
            kSearchType                  = 21,
            kSearchInput                 = 22,
            kSearchButton                = 23,
            kRankingLocationChoiceListParent      = 24,
            kBackButton                  = 99,
        }

        #region Widget변수
        /// <summary>
        /// Top-rank slots in ascending order of their child keys. SetUI fills them by index from
        /// the top-ranking list.
        /// </summary>
        System.Collections.Generic.List<RankingTopRankPlayerInfoListItem> _rankingTopRankPlayerInfoListItem = new System.Collections.Generic.List<RankingTopRankPlayerInfoListItem>();
        RankingTopRankPlayerInfoListItem _myRankingInfoItem;
        UIInput _searchInput;
        ChoiceList _rankingLocationTypeChoiceList;
        #endregion

        #region Data변수
        /// <summary>
        /// Choice list entries keyed by filter index 0, 1, 2 and so on. The same index is what a
        /// selection reports and what is sent to the server as the location type.
        /// </summary>
        System.Collections.Generic.Dictionary<int, string> _kingdomRankingLocationTypeChoiceListValueDictionary = new System.Collections.Generic.Dictionary<int, string>();

        private QUADABEX.TableKingdomFilterData _rankingLocationTypeFilterData;
        /// <summary>
        /// Current location type. It is reset to the filter's base value by each
        /// OpenViewWithSetData and kept across searches.
        /// </summary>
        private int _rankingLocationTypeValue;

        private System.Collections.Generic.List<PlayerRankingData> _playerRankingDataList;
        private System.Collections.Generic.List<PlayerRankingData> _topPlayerRankingDataList;
        private PlayerRankingData _userPlayerRankingData;

        private UIButton _kingdomButton;
        private int _userNickNameMinLength;
        private int _userNickNameMaxLength;
        #endregion

        #region UIContentsBase 상속함수
        protected override void OnInitialize()
        {
            base.OnInitialize();

            System.Collections.Generic.Dictionary<int, UnityEngine.GameObject> tempDictionary      = null;
            System.Collections.IDictionaryEnumerator                           tempDictionaryEnum  = null;
            UnityEngine.GameObject tempObject = null;

            UIButton button;
            Parts tempPart;

            tempPart = Parts.kKingdomRankingButton;
            _kingdomButton = parts[(int)tempPart].GetComponent<UIButton>();
            EventDelegate.Add(_kingdomButton.onClick, KingdomRankingButtonClick);

            // 유저의 정보형을 초기화
            tempPart = Parts.kTopRankPlayerInfoListParent;
            tempDictionary = TREE.GetChildList<UnityEngine.GameObject>(parts[(int)tempPart]);

            // Copying into a SortedDictionary orders the slots by key, so slot order follows the
            // child numbers rather than the enumeration order of the unsorted dictionary.
            System.Collections.Generic.SortedDictionary<int, UnityEngine.GameObject> tempSortedDictionary = new System.Collections.Generic.SortedDictionary<int, UnityEngine.GameObject>(tempDictionary);

            tempDictionaryEnum = tempSortedDictionary.GetEnumerator() as System.Collections.IDictionaryEnumerator;
            RankingTopRankPlayerInfoListItem rankingTopRankPlayerInfoListItem = null;
            while( tempDictionaryEnum.MoveNext() )
            {
                tempObject = tempDictionaryEnum.Value as UnityEngine.GameObject;
                rankingTopRankPlayerInfoListItem = tempObject.GetComponent<RankingTopRankPlayerInfoListItem>();
                // Each slot, like the own-rank item, reports clicks to RequestPlayerProfile, which
                // ignores user number 0.
                rankingTopRankPlayerInfoListItem.SetListItemClickAction(RequestPlayerProfile);
                _rankingTopRankPlayerInfoListItem.Add( rankingTopRankPlayerInfoListItem );
            }

            tempPart = Parts.kMyRankingInfoItemParent;
            _myRankingInfoItem = parts[(int)tempPart].GetComponentInChildren<RankingTopRankPlayerInfoListItem>();
            _myRankingInfoItem.SetListItemClickAction(RequestPlayerProfile);

            // 입력창과 차트
            tempPart = Parts.kSearchInput;
            _searchInput = parts[(int)tempPart].GetComponent<UIInput>();

            tempPart = Parts.kSearchButton;
            button = parts[(int)tempPart].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, SearchButtonClick);

            tempPart = Parts.kRankingLocationChoiceListParent;
            _rankingLocationTypeChoiceList = parts[(int)tempPart].GetComponentInChildren<ChoiceList>(); 
            _rankingLocationTypeChoiceList.Initialize();
            _rankingLocationTypeChoiceList.SetItemSelectAction(RankingLocationTypeChoiceItemClick);

            // Rows of the scrolling list are placed 85 apart vertically, and row clicks go to
            // PlayerRankingSimpleInfoItemClick.
            SetSimpleInfoFunc(PlayerRankingSimpleInfoItemClick);
            SetSimpleInfoGap(85, LineUpType.Vertical, 1);

            // 백버튼
            tempPart = Parts.kBackButton;
            tempObject = parts[(int)tempPart];
            button = tempObject.GetComponentInChildren<UIButton>();
            EventDelegate.Add(button.onClick, BackButtonClick);

            // The filter data is loaded here so that the choice dictionary can be filled.
            if ( _rankingLocationTypeFilterData == null )
                _rankingLocationTypeFilterData = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.LocationType);

            if (_rankingLocationTypeFilterData != null)
            {
                string value = string.Empty ;
                // One entry is made per filter value, and the label is empty when the string list
                // is shorter: 4 values and 3 strings give index 3 an empty label.
                for( int i = 0; i < _rankingLocationTypeFilterData.filterValueList.Count; ++i )
                {
                    if ( i < _rankingLocationTypeFilterData.kingdomFilterStringList.Count )
                    {
                        value = _rankingLocationTypeFilterData.kingdomFilterStringList[i];
                    }
                    else
                    {
                        value = string.Empty ;
                    }
                    _kingdomRankingLocationTypeChoiceListValueDictionary.Add(i, value);
                }
            }

            // 유저 닉네임 길이객체
            QUADABEX.TableInitTableData tableInitTableData = QUADABEX.TableInitTable.GetData(1);
            // Nickname length limits come from init table row 1 and bound the search text accepted
            // by SearchButtonClick.
            _userNickNameMinLength = tableInitTableData.nickNameLimitMin;
            _userNickNameMaxLength = tableInitTableData.nickNameLimitMax;
        }

        public override void OpenView()
        {
            base.OpenView();
            // SetUI reads the stored ranking lists, so opening this way expects a ranking response
            // to have been stored earlier. OpenViewWithSetData is the path that requests one
            // first.
            SetUI();
        }

        public override void CloseView()
        {
            base.CloseView();
        }
        #endregion

        #region Data 함수
        // 데이터를 세팅한다.
        public void OpenViewWithSetData(System.Action openEndAction = null)
        {
            // 초기화한다.
            SetRankingOptionToDefault();

            // The view opens only inside the response callback, so nothing is shown until the
            // server answers. base.OpenView is called instead of the override so that SetUI runs
            // once, after SetData.
            RequestPlayerRanking(string.Empty, _rankingLocationTypeValue, delegate(){
                base.OpenView();
                SetData();
                SetUI();

                if(openEndAction != null)
                    openEndAction();

                // After opening, the tutorial resumes at the current table number when
                // IsInclusiveValue holds for the Section19 and Section18 start numbers, with
                // ProcessTutorialAddtionalAction handling each step.
                int sectionTutorialTableNo18 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                                     .GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section18);

                int sectionTutorialTableNo19 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                                     .GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section19);

                if (QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(sectionTutorialTableNo19 , sectionTutorialTableNo18))
                {
                    QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo,
                                                                                ProcessTutorialAddtionalAction, null);
                }
            });
        }

        private void ProcessTutorialAddtionalAction(int tableNo, System.Action<bool> blockerSettingAction, System.Action<bool> processFinishAction)
        {
            // Every table number except the single listed case reports true to
            // processFinishAction. That case reports false, then runs the back button and leaves
            // this screen.
            bool processFinishActionParameterBool = true;

            switch (tableNo)
            {
                case 2102 :
                    {
                        processFinishAction(false);
                        QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.RunBackButton();
                        return;
                    }
            }
            processFinishAction(processFinishActionParameterBool);
        }

        void SetData()
        {
            SetSimpleInfoList();
        }

        void SetRankingOptionToDefault()
        {
            if ( _rankingLocationTypeFilterData == null )
                _rankingLocationTypeFilterData = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.LocationType);

            // If no LocationType filter is found, reading its base value here throws.
            _rankingLocationTypeValue = _rankingLocationTypeFilterData.filterBaseValue;
        }

        // 랭킹 정보 전체 리스트를 받아옴 (기본 전체 리스트임)
        void SetSimpleInfoList()
        {
            // With no response stored yet, the list is left as it was and only a warning is
            // logged.
            if (_playerRankingDataList == null)
            {
                QUADABEX.Debug.LogWarning("[PlayerRankingInfoListView] SetSimpleInfoList, _playerRankingData is null");

                return;
            }
            
            // 1. 랭킹 리스트 생성.
            System.Collections.Generic.List<PlayerRankingSimpleInfoData> simpleInfoDataList = new System.Collections.Generic.List<PlayerRankingSimpleInfoData>();

            // 1-1. 랭킹 정보 생성.
            System.Collections.IEnumerator tempEnum = _playerRankingDataList.GetEnumerator();
            PlayerRankingData playerRankingData = null;
            while (tempEnum.MoveNext())
            {
                playerRankingData = tempEnum.Current as PlayerRankingData;
                // Each PlayerRankingData is wrapped one to one, so row order matches the order of
                // the server's list.
                simpleInfoDataList.Add(new PlayerRankingSimpleInfoData(playerRankingData));
            }

            SetDataListWithRefresh(ResponsePacketType.PlayerRankingSimpleInfo, simpleInfoDataList, true);
        }
        #endregion

        #region User Interface Methods
        void SetUI()
        {
            RankingTopRankPlayerInfoListItem temp = null;
            PlayerRankingData playerRankingData = null;
            for (int i = 0; i < _rankingTopRankPlayerInfoListItem.Count; ++i)
            {
                temp = _rankingTopRankPlayerInfoListItem[i];

                playerRankingData = null;
                // Slots beyond the number of returned top players get null: 3 top players fill
                // slots 0 to 2, and the remaining slots receive null.
                if ( i < _topPlayerRankingDataList.Count )
                {
                    playerRankingData = _topPlayerRankingDataList[i];
                }

                temp.SetData( playerRankingData );
            }

            _myRankingInfoItem.SetData(_userPlayerRankingData);
            // The choice list is rebuilt from the index dictionary with the current location value
            // selected.
            _rankingLocationTypeChoiceList.SetData(_kingdomRankingLocationTypeChoiceListValueDictionary, _rankingLocationTypeValue);

            // The kingdom ranking button is shown only when the user's kingdom number is positive.
            if( GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() <= 0 )
            {
                _kingdomButton.gameObject.SetActive(false);
            }
            else
            {
                _kingdomButton.gameObject.SetActive(true);
            }
        }
        #endregion

        #region 버튼 클릭시 CallBack함수
        // 킹덤 랭킹 버튼 클릭
        void KingdomRankingButtonClick()
        {
            // RemoveView is handed to the kingdom ranking view as its callback. It drops this
            // view's entry from the back-button handling.
            QUADABEX.ContentsUIBase.GetView<KingdomRankingInfoListView>(QUADABEX.UIViewNo.kKingdomRankingInfoListView).OpenViewWithSetData(RemoveView);
        }

        void RemoveView()
        {
            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.RemoveView(QUADABEX.UIViewNo.kPlayerRankingInfoListView);
        }

        // 검색 버튼 클릭
        void SearchButtonClick()
        {
            string searchText = _searchInput.value;
            // Empty input is rejected with UI string 446 and a failure sound, before any request
            // is sent.
            if (string.IsNullOrEmpty(searchText))
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(446),
                                                     "Sound/Se/",
                                                     "failure_sound");
                return;
            }

            // Text whose length falls outside the init-table limits is rejected, and the message
            // is formatted with both limits. With limits 2 and 12, both "a" and a 13-character
            // name fail.
            if (searchText.Length < _userNickNameMinLength || searchText.Length > _userNickNameMaxLength)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(QUADABEX.TableUIString.GetUIString(468), 
                                                                    _userNickNameMinLength,
                                                                    _userNickNameMaxLength),
                                                     "Sound/Se/",
                                                     "failure_sound");
                return;
            }

            // 클라는 서버에 요청을 한다.
            RequestPlayerRanking(searchText, _rankingLocationTypeValue, delegate()
            {
                // 서버 응답을 받아서 데이터를 세팅
                SetData();

                // UI 세팅
                SetUI();
            });
        }

        // 검색 셀렉트 박스 변경
        void RankingLocationTypeChoiceItemClick(int selectedValue)
        {
            // 1. selectedValue 는 위치 타입값이 들어있다.
            // ex. 국가별, 지구별, 대륙별, 월드 ( PJ.KingdomLocationType )
            // 2. 서버에 요청한다.
            if ( _rankingLocationTypeFilterData.filterValueList.Count <= selectedValue )
            {
                // A selection index at or past the filter value count is logged and ignored: with
                // 4 filter values, index 4 is rejected while 0 to 3 pass.
                QUADABEX.Debug.LogErrorWithAdditionalData("[PlayerRankingInfoListView] RankingLocationTypeChoiceItemClick, _rankingLocationTypeFilterData.filterValueList index over. selectedValue= ", selectedValue);
                return;
            }

            // The accepted index is stored before the request, so later searches use it. This
            // request itself sends empty search text.
            _rankingLocationTypeValue = selectedValue;

            // 랭킹 리스트를 세팅한다.
            RequestPlayerRanking(string.Empty, _rankingLocationTypeValue, delegate()
            {
                // 서버 응답을 받아서 데이터를 세팅
                SetData();

                // UI 세팅
                SetUI();
            });
        }

        void BackButtonClick()
        {
            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.RunBackButton();
        }
        #endregion

        #region 리스트의 각 아이템 클릭행동 Callback
        void PlayerRankingSimpleInfoItemClick()
        {
            // Reads the row that raised the click from the static current field of
            // PlayerRankingSimpleInfo. A null current or a user number of 0 ends the handler.
            var currentItem = PlayerRankingSimpleInfo.current;
            if (currentItem == null)
                return;

            ulong userNo = currentItem.userNo;

            if (userNo.Equals(0))
                return;

            RequestPlayerProfile(userNo);
        }
        #endregion

        #region Network
        void RequestPlayerRanking(string searchText, int locationType, System.Action responseAction)
        {
            // The response overwrites all three stored lists before responseAction runs, so
            // SetData and SetUI in the callbacks work on that response.
            GSingleton<GameInfoNetManager>.instance.RequestPlayerRanking(searchText, locationType, delegate(System.Collections.Generic.List<PlayerRankingData> playerRankingDataList, 
                                                                                                            System.Collections.Generic.List<PlayerRankingData> topPlayerRankingDataList, 
                                                                                                            PlayerRankingData userPlayerRankingData) {
                _playerRankingDataList    = playerRankingDataList;
                _topPlayerRankingDataList = topPlayerRankingDataList;
                _userPlayerRankingData    = userPlayerRankingData; 

                if(responseAction != null)
                    responseAction();
            });
        }

        // 특정 유저 데이터를 요청한다.
        void RequestPlayerProfile(ulong userNo)
        {
            if (userNo.Equals(0))
                return;

            // The profile popup is opened with its default setup only after the server returns
            // that user's data, then receives the profile along with two false flags.
            GSingleton<GameInfoNetManager>.instance.RequestAnotherUserInfo(userNo, delegate(ProfileData profileData) {
                var popup = QUADABEX.PopupBase.GetPopup<ProfilePopup>(QUADABEX.UIPopupNo.kProfilePopup);
                popup.OpenDefaultPopup();
                popup.SetData(profileData, false, false); 
            });
        }
        #endregion
    }
}
