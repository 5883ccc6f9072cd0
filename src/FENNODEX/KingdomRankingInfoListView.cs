/*
 * Shows a kingdom ranking screen that switches between the current and the previous season. It has
 * a top-rank strip, the player's own kingdom, a scrolling full ranking list, search controls and
 * two filter choice lists. Every filter, search or season switch sends a request through
 * GameInfoNetManager, and its callback stores the schedule, top-rank, full-list and player entries
 * in the current or previous cache fields. RefreshView then pushes the cache picked by
 * _isShowCurrentRanking into the list and the fixed UI. The nested SeasonInfo drives the season
 * and round labels with two countdown timers and relays its button to the mode toggle.
 * SetRankingOptionToDefault must run before SetUI, because it alone loads the search-type filter
 * that SetUI reads; OpenViewWithSetData calls it before its first request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
	/// <summary>
	/// Screen controller built on ListViewerBase: OnInitialize wires children looked up through the
	/// base-class parts, and the base list machinery renders the full ranking through
	/// SetSimpleInfoFunc and SetDataListWithRefresh.
	/// </summary>
	public class KingdomRankingInfoListView : ListViewerBase 
	{
		/// <summary>
		/// Each value is the integer key used to fetch a child object from parts, so the numbers
		/// must match the keys parts holds; renumbering one breaks its lookup.
		/// </summary>
		enum Parts
		{
			kPlayerRankingButton = 1,
			kKingdomRankingButton = 2,
			kTopRankingKingdomInfoItemListParent = 10,
			kMyKingdomRankingInfoItemParent = 11,
			kSearchType = 21,
			kSearchInput = 22,
			kSearchButton = 23,
            kKingdomRankingLocationChoiceListParent = 24,
            kKingdomRankingSortChoiceListParent = 25,
			kCurrentSeasonInfo = 50,
			kPreviousSeasonInfo = 51,
			kBackButton = 99,
		}
		/// <summary>
		/// Key of the label child inside the search-type button's child list.
		/// </summary>
		enum SearchTypeParts
		{
			kLabel = 1,
		}
		/// <summary>
		/// Drives one season panel: picks the season and round entries from a schedule list, shows
		/// their names with either a live countdown or a fixed date range, and relays its change
		/// button to an action the owner sets. Initialize must run before SetData or SetActive,
		/// since it resolves every label and adds the timers.
		/// </summary>
		class SeasonInfo
		{
			enum Parts
			{
				kSeasonNameLabel = 1,
				kSeasonTimeLabel = 2,
				kRoundNameLabel = 3,
				kRoundTimeLabel = 4,
                kChangeButton = 5,
			}
			private GameObject _rootObject;
			private UILabel _seasonNameLabel;
			private UILabel _seasonTimeLabel;
			private UILabel _roundNameLabel;
			private UILabel _roundTimeLabel;
            private UIButton _changeButton;
			/// <summary>
			/// First Season and first Round entries from the last SetData list; both are reset to
			/// null at the start of each SetData call.
			/// </summary>
			private KingdomScheduleData _kingdomSeasonScheduleData;
			private KingdomScheduleData _kingdomRoundScheduleData;
			/// <summary>
			/// Two separate FENNODEXTimer components are added to the same root object, each with
			/// its own tick and end callbacks, so the season and round countdowns run
			/// independently.
			/// </summary>
			private FENNODEXTimer _seasonTimer;
			private FENNODEXTimer _roundTimer;
            System.Action _buttonAction;
            /// <summary>
            /// True only when the last SetData found a Season entry; a Round entry alone does not
            /// set it.
            /// </summary>
            private bool _hasKingdomScheduleData;

            public bool hasKingdomScheduleData { get { return _hasKingdomScheduleData; } }

			public void Initialize(GameObject gameObject_)
            {
                _rootObject = gameObject_;
                // Child objects keyed by the SeasonInfo.Parts values.
                var tableParts = TREE.GetChildList<GameObject>(_rootObject);

                _seasonNameLabel = tableParts[(int)Parts.kSeasonNameLabel].GetComponent<UILabel>();
                _seasonTimeLabel = tableParts[(int)Parts.kSeasonTimeLabel].GetComponent<UILabel>();
                _roundNameLabel = tableParts[(int)Parts.kRoundNameLabel].GetComponent<UILabel>();
                _roundTimeLabel = tableParts[(int)Parts.kRoundTimeLabel].GetComponent<UILabel>();
                _changeButton = tableParts[(int)Parts.kChangeButton].GetComponent<UIButton>();

				EventDelegate.Add(_changeButton.onClick, new EventDelegate.Callback(ButtonClick));

                _seasonTimer = _rootObject.AddComponent<FENNODEXTimer>();
				_seasonTimer.SetTimerAction(SeasonTimerAction);
				_seasonTimer.SetTimeEndAction(SeasonTimeEndAction);

                _roundTimer = _rootObject.AddComponent<FENNODEXTimer>();
				_roundTimer.SetTimerAction(RoundTimerAction);
				_roundTimer.SetTimeEndAction(RoundTImeEndAction);

                // Starts hidden; the owner shows it through SetActive once the display mode is
                // known.
                _rootObject.SetActive(false);
            }
			/// <summary>
			/// When the list holds several Season or Round entries, the first of each is kept and
			/// each later one is logged as a warning. roundCount_ is used only when no Round entry
			/// is present, as the suffix of the round label; for example 5 gives the looked-up text
			/// followed by "5".
			/// </summary>
			public void SetData(List<KingdomScheduleData> kingdomScheduleDataList_, int roundCount_ = 0)
            {
                _kingdomSeasonScheduleData = null;
                _kingdomRoundScheduleData = null;
				
				KingdomScheduleData kingdomScheduleData = null;
				for (int i = 0; i < kingdomScheduleDataList_.Count; i++)
				{
                    kingdomScheduleData = kingdomScheduleDataList_[i];
                    if( kingdomScheduleData.battleScheduleType == QUADABEX.KingdomBattleScheduleType.Season )
                    {
                        if (_kingdomSeasonScheduleData == null)
                        {
                            _kingdomSeasonScheduleData = kingdomScheduleData;
                        }
                        else
                        {
                            QUADABEX.Debug.LogWarning("[SeasonInfo] SetData, _kingdomSeasonScheduleData is not null.");
                        }
                    }
                    else if (kingdomScheduleData.battleScheduleType == QUADABEX.KingdomBattleScheduleType.Round)
                    {
                        if( _kingdomRoundScheduleData == null )
                        {
							_kingdomRoundScheduleData = kingdomScheduleData;
						}
						else
						{
							QUADABEX.Debug.LogWarning("[SeasonInfo] SetData, _kingdomRoundScheduleData is not null.");
						}
                    }
				}
				// Round data without season data still counts as no data here, and the early
				// return below leaves the round entry unused.
				_hasKingdomScheduleData = _kingdomSeasonScheduleData != null;
				// The time labels are hidden when there is no season entry, although their text is
				// still set to "-" below.
				_seasonTimeLabel.gameObject.SetActive(_hasKingdomScheduleData);
				_roundTimeLabel.gameObject.SetActive(_hasKingdomScheduleData);
				
				if (!_hasKingdomScheduleData)
				{
					_seasonNameLabel.text = QUADABEX.TableUIString.GetUIString(705);
					_seasonTimeLabel.text = "-";
					_roundNameLabel.text = QUADABEX.TableUIString.GetUIString(706);
					_roundTimeLabel.text = "-";
					return;
				}
				
				_seasonNameLabel.text = string.Format(QUADABEX.TableUIString.GetUIString(387), _kingdomSeasonScheduleData.no);
				DateTime _kingdomSeasonScheduleEndTime = Util.ConvertUnixTimeToDateTime(_kingdomSeasonScheduleData.endTime);
				// While the season end time has not passed on the lobby server clock, the timer
				// counts down to it and SeasonTimerAction rewrites the label. Once it has passed,
				// the label shows the start and end dates, each formatted with the same
				// year/month/day template and joined by "~".
				if (!GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _kingdomSeasonScheduleEndTime))
				{
					_seasonTimer.StartTimer(_kingdomSeasonScheduleEndTime, 0);
				}
				else
				{
					DateTime _kingdomSeasonScheduleStartTime = Util.ConvertUnixTimeToDateTime(_kingdomSeasonScheduleData.startTime);
					string startTimeString = string.Format( QUADABEX.TableUIString.GetUIString(869), _kingdomSeasonScheduleStartTime.Year, _kingdomSeasonScheduleStartTime.Month, _kingdomSeasonScheduleStartTime.Day);
					string endTimeString = string.Format( QUADABEX.TableUIString.GetUIString(869), _kingdomSeasonScheduleEndTime.Year, _kingdomSeasonScheduleEndTime.Month, _kingdomSeasonScheduleEndTime.Day);
					_seasonTimeLabel.text = startTimeString + "~" + endTimeString;
				}

				// A round whose end time has passed shows "-" rather than a date range.
				if( _kingdomRoundScheduleData != null )
				{
					_roundNameLabel.text = string.Format(QUADABEX.TableUIString.GetUIString(388), _kingdomRoundScheduleData.kingdomBattleRoundIndex);
					DateTime _kingdomRoundScheduleEndTime = Util.ConvertUnixTimeToDateTime(_kingdomRoundScheduleData.endTime);
					if (!GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _kingdomRoundScheduleEndTime))
					{
						_roundTimer.StartTimer(_kingdomRoundScheduleEndTime, 0);
					}
					else
					{
						_roundTimeLabel.text = "-";
					}
				}
				else
				{
					// Reached for the previous-season panel when its schedule has no Round entry;
					// the count comes from the previous-ranking response.
					_roundNameLabel.text = QUADABEX.TableUIString.GetUIString(707) + roundCount_.ToString();
				}
			}
			public void SetActive(bool isActive_)
			{
			    _rootObject.SetActive(isActive_);
			}
			/// <summary>
			/// Timer tick callback: a prefix from the UI string table followed by the remaining
			/// time as formatted by FENNODEXUtil.
			/// </summary>
			private void SeasonTimerAction(TimeSpan timeSpan)
			{
				_seasonTimeLabel.text = QUADABEX.TableUIString.GetUIString(284) + FENNODEXUtil.GetDisplayTimeString(timeSpan);
			}
			/// <summary>
			/// Timer end callback; the season label shows "-" until the next SetData.
			/// </summary>
			private void SeasonTimeEndAction()
			{
				_seasonTimeLabel.text = "-";
			}
			/// <summary>
			/// Same pair of callbacks as for the season, writing to the round label.
			/// </summary>
			private void RoundTimerAction(TimeSpan timeSpan)
			{
				_roundTimeLabel.text = QUADABEX.TableUIString.GetUIString(284) + FENNODEXUtil.GetDisplayTimeString(timeSpan);
			}
			private void RoundTImeEndAction()
			{
				_roundTimeLabel.text = "-";
			}
			public void SetButtonAction(System.Action action)
			{
                _buttonAction = action;
			}
			/// <summary>
			/// Click handler for the change button; it does nothing when no action has been set.
			/// </summary>
			private void ButtonClick()
			{
                if(_buttonAction != null )
                {
                    _buttonAction();
                }
			}
		}

		/// <summary>
		/// Shows the player's own kingdom with the same item type as the top-rank entries.
		/// </summary>
		private KingdomTopRankKingdomInfoItem _myKingdomRankingInfoItem;
		private UILabel _searchTypeLabel;
		private UIInput _searchInput;
		private ChoiceList _kingdomRankingLocationTypeChoiceList;
		private ChoiceList _kingdomRankingSortTypeChoiceList;
		
        /// <summary>
        /// Filter table rows for search type, location and sort. Each matching Value field is
        /// treated as a position within its row: it is checked against filterValueList.Count, used
        /// as a choice-list key or a string-list index, and sent unchanged in the requests.
        /// </summary>
        private QUADABEX.TableKingdomFilterData _kingdomSearchTypeFilterData;
        private int _kingdomSearchTypeValue;
        private QUADABEX.TableKingdomFilterData _kingdomRankingLocationTypeFilterData;
        private int _kingdomRankingLocationTypeValue;
        private QUADABEX.TableKingdomFilterData _kingdomRankingSortTypeFilterData;
		private int _kingdomRankingSortTypeValue;
		/// <summary>
		/// Top-rank items in ascending order of their child keys; item i shows the i-th top-rank
		/// ranking entry.
		/// </summary>
		private List<KingdomTopRankKingdomInfoItem> _kingdomTopRankKingdomInfoItemList = new List<KingdomTopRankKingdomInfoItem>();
		/// <summary>
		/// Choice-list contents keyed by position 0..n-1 in the filter row. Each label is the
		/// string at the same position, or an empty string when the label list is shorter.
		/// </summary>
		private Dictionary<int , string > _kingdomRankingLocationTypeChoiceListValueDictionary = new Dictionary<int , string >();
		private Dictionary<int , string > _kingdomRankingSortTypeChoiceListValueDictionary = new Dictionary<int , string>();

		/// <summary>
		/// Current-season cache, overwritten by each RequestKingdomRanking response.
		/// </summary>
		private SeasonInfo _currentKingdomRankingSeasonInfo;
		private List<KingdomScheduleData> _currentKingdomRankingScheduleDataList;
        private List<KingdomRankingData> _currentKingdomRankingDataList;
        private List<KingdomRankingData> _currentTopRankKingdomRankingDataList;
		private KingdomRankingData _currentUserKingdomRankingData;
		
		/// <summary>
		/// Previous-season cache, overwritten by each RequestPrevKingdomRanking response; with two
		/// separate caches, a request for one season leaves the other's data in place.
		/// </summary>
		private SeasonInfo _prevKingdomRankingSeasonInfo;
		private List<KingdomScheduleData> _prevKingdomRankingScheduleDataList;
		private List<KingdomRankingData> _prevKingdomRankingDataList;
		private List<KingdomRankingData> _prevTopRankKingdomRankingDataList;
		private KingdomRankingData _prevUserKingdomRankingData;
		/// <summary>
		/// Total round count from the previous-ranking response, shown when that schedule has no
		/// Round entry.
		/// </summary>
		private int _prevKingdomRankingTotalRoundCount;

        /// <summary>
        /// Chooses which cache SetData and SetUI read and which request the controls send. Only
        /// ChangeKingdomRanking toggles it, and it is forced back to true when the view opens with
        /// data.
        /// </summary>
        private bool _isShowCurrentRanking = true;
		
		/// <summary>
		/// Name length limits used to check search input: kingdom names for search type 0,
		/// nicknames for search type 1.
		/// </summary>
		private QUADABEX.TableKingdomData _kingdomTableData;
		private int _userNickNameMinLength;
		private int _userNickNameMaxLength;

        public KingdomRankingInfoListView() : base() { }
		
		/// <summary>
		/// Runs once to resolve children, register click handlers and build the two choice-list
		/// dictionaries; it requests no data.
		/// </summary>
		protected override void OnInitialize()
        {
            base.OnInitialize();
			
			Dictionary<int, GameObject> _tableParts;
			GameObject tablePartsObj;
            UIButton uiButton;
			
			// //////////////////////////////////////////
			// 自分のランキングボタン
			// 
			uiButton = parts[(int)Parts.kPlayerRankingButton].GetComponent<UIButton>();
			EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(PlayerRankingButtonClick));
			
			// //////////////////////////////////////////
			// Top3 国ランキング
			// 表示順を考慮して、Sortedを利用
			// 
			_tableParts = TREE.GetChildList<GameObject>(parts[(int)Parts.kTopRankingKingdomInfoItemListParent]);
			// Enumeration follows ascending key order, so for example child keys 3, 1, 2 become
			// the items for keys 1, 2, 3 and show ranking entries 0, 1, 2.
			SortedDictionary<int, GameObject> topRankingKingdomInfoItemListSorted = new SortedDictionary<int, GameObject>(_tableParts);
			IDictionaryEnumerator iterator = topRankingKingdomInfoItemListSorted.GetEnumerator();

			KingdomTopRankKingdomInfoItem topRankKingdomInfo = null;
			while (iterator.MoveNext())
			{
				tablePartsObj = iterator.Value as GameObject;
				
				topRankKingdomInfo = tablePartsObj.GetComponent<KingdomTopRankKingdomInfoItem>();
				// The top-rank items and the player's own item all open kingdom details through
				// RequestKingdomInfo.
				topRankKingdomInfo.SetItemClickAction(RequestKingdomInfo);
				
				_kingdomTopRankKingdomInfoItemList.Add(topRankKingdomInfo);
			}
			
			
			// //////////////////////////////////////////
			// 自分の国ランキング
			// 
			_myKingdomRankingInfoItem = parts[(int)Parts.kMyKingdomRankingInfoItemParent].GetComponentInChildren<KingdomTopRankKingdomInfoItem>();
			_myKingdomRankingInfoItem.SetItemClickAction(RequestKingdomInfo);


			// //////////////////////////////////////////
			// Serch系
			// 
			tablePartsObj = parts[(int)Parts.kSearchType];
			_tableParts = TREE.GetChildList<GameObject>(tablePartsObj);
			uiButton = tablePartsObj.GetComponent<UIButton>();
			// The search-type control is a button that cycles through the types; its label child
			// shows the text for the current type.
			EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(SearchTypeButtonClick));
			_searchTypeLabel = _tableParts[(int)SearchTypeParts.kLabel].GetComponent<UILabel>();

			_searchInput = parts[(int)Parts.kSearchInput].GetComponent<UIInput>();

            uiButton = parts[(int)Parts.kSearchButton].GetComponent<UIButton>();
			EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(SearchButtonClick));

			
			// //////////////////////////////////////////
			// ランキング絞り込み系
			// 
			_kingdomRankingLocationTypeChoiceList = parts[(int)Parts.kKingdomRankingLocationChoiceListParent].GetComponentInChildren<ChoiceList>();
			_kingdomRankingLocationTypeChoiceList.Initialize();
			_kingdomRankingLocationTypeChoiceList.SetItemSelectAction(RankingLocationTypeChoiceItemClick);
			
			_kingdomRankingSortTypeChoiceList = parts[(int)Parts.kKingdomRankingSortChoiceListParent].GetComponentInChildren<ChoiceList>();
			_kingdomRankingSortTypeChoiceList.Initialize();
			_kingdomRankingSortTypeChoiceList.SetItemSelectAction(RankingKingdomSortTypeChoiceItemClick);


			// //////////////////////////////////////////
			// シーズン情報系
			// 
			_currentKingdomRankingSeasonInfo = new SeasonInfo();
			_currentKingdomRankingSeasonInfo.Initialize( parts[(int)Parts.kCurrentSeasonInfo] );
			// Both season panels share ChangeKingdomRanking, so either change button toggles
			// between the current and previous rankings.
			_currentKingdomRankingSeasonInfo.SetButtonAction(ChangeKingdomRanking);

			_prevKingdomRankingSeasonInfo = new SeasonInfo();
			_prevKingdomRankingSeasonInfo.Initialize( parts[(int)Parts.kPreviousSeasonInfo]); 
			_prevKingdomRankingSeasonInfo.SetButtonAction(ChangeKingdomRanking);

			
			// //////////////////////////////////////////
			// ランキングリスト系
			// 
			SetSimpleInfoFunc( KingdomRankingSimpleInfoItemClick );
			SetSimpleInfoGap(85, ListViewerBase.LineUpType.Vertical, 1);
			
			
			// //////////////////////////////////////////
			// 戻るボタン系
			// 
			uiButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(BackButtonClick));

			// The location and sort filter rows are fetched here so their dictionaries can be
			// built; the search-type row is fetched only in SetRankingOptionToDefault.
			_kingdomRankingLocationTypeFilterData = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.LocationType);
			_kingdomRankingSortTypeFilterData = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.KingdomSortType);

			// A missing filter row leaves its dictionary empty. With three filter values and two
			// labels, the dictionary becomes {0: first label, 1: second label, 2: empty string}.
			if( _kingdomRankingLocationTypeFilterData != null )
			{
				string labelStr = string.Empty;
				for (int i = 0; i < _kingdomRankingLocationTypeFilterData.filterValueList.Count; i++)
				{
					if (i < _kingdomRankingLocationTypeFilterData.kingdomFilterStringList.Count)
					{
						labelStr = _kingdomRankingLocationTypeFilterData.kingdomFilterStringList[i];
					}
					else
					{
						labelStr = string.Empty;
					}
					
					_kingdomRankingLocationTypeChoiceListValueDictionary.Add(i, labelStr);
				}
			}

			if( _kingdomRankingSortTypeFilterData != null )
			{
				string labelStr = string.Empty;
				for (int i = 0; i < _kingdomRankingSortTypeFilterData.filterValueList.Count; i++)
				{
					if (i < _kingdomRankingSortTypeFilterData.kingdomFilterStringList.Count)
					{
						labelStr = _kingdomRankingSortTypeFilterData.kingdomFilterStringList[i];
					}
					else
					{
						labelStr = string.Empty;
					}
					
					_kingdomRankingSortTypeChoiceListValueDictionary.Add(i, labelStr);
				}
			}
			// Row 1 of each table supplies the name length limits that SearchButtonClick checks.
			_kingdomTableData = QUADABEX.TableKingdom.GetData(1);

			QUADABEX.TableInitTableData initTableData = QUADABEX.TableInitTable.GetData(1);
			_userNickNameMinLength = initTableData.nickNameLimitMin;
			_userNickNameMaxLength = initTableData.nickNameLimitMax;
		}
		
		/// <summary>
		/// Plain open that rebuilds the fixed UI from whatever is cached; it sends no request and
		/// does not refill the full ranking list.
		/// </summary>
		public override void OpenView()
		{
			base.OpenView();
			
            SetUI();
		}
		
		public override void CloseView()
        {
            base.CloseView();
		}

        /// <summary>
        /// ViewにsetDataしてから、OpenViewを行うViewです。
        /// OpenView時にRequestを飛ばします。
        /// </summary>
        public void OpenViewWithSetData( System.Action openEndAction = null )
        {
			// Resets the filters to their defaults and requests the current ranking with no search
			// text; the view opens only inside the response callback.
			SetRankingOptionToDefault();
			
			RequestKingdomRanking(string.Empty, _kingdomSearchTypeValue, _kingdomRankingSortTypeValue, _kingdomRankingLocationTypeValue, () =>
			{
				// base.OpenView is called instead of this class's OpenView so that SetUI runs
				// once, after SetData has loaded the new list.
				base.OpenView();

				// Forced back to current mode because the request above fetched only
				// current-season data.
				_isShowCurrentRanking = true;
				SetData();

	            SetUI();

				if(openEndAction != null )
				{
					openEndAction();
				}
			});
		}
		
		/// <summary>
		/// Response action for every filter, search and toggle request: reloads the full list, then
		/// the fixed UI, from the cache for the active mode.
		/// </summary>
		private void RefreshView()
		{
			SetData();
			SetUI();
		}

		private void SetData()
		{
			List<KingdomRankingData> kingdomRankingDataList = _isShowCurrentRanking ? _currentKingdomRankingDataList : _prevKingdomRankingDataList;
			SetSimpleInfoList( kingdomRankingDataList );
		}
		
		/// <summary>
		/// Loads any missing filter row and sets all three selections to each row's
		/// filterBaseValue; the text in the search input is left as it is.
		/// </summary>
		private void SetRankingOptionToDefault()
		{
			if( _kingdomSearchTypeFilterData == null )
			{
				_kingdomSearchTypeFilterData = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.SearchType);
			}
			
			if( _kingdomRankingLocationTypeFilterData == null )
			{
				_kingdomRankingLocationTypeFilterData = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.LocationType);
			}
			
			if( _kingdomRankingSortTypeFilterData == null )
			{
				_kingdomRankingSortTypeFilterData = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.KingdomSortType);
			}

			_kingdomSearchTypeValue = _kingdomSearchTypeFilterData.filterBaseValue;
			_kingdomRankingLocationTypeValue = _kingdomRankingLocationTypeFilterData.filterBaseValue;
			_kingdomRankingSortTypeValue = _kingdomRankingSortTypeFilterData.filterBaseValue;
		}

		
		#region Set UI
		
		/// <summary>
		/// 下側のリストのデータを取得して、表示を作成する
		/// </summary>
		private void SetSimpleInfoList(List<KingdomRankingData> kingdomRankingDataList_)
        {
            // A null list, as when the active mode has had no response yet, is logged and the
            // method returns without calling SetDataListWithRefresh.
            if (kingdomRankingDataList_ == null)
            {
                QUADABEX.Debug.LogWarning("[KingdomRankingInfoListView] SetSimpleInfoList, kingdomRankingDataList is null. _isShowCurrentRanking= " + _isShowCurrentRanking);
                return;
            }
            List<KingdomRankingSimpleInfoData> kingdomRankingSimpleInfoDataList = new List<KingdomRankingSimpleInfoData>();
            IEnumerator iterator = kingdomRankingDataList_.GetEnumerator();
			KingdomRankingData kingdomRankingData = null;
			while (iterator.MoveNext())
			{
				kingdomRankingData = iterator.Current as KingdomRankingData;
				kingdomRankingSimpleInfoDataList.Add( new KingdomRankingSimpleInfoData(kingdomRankingData) );
			}
			SetDataListWithRefresh(ResponsePacketType.KingdomRankingSimpleInfo, kingdomRankingSimpleInfoDataList, true);
		}
		
		/// <summary>
		/// Top-rank items with no matching entry receive null; for example three items and two
		/// entries give the third item SetData(null).
		/// </summary>
		private void SetUI()
        {
            List<KingdomRankingData> currentKingdomRankingDataList = _isShowCurrentRanking ? _currentTopRankKingdomRankingDataList : _prevTopRankKingdomRankingDataList;
			//Top3国の表示を更新する
			KingdomTopRankKingdomInfoItem kingdomTopRankKingdomInfoItem;
			KingdomRankingData kingdomRankingData;
			for (int i = 0; i < _kingdomTopRankKingdomInfoItemList.Count; i++)
			{
				kingdomTopRankKingdomInfoItem = _kingdomTopRankKingdomInfoItemList[i];
                kingdomRankingData = null;
                if( i < currentKingdomRankingDataList.Count )
                {
                    kingdomRankingData = currentKingdomRankingDataList[i];
                }
				kingdomTopRankKingdomInfoItem.SetData(kingdomRankingData);
			}
			// 自国を更新する
            _myKingdomRankingInfoItem.SetData(_isShowCurrentRanking ? _currentUserKingdomRankingData : _prevUserKingdomRankingData);
			// 上側検索Type
			SetKingdomSearchTypeUI();
			// ランキング絞り込み
			_kingdomRankingLocationTypeChoiceList.SetData(_kingdomRankingLocationTypeChoiceListValueDictionary, _kingdomRankingLocationTypeValue);
			// The location filter is always enabled in previous mode, and in current mode only
			// while the current panel holds a Season entry.
			_kingdomRankingLocationTypeChoiceList.SetEnable(_isShowCurrentRanking ? _currentKingdomRankingSeasonInfo.hasKingdomScheduleData : true);
			// ランキングソート方法
			_kingdomRankingSortTypeChoiceList.SetData(_kingdomRankingSortTypeChoiceListValueDictionary, _kingdomRankingSortTypeValue);
			// The sort filter is disabled in previous mode, since RequestPrevKingdomRanking takes
			// no sort type.
			_kingdomRankingSortTypeChoiceList.SetEnable(_isShowCurrentRanking ? _currentKingdomRankingSeasonInfo.hasKingdomScheduleData : false );
			
			SetKingdomRankingSeasonInfo();
		}
		
		private void SetKingdomSearchTypeUI()
		{
            // _kingdomSearchTypeValue is used directly as an index into the label list, so it must
            // stay below that list's count.
            string typeString = _kingdomSearchTypeFilterData.kingdomFilterStringList[_kingdomSearchTypeValue];
			_searchTypeLabel.text = typeString;
		}
		
		private void SetKingdomRankingSeasonInfo()
        {
			// Only the panel for the active mode is shown, and only that panel is refilled from
			// its cached schedule list.
			_currentKingdomRankingSeasonInfo.SetActive(_isShowCurrentRanking );
			_prevKingdomRankingSeasonInfo.SetActive(!_isShowCurrentRanking );

            if(_isShowCurrentRanking )
            {
				_currentKingdomRankingSeasonInfo.SetData( _currentKingdomRankingScheduleDataList );
            }
            else
            {
				_prevKingdomRankingSeasonInfo.SetData( _prevKingdomRankingScheduleDataList , _prevKingdomRankingTotalRoundCount );
            }
		}
		
		#endregion
		
		
		#region ClickAction
		/// <summary>
		/// 自分のランキングボタンが押された
		/// </summary>
		private void PlayerRankingButtonClick()
		{
			// Passes RemoveView as the action the player view runs when it finishes opening, so
			// this view's entry is then removed from BackButton.
			PlayerRankingInfoListView playerRankingInfoListView = QUADABEX.ContentsUIBase.GetView<PlayerRankingInfoListView>(QUADABEX.UIViewNo.kPlayerRankingInfoListView);
			playerRankingInfoListView.OpenViewWithSetData( RemoveView );
		}
		
		private void RemoveView()
		{
			QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.RemoveView( QUADABEX.UIViewNo.kKingdomRankingInfoListView );
		}
		
		/// <summary>
		/// 国検索タイプが押された
		/// </summary>
		private void SearchTypeButtonClick()
        {
            // Cycles to the next search type and wraps to 0 at the end: with two types, 1 becomes
            // 2, which is not below 2, so it becomes 0. Only the label changes; nothing is sent
            // until the search button is pressed.
            int searchTypeCount = _kingdomSearchTypeFilterData.filterValueList.Count;
            int searchTypeValue = _kingdomSearchTypeValue + 1;
            if (searchTypeValue >= searchTypeCount )
            {
                searchTypeValue = 0;
            }
			_kingdomSearchTypeValue = searchTypeValue;
            SetKingdomSearchTypeUI();
		}
		
		/// <summary>
		/// 国検索ボタンが押された
		/// </summary>
		private void SearchButtonClick()
        {
			// //////////////////////////////////////////
			// チェック
			// 
            string searchInputWord = _searchInput.value;
            if( string.IsNullOrEmpty(searchInputWord) )
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(446), "Sound/Se/", "failure_sound");
                return;
            }
            
            // Type 0 checks the kingdom-name limits and type 1 the nickname limits; any other type
            // skips the length checks.
            if( _kingdomSearchTypeValue == 0 )
            {
                if( searchInputWord.Length < _kingdomTableData.kingdomNameLimitMin || searchInputWord.Length > _kingdomTableData.kingdomNameLimitMax )
                {
                    string limitText = string.Format(QUADABEX.TableUIString.GetUIString(429), _kingdomTableData.kingdomNameLimitMin, _kingdomTableData.kingdomNameLimitMax);
                    FENNODEXUtil.OnToastMessageAndEffectSound(limitText, "Sound/Se/", "failure_sound");
                    return;
                }
            }
            
            if( _kingdomSearchTypeValue == 1 )
            {
                if( searchInputWord.Length < _userNickNameMinLength || searchInputWord.Length > _userNickNameMaxLength )
                {
                    FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(QUADABEX.TableUIString.GetUIString(468), _userNickNameMinLength, _userNickNameMaxLength), "Sound/Se/", "failure_sound");
                    return;
                }
            }

            // //////////////////////////////////////////
            // 通信
            //
            if (_isShowCurrentRanking)
            {
                RequestKingdomRanking(searchInputWord, _kingdomSearchTypeValue, _kingdomRankingSortTypeValue, _kingdomRankingLocationTypeValue, RefreshView);
            }
            else
            {
                RequestPrevKingdomRanking( searchInputWord, _kingdomSearchTypeValue, _kingdomRankingLocationTypeValue, RefreshView);
            }
		}
		
		/// <summary>
		/// 現在表示上のランキング場所を変更した
		/// </summary>
		private void RankingLocationTypeChoiceItemClick(int selectedValue_)
        {
            // selectedValue_ is the choice-list key, which is the position in the filter row, so
            // values at or past filterValueList.Count are logged and ignored.
            if( _kingdomRankingLocationTypeFilterData.filterValueList.Count <= selectedValue_ )
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomRankingInfoListView] RankingLocationTypeChoiceItemClick, _kingdomRankingLocationTypeFilterData.filterValueList index over. selectedValue= ", selectedValue_);
                return;
            }

			_kingdomRankingLocationTypeValue = selectedValue_;

			if(_isShowCurrentRanking )
            {
				// Empty search text is sent, so a word typed in the search input is not applied to
				// the filtered result.
				RequestKingdomRanking( string.Empty, _kingdomSearchTypeValue, _kingdomRankingSortTypeValue, _kingdomRankingLocationTypeValue, RefreshView );
            }
            else
            {
                RequestPrevKingdomRanking( string.Empty, _kingdomSearchTypeValue, _kingdomRankingLocationTypeValue , RefreshView );
            }
		}
		
		/// <summary>
		/// 現在表示上のランキングのソート方法を変更した。
		/// </summary>
		private void RankingKingdomSortTypeChoiceItemClick(int selectedValue_)
        {
			// Same flow as the location change; the chosen sort position affects only current-mode
			// requests, since the previous-ranking request takes no sort type.
			if( _kingdomRankingSortTypeFilterData.filterValueList.Count <= selectedValue_ )
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomRankingInfoListView] RankingKingdomSortTypeChoiceItemClick, _kingdomRankingSortTypeFilterData.filterValueList index over. selectedValue= ", selectedValue_);
                return;
            }

			_kingdomRankingSortTypeValue = selectedValue_;

			if(_isShowCurrentRanking )
            {
				RequestKingdomRanking( string.Empty, _kingdomSearchTypeValue, _kingdomRankingSortTypeValue, _kingdomRankingLocationTypeValue, RefreshView );
            }
            else
            {
                RequestPrevKingdomRanking( string.Empty, _kingdomSearchTypeValue, _kingdomRankingLocationTypeValue , RefreshView );
            }
        }
        
        private void ChangeKingdomRanking()
		{
			// The mode flips first, so RefreshView in the response reads the newly chosen cache;
			// every filter is then reset to its default before that mode is requested.
			_isShowCurrentRanking = !_isShowCurrentRanking;

			SetRankingOptionToDefault();
			
			if(_isShowCurrentRanking )
			{
				RequestKingdomRanking( string.Empty, _kingdomSearchTypeValue, _kingdomRankingSortTypeValue, _kingdomRankingLocationTypeValue, RefreshView );
            }
            else
            {
                RequestPrevKingdomRanking( string.Empty, _kingdomSearchTypeValue, _kingdomRankingLocationTypeValue , RefreshView );
            }
		}
		
		private void BackButtonClick()
		{
            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.RunBackButton();
		}
		
		/// <summary>
		/// シンプルな情報がクリックされた
		/// </summary>
		private void KingdomRankingSimpleInfoItemClick()
        {
            KingdomRankingSimpleInfo kingdomRankingSimpleInfo = KingdomRankingSimpleInfo.current;
			// No current row, or a row with kingdom number 0, is ignored.
			if( kingdomRankingSimpleInfo == null )
            {
                return;
            }
			ulong kingdomNo = kingdomRankingSimpleInfo.kingdomNo;
			if( kingdomNo == 0 )
            {
                return;
            }
			RequestKingdomInfo(kingdomNo);
		}
		
		#endregion
		
		#region Request
		
		/// <summary>
		/// ランキング情報をリクエスト
		/// </summary>
		private void RequestKingdomRanking(string searchText_, int searchType_, int sortType_, int locationType_, System.Action responseAction )
        {
			// The response fields are stored before responseAction runs, so RefreshView sees the
			// new data; a search result replaces the whole current-season cache as well.
			GSingleton<GameInfoNetManager>.instance.RequestKingdomRanking(searchText_, searchType_, sortType_, locationType_,
			(List<KingdomScheduleData> kingdomScheduleDataList, List<KingdomRankingData> topRankKingdomRankingDataList, List<KingdomRankingData> kingdomRankingDataList, KingdomRankingData playerKingdomRankingData) =>
			{
				_currentKingdomRankingScheduleDataList = kingdomScheduleDataList;
				_currentTopRankKingdomRankingDataList = topRankKingdomRankingDataList;
				_currentKingdomRankingDataList = kingdomRankingDataList;
				_currentUserKingdomRankingData = playerKingdomRankingData;
				
				if( responseAction != null )
				{
					responseAction();
				}
			});
		}

		private void RequestPrevKingdomRanking(string searchText_, int searchType_, int locationType_, System.Action responseAction )
        {
			// Same as RequestKingdomRanking but for the previous season, also storing the total
			// round count that the previous SeasonInfo panel shows.
			GSingleton<GameInfoNetManager>.instance.RequestPrevKingdomRanking(searchText_, searchType_, locationType_,
			(List<KingdomScheduleData> kingdomScheduleDataList, List<KingdomRankingData> topRankKingdomRankingDataList, List<KingdomRankingData> kingdomRankingDataList, KingdomRankingData playerKingdomRankingData, int totalRoundCount) =>
			{
				_prevKingdomRankingScheduleDataList = kingdomScheduleDataList;
				_prevTopRankKingdomRankingDataList = topRankKingdomRankingDataList;
				_prevKingdomRankingDataList = kingdomRankingDataList;
				_prevUserKingdomRankingData = playerKingdomRankingData;
				_prevKingdomRankingTotalRoundCount = totalRoundCount;
				
				if( responseAction != null )
				{
					responseAction();
				}
			});

		}
		
		private void RequestKingdomInfo(ulong kingdomNo)
        {
            // Kingdom number 0 is ignored; any other number opens the kingdom info view for that
            // kingdom.
            if (kingdomNo == 0 )
            {
                return;
            }
            KingdomInfoListView kingdomInfolistView = QUADABEX.ContentsUIBase.GetView<KingdomInfoListView>(QUADABEX.UIViewNo.kKingdomInfoView);
			kingdomInfolistView.OpenViewWithSetData(kingdomNo);

		}
		
		#endregion
	}
}
