/*
 * Builds and refreshes the kingdom main screen: the kingdom mark and name, the kingdom battle
 * season and round schedule, the daily battle reward button and the badge for members waiting for
 * approval. OnInitialize binds child objects by the enum keys below and sorts the daily reward
 * table once. OpenViewWithSetData loads kingdom data and the schedule from the server and then
 * calls OpenView, which checks the cached data, runs SetData and then either opens a pending
 * ranking reward view or runs SetUI. SetData must run before SetUI, because SetUI reads the
 * schedule, the season times and the reward index that SetData stores. A season timer updates the
 * countdown label and calls SetUI again when the season ends.
 */
namespace FENNODEX
{
    using System.Collections.Generic;
    using QUADABEX;
    using UnityEngine;
    using Debug = QUADABEX.Debug;

    public class KingdomMainView : QUADABEX.ContentsUIBase
    {
        /// <summary>
        /// Values are int keys into the dictionary that TREE.GetChildList returns for the schedule
        /// parent. The gaps (11, 22, 99) must match keys that exist there, or the dictionary
        /// indexer throws KeyNotFoundException.
        /// </summary>
        private enum KingdomBattleScheduleParts
        {
            kSeasonTitle = 1,
            kSeasonEndDate,
            kRoundTitle,
            kSeasonRankLabel,
            kSeasonScoreLabel,
            kRoundListParent = 11,
            kRewardInfoButton = 22,
			kNoSeasonObject = 99,
        }
		/// <summary>
		/// kMyKingdom is looked up in the my-kingdom button list, and the other five values in the
		/// center button list, so both lists must contain the keys used.
		/// </summary>
		private enum KingdomButtons
		{
			kMyKingdom = 1,
			kManagement,
			KSearch,
			kHallOfFame,
			kKingdomShop,
			kDonationView,
		}

		/// <summary>
		/// Indices into the inherited parts collection; each value must match the position of the
		/// part it names.
		/// </summary>
		private enum Parts
		{
			kKingdomBattleScheduleParent = 1,
			kKingdomFlagParent,
			kKingdomName,
			kMyKingdomButton = 10,
			kKingdomCenterButtons = 11,
			kKingdomBattle = 21,
            kKingdomDailyRewardButton,
            kWaitingApproveUser = 31,
            kBackButton = 99,
		}

		/// <summary>
		/// Key of the new-mark sprite among the UISprite children of the waiting-approval button.
		/// </summary>
		private enum WaitMemberParts
        {
            kNewMark = 1,
        }

        private enum RoundInfoScrollViewParts
        {
            kGrid = 1,
        }
        /// <summary>
        /// Prefab resource path loaded by CreateKingdomBattleRoundInfoListItem.
        /// </summary>
        private const string KINGDOM_BATTLE_ROUND_INFO_LIST_ITEM = "ListItem/KingdomBattleRoundInfoListItem";
        private ProductDirectingComponent _productDirectingComponent;
        private GameObject _kingdomBattleScheduleParent;
        private UILabel _seasonTitleLabel;
        private UILabel _seasonEndDateLabel;
        private UILabel _roundTitleLabel;
        private UILabel _seasonRankLabel;
        private UILabel _seasonScoreLabel;
        private GameObject _roundListParent;
        /// <summary>
        /// Items keyed by int. SetKingdomBattleRoundInfoListItems uses key 2 for the current or
        /// next round and key 1 for the previous round.
        /// </summary>
        private Dictionary<int, KingdomBattleRoundInfoListItem> _kingdomBattleRoundInfoListItems;
        private GameObject _noSeasonObject;
        private GameObject _kingdomBattleButtonParent;
        private GameObject _kingdomBattleDailyRewardButtonParent;
        private Transform _kingdomMarkParent;
        private KingdomMarkItem _kingdomMarkItem;
        private UILabel _kingdomName;
        /// <summary>
        /// Daily reward rows that have at least one point reward link, kept sorted by ascending
        /// kingdomTicketUseCount; filled once in OnInitialize.
        /// </summary>
        private List<TableKingdomDailyRewardData> _kingdomBattleDailyRewardTableDataList = new List<TableKingdomDailyRewardData>();
        /// <summary>
        /// -1 means no daily reward can be claimed now. Otherwise it is an index into
        /// _kingdomBattleDailyRewardTableDataList, and SetUI then shows the reward button instead
        /// of the battle button.
        /// </summary>
        private int _kingdomBattleDailyRewardIndex = -1;
        private TableKingdomData _kingdomTableData;
        private KingdomData _kingdomData;
        private KingdomScheduleData _kingdomBattleSeasonScheduleData;
        private List<KingdomScheduleData> _kingdomBattleRoundScheduleDataList;
        private System.DateTime _kingdomBattleSeasonStartTime;
        private System.DateTime _kingdomBattleSeasonEndTime;
        private System.DateTime _firstKingdomBattleLimitTime;
        /// <summary>
        /// Counts down to the season end time. Each tick goes to TimerAction, and reaching the end
        /// calls SetUI.
        /// </summary>
        private FENNODEXTimer _kingdomBattleSeasonTimer;

