/*
 * Turns a shared linked list of chat messages into pooled chat item objects stacked downward
 * inside a scroll view, and re-syncs them once per frame while active. Initialize caches the
 * scroll view, its panel and a spring panel, and SetChatMessageDataListRefrence supplies the list.
 * SetListViewerActivation then starts or stops the per-frame coroutine. Each pass hides shown
 * items whose sequence has left the list, keeps and updates matching ones, and appends new ones
 * from a per-type pool. It then eases the spring panel by the net height change. Refresh hides
 * everything so the next pass rebuilds all items and snaps to the end.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System;

namespace FENNODEX
{
    public class ChattingListViewer : MonoBehaviour
    {
        #region VARIABLE

        /// <summary>
        /// Each member's name is also a prefab file name, because GetBaseChatItem loads
        /// CHAT_PREFAB_PATH + ToString(); None marks a message that gets no item.
        /// </summary>
        public enum ChatPrefabType
        {
            None,
            NormalMineChatItem,
            NormalChatItem,
            RequestBattleChatItem,
            RequestDonationChatItem,
            JoinChatItem,
            LeftChatItem,
            PromoteChatItem,
            DelegationChatItem,
            KickingChatItem,
            DemoteChatItem,
            JoinAcceptChatItem,
            JoinRejectChatItem,
            ChangeNickChatItem
        }

        /// <summary>
        /// Resource folder prefix; for example JoinChatItem loads "ChattingItem/JoinChatItem".
        /// </summary>
        private const string CHAT_PREFAB_PATH = "ChattingItem/";

        /// <summary>
        /// Added below every item's backboard height when stacking, so each item takes height + 10.
        /// </summary>
        private const float NEXT_CHAT_GAP = 10.0f;

        /// <summary>
        /// The caller owns and fills this list; it is only read here, so caller changes show up on
        /// the next coroutine pass.
        /// </summary>
        private LinkedList<ChatMessageData> _chatMessageDataListRefrence = null;

        private UIScrollView _scrollView;

        private UIPanel _scrollPanel;

        private SpringPanel _springPanel;


        /// <summary>
        /// Set only after a scroll view is found; IsScrollPlacedAtEnd returns false until then.
        /// </summary>
        private bool _isInitialize = false;

        private bool _isActive = false;

        private float _scrollStartYPosition = 0.0f;

        /// <summary>
        /// Net height of the shown items after a pass, used as the scroll view's local Y that
        /// brings the end of the list into view.
        /// </summary>
        private float _lastChatSpringYPosition = 0.0f;

        /// <summary>
        /// Y cursor for the next item; it starts at _scrollStartYPosition and moves downward by
        /// each item's height.
        /// </summary>
        private float _adjustYPosition = 0.0f;

        /// <summary>
        /// Set by Refresh so the next pass snaps straight to the end instead of easing.
        /// </summary>
        private bool _isResetPosition = false;

        /// <summary>
        /// Shown items in display order; _nextShownItems is built during a pass and swapped in at
        /// its end.
        /// </summary>
        private List<BaseChatItem> _currentShownItems = new List<BaseChatItem>();

        private List<BaseChatItem> _nextShownItems = new List<BaseChatItem>();

        /// <summary>
        /// Items are never destroyed here; hiding one with SetActive(false) makes it reusable for
        /// the same type.
        /// </summary>
        private Dictionary<ChatPrefabType, List<BaseChatItem>> _baseChatItemObjectPoolListDictionary = new Dictionary<ChatPrefabType, List<BaseChatItem>>();

        /// <summary>
        /// Panel view size; the coroutine enables dragging only when content reaches below minus
        /// this height.
        /// </summary>
        private Vector2 _scrollPanelSize = Vector2.zero;

        #endregion

        #region FUNCTION

        public void Initialize()
        {
            if(_isInitialize == true)
            {
                return;
            }
            _scrollView = GetComponent<UIScrollView>();
            // Returning before _isInitialize is set lets a later call try again.
            if(_scrollView == null)
            {
                QUADABEX.Debug.LogError("[ChattingListViewer] Initialize, _scrollView is Null");
                return;
            }

            _springPanel = _scrollView.GetComponent<SpringPanel>();
            if(_springPanel == null)
            {
                _springPanel = _scrollView.gameObject.AddComponent<SpringPanel>();
            }

            _scrollPanel = _scrollView.GetComponent<UIPanel>();
            Vector3 clipOffsetPosition = _scrollPanel.clipOffset;
            _scrollPanelSize = _scrollPanel.GetViewSize();
            // Bottom of the base clip region (its y minus half its w); for example y 0 and w 400
            // give -200, where the first item is placed.
            _scrollStartYPosition = _scrollPanel.baseClipRegion.y - _scrollPanel.baseClipRegion.w * 0.5f;
            
            _isInitialize = true;
        }

        public void SetListViewerActivation(bool isActive)
        {
            // Unity cannot start a coroutine on an inactive object, so an activation request is
            // ignored then, while deactivation still runs.
            if(isActive == true && gameObject.activeInHierarchy == false)
            {
                return;
            }
            _isActive = isActive;
            if(_isActive == true)
            {
                // Started by name so the StopCoroutine call below can halt it by the same name.
                StartCoroutine("UpdateChatItemList");
            }
            else
            {
                StopCoroutine("UpdateChatItemList");
            }

            // Each shown item runs its own update coroutine, switched on or off to match the list.
            SetCurrentShownChatItemUpdate(_isActive);
        }

        private void SetCurrentShownChatItemUpdate(bool isActive)
        {
            BaseChatItem tempBaseChatItem = null;
            for(int i = 0; i < _currentShownItems.Count; ++i)
            {
                tempBaseChatItem = _currentShownItems[i] as BaseChatItem;
                tempBaseChatItem.SetUpdateCoroutine(isActive);
            }
        }

        /// <summary>
        /// Only the list object is stored; the ref parameter is never reassigned. A null list is
        /// rejected and any earlier list stays in use.
        /// </summary>
        public void SetChatMessageDataListRefrence(ref LinkedList<ChatMessageData> chatMessageDataList)
        {
            if(chatMessageDataList == null)
            {
                QUADABEX.Debug.LogError("[ChattingListViewer] SetChatMessageDataListRefrence, chatMessageDataList is null");
                return;
            }
            _chatMessageDataListRefrence = chatMessageDataList;
        }

        /// <summary>
        /// Hiding the items returns them to the pool and empties _currentShownItems, so the next
        /// pass re-adds every message from the top.
        /// </summary>
        public void Refresh()
        {
            ClearShownAllChat();
            _isResetPosition = true;
        }

        /// <summary>
        /// After SetScrollToEnd the sum equals -baseClipRegion.y; for example with a clip y of 0
        /// the sum is 0, so any positive adjustingValue returns true. Scrolling back adds to
        /// clipOffset.y and raises the sum.
        /// </summary>
        public bool IsScrollPlacedAtEnd(float adjustingValue)
        {
            if(_isInitialize == false)
            {
                return false;
            }

            return (_lastChatSpringYPosition + _scrollPanel.clipOffset.y < adjustingValue);
        }

        /// <summary>
        /// Moving the transform and setting clipOffset the opposite way keeps the panel's clip area
        /// aligned. The position comes from the last coroutine pass, so it is only current after
        /// one pass.
        /// </summary>
        public void SetScrollToEnd()
        {
            _scrollView.transform.localPosition = new Vector3(_scrollView.transform.localPosition.x, _lastChatSpringYPosition, 0.0f);
            _scrollPanel.clipOffset = new Vector2(_scrollPanel.clipOffset.x, -_lastChatSpringYPosition - _scrollPanel.baseClipRegion.y);
        }

        /// <summary>
        /// Loops for as long as it runs and yields once per pass. While the list is null or empty
        /// it only waits, so items already shown stay on screen.
        /// </summary>
        private IEnumerator UpdateChatItemList()
        {
            while(true)
            {
                if(_chatMessageDataListRefrence == null)
                {
                    yield return null;
                    continue;
                }

                if(_chatMessageDataListRefrence.Count == 0)
                {
                    yield return null;
                    continue;
                }

                // Totals are rebuilt from zero on every pass.
                _lastChatSpringYPosition = 0.0f;
                _adjustYPosition = _scrollStartYPosition;
                float springPanelAddValue = 0.0f;
                BaseChatItem tempBaseChatItem = null;
                ChatMessageData tempChatMessageData = null;
                ChatPrefabType tempChatPrefabType = ChatPrefabType.None;

                List<ulong> removingChatItemSequenceList = new List<ulong>();

                LinkedListNode<ChatMessageData> tempLinkNode = null;

                ulong previousChatItemSequence = 0;
                // If any later item has a smaller sequence than the first shown item, Refresh
                // hides and clears all shown items. The loops below then see nothing, and the
                // whole list is re-added in list order.
                for (int i = 0; i < _currentShownItems.Count; ++i)
                {
                    tempBaseChatItem = _currentShownItems[i] as BaseChatItem;
                    if(previousChatItemSequence == 0)
                    {
                        previousChatItemSequence = tempBaseChatItem.messageSequence;
                    }
                    else
                    {
                        if(previousChatItemSequence > tempBaseChatItem.messageSequence)
                        {
                            QUADABEX.Debug.LogWarning("[ChattingListViewer] UpdateChatItemList, Chatting sequence has problem. reset.");
                            Refresh();
                            break;
                        }
                    }
                }

                bool tempIsContainedChat = false;
                // Marks shown items whose sequence no longer appears anywhere in the message list.
                for (int i = 0; i < _currentShownItems.Count; ++i)
                {
                    tempIsContainedChat = false;
                    tempBaseChatItem = _currentShownItems[i] as BaseChatItem;
                    
                    tempLinkNode = _chatMessageDataListRefrence.First;
                    while(tempLinkNode != null)
                    {
                         tempChatMessageData = tempLinkNode.Value as ChatMessageData;
                         if(tempBaseChatItem.messageSequence == tempChatMessageData.sequence)
                         {
                             tempIsContainedChat = true;
                             break;
                         }
                         tempLinkNode = tempLinkNode.Next;
                    }

                    if(tempIsContainedChat == false)
                    {
                        removingChatItemSequenceList.Add(tempBaseChatItem.messageSequence);
                    }
                }


                // Kept items are restacked in their current order. A removed item's height is
                // undone on the cursor, so the next item takes its place. Example: heights 60, 40
                // (removed), 50 give _lastChatSpringYPosition 60 - 40 + 50 = 70 and
                // springPanelAddValue -40.
                for(int i = 0; i < _currentShownItems.Count; ++i)
                {
                    tempBaseChatItem = _currentShownItems[i] as BaseChatItem;
                    float tempHeight = tempBaseChatItem.GetBackboardHeight() + NEXT_CHAT_GAP;
                    tempBaseChatItem.transform.localPosition = Vector3.up * _adjustYPosition;
                    _adjustYPosition -= tempHeight;

                    bool isRemovedChat = removingChatItemSequenceList.Contains(tempBaseChatItem.messageSequence);

                    if(isRemovedChat == true)
                    {
                        _lastChatSpringYPosition -= tempHeight;
                        springPanelAddValue -= tempHeight;
                        _adjustYPosition += tempHeight;
                        tempBaseChatItem.gameObject.SetActive(false);
                    }
                    else
                    {
                        _lastChatSpringYPosition += tempHeight;
                        _nextShownItems.Add(tempBaseChatItem);
                    }
                }

                removingChatItemSequenceList.Clear();

                // Messages whose sequence is already shown only have their data refreshed. Any
                // other message gets a new item at the cursor, so new messages always go after all
                // kept items, wherever they sit in the list.
                tempLinkNode = _chatMessageDataListRefrence.First;
                while(tempLinkNode != null)
                {
                    tempChatMessageData = tempLinkNode.Value as ChatMessageData;

                    bool isContainedChat = false;
                    for (int i = 0; i < _nextShownItems.Count; ++i)
                    {
                        tempBaseChatItem = _nextShownItems[i] as BaseChatItem;
                        if(tempBaseChatItem.messageSequence == tempChatMessageData.sequence)
                        {
                            // SetData runs only when the stored data differs from the list entry
                            // by Equals.
                            if(tempBaseChatItem.messageData.Equals(tempChatMessageData) == false)
                            {
                                tempBaseChatItem.SetData(tempChatMessageData);
                            }
                            tempLinkNode = tempLinkNode.Next;
                            isContainedChat = true;
                            break;
                        }
                    }

                    if (isContainedChat == true)
                    {
                        continue;
                    }

                    tempChatPrefabType = GetChatPrefabType(tempChatMessageData);
                    if(tempChatPrefabType == ChatPrefabType.None)
                    {
                        // Chat types without a prefab are skipped and take no space.
                        tempLinkNode = tempLinkNode.Next;
                        continue;
                    }
                    tempBaseChatItem = GetBaseChatItem(tempChatPrefabType);
                    tempBaseChatItem.SetData(tempChatMessageData);
                    // The height is read after SetData and UpdateWidgets; both totals and the
                    // cursor grow by it. A 50-high backboard adds 60.
                    tempBaseChatItem.UpdateWidgets();
                    tempBaseChatItem.transform.localPosition = Vector3.up * _adjustYPosition;
                    float tempHeight = tempBaseChatItem.GetBackboardHeight() + NEXT_CHAT_GAP;
                    _lastChatSpringYPosition += tempHeight;
                    springPanelAddValue += tempHeight;
                    _adjustYPosition -= tempHeight;
                    _nextShownItems.Add(tempBaseChatItem);
                    tempLinkNode = tempLinkNode.Next;
                }

                // True when the content's lowest point lies further down than the panel height,
                // meaning it overflows the view.
                bool isBoundsOverPanalHeight = (_scrollView.bounds.min.y < -_scrollPanelSize.y);
                if (_isResetPosition == true)
                {
                    Vector3 targetPosition = _scrollView.transform.localPosition;
                    targetPosition.y = _lastChatSpringYPosition;
                    _springPanel.target = targetPosition;
                    // A very high strength makes the spring reach the end position almost at once.
                    _springPanel.strength = 100000.0f;
                    _springPanel.enabled = true;
                    _isResetPosition = false;
                }
                else
                {
                    // Without a reset, the view eases by the net height change, so new messages
                    // push the content up and removals pull it down. When nothing changed, the
                    // spring is left alone.
                    if (springPanelAddValue > 0 || springPanelAddValue < 0)
                    {
                        Vector3 targetPosition = _scrollView.transform.localPosition;
                        targetPosition.y += springPanelAddValue;
                        _springPanel.target = targetPosition;
                        _springPanel.strength = 15;
                        _springPanel.enabled = true;
                    }
                }

                // Dragging is turned off while everything fits inside the panel.
                _scrollView.enabled = isBoundsOverPanalHeight;

                // Swapping in the new list makes it the starting point for the next pass and for
                // ClearShownAllChat.
                _currentShownItems.Clear();
                _currentShownItems.AddRange(_nextShownItems);
                _nextShownItems.Clear();
                yield return null;
            }
        }

        /// <summary>
        /// Chat messages split on whether their userNo equals the local user's number from
        /// StorageUser. Null input and any chat type not listed give None.
        /// </summary>
        private ChatPrefabType GetChatPrefabType(ChatMessageData messageData)
        {
            ChatPrefabType chatPrefabType = ChatPrefabType.None;
            if(messageData == null)
            {
                QUADABEX.Debug.LogError("[ChattingListViewer] GetChatPrefabType, chatResponse is Null");
                return chatPrefabType;
            }

            switch(messageData.chatType)
            {
                case ChatType.kChat:
                {
                    if(messageData.userNo == GSingleton<StorageUser>.instance.userNo)
                    {
                        chatPrefabType = ChatPrefabType.NormalMineChatItem;
                    }
                    else
                    {
                        chatPrefabType = ChatPrefabType.NormalChatItem;
                    }
                }
                break;
                case ChatType.kRequestBattle:
                {
                    chatPrefabType = ChatPrefabType.RequestBattleChatItem;
                }
                break;
                case ChatType.kDonation:
                {
                    chatPrefabType = ChatPrefabType.RequestDonationChatItem;
                }
                break;
                case ChatType.kJoin:
                {
                    chatPrefabType = ChatPrefabType.JoinChatItem;
                }
                break;
                case ChatType.kPromote:
                {
                    chatPrefabType = ChatPrefabType.PromoteChatItem;
                }
                break;
                case ChatType.kBanish:
                {
                    chatPrefabType = ChatPrefabType.KickingChatItem;
                }
                break;
                case ChatType.kDelegation:
                {
                    chatPrefabType = ChatPrefabType.DelegationChatItem;
                }
                break;
                case ChatType.kLeft:
                {
                    chatPrefabType = ChatPrefabType.LeftChatItem;
                }
                break;
                case ChatType.kDemote:
                {
                    chatPrefabType = ChatPrefabType.DemoteChatItem;
                }
                break;
                case ChatType.kJoinAccept:
                {
                    chatPrefabType = ChatPrefabType.JoinAcceptChatItem;
                }
                break;
                case ChatType.kJoinReject:
                {
                    chatPrefabType = ChatPrefabType.JoinRejectChatItem;
                }
                break;
                case ChatType.kChangeNick:
                {
                    chatPrefabType = ChatPrefabType.ChangeNickChatItem;
                }
                break;
            }

            return chatPrefabType;
        }

        /// <summary>
        /// The pool for a type is created on first request. The first inactive item in it is
        /// reused; otherwise a new prefab is created under this transform, initialized once and
        /// added to the pool.
        /// </summary>
        private BaseChatItem GetBaseChatItem(ChatPrefabType chatPrefabType)
        {
            BaseChatItem baseChatItem = null;

            if (_baseChatItemObjectPoolListDictionary.ContainsKey(chatPrefabType) == false)
            {
                _baseChatItemObjectPoolListDictionary.Add(chatPrefabType, new List<BaseChatItem>());
            }

            IEnumerator enumerator = _baseChatItemObjectPoolListDictionary[chatPrefabType].GetEnumerator();
            BaseChatItem tempChatItem = null;
            while(enumerator.MoveNext())
            {
                tempChatItem = enumerator.Current as BaseChatItem;
                if(tempChatItem.gameObject.activeInHierarchy == false)
                {
                    baseChatItem = tempChatItem;
                    break;
                }
            }

            if(baseChatItem == null)
            {
                GameObject tempGameObject = QUADABEX.ResourceLoader.CreatePrefab(CHAT_PREFAB_PATH + chatPrefabType.ToString(), this.transform, false);
                baseChatItem = tempGameObject.GetComponent<BaseChatItem>();
                baseChatItem.Initialize();
                _baseChatItemObjectPoolListDictionary[chatPrefabType].Add(baseChatItem);
            }

            // The item is activated here, so the next lookup for the same type won't hand it out
            // again until it is hidden.
            baseChatItem.gameObject.SetActive(true);

            return baseChatItem;
        }

        /// <summary>
        /// Only hides items and empties the shown list; positions, totals and the spring panel are
        /// left for the next coroutine pass to recompute.
        /// </summary>
        public void ClearShownAllChat()
        {
            BaseChatItem tempBaseChatItem = null;
            for(int i = 0; i < _currentShownItems.Count; ++i)
            {
                tempBaseChatItem = _currentShownItems[i];
                tempBaseChatItem.gameObject.SetActive(false);

            }

            _currentShownItems.Clear();

            QUADABEX.Debug.Log("[ChattingListView] ClearShownAllChat");
        }

        #endregion
    }
}
