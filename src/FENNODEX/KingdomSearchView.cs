/*
 * Builds the kingdom search screen from numbered child parts and keeps each filter option as an
 * index into its filter table list. OnInitialize wires the search, "only can join" and back
 * buttons. It also wires a left and right stepper for each option child, keyed by that child's
 * number read as a KingdomFilterType. Opening resets the state and requests the recommended list,
 * while searching sends the current indices; both replies go through SetKingdomList, which wraps
 * each KingdomData and refreshes the rows. SetUI must run only after the index dictionary is
 * filled, since it reads an index for every labelled option.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 킹덤 검색 화면. Opens on the recommended kingdoms; a search by name (of the kingdom or its
    /// master, as the search type option says) with the filter options replaces the list. A row
    /// opens that kingdom's info view.
    /// </summary>
    public class KingdomSearchView : ListViewerBase
    {
        /// <summary>
        /// Numbers of the view's child parts, looked up through GetPart and parts.
        /// </summary>
        private enum Parts
        {
            kSearchNameInput = 1,
            kSearchButton = 2,
            kOnlyCanJoinButton = 3,
            kOnlyCanJoinCheck = 4,

            // Option children are numbered by their KingdomFilterType.
            kOptionButtonsParent = 10,

            kBackButton = 99,
        }

        /// <summary>
        /// Numbered children inside each option child: the two steppers and the label that shows
        /// the chosen value.
        /// </summary>
        private enum OptionButtonParts
        {
            kLeftButton = 1,
            kRightButton = 2,
            kLabel = 10,
        }

        private UIInput _searchNameInput;
        private GameObject _onlyCanJoinCheck;
        /// <summary>
        /// One label per option child found under kOptionButtonsParent; its keys are the options
        /// that OpenView resets and SetUI draws.
        /// </summary>
        private Dictionary<KingdomFilterType, UILabel> _optionLabelDictionary = new Dictionary<KingdomFilterType, UILabel>();

        /// <summary>
        /// Current list index of each option. OpenView fills it for every labelled option, so SetUI
        /// and OptionButtonClick can index it without checking.
        /// </summary>
        private Dictionary<KingdomFilterType, int> _optionIdxDictionary = new Dictionary<KingdomFilterType, int>();
        private bool _isOnlyCanJoin = false;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _searchNameInput = GetPart<UIInput>(Parts.kSearchNameInput);
            EventDelegate.Add(GetPart<UIButton>(Parts.kSearchButton).onClick, SearchButtonClick);
            EventDelegate.Add(GetPart<UIButton>(Parts.kOnlyCanJoinButton).onClick, OnlyCanJoinButtonClick);
            _onlyCanJoinCheck = GetPart<GameObject>(Parts.kOnlyCanJoinCheck);

            foreach (KeyValuePair<int, GameObject> option in TREE.GetChildList<GameObject>(parts[(int)Parts.kOptionButtonsParent]))
            {
                // The option child's number is taken as the filter type, so a child numbered 3
                // drives filter type 3.
                KingdomFilterType filterType = (KingdomFilterType)option.Key;
                Dictionary<int, GameObject> optionChildList = TREE.GetChildList<GameObject>(option.Value);

                // filterType is a fresh local on each pass, so each pair of lambdas steps its own
                // option and not the last one of the loop.
                EventDelegate.Add(optionChildList[(int)OptionButtonParts.kLeftButton].GetComponent<UIButton>().onClick, () => OptionButtonClick(filterType, -1));
                EventDelegate.Add(optionChildList[(int)OptionButtonParts.kRightButton].GetComponent<UIButton>().onClick, () => OptionButtonClick(filterType, 1));
                _optionLabelDictionary.Add(filterType, optionChildList[(int)OptionButtonParts.kLabel].GetComponent<UILabel>());
            }

            EventDelegate.Add(parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>().onClick, BackButtonClick);

            // Lays the result rows out vertically and sends a row click to KingdomSimpleInfoClick.
            SetSimpleInfoGap(105, LineUpType.Vertical);
            SetSimpleInfoFunc(KingdomSimpleInfoClick);
        }

        /// <summary>
        /// Every open resets the search to the table's base options and shows the recommended
        /// kingdoms.
        /// </summary>
        public override void OpenView()
        {
            base.OpenView();

            _searchNameInput.value = string.Empty;
            _isOnlyCanJoin = false;
            foreach (KingdomFilterType filterType in _optionLabelDictionary.Keys)
            {
                // filterBaseValue is used directly as a list index, here and in SetUI.
                _optionIdxDictionary[filterType] = TableKingdomFilter.GetKingdomFilterByFilterType(filterType).filterBaseValue;
            }
            SetUI();

            // The reply lands in SetKingdomList, like a search reply.
            GSingleton<GameInfoNetManager>.instance.RequestRecommendedKingdomList(SetKingdomList);
        }

        private void SetUI()
        {
            foreach (KeyValuePair<KingdomFilterType, UILabel> optionLabel in _optionLabelDictionary)
            {
                // The label shows the string at the option's current index; index 2 shows the
                // third entry of kingdomFilterStringList.
                optionLabel.Value.text = TableKingdomFilter.GetKingdomFilterByFilterType(optionLabel.Key).kingdomFilterStringList[_optionIdxDictionary[optionLabel.Key]];
            }

            _onlyCanJoinCheck.SetActive(_isOnlyCanJoin);
        }

        private void SetKingdomList(List<KingdomData> kingdomDataList)
        {
            List<KingdomSimpleInfoData> kingdomSimpleInfoDataList = new List<KingdomSimpleInfoData>();
            foreach (KingdomData kingdomData in kingdomDataList)
            {
                kingdomSimpleInfoDataList.Add(new KingdomSimpleInfoData(kingdomData));
            }

            // The whole list is replaced, so a search result replaces the recommended kingdoms and
            // a later open brings them back.
            SetDataListWithRefresh(ResponsePacketType.KingdomSimpleInfo, kingdomSimpleInfoDataList);
        }

        /// <summary>
        /// Stepping wraps around both ends of the option list.
        /// </summary>
        private void OptionButtonClick(KingdomFilterType filterType, int addingIdx)
        {
            int totalCount = TableKingdomFilter.GetKingdomFilterByFilterType(filterType).filterValueList.Count;
            // Adding totalCount before the modulo keeps a left step from index 0 non-negative:
            // with 4 values, (0 - 1 + 4) % 4 = 3 picks the last entry, and (3 + 1 + 4) % 4 = 0
            // goes back to the first.
            _optionIdxDictionary[filterType] = (_optionIdxDictionary[filterType] + addingIdx + totalCount) % totalCount;
            SetUI();
        }

        private void OnlyCanJoinButtonClick()
        {
            _isOnlyCanJoin = !_isOnlyCanJoin;
            SetUI();
        }

        /// <summary>
        /// Options are sent as list indices; one without a button goes as 0.
        /// </summary>
        private void SearchButtonClick()
        {
            GSingleton<GameInfoNetManager>.instance.RequestKingdomSearch(GetOptionIdx(KingdomFilterType.SearchType), _searchNameInput.value,
                GetOptionIdx(KingdomFilterType.LocationType), GetOptionIdx(KingdomFilterType.SearchLV), GetOptionIdx(KingdomFilterType.SearchShow),
                GetOptionIdx(KingdomFilterType.SearchKingdomScore), GetOptionIdx(KingdomFilterType.SearchMembers), _isOnlyCanJoin, SetKingdomList);
        }

        private int GetOptionIdx(KingdomFilterType filterType)
        {
            int optionIdx = 0;
            // TryGetValue leaves 0 when the filter type has no entry, that is, when no option
            // child carries its number.
            _optionIdxDictionary.TryGetValue(filterType, out optionIdx);
            return optionIdx;
        }

        private void KingdomSimpleInfoClick()
        {
            // KingdomSimpleInfo.current is read as the clicked row, and its kingdom number picks
            // the kingdom to show.
            ContentsUIBase.GetView<KingdomInfoListView>(UIViewNo.kKingdomInfoView).OpenViewWithSetData(KingdomSimpleInfo.current.kingdomNo);
        }

        private void BackButtonClick()
        {
            // Leaves through the shared back-button handling.
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}
