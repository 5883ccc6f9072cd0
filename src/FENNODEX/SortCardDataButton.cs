/*
 * Drives a drop-down sort control for one or more card lists. Initialize finds the ChoiceList
 * child, fills it with the sort options for the given button type, and shows the current sort,
 * kSortByShow at first. Callers register their lists with AddCardDataList. When the player picks
 * an option, SortButtonClick stores it, sorts every registered list in place with a shared
 * SortCardData, refreshes the choice list and then runs the optional callback.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    // 카드를 정렬하기 위한 Choicelist의 기본 Parent class
    public class SortCardDataButton : MonoBehaviour
    {
        // 현재는 2개
        public enum SortCardDataButtonType
        {
            kNormal = 1,
            kKingdom = 2,
        }

        private enum Parts
        {
             kChoiceListParent = 1,
        }

        private ChoiceList _choiceList = null;
        
        /// <summary>
        /// Holds references to lists the callers own, so sorting here reorders the callers' own
        /// lists; ClearAllCardDataList only drops the references.
        /// </summary>
        private List<List<CardData>> _cardDataList = new List<List<CardData>>();
        private SortCardData _sortCardData = null;

        /// <summary>
        /// Also serves as the entry the choice list shows as selected when it is first filled.
        /// </summary>
        private CardSortingType _currentCardSortingType = CardSortingType.kSortByShow;
        // Dictionary의 Key는 CardSortingType, value는 Choice List에 표시할 문자열.
        private Dictionary<int, string> _choiceListValueDictionary = new Dictionary<int, string>();

        /// <summary>
        /// Optional; when it is left null, clicks still sort but notify no one.
        /// </summary>
        private System.Action _sortButtonClickAction = null;
        
        private bool _isInitialize = false;
        
        public void Initialize (SortCardDataButtonType sortCardDataButtonType = SortCardDataButtonType.kNormal)
        {
            if (_isInitialize)
            {
                return;
            }

            // The lookup expects a child registered under Parts.kChoiceListParent with a
            // ChoiceList somewhere beneath it.
            Dictionary<int, GameObject> valueList = TREE.GetChildList<GameObject>(gameObject);
            _choiceList = valueList[(int)Parts.kChoiceListParent].GetComponentInChildren<ChoiceList>();
            _choiceList.Initialize();
            _choiceList.SetItemSelectAction(SortButtonClick);
            
            _sortCardData = new SortCardData();

            // The guard above keeps this from running twice, which matters because Dictionary.Add
            // throws on a key that is already present.
            AddChoiceListValueDictionary(sortCardDataButtonType);
            SetChoiceListData();

            _isInitialize = true;
        }

        // sortCardDataButtonType은 Choice List의 data입니다.
        // CardSortingType과 1:1로 연결되므로 뒤에 값에 영향을 주지 않도록, Enum Type을 지정했다면 숫자를 추가로 부여해야합니다.
        private void AddChoiceListValueDictionary(SortCardDataButtonType sortCardDataButtonType)
        {
            // Kingdom adds the like sort on top of the six normal entries; a type matching neither
            // case leaves the dictionary empty.
            switch (sortCardDataButtonType)
            {
                case SortCardDataButtonType.kNormal:
                    {
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByShow, TableUIString.GetUIString(122));               // 노출도 순 정렬
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByMana, TableUIString.GetUIString(123));               // 코스트 순 정렬
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByRarity, TableUIString.GetUIString(124));             // 등급 순 정렬
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByType, TableUIString.GetUIString(127));               // 종류 순 정렬
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByLevel, TableUIString.GetUIString(125));              // 레벨 순 정렬
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByIP, TableUIString.GetUIString(126));                 // 타르발 (IP)
                        break;
                    }
                case SortCardDataButtonType.kKingdom:
                    {
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByShow, TableUIString.GetUIString(122));               // 노출도 순 정렬
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByMana, TableUIString.GetUIString(123));               // 코스트 순 정렬
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByRarity, TableUIString.GetUIString(124));             // 등급 순 정렬
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByType, TableUIString.GetUIString(127));               // 종류 순 정렬
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByLevel, TableUIString.GetUIString(125));              // 레벨 순 정렬
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByIP, TableUIString.GetUIString(126));                 // 타르발 (IP)
                        _choiceListValueDictionary.Add((int)CardSortingType.kSortByKingdomCardLike, TableUIString.GetUIString(708));    // 좋아요 순 정렬
                        break;
                    }
            }
        }

        // Sort 버튼 클릭시, Action binding 해서 불러야할 것 있으면 이걸로..
        public void SetSortButtonClickAction(System.Action action)
        {
            _sortButtonClickAction = action;
        }

        /// <summary>
        /// The same list can be added more than once, in which case it is sorted once per entry.
        /// </summary>
        public void AddCardDataList(ref List<CardData> cardDataList)
        {
            _cardDataList.Add(cardDataList);
        }

        /// <summary>
        /// Applies the current sort type first, then sorts each registered list in order; a null
        /// entry logs an error and stops the loop, so the lists after it stay unsorted while the
        /// earlier ones are already sorted.
        /// </summary>
        public void SortAllCardDataList()
        {
            _sortCardData.SetCardSortingType(_currentCardSortingType);
            for(int i = 0; i < _cardDataList.Count; ++i)
            {
                if(_cardDataList[i] == null)
                {
                    QUADABEX.Debug.LogErrorOnLocal("[SortCardDataButton] SortAllCardDataList, _cardDataList[" + i + "] is null", null);
                    return;
                }

                _cardDataList[i].Sort(_sortCardData);
            }
        }
        
        private void SetChoiceListData()
        {
            // Passes the current type as the selected key, so the control shows the sort that is
            // in effect.
            _choiceList.SetData(_choiceListValueDictionary, (int)_currentCardSortingType);
        }

        private void SortButtonClick(int selectedValue)
        {
            // Only values strictly between kNone and kMaxCardSortingType are accepted; anything
            // else is logged and changes nothing.
            if (selectedValue <= (int)CardSortingType.kNone || selectedValue >= (int)CardSortingType.kMaxCardSortingType)
            {
                QUADABEX.Debug.LogError("[SortCardDataButton] SortButtonClick, selectedValue is not correct value.");
                return;
            }

            _currentCardSortingType = (CardSortingType)selectedValue;

            // Sorting comes before the callback, so the action sees the lists already in their new
            // order.
            SortAllCardDataList();
            SetChoiceListData();

            // Sort Button Click 전파
            if (_sortButtonClickAction != null)
            {
                _sortButtonClickAction();
            }
        }

        public void ClearAllCardDataList()
        {
            _cardDataList.Clear();
        }

        void OnDestroy()
        {
            ClearAllCardDataList();
        }
    }
}
