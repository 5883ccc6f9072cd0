/*
 * Shows a kingdom's card collection in one scrolling panel with two grids: cards the kingdom owns
 * and cards from a table-driven list that it does not own yet. OpenView calls SetData, which reads
 * the kingdom, user and table data into the list and donation fields, and then RefreshView, which
 * rebinds the pooled item widgets from those fields. Like, donate, buy, upgrade and like-reset
 * actions each check the user's member type or the lists, send a GameInfoNetManager request, and
 * redraw in its callback. Selecting an item highlights it and scrolls it into view, and ending a
 * drag clears the selection.
 */
using System;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace  FENNODEX
{
    public class KingdomCardDetailView : ContentsUIBase
    {
        /// <summary>
        /// Values of Parts are used directly as indices into the inherited parts array, so they
        /// must match the order of children in the view's layout.
        /// </summary>
        private enum Parts
        {
            kDragPanel = 10,
            kKingdomDonationInfoToolTip = 90,
            kBackButton = 99,
        }

        /// <summary>
        /// Indices into the children of the scroll view object. Index 0 is not used by this view.
        /// </summary>
        private enum DragPanelParts
        {
            kDeckBaseUI = 1,
            kOwnedCardList = 2,
            kNotFoundCardListParent = 3,
        }

        /// <summary>
        /// Indices into the children of the deck base UI object. Index 3 is not referenced here.
        /// </summary>
        private enum DeckBaseUIParts
        {
            kKingdomDonationInfoButton = 1,
            kSortCardDataButtonParent = 2,
            kLikeResetButtonForKing = 4,
        }

        /// <summary>
        /// Indices into the children of the like-reset parent. The normal and disabled buttons are
        /// separate objects, and SetUI shows at most one of them.
        /// </summary>
        private enum LikeResetButtonType 
        {
            kNormal = 1,
            kDisable = 2,
        }

        private enum CardListParts
        {
            kGrid = 1,
        }

        /// <summary>
        /// Resource path of the prefab that CreateCardInfoItem instantiates for each card slot.
        /// </summary>
        private const string CARD_INFO_ITEM = "ListItem/DeckCardInfoForKingdom";
        /// <summary>
        /// Extra margin subtracted when SelectCardItem scrolls down to an item below the visible
        /// area.
        /// </summary>
        private const float CARD_BUTTON_SIZE = 100f;

        private UIPanel _scrollViewPanel = null;
        private UIScrollView _scrollView = null;
        private SpringPanel _scrollViewSpringPanel = null;

        private SortCardDataButton _sortCardDataButton = null;
        private UIButton _cardLikeResetButton = null;
        private UIButton _cardLikeResetDisableButton = null;

        private GameObject _ownedCardListParent = null;
        private UIGrid _ownedCardListGrid = null;
        /// <summary>
        /// Filled from the values of the kingdom's card dictionary. Its order is whatever the sort
        /// button leaves after SortAllCardDataList, and index i is drawn by _ownedCardList[i].
        /// </summary>
        private List<CardData> _ownedCardDataList = new List<CardData>();
        /// <summary>
        /// Pooled widgets for the owned grid. They are never destroyed: SetCardObjectList grows the
        /// pool or hides the spare entries.
        /// </summary>
        private List<KingdomCardInfoItem> _ownedCardList = new List<KingdomCardInfoItem>();

        private GameObject _notFoundCardListParent = null;
        private UIGrid _notFoundCardListGrid = null;
        /// <summary>
        /// Placeholder KingdomCardData entries, one for each table key that the kingdom's card
        /// dictionary lacks. KingdomCardBuy accepts only cards that are still in this list.
        /// </summary>
        private List<CardData> _notFoundCardDataList = new List<CardData>();
        private List<KingdomCardInfoItem> _notFoundCardList = new List<KingdomCardInfoItem>();
        
        private UIMultiPurposeObject _kingdomDonationToolTip = null;
        
        private TableKingdomData _kingdomTableData = null;
        private TableKingdomInfoData _kingdomInfoTableData = null;
        private KingdomData _kingdomData = null;
        
        /// <summary>
        /// Per-rarity donation limits read from the custom donation table. A null value hides the
        /// tooltip in SetKingdomDonationToolTip.
        /// </summary>
        private Dictionary<CardRarity, TableCustomDataManager.KingdomDonationData.DonationData> _kingdomUserDonationLimitDataDictionary = null;
        /// <summary>
        /// Per-rarity counts of what this user has donated. It may be null, and readers then treat
        /// each count as 0.
        /// </summary>
        private Dictionary<CardRarity, int> _kingdomUserDonationCountDictionary = null;
        
        private int _kingdomUserDailyTotalDonationLimitCount = 0;
        private int _kingdomUserDailyTotalDonationCount = 0;

        /// <summary>
        /// The only highlighted slot, or null. It is set and cleared only through SelectCardItem
        /// and DeselectCurrentItem.
        /// </summary>
        private KingdomCardInfoItem _currentSelectItem = null;

        /// <summary>
        /// Card and cost remembered by KingdomCardBuyButtonClickAction so that KingdomCardBuy, run
        /// later from the popup's OK button, knows what to buy.
        /// </summary>
        private CardData _currentKingdomBuyCardData = null;
        private int _currentKingdomCardBuyCost = 0;

        /// <summary>
        /// Local y of the scroll panel at initialization. It is the baseline for resetting the
        /// scroll and for computing item offsets in SelectCardItem.
        /// </summary>
        private float _firstLinePosY = 0f;
        /// <summary>
        /// Toggled by the info button and cleared by clicking the tooltip itself. It is read on
        /// each SetKingdomDonationToolTip call, so it survives refreshes.
        /// </summary>
        private bool _isKingdomToolTipActive = false;

        protected override void OnInitialize ()
        {
            // Every lookup here goes by child index, using the enums above. A layout whose
            // children are reordered would bind the wrong objects or fail.
            _scrollViewPanel = parts[ (int)Parts.kDragPanel].GetComponent<UIPanel>();
            _firstLinePosY = _scrollViewPanel.transform.localPosition.y;
            _scrollView = _scrollViewPanel.GetComponent<UIScrollView>();
            // Any drag that finishes clears the current selection through ScrollFinish.
            _scrollView.onDragFinished = ScrollFinish;
            
            _scrollViewSpringPanel = _scrollView.GetComponent<SpringPanel>();
            
            // OpenView and SelectCardItem drive the scroll through this SpringPanel, so one is
            // added if the object does not already carry one.
            if (_scrollViewSpringPanel == null)
            {
                _scrollViewSpringPanel = _scrollView.gameObject.AddComponent<SpringPanel>();
            }

            var dragPanelParts = TREE.GetChildList<GameObject>(_scrollView.gameObject);
            var deckBaseUIParts = TREE.GetChildList<GameObject>(dragPanelParts[(int)DragPanelParts.kDeckBaseUI]);
            var kingdomDonationInfoButton = deckBaseUIParts[(int)DeckBaseUIParts.kKingdomDonationInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(kingdomDonationInfoButton.onClick, InfoButtonClick);
            
            _sortCardDataButton = deckBaseUIParts[(int)DeckBaseUIParts.kSortCardDataButtonParent].GetComponentInChildren<SortCardDataButton>();
            _sortCardDataButton.Initialize(SortCardDataButton.SortCardDataButtonType.kKingdom);
            _sortCardDataButton.SetSortButtonClickAction(SortCardDataButtonClick);

            var likeResetParent = deckBaseUIParts[(int)DeckBaseUIParts.kLikeResetButtonForKing];
            // The variable is reused for the children of the like-reset parent, which are indexed
            // by LikeResetButtonType.
            deckBaseUIParts = TREE.GetChildList<GameObject>(likeResetParent);
            _cardLikeResetButton = deckBaseUIParts[(int)LikeResetButtonType.kNormal].GetComponent<UIButton>();
            EventDelegate.Add(_cardLikeResetButton.onClick, CardLikeResetButtonClick);
            _cardLikeResetDisableButton = deckBaseUIParts[(int)LikeResetButtonType.kDisable].GetComponent<UIButton>();
            // Both the enabled and the disabled reset buttons call the same handler. The handler
            // itself shows a message when there are no likes to reset.
            EventDelegate.Add(_cardLikeResetDisableButton.onClick, CardLikeResetButtonClick);

            _ownedCardListParent = dragPanelParts[(int)DragPanelParts.kOwnedCardList];
            var ownedCardListParts = TREE.GetChildList<GameObject>(_ownedCardListParent);
            _ownedCardListGrid = ownedCardListParts[(int)CardListParts.kGrid].GetComponent<UIGrid>();
            
            _notFoundCardListParent = dragPanelParts[(int)DragPanelParts.kNotFoundCardListParent];
            var notFoundCardListParts = TREE.GetChildList<GameObject>(_notFoundCardListParent);
            _notFoundCardListGrid = notFoundCardListParts[(int)CardListParts.kGrid].GetComponent<UIGrid>();
            
            var kingdomDonationToolTipButton = parts[(int)Parts.kKingdomDonationInfoToolTip].GetComponent<UIButton>();
            // The tooltip object is also a button. Clicking it closes the tooltip through
            // KingdomDonationToolTipButtonClick.
            EventDelegate.Add(kingdomDonationToolTipButton.onClick, KingdomDonationToolTipButtonClick);
            _kingdomDonationToolTip = parts[(int)Parts.kKingdomDonationInfoToolTip].GetComponent<UIMultiPurposeObject>();
            _kingdomDonationToolTip.Initialize();

            var backButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(backButton.onClick, BackButtonClick);

            // This fixed row supplies newMemberKingdomDonationLimitTime to SetCardListUI.
            _kingdomTableData = TableKingdom.GetData(1);
        }

        public override void OpenView ()
        {
            base.OpenView();
            // SetData must run before RefreshView, because SetUI reads the lists and donation
            // counts that SetData fills.
            SetData();
            RefreshView();

            // 다시 보이게 될 때 스크롤을 리셋 한다
            _scrollViewSpringPanel.target = Vector3.up * _firstLinePosY;
            // The very high strength makes the spring reach the first-line position almost at
            // once, so the view reopens at the top instead of scrolling there.
            _scrollViewSpringPanel.strength = 100000f;
            _scrollViewSpringPanel.enabled = true;
        }

        public override void CloseView ()
        {
            // Clears the highlight before the view hides, so reopening does not show a stale
            // selection.
            DeselectCurrentItem();
            _scrollView.ResetPosition();
            base.CloseView();
        }

        /// <summary>
        /// Redraws from the data already held. It does not reload it, so callers that change data
        /// on the server call SetData first where counts must change.
        /// </summary>
        public void RefreshView ()
        {
            SetUI();
            
            // The lists were just rebound, so the still-selected item is marked as selected again.
            if( _currentSelectItem != null)
                _currentSelectItem.SelectSlot( true);
        }

        private void DeselectCurrentItem ()
        {
            if (_currentSelectItem == null)
                return;
            
            _currentSelectItem.SelectSlot( false);
            _currentSelectItem = null;
        }

        private void SetData ()
        {
            // 킹덤 정보
            ulong userKingdomNo = StorageUser.instance.userData.GetUserKingdomNo();
            // Every later step reads this KingdomData, and null checks elsewhere guard on it.
            _kingdomData = KingdomDataPoolManager.instance.GetKingdomData( userKingdomNo );

            var userNo = StorageUser.instance.userNo;

            var kingdomLevel = _kingdomData.kingdomLevel;
            // This info row, chosen by kingdom level, supplies the per-rarity upgrade limits in
            // KingdomCardUpgradeButtonClick.
            _kingdomInfoTableData = TableKingdomInfo.GetData(kingdomLevel);
            
            //소유하고 있는 카드
            System.Collections.IDictionaryEnumerator kingdomCardDataEnumerator = null;
            KingdomCardData kingdomCardData = null;
            _ownedCardDataList.Clear();
            // The non-generic enumerator yields each dictionary value, cast with as to
            // KingdomCardData.
            kingdomCardDataEnumerator = _kingdomData.kingdomCardDataDictionary.GetEnumerator();
            while( kingdomCardDataEnumerator.MoveNext())
            {
                kingdomCardData = kingdomCardDataEnumerator.Value as KingdomCardData;
                _ownedCardDataList.Add( kingdomCardData);
            }

            // 찾지 못한 카드		사전체크 리스트 - 킹덤 로컬 카드
            _notFoundCardDataList.Clear();
            var tableControlKingdomUnitData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitKingdomLvData>(TableCustomDataManager.TableCustomDataType.kKingdomUnitKingdomLv);
            kingdomCardDataEnumerator = tableControlKingdomUnitData.GetEnumerator();
            var cardOriginTableNo = 0;

            while( kingdomCardDataEnumerator.MoveNext())
            {
                // The table key is treated as a card origin table number and cast to ulong to
                // match the kingdom dictionary's keys. A key found there means the card is owned
                // and gets no placeholder.
                cardOriginTableNo = (int)kingdomCardDataEnumerator.Key;

                if( _kingdomData.kingdomCardDataDictionary.ContainsKey( (ulong)cardOriginTableNo) == false)
                {
                    const int DEFAULT_KINDOM_CARD_LEVEL = 1;
                    
                    // A placeholder at level 1, so the not-found grid can draw a card that the
                    // kingdom does not have.
                    var data = new KingdomCardData( cardOriginTableNo, DEFAULT_KINDOM_CARD_LEVEL, 0, 0, 1);
                    _notFoundCardDataList.Add( data);
                }
            }

            var tableControlKingdomDonationData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomDonationData>(TableCustomDataManager.TableCustomDataType.kKingdomDonationData);
            // Also returns the daily total limit through the out parameter. For example, a limit
            // of 10 with 3 donated today leaves 7, which both the tooltip and SetCardListUI read.
            _kingdomUserDonationLimitDataDictionary = tableControlKingdomDonationData.GetDonationLimitDataDictionary(DonationType.Kingdom, LadderTier.NONE, out _kingdomUserDailyTotalDonationLimitCount);
            _kingdomUserDonationCountDictionary = StorageUser.instance.userData.kingdomPrivateUserData.GetDonationCountDictionary();
            _kingdomUserDailyTotalDonationCount = StorageUser.instance.userData.kingdomPrivateUserData.GetDonationDailyTotalCount(DonationType.Kingdom);

            // Both lists are handed by reference to the sort button, which clears its old lists
            // first and then sorts. SetCardListUI reads these same fields afterwards, so the
            // sorted order is the display order.
            _sortCardDataButton.ClearAllCardDataList();
            _sortCardDataButton.AddCardDataList( ref _ownedCardDataList);
            _sortCardDataButton.AddCardDataList( ref _notFoundCardDataList);
            _sortCardDataButton.SortAllCardDataList();
        }
        
        /// <summary>
        /// Returns true as soon as any owned card has a like count above 0. It decides which reset
        /// button a king sees and blocks a reset when there is nothing to reset.
        /// </summary>
        private bool HasKingdomCardLike()
        {
            KingdomCardData kingdomCardData = null;

            for (var index = 0; index < _ownedCardDataList.Count; index++)
            {
                kingdomCardData = _ownedCardDataList[index] as KingdomCardData;

                if (kingdomCardData.like > 0)
                    return true;
            }

            return false;
        }

        private void SetUI()
        {
            QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUISingleData( FixedUI.InfoType.kKingdomPoint, 0);

            SetCardListUI();
            
            // Only kings see a like-reset button. The active one is the enabled button if any card
            // is liked, and otherwise the disabled one.
            var isKing = StorageUser.instance.userData.kingdomUserData.memberType == KingdomMemberType.King;

            if (isKing)
            {
                var hasCardLike = HasKingdomCardLike();
                _cardLikeResetButton.gameObject.SetActive(hasCardLike);
                _cardLikeResetDisableButton.gameObject.SetActive(!hasCardLike);
            }
            else
            {
                _cardLikeResetButton.gameObject.SetActive(false);
                _cardLikeResetDisableButton.gameObject.SetActive(false);
            }

            var position = Vector3.zero;
            // Places the not-found list directly below the owned list. The owned list's height
            // comes from its row count, so an empty owned list puts both parents at the same y.
            var posY = _ownedCardListParent.transform.localPosition.y;
            posY -= GetCardListHeight( _ownedCardListGrid, _ownedCardDataList.Count);
            
            position = _notFoundCardListParent.transform.localPosition;
            position.y = posY;
            _notFoundCardListParent.transform.localPosition = position;
            
            posY -= GetCardListHeight( _notFoundCardListGrid, _notFoundCardDataList.Count);

            SetKingdomDonationToolTip();
        }

        /// <summary>
        /// 킹덤 기부 정보 툴팁 세팅
        /// </summary>
        private void SetKingdomDonationToolTip()
        {
            // When data is missing the tooltip is hidden whether or not it was toggled on.
            if (_kingdomData == null)
            {
                QUADABEX.Debug.LogError("[KingdomNotFoundCardView] SetKingdomDonationToolTip, _kingdomData is null");
                _kingdomDonationToolTip.gameObject.SetActive(false);
                return;
            }

            if (_kingdomUserDonationLimitDataDictionary == null)
            {
                QUADABEX.Debug.LogError("[KingdomNotFoundCardView] SetKingdomDonationToolTip, _kingdomUserDonationUnitTableDataDictionary is null");
                _kingdomDonationToolTip.gameObject.SetActive(false);
                return;
            }
            
            // The active flag decides visibility. Texts are rebuilt only while the tooltip is
            // shown.
            _kingdomDonationToolTip.gameObject.SetActive(_isKingdomToolTipActive);

            if (_isKingdomToolTipActive)
            {
                List<string> strings = new List<string>();
               
                // The first text is remaining over limit for the day. For example, a limit of 10
                // with 3 used gives "7/10".
                string donationEnableCount = (_kingdomUserDailyTotalDonationLimitCount - _kingdomUserDailyTotalDonationCount) + "/" + _kingdomUserDailyTotalDonationLimitCount;
                strings.Add(donationEnableCount);
                
                //-- 카드 기부 표시
                int current = 0;
                int max = 0;
                // Adds one "current/max" text per rarity from Normal up to Max - 1, in enum order.
                // A rarity with no entry in either dictionary shows "0/0".
                for (CardRarity rarity = CardRarity.Normal; rarity <= CardRarity.Max - 1; rarity++)
                {
                    current = 0;
                    max = 0;
            
                    //-- 현재 유저가 기본한 수치
                    if (_kingdomUserDonationCountDictionary != null && _kingdomUserDonationCountDictionary.ContainsKey(rarity) == true)
                    {
                        current = _kingdomUserDonationCountDictionary[rarity];
                    }
            
                    //-- 설정된 기부 가능 수치
                    if (_kingdomUserDonationLimitDataDictionary.ContainsKey(rarity) == true)
                    {
                        max = _kingdomUserDonationLimitDataDictionary[rarity].donationCardRarityMaxCount;
                    }

                    var string1 = current + "/" + max;
                    strings.Add(string1);
                }
                
                //--카드 좋아요
                strings.Add(StorageUser.instance.userData.kingdomPrivateUserData.kingdomLikeLeftCount.ToString());
                
                _kingdomDonationToolTip.SetTexts(strings.ToArray());
                _kingdomDonationToolTip.SetUI();
            }
        }

        /// <summary>
        /// Every new slot is wired to this view's handlers here, and this is the only place slots
        /// are created. Reused slots keep these bindings.
        /// </summary>
        private KingdomCardInfoItem CreateCardInfoItem (Transform parent)
        {
            var go = ResourceLoader.CreatePrefab(CARD_INFO_ITEM, parent, false);
            var cardInfoItem = go.GetComponent<KingdomCardInfoItem>();
            cardInfoItem.Initialize();
            cardInfoItem.SetInfoButtonClickAction(KingdomCardInfoButtonClickAction);
            cardInfoItem.SetLikeButtonClickAction(KingdomCardLikeButtonClickAction);
            cardInfoItem.SetLikeCancelButtonClickAction(KingdomCardLikeCancelButtonClickAction);
            cardInfoItem.SetDonateButtonClickAction(KingdomCardDonateButtonClick);
            cardInfoItem.SetCardBuyButtonClickAction(KingdomCardBuyButtonClickAction);
            cardInfoItem.SetSlotEventDelegate(new EventDelegate(SelectCardItem));
            return cardInfoItem;
        }
        
        /// <summary>
        /// Returns rows times cell height, with rows rounded up. For example, 7 cards with
        /// maxPerLine 4 give (7 - 1) / 4 + 1 = 2 rows. Zero cards give height 0.
        /// </summary>
        private float GetCardListHeight (UIGrid grid, int dataCount)
        {
            if (dataCount == 0)
                return 0f;

            var line = (dataCount - 1) / grid.maxPerLine;
            line = line + 1;
            return line * grid.cellHeight;
        }

        /// <summary>
        /// Makes the widget pool exactly as long as the data list in terms of visible entries. With
        /// 5 cards and 3 widgets, the 3 are activated and 2 are created. With 2 cards and 5
        /// widgets, the first 2 are activated and entries 2 to 4 are hidden. Callers can then index
        /// widgets up to dataList.Count - 1.
        /// </summary>
        private void SetCardObjectList (List<CardData> dataList, List<KingdomCardInfoItem> cardObjectList, Transform parent)
        {
            var differenceCount = dataList.Count - cardObjectList.Count;
            var usedCount = differenceCount >= 0 ? cardObjectList.Count : dataList.Count;

            for (var index = 0; index < usedCount; index++)
            {
                cardObjectList[index].gameObject.SetActive( true);
            }

            if (differenceCount == 0)
                return;

            if (differenceCount > 0)
            {
                for (var index = 0; index < differenceCount; index++)
                {
                    cardObjectList.Add( CreateCardInfoItem(parent));
                }
            }
            else
            {
                for (var index = dataList.Count; index < cardObjectList.Count; index++)
                {
                    cardObjectList[index].gameObject.SetActive( false);
                }
            }
        }

        private void SetCardListUI ()
        {
            KingdomCardInfoItem kingdomCardInfoItem = null;
            var isTimeOver = false;
            // New members cannot donate until newMemberKingdomDonationLimitTime seconds after
            // joining. isTimeOver tells each slot whether that time has passed by lobby server
            // time.
            var kingdomJoinTime = Util.ConvertUnixTimeToDateTime(StorageUser.instance.userData.kingdomUserData.kingdomJoinTime);
            isTimeOver = ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, kingdomJoinTime.AddSeconds(_kingdomTableData.newMemberKingdomDonationLimitTime));

            // 소유하고 있는 카드
            SetCardObjectList(_ownedCardDataList, _ownedCardList, _ownedCardListGrid.transform);
            {
                KingdomCardData kingdomCardData = null;
                var kingdomLikeLeftCount = StorageUser.instance.userData.kingdomPrivateUserData.kingdomLikeLeftCount;
                var isKingdomLeader = StorageUser.instance.userData.kingdomUserData.memberType == KingdomMemberType.King;

                for (var index = 0; index < _ownedCardDataList.Count; index++)
                {
                    kingdomCardData = _ownedCardDataList[index] as KingdomCardData;
                    kingdomCardInfoItem = _ownedCardList[index];

                    var wealthTableNo = kingdomCardData.originTableNo;
                    var donationRemainCount = 0;
                    
                    //이룬 킹덤에서 기부 가능 수가 0 개이상이면 기부 넘어가는 버튼 활성화
                    if (_kingdomUserDailyTotalDonationLimitCount > _kingdomUserDailyTotalDonationCount)
                    {
                        var tableCardData = TableCard.GetData(wealthTableNo);

                        if (tableCardData != null)
                        {
                            var cardRarity = tableCardData.rarity;

                            if (_kingdomUserDonationLimitDataDictionary.ContainsKey(cardRarity))
                            {
                                donationRemainCount = _kingdomUserDonationLimitDataDictionary[cardRarity].donationCardRarityMaxCount;

                                if (_kingdomUserDonationCountDictionary != null && _kingdomUserDonationCountDictionary.ContainsKey(cardRarity) == true)
                                {
                                    donationRemainCount = donationRemainCount - _kingdomUserDonationCountDictionary[cardRarity];
                                }
                            }
                        }
                    }

                    //카드 소유 수량 찾기
                    var wealthCount = 0;
                    // How many copies of this card the user personally holds, or 0 if none. It
                    // goes to the slot together with the remaining donation count.
                    var data = StorageUser.instance.GetCardDataByOriginTableNo(wealthTableNo);
                    if (data != null)
                    {
                        wealthCount = data.quantity;
                    }
                    
                    kingdomCardInfoItem.SetDonationRemainingData(donationRemainCount, wealthCount, isTimeOver);
                    kingdomCardInfoItem.SetUserLeftLikeCount(kingdomLikeLeftCount);

                    // Kings get a different slot type from members, both for owned cards here and
                    // for not-found cards below.
                    var cardTypeForKing = isKingdomLeader ? KingdomCardInfoItem.CardInfoItemType.kKingdomDonationForKing : KingdomCardInfoItem.CardInfoItemType.kKingdomDonation;
                    kingdomCardInfoItem.SetData(kingdomCardData, cardTypeForKing, 0);
                }

                _ownedCardListGrid.Reposition();
                // An empty list hides its whole section, header included.
                _ownedCardListParent.SetActive(_ownedCardDataList.Count != 0);
            }

            // 찾지 못한 카드
            SetCardObjectList(_notFoundCardDataList, _notFoundCardList, _notFoundCardListGrid.transform);
            {
                var isKing = StorageUser.instance.userData.kingdomUserData.memberType == KingdomMemberType.King;
                var cardTypeForKing = isKing ?  KingdomCardInfoItem.CardInfoItemType.kKingdomNotFoundForKing : KingdomCardInfoItem.CardInfoItemType.kKingdomNotFound;
                
                for( var index = 0; index < _notFoundCardDataList.Count; index++)
                {
                    kingdomCardInfoItem = _notFoundCardList[index];
                    kingdomCardInfoItem.SetData(_notFoundCardDataList[index], cardTypeForKing, 0);
                }
                
                _notFoundCardListGrid.Reposition();
                _notFoundCardListParent.SetActive( _notFoundCardDataList.Count != 0);
            }
        }

        private void BattleInfoViewButtonClick()
        {
            // Opens the battle info view and asks BackButton to remove the entries for this view
            // and the card list view.
            var kingdomBattleInfoView = ContentsUIBase.GetView(UIViewNo.kKingdomBattleInfoView);
            kingdomBattleInfoView.OpenView();

            MonoSingleton<BackButton>.instance.RemoveView(UIViewNo.kKingdomCardDetailView, UIViewNo.kKingdomCardListView);
        }

        private void InfoButtonClick()
        {
            _isKingdomToolTipActive = !_isKingdomToolTipActive;
            SetKingdomDonationToolTip();
        }

        private void SortCardDataButtonClick ()
        {
            // Sorting reorders the lists that the widgets are bound to, so the old selection is
            // cleared before redrawing.
            DeselectCurrentItem();
            RefreshView();
        }

        /// <summary>
        /// 좋아요 리셋버튼
        /// </summary>
        private void CardLikeResetButtonClick()
        {
            if (_kingdomData == null)
                return;
            
            if (StorageUser.instance.userData.kingdomUserData == null)
                return;

            //--킹이 아닐 경우 리턴
            if (StorageUser.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(418), 0.75f);
                return;
            }

            if (!HasKingdomCardLike())
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(852), 0.75f);
                return;
            }
            
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                TableUIString.GetUIString(404),
                TableUIString.GetUIString(107),
                TableUIString.GetUIString(311),
                RequestKingdomCardLikeReset,
                string.Empty);
        }

        /// <summary>
        /// Runs later, from the popup, so the kingdom and king checks are made again against the
        /// data as it is at that moment.
        /// </summary>
        private void RequestKingdomCardLikeReset()
        {
            if (_kingdomData == null)
                return;
            
            if (StorageUser.instance.userData.kingdomUserData == null)
                return;

            //--킹이 아닐 경우 리턴
            if (StorageUser.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
            {
                QUADABEX.MonoSingleton<FENNODEX.ToastMessage>.instance.SetMessage( QUADABEX.TableUIString.GetUIString( 418), 0.75f);
                return;
            }
            
            // On success, the selection is cleared and the view redrawn before a toast is shown.
            GameInfoNetManager.instance.RequestKingdomCardLikeReset(_kingdomData.kingdomNo, () =>
            {
                DeselectCurrentItem();
                RefreshView();
                QUADABEX.MonoSingleton<FENNODEX.ToastMessage>.instance.SetMessage( QUADABEX.TableUIString.GetUIString( 419), 0.75f);
            });
        }

        private void KingdomDonationToolTipButtonClick ()
        {
            _isKingdomToolTipActive = false;
            SetKingdomDonationToolTip();
        }

        private void BackButtonClick()
        {
            MonoSingleton<BackButton>.instance.RunBackButton();
        }

        private void ScrollFinish ()
        {
            DeselectCurrentItem();
        }

        /// <summary>
        /// Clicking the selected slot again deselects it, and clicking another slot moves the
        /// selection. In both cases the clicked item is then scrolled into view.
        /// </summary>
        private void SelectCardItem ()
        {
            var selectItem = KingdomCardInfoItem.current;

            if (_currentSelectItem == null)
            {
                _currentSelectItem = selectItem;
                _currentSelectItem.SelectSlot( true);
            }
            else
            {
                var previousSelectItem = _currentSelectItem;
                DeselectCurrentItem();

                // Reached only when a different slot was clicked. The second DeselectCurrentItem
                // then finds nothing selected and returns.
                if (previousSelectItem != selectItem)
                {
                    DeselectCurrentItem();
                    _currentSelectItem = selectItem;
                    _currentSelectItem.SelectSlot( true);
                }
            }

            // currentPosY is how far the panel has moved from its first-line position.
            var currentPosY = _scrollViewPanel.transform.localPosition.y - _firstLinePosY;
            var selectItemPosY = 0f;
            
            // The item's offset in the content is its list parent's y plus its y inside the grid
            // scaled by the grid's scale. The not-found grid's scale and cell height are used for
            // items of either list.
            selectItemPosY += selectItem.transform.parent.parent.localPosition.y;
            selectItemPosY += selectItem.transform.localPosition.y * _notFoundCardListGrid.transform.localScale.y;

            // If the item lies below the visible bottom, the spring scrolls so that the item sits
            // near the bottom edge, with one cell height and CARD_BUTTON_SIZE as margin. If it
            // lies above the current top, the spring aligns it with the top. The lower strength of
            // 15 makes the move visibly animated.
            if ((currentPosY + _scrollViewPanel.GetViewSize().y - _notFoundCardListGrid.cellHeight) < -selectItemPosY)
            {
                _scrollViewSpringPanel.target = Vector3.down * (selectItemPosY - _firstLinePosY + _scrollViewPanel.GetViewSize().y - _notFoundCardListGrid.cellHeight - CARD_BUTTON_SIZE);
                _scrollViewSpringPanel.strength = 15f;
                _scrollViewSpringPanel.enabled = true;
            } 
            else if (currentPosY > -selectItemPosY)
            {
                _scrollViewSpringPanel.target = Vector3.down * (selectItemPosY - _firstLinePosY);
                _scrollViewSpringPanel.strength = 15f;
                _scrollViewSpringPanel.enabled = true;
            }
        }

        /// <summary>
        /// Kings always get the plain info popup. Members get one of two variants depending on
        /// whether table115Link is set (not -1), and nothing opens if the card has no table row.
        /// The popup's actions route upgrade and special clicks back to this view.
        /// </summary>
        private void KingdomCardInfoButtonClickAction(CardData cardData, KingdomCardInfoItem.CardInfoItemType cardInfoItemType)
        {
            if( cardData == null)
                return;
            
            UIPopupNo popupNo = UIPopupNo.kNone;
            var isKing = StorageUser.instance.userData.kingdomUserData.memberType == KingdomMemberType.King;

            if (isKing)
            {
                popupNo = UIPopupNo.kKingdomCardInfoPopup;
            }
            else
            {
                //-- 테이블 없으면 리턴
                var tableCardData = TableCard.GetData(cardData.originTableNo);
                if (tableCardData == null)
                    return;

                //-- 일반 멤버
                var isMultipleForms = tableCardData.table115Link != -1;

                popupNo = isMultipleForms ? UIPopupNo.kKingdomCardInfoPopupWithUpgrade : UIPopupNo.kKingdomCardInfoPopupWithGuide;
            }

            var cardInfoPopup = PopupBase.GetPopup<KingdomCardInfoPopup>(popupNo);
            cardInfoPopup.OpenDefaultPopup();
            cardInfoPopup.SetData(cardData, cardInfoItemType);
            cardInfoPopup.SetAction(null, KingdomCardUpgradeButtonClick, KingdomCardSpecialButtonClickAction);
        }
        
        /// <summary>
        /// 킹덤 카드 좋아요 버튼 클릭
        /// </summary>
        /// <param name="cardData"></param>
        private void KingdomCardLikeButtonClickAction(CardData cardData)
        {
            ProcessKingdomCardLike(cardData, true);
        }

        /// <summary>
        /// 킹덤 카드 좋아요 취소 버튼 클릭
        /// </summary>
        /// <param name="cardData"></param>
        private void KingdomCardLikeCancelButtonClickAction(CardData cardData)
        {
            ProcessKingdomCardLike(cardData, false);
        }
        
        /// <summary>
        /// Only cards in the owned list can be liked or unliked, so a not-found placeholder is
        /// ignored here. The success callback only redraws and does not call SetData.
        /// </summary>
        private void ProcessKingdomCardLike(CardData cardData, bool isLike)
        {
            if (cardData == null)
                return;

            var kingdomCardData = cardData as KingdomCardData;

            if( _ownedCardDataList.Contains( kingdomCardData) == false)
                return;
            
            if (_kingdomData == null)
                return;

            GameInfoNetManager.instance.RequestKingdomCardLike(_kingdomData.kingdomNo, cardData.originTableNo, isLike, (() =>
            {
                RefreshView();

                //-- 좋아요 토스트
                if (isLike)
                {
                    FENNODEXUtil.OnToastMessageAndEffectSound(String.Format(QUADABEX.TableUIString.GetUIString(415), cardData.cardTableData.name), "Sound/Se/", "success_sound");
                }
            }));
        }

        /// <summary>
        /// 킹덤 카드 기부 버튼 클릭
        /// </summary>
        /// <param name="cardData"></param>
        private void KingdomCardDonateButtonClick(CardData cardData, Vector3 wordlPosition, int quantity)
        {
            if (cardData == null)
                return;

            var kingdomCardData = cardData as KingdomCardData;

            if( _ownedCardDataList.Contains( kingdomCardData) == false)
                return;
            
            if (_kingdomData == null)
                return;

            GameInfoNetManager.instance.RequestKingdomCardDonate( _kingdomData.kingdomNo, cardData.originTableNo, quantity, (() =>
            {
                SetData();
                RefreshView();
                QUADABEX.MonoSingleton<FENNODEX.ToastMessage>.instance.SetMessage( string.Format( QUADABEX.TableUIString.GetUIString( 416), cardData.cardTableData.name), 0.75f);
            }));
        }
        
        /// <summary>
        /// 킹덤 카드 구매 버튼 클릭
        /// </summary>
        /// <param name="cardData"></param>
        /// <param name="cardUnlockCost"></param>
        private void KingdomCardBuyButtonClickAction(CardData cardData, int cardUnlockCost)
        {
            if (StorageUser.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
                return;

            _currentKingdomBuyCardData = cardData;
            _currentKingdomCardBuyCost = cardUnlockCost;
            
            var message = string.Format(TableUIString.GetUIString(66), cardData.cardTableData.name);

            var popup = PopupBase.GetPopup<UIMultiPurposePopup>(UIPopupNo.kKingdomItemBuyPopup);
            popup.OpenDefaultPopup();
            popup.SetTexts(message, Util.GetPriceStringFromValue(_currentKingdomCardBuyCost));
            popup.SetSpriteNames("kingdom_point_icon_2");
            popup.SetOkButtonAction(KingdomCardBuy);
            popup.SetUI();
        }

        /// <summary>
        /// Buys only if the stored card is still in the not-found list and the kingdom's point
        /// balance covers the cost. For example, a balance of 300 against a cost of 500 shows the
        /// failure toast and sends no request.
        /// </summary>
        private void KingdomCardBuy()
        {
            if (_currentKingdomBuyCardData == null)
                return;

            // _notFoundCardDataList에 없으면 조작 시도 -> 이런 일은 없어야 한다
            if (!_notFoundCardDataList.Contains(_currentKingdomBuyCardData))
                return;

            //-- 킹덤 재화가 부족하면 리턴
            if (_kingdomData.GetKingdomWealthQuantity(WealthType.KingdomPoint) < (ulong)_currentKingdomCardBuyCost)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(String.Format(QUADABEX.TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(WealthType.KingdomPoint)), "Sound/Se/", "failure_sound");
                return;
            }

            // The request sends the card's tableNo. The callback rebuilds the data and calls SetUI
            // directly, since the selection has just been cleared.
            GameInfoNetManager.instance.RequestKingdomCardBuy(_kingdomData.kingdomNo, _currentKingdomBuyCardData.tableNo, () =>
            {
                DeselectCurrentItem();
                SetData();
                SetUI();
                FENNODEXUtil.OnToastMessageAndEffectSound(String.Format(QUADABEX.TableUIString.GetUIString(417), _currentKingdomBuyCardData.cardTableData.name), "Sound/Se/", "success_sound");
            });
        }

        /// <summary>
        /// 킹덤 카드 레벨업 버튼 클릭
        /// </summary>
        /// <param name="cardData"></param>
        private void KingdomCardUpgradeButtonClick(CardData cardData)
        {
            if (_kingdomData == null)
                return;
            
            if (StorageUser.instance.userData.kingdomUserData == null)
                return;

            //-- 킹이 아닐 경우 리턴
            if (StorageUser.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
            {
                QUADABEX.MonoSingleton<FENNODEX.ToastMessage>.instance.SetMessage( QUADABEX.TableUIString.GetUIString( 418), 0.75f);
                return;
            }
            
            //-- 등급별 제한 확인
            var upgradeLimit = 0;
            switch (cardData.cardTableData.rarity)
            {
                case CardRarity.Normal:
                    upgradeLimit = _kingdomInfoTableData.normalCardUpgradeLimit;
                    break;
                case CardRarity.Rare:
                    upgradeLimit = _kingdomInfoTableData.rareCardUpgradeLimit;
                    break;
                case CardRarity.Unique:
                    upgradeLimit = _kingdomInfoTableData.uniqueCardUpgradeLimit;
                    break;
                case CardRarity.Hero:
                    upgradeLimit = _kingdomInfoTableData.heroCardUpgradeLimit;
                    break;
                case CardRarity.Legend:
                    upgradeLimit = _kingdomInfoTableData.legendCardUpgradeLimit;
                    break;
            }
            
            //레벨업한 카드가 킹덤 카드 업그레이드 레벨보다 높거나 같으면 레벨업 리턴
            if (cardData.level >= upgradeLimit)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(89), "Sound/Se/", "failure_sound");
                return;
            }

            //킹덤 EXP가 최대치를 넘어선다면 확인창 띄움
            if (FENNODEXUtil.IsKingdomMaxLevelExpOverLimit(_kingdomData.kingdomLevel, _kingdomData.kingdomExp))
            {
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                    TableUIString.GetUIString(570),
                    TableUIString.GetUIString(765),
                    string.Empty,
                    () => {
                        RequestKingdomCardLevelUp(cardData);
                    },
                    string.Empty);
            }
            else
            {
                RequestKingdomCardLevelUp(cardData);
            }
        }

        private void RequestKingdomCardLevelUp(CardData cardData)
        {
            // A copy taken before the request, so the level-up popup can compare the old card with
            // the returned one.
            CardData beforeCardData = new CardData(cardData);
            var cardId = (ulong) cardData.originTableNo;
            
            GameInfoNetManager.instance.RequestKingdomCardUpgrade(_kingdomData.kingdomNo, cardId, delegate(CardData responseCardData)
            {
                //-- 카드 정보 팝업 업데이트
                var cardInfoPopup = PopupBase.GetPopup<KingdomCardInfoPopup>(UIPopupNo.kKingdomCardInfoPopup);
                // The info popup is refreshed with the server's card only if GetPopup returns one.
                if (cardInfoPopup != null)
                {
                    cardInfoPopup.Refresh(responseCardData);
                }
                
                //-- 팝업 연출
                var levelUpPopup = PopupBase.GetPopup<CardLevelUpPopup>(UIPopupNo.kCardLevelUpPopup);
                levelUpPopup.OpenSeparatePopup();
                levelUpPopup.SetData(beforeCardData, responseCardData);
                // The FixedUI data is updated only after the level-up popup closes.
                levelUpPopup.SetCloseAfterFunc(delegate () { MonoSingleton<FixedUI>.instance.UpdateUIData(); });

                RefreshView();
            });
        }
        
        /// <summary>
        /// 킹덤 카드 블레싱 버튼 클릭
        /// </summary>
        /// <param name="cardData"></param>
        private void KingdomCardSpecialButtonClickAction(CardData cardData)
        {
            if (_kingdomData == null)
                return;

            var kingdomCardSpecialView = PopupBase.GetPopup<KingdomCardSpecialInfoPopup>(UIPopupNo.kKingdomCardSpecialInfoPopup);

            kingdomCardSpecialView.OpenDefaultPopup();
            kingdomCardSpecialView.SetData(_kingdomData, cardData, false);
            kingdomCardSpecialView.SetCloseAfterFunc(delegate ()
            {
                RefreshView();
            });
        }
    }
}