        private UIButton _waitingApproveUserButton;
        private UISprite _waitNewIcon;
        /// <summary>
        /// User numbers already merged into the stored waiting list, persisted under
        /// PJConst.KINGDOM_WAIT_MEMBER.
        /// </summary>
        private List<ulong> _waitUserList;

        public KingdomMainView() { }

        protected override void OnInitialize()
        {
            // Added here so that KingdomBattleDailyRewardOpenButtonClick can play the reward
            // directing on this object.
            _productDirectingComponent = gameObject.AddComponent<ProductDirectingComponent>();

            var result = new Dictionary<int, GameObject>();
            UIButton button = null;


			_kingdomBattleScheduleParent = parts[(int)Parts.kKingdomBattleScheduleParent];
				
			// result is reassigned for each child group, so each lookup must read the group it was
			// just filled from.
			result = TREE.GetChildList<GameObject>(_kingdomBattleScheduleParent);
			_seasonTitleLabel = result[(int)KingdomBattleScheduleParts.kSeasonTitle].GetComponent<UILabel>();
			_seasonEndDateLabel = result[(int)KingdomBattleScheduleParts.kSeasonEndDate].GetComponent<UILabel>();
			_roundTitleLabel = result[(int)KingdomBattleScheduleParts.kRoundTitle].GetComponent<UILabel>();
			_seasonRankLabel = result[(int)KingdomBattleScheduleParts.kSeasonRankLabel].GetComponent<UILabel>();
			_seasonScoreLabel = result[(int)KingdomBattleScheduleParts.kSeasonScoreLabel].GetComponent<UILabel>();

			_roundListParent = result[(int)KingdomBattleScheduleParts.kRoundListParent];

			// The same item objects are reused on every refresh;
			// SetKingdomBattleRoundInfoListItems only toggles and refills them.
			_kingdomBattleRoundInfoListItems = TREE.GetChildList<KingdomBattleRoundInfoListItem>(_roundListParent);

			button = result[(int)KingdomBattleScheduleParts.kRewardInfoButton].GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.RewardInfoButtonClick));

			_noSeasonObject = result[(int)KingdomBattleScheduleParts.kNoSeasonObject];

