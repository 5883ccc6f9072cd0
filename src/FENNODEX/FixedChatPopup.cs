/*
 * Builds and runs a two-level popup of fixed chat phrases. Initialize reads the fixed-chat table
 * once. It turns each row's linked chain of detail rows into an ordered phrase list keyed by
 * button order, and it builds a key sequence that unlocks a cheat. OpenFixedChatTabs shows one tab
 * per key. Tapping a tab calls OpenSecondaryPopup, which checks the cheat sequence and fills the
 * phrase panel. Tapping a phrase calls SendChat, which passes the prefixed phrase to the action
 * set through SetSendChatAction and closes everything. Initialize must run first, because every
 * other method uses the parts and lists it fills.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class FixedChatPopup : MonoBehaviour
    {
        /// <summary>
        /// Values are positions in the list TREE.GetChildList returns for this object, so the child
        /// layout must keep these positions. Positions between the listed values are not read here.
        /// </summary>
        private enum Parts
        {
            kTabBG = 1,
            kTextBG,

            kCloseButton = 99,
            kTabItemParent = 100,
            kTextItemParent = 200
        }

        /// <summary>
        /// Padding added to a background height on top of one grid cell per row, in the same units
        /// as UISprite.height.
        /// </summary>
        private readonly int DEFAULT_BG_SIZE = 16;

        bool _isInitialize = false;

        UISprite _tabBG = null;
        UISprite _textBG = null;
        UIButton _bgCloseButton = null;
        UIGrid _tabItemGrid = null;
        UIGrid _textItemGrid = null;
        /// <summary>
        /// Position in _cheatCommandList reached by consecutive matching tab taps; only a wrong tap
        /// resets it.
        /// </summary>
        int _cheatCommandListIndex = 0;
        System.Action _cheatActiveAction = null;
        System.Action<string> _sendChatAction = null; // 고정 채팅 보내기
        
        List<UITweener> _tabTween = new List<UITweener>();
        List<UITweener> _textTween = new List<UITweener>();

        /// <summary>
        /// Both dictionaries are keyed by the table's buttonOrder, so they iterate in ascending
        /// button order and tab i always matches the i-th key. One holds the phrase chain and the
        /// other holds the tab title.
        /// </summary>
        SortedDictionary<int, List<TableFixedChattingDetailData>> _sortedFixChatDetailDataDic = new SortedDictionary<int, List<TableFixedChattingDetailData>>();
        SortedDictionary<int, string> _sortedFixChatTabTitleList = new SortedDictionary<int, string>();
        List<FixedChatTabItem> _tabItemList = new List<FixedChatTabItem>();
        List<FixedChatTextItem> _textItemList = new List<FixedChatTextItem>();
        List<int> _cheatCommandList = new List<int>();


        // 초기화
        public bool Initialize()
        {
            if (_isInitialize == true)
            {
                return false;
            }

            // Each control is found by its position in the child list, not by name.
            var childList = TREE.GetChildList<GameObject>(gameObject);
            _tabBG = childList[(int)Parts.kTabBG].GetComponent<UISprite>();
            _textBG = childList[(int)Parts.kTextBG].GetComponent<UISprite>();
            _bgCloseButton = childList[(int)Parts.kCloseButton].GetComponent<UIButton>();
            // Wiring the close button here means any click on it hides the whole popup through
            // CloseFixedChat.
            EventDelegate.Add(_bgCloseButton.onClick, CloseFixedChat);
            _tabItemGrid = childList[(int)Parts.kTabItemParent].GetComponent<UIGrid>();
            _textItemGrid = childList[(int)Parts.kTextItemParent].GetComponent<UIGrid>();

            // 테이블 데이터 가져오기
            var dataList = TableFixedChatting.GetSheet();
            var iter = dataList.GetEnumerator(); 
            while (iter.MoveNext())
            {
                var data = iter.Current.Value as TableFixedChattingData;
                List<TableFixedChattingDetailData> sortedDetailList = new List<TableFixedChattingDetailData>();
                int nextDetailIdx = data.fixedChattingDetailInfo;
                // Rows whose first detail index is negative have no phrases, so they get neither a
                // tab nor a phrase list.
                if(nextDetailIdx < 0)
                {
                    continue;
                }

                // Walks the linked detail rows. Each row's nextContentLink gives the next index,
                // and a negative link ends the chain. For example, a start of 5 with links 5→8 and
                // 8→-1 yields [row 5, row 8]. A row that links to itself is added once, logged,
                // and ends the walk.
                while(true)
                {
                    if(nextDetailIdx < 0)
                    {
                        break;
                    }
                    TableFixedChattingDetailData detailData = TableFixedChattingDetail.GetData(nextDetailIdx);
                    sortedDetailList.Add(detailData);
                    if(nextDetailIdx == detailData.nextContentLink)
                    {
                        QUADABEX.Debug.LogError("FixedChattingDetail [NextContentsLink] Same Previous Index.");
                        break;
                    }
                    else
                    {
                        nextDetailIdx = detailData.nextContentLink;
                        continue;
                    }
                }
                // SortedDictionary.Add throws when two rows share a buttonOrder, so button orders
                // must be unique in the table.
                _sortedFixChatDetailDataDic.Add(data.buttonOrder, sortedDetailList);
                _sortedFixChatTabTitleList.Add(data.buttonOrder, data.buttonString);
            }

            // 치트 요소 확인등
            // 데이터 안의 구분자들의 버튼 순서(버튼 키가 태그 같은 곳으로 이동하는 키 데이터)
            var tabSortDataIter = _sortedFixChatTabTitleList.GetEnumerator();
            int tabOrder = 0;
            int sortIndex = 0;
            tabSortDataIter = _sortedFixChatTabTitleList.GetEnumerator();
            sortIndex = 0;
            while(tabSortDataIter.MoveNext())
            {
                tabOrder = tabSortDataIter.Current.Key;
                if(sortIndex == 0) // 처음 값
                {
                    _cheatCommandList.Add(tabOrder);
                    break;
                }
                ++sortIndex;
            }

            tabSortDataIter = _sortedFixChatTabTitleList.GetEnumerator();
            sortIndex = 0;
            while (tabSortDataIter.MoveNext())
            {
                tabOrder = tabSortDataIter.Current.Key;
                if (sortIndex >= _sortedFixChatTabTitleList.Count - 1) // 마지막 값
                {
                    _cheatCommandList.Add(tabOrder);
                    break;
                }
                ++sortIndex;
            }


            tabSortDataIter = _sortedFixChatTabTitleList.GetEnumerator();
            sortIndex = 0;
            while (tabSortDataIter.MoveNext())
            {
                tabOrder = tabSortDataIter.Current.Key;
                if (sortIndex >= _sortedFixChatTabTitleList.Count - 1) // 마지막 값
                {
                    _cheatCommandList.Add(tabOrder);
                    break;
                }
                ++sortIndex;
            }


            tabSortDataIter = _sortedFixChatTabTitleList.GetEnumerator();
            sortIndex = 0;
            while (tabSortDataIter.MoveNext())
            {
                tabOrder = tabSortDataIter.Current.Key;
                if (sortIndex >= (int)((float)_sortedFixChatTabTitleList.Count * 0.5f)) // 가운테 값
                {
                    _cheatCommandList.Add(tabOrder);
                    break;
                }
                ++sortIndex;
            }

            
            // 트윈 가져오기
            _tabTween.AddRange(_tabBG.GetComponentsInChildren<UITweener>());
            _tabTween.AddRange(_tabItemGrid.GetComponentsInChildren<UITweener>());
            _textTween.AddRange(_textBG.GetComponentsInChildren<UITweener>());
            _textTween.AddRange(_textItemGrid.GetComponentsInChildren<UITweener>());

            // Ends hidden, so the popup only appears once OpenFixedChatTabs runs.
            CloseFixedChat();
            return true;
        }

        // 치트 서택시 실행할 액션 세팅
        public void SetCheatActiveAction(System.Action action)
        {
            _cheatActiveAction = action;
        }

        // 채팅 전송
        public void SetSendChatAction(System.Action<string> action)
        {
            _sendChatAction = action;
        }

        /// <summary>
        /// Shows the tab column and binds one tab item per sorted key. Items are created only when
        /// the pool is shorter than the key count and are reused on later opens. The background
        /// height is 16 plus one cell per item: a cellHeight of -40 with three tabs gives 16 + 40*3
        /// = 136. Mathf.Abs covers grids that lay cells out with a negative height.
        /// </summary>
        public void OpenFixedChatTabs()
        {
            gameObject.SetActive(true);
            RunFixedChatTabDirection(isOpen: true);

            var sortedDataIter = _sortedFixChatTabTitleList.GetEnumerator();
            int i = 0;
            while(sortedDataIter.MoveNext())
            {
                var order = sortedDataIter.Current.Key;
                var titleIndex = sortedDataIter.Current.Value;
                if(_tabItemList.Count <= i)
                {
                    var item = FixedChatTabItem.CreatePrefab(_tabItemGrid.transform);
                    _tabItemList.Add(item);
                }
                // Each tab gets OpenSecondaryPopup as its callback, which receives the tab's order
                // key.
                _tabItemList[i].SetItem(order, titleIndex, OpenSecondaryPopup);
                ++i;
            }
            _tabBG.height = DEFAULT_BG_SIZE + Mathf.Abs((int)_tabItemGrid.cellHeight) * _tabItemList.Count;
            _tabItemGrid.Reposition();
        }

        /// <summary>
        /// Turns the tab background and grid on or off. On opening, each collected tab tween is
        /// rewound and played forward, so the animation restarts every time. Closing only
        /// deactivates and plays nothing.
        /// </summary>
        void RunFixedChatTabDirection(bool isOpen)
        {
            _tabBG.gameObject.SetActive(isOpen);
            _tabItemGrid.gameObject.SetActive(isOpen);

            if(isOpen)
            {
                for(int i = 0; i < _tabTween.Count; ++i)
                {
                    _tabTween[i].ResetToBeginning();
                    _tabTween[i].PlayForward();
                }
            }
        }

        void RunFixedChatTextDirection(bool isOpen)
        {
            _textBG.gameObject.SetActive(isOpen);
            _textItemGrid.gameObject.SetActive(isOpen);
            
            if(isOpen)
            {
                for (int i = 0; i < _textTween.Count; ++i)
                {
                    _textTween[i].ResetToBeginning();
                    _textTween[i].PlayForward();
                }
            }
        }

        /// <summary>
        /// Hides the phrase panel, this object and the tab column. It also handles the close
        /// button, and it runs at the end of Initialize and after each sent phrase.
        /// </summary>
        public void CloseFixedChat()
        {
            RunFixedChatTextDirection(isOpen: false);
            gameObject.SetActive(false);
            RunFixedChatTabDirection(isOpen: false);
            
        }

        /// <summary>
        /// Marks as selected only the tab whose tabOrder equals the chosen order, and clears every
        /// other tab.
        /// </summary>
        void RefreshSelectTab(int tabOrder)
        {
            for (int i = 0; i < _tabItemList.Count; ++i)
            {
                if (_tabItemList[i].tabOrder == tabOrder)
                {
                    _tabItemList[i].SelectTab(true);
                }
                else
                {
                    _tabItemList[i].SelectTab(false);
                }
            }
        }

        /// <summary>
        /// Runs on each tab tap. When cheats are on, a tap equal to the next expected key advances
        /// the index, and the final match invokes _cheatActiveAction. A wrong tap resets the index
        /// to zero without re-testing that tap as a first key. Once the whole sequence has matched,
        /// the index equals the list count and the check is skipped, so the action fires only once
        /// for this component. With sequence 1,5,5,3, taps 1,5,5,3 fire it, while taps 1,5,3 reset
        /// on the 3.
        /// </summary>
        void OpenSecondaryPopup(int order)
        {
            if(GSingleton<PJConfigHandler>.instance.IsCheatOn()) // 치트가 켜져 있는지 체크
            {
                if(_cheatCommandListIndex < _cheatCommandList.Count)
                {
                    if(_cheatCommandList[_cheatCommandListIndex] == order)
                    {
                        ++_cheatCommandListIndex;
                        if(_cheatCommandListIndex >= _cheatCommandList.Count)
                        {
                            if(_cheatActiveAction != null)
                            {
                                _cheatActiveAction.Invoke();
                            }
                        }
                    }
                    else
                    {
                        _cheatCommandListIndex = 0;
                    }
                }
            }
            
            RunFixedChatTextDirection(isOpen: true);
            RefreshSelectTab(order);

            // Every order passed here comes from the keys of _sortedFixChatTabTitleList, which
            // uses the same keys as this dictionary, so the lookup finds a list.
            var textListData = _sortedFixChatDetailDataDic[order];
            // Phrase items are pooled like tabs. Missing ones are created, and each one in use is
            // re-enabled, because an earlier shorter list may have hidden it. The displayed text
            // goes through both prefix steps, while the item keeps only the detail row number for
            // sending.
            for (int i = 0; i < textListData.Count; ++i)
            {
                if(_textItemList.Count <= i)
                {
                    var item = FixedChatTextItem.CreatePrefab(_textItemGrid.transform);
                    _textItemList.Add(item);
                }
                var convertText = FENNODEXUtil.MakeFixedChatStringAddPrefix(textListData[i]);
                convertText = FENNODEXUtil.ConvertPrefixToFixedChat(convertText);
                _textItemList[i].SetItem(textListData[i].no, convertText, SendChat);
                _textItemList[i].gameObject.SetActive(true);
            }
            
            // Items past the current list length stay in the pool but are hidden. With 5 pooled
            // items and 3 phrases, items 3 and 4 are deactivated.
            if(textListData.Count < _textItemList.Count)
            {
                for(int i = textListData.Count; i < _textItemList.Count; ++i)
                {
                    _textItemList[i].gameObject.SetActive(false);
                }
            }
            
            _textItemGrid.Reposition();
            // Unlike the tab column, this height counts the current tab's phrases rather than the
            // pooled items: 2 phrases with a cellHeight of 40 give 16 + 80 = 96.
            _textBG.height = DEFAULT_BG_SIZE + Mathf.Abs((int)_textItemGrid.cellHeight) * textListData.Count;
        }

        void CloseSecondaryPopup()
        {
        }

        /// <summary>
        /// Called by a phrase item with its detail row number. The row is read again and only
        /// MakeFixedChatStringAddPrefix is applied, so the sent string skips the
        /// ConvertPrefixToFixedChat step used for display. Without a send action the phrase is
        /// dropped, but the popup still closes.
        /// </summary>
        void SendChat(int chatNo)
        {
            var data = TableFixedChattingDetail.GetData(chatNo);
            string str = FENNODEXUtil.MakeFixedChatStringAddPrefix(data);
            if(_sendChatAction != null)
            {
                _sendChatAction.Invoke(str);
            }
            CloseFixedChat();
        }
    }

}
