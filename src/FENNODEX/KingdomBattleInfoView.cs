/*
 * Shows a kingdom's battle information screen: its deck cards, its castle and guardian levels and
 * stats, and its scores, with deck-setting and upgrade controls that only the king sees.
 * OnInitialize caches UI parts once, wires the button handlers and adds two timers.
 * OpenViewWithSetData fetches the user's kingdom from the server, then OpenView runs SetData to
 * resolve the level table row and clear deck-setting state before SetUI redraws everything. SetUI
 * is also the refresh path after a timer expires or an upgrade request succeeds. The deck-setting
 * start and end times and the in-window flag computed by SetUI are what DeckSettingButtonClick
 * checks later.
 */
using QUADABEX;
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = QUADABEX.Debug;
namespace FENNODEX
{
    /// <summary>
    /// OnInitialize must run before OpenView, since SetUI reads the cached labels, buttons,
    /// dictionaries and timers that only OnInitialize assigns.
    /// </summary>
    public class KingdomBattleInfoView : ContentsUIBase
    {
        /// <summary>
        /// Prefab path for each deck card row, instantiated by CreateCardInfoItem under the card
        /// grid.
        /// </summary>
        private const string CARD_INFO_ITEM = "ListItem/DeckCardInfoForKingdom";

        private UILabel _kingdomDeckNameLabel;
        private UIGrid _kingdomCardListGrid;
        private UIButton _kingdomDeckSettingButton;
        private UISprite _kingdomDeckSettingButtonIconSprite;
        private UILabel _deckSettingRemainingTimeLabel;

        private GameObject _kingdomCastleStatsParent;
        private UILabel _kingdomCastleLvLabel;
        private UIButton _kingdomCastleUpgradeButton;
        /// <summary>
        /// Stat rows under the castle panel; SetUI looks them up by position i starting at 0, fills
        /// one per entry of the card's unitInfoList and hides the rest.
        /// </summary>
        private Dictionary<int, CardInfoSingleStatItem> _kingdomCastleStatsDictionary;

        private GameObject _kingdomGuardianStatsParent;
        private UILabel _kingdomGuardianLvLabel;
        private UIButton _kingdomGuaridanUpgradeButton;
        private Dictionary<int, CardInfoSingleStatItem> _kingdomGuardianStatsDictionary;

        private TableKingdomData _kingdomTableData;
        private TableKingdomInfoData _kingdomInfoTableData;
        private KingdomData _kingdomData;

        /// <summary>
        /// Pool of card rows that SetDeckCardList grows when needed and never destroys; rows beyond
        /// the deck size are only hidden.
        /// </summary>
        private List<KingdomCardInfoItem> _kingdomCardInfoItemList = new List<KingdomCardInfoItem>();
        /// <summary>
        /// Value label of each kingdom stat row, stored under the row's child key, which SetUI then
        /// looks up with KingdomStats values.
        /// </summary>
        private Dictionary<int, UILabel> _kingdomStatsDictionary = new Dictionary<int, UILabel>();