			result = TREE.GetChildList<GameObject>(parts[(int)Parts.kMyKingdomButton]);
			button = result[(int)KingdomButtons.kMyKingdom].GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.MemberButtonClick));

			result = TREE.GetChildList<GameObject>(parts[(int)Parts.kKingdomCenterButtons]);


			button = result[(int)KingdomButtons.KSearch].GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.SeachButtonClick));

			button = result[(int)KingdomButtons.kManagement].GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.SettingButtonClick));

			button = result[(int)KingdomButtons.kHallOfFame].GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.HallOfFameButtonClick));

			button = result[(int)KingdomButtons.kKingdomShop].GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.ShopButtonClick));

			button = result[(int)KingdomButtons.kDonationView].GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.OpenDonationView));

			_kingdomMarkParent = parts[(int)Parts.kKingdomFlagParent].transform;
			_kingdomMarkItem = _kingdomMarkParent.GetComponentInChildren<KingdomMarkItem>();

			_kingdomName = parts[(int)Parts.kKingdomName].GetComponentInChildren<UILabel>();

			_kingdomBattleButtonParent = parts[(int)Parts.kKingdomBattle];
			button = _kingdomBattleButtonParent.GetComponentInChildren<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(KingdomBattleButtonClick));

			_kingdomBattleDailyRewardButtonParent = parts[(int)Parts.kKingdomDailyRewardButton];
			button = _kingdomBattleDailyRewardButtonParent.GetComponentInChildren<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(KingdomDailyRewardButtonClick));
            
			_waitingApproveUserButton = parts[(int)Parts.kWaitingApproveUser].GetComponent<UIButton>();
			// The button stays hidden until UpdateWaitMemberState finds pending applicants.
			EventDelegate.Add(_waitingApproveUserButton.onClick, OpenApproveUserPopup);
            _waitingApproveUserButton.gameObject.SetActive(false);
			_waitNewIcon = TREE.GetChildList<UISprite>(_waitingApproveUserButton.gameObject)[(int)WaitMemberParts.kNewMark];



			button = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(BackButtonClick));
			// The device back action uses the same handler as the on-screen back button.
			SetBackButtonCloseViewAction(BackButtonClick);

			// Insertion sort: each qualifying row goes before the first stored row with a strictly
			// larger kingdomTicketUseCount, or at the end. Rows with equal counts keep their
			// enumeration order. Example: counts enumerated as 5, 1, 3 give [5], then [1, 5], then
			// [1, 3, 5].
			var enumerator = (System.Collections.IDictionaryEnumerator)QUADABEX.TableKingdomDailyReward.GetSheet().GetEnumerator();
            TableKingdomDailyRewardData kingdomDailyRewardTableData = null;

            while (enumerator.MoveNext() == true)
            {
                kingdomDailyRewardTableData = enumerator.Value as TableKingdomDailyRewardData;

                // Rows without point reward links are never listed, so they can never be offered
                // as a daily reward.
                if (kingdomDailyRewardTableData.kingdomPointRewardLinkList.Count > 0)
                {
                    var isAdded = false;

                    for (var i = 0; i < _kingdomBattleDailyRewardTableDataList.Count; i++)
                    {
                        if (kingdomDailyRewardTableData.kingdomTicketUseCount < _kingdomBattleDailyRewardTableDataList[i].kingdomTicketUseCount)
                        {
                            _kingdomBattleDailyRewardTableDataList.Insert(i, kingdomDailyRewardTableData);
                            isAdded = true;
                            break;
                        }
                    }

                    if (isAdded == false)
                    {
                        _kingdomBattleDailyRewardTableDataList.Add(kingdomDailyRewardTableData);
                    }
                }
            }

            // The timer lives on this GameObject. Its end action is SetUI, which re-checks the
            // season window and hides the season data once the end time has passed.
            _kingdomBattleSeasonTimer = gameObject.AddComponent<FENNODEXTimer>();
            _kingdomBattleSeasonTimer.SetTimerAction(TimerAction);
            _kingdomBattleSeasonTimer.SetTimeEndAction(SetUI);
            // Row 1 of TableKingdom supplies newMemberKingdomBattleLimitTime, which SetData reads.
            _kingdomTableData = TableKingdom.GetData(1);
        }

        /// <summary>
        /// Uses caller-supplied kingdom data and only fetches the schedule. OpenView runs in the
        /// response callback, after the schedule has reached the data pool that SetData reads.
        /// </summary>
        public void OpenViewWithSetData(KingdomData kingdomData)
        {
            _kingdomData = kingdomData;
            GSingleton<GameInfoNetManager>.instance.RequestKingdomSchedule((() =>
            {
                OpenView();
            }));
        }

        /// <summary>
        /// Fetches the user's own kingdom by its stored number. A banished user is sent back to the
        /// kingdom view with a toast; otherwise the data is stored, the schedule is fetched and the
        /// view opens.
        /// </summary>
        public void OpenViewWithSetData()
        {
            var userKingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
            GSingleton<GameInfoNetManager>.instance.RequestKingdomInfo(userKingdomNo, delegate(KingdomData kingdomData, bool isBanishedUser)
            {
                if(isBanishedUser == true)
                {
                    // Closes every open view and registers the contents main view with BackButton
                    // before opening the kingdom view.
                    MonoSingleton<BackButton>.instance.CloseAllOpenView();
                    MonoSingleton<BackButton>.instance.AddView(UIViewNo.kContentsMainView);
                    GetView(UIViewNo.kKingdomView).OpenView();
                    MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(413), 0.75f, 0);
                    //추방당한 유저입니다.
                }
                else {

                    _kingdomData = kingdomData;
                    GSingleton<GameInfoNetManager>.instance.RequestKingdomSchedule((() =>
                    {
                        OpenView();
                    }));
                }
            }, false);
        }

        public override void OpenView()
        {
            // Without kingdom data but with a non-zero kingdom number, the call goes through
            // OpenViewWithSetData, whose callback calls OpenView again with _kingdomData set.
            // Example: first call, data null, kingdom number 7, so a request is sent; the callback
            // stores the data and OpenView passes this check. A kingdom number of 0 logs an error
            // and shows toast 442.
            if (_kingdomData == null)
            {
                var userKingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
                if (userKingdomNo != 0)
                {
                    OpenViewWithSetData();
                    return;
                }

                Debug.LogError("[KingdomMainView] OpenView, _kingdomData is null.");
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(442), 0.75f, 0);
                return;
            }
            // SetData and the reward check read kingdomUserData, so the view must not open without
            // it.
            if (GSingleton<StorageUser>.instance.userData.kingdomUserData == null)
            {
                Debug.LogErrorWithAdditionalData("[KingdomMainView] OpenView, _kingdomUserData is null. userNo= " + GSingleton<StorageUser>.instance.userNo + ", kingdomNo= ", _kingdomData.kingdomNo);
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(443), 0.75f, 0);
                return;
            }
            // base.OpenView runs only after both checks pass, so a failed check leaves the view
            // closed.
            base.OpenView();

            MonoSingleton<FixedUI>.instance.SetDisplayMode(FixedUI.FixedUIDisplayMode.kKingdom);
            MonoSingleton<FixedUI>.instance.UpdateUIData(FixedUI.InfoType.kKingdomPoint, FixedUI.InfoType.kKingdomBattleTicket);

            MonoSingleton<BGMController>.instance.SetBGM(MonoSingleton<BGMController>.instance.KINGDOM, true, 1.0f);

            // Runs before the ranking reward check and SetUI, so both of them see the fresh
            // schedule and reward index.
            SetData();

            // When a ranking reward is pending, the king gets the kingdom reward view and any
            // other member gets the personal reward view. SetUI and the tutorial are then skipped
            // for this opening.
            KingdomRankingInfoData kingdomRankingInfoData = GSingleton<KingdomDataPoolManager>.instance.GetReceivAbleKingdomRankingInfoData(_kingdomData.kingdomNo, GSingleton<StorageUser>.instance.userNo, _kingdomData.kingdomCreatedTime);
            if (kingdomRankingInfoData != null)
            {
                if (GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType == KingdomMemberType.King)
                {
                    var view = GetView<KingdomBattleKingdomRewardView>(UIViewNo.kKingdomBattleKingdomRewardView);
                    view.OpenView();
                    view.SetData(kingdomRankingInfoData);
                }
                else
                {
                    var view = GetView<KingdomBattlePersonalRewardView>(UIViewNo.kKingdomBattlePersonalRewardView);
                    view.OpenView();
                    view.SetData(kingdomRankingInfoData, true);
                }
            }
            else {                
                SetUI();
				// The section 26 start number and the end-point number are read from the tutorial
				// table. ShowTutorial runs only when TutorialProcessInfo.IsInclusiveValue accepts
				// that pair.
				var kingdomMainTutorialTableNo = TableCustomDataManager.GetTableCustomData <TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section26);
				var tutorialEndTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.EndPoint);
				if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(tutorialEndTableNo, kingdomMainTutorialTableNo))
					ShowTutorial();
			}
        }

		/// <summary>
		/// Extra step that StartTutorial calls for each tutorial row. Row 2850 opens the kingdom
		/// chat, and processFinishAction always receives true.
		/// </summary>
		private void ProcessTutorialAddtionalAction(int tableNo, System.Action<bool> blockerSettingAction, System.Action<bool> processFinishAction)
		{
			var result = true;
			switch (tableNo)
			{
				case 2850:
					
					MonoSingleton<ChattingView>.instance.OpenChattingView(MessageProtocol.Target.KINGDOM);
					break;

			}
			
			processFinishAction(result);
		}

		/// <summary>
		/// Does nothing while a tutorial is playing. Zero means "use the current tutorial row".
		/// ShowTutorial passes itself to StartTutorial as the continuation, so a later call can
		/// arrive with the next section's row number.
		/// </summary>
		private void ShowTutorial(int nextSectionTutorialTableNo = 0)
        {
            if (MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial == true)
                return;
            var tutorialTableNo = nextSectionTutorialTableNo;
            if (tutorialTableNo == 0)
                tutorialTableNo = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;
            MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(tutorialTableNo, ProcessTutorialAddtionalAction, ShowTutorial);
        }

        public override void CloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Reads only cached user data and the data pool; it makes no network request.
        /// </summary>
        private void SetData()
        {
            KingdomBaseData kingdomBaseData = GSingleton<StorageUser>.instance.userData.kingdomBaseData;
            _kingdomMarkItem.SetData(kingdomBaseData.kingdomMarkTableNoDictionary);
            _kingdomName.text = kingdomBaseData.kingdomName;

            var kingdomDataPoolManager = GSingleton<KingdomDataPoolManager>.instance;
            _kingdomBattleSeasonScheduleData = kingdomDataPoolManager.GetKingdomScheduleData(KingdomBattleScheduleType.Season);
            _kingdomBattleRoundScheduleDataList = kingdomDataPoolManager.GetKingdomScheduleDataList(KingdomBattleScheduleType.Round);

            if (_kingdomBattleSeasonScheduleData != null)
            {
                _kingdomBattleSeasonStartTime = _kingdomBattleSeasonScheduleData.startTime.ConvertUnixTimeToDateTime();
                _kingdomBattleSeasonEndTime = _kingdomBattleSeasonScheduleData.endTime.ConvertUnixTimeToDateTime();
                
                // Stores the season number under a key made of KINGDOM_SEASON followed by the user
                // number, so each user on the device has a separate entry.
                PJPlayerPrefs.SetString(PJConst.KINGDOM_SEASON+GSingleton<StorageUser>.instance.userNo, _kingdomBattleSeasonScheduleData.no.ToString());
            }

            var firstJoinKingdomDateTime = GSingleton<StorageUser>.instance.userData.kingdomUserData.kingdomJoinTime.ConvertUnixTimeToDateTime();
            // newMemberKingdomBattleLimitTime is added as seconds to the join time.
            _firstKingdomBattleLimitTime = firstJoinKingdomDateTime.AddSeconds(_kingdomTableData.newMemberKingdomBattleLimitTime);

            // Reset on every call, so a reward that is no longer claimable does not stay selected.
            // A row matches when today's battle count equals its ticket use count and it is not
            // the last claimed row. Example: counts [1, 3, 5] and battle count 3 give index 1,
            // unless row 1 is the last claimed row, in which case the index stays -1.
            _kingdomBattleDailyRewardIndex = -1;
            var kingdomBattleCount = GSingleton<StorageUser>.instance.userData.kingdomUserData.dailyKingdomBattleCount;
            for (var i = 0; i < _kingdomBattleDailyRewardTableDataList.Count; i++)
            {
                if (kingdomBattleCount == _kingdomBattleDailyRewardTableDataList[i].kingdomTicketUseCount && GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData.kingdomLastDailyRewardTableNo != _kingdomBattleDailyRewardTableDataList[i].no)
                {
                    _kingdomBattleDailyRewardIndex = i;
                    break;
                }
            }

            // The waiting-member badge is refreshed every time the data is rebuilt.
            UpdateWaitMemberState();
            
        }
        /// <summary>
        /// Only the king sees the approval button state. userNo names a user to drop from the
        /// stored seen list; ApproveKingdomPopup calls back with it, and other callers pass the
        /// default 0. Pending applicants are merged into that list, and any new one shows the badge
        /// and clears the watched flag. Example: stored [10] and pending {10, 20}: 20 is added and
        /// the badge shows. The merged list is saved in OpenApproveUserPopup, not here.
        /// </summary>
        public void UpdateWaitMemberState(ulong userNo = 0)
        {
            if (GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
                return;
            _waitUserList = PJPlayerPrefs.GetListByUINT64(PJConst.KINGDOM_WAIT_MEMBER);
            if (_waitUserList.Contains(userNo))
                _waitUserList.Remove(userNo);

            if (_kingdomData.kingdomWaitApproveUserDictionary.Count > 0)
            {
                _waitingApproveUserButton.gameObject.SetActive(true);
                bool checkIsUpdate = false;
                var enumerator = (System.Collections.IDictionaryEnumerator)_kingdomData.kingdomWaitApproveUserDictionary.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    ulong key = (ulong)enumerator.Key;
                    if (!_waitUserList.Contains(key))
                    {
                        _waitUserList.Add(key);
                        checkIsUpdate = true;
                    }
                }

                if (checkIsUpdate)
                {
                    _waitNewIcon.gameObject.SetActive(true);
                    PJPlayerPrefs.SetBool(PJConst.KINGDOM_IS_WATCH_WAIT_MEMBER_BUTTON, false);
                } else
                {
                    // With no new applicants the badge is hidden only if the button was already
                    // viewed; otherwise its current state is kept.
                    bool check = PJPlayerPrefs.GetBool(PJConst.KINGDOM_IS_WATCH_WAIT_MEMBER_BUTTON, false);
                    if (check)
                        _waitNewIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                _waitingApproveUserButton.gameObject.SetActive(false);
                _waitNewIcon.gameObject.SetActive(false);
                // With no pending applicants the stored list is emptied, so applicants who appear
                // later count as new.
                _waitUserList.Clear();
                PJPlayerPrefs.SetList(PJConst.KINGDOM_WAIT_MEMBER, _waitUserList);
            }
        }


        private void SetUI()
        {
            // The season counts as valid only when a season schedule exists and the lobby server
            // time is past its start and not past its end.
            var kingdomBattleValid = _kingdomBattleSeasonScheduleData != null;

			if (kingdomBattleValid)
			{
				if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _kingdomBattleSeasonStartTime) == false)
				{
					Debug.LogError("[KingdomMainView] SetUI, _kingdomBattleSeasonStartTime is left.");
					kingdomBattleValid = false;
				}

				if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _kingdomBattleSeasonEndTime) == true)
				{
					Debug.LogError("[KingdomMainView] SetUI, _kingdomBattleSeasonEndTime is over.");
					kingdomBattleValid = false;
				}
			}

			if ( kingdomBattleValid == true )
			{
			    // Each time the season is valid, the countdown restarts from the season end time.
			    _kingdomBattleSeasonTimer.StartTimer(_kingdomBattleSeasonEndTime, 0);
			    _seasonEndDateLabel.gameObject.SetActive(true);

				_seasonTitleLabel.text = string.Format(TableUIString.GetUIString(387), _kingdomBattleSeasonScheduleData.no);

				// The round label shows the round index of the last entry in the list, in the
				// order the data pool returned it. An empty list shows " -".
				if (_kingdomBattleRoundScheduleDataList.Count > 0)
		        {
		            var kingdomBattleRoundScheduleData = _kingdomBattleRoundScheduleDataList[_kingdomBattleRoundScheduleDataList.Count-1];
		            _roundTitleLabel.text = "" + kingdomBattleRoundScheduleData.kingdomBattleRoundIndex;
		        }
		        else
		        {
		            _roundTitleLabel.text = " -";	
		        }
                
				// If no ranking data exists, the rank and score labels keep their previous text
				// and only an error is logged.
				var kingdomRankingInfoData = GSingleton<KingdomDataPoolManager>.instance.GetCurrentKingdomRankingInfoDataByBattleScheduleType(_kingdomData.kingdomNo, _kingdomBattleSeasonScheduleData.battleScheduleType, _kingdomBattleSeasonScheduleData.no);
				if (kingdomRankingInfoData != null)
				{
					_seasonRankLabel.text = "" + kingdomRankingInfoData.rank;
					_seasonScoreLabel.text = "" + kingdomRankingInfoData.score;
				}
				else {
					Debug.LogError("[KingdomMainView] SetUI, seasonRankingInfoData is null.");				
				}

				// Round items are refilled here as well. In the invalid branch below the round
				// list parent is hidden anyway.
				SetKingdomBattleRoundInfoListItems();
			}
            else
            {
                _seasonEndDateLabel.gameObject.SetActive(false);
				_seasonTitleLabel.text = string.Format(TableUIString.GetUIString(387), "-");
                _roundTitleLabel.text = "-";
                _seasonRankLabel.text = "-";
                _seasonScoreLabel.text = "-";

				SetKingdomBattleRoundInfoListItems();
            }

            // Exactly one of the no-season object and the round list is shown.
            _noSeasonObject.SetActive(kingdomBattleValid == false);
            _roundListParent.SetActive(kingdomBattleValid == true);

            // The daily reward button takes the battle button's place whenever SetData found a
            // claimable row.
            var isValid = _kingdomBattleDailyRewardIndex >= 0;
			_kingdomBattleButtonParent.SetActive(isValid == false);
			_kingdomBattleDailyRewardButtonParent.SetActive(isValid == true);
        }

        /// <summary>
        /// Called after a daily reward is claimed, so the data and the UI are rebuilt from the
        /// updated stored user data.
        /// </summary>
        private void RefreshView()
        {
            SetData();
            SetUI();
        }

        private void TimerAction(System.TimeSpan timeSpan)
        {
            _seasonEndDateLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
        }

        /// <summary>
        /// Instantiates the round item prefab under parent and initializes it before returning it.
        /// </summary>
        private KingdomBattleRoundInfoListItem CreateKingdomBattleRoundInfoListItem(Transform parent)
        {
            var gameObject = ResourceLoader.CreatePrefab(KINGDOM_BATTLE_ROUND_INFO_LIST_ITEM, parent, false);
            var kingdomBattleRoundInfoListItem = gameObject.GetComponent<KingdomBattleRoundInfoListItem>();
            kingdomBattleRoundInfoListItem.Initialize();
            return kingdomBattleRoundInfoListItem;
        }

        /// <summary>
        /// Every item is hidden first, so a null or empty round list leaves all of them hidden.
        /// Rounds are sorted into previous, current and next; a later entry of the same type
        /// overwrites an earlier one, and kNone rounds are ignored. Example: ended, ended, upcoming
        /// gives previous = the second entry and no current round, so the upcoming round fills slot
        /// 2.
        /// </summary>
        private void SetKingdomBattleRoundInfoListItems()
        {
			var enumerator = (System.Collections.IDictionaryEnumerator)_kingdomBattleRoundInfoListItems.GetEnumerator();
			KingdomBattleRoundInfoListItem item = null;

			while (enumerator.MoveNext() == true)
			{
				item = enumerator.Value as KingdomBattleRoundInfoListItem;
				item.gameObject.SetActive(false);
			}

			if (_kingdomBattleRoundScheduleDataList == null)
			return;

			if (_kingdomBattleRoundScheduleDataList.Count == 0)
				return;

			KingdomScheduleData prevKingdomBattleRoundScheduleData = null;
			KingdomScheduleData curKingdomBattleRoundScheduleData = null;
			KingdomScheduleData nextKingdomBattleRoundScheduleData = null;

			KingdomScheduleData roundScheduleData = null;

			for (int i = 0; i < _kingdomBattleRoundScheduleDataList.Count; ++i)
			{
				roundScheduleData = _kingdomBattleRoundScheduleDataList[i];

				switch (GetRoundType(roundScheduleData))
				{
					case RoundType.kPrevRound:
						prevKingdomBattleRoundScheduleData = roundScheduleData;
						break;

					case RoundType.kCurRound:
						curKingdomBattleRoundScheduleData = roundScheduleData;
						break;

					case RoundType.kNextRound:
						nextKingdomBattleRoundScheduleData = roundScheduleData;
						break;
				}
			}
			
            // When no round is running, the next round is shown in the current slot, still
            // labelled kCurRound.
            if (curKingdomBattleRoundScheduleData == null && nextKingdomBattleRoundScheduleData != null)
            {
                curKingdomBattleRoundScheduleData = nextKingdomBattleRoundScheduleData;
            }
            
            KingdomRankingInfoData kingdomRankingInfoData = null;

			if (curKingdomBattleRoundScheduleData != null)
			{
				kingdomRankingInfoData = GSingleton<KingdomDataPoolManager>.instance.GetCurrentKingdomRankingInfoDataByBattleScheduleType(_kingdomData.kingdomNo, curKingdomBattleRoundScheduleData.battleScheduleType, curKingdomBattleRoundScheduleData.no);
				
				_kingdomBattleRoundInfoListItems[2].gameObject.SetActive(true);
				_kingdomBattleRoundInfoListItems[2].SetData(curKingdomBattleRoundScheduleData, kingdomRankingInfoData, curKingdomBattleRoundScheduleData.kingdomBattleRoundIndex,RoundType.kCurRound);
			}

			if (prevKingdomBattleRoundScheduleData != null)
			{
				kingdomRankingInfoData = GSingleton<KingdomDataPoolManager>.instance.GetCurrentKingdomRankingInfoDataByBattleScheduleType(_kingdomData.kingdomNo, prevKingdomBattleRoundScheduleData.battleScheduleType, prevKingdomBattleRoundScheduleData.no);
				
				_kingdomBattleRoundInfoListItems[1].gameObject.SetActive(true);
				_kingdomBattleRoundInfoListItems[1].SetData(prevKingdomBattleRoundScheduleData, kingdomRankingInfoData, prevKingdomBattleRoundScheduleData.kingdomBattleRoundIndex,RoundType.kPrevRound);
			}
			else {
				_kingdomBattleRoundInfoListItems[1].gameObject.SetActive(true);
				_kingdomBattleRoundInfoListItems[1].SetData(null, null, 0,RoundType.kPrevRound);
			}
        }
        /// <summary>
        /// Compares the round's start and end with lobby server time. Not started gives kNextRound;
        /// started and not ended gives kCurRound; both passed gives kPrevRound. A round whose end
        /// has passed but whose start has not stays kNone.
        /// </summary>
        private RoundType GetRoundType(KingdomScheduleData kingdomScheduleData)
        {
            var roundType = RoundType.kNone;

            var startTime = kingdomScheduleData.startTime.ConvertUnixTimeToDateTime();
            var endTime = kingdomScheduleData.endTime.ConvertUnixTimeToDateTime();

            var startTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, startTime);
            var endTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, endTime);

            if (startTimeOver == false && endTimeOver == false)
            {
                roundType = RoundType.kNextRound;
            }
            else if (startTimeOver == true && endTimeOver == false)
            {
                roundType = RoundType.kCurRound;
            }
            else if (startTimeOver == true && endTimeOver == true)
            {
                roundType = RoundType.kPrevRound;
            }
            return roundType;
        }

        private void RewardInfoButtonClick()
        {
            var view = GetView(UIViewNo.kKingdomBattleRewardInfoView);
            view.OpenView();
        }

        private void SeachButtonClick()
        {
			var view = GetView(UIViewNo.kKingdomSearchView);
            view.OpenView();
        }

        private void MemberButtonClick()
        {
            // Opens the member list for the user's own kingdom number, not for _kingdomData.
            var userKingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
            var view = GetView<KingdomInfoListView>(UIViewNo.kKingdomInfoView);
            view.OpenViewWithSetData(userKingdomNo);
        }

        /// <summary>
        /// The management, hall of fame, shop, donation and battle buttons only show UI string 16
        /// and play the failure sound from Sound/Se/.
        /// </summary>
        private void SettingButtonClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }

        private void HallOfFameButtonClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }



        private void ShopButtonClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }
		private void OpenDonationView()
		{
			FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
		}


		private void KingdomBattleButtonClick()
        {
			
			FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");

        }

        private void KingdomDailyRewardButtonClick()
        {
            // A negative index means nothing is claimable, so the click is ignored. An index past
            // the end of the list shows toast 445 instead of a popup.
            if (_kingdomBattleDailyRewardIndex < 0)
                return;

            if (_kingdomBattleDailyRewardIndex >= _kingdomBattleDailyRewardTableDataList.Count)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(445), 0.75f, 0);
                return;
            }

            var kingdomBattleDailyRewardTableData = _kingdomBattleDailyRewardTableDataList[_kingdomBattleDailyRewardIndex];

            var popup = GetPopup<KingdomBattleDailyRewardPopup>(UIPopupNo.kKingdomBattleDailyRewardPopup);
            popup.OpenDefaultPopup();
            // The popup receives the row together with its position and the total count. Its open
            // button leads to KingdomBattleDailyRewardOpenButtonClick with a shop table number.
            popup.SetData(kingdomBattleDailyRewardTableData, _kingdomBattleDailyRewardIndex, _kingdomBattleDailyRewardTableDataList.Count);
            popup.SetOpenButtonClickAction(KingdomBattleDailyRewardOpenButtonClick);
        }

        private void KingdomBattleDailyRewardOpenButtonClick(int shopTableNo)
        {
            // A kingdom number of 0 is handled like the banished case in OpenViewWithSetData: the
            // user is returned to the kingdom view with toast 413.
            var kingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
            if (kingdomNo == 0)
            {
                MonoSingleton<BackButton>.instance.CloseAllOpenView();
                MonoSingleton<BackButton>.instance.AddView(UIViewNo.kContentsMainView);
                GetView(UIViewNo.kKingdomView).OpenView();
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(413), 0.75f, 0);
                //추방당한 유저입니다.
                return;//킹덤뷰로 이동
            }

            GSingleton<GameInfoNetManager>.instance.RequestKingdomBattleDailyReward(kingdomNo, (productDataList, productDataListFromPack) =>
            {
				// The view is refreshed before the shop row is checked, so the UI is updated even
				// when the directing is skipped below.
				RefreshView();

				MonoSingleton<FixedUI>.instance.UpdateUIData(FixedUI.InfoType.kGold, FixedUI.InfoType.kCandy);

                var shopItemTableData = TableShopItem.GetData(shopTableNo);
                // A missing shop row only logs an error; the reward has already been requested and
                // the view refreshed.
                if (shopItemTableData == null)
                {
                    Debug.LogErrorWithAdditionalData("[KingdomMainView] KingdomBattleDailyRewardOpenButtonClick, shopItemTableData is null. tableNo= ", shopTableNo);
                    return;
                }

                ProductDirectingComponent.PackDirectingAdditionalData packDirectingAdditionalData = null;

                // Pack items get additional directing data with their image, their sound and a
                // one-element table list; other items pass null.
                if (shopItemTableData.wealthType.IsPack() == true)
                {
                    var tableNoList = new List<int>();
                    tableNoList.Add(shopTableNo);
                    packDirectingAdditionalData = new ProductDirectingComponent.PackDirectingAdditionalData(shopItemTableData.imageName, shopItemTableData.soundName, false, true, tableNoList, null);
                }

                // The directing starts at Vector3.zero. When it completes, all FixedUI data is
                // refreshed, not just gold and candy.
                _productDirectingComponent.StartDirecting(0, productDataList, productDataListFromPack, Vector3.zero, delegate ()
                {
                    MonoSingleton<FixedUI>.instance.UpdateUIData();
                }, packDirectingAdditionalData);
            });
        }

        /// <summary>
        /// Closes every open view and returns to the contents main view.
        /// </summary>
        private void BackButtonClick()
        {
            MonoSingleton<BackButton>.instance.CloseAllOpenView();
            GetView(UIViewNo.kContentsMainView).OpenView();
        }
        
        /// <summary>
        /// Opening the popup counts as viewing the applicants. The badge is hidden, the merged list
        /// is saved, and the watched flag is set, so UpdateWaitMemberState keeps the badge hidden
        /// until a new applicant appears. The popup calls UpdateWaitMemberState back with a user
        /// number.
        /// </summary>
        private void OpenApproveUserPopup()
        {
            var popup = GetPopup<ApproveKingdomPopup>(UIPopupNo.kApproveKingdomPopup);
            popup.OpenPopup(false, true, true);
            popup.SetActionCallBack(UpdateWaitMemberState);
            _waitNewIcon.gameObject.SetActive(false);
            PJPlayerPrefs.SetList(PJConst.KINGDOM_WAIT_MEMBER, _waitUserList);
            PJPlayerPrefs.SetBool(PJConst.KINGDOM_IS_WATCH_WAIT_MEMBER_BUTTON, true);
        }
    }

}
