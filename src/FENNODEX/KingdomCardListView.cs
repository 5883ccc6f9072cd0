/*
 * Drives the kingdom card donation screen. It lists the kingdom's shared cards with per-card
 * donation allowances, likes and upgrade access, shows kingdom history as a vertical simple-info
 * list through the inherited list viewer, and toggles a donation tooltip. OnInitialize wires
 * buttons and the scroll view once. SetHistoryDataWithOpen fetches history and then calls
 * OpenView, which resolves the user's kingdom and its level table before running SetData and then
 * SetUI. SetData fills the shared card list and donation counts, and SetUI and SetCardListUI read
 * that state into a pooled list of KingdomCardInfoItem slots. Slot callbacks send like, donate and
 * upgrade requests, and their responses call RefreshView, which re-runs SetUI and restores the
 * highlight of _currentSelectItem.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// 킹덤 기부 카드 리스트 뷰.
    /// </summary>
    public class KingdomCardListView : ListViewerBase
    {
        /// <summary>
        /// 킹덤 리스트 부분 좋아요 초기화 버튼.
        /// </summary>
        private UIButton _cardLikeResetButton = null;

        /// <summary>
        /// 킹덤 리스트 부분 좋아요 초기화(디스에이블) 버튼.
        /// </summary>
        private UIButton _cardLikeResetDisableButton = null;

        /// <summary>
        /// 스크롤 뷰 패널.
        /// </summary>
        private UIPanel _cardScrollViewPanel = null;

        /// <summary>
        /// 스크롤 뷰.
        /// </summary>
        private UIScrollView _cardScrollView = null;

        /// <summary>
        /// 스크롤 뷰 스프링 패널.
        /// </summary>
        private SpringPanel _cardScrollViewSpringPanel = null;

        /// <summary>
        /// 카드 목록 그리드.
        /// </summary>
        private UIGrid _kingdomCardListGrid = null;

        /// <summary>
        /// 카드 목록 정렬 버튼.
        /// </summary>
        private SortCardDataButton _sortCardDataButton = null;

        /// <summary>
        /// 킹덤 기부 정보 유아이.
        /// </summary>
        private UIMultiPurposeObject _kingdomDonationToolTip = null;

        /// <summary>
        /// 킹덤 이력 데이터 리스트.
        /// </summary>
        private List<KingdomHistoryData> _kingdomHistoryDataList = null;

        /// <summary>
        /// 킹덤 테이블 데이터.
        /// </summary>
        private TableKingdomData _kingdomTableData = null;

        /// <summary>
        /// 킹덤 정보 테이블 데이터.
        /// </summary>
        private TableKingdomInfoData _kingdomInfoTableData = null;

        /// <summary>
        /// 킹덤 데이터.
        /// </summary>
        private KingdomData _kingdomData = null;

        /// <summary>
        /// 킹덤 카드 정보 아이템 리스트.
        /// </summary>
        private List<KingdomCardInfoItem> _kingdomCardInfoItemList = new List<KingdomCardInfoItem>();

        /// <summary>
        /// 킹덤 카드 데이터 리스트.
        /// </summary>
        private List<CardData> _kingdomCardDataList = new List<CardData>();

        /// <summary>
        /// 킹덤 기부 리미트 데이터.
        /// </summary>
        private Dictionary<CardRarity, TableCustomDataManager.KingdomDonationData.DonationData> _kingdomUserDonationLimitDataDictionary = null;

        /// <summary>
        /// 킹덤 기부 카운트 딕셔너리.
        /// </summary>
        private Dictionary<CardRarity, int> _kingdomUserDonationCountDictionary = null;

        /// <summary>
        /// 킹덤 기부 횟수 제한.
        /// </summary>
        private int _kingdomUserDailyTotalDonationLimitCount = 0;

        /// <summary>
        /// 킹덤 기부 횟수.
        /// </summary>
        private int _kingdomUserDailyTotalDonationCount = 0;

        /// <summary>
        /// 현재 선택 아이템
        /// </summary>
        private KingdomCardInfoItem _currentSelectItem = null;

        /// <summary>
        /// 킹덤 툴팁 활성화.
        /// </summary>
        private bool _isKingdomToolTipActive = false;

        /// <summary>
        /// 스크롤 뷰 시작포지션
        /// </summary>
        private Vector3 _firstLinePos = Vector3.zero;

        /// <summary>
        /// 카드 정보 아이템 프리펩.
        /// </summary>
        private const string CARD_INFO_ITEM = "ListItem/DeckCardInfoForKingdom";

        /// <summary>
        /// 카드 버튼 사이즈.
        /// </summary>
        private const float CARD_BUTTON_SIZE = 100f;

        /// <summary>
        /// 시스템 메시지 카테고리 간 간격 수치.
        /// </summary>
        private const int HISTORY_SIMPLE_INFO_GAP = 50;

        /// <summary>
        /// 파츠.
        /// </summary>
        private enum Parts
        {
            /// <summary>
            /// Parts values index the inherited parts collection, so each number must match that
            /// object's position there; kBattleInfoViewButton is 1 and the next three members
            /// follow as 2, 3 and 4.
            /// </summary>
            kBattleInfoViewButton = 1,
            /// <summary>
            /// 카드 도감 버튼.
            /// </summary>
            kCardViewButton,
            /// <summary>
            /// 정보 버튼.
            /// </summary>
            kInfoButton,
            /// <summary>
            /// 좋아요 초기화 버튼(for King).
            /// </summary>
            kLikeResetButtonForKing,
            /// <summary>
            /// The object at kCardListParent carries the UIPanel and UIScrollView of the card list,
            /// and its child list supplies the grid.
            /// </summary>
            kCardListParent = 10,
            /// <summary>
            /// OnInitialize finds the SortCardDataButton among this parent's children.
            /// </summary>
            kSortCardDataButtonParent = 11,
            /// <summary>
            /// The same object carries both the tooltip's UIButton and its UIMultiPurposeObject, so
            /// tapping the tooltip itself closes it.
            /// </summary>
            kKingdomDonationToolTip = 90,
            /// <summary>
            /// 뒤로가기 버튼
            /// </summary>
            kBackButton = 99
        }

        /// <summary>
        /// Indices into the child list of kLikeResetButtonForKing: kNormal is the usable reset
        /// button and kDisable the greyed one, and SetUI shows at most one of them.
        /// </summary>
        private enum LikeResetButtonType
        {
            kNormal = 1,
            kDisable
        }

        private enum CardListParts
        {
            /// <summary>
            /// Index into the child list of kCardListParent that locates the UIGrid holding the
            /// card slots.
            /// </summary>
            kGrid = 1,
        };

        private enum CardListSortParts
        {
            kLabel = 1,
            kSortButton
        };

        /// <summary>
        /// Runs once to cache components and attach handlers; OpenView, SetUI and the click
        /// handlers all use the cached fields, so they depend on this having run first.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            Dictionary<int, GameObject> tree = null;

            UIButton button = null;
            button = parts[(int)Parts.kBattleInfoViewButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, BattleInfoViewButtonClick);
            button = parts[(int)Parts.kInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, InfoButtonClick);

            // Both reset buttons route to CardLikeResetButtonClick, so pressing the greyed one
            // still reaches the checks there and gets a toast instead of a request.
            tree = TREE.GetChildList<GameObject>(parts[(int)Parts.kLikeResetButtonForKing]);
            _cardLikeResetButton = tree[(int)LikeResetButtonType.kNormal].GetComponent<UIButton>();
            EventDelegate.Add(_cardLikeResetButton.onClick, CardLikeResetButtonClick);
            _cardLikeResetDisableButton = tree[(int)LikeResetButtonType.kDisable].GetComponent<UIButton>();
            EventDelegate.Add(_cardLikeResetDisableButton.onClick, CardLikeResetButtonClick);

            //카드 리스트 드래그 관련 설정
            _cardScrollViewPanel = parts[(int)Parts.kCardListParent].GetComponent<UIPanel>();
            // The panel's starting position is kept so OpenView can spring back to it and
            // SelectCardItem can measure scroll offset from it.
            _firstLinePos = _cardScrollViewPanel.transform.localPosition;

            _cardScrollView = _cardScrollViewPanel.GetComponent<UIScrollView>();
            // Ending a drag clears the selection through ScrollFinish.
            _cardScrollView.onDragFinished = ScrollFinish;

            _cardScrollViewSpringPanel = _cardScrollView.GetComponent<SpringPanel>();
            // A SpringPanel is added when missing, because OpenView and SelectCardItem drive all
            // programmatic scrolling through it.
            if (_cardScrollViewSpringPanel == null)
            {
                _cardScrollViewSpringPanel = _cardScrollView.gameObject.AddComponent<SpringPanel>();
            }

            //카드목록
            tree = TREE.GetChildList<GameObject>(parts[(int)Parts.kCardListParent]);
            _kingdomCardListGrid = tree[(int)CardListParts.kGrid].GetComponent<UIGrid>();

            //정렬 버튼
            _sortCardDataButton = parts[(int)Parts.kSortCardDataButtonParent].GetComponentInChildren<SortCardDataButton>();
            // Configured for the kingdom list; its click action re-renders the list through
            // SortCardDataButtonClick.
            _sortCardDataButton.Initialize(SortCardDataButton.SortCardDataButtonType.kKingdom);
            _sortCardDataButton.SetSortButtonClickAction(SortCardDataButtonClick);

            //기부 정보 버튼
            button = parts[(int)Parts.kKingdomDonationToolTip].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, KingdomDonationToolTipButtonClick);
            // The tooltip's UIMultiPurposeObject is initialized here once;
            // SetKingdomDonationToolTip later only fills its texts and calls SetUI.
            _kingdomDonationToolTip = parts[(int)Parts.kKingdomDonationToolTip].GetComponent<UIMultiPurposeObject>();
            _kingdomDonationToolTip.Initialize();

            //뒤로가기 버튼
            button = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(button.onClick, BackButtonClick);

            //타입 변경
            SetSimpleInfoGap(HISTORY_SIMPLE_INFO_GAP, LineUpType.Vertical);

            //테이블 데이터 가져오기
            _kingdomTableData = TableKingdom.GetData(1);
        }

        /// <summary>
        /// 뷰를 활성화한다.
        /// </summary>
        public override void OpenView()
        {
            // 킹덤 데이터 설정
            ulong userKingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
            // Resolves the user's kingdom from the pool; if it is missing, the method logs and
            // returns before base.OpenView, so the view is not opened.
            _kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(userKingdomNo);
            if (_kingdomData == null)
            {
                Debug.LogError("[KingdomCardView] SetData, _kingdomData is null");
                return;
            }

            int kingdomLevel = _kingdomData.kingdomLevel;
            // The level-specific info table supplies the per-rarity upgrade limits read in
            // KingdomCardUpgradeButtonClick; a missing entry also stops the view from opening.
            _kingdomInfoTableData = TableKingdomInfo.GetData(kingdomLevel);
            if (_kingdomInfoTableData == null)
            {
                Debug.LogError("[KingdomCardListView] OpenView, _tableKingdomInfoData is null");
                return;
            }

            // base.OpenView runs only after both lookups succeed, and SetData and SetUI follow it.
            base.OpenView();

            // 필요한 데이터 설정.
            // 현재 카드 리스트를 데이터 받아옴.
            SetData();

            //UI 설정했음.
            SetUI();

            //스크롤 뷰 맨 위로 원상복구
            _cardScrollViewSpringPanel.target = _firstLinePos;
            // A very large strength makes the spring return the list to its first line almost at
            // once, unlike the strength of 15 used when following a selection.
            _cardScrollViewSpringPanel.strength = 100000f;
            _cardScrollViewSpringPanel.enabled = true;
        }

        /// <summary>
        /// 뷰를 비활성화한다.
        /// </summary>
        public override void CloseView()
        {
            // The selection is cleared before the scroll position resets, so no highlighted slot
            // carries over to the next opening.
            DeselectCurrentItem();
            _cardScrollView.ResetPosition();
            base.CloseView();
        }

        /// <summary>
        /// 유아이 업데이트
        /// </summary>
        public void RefreshView()
        {
            // UI 설정.
            SetUI();
            // After SetUI has rewritten every slot, the slot remembered in _currentSelectItem is
            // highlighted again.
            if (_currentSelectItem != null)
            {
                _currentSelectItem.SelectSlot(true);
            }
        }

        /// <summary>
        /// 선택된 오브젝트를 비선택으로 변경
        /// </summary>
        private void DeselectCurrentItem()
        {
            // Does nothing when no slot is selected; otherwise it unhighlights the slot and
            // forgets it.
            if (_currentSelectItem == null)
                return;
            _currentSelectItem.SelectSlot(false);
            _currentSelectItem = null;
        }

        /// <summary>
        /// Fetches the kingdom history first; the callback stores the list for SetData and then
        /// opens the view. endAction runs after OpenView even when OpenView returned early because
        /// kingdom data was missing.
        /// </summary>
        public void SetHistoryDataWithOpen(Action endAction)
        {
            GSingleton<GameInfoNetManager>.instance.RequestKingdomHistory(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo(), delegate (List<KingdomHistoryData> kingdomHistoryDataList)
            {
                _kingdomHistoryDataList = kingdomHistoryDataList;

                OpenView();

                if (endAction != null)
                    endAction();
            });
        }

        /// <summary>
        /// 데이터 설정.
        /// </summary>
        private void SetData()
        {
            // Clearing first keeps the list from growing each time SetData runs again after a
            // donation.
            _kingdomCardDataList.Clear();

            // Values are taken in the dictionary's enumeration order, and the sort button decides
            // the displayed order afterwards; any value that is not a KingdomCardData becomes null
            // through the as cast.
            IDictionaryEnumerator dataEnumerator = (IDictionaryEnumerator)_kingdomData.kingdomCardDataDictionary.GetEnumerator();
            while (dataEnumerator.MoveNext())
            {
                KingdomCardData cardData = dataEnumerator.Value as KingdomCardData;
                _kingdomCardDataList.Add(cardData);
            }

            //Donation Data Set
            var donationData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomDonationData>(TableCustomDataManager.TableCustomDataType.kKingdomDonationData);
            // Fills the per-rarity limit table and, through the out parameter, the daily total
            // limit for the kingdom donation type.
            _kingdomUserDonationLimitDataDictionary = donationData.GetDonationLimitDataDictionary(DonationType.Kingdom, LadderTier.NONE, out _kingdomUserDailyTotalDonationLimitCount);
            // Per-rarity donation counts and the daily total used so far come from the user's
            // kingdom-private data; SetCardListUI and the tooltip compare them with the limits.
            _kingdomUserDonationCountDictionary = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData.GetDonationCountDictionary();
            _kingdomUserDailyTotalDonationCount = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData.GetDonationDailyTotalCount(DonationType.Kingdom);

            //이력정보 갱신
            SetSimpleInfoList(_kingdomHistoryDataList);

            //정렬
            _sortCardDataButton.ClearAllCardDataList();
            // The sort button's previous contents are cleared, this view's list is handed over by
            // ref, and SortAllCardDataList then sorts what it holds.
            _sortCardDataButton.AddCardDataList(ref _kingdomCardDataList);
            _sortCardDataButton.SortAllCardDataList();
        }

        /// <summary>
        /// 심플 정보 리스트 갱신
        /// </summary>
        /// <param name="kingdomHistoryDataList"></param>
        private void SetSimpleInfoList(List<KingdomHistoryData> kingdomHistoryDataList)
        {
            // When no history has been fetched, as when OpenView is called directly, the history
            // rows are left as they were.
            if (kingdomHistoryDataList == null)
                return;

            List<KingdomHistorySimpleInfoData> simpleKingdomHistoryDataList = new List<KingdomHistorySimpleInfoData>();
            foreach (var item in kingdomHistoryDataList)
            {
                KingdomHistoryData kingdomHistoryData = item as KingdomHistoryData;
                // Each history record is wrapped in a KingdomHistorySimpleInfoData so the
                // inherited list viewer can draw it as a KingdomHistorySimpleInfo entry.
                simpleKingdomHistoryDataList.Add(new KingdomHistorySimpleInfoData(kingdomHistoryData));
            }

            // The inherited SetDataListWithRefresh replaces and redraws the history rows with the
            // wrapped list.
            this.SetDataListWithRefresh(ResponsePacketType.KingdomHistorySimpleInfo, simpleKingdomHistoryDataList);
        }

        /// <summary>
        /// Returns true as soon as any card has at least one like, and false for an empty list;
        /// every entry is cast to KingdomCardData before its like count is read.
        /// </summary>
        private bool HasKingdomCardLike()
        {
            KingdomCardData cardData = null;
            for (int i = 0; i < _kingdomCardDataList.Count; i++)
            {
                cardData = _kingdomCardDataList[i] as KingdomCardData;
                if (cardData.like > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// UI 설정
        /// </summary>
        private void SetUI()
        {
            // Refreshes the kingdom point display in the fixed top UI.
            FixedUI.instance.UpdateUISingleData(FixedUI.InfoType.kKingdomPoint);

            // Only the king sees a reset button: the usable one when any card has likes, the
            // greyed one otherwise. Other members see neither.
            bool IsKing = GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType == KingdomMemberType.King;
            if (IsKing)
            {
                bool hasKingdomCardLike = HasKingdomCardLike();
                _cardLikeResetButton.gameObject.SetActive(hasKingdomCardLike);
                _cardLikeResetDisableButton.gameObject.SetActive(!hasKingdomCardLike);
            }
            else
            {
                _cardLikeResetButton.gameObject.SetActive(false);
                _cardLikeResetDisableButton.gameObject.SetActive(false);
            }

            SetCardListUI();

            // The tooltip is refreshed last so it shows the counts loaded by the latest SetData.
            SetKingdomDonationToolTip();
        }

        private void SetKingdomDonationToolTip()
        {
            // A missing kingdom or a missing limit table hides the tooltip, whatever the value of
            // _isKingdomToolTipActive.
            if (_kingdomData == null)
            {
                Debug.LogError("[KingdomCardListView] SetKingdomDonationToolTip, _kingdomData is null");
                _kingdomDonationToolTip.gameObject.SetActive(false);
                return;
            }

            if (_kingdomUserDonationLimitDataDictionary == null)
            {
                Debug.LogError("[KingdomCardListView] SetKingdomDonationToolTip, _kingdomUserDonationUnitTableDataDictionary is null");
                _kingdomDonationToolTip.gameObject.SetActive(false);
                return;
            }

            // Visibility follows the flag that InfoButtonClick toggles and
            // KingdomDonationToolTipButtonClick clears.
            _kingdomDonationToolTip.gameObject.SetActive(_isKingdomToolTipActive);

            if (_isKingdomToolTipActive)
            {
                List<string> _texts = new List<string>();
                // The first text is daily donations left over the daily limit; with a limit of 10
                // and 3 used it reads 7/10.
                _texts.Add($"{_kingdomUserDailyTotalDonationLimitCount - _kingdomUserDailyTotalDonationCount}/{_kingdomUserDailyTotalDonationLimitCount}");

                int remainCount = 0;
                int limitCount = 0;
                // One text is added per rarity from Normal through Legend in enum order, so the
                // tooltip's text slots must follow that order; a rarity missing from either
                // dictionary shows 0 on that side.
                for (CardRarity tempRarity = CardRarity.Normal; tempRarity <= CardRarity.Legend; tempRarity++)
                {
                    remainCount = 0;
                    limitCount = 0;
                    if (_kingdomUserDonationCountDictionary != null && _kingdomUserDonationCountDictionary.ContainsKey(tempRarity))
                        remainCount = _kingdomUserDonationCountDictionary[tempRarity];

                    if (_kingdomUserDonationLimitDataDictionary.ContainsKey(tempRarity))
                        limitCount = _kingdomUserDonationLimitDataDictionary[tempRarity].donationCardRarityMaxCount;

                    string tempString = remainCount + "/" + limitCount;
                    _texts.Add(tempString);
                }

                // The last text is the user's remaining like count, after the daily total and the
                // rarity entries.
                _texts.Add(GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData.kingdomLikeLeftCount.ToString());

                _kingdomDonationToolTip.SetTexts(_texts.ToArray());
                _kingdomDonationToolTip.SetUI();
            }
        }

        /// <summary>
        /// 아이템 초기화.
        /// </summary>
        private KingdomCardInfoItem CreateCardInfoItem(Transform parent)
        {
            // Instantiates the slot prefab under the grid and hooks every slot callback to this
            // view, so pooled slots never need rewiring when they are reused.
            GameObject itemObject = ResourceLoader.CreatePrefab(CARD_INFO_ITEM, parent);
            KingdomCardInfoItem item = itemObject.GetComponent<KingdomCardInfoItem>();
            item.Initialize();
            item.SetInfoButtonClickAction(KingdomCardInfoButtonClickAction);
            item.SetLikeButtonClickAction(KingdomCardLikeButtonClickAction);
            item.SetLikeCancelButtonClickAction(KingdomCardLikeCancelButtonClickAction);
            item.SetDonateButtonClickAction(KingdomCardDonateButtonClick);
            // Slot taps go to SelectCardItem through a separate EventDelegate, which reads
            // KingdomCardInfoItem.current to learn which slot fired.
            item.SetSlotEventDelegate(new EventDelegate(SelectCardItem)); //선택 이벤트 독립시킴
            return item;
        }

        /// <summary>
        /// 카드 아이템 목록 설정.
        /// </summary>
        private void SetCardObjectList(List<CardData> dataList, List<KingdomCardInfoItem> cardObjectList, Transform parent)
        {
            // Resizes the slot pool to match dataList. With 5 cards and 3 slots, gap is 2: the 3
            // slots are activated and 2 new ones created. With 2 cards and 5 slots, gap is -3:
            // slots 0 and 1 are activated and slots 2 to 4 hidden. Slots are never destroyed.
            int gap = dataList.Count - cardObjectList.Count;
            int setActiveCount = gap >= 0 ? cardObjectList.Count : dataList.Count;

            for (int i = 0; i < setActiveCount; i++)
            {
                cardObjectList[i].gameObject.SetActive(true);
            }

            if (gap == 0)
                return;

            if (gap > 0)
            {
                for (int i = 0; i < gap; i++)
                {
                    // New slots are appended, which keeps the slot index equal to the card index
                    // used in SetCardListUI.
                    cardObjectList.Add(CreateCardInfoItem(parent));
                }
            }
            else
            {
                for (int i = dataList.Count; i < cardObjectList.Count; i++)
                {
                    cardObjectList[i].gameObject.SetActive(false);
                }
            }
        }

        private void SetCardListUI()
        {
            // isJoinReward turns true once lobby server time passes the join time plus
            // newMemberKingdomDonationLimitTime seconds; with a limit of 86400 it becomes true one
            // day after joining. All slots receive the same flag.
            bool isJoinReward = false;
            DateTime joinKingdomTime = Util.ConvertUnixTimeToDateTime(GSingleton<StorageUser>.instance.userData.kingdomUserData.kingdomJoinTime);
            isJoinReward = ServerTimeManager.instance.IsTimeOver(ServerType.kLobby,
                joinKingdomTime.AddSeconds(_kingdomTableData.newMemberKingdomDonationLimitTime));

            // The pool must be sized before the loop, which indexes _kingdomCardInfoItemList with
            // the same i as the card list.
            SetCardObjectList(_kingdomCardDataList, _kingdomCardInfoItemList, _kingdomCardListGrid.transform);

            KingdomCardData data = null;
            KingdomCardInfoItem seedCardSlot = null;

            int userLeftKingdomLikeCount = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData.kingdomLikeLeftCount;
            bool IsKing = GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType == KingdomMemberType.King;

            for (int i = 0; i < _kingdomCardDataList.Count; i++)
            {
                data = _kingdomCardDataList[i] as KingdomCardData;
                seedCardSlot = _kingdomCardInfoItemList[i];

                int originTableNo = data.originTableNo;
                int donationRemainingCount = 0;
                // Remaining donations for a card stay 0 once the daily total is used up. Otherwise
                // they are the rarity's max minus the stored count, so a max of 3 with 1 donated
                // gives 2, and a rarity without a limit entry gives 0.
                if (_kingdomUserDailyTotalDonationLimitCount > _kingdomUserDailyTotalDonationCount)
                {
                    //남은 기부 횟수 확인
                    TableCardData cardData = TableCard.GetData(originTableNo);
                    if (cardData != null)
                    {
                        CardRarity tempRarity = cardData.rarity;
                        if (_kingdomUserDonationLimitDataDictionary.ContainsKey(tempRarity))
                        {
                            donationRemainingCount = _kingdomUserDonationLimitDataDictionary[tempRarity].donationCardRarityMaxCount;
                            if (_kingdomUserDonationCountDictionary != null && _kingdomUserDonationCountDictionary.ContainsKey(tempRarity))
                                donationRemainingCount -= _kingdomUserDonationCountDictionary[tempRarity];
                        }
                    }
                }

                int maximumDonationCount = 0;
                // maximumDonationCount is how many copies of the same origin card the user owns,
                // or 0 when the user has none.
                CardData cardDataByOrigin = GSingleton<StorageUser>.instance.GetCardDataByOriginTableNo(originTableNo);
                if (cardDataByOrigin != null)
                    maximumDonationCount = cardDataByOrigin.quantity;

                seedCardSlot.SetDonationRemainingData(donationRemainingCount, maximumDonationCount, isJoinReward);
                seedCardSlot.SetUserLeftLikeCount(userLeftKingdomLikeCount);

                // King slots get kKingdomDonationForKing and others kKingdomDonation; the slot
                // keeps this type and passes it to the info button action.
                KingdomCardInfoItem.CardInfoItemType cardInfoItemType = IsKing ? KingdomCardInfoItem.CardInfoItemType.kKingdomDonationForKing : KingdomCardInfoItem.CardInfoItemType.kKingdomDonation;
                seedCardSlot.SetData(data, cardInfoItemType);
            }

            // Lays the grid out again after slots were activated, created or hidden.
            _kingdomCardListGrid.Reposition();
        }

        /// <summary>
        /// 버튼 클릭.
        /// 킹덤 전투 인터페이스.
        /// </summary>
        private void BattleInfoViewButtonClick()
        {
            // Opens the battle info view and removes this view from the BackButton stack.
            ContentsUIBase.GetView(UIViewNo.kKingdomBattleInfoView).OpenView();
            MonoSingleton<BackButton>.instance.RemoveView(UIViewNo.kKingdomCardListView);
        }

        /// <summary>
        /// 정보버튼
        /// </summary>
        private void InfoButtonClick()
        {
            // Toggles the tooltip and redraws it at once with the current counts.
            _isKingdomToolTipActive = !_isKingdomToolTipActive;
            SetKingdomDonationToolTip();
        }

        /// <summary>
        /// 카드 좋아요 리셋 버튼 선택.
        /// </summary>
        private void CardLikeResetButtonClick()
        {
            // Non-kings get toast 418 and a king with no likes gets toast 852; only when both
            // checks pass is a yes/no confirmation shown, whose yes action sends the reset.
            if (_kingdomData == null)
                return;

            if (GSingleton<StorageUser>.instance.userData.kingdomUserData == null)
                return;

            if (GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(418), 0.75f);
                return;
            }
            bool hasKingdomCardLike = HasKingdomCardLike();
            if (hasKingdomCardLike == false)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(852), 0.75f);
                return;
            }

            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(404), TableUIString.GetUIString(107), TableUIString.GetUIString(311), RequestKingdomCardLikeReset);
        }

        /// <summary>
        /// Repeats the kingdom and king checks when the confirmation is accepted, so they are
        /// evaluated at that later moment and not carried over from the click.
        /// </summary>
        private void RequestKingdomCardLikeReset()
        {
            if (_kingdomData == null)
                return;

            if (GSingleton<StorageUser>.instance.userData.kingdomUserData == null)
                return;

            if (GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(418), 0.75f);
                return;
            }

            // On success the selection is cleared and the UI redrawn through RefreshView, which
            // does not call SetData, so the slots show the like values the card objects hold at
            // that point.
            GameInfoNetManager.instance.RequestKingdomCardLikeReset(_kingdomData.kingdomNo, delegate ()
            {
                DeselectCurrentItem();
                RefreshView();
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(419), 0.75f);
            });
        }

        /// <summary>
        /// 정렬버튼.
        /// </summary>
        private void SortCardDataButtonClick()
        {
            // Clears the selection because the sorted list may put a different card in the
            // highlighted slot, then redraws.
            DeselectCurrentItem();
            RefreshView();
        }

        private void KingdomDonationToolTipButtonClick()
        {
            // Tapping the tooltip always closes it, unlike the info button, which toggles it.
            _isKingdomToolTipActive = false;
            SetKingdomDonationToolTip();
        }

        /// <summary>
        /// 버튼 클릭.
        /// 뒤로가기.
        /// </summary>
        private void BackButtonClick()
        {
            // Goes through the shared BackButton stack instead of closing the view directly.
            MonoSingleton<BackButton>.instance.RunBackButton();
        }

        /// <summary>
        /// 스크롤 드래그 끝
        /// </summary>
        private void ScrollFinish()
        {
            // Any finished drag drops the selection.
            DeselectCurrentItem();
        }

        /// <summary>
        /// 카드 선택
        /// </summary>
        void SelectCardItem()
        {
            // KingdomCardInfoItem.current identifies the slot that raised the event.
            KingdomCardInfoItem selectItem = KingdomCardInfoItem.current;
            if (_currentSelectItem == null)
            {
                _currentSelectItem = selectItem;
                _currentSelectItem.SelectSlot(true);
            }
            else
            {
                DeselectCurrentItem();
                if (_currentSelectItem != selectItem)
                {
                    DeselectCurrentItem();
                    _currentSelectItem = selectItem;
                    _currentSelectItem.SelectSlot(true);
                }
            }

            // After selecting, the list scrolls so the selected slot is visible. scrollViewY is
            // how far the panel has moved from its start, and selectItemY is the slot's local y
            // scaled by the grid, more negative further down.
            float scrollViewY = _cardScrollViewPanel.transform.localPosition.y - _firstLinePos.y;
            float selectItemY = _currentSelectItem.transform.localPosition.y * _kingdomCardListGrid.transform.localScale.y;
            // Slot below the visible area: the target brings it up near the bottom edge. With a
            // view height of 600, cell height 120, scrollViewY 0 and selectItemY -700, the test
            // gives 480 < 700, so the target is the start raised by 320 (700 - 600 + 120 + 100).
            if (scrollViewY + _cardScrollViewPanel.GetViewSize().y - _kingdomCardListGrid.cellHeight < -selectItemY)
            {
                _cardScrollViewSpringPanel.target = Vector3.down * (selectItemY + _cardScrollViewPanel.GetViewSize().y - _kingdomCardListGrid.cellHeight - CARD_BUTTON_SIZE) + _firstLinePos;
                // Strength 15 makes a visible glide, compared with the near-instant return in
                // OpenView.
                _cardScrollViewSpringPanel.strength = 15f;
                _cardScrollViewSpringPanel.enabled = true;
            }
            else if (scrollViewY > -selectItemY)
            {
                // Slot above the top edge: the target aligns it with the top. With scrollViewY 500
                // and selectItemY -200, the test gives 500 > 200, so the target is the start
                // raised by 200.
                _cardScrollViewSpringPanel.target = Vector3.down * selectItemY + _firstLinePos;
                _cardScrollViewSpringPanel.strength = 15f;
                _cardScrollViewSpringPanel.enabled = true;
            }
        }

        /// <summary>
        /// 킹덤 카드 정보 버튼 클릭 액션
        /// </summary>
        /// <param name="cardData"></param>
        /// <param name="cardInfoItemType"></param>
        private void KingdomCardInfoButtonClickAction(CardData cardData, KingdomCardInfoItem.CardInfoItemType cardInfoItemType)
        {
            // Kings always get kKingdomCardInfoPopup. Others get the upgrade variant when
            // table115Link is not -1 and the guide variant otherwise, and nothing opens for them
            // when the card is missing from TableCard.
            if (cardData == null)
                return;
            UIPopupNo uiPopupNo = UIPopupNo.kNone;
            bool IsKing = GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType == KingdomMemberType.King;
            if (IsKing)
            {
                uiPopupNo = UIPopupNo.kKingdomCardInfoPopup;
            }
            else
            {
                TableCardData tableCardData = TableCard.GetData(cardData.originTableNo);
                if (tableCardData == null)
                    return;
                bool hasUpgradeCardTableNo = tableCardData.table115Link == -1 ? false : true;
                uiPopupNo = hasUpgradeCardTableNo ? UIPopupNo.kKingdomCardInfoPopupWithUpgrade : UIPopupNo.kKingdomCardInfoPopupWithGuide;
            }

            KingdomCardInfoPopup popup = PopupBase.GetPopup<KingdomCardInfoPopup>(uiPopupNo);
            popup.OpenDefaultPopup();
            popup.SetData(cardData, cardInfoItemType);
            // Upgrade and special ability actions from the popup route back to this view; the
            // first action slot is left null.
            popup.SetAction(null, KingdomCardUpgradeButtonClick, KingdomCardSpecialButtonClickAction);
        }

        /// <summary>
        /// 킹덤 카드 좋아요 버튼 클릭 액션
        /// </summary>
        /// <param name="cardData"></param>
        private void KingdomCardLikeButtonClickAction(CardData cardData)
        {
            ProcessKingdomCardLike(cardData, true);
        }

        /// <summary>
        /// 킹덤 카드 좋아요 취소 버튼 클릭 액션
        /// </summary>
        /// <param name="cardData"></param>
        private void KingdomCardLikeCancelButtonClickAction(CardData cardData)
        {
            ProcessKingdomCardLike(cardData, false);
        }

        /// <summary>
        /// Shared like and unlike path: the card must be contained in the current kingdom list and
        /// a kingdom must be loaded before the request is sent.
        /// </summary>
        private void ProcessKingdomCardLike(CardData cardData, bool isLike)
        {
            if (cardData == null)
                return;

            KingdomCardData kingdomCardData = cardData as KingdomCardData;
            if (!_kingdomCardDataList.Contains(kingdomCardData))
                return;

            if (_kingdomData == null)
                return;

            // On success the view refreshes, and only a like, not an unlike, plays the success
            // toast and sound with the card's name.
            GameInfoNetManager.instance.RequestKingdomCardLike(_kingdomData.kingdomNo, cardData.originTableNo, isLike, delegate ()
            {
                RefreshView();

                if (isLike)
                {
                    FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(415), cardData.cardTableData.name), "Sound/Se/", "success_sound");
                }
            });
        }

        /// <summary>
        /// 킹덤 카드 기부 버튼 클릭 액션
        /// </summary>
        /// <param name="cardData"></param>
        private void KingdomCardDonateButtonClick(CardData cardData, Vector3 wordlPosition, int quantity)
        {
            if (cardData == null)
                return;

            KingdomCardData kingdomCardData = cardData as KingdomCardData;
            if (!_kingdomCardDataList.Contains(kingdomCardData))
                return;

            if (_kingdomData == null)
                return;

            // A donation changes the stored counts, so the callback reloads them with SetData
            // before RefreshView; SetData also re-sorts the card list and re-applies the stored
            // history.
            GameInfoNetManager.instance.RequestKingdomCardDonate(_kingdomData.kingdomNo, cardData.originTableNo, quantity, delegate ()
            {
                //현재 데이터 설정.
                SetData();

                // 리프레쉬.
                RefreshView();

                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(416), cardData.cardTableData.name), "Sound/Se/", "success_sound");
            });
        }

        /// <summary>
        /// 킹덤 카드 업그레이드 버튼 클릭 액션
        /// </summary>
        /// <param name="cardData"></param>
        private void KingdomCardUpgradeButtonClick(CardData cardData)
        {
            // Upgrades are king-only, and the card level is checked against the limit for its
            // rarity from the kingdom level's info table.
            if (_kingdomData == null)
                return;

            if (GSingleton<StorageUser>.instance.userData.kingdomUserData == null)
                return;

            if (GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(418), 0.75f);
                return;
            }

            // 카드 레벨 확인.
            int kingdomCardUpgradeLimit = 0;
            // A rarity not listed here keeps a limit of 0, so any level of 0 or more is refused.
            switch (cardData.cardTableData.rarity)
            {
            case CardRarity.Normal:
                kingdomCardUpgradeLimit = _kingdomInfoTableData.normalCardUpgradeLimit;
                break;
            case CardRarity.Rare:
                kingdomCardUpgradeLimit = _kingdomInfoTableData.rareCardUpgradeLimit;
                break;
            case CardRarity.Unique:
                kingdomCardUpgradeLimit = _kingdomInfoTableData.uniqueCardUpgradeLimit;
                break;
            case CardRarity.Hero:
                kingdomCardUpgradeLimit = _kingdomInfoTableData.heroCardUpgradeLimit;
                break;
            case CardRarity.Legend:
                kingdomCardUpgradeLimit = _kingdomInfoTableData.legendCardUpgradeLimit;
                break;
            }

            // A Rare card at level 5 with rareCardUpgradeLimit 5 gets the failure toast and sound;
            // at level 4 the request goes ahead.
            if (cardData.level >= kingdomCardUpgradeLimit)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(89), "Sound/Se/", "failure_sound");
                return;
            }

            int kingdomLevel = _kingdomData.kingdomLevel;
            int kingdomExp = _kingdomData.kingdomExp;

            //최대 레벨 도달 후 경험치 확인
            if (FENNODEXUtil.IsKingdomMaxLevelExpOverLimit(kingdomLevel, kingdomExp))
            {
                // When the kingdom is at max level with experience over the limit, the upgrade
                // waits for a yes/no confirmation; otherwise it is sent at once.
                GlobalMessagePopup.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570), TableUIString.GetUIString(765),
                    string.Empty, () => { RequestKingdomCardLevelUp(cardData); });
            }
            else
            {
                RequestKingdomCardLevelUp(cardData);
            }
        }

        private void RequestKingdomCardLevelUp(CardData cardData)
        {
            // A copy made before the request lets the level-up popup compare the card before and
            // after the upgrade.
            CardData beforeCardData = new CardData(cardData);
            // The table number is converted to ulong for the request.
            ulong originTableNo = (ulong)cardData.originTableNo;

            GameInfoNetManager.instance.RequestKingdomCardUpgrade(_kingdomData.kingdomNo, originTableNo, delegate (CardData responseCardData)
            {
                // An info popup that is found is refreshed with the response card.
                KingdomCardInfoPopup popup = PopupBase.GetPopup<KingdomCardInfoPopup>(UIPopupNo.kKingdomCardInfoPopup);
                if (popup != null)
                    popup.Refresh(responseCardData);

                CardLevelUpPopup cardLevelUpPopup = PopupBase.GetPopup<CardLevelUpPopup>(UIPopupNo.kCardLevelUpPopup);
                cardLevelUpPopup.OpenSeparatePopup();
                cardLevelUpPopup.SetData(beforeCardData, responseCardData);
                // The fixed UI is refreshed only after the level-up popup closes, while this view
                // refreshes as soon as the response arrives.
                cardLevelUpPopup.SetCloseAfterFunc(() =>
                {
                    FixedUI.instance.UpdateUIData();
                });

                //킹덤 데이터 리프레쉬
                RefreshView();
            });
        }

        /// <summary>
        /// 킹덤 카드 고유 능력 버튼 클릭 액션
        /// </summary>
        /// <param name="cardData"></param>
        private void KingdomCardSpecialButtonClickAction(CardData cardData)
        {
            if (_kingdomData == null)
                return;

            // Opens the special ability popup for the kingdom's card and redraws this view when
            // that popup closes.
            KingdomCardSpecialInfoPopup popup = PopupBase.GetPopup<KingdomCardSpecialInfoPopup>(UIPopupNo.kKingdomCardSpecialInfoPopup);
            popup.OpenDefaultPopup();
            popup.SetData(_kingdomData, cardData, false);
            popup.SetCloseAfterFunc(() =>
            {
                RefreshView();
            });
        }
    }
}
