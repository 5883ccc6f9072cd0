/*
 * Abstract scroll list popup section that lists a base card and its special cards, with selection,
 * ownership info and scroll arrows. Call Initailize first, then all four callbacks, then SetData.
 * SetData builds the card table number list (the base card first, then each detail special), and
 * SetUI resets the scroll and hides every pooled item. SetUI stops with an error if any of the
 * four required callbacks is missing; otherwise SetSpecialListItem fills one pooled item per card
 * number. The delegate supplies ownership and slot index for each card. Clicking an item selects
 * it and reports its card number. Arrows are updated after drags and shortly after each enable.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using QUADABEX;

namespace FENNODEX
{
	public abstract class CardSpecialInfoPopupAddonBase : MonoBehaviour
    {
        /// <summary>
        /// Asked once per listed card by SetSpecialListItem to report whether the special is owned
        /// and its slot index.
        /// </summary>
        public delegate void SetSpecialInfo(int cardTableNo, out bool isOwnedSpecial, out int specialSlotIndex);

        private enum Parts
        {
            kList = 1,
            kArrowsParent = 2,
        }

        private enum Arrows
        {
            kUp = 1,
            kDown = 2,
        }

        /// <summary>
        /// Child objects of this popup keyed by number; subclasses read it through the parts
        /// property.
        /// </summary>
        private Dictionary<int, GameObject> _parts;

        private UIPanel _scrollPanel;
        private UIScrollView _scrollView;
        private SpringPanel _scrollViewSpringPanel;
        private UIGrid _scrollListGrid;
        /// <summary>
        /// Local position captured at initialization; SetUI springs the list back here, and the
        /// arrow thresholds measure from it.
        /// </summary>
        private Vector3 _scrollOriginPosition = Vector3.zero;
        private UITweener _arrowUpTweener;
        private UITweener _arrowDownTweener;

        private bool _isInitalize = false;

        /// <summary>
        /// Pool of created list items. An inactive item counts as free, and the pool only grows.
        /// </summary>
        private List<SpecialListItemBase> _specialListItemBaseList = new List<SpecialListItemBase>();

        private TableCustomDataManager.CardSpecialData.SpecialData _specialData;
        private TableCustomDataManager.CardSpecialData.DetailSpecialData _detailSpecialData;
        /// <summary>
        /// Rebuilt on every SetData. The base card is always at index 0, followed by the specials
        /// in table order.
        /// </summary>
        private List<int> _specialCardTableNoList = new List<int>();

        private CardData _currentCardData; // 유닛 데이터!
        private SpecialListItemBase _currentSelectedListItem;

        private System.Action<int> _changeCharacterAction;
        private SetSpecialInfo _setSpecialInfoDelegate;
        private System.Action<int, int> _applySpecialAction;
        private System.Action _extendSlotAction;
        private System.Action<CardData> _infoButtonClickAction;
        private bool _isSpecialSettingAble = false;

        protected Dictionary<int, GameObject> parts { get { return _parts; } }
        protected UIGrid scrollListGrid { get { return _scrollListGrid; } }
        public SpecialListItemBase currentSelectedListItem { get { return _currentSelectedListItem; } }
        protected TableCustomDataManager.CardSpecialData.SpecialData specialData { get { return _specialData; } }
        protected TableCustomDataManager.CardSpecialData.DetailSpecialData detailSpecialData { get { return _detailSpecialData; } }
        protected CardData currentCardData { get { return _currentCardData; } }

        protected System.Action<int, int> applySpecialAction { get { return _applySpecialAction; } } // 스페셜 선택 버튼 있으므로 (단, 스페셜 미사용 리스트에는 없음)
        protected System.Action extendSlotAction { get { return _extendSlotAction; } } // 스페셜 선택 버튼 있을 경우 딸려옴(단, 스페셜 미사용 리스트에는 없음)

        /// <summary>
        /// Resolves the scroll panel, scroll view, grid and arrow tweeners, adding a SpringPanel if
        /// none exists; later calls return at once.
        /// </summary>
        public virtual void Initailize()
        {
            if (_isInitalize == true)
            {
                return;
            }

            _parts = TREE.GetChildList<GameObject>(gameObject);
            _scrollPanel = _parts[(int)Parts.kList].GetComponent<UIPanel>();
            _scrollView = _scrollPanel.GetComponent<UIScrollView>();
            _scrollView.onDragFinished = SetSpecialListItemArrowUI;
            _scrollOriginPosition = _scrollView.transform.localPosition;

            _scrollViewSpringPanel = _scrollView.GetComponent<SpringPanel>();
            if (null == _scrollViewSpringPanel)
                _scrollViewSpringPanel = _scrollView.gameObject.AddComponent<SpringPanel>();
            _scrollListGrid = _scrollView.GetComponentInChildren<UIGrid>();

            var arrows = TREE.GetChildList<GameObject>(_parts[(int)Parts.kArrowsParent]);
            _arrowUpTweener = arrows[(int)Arrows.kUp].GetComponent<UITweener>();
            _arrowDownTweener = arrows[(int)Arrows.kDown].GetComponent<UITweener>();

            _isInitalize = true;
        }

        /// <summary>
        /// Before Initailize the scroll fields are unset, so the arrow update is skipped. Stopping
        /// by name first keeps at most one WaitListUpdate running.
        /// </summary>
        void OnEnable()
        {
            if (_isInitalize == false)
            {
                return;
            }

            StopCoroutine("WaitListUpdate");
            StartCoroutine("WaitListUpdate");
        }

        /// <summary>
        /// Any previous selection is cleared first. A null card data logs an error and leaves the
        /// list as it was, without rebuilding the UI.
        /// </summary>
        public virtual void SetData(TableCustomDataManager.CardSpecialData.SpecialData specialData, TableCustomDataManager.CardSpecialData.DetailSpecialData detailSpecialData, CardData currentCardData)
        {
            _specialData = specialData;
            _detailSpecialData = detailSpecialData;

            _specialCardTableNoList.Clear();

            _currentCardData = currentCardData;

            DeselectCurrentSpecialListItem();

            if (null == _currentCardData)
            {
                QUADABEX.Debug.LogError("[CardSpecialInfoPopupBase] SetData, _currentCardData is null.");
                return;
            }

            // The base card goes first, so it is always the top item of the list.
            _specialCardTableNoList.Add(_specialData.baseCardIndex);

            TableCustomDataManager.CardSpecialData.DetailSpecialCardData detailSpecialCardData = null;
            for (int i = 0; i < _detailSpecialData.detailSpecialCardDataList.Count; ++i)
            {
                detailSpecialCardData = _detailSpecialData.detailSpecialCardDataList[i];
                _specialCardTableNoList.Add(detailSpecialCardData.specialCardTableNo);
            }

            SetUI();
        }

        public void SetChangeCharacterAction(System.Action<int> changeCharacterAction)
        {
            _changeCharacterAction = changeCharacterAction;
        }

        public void SetSpecialInfoDelegate(SetSpecialInfo setSpecialInfoDelegate)
        {
            _setSpecialInfoDelegate = setSpecialInfoDelegate;
        }

        public void SetExtendSlotAction(System.Action extendSlotAction)
        {
            _extendSlotAction = extendSlotAction;
        }

        public void SetApplySpecialAction(System.Action<int, int> applySpecialAction)
        {
            _applySpecialAction = applySpecialAction;
        }

        public void SetInfoButtonClickAction(System.Action<CardData> infoButtonClickAction)
        {
            _infoButtonClickAction = infoButtonClickAction;
        }

        public void SetSpecialSettingAble(bool isSpecialSettingAble)
        {
            _isSpecialSettingAble = isSpecialSettingAble;
        }

        /// <summary>
        /// Reuses the first inactive pooled item, or creates and wires a new one. Callbacks are
        /// attached only at creation, so an item keeps the actions that were set when it was made.
        /// </summary>
        private SpecialListItemBase GetSpecialListItemBase()
        {
            SpecialListItemBase specialListItemBase = null;
            for (int i = 0; i < _specialListItemBaseList.Count; ++i)
            {
                if (_specialListItemBaseList[i].gameObject.activeSelf == true)
                {
                    continue;
                }

                specialListItemBase = _specialListItemBaseList[i];
                break;
            }

            if (null == specialListItemBase)
            {
                specialListItemBase = CreateSpecialListItem();
                specialListItemBase.Initialize();
                specialListItemBase.SetSlotEventDelegate(new EventDelegate(SlotClickEvent));
                specialListItemBase.SetApplySpecialAction(_applySpecialAction);
                specialListItemBase.SetInfoButtonAction(_infoButtonClickAction);

                _specialListItemBaseList.Add(specialListItemBase);
            }

            specialListItemBase.gameObject.SetActive(true);
            return specialListItemBase;
        }

        protected abstract SpecialListItemBase CreateSpecialListItem();

        /// <summary>
        /// Hides every pooled item before the callback checks, so a failed check leaves an empty
        /// list rather than stale items.
        /// </summary>
        protected virtual void SetUI()
        {
            // The spring panel is aimed at the original position and enabled, which moves the list
            // back to its starting scroll position.
            _scrollViewSpringPanel.target = _scrollOriginPosition;
            _scrollViewSpringPanel.strength = 1000000;
            _scrollViewSpringPanel.enabled = true;

            for (int i = 0; i < _specialListItemBaseList.Count; ++i)
            {
                _specialListItemBaseList[i].gameObject.SetActive(false);
            }

            if (null == _setSpecialInfoDelegate)
            {
                QUADABEX.Debug.LogError("[CardSpecialInfoPopupAddonBase] SetUI, _setSpecialInfoDelegate is null.");
                return;
            }
            if (null == _applySpecialAction)
            {
                QUADABEX.Debug.LogError("[CardSpecialInfoPopupAddonBase] SetUI, _applySpecialAction is null.");
                return;
            }
            if (null == _extendSlotAction)
            {
                QUADABEX.Debug.LogError("[CardSpecialInfoPopupAddonBase] SetUI, _extendSlotAction is null.");
                return;
            }
            if (null == _infoButtonClickAction)
            {
                QUADABEX.Debug.LogError("[CardSpecialInfoPopupAddonBase] SetUI, _infoButtonClickAction is null");
                return;
            }

            SetSpecialListItem();
        }

        /// <summary>
        /// Items are taken from the pool in list order; since SetUI hid all of them, a refill
        /// reuses them from the start of the pool. The grid is repositioned once after all items
        /// are set.
        /// </summary>
        protected virtual void SetSpecialListItem()
        {
            SpecialListItemBase specialListItemBase = null;
            int cardTableNo = 0;
            bool isOwnedSpecial = false;
            int specialSlotIndex = 0;
            for (int i = 0; i < _specialCardTableNoList.Count; ++i)
            {
                specialListItemBase = GetSpecialListItemBase();
                cardTableNo = _specialCardTableNoList[i];

                _setSpecialInfoDelegate(cardTableNo, out isOwnedSpecial, out specialSlotIndex);
                specialListItemBase.SetData(_currentCardData, cardTableNo, isOwnedSpecial, specialSlotIndex, _isSpecialSettingAble);
            }

            _scrollListGrid.Reposition();
        }

        /// <summary>
        /// Waits a fixed short time, then measures the list for the arrows.
        /// </summary>
        private IEnumerator WaitListUpdate()
        {
            yield return new WaitForSeconds(0.025f);
            SetSpecialListItemArrowUI();
        }

        /// <summary>
        /// Both arrows are hidden when the content height fits inside the panel view. Otherwise
        /// each arrow shows when the clip offset passes a threshold measured from the origin in
        /// half-cell steps. For example, with origin y 0, cell height 100 and content height 600:
        /// the up arrow shows below -50, and the down arrow shows above -450.
        /// </summary>
        private void SetSpecialListItemArrowUI()
        {
            var minY = _scrollView.bounds.min.y;
            var maxY = _scrollView.bounds.max.y;
            var totalY = maxY - minY;

            if (totalY < _scrollPanel.GetViewSize().y)
            {
                _arrowUpTweener.gameObject.SetActive(false);
                _arrowDownTweener.gameObject.SetActive(false);
                return;
            }

            var gridCellHeight = _scrollListGrid.cellHeight * 0.5f;
            var scrollOffsetY = _scrollPanel.clipOffset.y;

            var isPlayUp = false;
            if (scrollOffsetY < (-_scrollOriginPosition.y - gridCellHeight))
            {
                isPlayUp = true;
            }

            var isPlayDown = false;
            if (scrollOffsetY > (-(totalY - _scrollOriginPosition.y) + gridCellHeight * 3f))
            {
                isPlayDown = true;
            }

            // Tweeners are restarted only when both arrows show; with one arrow, it is just
            // enabled from its current state.
            if (isPlayUp == true && isPlayDown == true)
            {
                _arrowUpTweener.PlayForward();
                _arrowUpTweener.ResetToBeginning();
                _arrowDownTweener.PlayForward();
                _arrowDownTweener.ResetToBeginning();
            }

            _arrowUpTweener.gameObject.SetActive(isPlayUp);
            _arrowUpTweener.enabled = isPlayUp;

            _arrowDownTweener.gameObject.SetActive(isPlayDown);
            _arrowDownTweener.enabled = isPlayDown;
        }

        /// <summary>
        /// Reads the clicked item from SpecialListItemBase.current. It deselects the previous item
        /// before selecting the new one, so at most one item stays selected.
        /// </summary>
        protected virtual void SlotClickEvent()
        {
            DeselectCurrentSpecialListItem();

            SpecialListItemBase slotInfoItem = SpecialListItemBase.current;

            _currentSelectedListItem = slotInfoItem;

            _currentSelectedListItem.SelectSlot(true);

            if (_changeCharacterAction != null)
            {
                _changeCharacterAction(_currentSelectedListItem.specialCardTableNo);
            }
        }

        /// <summary>
        /// Safe to call with nothing selected; it also clears the reference so the next click
        /// starts fresh.
        /// </summary>
        private void DeselectCurrentSpecialListItem()
        {
            if (_currentSelectedListItem == null)
            {
                return;
            }

            _currentSelectedListItem.SelectSlot(false);
            _currentSelectedListItem = null;
        }
    }
}
