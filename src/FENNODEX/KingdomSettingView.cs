/*
 * Lets the kingdom's settings be edited as local copies and sends them all in one request.
 * SetDataWithOpen must come first, since OpenView copies the join option indices, emblem table
 * numbers, location and description from _kingdomData. The emblem and location popups write back
 * through callbacks into the emblem dictionary and the selected location, and each option stepper
 * changes its own index. SetUI redraws the option labels and the location from that state. Saving
 * sends every copy with the kingdom number and passes the back action as the request's callback.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 킹덤 설정 화면. The king changes the emblem, location, description and the four join options
    /// of the kingdom; saving sends them with RequestSettingKingdom and goes back. Options step
    /// through their filter table lists and are sent as list indices, as in KingdomCreateView.
    /// </summary>
    public class KingdomSettingView : ContentsUIBase
    {
        /// <summary>
        /// Numbers of the view's child parts, read through parts and GetPart.
        /// </summary>
        private enum Parts
        {
            kKingdomMark = 1,
            kKingdomMarkSettingButton = 2,
            kKingdomLocation = 3,
            kKingdomLocationBrowerButton = 4,

            kOptionButtonsParent = 10,

            kKingdomDescriptionInput = 22,

            kSaveButton = 31,

            kBackButton = 99,
        }

        /// <summary>
        /// Numbers of the option children under kOptionButtonsParent; they also key the label,
        /// index and filter type dictionaries.
        /// </summary>
        private enum OptionButtons
        {
            kJoinType = 1,
            kRequiredLv = 2,
            kRequiredShow = 3,
            kMaxMembers = 4,
        }

        private enum OptionButtonParts
        {
            kLeftButton = 1,
            kRightButton = 2,
            kLabel = 10,
        }

        /// <summary>
        /// Maps each option number to the filter whose list it steps through. An option child with
        /// any other number finds no key in GetOptionFilter, so SetUI and its stepper would throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<int, KingdomFilterType> OPTION_FILTER_TYPE = new Dictionary<int, KingdomFilterType>()
        {
            { (int)OptionButtons.kJoinType, KingdomFilterType.SettingType },
            { (int)OptionButtons.kRequiredLv, KingdomFilterType.SettingLV },
            { (int)OptionButtons.kRequiredShow, KingdomFilterType.SettingShow },
            { (int)OptionButtons.kMaxMembers, KingdomFilterType.SettingMembers },
        };

        private KingdomMarkItem _kingdomMarkItem;
        private UILabel _kingdomLocationLabel;
        private UIInput _kingdomDescriptionInput;
        /// <summary>
        /// Label of each option child, keyed by its number.
        /// </summary>
        private Dictionary<int, UILabel> _optionLabelDictionary = new Dictionary<int, UILabel>();

        private KingdomData _kingdomData;
        /// <summary>
        /// Current list index per option number; OpenView sets all four before SetUI reads them.
        /// </summary>
        private Dictionary<int, int> _optionIdxDictionary = new Dictionary<int, int>();
        /// <summary>
        /// This view's working copy of the emblem parts by logo type. Popup picks change it, and
        /// saving reads five of its keys.
        /// </summary>
        private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary;
        /// <summary>
        /// Selected location table number; SetLocationSelectTableNo takes only numbers found in the
        /// location sheet.
        /// </summary>
        private int _selectedLocationTableNo;

        protected override void OnInitialize()
        {
            _kingdomMarkItem = parts[(int)Parts.kKingdomMark].GetComponentInChildren<KingdomMarkItem>();
            EventDelegate.Add(GetPart<UIButton>(Parts.kKingdomMarkSettingButton).onClick, KingdomMarkSettingButtonClick);

            _kingdomLocationLabel = GetPart<UILabel>(Parts.kKingdomLocation);
            EventDelegate.Add(GetPart<UIButton>(Parts.kKingdomLocationBrowerButton).onClick, KingdomLocationBrowserButtonClick);

            // Option children are keyed by their OptionButtons number.
            foreach (KeyValuePair<int, GameObject> option in TREE.GetChildList<GameObject>(parts[(int)Parts.kOptionButtonsParent]))
            {
                // Copied to a local so each lambda keeps its own option number.
                int optionKey = option.Key;
                Dictionary<int, GameObject> optionChildList = TREE.GetChildList<GameObject>(option.Value);

                EventDelegate.Add(optionChildList[(int)OptionButtonParts.kLeftButton].GetComponent<UIButton>().onClick, () => OptionButtonClick(optionKey, -1));
                EventDelegate.Add(optionChildList[(int)OptionButtonParts.kRightButton].GetComponent<UIButton>().onClick, () => OptionButtonClick(optionKey, 1));
                _optionLabelDictionary.Add(optionKey, optionChildList[(int)OptionButtonParts.kLabel].GetComponent<UILabel>());
            }

            _kingdomDescriptionInput = GetPart<UIInput>(Parts.kKingdomDescriptionInput);
            EventDelegate.Add(GetPart<UIButton>(Parts.kSaveButton).onClick, SaveButtonClick);
            EventDelegate.Add(parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>().onClick, BackButtonClick);
        }

        public void SetDataWithOpen(KingdomData kingdomData)
        {
            _kingdomData = kingdomData;
            OpenView();
        }

        /// <summary>
        /// Every open starts from the kingdom's current settings.
        /// </summary>
        public override void OpenView()
        {
            base.OpenView();

            // The kingdom's stored indices are used directly as positions in the filter lists that
            // the labels and steppers use.
            _optionIdxDictionary[(int)OptionButtons.kJoinType] = _kingdomData.kingdomJoinTypeIndex;
            _optionIdxDictionary[(int)OptionButtons.kRequiredLv] = _kingdomData.kingdomJoinConditionLvIndex;
            _optionIdxDictionary[(int)OptionButtons.kRequiredShow] = _kingdomData.kingdomJoinConditionTierIndex;
            _optionIdxDictionary[(int)OptionButtons.kMaxMembers] = _kingdomData.kingdomMaxMemberCountIndex;

            // Copied into a new dictionary, so popup picks change only this view's copy, which
            // saving then sends.
            _kingdomMarkTableNoDictionary = new Dictionary<LogoType, int>(_kingdomData.GetKingdomCurrentMarkTableNoDictionary());
            _selectedLocationTableNo = _kingdomData.kingdomLocationIndex;
            _kingdomDescriptionInput.value = _kingdomData.kingdomDescription;

            // The emblem preview is drawn from the copy, not from the kingdom.
            _kingdomMarkItem.SetData(_kingdomMarkTableNoDictionary);
            SetUI();
        }

        private void SetUI()
        {
            foreach (KeyValuePair<int, UILabel> optionLabel in _optionLabelDictionary)
            {
                // Each label shows the filter string at its option's current index.
                optionLabel.Value.text = GetOptionFilter(optionLabel.Key).kingdomFilterStringList[_optionIdxDictionary[optionLabel.Key]];
            }

            // The location label text comes from the location table for the selected number.
            _kingdomLocationLabel.text = TableCounntyCodeString.GetLocationString(_selectedLocationTableNo);
        }

        private TableKingdomFilterData GetOptionFilter(int optionKey)
        {
            return TableKingdomFilter.GetKingdomFilterByFilterType(OPTION_FILTER_TYPE[optionKey]);
        }

        /// <summary>
        /// Stepping wraps around both ends of the option list.
        /// </summary>
        private void OptionButtonClick(int optionKey, int addingIdx)
        {
            int totalCount = GetOptionFilter(optionKey).filterValueList.Count;
            // Same wrap as the search view: with 5 values, index 4 plus one gives (4 + 1 + 5) % 5
            // = 0.
            _optionIdxDictionary[optionKey] = (_optionIdxDictionary[optionKey] + addingIdx + totalCount) % totalCount;
            SetUI();
        }

        /// <summary>
        /// The popup gets the kingdom, so owned emblems can be picked and the rest bought with
        /// kingdom points, then the selection made here.
        /// </summary>
        private void KingdomMarkSettingButtonClick()
        {
            KingdomMarkSettingPopup kingdomMarkSettingPopup = GetPopup<KingdomMarkSettingPopup>(UIPopupNo.kKingdomMarkSettingPopup);
            kingdomMarkSettingPopup.OpenDefaultPopup();

            // The popup gets the kingdom first, then this view's emblem copy as the current
            // selection.
            kingdomMarkSettingPopup.SetData(_kingdomData);
            kingdomMarkSettingPopup.SetData(_kingdomMarkTableNoDictionary);
            // Picks come back through SetKingdomMarkTableNoData and purchases go through
            // KingdomMarkBuy.
            kingdomMarkSettingPopup.SetMarkTableNoDataAction(SetKingdomMarkTableNoData);
            kingdomMarkSettingPopup.SetMarkBuyAction(KingdomMarkBuy);
        }

        private void SetKingdomMarkTableNoData(Dictionary<LogoType, int> kingdomMarkTableNoData)
        {
            foreach (KeyValuePair<LogoType, int> kingdomMarkTableNo in kingdomMarkTableNoData)
            {
                // Only the logo types in the pick are overwritten; the other parts keep their
                // values.
                _kingdomMarkTableNoDictionary[kingdomMarkTableNo.Key] = kingdomMarkTableNo.Value;
            }

            _kingdomMarkItem.SetData(_kingdomMarkTableNoDictionary);
        }

        private void KingdomMarkBuy(int tableNo, LogoType logoType)
        {
            // In the success callback the kingdom-point bar is recounted from the stored values
            // and the open popup is redrawn.
            GSingleton<GameInfoNetManager>.instance.RequestKingdomMarkBuy(_kingdomData.kingdomNo, logoType, tableNo, () =>
            {
                MonoSingleton<FixedUI>.instance.UpdateUISingleData(FixedUI.InfoType.kKingdomPoint);
                GetPopup<KingdomMarkSettingPopup>(UIPopupNo.kKingdomMarkSettingPopup).RefreshUI();
            });
        }

        private void KingdomLocationBrowserButtonClick()
        {
            LocationSelectPopup locationSelectPopup = GetPopup<LocationSelectPopup>(UIPopupNo.kLocationSelectPopup);
            locationSelectPopup.OpenDefaultPopup();
            locationSelectPopup.SetLocationSelectAction(SetLocationSelectTableNo);
            // The popup opens with the current location marked.
            locationSelectPopup.SetSelected(_selectedLocationTableNo);
        }

        private void SetLocationSelectTableNo(int tableNo)
        {
            // A number missing from the sheet is ignored, and the previous location stays.
            if (TableCounntyCodeString.GetSheet().ContainsKey(tableNo) == false)
            {
                return;
            }

            _selectedLocationTableNo = tableNo;
            SetUI();
        }

        private void SaveButtonClick()
        {
            // Sends the five emblem table numbers, the four option indices and the location.
            // BackButtonClick is the callback, so leaving the view comes from the request's reply.
            GSingleton<GameInfoNetManager>.instance.RequestSettingKingdom(_kingdomData.kingdomNo, _kingdomDescriptionInput.value,
                _kingdomMarkTableNoDictionary[LogoType.Pattern], _kingdomMarkTableNoDictionary[LogoType.PatternColor],
                _kingdomMarkTableNoDictionary[LogoType.Symbol], _kingdomMarkTableNoDictionary[LogoType.SymbolColor],
                _kingdomMarkTableNoDictionary[LogoType.Border],
                _optionIdxDictionary[(int)OptionButtons.kJoinType], _optionIdxDictionary[(int)OptionButtons.kRequiredLv],
                _optionIdxDictionary[(int)OptionButtons.kRequiredShow], _optionIdxDictionary[(int)OptionButtons.kMaxMembers],
                _selectedLocationTableNo, BackButtonClick);
        }

        private void BackButtonClick()
        {
            // Leaves through the shared back-button handling, as the save callback also does.
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}