        /// <summary>
        /// True while the lobby server time is past the deck-setting start and not yet past its
        /// end; SetUI computes it only for the king and leaves it false otherwise.
        /// </summary>
        private bool _isKingdomDeckSettingTime = false;
        /// <summary>
        /// Deck-setting window bounds that SetUI fills from the kingdom schedule; a null start
        /// makes DeckSettingButtonClick report that setting is unavailable.
        /// </summary>
        private DateTime? _kingdomDeckSettingStartTime;
        private DateTime? _kingdomDeckSettingEndTime;
        /// <summary>
        /// The start timer counts toward the window opening and the end timer toward its close;
        /// both run SetUI when they expire, so the view changes state without being reopened.
        /// </summary>
        private FENNODEXTimer _kingdomDeckSettingStartTimer;
        private FENNODEXTimer _kingdomDeckSettingEndTimer;
        /// <summary>
        /// Components are found by fixed child keys from the Parts and related enums, so the
        /// prefab's child keys must match these values, or the dictionary indexer throws here.
        /// </summary>
        protected override void OnInitialize()
        {
            UIButton tempButton = this.parts[(int)Parts.kCardViewButton].GetComponent<UIButton>();
            EventDelegate.Add(tempButton.onClick, CardViewButtonClick);
            this._kingdomDeckNameLabel = this.parts[(int)Parts.kKingdomDeckNameLabel].GetComponent<UILabel>();

            // The deck parent's children give the card grid and the deck-setting button, and the
            // button's own children give the icon sprite whose color SetUI dims.
            Dictionary<int, GameObject> tempDictionary = TREE.GetChildList<GameObject>(this.parts[(int)Parts.kDeckParent]);
            this._kingdomCardListGrid = tempDictionary[(int)DeckParts.kGrid].GetComponent<UIGrid>();
            this._kingdomDeckSettingButton = tempDictionary[(int)DeckParts.kDeckSettingButton].GetComponent<UIButton>();
            EventDelegate.Add(this._kingdomDeckSettingButton.onClick, DeckSettingButtonClick);
            tempDictionary = TREE.GetChildList<GameObject>(this._kingdomDeckSettingButton.gameObject);
            this._kingdomDeckSettingButtonIconSprite = tempDictionary[(int)DeckSettingButtonParts.kIcon].GetComponent<UISprite>();

            this._deckSettingRemainingTimeLabel = this.parts[(int)Parts.kDeckSettingRemainingTime].GetComponent<UILabel>();

            this._kingdomCastleStatsParent = this.parts[(int)Parts.kKingdomCastleStatsParent];
            tempDictionary = TREE.GetChildList<GameObject>(this._kingdomCastleStatsParent);
            this._kingdomCastleLvLabel = tempDictionary[(int)NonUnitInfoParts.kLv].GetComponent<UILabel>();
            this._kingdomCastleUpgradeButton = tempDictionary[(int)NonUnitInfoParts.kUpgradeButton].GetComponent<UIButton>();
            EventDelegate.Add(this._kingdomCastleUpgradeButton.onClick, KingdomCastleUpgradeButtonClick);
            GameObject tempCastleStatBody = tempDictionary[(int)NonUnitInfoParts.kStatsParent];
            this._kingdomCastleStatsDictionary = TREE.GetChildList<CardInfoSingleStatItem>(tempCastleStatBody);

            this._kingdomGuardianStatsParent = this.parts[(int)Parts.kKingdomGuardianStatsParent];
            tempDictionary = TREE.GetChildList<GameObject>(this._kingdomGuardianStatsParent);
            this._kingdomGuardianLvLabel = tempDictionary[(int)NonUnitInfoParts.kLv].GetComponent<UILabel>();
            this._kingdomGuaridanUpgradeButton = tempDictionary[(int)NonUnitInfoParts.kUpgradeButton].GetComponent<UIButton>();
            EventDelegate.Add(this._kingdomGuaridanUpgradeButton.onClick, KingdomGuardianUpgradeButtonClick);
            GameObject tempGuardianStatBody = tempDictionary[(int)NonUnitInfoParts.kStatsParent];
            tempDictionary = TREE.GetChildList<GameObject>(tempGuardianStatBody);
            this._kingdomGuardianStatsDictionary = TREE.GetChildList<CardInfoSingleStatItem>(tempGuardianStatBody);

            // Each child of the kingdom stats parent is a row whose kValue child holds its label;
            // the label is stored under the row's own key, which SetUI later reaches through
            // KingdomStats.
            tempDictionary = TREE.GetChildList<GameObject>(this.parts[(int)Parts.kKingdomStatsParent]);
            foreach (int eachKey in tempDictionary.Keys)
            {
                tempGuardianStatBody = tempDictionary[eachKey];
                UILabel tempLabel = TREE.GetChildList<GameObject>(tempGuardianStatBody)[(int)KingdomStatsParts.kValue].GetComponent<UILabel>();
                this._kingdomStatsDictionary.Add(eachKey, tempLabel);
            }

            // Both timers are added once to this view's GameObject, so later SetUI calls reuse
            // them instead of adding more components.
            this._kingdomDeckSettingStartTimer = this.gameObject.AddComponent<FENNODEXTimer>();
            this._kingdomDeckSettingStartTimer.SetTimerAction(this.DeckSettingStartWaitingTimerAction);
            this._kingdomDeckSettingStartTimer.SetTimeEndAction(this.SetUI);
            this._kingdomDeckSettingEndTimer = this.gameObject.AddComponent<FENNODEXTimer>();
            this._kingdomDeckSettingEndTimer.SetTimerAction(this.DeckSettingEndTimerAction);
            this._kingdomDeckSettingEndTimer.SetTimeEndAction(this.SetUI);

            UIButton tempBackRootButton = this.parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(tempBackRootButton.onClick, BackButtonClick);

            // Kingdom table row 1 is read once; its castle and guardian links choose the cards
            // whose stats SetUI shows.
            this._kingdomTableData = TableKingdom.GetData(1);
        }

