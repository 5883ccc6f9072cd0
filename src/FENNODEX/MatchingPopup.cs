/*
 * Runs the matchmaking wait screen and defines the per-reward record used when a pack is opened.
 * SetPopup or SetOfficialMatchPopup sets up MatchingPopup: it stores the match parameters, picks
 * the mode's background and fills the title, deck name and deck cards. OpenPopup starts a
 * half-second timer coroutine. A cancel click sends the stored parameters to the matchmaking
 * server and closes the popup on reply or after five seconds. StartGame hands ResponseMatching to
 * the PvP handler, which then enters the game scene, keeps waiting or closes. PackDirectionData
 * turns one ProductData into the owned amount, the change and any card involved, and merges later
 * updates that share its key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

using UnityEngine;

namespace FENNODEX
{
    public class MatchingPopup : PopupBase
    {
        private enum Parts
        {
            kBackground = 0,
            kMatchingTime = 2,
            kEstimateTime = 3,
            kSeasonTitle = 11,
            kSeasonName = 12,
            kCardParents = 21,
            kDeckName = 22,
            kBGParent = 30,
            kMatchingCancel = 31
        }

        /// <summary>
        /// Prefix of the EncryptedPlayerPrefs key for a deck's nickname: deck 2 is stored under
        /// Deck2.
        /// </summary>
        private const string DECK_NAME_PREFIX = "Deck";

        /// <summary>
        /// One DeckInfoItem per child of the card parent, in creation order; SetCardListUI fills
        /// them from the front.
        /// </summary>
        private List<DeckInfoItem> _cards = new List<DeckInfoItem>();

        private UILabel _matchingLabel;
        private UILabel _matchingTime;
        private UILabel _estimatedTime;
        private UILabel _showTitleLabel;
        private UILabel _showNameLabel;
        private UILabel _deckName;
        private Transform _bgParent;

        private string _matchingString = string.Empty;
        /// <summary>
        /// Seconds since the timer coroutine last started, in 0.5 s steps. It is passed to
        /// analytics when a match is found.
        /// </summary>
        private float _matchingWaitTime = 0;
        private Coroutine _updateFontCoroutine;

        private BattleModeType _battleModeType = BattleModeType.Ladder;
        /// <summary>
        /// _channel, _channelRoomIndex, _battleToken and _sequence are only stored by SetPopup, and
        /// are sent back unchanged in the cancel request.
        /// </summary>
        private MatchmakingProtocol.Target _channel;
        private ulong _channelRoomIndex;
        private string _battleToken = string.Empty;
        private ulong _sequence;
        /// <summary>
        /// Background objects created so far, one per battle mode. Each is built once and
        /// afterwards only switched on or off.
        /// </summary>
        private Dictionary<BattleModeType, GameObject> _matchingBGList = new Dictionary<BattleModeType, GameObject>();

        private UIButton _matchingCancel;

        protected override void OnInitialize()
        {
            Dictionary<int, GameObject> objectTree = TREE.GetChildList(this.gameObject);
            // Children 2 and 3 are the kMatchingTime and kEstimateTime ids, written here as
            // literals.
            _matchingTime = objectTree[2].GetComponent<UILabel>();
            _estimatedTime = objectTree[3].GetComponent<UILabel>();
            _showTitleLabel = objectTree[(int)Parts.kSeasonTitle].GetComponent<UILabel>();
            _showNameLabel = objectTree[(int)Parts.kSeasonName].GetComponent<UILabel>();
            Dictionary<int, GameObject> cardParents = TREE.GetChildList(objectTree[(int)Parts.kCardParents]);
            _deckName = objectTree[(int)Parts.kDeckName].GetComponent<UILabel>();

            // Fetched through GetPart rather than the child dictionary; it becomes the parent of
            // every mode background.
            _bgParent = GetPart<Transform>(Parts.kBGParent);

            _matchingCancel = objectTree[(int)Parts.kMatchingCancel].GetComponent<UIButton>();
            EventDelegate.Add(_matchingCancel.onClick, MatchingCancel);

            foreach (GameObject obj in cardParents.Values)
            {
                // Each card parent child gets one card prefab, so the number of children fixes how
                // many deck cards can be shown.
                DeckInfoItem newCard = ResourceLoader.CreatePrefab("ListItem/DeckCardInfoForMatchingPopup", obj.transform).GetComponent<DeckInfoItem>();
                _cards.Add(newCard);
            }
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            // Resets the status text to the searching string before the base open.
            _matchingString = TableUIString.GetUIString(226);
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
            // SetTitleAndDeckNameUI replaces this tier name whenever SetPopup runs after this
            // call.
            _showTitleLabel.text = StorageUser.instance.userData.tier.ToString();
            // Re-enables the cancel button, which MatchingCancel disables on each request.
            _matchingCancel.isEnabled = true;

            // Stopping first keeps a single timer running when the popup is opened again.
            // UpdateFont also resets the elapsed time to zero.
            StopUpdateFont();
            _updateFontCoroutine = StartCoroutine(UpdateFont());
        }

        /// <summary>
        /// 공식대전
        /// </summary>
        public void SetOfficialMatchPopup(BattleModeType mode, float waitingTime = 0)
        {
            // Official matches go through the channel target with no room index, token or
            // sequence.
            SetPopup(mode, MatchmakingProtocol.Target.CHANNEL, 0, string.Empty, 0, waitingTime);
        }

        public void SetPopup(BattleModeType mode, MatchmakingProtocol.Target channel, ulong channelRoomIndex, string token, ulong seq, float waitingTime = 0)
        {
            _battleModeType = mode;
            _channel = channel;
            _channelRoomIndex = channelRoomIndex;
            _battleToken = token;
            _sequence = seq;

            // Loads the mode's background prefab only on first use. If the custom data gives no
            // name, or the prefab fails to load, nothing is cached and the load is tried again on
            // the next call.
            if (!_matchingBGList.ContainsKey(_battleModeType))
            {
                GameObject matchingBGPrefab = null;


                string prefabName = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData).GetBattleModeMatchingPrefabName(_battleModeType);

                if (FENNODEXUtil.HasStringValue(prefabName))
                {
                    matchingBGPrefab = ResourceLoader.CreatePrefab(prefabName, _bgParent);

                    if (matchingBGPrefab != null)
                    {
                        _matchingBGList.Add(_battleModeType, matchingBGPrefab);
                    }
                }

            }

            // Shows the current mode's background and hides every other cached one. If the current
            // mode has none, all of them are hidden.
            foreach (KeyValuePair<BattleModeType, GameObject> bgElement in _matchingBGList)
            {
                BattleModeType keyMode = bgElement.Key;
                GameObject bgObject = bgElement.Value;
                bgObject.gameObject.SetActive(keyMode == _battleModeType);
            }



            // waitingTime is in milliseconds: 95000 gives 95 s, so min is 1 and sec is 35, shown
            // as 01:35. The int casts drop fractions.
            float time = waitingTime / 1000.0f;
            int min = (int)(time / 60.0f);
            int sec = (int)(time % 60.0f);
            _estimatedTime.text = string.Format("{0:D2}:{1:D2}", min, sec);

            // Both helpers switch on _battleModeType, so they must run after the mode is stored
            // above.
            SetTitleAndDeckNameUI();
            SetCardListUI();
        }

        /// <summary>
        /// 매칭 연출 이후에 미니 게임 혹은, 바로 게임 씬으로 들어가며 호출.
        /// </summary>
        public void StartGame()
        {
            QUADABEX.Debug.Log("[MathingPopup] StartGame, Start1");
            // ResponseMatching receives the reply to the in-game start request.
            PVPNetHandler_Clone.instance.StartInGame(ResponseMatching);
        }

        public void SetCardListUI()
        {
            List<CardData> cardList = new List<CardData>();

            // Kingdom battles read the kingdom's deck, and other modes read the player's current
            // deck. If the kingdom or its deck is missing, the method logs and returns before
            // touching any slot.
            switch (_battleModeType)
            {
                case BattleModeType.KingdomBattle:
                    {
                        KingdomData userKingdomData = KingdomDataPoolManager.instance.GetKingdomData(StorageUser.instance.userData.GetUserKingdomNo());
                        if (userKingdomData == null)
                        {
                            QUADABEX.Debug.LogError("[MatchingPopup] SetCardListUI, kingdomData is null");
                            return;
                        }
                        // The kingdom deck is always read with key 1.
                        KingdomDeckData currentKingdomDeckData = userKingdomData.kingdomDeckDataDictionary[1];
                        if (currentKingdomDeckData == null)
                        {
                            QUADABEX.Debug.LogError("[MatchingPopup] SetCardListUI, kingdomDeckData is null");
                            return;
                        }

                        ulong kingdomCardUnitNo = 0;
                        for (int i = 0; i < currentKingdomDeckData.cardUnitNoList.Count; ++i)
                        {
                            kingdomCardUnitNo = currentKingdomDeckData.cardUnitNoList[i];
                            // Card data comes from the kingdom's own card pool rather than from
                            // the user's cards.
                            CardData newCardData = userKingdomData.GetKingdomCardData(kingdomCardUnitNo);
                            cardList.Add(newCardData);
                        }
                    }
                    break;
                default:
                    {
                        OutGameDeckData currentGameUserDeckData = StorageUser.instance.userData.privateUserData.currentDeckData;
                        ulong cardUnitNo = 0;
                        for (int i = 0; i < currentGameUserDeckData.cardUnitNoList.Count; ++i)
                        {
                            cardUnitNo = currentGameUserDeckData.cardUnitNoList[i];
                            CardData newCardData = StorageUser.instance.GetCardData(cardUnitNo);
                            cardList.Add(newCardData);
                        }
                    }
                    break;
            }

            // Fills slots up to the shorter of the slot count and the deck size; slots beyond the
            // deck keep whatever they showed before.
            for (int i = 0; i < _cards.Count; ++i)
            {
                if (cardList.Count <= i)
                {
                    break;
                }
                _cards[i].SetData(cardList[i], DeckInfoItem.CardInfoItemType.kNone);
                _cards[i].SetCardInfoGaugeParentActive(false);
            }
        }

        private void SetTitleAndDeckNameUI()
        {
            // Modes not named in the switch leave all three labels empty.
            string titleName = string.Empty;
            string titleNameDescribe = string.Empty;
            string deckName = string.Empty;

            switch (_battleModeType)
            {
                case BattleModeType.FriendshipBattle:
                    {
                        titleName = TableUIString.GetUIString(95);
                        titleNameDescribe = string.Empty;

                        // Reads the deck nickname stored under Deck plus the selected deck number.
                        // If none is saved, UI string 741 is formatted with that number instead.
                        // The kingdom friendship and ladder cases repeat this lookup.
                        string deckKey = DECK_NAME_PREFIX + StorageUser.instance.userData.privateUserData.selectedDeckNo.ToString();
                        string deckNickName = EncryptedPlayerPrefs.GetString(deckKey);
                        if (string.IsNullOrEmpty(deckNickName))
                        {
                            deckNickName = string.Format(TableUIString.GetUIString(741), StorageUser.instance.userData.privateUserData.selectedDeckNo);
                        }
                        deckName = deckNickName;

                    }
                    break;

                case BattleModeType.KingdomFriendshipBattle:
                    {
                        titleName = TableUIString.GetUIString(96);
                        titleNameDescribe = string.Empty;

                        string deckKey = DECK_NAME_PREFIX + StorageUser.instance.userData.privateUserData.selectedDeckNo.ToString();
                        string deckNickName = EncryptedPlayerPrefs.GetString(deckKey);
                        if (string.IsNullOrEmpty(deckNickName))
                        {
                            deckNickName = string.Format(TableUIString.GetUIString(741), StorageUser.instance.userData.privateUserData.selectedDeckNo);
                        }
                        deckName = deckNickName;
                    }
                    break;


                case BattleModeType.Plunder:
                case BattleModeType.PlunderNormal:
                case BattleModeType.PlunderHard:
                case BattleModeType.PlunderHell:
                case BattleModeType.Ladder:
                    {
                        // The tier's lobbyResourceName becomes the second label; it stays empty if
                        // the tier has no table row.
                        LadderTier userTier = StorageUser.instance.userData.tier;
                        TableLadderTierData data = TableLadderTier.GetData((int)userTier);
                        if (data != null)
                        {
                            titleNameDescribe = data.lobbyResourceName;
                        }

                        titleName = FENNODEXUtil.GetTierName(StorageUser.instance.userData.tier);
                        string key = DECK_NAME_PREFIX + StorageUser.instance.userData.privateUserData.selectedDeckNo.ToString();
                        string storedValue = EncryptedPlayerPrefs.GetString(key);
                        if (string.IsNullOrEmpty(storedValue))
                        {
                            storedValue = string.Format(TableUIString.GetUIString(741), StorageUser.instance.userData.privateUserData.selectedDeckNo);
                        }
                        deckName = storedValue;
                    }
                    break;

                case BattleModeType.KingdomBattle:
                    {
                        // Without season data both title labels stay empty, while the deck label
                        // still gets the kingdom string below.
                        KingdomScheduleData seasonData = KingdomDataPoolManager.instance.GetKingdomScheduleData(KingdomBattleScheduleType.Season);

                        List<KingdomScheduleData> roundScheduleList = KingdomDataPoolManager.instance.GetKingdomScheduleDataList(KingdomBattleScheduleType.Round);
                        if (seasonData != null)
                        {
                            DateTime start = Util.ConvertUnixTimeToDateTime(seasonData.startTime);
                            DateTime end = Util.ConvertUnixTimeToDateTime(seasonData.endTime);

                            titleName = string.Format(TableUIString.GetUIString(387), seasonData.no);

                            // Picks the first round whose start has passed on lobby server time
                            // but whose end has not. If no round qualifies, the description stays
                            // empty.
                            for (int i = 0; i < roundScheduleList.Count; i++)
                            {
                                DateTime roundStartTime = Util.ConvertUnixTimeToDateTime(roundScheduleList[i].startTime);
                                DateTime roundEndTime = Util.ConvertUnixTimeToDateTime(roundScheduleList[i].endTime);
                                bool resultStart = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, roundStartTime);
                                bool resultEnd = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, roundEndTime);
                                if (resultStart == true && resultEnd == false)
                                {
                                    titleNameDescribe = string.Format(TableUIString.GetUIString(388), roundScheduleList[i].kingdomBattleRoundIndex);
                                    break;
                                }
                            }
                        }
                        deckName = TableUIString.GetUIString(742);//kingdom 자동 셔플
                    }
                    break;
            }

            _showTitleLabel.text = titleName;
            _showNameLabel.text = titleNameDescribe;
            _deckName.text = deckName;
        }

        public void MatchingCancel()
        {
            // The stored match parameters identify the search to cancel, and ClosePopup runs when
            // the server answers.
            MonoSingleton<MatchmakingServerManager>.instance.RequestMatchingCancel(_battleModeType, _channel, _channelRoomIndex, _battleToken, _sequence, ClosePopup);
            QUADABEX.Debug.LogWarning("[MatchingPopup] MatchinCancel, Request Matching Cancel!");
            // Disabled so that repeated clicks cannot send more cancel requests; OpenPopup enables
            // it again.
            _matchingCancel.isEnabled = false;
            // Fallback that closes the popup after 5 s if no reply has closed it already. Invoke
            // finds the method by its name, so renaming ClosePopup stops this from working.
            Invoke("ClosePopup", 5.0f);
        }

        public override void ClosePopup()
        {
            // Stops the timer.
            StopUpdateFont();
            base.ClosePopup();
            // Cancels any pending 5 s fallback so that it cannot fire on a popup that is already
            // closed.
            CancelInvoke("ClosePopup");
        }

        /// <summary>
        /// Does nothing when no timer is running. Clearing the handle keeps a later call from
        /// stopping a finished coroutine again.
        /// </summary>
        private void StopUpdateFont()
        {
            if (_updateFontCoroutine != null)
            {
                StopCoroutine(_updateFontCoroutine);
                _updateFontCoroutine = null;
            }
        }

        private void ResponseMatching(Protocol.Response res)
        {
            // A handled error has already shown its message, so the response is dropped.
            if (CheckErrorCode(res.Error))
            {
                return;
            }
            // A response without matching data is ignored.
            if (res.Matching == null)
            {
                return;
            }
            switch (res.Matching.Status)
            {
                // On a found or reconnected match: calls CloseAllOpenView, stops the timer, passes
                // the wait time and deck cards to analytics, then loads the multiplayer game
                // scene.
                case Protocol.GameStatus.SUCCEED:
                case Protocol.GameStatus.RECONN:
                    BackButton.instance.CloseAllOpenView();
                    StopUpdateFont();
                    _matchingString = TableUIString.GetUIString(709);
                    UnityAnalyticsManager.instance.SendBattleLog(_battleModeType, _matchingWaitTime);
                    UnityAnalyticsManager.instance.SendBattleCardLog(_battleModeType, _cards);
                    SceneChanger.ChangeScene(SceneList.MultiInGame);
                    break;
                // Still searching: the popup stays open and the timer keeps running.
                case Protocol.GameStatus.WAIT:
                    _matchingString = TableUIString.GetUIString(226);
                    QUADABEX.Debug.LogWarning("Matching Searching");
                    break;
                case Protocol.GameStatus.CANCEL:
                    // A cancelled match removes the fallback timer and closes the popup.
                    CancelInvoke("ClosePopup");
                    _matchingString = TableUIString.GetUIString(498);
                    ClosePopup();
                    QUADABEX.Debug.LogWarning("Logging");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns true for the error codes this popup reacts to, so the caller stops processing.
        /// Timeouts, unhandled errors and game data mismatches show a message whose callback loads
        /// the login scene. A failed match shows one whose callback only closes this popup. Packet
        /// and protocol errors return true without a message. Any other code returns false.
        /// </summary>
        private bool CheckErrorCode(Protocol.ErrorCode error)
        {

            bool retValue = false;

            switch (error)
            {
                case Protocol.ErrorCode.UNHANDLED:
                case Protocol.ErrorCode.NETWORK_TIMEOUT:
                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes
                        , TableUIString.GetUIString(405)
                        , TablePvpServerError.GetMessage((int)error)
                        , TableUIString.GetUIString(311), () => { SceneChanger.ChangeScene(SceneList.Login); });
                    retValue = true;
                    break;
                case Protocol.ErrorCode.NOT_MATCHED_GAMEDATA:
                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes
                        , TableUIString.GetUIString(405)
                        , TablePvpServerError.GetMessage((int)error)
                        , TableUIString.GetUIString(311), () => { SceneChanger.ChangeScene(SceneList.Login); });
                    retValue = true;
                    break;
                case Protocol.ErrorCode.MATCHING_FAILED:
                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes
                        , TableUIString.GetUIString(405)
                        , TablePvpServerError.GetMessage((int)error)
                        , TableUIString.GetUIString(311), () => { ClosePopup(); });
                    retValue = true;
                    break;
                case Protocol.ErrorCode.NOT_VALID_PACKET:
                case Protocol.ErrorCode.NOT_MATCHED_PROTOCOL:
                    retValue = true;
                    break;
                default:
                    break;
            }

            return retValue;
        }

        protected IEnumerator UpdateFont()
        {
            // Elapsed time restarts at zero on every start, so the shown time covers only the
            // current search.
            _matchingWaitTime = 0.0f;
            while (true)
            {
                // The first tick lands after half a second. At 125.5 s the label shows 02:05.
                yield return WAIT_FOR_HALF_SECOND;

                _matchingWaitTime += 0.5f;
                int min = (int)(_matchingWaitTime / 60.0f);
                int sec = (int)(_matchingWaitTime % 60.0f);
                _matchingTime.text = string.Format("{0:D2}:{1:D2}", min, sec);
            }
        }

        /// <summary>
        /// Static, so a single WaitForSeconds is shared by every instance and every tick instead of
        /// one being created per wait.
        /// </summary>
        private static WaitForSeconds WAIT_FOR_HALF_SECOND = new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// One reward entry shown when a pack is opened: the resource type, how it is shown, the owned
    /// amount, the amount gained and the card concerned. After construction, fields change only
    /// through UpdateData, SetDisplayValue and SetGainCardQuantity.
    /// </summary>
    public class PackDirectionData
    {
        private ulong _key;
        private WealthType _wealthType;
        private DirectionType _directionType;
        private ulong _currentValue;
        private ulong _displayValue;
        private int _deltaValue;
        private CardData _cardData;
        private int _gainCardQuantity;

        public PackDirectionData(ulong key_, WealthType wealthType_, DirectionType directionType_, ulong currentValue_, int deltaValue_, CardData cardData_, int gainCardQuantity_)
        {
            _key = key_;
            _wealthType = wealthType_;
            _directionType = directionType_;
            _currentValue = currentValue_;
            // The shown value starts equal to the owned value until SetDisplayValue changes it.
            _displayValue = _currentValue;
            _deltaValue = deltaValue_;
            _cardData = cardData_;
            _gainCardQuantity = gainCardQuantity_;
        }
        public ulong key
        {
            get
            {
                return _key;
            }
        }
        public WealthType wealthType
        {
            get
            {
                return _wealthType;
            }
        }
        public DirectionType directionType
        {
            get
            {
                return _directionType;
            }
        }
        public ulong currentValue
        {
            get
            {
                return _currentValue;
            }
        }
        public ulong displayValue
        {
            get
            {
                return _displayValue;
            }
        }
        public int deltaValue
        {
            get
            {
                return _deltaValue;
            }
        }
        public CardData cardData
        {
            get
            {
                return _cardData;
            }
        }
        public int gainCardQuantity
        {
            get
            {
                return _gainCardQuantity;
            }
        }

        /// <summary>
        /// Builds an entry from a product, reading the owned amount from the user's or the
        /// kingdom's storage; returns null for a null product. Card-related cases also look up the
        /// card and how many cards the gain stands for.
        /// </summary>
        public static PackDirectionData ConvertToData(ulong key, ProductData productData)
        {
            if (productData == null)
            {
                return null;
            }

            WealthType wealthType = productData.wealthType;
            DirectionType directionType = productData.directionType;
            ulong currentValue = 0;
            int deltaValue = productData.deltaQuantity;
            CardData cardData = null;
            int gainCardQuantity = 0;

            switch (wealthType)
            {
                case WealthType.Gold:
                    // Gold paid for a card, where subValue is the card unit number.
                    // gainCardQuantity is the gold divided by the per-card excess return, rounded
                    // up: 250 gold at 100 per card gives 3. It stays 0 if the rarity has no cost
                    // row.
                    if (directionType == DirectionType.Card)
                    {
                        cardData = StorageUser.instance.GetCardData(productData.subValue);
                        currentValue = StorageUser.instance.GetUserWealthQuantity(WealthType.Gold);
                        TableCardUpgradeCostData table = TableCardUpgradeCost.GetData((int)cardData.cardTableData.rarity);
                        if (table != null)
                        {
                            gainCardQuantity = Mathf.CeilToInt((float)deltaValue / (float)table.maxCardValueExcessReturnGold);
                        }
                    }
                    else
                    {
                        currentValue = StorageUser.instance.GetUserWealthQuantity(wealthType);
                    }
                    break;
                case WealthType.Card:
                    //productData.no은 cardNo
                    cardData = StorageUser.instance.GetCardData(productData.no);
                    currentValue = (ulong)cardData.quantity;
                    // Cards gained directly: the owned amount is the card's quantity, and the card
                    // count equals the delta.
                    gainCardQuantity = deltaValue;
                    break;
                case WealthType.KingdomPoint:

                    ulong userKingdomNo = StorageUser.instance.userData.GetUserKingdomNo();
                    // If the user has no kingdom, or its data is missing, the error is logged and
                    // the entry is still built with an owned value of 0 and no card.
                    if (userKingdomNo == 0)
                    {
                        QUADABEX.Debug.LogError("[PackDirectionData] ConvertToData, User kingdomNo is 0 when processing KingdomPoint.");
                        break;
                    }

                    KingdomData userKingdomData = KingdomDataPoolManager.instance.GetKingdomData(userKingdomNo);
                    if (userKingdomData == null)
                    {
                        QUADABEX.Debug.LogError("[PackDirectionData] ConvertToData, kingdomData is null when processing KingdomPoint.");
                        break;
                    }

                    // Kingdom points paid for a kingdom card are rounded up the same way as gold
                    // for cards, using the kingdom unit upgrade data for the card's rarity.
                    if (directionType == DirectionType.KingdomCard)
                    {
                        ulong unitNo = productData.subValue;
                        cardData = userKingdomData.GetKingdomCardData(unitNo);
                        currentValue = userKingdomData.GetKingdomWealthQuantity(WealthType.KingdomPoint);

                        TableKingdomUpgradeCostData unitTable = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitUpgradeData>(TableCustomDataManager.TableCustomDataType.kKingdomUnitUpgradeData).GetKingdomUnitUpgradeData(cardData.cardTableData.rarity);
                        if (unitTable != null)
                        {
                            gainCardQuantity = Mathf.CeilToInt((float)deltaValue / (float)unitTable.maxCardValueExcessReturnKingdomPoint);
                        }
                    }
                    else
                    {
                        currentValue = userKingdomData.GetKingdomWealthQuantity(wealthType);
                    }
                    break;
                case WealthType.KingdomCard:
                    ulong userKingdomNo2 = StorageUser.instance.userData.GetUserKingdomNo();
                    if (userKingdomNo2 == 0)
                    {
                        QUADABEX.Debug.LogError("[PackDirectionData] ConvertToData, User kingdomNo is 0 when processing KingdomCard.");
                        break;
                    }

                    KingdomData userKingdomData2 = KingdomDataPoolManager.instance.GetKingdomData(userKingdomNo2);
                    if (userKingdomData2 == null)
                    {
                        QUADABEX.Debug.LogError("[PackDirectionData] ConvertToData, kingdomData is null when processing KingdomCard.");
                        break;
                    }

                    // Kingdom cards look up the card by the unit number in subValue, whereas plain
                    // cards use productData.no.
                    ulong unitNo2 = productData.subValue;
                    cardData = userKingdomData2.GetKingdomCardData(unitNo2);
                    currentValue = (ulong)cardData.quantity;
                    gainCardQuantity = deltaValue;
                    break;
                default:
                    // Any other resource reads its owned quantity from the user's wealth.
                    currentValue = StorageUser.instance.GetUserWealthQuantity(wealthType);
                    break;
            }

            PackDirectionData result = new PackDirectionData(key, wealthType, directionType, currentValue, deltaValue, cardData, gainCardQuantity);
            return result;

        }
        /// <summary>
        /// Merges a later entry with the same key. The owned value, card and card count are
        /// replaced, while deltas add up: deltas of 5 and 3 give 8. An entry with another key is
        /// logged and ignored, and the display value is never changed here.
        /// </summary>
        public void UpdateData(PackDirectionData packDirectionData)
        {
            if (this.key != packDirectionData.key)
            {
                QUADABEX.Debug.LogError("[PackDirectionData] UpdateData, key is not equal.");
                return;
            }
            _currentValue = packDirectionData.currentValue;
            _deltaValue += packDirectionData.deltaValue;
            _cardData = packDirectionData.cardData;
            _gainCardQuantity = packDirectionData.gainCardQuantity;
        }

        /// <summary>
        /// Shows the owned value shifted by reduceValue: with 100 owned, 30 shows 70 and -30 shows
        /// 130. Zero leaves the previous display value as it is instead of resetting it to the
        /// owned value.
        /// </summary>
        public void SetDisplayValue(int reduceValue)
        {
            if(reduceValue < 0)
            {
                _displayValue = _currentValue + (ulong)Math.Abs(reduceValue);
            }
            else if(reduceValue > 0)
            {
                _displayValue = _currentValue - (ulong)reduceValue;
            }


        }
        public void SetGainCardQuantity(int quantity)
        {
            _gainCardQuantity = quantity;
        }
    }
}
