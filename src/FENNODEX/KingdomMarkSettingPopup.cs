/*
 * Drives a popup where the player builds a kingdom mark from five parts, each picked from a paged
 * list of slots. OnInitialize binds each list's widgets and caches the table entries per LogoType;
 * OpenPopup resets pages, selections and callbacks; SetData then seeds the selection and draws
 * everything. A slot click goes through SettingItem to MarkSettingItemButtonClick, which either
 * stores the entry's table number or refuses with a toast or a buy popup, then redraws that list
 * and the KingdomMarkItem preview, while arrow clicks only move the page. With KingdomData set,
 * ownership comes from the kingdom and buying is offered; without it, only free entries count as
 * owned, and the OK button hands the selected table numbers to the caller's callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using QUADABEX;
using System.Linq;

namespace FENNODEX
{
    public class KingdomMarkSettingPopup : PopupBase
    {
        /// <summary>
        /// Appended to an entry's icon name to pick the highlighted sprite of a selected Pattern,
        /// Symbol or Border slot; color entries never get it.
        /// </summary>
        private const string KINGDOM_SELECT_POSTFIX = "_select";

        /// <summary>
        /// Keys into the base popup's parts lookup; kOkButton is also read through GetPart.
        /// </summary>
        private enum Parts
        {
            kMarkSettingListParent = 1,
            kMarkPreviewParent = 2,
            kKingdomPointInfoBar = 90,
            kOkButton = 98,
        }

        private enum MarkSettingList
        {
            kPattern = 1,
            kPatternColor = 2,
            kSymbol = 3,
            kSymbolColor = 4,
            kFrame = 5,
        }

        /// <summary>
        /// Child indices inside one setting list's hierarchy as returned by TREE.GetChildList; each
        /// list object must have all five children or OnInitialize throws on the lookup.
        /// </summary>
        private enum MarkSettingListParts
        {
            kValueLabel = 1,
            kGrid = 2,
            kLeftButton = 10,
            kRightButton = 11,
            kSelectEffect = 20,
        }

        /// <summary>
        /// Bundles the widgets of one setting list. It is a struct, so a copy read from the
        /// dictionary still holds the same component references, and changing a label or button
        /// through the copy changes the shared widget.
        /// </summary>
        private struct KingdomMarkSettingListPart
        {
            public UILabel valueLabel;
            public UIGrid grid;
            public List<SettingItem> settingItemList;
            public UIButton leftButton;
            public UIButton rightButton;
            public GameObject selectEffect;
        }

        /// <summary>
        /// Wraps one slot button in a list's grid: it shows an icon sprite, a text label and a lock
        /// marker, and reports its list type and slot index when clicked.
        /// </summary>
        public class SettingItem
        {
            private enum Parts
            {
                kLabel = 1,
                kLock = 2,
            }

            private UIButton _rootButton;
            private UILabel _label;
            private GameObject _lockObject;

            private int _type;
            private int _value;

            private Action<int, int> _rootButtonAction;

            /// <summary>
            /// Expects the button on the root object and the label and lock marker as children 1
            /// and 2; the click is wired once here, so the action set later is read at click time.
            /// </summary>
            public SettingItem(GameObject rootGameObject)
            {
                _rootButton = rootGameObject.GetComponent<UIButton>();
                EventDelegate.Add(_rootButton.onClick, ButtonClick);

                var childGameObjectDictionary = TREE.GetChildList<GameObject>(rootGameObject);
                _label = childGameObjectDictionary[(int)Parts.kLabel].GetComponent<UILabel>();
                _lockObject = childGameObjectDictionary[(int)Parts.kLock];
            }

            public UIButton rootButton { get { return _rootButton; } }

            public void SetButtonClickAction(Action<int, int> action)
            {
                _rootButtonAction = action;
            }

            public void SetActive(bool isActive)
            {
                _rootButton.gameObject.SetActive(isActive);
            }

            /// <summary>
            /// The type is the list key and the value is the slot's position in the grid, not a
            /// table number; both are passed back unchanged on click.
            /// </summary>
            public void SetData(int type, int value)
            {
                _type = type;
                _value = value;
            }

            public void SetButtonSprite(string spriteName)
            {
                _rootButton.normalSprite = spriteName;
            }

            public void SetText(string text)
            {
                _label.text = text;
            }

            /// <summary>
            /// Setting hover and pressed to the same color keeps the button from changing tint
            /// while touched, so the gray or white chosen by the popup stays visible.
            /// </summary>
            public void SetColor(Color color)
            {
                _rootButton.defaultColor = _rootButton.hover = _rootButton.pressed = color;
            }

            public void SetLock(bool isLock)
            {
                _lockObject.SetActive(isLock);
            }

            /// <summary>
            /// Does nothing until SetButtonClickAction has supplied a handler.
            /// </summary>
            private void ButtonClick()
            {
                if (_rootButtonAction != null)
                    _rootButtonAction(_type, _value);
            }
        }

        private enum MarkPreviewParts
        {
            kMarkParent = 1,
        }

        /// <summary>
        /// Keyed by the child index of each list under kMarkSettingListParent; that same int is
        /// cast to LogoType everywhere else, so each list's child index must equal the LogoType it
        /// edits.
        /// </summary>
        private Dictionary<int, KingdomMarkSettingListPart> _kingdomMarkSettingListPartDictionary = new Dictionary<int, KingdomMarkSettingListPart>();

        private KingdomMarkItem _kingdomMarkItem;

        /// <summary>
        /// Zero-based page shown in each list; reset to 0 on every OpenPopup.
        /// </summary>
        private Dictionary<LogoType, int> _kingdomMarkSettingListCurrentPageIndexDictionary = new Dictionary<LogoType, int>();
        /// <summary>
        /// Table number currently chosen for each part. This one dictionary feeds the preview and
        /// the OK callback, and its presence of a key is what lets the list methods run at all.
        /// </summary>
        private Dictionary<LogoType, int> _kingdomMarkSettingCurrentTableNoDictionary = new Dictionary<LogoType, int>();
        /// <summary>
        /// Table entries per LogoType, loaded once in OnInitialize; their order fixes which entry
        /// appears in which slot of which page.
        /// </summary>
        private Dictionary<LogoType, List<TableKingdomLogo.KingdomLogoUnitData>> _kingdomLogoUnitDataListDictionary = new Dictionary<LogoType, List<TableKingdomLogo.KingdomLogoUnitData>>();

        private GameObject _kingdomPointInfoBarParent;
        private WealthInfoBar _kingdomPointInfoBar;

        /// <summary>
        /// Stays null unless SetData(KingdomData) is called after OpenPopup; while null the point
        /// bar is hidden, only free entries count as owned, and paid entries raise a toast instead
        /// of a buy popup.
        /// </summary>
        private KingdomData _kingdomData;
        /// <summary>
        /// Entry of the most recent slot click, whether or not it was accepted; KingdomMarkBuy
        /// reads it when the buy popup's OK is pressed.
        /// </summary>
        private TableKingdomLogo.KingdomLogoUnitData _currentKingdomLogoUnitData;

        /// <summary>
        /// Both callbacks are cleared in OpenPopup, so they must be set again after each open.
        /// </summary>
        private Action<Dictionary<LogoType, int>> _setKingdomMarkTableNoDataAction;
        private Action<int, LogoType> _kingdomMarkBuyAction;

        /// <summary>
        /// Builds one KingdomMarkSettingListPart per child of the list parent, creates a
        /// SettingItem per grid child, wires the page arrows, then finds the preview, the point bar
        /// and the OK button and caches the table lists.
        /// </summary>
        protected override void OnInitialize()
        {
            Dictionary<int, GameObject> childGameObjectDictionary = null;

            GameObject tempGameObject = null;

            tempGameObject = parts[(int)Parts.kMarkSettingListParent];
            var childIndexGameObjectDictionary = TREE.GetChildList<GameObject>(tempGameObject);
            IDictionaryEnumerator settingListEnumerator = childIndexGameObjectDictionary.GetEnumerator();
            int type = 0;
            // Each child's enumerator key becomes the list type used for the dictionary key, the
            // SettingItem data and the arrow parameters.
            while (settingListEnumerator.MoveNext())
            {
                type = (int)settingListEnumerator.Key;
                tempGameObject = settingListEnumerator.Value as GameObject;
                childGameObjectDictionary = TREE.GetChildList<GameObject>(tempGameObject);

                var newKingdomMarkSettingListPart = new KingdomMarkSettingListPart();
                newKingdomMarkSettingListPart.valueLabel = childGameObjectDictionary[(int)MarkSettingListParts.kValueLabel].GetComponent<UILabel>();
                newKingdomMarkSettingListPart.grid = childGameObjectDictionary[(int)MarkSettingListParts.kGrid].GetComponent<UIGrid>();
                newKingdomMarkSettingListPart.leftButton = childGameObjectDictionary[(int)MarkSettingListParts.kLeftButton].GetComponent<UIButton>();
                newKingdomMarkSettingListPart.rightButton = childGameObjectDictionary[(int)MarkSettingListParts.kRightButton].GetComponent<UIButton>();
                newKingdomMarkSettingListPart.selectEffect = childGameObjectDictionary[(int)MarkSettingListParts.kSelectEffect];

                newKingdomMarkSettingListPart.settingItemList = new List<SettingItem>();
                tempGameObject = childGameObjectDictionary[(int)MarkSettingListParts.kGrid];
                childGameObjectDictionary = TREE.GetChildList<GameObject>(tempGameObject);
                IDictionaryEnumerator settingItemEnumerator = childGameObjectDictionary.GetEnumerator();
                SettingItem newSettingItem = null;
                // Slots are added in the enumeration order of the grid's children, and that order
                // is what slot index i means in the paging math.
                while (settingItemEnumerator.MoveNext())
                {
                    tempGameObject = settingItemEnumerator.Value as GameObject;
                    newSettingItem = new SettingItem(tempGameObject);
                    newKingdomMarkSettingListPart.settingItemList.Add(newSettingItem);
                }

                for(int i = 0; i < newKingdomMarkSettingListPart.settingItemList.Count; i++)
                {
                    newSettingItem = newKingdomMarkSettingListPart.settingItemList[i];
                    newSettingItem.SetData(type, i);
                    newSettingItem.SetButtonClickAction(MarkSettingItemButtonClick);
                }

                _kingdomMarkSettingListPartDictionary.Add(type, newKingdomMarkSettingListPart);

                EventDelegate tempEventDelegate = null;
                EventDelegate.Parameter tempEventDelegateParameter = null;

                // The handler is found by its name string, so renaming
                // MarkSettingListPageButtonClick without changing this string breaks the arrows;
                // parameter 0 is the list type and parameter 1 the page step, -1 for left.
                tempEventDelegate = new EventDelegate(this, "MarkSettingListPageButtonClick");
                tempEventDelegateParameter = new EventDelegate.Parameter();
                tempEventDelegateParameter.value = type;
                tempEventDelegate.parameters[0] = tempEventDelegateParameter;
                tempEventDelegateParameter = new EventDelegate.Parameter();
                tempEventDelegateParameter.value = -1;
                tempEventDelegate.parameters[1] = tempEventDelegateParameter;
                EventDelegate.Add(newKingdomMarkSettingListPart.leftButton.onClick, tempEventDelegate);

                // Same binding for the right arrow with a step of +1.
                tempEventDelegate = new EventDelegate(this, "MarkSettingListPageButtonClick");
                tempEventDelegateParameter = new EventDelegate.Parameter();
                tempEventDelegateParameter.value = type;
                tempEventDelegate.parameters[0] = tempEventDelegateParameter;
                tempEventDelegateParameter = new EventDelegate.Parameter();
                tempEventDelegateParameter.value = 1;
                tempEventDelegate.parameters[1] = tempEventDelegateParameter;
                EventDelegate.Add(newKingdomMarkSettingListPart.rightButton.onClick, tempEventDelegate);
            }

            childGameObjectDictionary = TREE.GetChildList<GameObject>(parts[(int)Parts.kMarkPreviewParent]);
            tempGameObject = childGameObjectDictionary[(int)MarkPreviewParts.kMarkParent];
            _kingdomMarkItem = tempGameObject.GetComponentInChildren<KingdomMarkItem>();

            _kingdomPointInfoBarParent = parts[(int)Parts.kKingdomPointInfoBar];
            _kingdomPointInfoBar = _kingdomPointInfoBarParent.GetComponentInChildren<WealthInfoBar>();

            UIButton okButton = GetPart<UIButton>(Parts.kOkButton);
            EventDelegate.Add(okButton.onClick, OkButtonClick);

            // Covers every LogoType value from Pattern through Border inclusive.
            for (LogoType logoType = LogoType.Pattern; logoType <= LogoType.Border; logoType++)
            {
                _kingdomLogoUnitDataListDictionary.Add(logoType, TableKingdomLogo.GetKingdomLogoUnitDataListByLogoType(logoType));
            }
        }

        /// <summary>
        /// Clears the kingdom data and both callbacks and puts every part back on page 0 with table
        /// number 0, so callers must set callbacks and data after opening, not before.
        /// </summary>
        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            _kingdomData = null;
            _setKingdomMarkTableNoDataAction = null;
            _kingdomMarkBuyAction = null;

            for (LogoType logoType = LogoType.Pattern; logoType <= LogoType.Border; logoType++)
            {
                if (!_kingdomMarkSettingListCurrentPageIndexDictionary.ContainsKey(logoType))
                {
                    _kingdomMarkSettingListCurrentPageIndexDictionary.Add(logoType, 0);
                }
                else
                {
                    _kingdomMarkSettingListCurrentPageIndexDictionary[logoType] = 0;
                }

                if (!_kingdomMarkSettingCurrentTableNoDictionary.ContainsKey(logoType))
                {
                    _kingdomMarkSettingCurrentTableNoDictionary.Add(logoType, 0);
                }
                else
                {
                    _kingdomMarkSettingCurrentTableNoDictionary[logoType] = 0;
                }
            }
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        public void SetMarkTableNoDataAction(Action<Dictionary<LogoType, int>> action)
        {
            _setKingdomMarkTableNoDataAction = action;
        }

        public void SetMarkBuyAction(Action<int, LogoType> action)
        {
            _kingdomMarkBuyAction = action;
        }

        /// <summary>
        /// Storing the kingdom data before the nested SetData matters: the point bar and the
        /// ownership checks in SetUI read _kingdomData.
        /// </summary>
        public void SetData(KingdomData kingdomData)
        {
            _kingdomData = kingdomData;

            Dictionary<LogoType, int> kingdomMarkTableNoDictionary = kingdomData.GetKingdomCurrentMarkTableNoDictionary();
            SetData(kingdomMarkTableNoDictionary);
        }

        /// <summary>
        /// A part missing from the dictionary is logged and falls back to table number 0, which
        /// SetKingdomMarkSettingCurrentTableNo still validates.
        /// </summary>
        public void SetData(Dictionary<LogoType, int> kingdomMarkTableNoDictionary)
        {
            int patternIndex = 0;
            if(kingdomMarkTableNoDictionary.ContainsKey(LogoType.Pattern))
            {
                patternIndex = kingdomMarkTableNoDictionary[LogoType.Pattern];
            }
            else
            {
                QUADABEX.Debug.LogError("[KingdomMarkSettingPopup] SetData, kingdomMarkTableNoDictionary not contain LogoType.Pattern");
            }

            int patternColorIndex = 0;
            if (kingdomMarkTableNoDictionary.ContainsKey(LogoType.PatternColor))
            {
                patternColorIndex = kingdomMarkTableNoDictionary[LogoType.PatternColor];
            }
            else
            {
                QUADABEX.Debug.LogError("[KingdomMarkSettingPopup] SetData, kingdomMarkTableNoDictionary not contain LogoType.PatternColor");
            }

            int symbolIndex = 0;
            if (kingdomMarkTableNoDictionary.ContainsKey(LogoType.Symbol))
            {
                symbolIndex = kingdomMarkTableNoDictionary[LogoType.Symbol];
            }
            else
            {
                QUADABEX.Debug.LogError("[KingdomMarkSettingPopup] SetData, kingdomMarkTableNoDictionary not contain LogoType.Symbol");
            }

            int symbolColorIndex = 0;
            if (kingdomMarkTableNoDictionary.ContainsKey(LogoType.SymbolColor))
            {
                symbolColorIndex = kingdomMarkTableNoDictionary[LogoType.SymbolColor];
            }
            else
            {
                QUADABEX.Debug.LogError("[KingdomMarkSettingPopup] SetData, kingdomMarkTableNoDictionary not contain LogoType.SymbolColor");
            }

            int frameIndex = 0;
            if (kingdomMarkTableNoDictionary.ContainsKey(LogoType.Border))
            {
                frameIndex = kingdomMarkTableNoDictionary[LogoType.Border];
            }
            else
            {
                QUADABEX.Debug.LogError("[KingdomMarkSettingPopup] SetData, kingdomMarkTableNoDictionary not contain LogoType.Border");
            }

            SetData(patternIndex, patternColorIndex, symbolIndex, symbolColorIndex, frameIndex);
        }

        /// <summary>
        /// Despite the parameter names these are table numbers, not list positions. Each is checked
        /// against the table; then the point bar is shown only with kingdom data, all lists are
        /// drawn and the preview is updated.
        /// </summary>
        public void SetData(int patternIndex, int patternColorIndex, int symbolIndex, int symbolColorIndex, int frameIndex)
        {
            SetKingdomMarkSettingCurrentTableNo(patternIndex, LogoType.Pattern);
            SetKingdomMarkSettingCurrentTableNo(patternColorIndex, LogoType.PatternColor);
            SetKingdomMarkSettingCurrentTableNo(symbolIndex, LogoType.Symbol);
            SetKingdomMarkSettingCurrentTableNo(symbolColorIndex, LogoType.SymbolColor);
            SetKingdomMarkSettingCurrentTableNo(frameIndex, LogoType.Border);

            bool isKingdomPointInfoBarActive = _kingdomData != null;
            _kingdomPointInfoBarParent.SetActive(isKingdomPointInfoBarActive);
            if(isKingdomPointInfoBarActive)
            {
                ulong kingdomPoint = _kingdomData.GetKingdomWealthQuantity(WealthType.KingdomPoint);
                _kingdomPointInfoBar.SetData(kingdomPoint, 0);
            }

            SetUI();
            SetKingdomMarkItemData();
        }

        private void SetKingdomMarkItemData()
        {
            _kingdomMarkItem.SetData(_kingdomMarkSettingCurrentTableNoDictionary);
        }

        /// <summary>
        /// Keeps the previous table number when the table has no entry for this number and type;
        /// after OpenPopup that previous value is 0.
        /// </summary>
        private void SetKingdomMarkSettingCurrentTableNo(int tableNo, LogoType logoType)
        {
            var tempKingdomUnitData = TableKingdomLogo.GetKingdomLogoUnitDataByTableNoAndLogoType(tableNo, logoType);
            if (tempKingdomUnitData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomMarkSettingPopup] SetKingdomMarkSettingCurrentIndex, tempKingdomUnitData == null. logoType= " + logoType.ToString() + ", tableNo= ", tableNo);
                return;
            }

            _kingdomMarkSettingCurrentTableNoDictionary[logoType] = tableNo;
        }

        #region List Node
        /// <summary>
        /// Moves the page of one list by value (-1 or +1) when the result stays within the page
        /// count; otherwise the page is left as is. With 23 entries and 8 slots, 23 / 8 = 2 with
        /// remainder 7, so there are 3 pages (0 to 2) and +1 from page 2 is ignored; with no
        /// entries the page count is 0 and every move is ignored.
        /// </summary>
        private void SetSettingListPageData(int type, int value)
        {
            LogoType logoType = (LogoType)type;
            if (!_kingdomMarkSettingCurrentTableNoDictionary.ContainsKey(logoType))
                return;

            var settingListPart = _kingdomMarkSettingListPartDictionary[type];
            int currentPageIndex = _kingdomMarkSettingListCurrentPageIndexDictionary[logoType];

            int settingItemCount = settingListPart.settingItemList.Count;
            int listUnitCount = _kingdomLogoUnitDataListDictionary[logoType].Count;
            int pageCount = listUnitCount / settingItemCount;
            if (listUnitCount % settingItemCount != 0)
                pageCount++;

            int tempCurrentPageIndex = currentPageIndex + value;
            if(tempCurrentPageIndex >= 0 && tempCurrentPageIndex < pageCount)
            {
                currentPageIndex = tempCurrentPageIndex;
            }

            _kingdomMarkSettingListCurrentPageIndexDictionary[logoType] = currentPageIndex;
        }

        /// <summary>
        /// Maps the clicked slot to a table entry and either selects it or refuses; only the final
        /// line changes the selection, and every early return leaves it as it was.
        /// </summary>
        private void SetSettingListItemData(int type, int value)
        {
            LogoType logoType = (LogoType)type;
            if (!_kingdomMarkSettingCurrentTableNoDictionary.ContainsKey(logoType))
                return;

            var settingListPart = _kingdomMarkSettingListPartDictionary[type];

            int currentPageIndex = _kingdomMarkSettingListCurrentPageIndexDictionary[logoType];

            int settingItemCount = settingListPart.settingItemList.Count;
            // Slot 3 on page 2 of an 8-slot list gives 3 + 8 * 2 = 19 as the entry index.
            int index = value + settingItemCount * currentPageIndex;

            // Without kingdom data the level is taken as 1, so only entries with a level limit of
            // 1 or less pass.
            int kingdomLevel = 1;
            if (_kingdomData != null)
            {
                kingdomLevel = _kingdomData.kingdomLevel;
            }
            _currentKingdomLogoUnitData = _kingdomLogoUnitDataListDictionary[logoType][index];
            if(kingdomLevel >= _currentKingdomLogoUnitData.kingdomLvLimit)
            {
                if(_kingdomData != null)
                {
                    // An entry the kingdom does not own opens the buy popup instead of selecting;
                    // the popup's OK calls KingdomMarkBuy, which uses the entry stored just above.
                    if (!_kingdomData.HasMark(logoType, _currentKingdomLogoUnitData.tableNo))
                    {
                        string buyInfoString = TableUIString.GetUIString(389);
                        // Entries with no wealth type show a price of 0, whatever their
                        // wealthValue.
                        string priceString = (_currentKingdomLogoUnitData.wealthType == WealthType.NONE) ? "0" : Util.GetPriceStringFromValue(_currentKingdomLogoUnitData.wealthValue);

                        var kingdomItemBuyUIPopup = GetPopup<UIMultiPurposePopup>(UIPopupNo.kKingdomItemBuyPopup);
                        kingdomItemBuyUIPopup.OpenPopup(true, false);
                        kingdomItemBuyUIPopup.SetTexts(new string[] { buyInfoString, priceString });
                        kingdomItemBuyUIPopup.SetSpriteNames(new string[] { "kingdom_point_icon_2" });
                        kingdomItemBuyUIPopup.SetOkButtonAction(KingdomMarkBuy);
                        kingdomItemBuyUIPopup.SetUI();
                        return;
                    }
                }
                else
                {
                    // Without kingdom data an entry is usable only when it has no wealth type and
                    // a non-positive value, the same free test SetSettingListUI and
                    // SetSettingListItemUI use.
                    if (_currentKingdomLogoUnitData.wealthType != WealthType.NONE || _currentKingdomLogoUnitData.wealthValue > 0)
                    {
                        FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(390), "Sound/Se/", "failure_sound", 2.0f);
                        return;
                    }
                }
            }
            else
            {
                // Entries above the kingdom level are refused with a toast naming the required
                // level.
                string formatQuest = string.Format(TableUIString.GetUIString(391), _currentKingdomLogoUnitData.kingdomLvLimit);
                FENNODEXUtil.OnToastMessageAndEffectSound(formatQuest, "Sound/Se/", "failure_sound", 2.0f);
                return;
            }

            _kingdomMarkSettingCurrentTableNoDictionary[logoType] = _currentKingdomLogoUnitData.tableNo;
        }

        /// <summary>
        /// Does nothing until the base popup is initialized, and redraws the lists and point bar
        /// only; it does not touch the selection or the preview.
        /// </summary>
        public void RefreshUI()
        {
            if (!_isInitialize)
                return;

            SetUI();
        }

        /// <summary>
        /// Unlike SetData, the point bar here is updated through UpdateDataWithDirection.
        /// </summary>
        private void SetUI()
        {
            SetAllSettingListUI();
            bool isKingdomPointInfoBarActive = _kingdomData != null;
            _kingdomPointInfoBarParent.SetActive(isKingdomPointInfoBarActive);

            if (isKingdomPointInfoBarActive)
            {
                ulong kingdomPoint = _kingdomData.GetKingdomWealthQuantity(WealthType.KingdomPoint);
                _kingdomPointInfoBar.UpdateDataWithDirection(kingdomPoint, 0);
            }
        }

        /// <summary>
        /// Walks list types 1 through 5 as literals; a list with any other key would be bound in
        /// OnInitialize but never drawn here.
        /// </summary>
        private void SetAllSettingListUI()
        {
            for (int type = 1; type <= 5; type++)
            {
                SetSettingListUI(type);
            }
        }

        /// <summary>
        /// Writes the owned/total counter, tints the arrows and then redraws the slots of the
        /// current page.
        /// </summary>
        private void SetSettingListUI(int type)
        {
            LogoType logoType = (LogoType)type;
            if (!_kingdomMarkSettingCurrentTableNoDictionary.ContainsKey(logoType))
                return;

            var settingListPart = _kingdomMarkSettingListPartDictionary[type];

            int currentPageIndex = _kingdomMarkSettingListCurrentPageIndexDictionary[logoType];

            int settingItemCount = settingListPart.settingItemList.Count;
            int listUnitCount = _kingdomLogoUnitDataListDictionary[logoType].Count;
            int pageCount = listUnitCount / settingItemCount;
            if (listUnitCount % settingItemCount != 0)
                pageCount++;

            // With kingdom data the count is the size of the kingdom's mark list for this type;
            // without it, the free entries are counted, e.g. 4 free of 23 gives "4/23".
            int hasCount = 0;
            int allCount = _kingdomLogoUnitDataListDictionary[logoType].Count;
            if(_kingdomData != null)
            {
                if (_kingdomData.kingdomMarkDataListDictionary.ContainsKey(logoType))
                {
                    hasCount = _kingdomData.kingdomMarkDataListDictionary[logoType].Count;
                }
            }
            else
            {
                List<TableKingdomLogo.KingdomLogoUnitData> kingdomLogoUnitDataList = _kingdomLogoUnitDataListDictionary[logoType];
                TableKingdomLogo.KingdomLogoUnitData tempKingdomLogoUnitData = null;
                for (int i = 0; i < kingdomLogoUnitDataList.Count; i++)
                {
                    tempKingdomLogoUnitData = kingdomLogoUnitDataList[i];
                    if (tempKingdomLogoUnitData.wealthType == WealthType.NONE && tempKingdomLogoUnitData.wealthValue <= 0)
                    {
                        hasCount++;
                    }
                }
            }
            settingListPart.valueLabel.text = hasCount + "/" + allCount;

            // The arrows are only tinted gray at the ends, not disabled; a click still reaches
            // SetSettingListPageData, which rejects the out-of-range page. With 0 entries the
            // right arrow is gray since 0 >= -1.
            bool isDisable = false;
            isDisable = currentPageIndex <= 0;
            
            Color buttonColor = isDisable ? Color.gray : Color.white;
            settingListPart.leftButton.defaultColor = buttonColor;
            settingListPart.leftButton.hover = buttonColor;
            settingListPart.leftButton.pressed = buttonColor;

            isDisable = currentPageIndex >= pageCount - 1;
            buttonColor = isDisable ? Color.gray : Color.white;
            settingListPart.rightButton.defaultColor = buttonColor;
            settingListPart.rightButton.hover = buttonColor;
            settingListPart.rightButton.pressed = buttonColor;

            SetSettingListItemUI(type);
        }

        /// <summary>
        /// Fills each slot of the current page from the table list, hides slots past the end of the
        /// list, and places the select effect on the slot holding the selected table number.
        /// </summary>
        private void SetSettingListItemUI(int type)
        {
            LogoType logoType = (LogoType)type;
            if (!_kingdomMarkSettingCurrentTableNoDictionary.ContainsKey(logoType))
                return;

            var settingListPart = _kingdomMarkSettingListPartDictionary[type];

            int currentPageIndex = _kingdomMarkSettingListCurrentPageIndexDictionary[logoType];

            int settingItemCount = settingListPart.settingItemList.Count;
            int listUnitCount = _kingdomLogoUnitDataListDictionary[logoType].Count;
            int currentSelectTableNo = _kingdomMarkSettingCurrentTableNoDictionary[logoType];

            // Hidden first so that it stays hidden when the selected entry is on another page.
            settingListPart.selectEffect.SetActive(false);

            int kingdomLevel = 1;
            if (_kingdomData != null)
            {
                kingdomLevel = _kingdomData.kingdomLevel;
            }

            TableKingdomLogo.KingdomLogoUnitData tempKingdomLogoUnitData = null;
            SettingItem settingItem = null;
            int unitDataIndex = 0;
            string buttonSpriteName = string.Empty;
            bool isSelected = false;
            bool hasMark = false;
            for (int i = 0; i < settingListPart.settingItemList.Count; i++)
            {
                unitDataIndex = i + settingItemCount * currentPageIndex;
                settingItem = settingListPart.settingItemList[i];

                if(unitDataIndex >= _kingdomLogoUnitDataListDictionary[logoType].Count)
                {
                    settingItem.SetActive(false);
                    continue;
                }

                settingItem.SetActive(true);

                tempKingdomLogoUnitData = _kingdomLogoUnitDataListDictionary[logoType][unitDataIndex];
                // An entry counts as owned only when the level is met and, with kingdom data, the
                // kingdom has it, or, without it, the entry is free.
                bool levelMeet = kingdomLevel >= tempKingdomLogoUnitData.kingdomLvLimit;
                hasMark = false;
                if(levelMeet)
                {
                    if (_kingdomData != null)
                    {
                        hasMark = _kingdomData.HasMark(logoType, tempKingdomLogoUnitData.tableNo);
                    }
                    else
                    {
                        hasMark = tempKingdomLogoUnitData.wealthType == WealthType.NONE && !(tempKingdomLogoUnitData.wealthValue > 0);
                    }
                }
                
                // Slots above the kingdom level carry a label with the required level; others have
                // empty text.
                if(levelMeet)
                {
                    settingItem.SetText(string.Empty);
                }
                else
                {
                    settingItem.SetText(string.Format(TableUIString.GetUIString(432), tempKingdomLogoUnitData.kingdomLvLimit));
                }

                isSelected = (currentSelectTableNo == tempKingdomLogoUnitData.tableNo);

                // Pattern, Symbol and Border show selection through the suffixed sprite; the two
                // color lists keep the plain sprite and rely on the select effect alone.
                switch (logoType)
                {
                    case LogoType.Pattern:
                    case LogoType.Symbol:
                    case LogoType.Border:
                        buttonSpriteName = tempKingdomLogoUnitData.iconResourceName + ((isSelected) ? KINGDOM_SELECT_POSTFIX : string.Empty);
                        break;
                    case LogoType.PatternColor:
                    case LogoType.SymbolColor:
                        buttonSpriteName = tempKingdomLogoUnitData.iconResourceName;
                        break;
                }

                settingItem.SetButtonSprite(buttonSpriteName);
                // Unowned slots, including those above the level limit, are grayed and show the
                // lock marker.
                Color buttonColor = hasMark ? Color.white : Color.gray;
                settingItem.SetColor(buttonColor);
                settingItem.SetLock(!hasMark);

                if (isSelected)
                {
                    // Adding the grid's and the slot's local positions places the effect in the
                    // grid's parent space, which assumes the effect and the grid share a parent.
                    settingListPart.selectEffect.transform.localPosition = settingListPart.grid.transform.localPosition + settingItem.rootButton.transform.localPosition;
                    settingListPart.selectEffect.SetActive(true);
                }
            }

            settingListPart.grid.Reposition();
        }

        #region Event Callback
        /// <summary>
        /// Called through the arrow EventDelegates by name; changes only the page, so the preview
        /// needs no update.
        /// </summary>
        private void MarkSettingListPageButtonClick(int type, int value)
        {
            SetSettingListPageData(type, value);
            SetSettingListUI(type);
        }

        /// <summary>
        /// Runs the redraw and preview update even when the selection was refused, in which case
        /// both show the unchanged selection.
        /// </summary>
        private void MarkSettingItemButtonClick(int type, int value)
        {
            SetSettingListItemData(type, value);
            SetSettingListItemUI(type);
            SetKingdomMarkItemData();
        }
        #endregion
        #endregion

        /// <summary>
        /// Passes the popup's own dictionary, not a copy, so a later OpenPopup or selection change
        /// alters what the receiver holds; the popup is not closed here.
        /// </summary>
        private void OkButtonClick()
        {
            if(_setKingdomMarkTableNoDataAction != null)
            {
                _setKingdomMarkTableNoDataAction(_kingdomMarkSettingCurrentTableNoDictionary);
            }
        }

        /// <summary>
        /// Sends the table number and type of the entry that opened the buy popup; the selection is
        /// not changed, so the caller has to push new data through SetData or RefreshUI afterwards.
        /// </summary>
        private void KingdomMarkBuy()
        {
            if(_kingdomMarkBuyAction != null)
            {
                _kingdomMarkBuyAction(_currentKingdomLogoUnitData.tableNo, _currentKingdomLogoUnitData.logoType);
            }
        }
    }
}