        /// <summary>
        /// Loads fresh data before showing the view: it requests the user's current kingdom and
        /// opens only when the response arrives, so calling OpenView directly reuses whatever
        /// _kingdomData was stored last.
        /// </summary>
        public void OpenViewWithSetData()
        {
            // 접속해있는 킹덤 번호를 가져온다.
            UInt64 tempKingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
            GSingleton<GameInfoNetManager>.instance.RequestKingdomInfo(tempKingdomNo, delegate (KingdomData kingdomData, bool isBanishedUser)
            {
                // A banished user is not shown this view: the back stack is cleared down to the
                // contents main view, the kingdom view is opened, and a toast with UI string 412
                // is shown.
                if (isBanishedUser == true)
                {
                    MonoSingleton<BackButton>.instance.CloseAllOpenView();
                    MonoSingleton<BackButton>.instance.AddView(UIViewNo.kContentsMainView);
                    ContentsUIBase.GetView(UIViewNo.kKingdomView).OpenView();
                    MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(412), 0.75f, 0f);
                    return;
                }
                // Data is stored before OpenView because SetData and SetUI both read it.
                this._kingdomData = kingdomData;
                this.OpenView();
            }, false);
        }

        /// <summary>
        /// SetData must come before SetUI: it resolves the level table row that holds the upgrade
        /// limits and clears the deck-setting state that SetUI then recomputes.
        /// </summary>
        public override void OpenView()
        {
            base.OpenView();

            this.SetData();
            this.SetUI();
        }

        public override void CloseView()
        {
            base.CloseView();
        }

        private void SetData()
        {

            // Without kingdom data there is no level to look up, so this logs and returns, leaving
            // the previous table row and timer state as they were.
            if (this._kingdomData == null)
            {
                Debug.LogError("[KingdomBattleInfoView] SetData, _kingdomData is null");
                return;
            }
            // The info row for the current kingdom level supplies campUpgradeLimit and
            // guardianUpgradeLimit to SetUI.
            this._kingdomInfoTableData = TableKingdomInfo.GetData(this._kingdomData.kingdomLevel);

            // Timer에 의한 변경값 초기화
            this._isKingdomDeckSettingTime = false;
            this._kingdomDeckSettingStartTime = null;
            this._kingdomDeckSettingEndTime = null;
        }

