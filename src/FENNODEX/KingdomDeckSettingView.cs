/*
 * Lets the kingdom's King arrange the cards of kingdom deck 1: one grid shows the deck's cards in
 * slot order, another shows the kingdom's other cards sorted by the sort button, and picking "use"
 * on a card puts it into a floating item that can be tapped or dragged onto a deck slot to send a
 * deck-setting request. OnInitialize wires every part once; OpenView checks the kingdom data, King
 * membership and the level table, then SetData builds the card lists and schedule state and
 * RefreshView redraws them. DeckSettingMode switches deck items between highlight-and-scroll
 * selection and slot placement, and server callbacks reload or redraw the view afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Scene objects come from the inherited parts array and from GetChildList dictionaries, both
    /// indexed by the enum values declared below.
    /// </summary>
    public class KingdomDeckSettingView : ContentsUIBase
    {
        /// <summary>
        /// Prefab path loaded by CreateCardInfoItem for every deck and owned item and for the
        /// floating selected item.
        /// </summary>
        private const string CARD_INFO_ITEM = "ListItem/DeckCardInfoForKingdom";
        /// <summary>
        /// Extra margin subtracted in SelectCardItem's scroll target when a tapped card sits below
        /// the visible area.
        /// </summary>
        private const float CARD_BUTTON_SIZE = 100f;
        
        /// <summary>
        /// Key into kingdomDeckDataDictionary in SetData, and the deck number sent with
        /// RequestKingdomDeckSetting, so the shown and the edited deck match.
        /// </summary>
        private const int KINGDOM_DECK_INDEX = 1;
        
        #region Parts
        /// <summary>
        /// Values are indices into parts; the gaps mean each value must equal the scene object's
        /// index exactly.
        /// </summary>
        private enum Parts
        {
            kBattleInfoViewButton = 1,
            kCardViewButton,
            kDragPanel = 10,
            kNoCardObject,
            kBackboardButton,
            kBackButton = 99,
        }
        #endregion

        #region DragPanelParts
        /// <summary>
        /// Indices into the child list of the scroll view's object.
        /// </summary>
        private enum DragPanelParts
        {
            kDeckBaseUI = 1,
            kDeckCardListParent,
            kOwnedCardListParent,
            kSelectCardParent,
        }
        #endregion

        #region DeckBaseUIParts
        /// <summary>
        /// Indices into the child list of the kDeckBaseUI object.
        /// </summary>
        private enum DeckBaseUIParts
        {
            kDeckSettingRemainingTime = 1,
            kSortCardDataButtonParent,
            kKingdomDeckNameInputLabel,
            kDeckNameButton,
        }
        #endregion

        #region CardListParts
        private enum CardListParts
        {
            kGrid = 1,
        }
        #endregion

        #region DeckNameButtons
        /// <summary>
        /// Indices into the child list of the kDeckNameButton object.
        /// </summary>
        private enum DeckNameButtons
        {
            kEditButton = 1,
            kSettingButton,
        }
        #endregion

        /// <summary>
        /// UIRoot scale factor that turns screen-pixel input deltas into local units while the
        /// floating item is dragged.
        /// </summary>
        private float _adjustPixelSize;

        private UIPanel _scrollViewPanel;
        private UIScrollView _scrollView;
        /// <summary>
        /// Drives every programmatic scroll: OpenView and DeckSettingMode snap to the top,
        /// SelectCardItem scrolls a tapped card into view.
        /// </summary>
        private SpringPanel _scrollViewSpringPanel;

        private UILabel _deckSettingRemainingTimeLabel;

        private SortCardDataButton _sortCardDataButton;
        
        private UIInput _kingdomDeckNameInputLabel;
        private Collider _kingdomDeckNameInputCollider;
        private Dictionary<int, GameObject> _deckNameButtonDictionary;

        /// <summary>
        /// Parallel to _deckCardList: data i is shown by item i; the item list can be longer, with
        /// the extras inactive.
        /// </summary>
        private List<CardData> _deckCardDataList = new List<CardData>();
        private List<KingdomCardInfoItem> _deckCardList = new List<KingdomCardInfoItem>();
        private GameObject _deckCardListParent;
        private UIGrid _deckCardListGrid;

        /// <summary>
        /// Kingdom cards not in the deck; handed to the sort button by ref in SetData and ordered
        /// there.
        /// </summary>
        private List<CardData> _ownedCardDataList = new List<CardData>();
        private List<KingdomCardInfoItem> _ownedCardList = new List<KingdomCardInfoItem>();
        private GameObject _ownedCardListParent;
        private UIGrid _ownedCardListGrid;

        private Transform _selectCardParent;
        /// <summary>
        /// Floating item that carries the card chosen with "use"; shown only in setting mode and
        /// dragged or dropped onto deck slots.
        /// </summary>
        private KingdomCardInfoItem _selectCardInfoItem;
        private Collider _selectCardInfoItemCollider;

        private GameObject _noCardObject;
        
        private KingdomData _kingdomData;
        private TableKingdomInfoData _kingdomInfoTableData;

        /// <summary>
        /// Item currently highlighted, or null when none; set and cleared only through
        /// SelectCardItem and DeselectCurrentItem.
        /// </summary>
        private KingdomCardInfoItem _currentSelectItem;

        /// <summary>
        /// True while the user is choosing a deck slot for the floating item's card.
        /// </summary>
        private bool _isDeckSettingMode;

        /// <summary>
        /// Panel's starting local y, taken before any scrolling; the "top" target and the baseline
        /// of SelectCardItem's scroll math.
        /// </summary>
        private float _firstLinePosY;

        /// <summary>
        /// True once the server time has passed the deck-setting start; only then does SetUI start
        /// the countdown.
        /// </summary>
        private bool _isKingdomDeckSettingTime;
        private DateTime? _kingdomDeckSettingStartTime;
        private DateTime? _kingdomDeckSettingEndTime;
        /// <summary>
        /// Ticks call TimerAction to show the remaining time; the end action calls SetUI.
        /// </summary>
        private FENNODEXTimer _kingdomDeckSettingEndTimer;
        
        protected override void OnInitialize()
        {
            _adjustPixelSize = UIRoot.GetPixelSizeAdjustment(gameObject);
            
            GameObject buttonObject;
            UIButton button;
            
            buttonObject = parts[(int)Parts.kCardViewButton];
            button = buttonObject.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, CardViewButtonClick);
            
            _scrollViewPanel = parts[(int)Parts.kDragPanel].GetComponent<UIPanel>();
            // Captured here, before any scrolling, so it records the unscrolled top position.
            _firstLinePosY = _scrollViewPanel.transform.localPosition.y;

            _scrollView = _scrollViewPanel.GetComponent<UIScrollView>();
            // Ending a drag clears the highlight, so a selection never survives a manual scroll.
            _scrollView.onDragFinished = ScrollFinish;
            _scrollViewSpringPanel = _scrollView.GetComponent<SpringPanel>();
            // Added when missing so later code can always set a target without a null check.
            if (_scrollViewSpringPanel == null)
            {
                _scrollViewSpringPanel = _scrollView.gameObject.AddComponent<SpringPanel>();
            }

            Dictionary<int, GameObject> dragPanelPartDictionary = _scrollView.gameObject.GetChildList<GameObject>();
            Dictionary<int, GameObject> deckBaseUIPartDictionary = dragPanelPartDictionary[(int)DragPanelParts.kDeckBaseUI]
                .GetChildList<GameObject>();

            _deckSettingRemainingTimeLabel = deckBaseUIPartDictionary[(int)DeckBaseUIParts.kDeckSettingRemainingTime]
                .GetComponent<UILabel>();

            _sortCardDataButton = deckBaseUIPartDictionary[(int)DeckBaseUIParts.kSortCardDataButtonParent].GetComponentInChildren<SortCardDataButton>();
            _sortCardDataButton.Initialize(SortCardDataButton.SortCardDataButtonType.kKingdom);
            _sortCardDataButton.SetSortButtonClickAction(SortCardDataButtonClick);

            GameObject inputObject = deckBaseUIPartDictionary[(int)DeckBaseUIParts.kKingdomDeckNameInputLabel];
            _kingdomDeckNameInputLabel = inputObject.GetComponent<UIInput>();
            _kingdomDeckNameInputCollider = inputObject.GetComponent<Collider>();

            _deckNameButtonDictionary = deckBaseUIPartDictionary[(int)DeckBaseUIParts.kDeckNameButton].GetChildList<GameObject>();

            buttonObject = _deckNameButtonDictionary[(int)DeckNameButtons.kEditButton];
            button = buttonObject.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, DeckNameEditButtonClick);

            buttonObject = _deckNameButtonDictionary[(int)DeckNameButtons.kSettingButton];
            button = buttonObject.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, DeckNameSettingButtonClick);

            _deckCardListParent = dragPanelPartDictionary[(int) DragPanelParts.kDeckCardListParent];
			Dictionary<int, GameObject> deckCardListPartDictionary = _deckCardListParent.GetChildList<GameObject>();
			_deckCardListGrid = deckCardListPartDictionary[(int) CardListParts.kGrid].GetComponent<UIGrid>();

			_ownedCardListParent = dragPanelPartDictionary[(int) DragPanelParts.kOwnedCardListParent];
			Dictionary<int, GameObject> ownedCardListPartDictionary = _ownedCardListParent.GetChildList<GameObject>();
            _ownedCardListGrid = ownedCardListPartDictionary[(int)CardListParts.kGrid].GetComponent<UIGrid>();

            _selectCardParent = dragPanelPartDictionary[(int)DragPanelParts.kSelectCardParent].transform;
            // Created once and reused; it gets the same handlers as list items, including the
            // SelectCardItem slot delegate.
            _selectCardInfoItem = CreateCardInfoItem(_selectCardParent);
            _selectCardInfoItemCollider = _selectCardInfoItem.GetComponent<Collider>();

            _noCardObject = parts[(int)Parts.kNoCardObject];

            buttonObject = parts[(int)Parts.kBackboardButton];
            button = buttonObject.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, BackboardButtonClick);

            buttonObject = parts[(int)Parts.kBackButton];
            button = buttonObject.GetComponentInChildren<UIButton>();
            EventDelegate.Add(button.onClick, BackButtonClick);

            _kingdomDeckSettingEndTimer = gameObject.AddComponent<FENNODEXTimer>();
            _kingdomDeckSettingEndTimer.SetTimerAction(TimerAction);
            _kingdomDeckSettingEndTimer.SetTimeEndAction(SetUI);
            
            // Pressing the floating item starts the drag coroutine; releasing stops it and
            // schedules a reset.
            _selectCardInfoItem.SetPressAction(SelectCardItemPressAction);
        }
        
        public override void OpenView()
        {
            // Guards run before base.OpenView, so a failed check leaves the view unopened.
            ulong kingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
            _kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            if (_kingdomData == null)
            {
                return;
            }
            
            // A non-King gets a toast with UI string 418 and a failure sound, and the view stays
            // closed.
            if (GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(418), "Sound/Se/", "failure_sound");
                return;
            }
            
            int kingdomLevel = _kingdomData.kingdomLevel;
            _kingdomInfoTableData = TableKingdomInfo.GetData(kingdomLevel);
            if (_kingdomInfoTableData == null)
            {
                QUADABEX.Debug.LogError("[KingdomDeckSettingView] OpenView, _tableKingdomInfoData is null");
                return;
            }

            base.OpenView();

            SetData();
            RefreshView();
            
            // Strength 100000 makes the spring reach the top position almost at once, unlike the
            // 15 used for tap scrolling.
            _scrollViewSpringPanel.target = Vector3.up * _firstLinePosY;
            _scrollViewSpringPanel.strength = 100000f;
            _scrollViewSpringPanel.enabled = true;
        }

        public override void CloseView()
        {
            // Clears the highlight and scroll position so a reopened view starts at the top with
            // nothing selected.
            DeselectCurrentItem();
            _scrollView.ResetPosition();

            base.CloseView();
        }

        /// <summary>
        /// Redraws from the current lists without reloading them; callers that need fresh data call
        /// SetData first.
        /// </summary>
        public void RefreshView()
        {
            // Ignored before OnInitialize has run, since the fields it touches are set there.
            if (!_isInitialize)
            {
                return;
            }
            
            DeckSettingMode(false);
            SetUI();

            // Reapplies the highlight to the remembered item after the lists have been redrawn.
            if (_currentSelectItem != null)
            {
                _currentSelectItem.SelectSlot(true);
            }
        }

        private void DeselectCurrentItem()
        {
            if (_currentSelectItem == null)
            {
                return;
            }
            
            _currentSelectItem.SelectSlot(false);
            _currentSelectItem = null;
        }

        /// <summary>
        /// Resets the floating item's visibility, collider, position and scale on every call, even
        /// when the mode is unchanged, so a call after a drag puts it back at the origin at unit
        /// scale.
        /// </summary>
        private void DeckSettingMode(bool isSettingMode)
        {
            bool prevSettingMode = _isDeckSettingMode;
            _isDeckSettingMode = isSettingMode;
            
            _selectCardInfoItem.gameObject.SetActive(_isDeckSettingMode);
            _selectCardInfoItemCollider.enabled = _isDeckSettingMode;
            _selectCardInfoItem.transform.localPosition = Vector3.zero;
            _selectCardInfoItem.transform.localScale = Vector3.one;
            
            // Only a real mode change rewires the deck items below.
            if (prevSettingMode == _isDeckSettingMode)
            {
                return;
            }

            // Normal mode taps highlight and scroll; setting mode taps place the floating card in
            // the tapped slot.
            EventDelegate kingdomCardItemDelegate;
            if (!isSettingMode)
            {
                kingdomCardItemDelegate = new EventDelegate(SelectCardItem);
            }
            else
            {
                kingdomCardItemDelegate = new EventDelegate(SelectCardItemForChangeDeck);
            }
            
            // Only deck items are rewired; owned items keep SelectCardItem, and the owned list is
            // hidden while setting.
            for (int i = 0; i < _deckCardList.Count; ++i)
            {
                _deckCardList[i].SetSlotEventDelegate(null);
                _deckCardList[i].SetDropAction(null);
                _deckCardList[i].SetSlotEventDelegate(kingdomCardItemDelegate);
                
                // Drop handling exists only in setting mode; leaving it leaves the drop action
                // null.
                if (isSettingMode)
                {
                    _deckCardList[i].SetDropAction(DeckCardItemDropAction);
                }

                _deckCardList[i].SetDeckSettingDirection(_isDeckSettingMode);
            }
            
            _scrollViewSpringPanel.target = Vector3.up * _firstLinePosY;
            _scrollViewSpringPanel.enabled = true;
            // The scroll view is frozen in setting mode so drags move the floating card rather
            // than the list.
            _scrollView.enabled = !_isDeckSettingMode;
        }
        
        /// <summary>
        /// Rebuilds both card lists and the schedule flag from the kingdom data; the order of
        /// cardUnitNoList becomes slot order.
        /// </summary>
        private void SetData()
        {
            _deckCardDataList.Clear();
            KingdomDeckData kingdomDeckData = _kingdomData.kingdomDeckDataDictionary[KINGDOM_DECK_INDEX];
            ulong targetCardNo;
            KingdomCardData targetKingdomCardData;

            for (int i = 0; i < kingdomDeckData.cardUnitNoList.Count; ++i)
            {
                targetCardNo = kingdomDeckData.cardUnitNoList[i];
                targetKingdomCardData = _kingdomData.GetKingdomCardData(targetCardNo);
                _deckCardDataList.Add(targetKingdomCardData);
            }

            _ownedCardDataList.Clear();
            // Every kingdom card not in the deck goes to the owned list, so each card appears in
            // exactly one of the two lists.
            IDictionaryEnumerator cardDictionaryEnumerator = _kingdomData.kingdomCardDataDictionary.GetEnumerator();
            while (cardDictionaryEnumerator.MoveNext())
            {
                targetKingdomCardData = cardDictionaryEnumerator.Value as KingdomCardData;
                if (!kingdomDeckData.IsContainUnitNo(targetKingdomCardData.cardNo))
                {
                    _ownedCardDataList.Add(targetKingdomCardData);
                }
            }
            _sortCardDataButton.ClearAllCardDataList();
            // Passed by ref, so the sort button can order this field's list.
            _sortCardDataButton.AddCardDataList(ref _ownedCardDataList);
            _sortCardDataButton.SortAllCardDataList();
            
            // Reset first so a missing schedule or missing start time leaves the countdown off.
            _isKingdomDeckSettingTime = false;

            if (GSingleton<KingdomDataPoolManager>.instance.GetKingdomSchedule(KingdomBattleScheduleType.DeckSetting,
                out _kingdomDeckSettingStartTime, out _kingdomDeckSettingEndTime))
            {
                if (_kingdomDeckSettingStartTime != null)
                {
                    // Example: start at 10:00 and server time 10:05 gives true; 09:55 gives false.
                    _isKingdomDeckSettingTime =
                        GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.Game,
                            _kingdomDeckSettingStartTime.Value);
                }
            }
        }
        
        private void SetUI()
        {
            // Redraws the cards, resets the countdown label, and toggles the no-card state.
            MonoSingleton<FixedUI>.instance.UpdateUISingleData(FixedUI.InfoType.kKingdomPoint, 0);
            
            SetCardListUI();

            // "-" stays until the timer's first tick replaces it.
            _deckSettingRemainingTimeLabel.text = "-";
            if (_isKingdomDeckSettingTime)
            {
                _kingdomDeckSettingEndTimer.StartTimer((DateTime)_kingdomDeckSettingEndTime, 0);
            }

            // Based on the owned list only: with no owned cards, scrolling is disabled and the
            // no-card object shown, even if the deck has cards.
            bool isNoCard = _ownedCardDataList.Count == 0;
            _scrollView.enabled = !isNoCard;
            _noCardObject.SetActive(isNoCard);
        }
        
        private void TimerAction(TimeSpan timeSpan)
        {
            _deckSettingRemainingTimeLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
        }

        /// <summary>
        /// Every item shares the info and use handlers; the slot delegate starts as SelectCardItem,
        /// and DeckSettingMode may replace it on deck items.
        /// </summary>
        private KingdomCardInfoItem CreateCardInfoItem(Transform parent)
        {
            GameObject cardItemObject = ResourceLoader.CreatePrefab(CARD_INFO_ITEM, parent, false);
            KingdomCardInfoItem infoItem = cardItemObject.GetComponent<KingdomCardInfoItem>();
            infoItem.Initialize();
            infoItem.SetInfoButtonClickAction(KingdomCardInfoButtonClickAction);
            infoItem.SetCardUseButtonClickAction(KingdomCardUseButtonClickAction);
            infoItem.SetSlotEventDelegate(new EventDelegate(SelectCardItem));
            return infoItem;
        }
        
        /// <summary>
        /// Grows or trims a reusable item pool to match dataList; items are never destroyed.
        /// Example: 5 data and 3 items gives dataCount 2, activates items 0–2 and creates 2 more; 3
        /// data and 5 items gives dataCount −2, activates 0–2 and deactivates 3–4.
        /// </summary>
        private void SetCardObjectList(List<CardData> dataList, List<KingdomCardInfoItem> cardObjectList, Transform parent)
        {
            int dataCount = dataList.Count - cardObjectList.Count;
            int minCount;
            if (dataCount >= 0)
            {
                minCount = cardObjectList.Count;
            }
            else
            {
                minCount = dataList.Count;
            }
            // minCount is the smaller of the two counts, so only items that will hold data are
            // activated here.
            for (int i = 0; i < minCount; ++i)
            {
                cardObjectList[i].gameObject.SetActive(true);
            }

            if (dataCount == 0)
            {
                return;
            }

            if (dataCount > 0)
            {
                for (int i = 0; i < dataCount; ++i)
                {
                    // New items are not activated here; they keep the prefab's active state.
                    cardObjectList.Add(CreateCardInfoItem(parent));
                }
            }
            else
            {
                for (int i = dataList.Count; i < cardObjectList.Count; ++i)
                {
                    cardObjectList[i].gameObject.SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// Deck items get positions 1..n (i + 1) as their third SetData argument and owned items
        /// get 0; each grid is repositioned after its data is set, and a parent with no data is
        /// hidden.
        /// </summary>
        private void SetCardListUI()
        {
            KingdomCardInfoItem cardItem;
            
            SetCardObjectList(_deckCardDataList, _deckCardList, _deckCardListGrid.transform);
            for (int i = 0; i < _deckCardDataList.Count; ++i)
            {
                cardItem = _deckCardList[i];
                cardItem.SetData(_deckCardDataList[i],
                    KingdomCardInfoItem.CardInfoItemType.kKingdomDeckForKing, i + 1);
            }

            _deckCardListGrid.Reposition();
            _deckCardListParent.SetActive(_deckCardDataList.Count != 0);
            
            SetCardObjectList(_ownedCardDataList, _ownedCardList, _ownedCardListGrid.transform);
            for (int i = 0; i < _ownedCardDataList.Count; ++i)
            {
                cardItem = _ownedCardList[i];
                cardItem.SetData(_ownedCardDataList[i],
                    KingdomCardInfoItem.CardInfoItemType.kKingdomOwnedForKing, 0);
            }
            _ownedCardListGrid.Reposition();
            _ownedCardListParent.SetActive(_ownedCardDataList.Count != 0);
        }
        
        private void CardViewButtonClick()
        {
            // The callback handed over removes this view and the battle info view from the
            // back-button history.
            KingdomCardListView cardListView = GetView<KingdomCardListView>(UIViewNo.kKingdomCardListView);
            cardListView.SetHistoryDataWithOpen(RemoveDeckSettingAndBattleInfoView);
        }
        
        private void RemoveDeckSettingAndBattleInfoView()
        {
            MonoSingleton<BackButton>.instance.RemoveView(new UIViewNo[]{UIViewNo.kKingdomDeckSettingView, UIViewNo.kKingdomBattleInfoView});
        }
        
        /// <summary>
        /// Only redraws; the owned list was given to the sort button by ref in SetData.
        /// </summary>
        private void SortCardDataButtonClick()
        {
            DeselectCurrentItem();
            RefreshView();
        }
        
        /// <summary>
        /// Both deck-name buttons only show UI string 16 with a failure sound.
        /// </summary>
        private void DeckNameEditButtonClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }
        
        private void DeckNameSettingButtonClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
        }

        private void BackButtonClick()
        {
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
        
        private void ScrollFinish()
        {
            DeselectCurrentItem();
        }
        
        /// <summary>
        /// Outside setting mode a backboard tap does nothing; inside it, RefreshView redraws and
        /// shows the owned list again if it has cards.
        /// </summary>
        private void BackboardButtonClick()
        {
            if (_isDeckSettingMode)
            {
                DeckSettingMode(false);
                RefreshView();
            }
        }
        
        /// <summary>
        /// Tapping the highlighted item clears the highlight; tapping another item moves it there.
        /// The list then scrolls if the tapped card is outside the view.
        /// </summary>
        private void SelectCardItem()
        {
            KingdomCardInfoItem kingdomCardItem = KingdomCardInfoItem.current;

            if (_currentSelectItem == null)
            {
                _currentSelectItem = kingdomCardItem;
                _currentSelectItem.SelectSlot(true);
            }
            else
            {
                KingdomCardInfoItem prevSelectItem = _currentSelectItem;
                DeselectCurrentItem();
                if (prevSelectItem != kingdomCardItem)
                {
                    DeselectCurrentItem();
                    _currentSelectItem = kingdomCardItem;
                    _currentSelectItem.SelectSlot(true);
                }
            }
            
            // colValue is how far the panel has moved from its starting y; cardPosition is the
            // card's y within the panel, using its list parent (two levels up) and the owned
            // grid's scale.
            float colValue = _scrollViewPanel.transform.localPosition.y - _firstLinePosY;
            float cardPosition = 0;
            cardPosition += kingdomCardItem.transform.parent.parent.localPosition.y;
            cardPosition += kingdomCardItem.transform.localPosition.y * _ownedCardListGrid.transform.localScale.y;
            // Example: start 0, panel y 0, view height 800, cell 200, card at −700: 0 + 800 − 200
            // = 600 < 700, so target = down × (−700 + 800 − 200 − 100) = (0, 200, 0).
            if (colValue + _scrollViewPanel.GetViewSize().y - _ownedCardListGrid.cellHeight < -cardPosition)
            {
                _scrollViewSpringPanel.target = Vector3.down * (cardPosition
                                                                -_firstLinePosY
                                                                + _scrollViewPanel.GetViewSize().y
                                                                - _ownedCardListGrid.cellHeight
                                                                - CARD_BUTTON_SIZE);
                _scrollViewSpringPanel.strength = 15f;
                _scrollViewSpringPanel.enabled = true;
            }
            else if (colValue > -cardPosition)
            {
                _scrollViewSpringPanel.target = Vector3.down * (cardPosition - _firstLinePosY);
                _scrollViewSpringPanel.strength = 15f;
                _scrollViewSpringPanel.enabled = true;
            }
        }
        
        /// <summary>
        /// Setting-mode tap on a deck slot places the floating card there.
        /// </summary>
        private void SelectCardItemForChangeDeck()
        {
            KingdomCardInfoItem kingdomCardItem = KingdomCardInfoItem.current;
            ChangeKingdomDeck(kingdomCardItem);
        }
        
        private void DeckCardItemDropAction(GameObject dragObject, GameObject dropObject)
        {
            // Only a drop of the floating item counts; drops of anything else are ignored.
            if (dragObject.gameObject.GetInstanceID() != _selectCardInfoItem.gameObject.GetInstanceID())
            {
                return;
            }

            KingdomCardInfoItem item = dropObject.GetComponent<KingdomCardInfoItem>();
            if (item == null)
            {
                return;
            }
            
            // Cancels the end-of-frame reset scheduled on release, so setting mode and the
            // floating card stay until the server answers.
            StopCoroutine("WaitForRefreshView");
            ChangeKingdomDeck(item);
        }

        /// <summary>
        /// Sends the floating card's table number and the slot's index; on reply the highlight is
        /// cleared, the lists are reloaded, and RefreshView leaves setting mode.
        /// </summary>
        private void ChangeKingdomDeck(KingdomCardInfoItem item)
        {
            if (_kingdomData == null)
            {
                return;
            }
            
            // Checked again here, as in OpenView.
            if (GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(418), "Sound/Se/", "failure_sound");
                return;
            }
            
            int deckPosition = item.slotIndex;
            CardData cardData = _selectCardInfoItem.cardData;
            GSingleton<GameInfoNetManager>.instance.RequestKingdomDeckSetting(_kingdomData.kingdomNo, KINGDOM_DECK_INDEX, deckPosition, cardData.originTableNo, () =>
            {
                DeselectCurrentItem();
                SetData();
                RefreshView();
            });
        }

        private void SelectCardItemPressAction(bool isPress)
        {
            if (isPress)
            {
                // Started by name so StopCoroutine with the same string can end it; Unity stops by
                // name only coroutines started that way.
                StartCoroutine("SelectItemDragCoroutine");
            }
            else
            {
                StopCoroutine("SelectItemDragCoroutine");
                StartCoroutine("WaitForRefreshView");
            }
        }
        
        /// <summary>
        /// Runs until stopped by name on release: the floating item follows the input each frame,
        /// and the item under it is enlarged.
        /// </summary>
        private IEnumerator SelectItemDragCoroutine()
        {
            iTween.ScaleTo(_selectCardInfoItem.gameObject, iTween.Hash("scale", Vector3.one * 1.05f, "islocal", true,
                "time", 0.1f, "easetype", iTween.EaseType.easeOutBack));
            // Disabled for the drag; DeckSettingMode enables it again in setting mode.
            _selectCardInfoItemCollider.enabled = false;

            Vector3 currentMousePosition = Util.GetInputPosition();
            Vector3 prevMousePosition = currentMousePosition;
            Vector3 deltaMousePosition;

            Vector3 tempPosition = Vector3.zero;

            KingdomCardInfoItem preCardInfoItem = null;
            KingdomCardInfoItem curCardInfoItem = null;
            while (true)
            {
                currentMousePosition = Util.GetInputPosition();
                deltaMousePosition = currentMousePosition - prevMousePosition;
                prevMousePosition = currentMousePosition;

                // Example: a 10-pixel input move with an adjustment factor of 2 moves the item 20
                // local units.
                tempPosition = _selectCardInfoItem.transform.localPosition + deltaMousePosition * _adjustPixelSize;
                _selectCardInfoItem.transform.localPosition = tempPosition;

                curCardInfoItem = _selectCardInfoItem.UpdatePressed() as KingdomCardInfoItem;
                // The previously hovered item is reset to unit scale before the current one is
                // enlarged, so only one item is enlarged at a time.
                if (preCardInfoItem != null)
                {
                    preCardInfoItem.transform.localScale = Vector3.one;
                }

                if (curCardInfoItem != null)
                {
                    curCardInfoItem.transform.localScale = Vector3.one * 1.2f;
                }

                preCardInfoItem = curCardInfoItem;
                
                yield return null;
            }
        }
        
        /// <summary>
        /// Waits until the frame ends, so a drop in the same frame can cancel it; it then clears
        /// the highlight and leaves setting mode.
        /// </summary>
        private IEnumerator WaitForRefreshView()
        {
            yield return new WaitForEndOfFrame();
            DeselectCurrentItem();
            RefreshView();
            yield return null;
        }
        
        /// <summary>
        /// Opens the card info popup and routes its use, upgrade and special buttons back to this
        /// view.
        /// </summary>
        private void KingdomCardInfoButtonClickAction(CardData cardData, KingdomCardInfoItem.CardInfoItemType cardInfoItemType)
        {
            KingdomCardInfoPopup kingdomCardInfoPopup = PopupBase.GetPopup<KingdomCardInfoPopup>(UIPopupNo.kKingdomCardInfoPopup);
            kingdomCardInfoPopup.OpenDefaultPopup();
            kingdomCardInfoPopup.SetData(cardData, cardInfoItemType);
            kingdomCardInfoPopup.SetAction(KingdomCardUseButtonClickAction, KingdomCardUpgradeButtonClick, KingdomCardSpecialButtonClickAction);
        }
        
        /// <summary>
        /// The card is copied into the floating item and setting mode begins; the owned list is
        /// hidden so only deck slots are targets.
        /// </summary>
        private void KingdomCardUseButtonClickAction(CardData cardData)
        {
            _selectCardInfoItem.SetData(cardData, KingdomCardInfoItem.CardInfoItemType.kNone, 0);
            DeckSettingMode(true);
            
            _ownedCardListParent.SetActive(false);
        }
        
        /// <summary>
        /// Checks membership, the rarity's level cap from the level table, and the kingdom
        /// experience limit before the upgrade request.
        /// </summary>
        private void KingdomCardUpgradeButtonClick(CardData cardData)
        {
            if (_kingdomData == null)
            {
                return;
            }

            if (GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(418), "Sound/Se/", "failure_sound");
                return;
            }
            
            int levelLimit = 0;
            // A rarity without a case keeps limit 0, so any level ≥ 0 is rejected below.
            switch (cardData.cardTableData.rarity)
            {
                case CardRarity.Normal:
                    levelLimit = _kingdomInfoTableData.normalCardUpgradeLimit;
                    break;
                case CardRarity.Rare:
                    levelLimit = _kingdomInfoTableData.rareCardUpgradeLimit;
                    break;
                case CardRarity.Unique:
                    levelLimit = _kingdomInfoTableData.uniqueCardUpgradeLimit;
                    break;
                case CardRarity.Hero:
                    levelLimit = _kingdomInfoTableData.heroCardUpgradeLimit;
                    break;
                case CardRarity.Legend:
                    levelLimit = _kingdomInfoTableData.legendCardUpgradeLimit;
                    break;
            }

            // Example: Rare limit 5 and level 5 gives UI string 89 with no request; level 4
            // continues.
            if (cardData.level >= levelLimit)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(89), "Sound/Se/", "failure_sound");
                return;
            }
            
            // Past the experience limit, the request is sent only after Yes in a confirmation
            // popup.
            if (FENNODEXUtil.IsKingdomMaxLevelExpOverLimit(_kingdomData.kingdomLevel, _kingdomData.kingdomExp))
            {
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                    TableUIString.GetUIString(570), TableUIString.GetUIString(765),
                    string.Empty, () =>
                    {
                        RequestKingdomCardLevelUp(cardData);
                    }, string.Empty, null);
                return;
            }

            RequestKingdomCardLevelUp(cardData);
        }
        
        private void RequestKingdomCardLevelUp(CardData cardData)
        {
            // Copies the card before the request so the level-up popup can compare the old and new
            // data.
            CardData beforeCardData = new CardData(cardData);
            ulong cardNo = (ulong) cardData.originTableNo;
            GSingleton<GameInfoNetManager>.instance.RequestKingdomCardUpgrade(_kingdomData.kingdomNo, cardNo, (responseCardData) =>
            {
                KingdomCardInfoPopup kingdomCardInfoPopup =
                    PopupBase.GetPopup<KingdomCardInfoPopup>(UIPopupNo.kKingdomCardInfoPopup);
                // The info popup is refreshed only if it can be obtained, while the level-up popup
                // is always opened.
                if (kingdomCardInfoPopup != null)
                {
                    kingdomCardInfoPopup.Refresh(responseCardData);
                }

                CardLevelUpPopup cardLevelUpPopup = PopupBase.GetPopup<CardLevelUpPopup>(UIPopupNo.kCardLevelUpPopup);
                cardLevelUpPopup.OpenSeparatePopup();
                cardLevelUpPopup.SetData(beforeCardData, responseCardData);
                // The fixed UI is updated once the level-up popup has closed.
                cardLevelUpPopup.SetCloseAfterFunc(() =>
                {
                    MonoSingleton<FixedUI>.instance.UpdateUIData();
                });
                
                RefreshView();
            });
        }
        
        /// <summary>
        /// Opens the special info popup for the card with the flag set to true, and redraws the
        /// view when it closes.
        /// </summary>
        private void KingdomCardSpecialButtonClickAction(CardData cardData)
        {
            if (_kingdomData == null)
            {
                QUADABEX.Debug.LogError("[KingdomDeckSettingView] KingdomCardSpecialButtonClickAction, _kingdomData is null");
                return;
            }
            
            KingdomCardSpecialInfoPopup kingdomCardSpecialInfoPopup = PopupBase.GetPopup<KingdomCardSpecialInfoPopup>(UIPopupNo.kKingdomCardSpecialInfoPopup);
            kingdomCardSpecialInfoPopup.OpenDefaultPopup();
            kingdomCardSpecialInfoPopup.SetData(_kingdomData, cardData, true);
            kingdomCardSpecialInfoPopup.SetCloseAfterFunc(() =>
            {
                RefreshView();
            });
        }
	}
}