        /// <summary>
        /// Redraws every section from _kingdomData and arms one of the deck-setting timers, so it
        /// can run repeatedly: from OpenView, on timer expiry and after an upgrade. It does not
        /// rerun SetData, so the level table row stays the one from the last open.
        /// </summary>
        private void SetUI()
        {
            FixedUI.instance.UpdateUISingleData(FixedUI.InfoType.kKingdomPoint);

            this.SetDeckCardList();

            // The user counts as king only when viewing their own kingdom with member type King;
            // this flag controls every edit button below.
            bool tempUserIsKing = false;
            if (this._kingdomData.kingdomNo == GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() && GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType == KingdomMemberType.King)
            {
                tempUserIsKing = true;
            }

            // Reset before recomputing, so a user who isn't king, or a missing schedule, leaves
            // the button dimmed and the label at "-".
            this._isKingdomDeckSettingTime = false;
            this._deckSettingRemainingTimeLabel.text = "-";
            // GetKingdomSchedule writes both nullable bounds straight into the fields that
            // DeckSettingButtonClick reads later.
            if (tempUserIsKing == true && GSingleton<KingdomDataPoolManager>.instance.GetKingdomSchedule(KingdomBattleScheduleType.DeckSetting, out this._kingdomDeckSettingStartTime, out this._kingdomDeckSettingEndTime) == true)
            {
                if (this._kingdomDeckSettingStartTime != null && this._kingdomDeckSettingEndTime != null)
                {
                    // Example: start 10:00, end 12:00 and lobby server time 11:00 make the start
                    // over and the end not yet over, so the flag is true; at 12:30 both are over
                    // and it is false.
                    this._isKingdomDeckSettingTime = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, (DateTime)this._kingdomDeckSettingStartTime)
                        && GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, (DateTime)this._kingdomDeckSettingEndTime) == false;
                }
                
                // Outside the window the start timer is armed toward the start time and its expiry
                // runs SetUI again; inside it the end timer counts down and updates the
                // remaining-time label.
                if (this._isKingdomDeckSettingTime == false)
                {
                    this._kingdomDeckSettingStartTimer.StartTimer((DateTime)this._kingdomDeckSettingStartTime, 5000);
                }
                else
                {
                    this._kingdomDeckSettingEndTimer.StartTimer((DateTime)this._kingdomDeckSettingEndTime, 0);
                }
            }

            // The button is only recolored, not disabled, so DeckSettingButtonClick can still
            // explain why setting is unavailable; white means the window is open.
            Color tempButtonColor = (this._isKingdomDeckSettingTime == true) ? Color.white : new Color(0.2f, 0.2f, 0.2f);
            this._kingdomDeckSettingButtonIconSprite.color = tempButtonColor;
            this._kingdomDeckSettingButton.defaultColor = tempButtonColor;
            this._kingdomDeckSettingButton.hover = tempButtonColor;
            this._kingdomDeckSettingButton.pressed = tempButtonColor;

            // Users who aren't king see none of the edit buttons; the castle and guardian upgrade
            // buttons are narrowed further below by their upgrade limits.
            this._kingdomDeckSettingButton.gameObject.SetActive(tempUserIsKing);
            this._kingdomCastleUpgradeButton.gameObject.SetActive(tempUserIsKing);
            this._kingdomGuaridanUpgradeButton.gameObject.SetActive(tempUserIsKing);

            int tempKingdomUnitLevelIndex = 0;
            int tempKingdomNonUnitUpgradeLimit = 0;
            TableCardData tempTableCardData = null;
            TableUnitData tempTableUnitData = null;
            TableUnitStatData tempTableUnitStatData = null;
            TableCardInfoControlData tempCardInfoControlData = null;
            TableUnitStatControlData tempTableUnitStatControlData = null;

            // 킹덤 성채 스텟
            KingdomNonUnitCardData tempKingdomNonUnitCardData = this._kingdomData.GetKingdomNonUnitCardData(UnitSummonType.Camp);
            if (tempKingdomNonUnitCardData != null)
            {
                tempKingdomUnitLevelIndex = tempKingdomNonUnitCardData.unitLevel - 1;
                tempTableCardData = TableCard.GetData(this._kingdomTableData.kingdomCastleLink);
                tempCardInfoControlData = TableCardInfoControl.GetData(tempTableCardData.unitInfo);
                tempTableUnitData = TableUnit.GetData(tempCardInfoControlData.baseDataUnit);
                tempTableUnitStatControlData = TableUnitStatControl.GetData(tempTableCardData.unitLinkStatList[0]);
                tempTableUnitStatData = TableUnitStat.GetData(tempTableUnitStatControlData.statTableLinkList[tempKingdomUnitLevelIndex]);

                this._kingdomCastleLvLabel.text = string.Format(TableUIString.GetUIString(420), tempKingdomNonUnitCardData.unitLevel);
                tempKingdomNonUnitUpgradeLimit = this._kingdomInfoTableData.campUpgradeLimit;
                // Example: level 5 with a limit of 5 hides the upgrade button even for the king,
                // while level 4 shows it.
                bool tempIsUpgradeLimit = tempKingdomNonUnitCardData.unitLevel >= tempKingdomNonUnitUpgradeLimit;
                this._kingdomCastleUpgradeButton.gameObject.SetActive(tempUserIsKing && tempIsUpgradeLimit == false);

                // Fills one stat row per info entry and stops early if there are fewer rows than
                // entries; rows past the entry count are hidden by the next loop, so reused rows
                // never show stale stats.
                for (int i = 0; i < tempCardInfoControlData.unitInfoList.Count; i++)
                {
                    if (i >= this._kingdomCastleStatsDictionary.Count)
                    {
                        break;
                    }
                    this._kingdomCastleStatsDictionary[i].gameObject.SetActive(true);
                    this._kingdomCastleStatsDictionary[i].SetData(tempKingdomUnitLevelIndex, tempTableCardData, tempTableUnitData, tempTableUnitStatData, null, tempCardInfoControlData, i);
                }

                for (int i = tempCardInfoControlData.unitInfoList.Count; i < this._kingdomCastleStatsDictionary.Count; i++)
                {
                    this._kingdomCastleStatsDictionary[i].gameObject.SetActive(false);
                }

                // Reactivated here because the else branch may have hidden the panel on an earlier
                // call when castle data was missing.
                if (this._kingdomCastleStatsParent.activeInHierarchy == false)
                {
                    this._kingdomCastleStatsParent.SetActive(true);
                }
            }
            else
            {
                Debug.LogError("[KingdomBattleInfoView] SetUI, tempKingdomNonUnitCardData is null (Camp)");
                this._kingdomCastleStatsParent.SetActive(false);
            }
            // Kept before the variable is reused for the guardian, so the kingdom summary can
            // still show the castle level.
            KingdomNonUnitCardData tempKingdomCastleCardData = tempKingdomNonUnitCardData;

            // 킹덤 수호천사 스텟
            tempKingdomNonUnitCardData = this._kingdomData.GetKingdomNonUnitCardData(UnitSummonType.Guardian);
            if (tempKingdomNonUnitCardData != null)
            {
                tempKingdomUnitLevelIndex = tempKingdomNonUnitCardData.unitLevel - 1;
                tempTableCardData = TableCard.GetData(this._kingdomTableData.kingdomGuardianLink);
                tempCardInfoControlData = TableCardInfoControl.GetData(tempTableCardData.unitInfo);
                tempTableUnitData = TableUnit.GetData(tempCardInfoControlData.baseDataUnit);
                tempTableUnitStatControlData = TableUnitStatControl.GetData(tempTableCardData.unitLinkStatList[0]);
                tempTableUnitStatData = TableUnitStat.GetData(tempTableUnitStatControlData.statTableLinkList[tempKingdomUnitLevelIndex]);

                this._kingdomGuardianLvLabel.text = string.Format(TableUIString.GetUIString(420), tempKingdomNonUnitCardData.unitLevel);
                tempKingdomNonUnitUpgradeLimit = this._kingdomInfoTableData.guardianUpgradeLimit;
                bool tempIsUpgradeLimit = tempKingdomNonUnitCardData.unitLevel >= tempKingdomNonUnitUpgradeLimit;
                this._kingdomGuaridanUpgradeButton.gameObject.SetActive(tempUserIsKing && tempIsUpgradeLimit == false);

                for (int i = 0; i < tempCardInfoControlData.unitInfoList.Count; i++)
                {
                    if (i >= this._kingdomGuardianStatsDictionary.Count)
                    {
                        break;
                    }
                    this._kingdomGuardianStatsDictionary[i].gameObject.SetActive(true);
                    this._kingdomGuardianStatsDictionary[i].SetData(tempKingdomUnitLevelIndex, tempTableCardData, tempTableUnitData, tempTableUnitStatData, null, tempCardInfoControlData, i);
                }

                for (int i = tempCardInfoControlData.unitInfoList.Count; i < this._kingdomGuardianStatsDictionary.Count; i++)
                {
                    this._kingdomGuardianStatsDictionary[i].gameObject.SetActive(false);
                }

                if (this._kingdomGuardianStatsParent.activeInHierarchy == false)
                {
                    this._kingdomGuardianStatsParent.SetActive(true);
                }
            }
            else
            {
                Debug.LogError("[KingdomBattleInfoView] SetUI, tempKingdomNonUnitCardData is null (Guardian)");
                this._kingdomGuardianStatsParent.SetActive(false);
            }

            // 킹덤 현황
            this._kingdomStatsDictionary[(int)KingdomStats.kKingdomLv].text = this._kingdomData.kingdomLevel.ToString();
            this._kingdomStatsDictionary[(int)KingdomStats.kCastleLv].text = (tempKingdomCastleCardData != null) ? tempKingdomCastleCardData.unitLevel.ToString() : "-";
            this._kingdomStatsDictionary[(int)KingdomStats.kGuardianLv].text = (tempKingdomNonUnitCardData != null) ? tempKingdomNonUnitCardData.unitLevel.ToString() : "-";
            this._kingdomStatsDictionary[(int)KingdomStats.kRoundRanking].text = "-";
            this._kingdomStatsDictionary[(int)KingdomStats.kRoundScore].text = this._kingdomData.kingdomRoundScore.ToString();
            this._kingdomStatsDictionary[(int)KingdomStats.kSeasonRanking].text = "-";
            this._kingdomStatsDictionary[(int)KingdomStats.kSeasonScore].text = this._kingdomData.kingdomSeasonScore.ToString();
        }

        // 타이머 Action
        private void DeckSettingStartWaitingTimerAction(TimeSpan timeSpan)
        {
        }

        /// <summary>
        /// Runs on each end-timer tick with the time left until the deck-setting window closes and
        /// writes it, formatted, into the label that SetUI resets to "-".
        /// </summary>
        private void DeckSettingEndTimerAction(TimeSpan timeSpan)
        {
            this._deckSettingRemainingTimeLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
        }

        /// <summary>
        /// Instantiates one card row under the given parent and initializes it before it joins the
        /// pool.
        /// </summary>
        private KingdomCardInfoItem CreateCardInfoItem(Transform parent)
        {
            GameObject tempObject = ResourceLoader.CreatePrefab(CARD_INFO_ITEM, parent, false);
            KingdomCardInfoItem tempRoot = tempObject.GetComponent<KingdomCardInfoItem>();
            tempRoot.Initialize();

            return tempRoot;
        }

        /// <summary>
        /// Reuses pooled rows for the deck. The offset is the deck size minus the pool size: 5
        /// cards and 3 rows give 2, so the 3 rows are activated and 2 new ones created; 2 cards and
        /// 5 rows give -3, so rows 0 and 1 are activated and rows 2 to 4 hidden.
        /// </summary>
        private void SetDeckCardList()
        {
            // Only the deck stored under key 1 is shown.
            KingdomDeckData tempTargeKingdomDeckData = this._kingdomData.kingdomDeckDataDictionary[1];

            int tempPrefabCountOffset = tempTargeKingdomDeckData.cardUnitNoList.Count - this._kingdomCardInfoItemList.Count;
            int tempActiveIndex = (tempPrefabCountOffset >= 0) ? this._kingdomCardInfoItemList.Count : tempTargeKingdomDeckData.cardUnitNoList.Count;
            for (int i = 0; i < tempActiveIndex; ++i)
            {
                this._kingdomCardInfoItemList[i].gameObject.SetActive(true);
            }
            if (tempPrefabCountOffset != 0)
            {
                if (tempPrefabCountOffset > 0)
                {
                    for (int i = 0; i < tempPrefabCountOffset; ++i)
                    {
                        this._kingdomCardInfoItemList.Add(this.CreateCardInfoItem(this._kingdomCardListGrid.transform));
                    }
                }
                else
                {
                    for (int i = tempTargeKingdomDeckData.cardUnitNoList.Count; i < this._kingdomCardInfoItemList.Count; ++i)
                    {
                        this._kingdomCardInfoItemList[i].gameObject.SetActive(false);
                    }
                }
            }

            KingdomCardInfoItem tempCustomDeckInfoItem = null;
            KingdomCardData tempKingdomCardData = null;
            UInt64 tempCardNo = 0;
            // Each row gets the kingdom's card data for the card number in the same slot, so row
            // order follows the deck list before the grid is repositioned.
            for (int i = 0; i < tempTargeKingdomDeckData.cardUnitNoList.Count; ++i)
            {
                tempCustomDeckInfoItem = this._kingdomCardInfoItemList[i];
                tempCardNo = tempTargeKingdomDeckData.cardUnitNoList[i];
                tempKingdomCardData = this._kingdomData.GetKingdomCardData(tempCardNo);
                tempCustomDeckInfoItem.SetData(tempKingdomCardData, KingdomCardInfoItem.CardInfoItemType.kKingdomInfo);
            }
            this._kingdomCardListGrid.Reposition();
        }

        /// <summary>
        /// Opens the kingdom card list with a history callback that removes this view from the
        /// back-button stack.
        /// </summary>
        private void CardViewButtonClick()
        {
            KingdomCardListView tempView = ContentsUIBase.GetView<KingdomCardListView>(UIViewNo.kKingdomCardListView);
            tempView.SetHistoryDataWithOpen(RemoveBattleInfoView);
        }

        private void RemoveBattleInfoView()
        {
            MonoSingleton<BackButton>.instance.RemoveView(UIViewNo.kKingdomBattleInfoView);
        }

        /// <summary>
        /// Checks run in order: no schedule start, window not yet open, window already closed, and
        /// only then is the deck setting view opened. The last check reads the current server time
        /// because _isKingdomDeckSettingTime dates from the last SetUI and can be out of date.
        /// </summary>
        private void DeckSettingButtonClick()
        {
            if (this._kingdomDeckSettingStartTime == null)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(421), "Sound/Se/", "failure_sound");
                return;
            }
            else if (this._isKingdomDeckSettingTime == false)
            {
                // Example: start 15:00 and server time 14:20 give 40 minutes, which is formatted
                // into UI string 422.
                TimeSpan tempRemainingTGime = (DateTime)this._kingdomDeckSettingStartTime - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(422), FENNODEXUtil.GetDisplayTimeString(tempRemainingTGime)), "Sound/Se/", "failure_sound");
                return;
            }
            else if (this._kingdomDeckSettingEndTime != null && GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, (DateTime)this._kingdomDeckSettingEndTime) == true)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(423), "Sound/Se/", "failure_sound");
                return;
            }
            ContentsUIBase.GetView(UIViewNo.kKingdomDeckSettingView).OpenView();
        }

        /// <summary>
        /// Both upgrade buttons share one popup and differ only in the summon type they pass; the
        /// popup calls back into KingdomNonUnitUpgradeAction.
        /// </summary>
        private void KingdomCastleUpgradeButtonClick()
        {
            KingdomNonUnitUpgradePopup tempPopup = PopupBase.GetPopup<KingdomNonUnitUpgradePopup>(UIPopupNo.kKingdomNonUnitUpgradePopup);
            tempPopup.SetDataWithOpen(this._kingdomData, UnitSummonType.Camp);
            tempPopup.SetUpgradeAction(this.KingdomNonUnitUpgradeAction);
        }

        private void KingdomGuardianUpgradeButtonClick()
        {
            KingdomNonUnitUpgradePopup tempPopup = PopupBase.GetPopup<KingdomNonUnitUpgradePopup>(UIPopupNo.kKingdomNonUnitUpgradePopup);
            tempPopup.SetDataWithOpen(this._kingdomData, UnitSummonType.Guardian);
            tempPopup.SetUpgradeAction(this.KingdomNonUnitUpgradeAction);
        }

        /// <summary>
        /// Compares the cost reported by the popup with the kingdom's stored wealth of that type;
        /// the cost is cast to UInt64 for the comparison, so a negative cost becomes a very large
        /// value and fails the check.
        /// </summary>
        private void KingdomNonUnitUpgradeAction(UnitSummonType unitSummonType, WealthType wealthType, int cost)
        {
            if(this._kingdomData.GetKingdomWealthQuantity(wealthType) < (UInt64)cost)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(wealthType)), "Sound/Se/", "failure_sound");
                return;
            }

            // When the kingdom is at max level with experience over the limit, a yes/no popup with
            // strings 570 and 765 is shown and the request is sent from the popup's callback
            // rather than at once.
            if (FENNODEXUtil.IsKingdomMaxLevelExpOverLimit(this._kingdomData.kingdomLevel, this._kingdomData.kingdomExp) == true)
            {
                GlobalMessagePopup tempGlobalMessagePopup = GSingleton<GlobalMessagePopup>.instance;
                tempGlobalMessagePopup.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), TableUIString.GetUIString(765), string.Empty, (() =>
                {
                    this.RequestNonUnitUpgrade(unitSummonType, wealthType);

                }), string.Empty, null);
            }
            else
            {
                this.RequestNonUnitUpgrade(unitSummonType, wealthType);
            }
        }

        /// <summary>
        /// On success the whole view is redrawn through SetUI and the win background music is
        /// requested.
        /// </summary>
        private void RequestNonUnitUpgrade(UnitSummonType unitSummonType, WealthType wealthType)
        {
            GSingleton<GameInfoNetManager>.instance.RequestKingdomNonUnitUpgrade(this._kingdomData.kingdomNo, unitSummonType, delegate ()
            {
                this.SetUI();
                BGMController tempBGMController = MonoSingleton<BGMController>.instance;
                tempBGMController.SetBgmPlayAfterPreviousPlay(tempBGMController.WIN_GAME_WIN);

            });
        }

        /// <summary>
        /// Goes through the shared back-button stack, the same stack that RemoveBattleInfoView and
        /// the banished-user path change.
        /// </summary>
        private void BackButtonClick()
        {
            MonoSingleton<BackButton>.instance.RunBackButton();
        }

        /// <summary>
        /// Keys into the inherited parts collection; the gaps at 10, 20 and 99 must match the
        /// prefab's part numbering.
        /// </summary>
        private enum Parts
        {
            kBattleInfoViewButton = 1,
            kCardViewButton,
            kKingdomDeckNameLabel,
            kDeckParent = 10,
            kDeckSettingRemainingTime,
            kKingdomCastleStatsParent,
            kKingdomGuardianStatsParent,
            kKingdomStatsParent = 20,
            kBackButton = 99,

        }


        /// <summary>
        /// Child keys under the deck parent, read through TREE.GetChildList in OnInitialize.
        /// </summary>
        private enum DeckParts
        {
            kGrid = 1,
            kDeckSettingButton
        }

        private enum DeckSettingButtonParts
        {
            kIcon = 1
        }

        /// <summary>
        /// Child keys shared by the castle and guardian panels, so both panels must use the same
        /// child layout.
        /// </summary>
        private enum NonUnitInfoParts
        {
            kLv = 1,
            kUpgradeButton,
            kStatsParent = 10
        }

        private enum NonUnitStats
        {
            kHp = 1,
            kDamage,
            kAttackSpeed,
            kDamagePerSecond
        }

        private enum NonUnitStatsParts
        {
            kValue = 1
        }

        /// <summary>
        /// Row keys of the kingdom stats parent; SetUI indexes _kingdomStatsDictionary with these,
        /// so each value must exist as a child row.
        /// </summary>
        private enum KingdomStats
        {
            kKingdomLv = 1,
            kCastleLv,
            kGuardianLv,
            kRoundRanking,
            kRoundScore,
            kSeasonRanking,
            kSeasonScore
        }

        private enum KingdomStatsParts
        {
            kValue = 1
        }
    }
}
