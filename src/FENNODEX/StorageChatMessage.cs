/*
 * Keeps a per-channel chat history in memory. The class maps each message target to a ChannelData,
 * which is created on first access by any call. A ChannelData holds one sequence-ordered linked
 * list of messages, shared by all chat server types, along with per-server-type room data (room
 * index, received sequences, logged-on user numbers) and per-type message limits. A room index
 * must be set for a server type before new messages, logons or user lists for it are stored,
 * because those calls do nothing when that room data is absent. When the list grows past the
 * summed limit, the oldest removable messages are trimmed, and clearing the last room data also
 * wipes the messages.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    public class StorageChatMessage : GSingleton<StorageChatMessage>
    {
        /// <summary>
        /// kStart and kMessage share the value 1, kMatchmaking is 2 and kCount is 3.
        /// ClearChannelRoomData loops from kStart up to, but not including, kCount, so any new
        /// server type has to go before kCount to be cleared.
        /// </summary>
        public enum ChatServerType
        {
            kStart = 1,

            kMessage = kStart,
            kMatchmaking,

            kCount
        }

		
        /// <summary>
        /// Per-server-type room state inside a channel. A room index of -1 stands for no room, both
        /// at construction and after Clear.
        /// </summary>
        private class ChannelRoomData
        {
            private long _roomIndex = -1;
            public long roomIndex { get { return _roomIndex; } }

            /// <summary>
            /// Sequences of the messages added through this server type; an entry is removed when
            /// that message is removed through the same type.
            /// </summary>
            private List<ulong> _chatSequenceList = new List<ulong>();

            private List<ulong> _logonUserNoList = new List<ulong>();

            public ChannelRoomData()
            {

            }

            public void SetRoomIndex(long roomIndex_)
            {
                _roomIndex = roomIndex_;
            }

            public void AddChatSequenceList(ulong sequence)
            {
                _chatSequenceList.Add(sequence);
            }

            public void RemoveChatSequence(ulong sequence)
            {
                _chatSequenceList.Remove(sequence);
            }

            /// <summary>
            /// Stores the caller's list object itself. Later Add, Remove and Clear calls here
            /// change that same list, and the caller's own changes show up here.
            /// </summary>
            public void SetLogonUserNoList(List<ulong> logonUserNoList)
            {
                _logonUserNoList = logonUserNoList;
            }

            /// <summary>
            /// Does not check for duplicates, so the same user number can be added twice;
            /// RemoveLogonUserNo then removes only one copy.
            /// </summary>
            public void AddLogonUserNo(ulong userNo)
            {
                _logonUserNoList.Add(userNo);
            }

            public void RemoveLogonUserNo(ulong userNo)
            {
                if (_logonUserNoList.Contains(userNo) == true)
                {
                    _logonUserNoList.Remove(userNo);
                }
            }

            public bool HasLogonUserNo(ulong userNo)
            {
                return _logonUserNoList.Contains(userNo);
            }

            /// <summary>
            /// Clears the lists in place, which also empties any list that was handed in through
            /// SetLogonUserNoList.
            /// </summary>
            public void Clear()
            {
                _roomIndex = -1;

                _chatSequenceList.Clear();

                _logonUserNoList.Clear();
            }
        }


        /// <summary>
        /// State for one message target: room data and limits per server type, plus the single
        /// message list that all server types share.
        /// </summary>
        private class ChannelData
        {
            /// <summary>
            /// Highest sequence appended at the tail so far; messages with a lower sequence are
            /// inserted in order instead. It goes back to 0 only when all room data is gone.
            /// </summary>
            private ulong _chatLastSequence = 0;
            public ulong chatLastSequence { get { return _chatLastSequence; } }

            // Chat Server
            // chatChannelRoomType 에 따라 다르게 룸 관리
            private Dictionary<ChatServerType, ChannelRoomData> _channelRoomDataDictionary = new Dictionary<ChatServerType, ChannelRoomData>();

            private Dictionary<ChatServerType, int> _maxChattingCountDictionary = new Dictionary<ChatServerType, int>();

            /// <summary>
            /// Sum of all non-negative per-type limits, or -1 until a positive total has been set.
            /// </summary>
            private int _maxChattingCount = -1;

            // Chat 정보는 하나만 저장
            private LinkedList<ChatMessageData> _chatMessageDataList = new LinkedList<ChatMessageData>();
            public LinkedList<ChatMessageData> chatMessageDataList { get { return _chatMessageDataList; } }

            public ChannelData()
            {

            }

            private ChannelRoomData GetChannelRoomData(ChatServerType chatServerType)
            {
                if (_channelRoomDataDictionary.ContainsKey(chatServerType) == false)
                {
                    return null;
                }

                return _channelRoomDataDictionary[chatServerType];
            }

            /// <summary>
            /// Creates the room data on the first call for a type. This call is what lets
            /// AddChatData, AddLogonUserNo and SetLogonUserNoList act for that type.
            /// </summary>
            public void SetChannelRoomIndex(ChatServerType chatServerType, long roomIndex)
            {
                ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
                if (channelRoomData == null)
                {
                    channelRoomData = new ChannelRoomData();
                    _channelRoomDataDictionary.Add(chatServerType, channelRoomData);
                }

                channelRoomData.SetRoomIndex(roomIndex);
            }

            /// <summary>
            /// Returns -1 when the type has no room data yet or after it has been cleared.
            /// </summary>
            public long GetChannelRoomIndex(ChatServerType chatServerType)
            {
                ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
                if (channelRoomData == null)
                {
                    return -1;
                }

                return channelRoomData.roomIndex;
            }

            /// <summary>
            /// Stores the limit for one type, then recomputes the channel total over all types.
            /// Negative limits are left out of the sum, and the total is written only when it is
            /// above 0, so an all-zero or all-negative set keeps the previous total. Example:
            /// kMessage 50 and kMatchmaking 30 give 80, while kMessage 50 and kMatchmaking -1 give
            /// 50.
            /// </summary>
            public void SetMaxChattingCountByChatServerType(ChatServerType chatServerType, int count)
            {
                if (_maxChattingCountDictionary.ContainsKey(chatServerType) == true)
                {
                    _maxChattingCountDictionary[chatServerType] = count;
                }
                else
                {
                    _maxChattingCountDictionary.Add(chatServerType, count);
                }

                var enumerator = _maxChattingCountDictionary.GetEnumerator();

                int maxChattingCount = -1;
                int maxChattingCountByChatServer = 0;
                while (enumerator.MoveNext() == true)
                {
                    maxChattingCountByChatServer = enumerator.Current.Value;
                    if (maxChattingCountByChatServer < 0)
                    {
                        continue;
                    }

                    // The sum starts at 0 on the first non-negative value, so the result stays -1
                    // when every stored limit is negative.
                    if (maxChattingCount < 0)
                    {
                        maxChattingCount = 0;
                    }                    

                    maxChattingCount += maxChattingCountByChatServer;
                }

                if (maxChattingCount > 0)
                {
                    _maxChattingCount = maxChattingCount;
                }
            }

            /// <summary>
            /// Returns -1 for a type whose limit was never set.
            /// </summary>
            public int GetMaxChattingCountByChatServerType(ChatServerType chatServerType)
            {
                if (_maxChattingCountDictionary.ContainsKey(chatServerType) == false)
                {
                    return -1;
                }

                return _maxChattingCountDictionary[chatServerType];
            }

            /// <summary>
            /// This method and the logon methods below do nothing, or return false, for a type that
            /// has no room data.
            /// </summary>
            public void SetLogonUserNoList(ChatServerType chatServerType, List<ulong> logonUserNoList)
            {
                ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
                if (channelRoomData == null)
                {
                    return;
                }

                channelRoomData.SetLogonUserNoList(logonUserNoList);
            }

            public void AddLogonUserNo(ChatServerType chatServerType, ulong userNo)
            {
                ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
                if (channelRoomData == null)
                {
                    return;
                }

                channelRoomData.AddLogonUserNo(userNo);
            }

            public void RemoveLogonUserNo(ChatServerType chatServerType, ulong userNo)
            {
                ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
                if (channelRoomData == null)
                {
                    return;
                }

                channelRoomData.RemoveLogonUserNo(userNo);
            }

            public bool HasLogonUserNo(ChatServerType chatServerType, ulong userNo)
            {
                ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
                if (channelRoomData == null)                
                {
                    return false;
                }

                return channelRoomData.HasLogonUserNo(userNo);
            }

            /// <summary>
            /// Only reached when sequence &lt; _chatLastSequence. Inserts before the first node with
            /// a larger sequence, or appends when no such node remains.
            /// </summary>
            private void InsertChatData(ChatMessageData chatData)
            {
                ulong sequence = chatData.sequence;

                var chatMessageDataLinkedListNode = GetChatMessageDataLinkedListFirst();
                ChatMessageData currChatMessageData = null;
                for (; chatMessageDataLinkedListNode != null; chatMessageDataLinkedListNode = chatMessageDataLinkedListNode.Next)
                {
                    currChatMessageData = chatMessageDataLinkedListNode.Value;
                    // The strict comparison places a message after any existing ones with an equal
                    // sequence. Example: with a list of 3, 5, 9, sequence 7 goes between 5 and 9.
                    if (sequence < currChatMessageData.sequence)
                    {
                        _chatMessageDataList.AddBefore(chatMessageDataLinkedListNode, chatData);
                        break;
                    }
                }

                // The loop leaves the node null only when no larger sequence was found, which is
                // the append case. After a break the node is non-null and this step is skipped.
                if (chatMessageDataLinkedListNode == null)
                {
                    _chatMessageDataList.AddLast(chatData);
                }
            }

            /// <summary>
            /// Drops the message when the type has no room data. Otherwise, a sequence at or above
            /// the last one is appended and becomes the new last sequence, and a lower one is
            /// inserted in order. Example: with messages 5, 10, 12 and last 12, adding 15 appends
            /// it and sets last to 15, while adding 8 inserts it between 5 and 10 and leaves last
            /// at 15.
            /// </summary>
            public void AddChatData(ChatServerType chatServerType, ChatMessageData chatData)
            {
                ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
                if (channelRoomData == null)
                {
                    return;
                }

                if (chatData.sequence < _chatLastSequence)
                {
                    InsertChatData(chatData);
                }
                else
                {
                    _chatMessageDataList.AddLast(chatData);

                    _chatLastSequence = chatData.sequence;
                }

                // The sequence is recorded under this server type even though the message list
                // itself is shared by all types.
                channelRoomData.AddChatSequenceList(chatData.sequence);

                // 기존 채팅중에 카운트 리미트를 넘으면
                if (_chatMessageDataList.Count > _maxChattingCount)
                {
                    // ChatType.kNotice 은 지우지 말라고 요청왔음
                    ReduceChatMessageDataByChatType(chatServerType, ChatType.kRequestBattle, ChatType.kDonation, ChatType.kNotice);
                }
            }

            /// <summary>
            /// Removes the oldest messages from the head of the list, skipping any whose chat type
            /// is protected, until the list is back down to the channel total or the end is
            /// reached. Example: with a total of 3 and five messages where the oldest is a notice,
            /// the notice stays and the next two are removed, leaving three. If too few messages
            /// are removable, the list stays above the total.
            /// </summary>
            private void ReduceChatMessageDataByChatType(ChatServerType chatServerType, params ChatType[] shouldNotBeRemoveChatType)
            {
                int count = _chatMessageDataList.Count - _maxChattingCount;

                var chatMessageDataLinkedListNode = GetChatMessageDataLinkedListFirst();
                ChatMessageData currChatMessageData = null;
                ChatType chatType = ChatType.kChat;
                bool shouldReduce = true;

                while (chatMessageDataLinkedListNode != null && count > 0)
                {
                    currChatMessageData = chatMessageDataLinkedListNode.Value;

                    // 지우면 안되는 채팅 타입들만 대입
                    shouldReduce = true;
                    for (int i = 0; i < shouldNotBeRemoveChatType.Length; ++i)
                    {
                        chatType = shouldNotBeRemoveChatType[i];
                        if (currChatMessageData.chatType == chatType)
                        {
                            shouldReduce = false;
                            break;
                        }
                    }

                    if (shouldReduce == true)
                    {
                        // The next node is taken before removal because RemoveChatData unlinks the
                        // current node, after which its Next no longer points into the list.
                        chatMessageDataLinkedListNode = chatMessageDataLinkedListNode.Next;
                        // Removal goes through RemoveChatData with the server type that caused the
                        // trim, so the sequence is also dropped from that type's room data; the
                        // message is found again by its sequence.
                        RemoveChatData(chatServerType, currChatMessageData.sequence);

                        --count;
                    }
                    else
                    {
                        chatMessageDataLinkedListNode = chatMessageDataLinkedListNode.Next;
                    }
                }
            }

            /// <summary>
            /// Drops the sequence from the type's room data when that data exists, then unlinks the
            /// first message with that sequence. Returns false if no message has it; the room data
            /// is updated either way.
            /// </summary>
            public bool RemoveChatData(ChatServerType chatServerType, ulong sequence)
            {
                ChannelRoomData channelRoomData = GetChannelRoomData(chatServerType);
                if (channelRoomData != null)
                {
                    channelRoomData.RemoveChatSequence(sequence);
                }

                var chatMessageDataLinkedListNode = GetChatMessageDataLinkedListFirst();
                ChatMessageData currChatMessageData = null;
                for (; chatMessageDataLinkedListNode != null; chatMessageDataLinkedListNode = chatMessageDataLinkedListNode.Next)
                {
                    currChatMessageData = chatMessageDataLinkedListNode.Value;

                    if (sequence == currChatMessageData.sequence)
                    {
                        _chatMessageDataList.Remove(chatMessageDataLinkedListNode);
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Linear search from the head; returns the first message with the sequence, or null.
            /// </summary>
            public ChatMessageData GetChatMessageData(ulong sequence)
            {
                var chatMessageDataLinkedListNode = GetChatMessageDataLinkedListFirst();
                ChatMessageData currChatMessageData = null;
                for (; chatMessageDataLinkedListNode != null; chatMessageDataLinkedListNode = chatMessageDataLinkedListNode.Next)
                {
                    currChatMessageData = chatMessageDataLinkedListNode.Value;

                    if (sequence == currChatMessageData.sequence)
                    {
                        return currChatMessageData;
                    }
                }

                return null;
            }

            /// <summary>
            /// Clears the given list and fills it, in list order, with every stored message whose
            /// sequence is strictly greater than the one passed. Example: with stored 4, 7, 9,
            /// sequence 7 yields only 9, and sequence 0 yields all three.
            /// </summary>
            public void GetChatMessageDataListByAfterSequence(ref LinkedList<ChatMessageData> chatMessageDataLinkedList, ulong sequence)
            {
                chatMessageDataLinkedList.Clear();

                var chatMessageDataLinkedListNode = GetChatMessageDataLinkedListFirst();
                ChatMessageData currChatMessageData = null;
                for (; chatMessageDataLinkedListNode != null; chatMessageDataLinkedListNode = chatMessageDataLinkedListNode.Next)
                {
                    currChatMessageData = chatMessageDataLinkedListNode.Value;

                    if (sequence < currChatMessageData.sequence)
                    {
                        chatMessageDataLinkedList.AddLast(currChatMessageData);
                    }
                }
            }

            /// <summary>
            /// Puts the new object in the position of the first message with the same sequence,
            /// adding it after the old node before removing the old node so the order is kept. Does
            /// nothing if no message matches, and leaves room data and the last sequence untouched.
            /// </summary>
            public void ReplaceData(ChatMessageData chatMessageData)
            {
                var chatMessageDataLinkedListNode = GetChatMessageDataLinkedListFirst();
                ChatMessageData currChatMessageData = null;
                for (; chatMessageDataLinkedListNode != null; chatMessageDataLinkedListNode = chatMessageDataLinkedListNode.Next)
                {
                    currChatMessageData = chatMessageDataLinkedListNode.Value;

                    if (chatMessageData.sequence == currChatMessageData.sequence)
                    {
                        _chatMessageDataList.AddAfter(chatMessageDataLinkedListNode, chatMessageData);
                        _chatMessageDataList.Remove(chatMessageDataLinkedListNode);

                        return;
                    }
                }
            }

            LinkedListNode<ChatMessageData> GetChatMessageDataLinkedListFirst()
            {
                return _chatMessageDataList.First;
            }


            /// <summary>
            /// With no arguments, clears every server type from kStart up to kCount; otherwise
            /// clears only the listed types, skipping any without room data. Each cleared entry is
            /// emptied and removed from the dictionary before ClearData decides whether to wipe the
            /// messages.
            /// </summary>
            public void ClearChannelRoomData(params ChatServerType[] chatServerTypes)
            {
                ChannelRoomData channelRoomData = null;

                if (chatServerTypes.Length == 0)
                {
                    for (ChatServerType chatServerType = ChatServerType.kStart; chatServerType < ChatServerType.kCount; ++chatServerType)
                    {
                        channelRoomData = GetChannelRoomData(chatServerType);
                        if (channelRoomData == null)
                        {
                            continue;
                        }

                        channelRoomData.Clear();
                        _channelRoomDataDictionary.Remove(chatServerType);
                    }
                }
                else
                {
                    ChatServerType chatServerType = ChatServerType.kStart;
                    for (int i = 0; i < chatServerTypes.Length; ++i)
                    {
                        chatServerType = chatServerTypes[i];

                        channelRoomData = GetChannelRoomData(chatServerType);
                        if (channelRoomData == null)
                        {
                            continue;
                        }

                        channelRoomData.Clear();
                        _channelRoomDataDictionary.Remove(chatServerType);
                    }
                }

                ClearData();
            }

            /// <summary>
            /// Wipes the shared message list and the last sequence only once no type has room data
            /// left. Example: clearing kMatchmaking while kMessage still has a room keeps all the
            /// messages.
            /// </summary>
            private void ClearData()
            {
                if (_channelRoomDataDictionary.Count > 0)
                {
                    return;
                }

                _chatLastSequence = 0;
                _chatMessageDataList.Clear();
            }
        }



        /// <summary>
        /// One ChannelData per message target, created lazily by GetChannelData.
        /// </summary>
        private Dictionary<MessageProtocol.Target, ChannelData> _channelDataDictionary = new Dictionary<MessageProtocol.Target, ChannelData>();


        /// <summary>
        /// Creates and stores a ChannelData for a target not seen before, so even read calls such
        /// as GetChatLastSequence add an entry.
        /// </summary>
        private ChannelData GetChannelData(MessageProtocol.Target channel)
        {
            if (_channelDataDictionary.ContainsKey(channel) == false)
            {
                _channelDataDictionary.Add(channel, new ChannelData());
            }
            return _channelDataDictionary[channel];
        }


        // List get
        public LinkedList<ChatMessageData> GetChatMessageDataList(MessageProtocol.Target channel)
        {
            // Returns the channel's live list rather than a copy, so edits made by the caller
            // change the stored history.
            var chanData = GetChannelData(channel);

            return chanData.chatMessageDataList;
        }

        public void SetChannelRoomIndex(MessageProtocol.Target channel, ChatServerType chatServerType, long roomIndex)
        {
            var chatData = GetChannelData(channel);
            chatData.SetChannelRoomIndex(chatServerType, roomIndex);
        }

        public long GetChannelRoomIndex(MessageProtocol.Target channel, ChatServerType chatServerType)
        {
            var chatData = GetChannelData(channel);
            return chatData.GetChannelRoomIndex(chatServerType);
        }

        /// <summary>
        /// The channel limit is the sum across server types, so setting one type's limit moves the
        /// trim point for messages of every type.
        /// </summary>
        public void SetMaxChattingCount(MessageProtocol.Target channel, ChatServerType chatServerType, int maxChattingCount)
        {
            var chatData = GetChannelData(channel);
            chatData.SetMaxChattingCountByChatServerType(chatServerType, maxChattingCount);
        }

        // Last sequence get
        public ulong GetChatLastSequence(MessageProtocol.Target channel)
        {
            // Gives 0 for a target with no messages yet, or after its history was wiped.
            var chanData = GetChannelData(channel);
            return chanData.chatLastSequence;
        }


        /// <summary>
        /// A message whose sequence is already stored replaces the old one in place, without any
        /// room data check. A new one goes through ChannelData.AddChatData, which may drop it. In
        /// both cases the message is then given its target and server type and the removal
        /// callback.
        /// </summary>
        public void AddChatData(MessageProtocol.Target channel, ChatServerType chatServerType, ChatMessageData data)
        {
            var chanData = GetChannelData(channel);
            if (chanData.GetChatMessageData(data.sequence) != null)
            {
                chanData.ReplaceData(data);
            }
            else
            {
                chanData.AddChatData(chatServerType, data);
            }

            data.SetChatTargetData(channel, chatServerType);
            // Registers ChatMessageDataRemoveAction, which removes the message from this storage
            // by channel, server type and sequence.
            data.SetRemovedAction(ChatMessageDataRemoveAction);
        }

        void ChatMessageDataRemoveAction(MessageProtocol.Target channel, ChatServerType chatServerType, ulong sequence)
        {
            RemoveChatMessageData(channel, chatServerType, sequence);
        }

        /// <summary>
        /// Returns false when no stored message has the sequence.
        /// </summary>
        public bool RemoveChatMessageData(MessageProtocol.Target channel, ChatServerType chatServerType, ulong sequence)
        {
            var chanData = GetChannelData(channel);
            return chanData.RemoveChatData(chatServerType, sequence);
        }

        public ChatMessageData GetChatMessageData(MessageProtocol.Target channel, ulong sequence)
        {
            var chanData = GetChannelData(channel);
            return chanData.GetChatMessageData(sequence);
        }


        // logonUserNo
        public void SetLogonUserNoList(MessageProtocol.Target channel, ChatServerType chatServerType, List<ulong> userNoList)
        {
            // The list object is stored only if the type already has room data, and it is then
            // shared with the caller.
            var chatData = GetChannelData(channel);
            chatData.SetLogonUserNoList(chatServerType, userNoList);
        }

        public void AddLogonUserNo(MessageProtocol.Target channel, ChatServerType chatServerType, ulong userNo)
        {
            var chatData = GetChannelData(channel);
            chatData.AddLogonUserNo(chatServerType, userNo);
        }

        public void RemoveLogonUserNo(MessageProtocol.Target channel, ChatServerType chatServerType, ulong userNo)
        {
            var chatData = GetChannelData(channel);
            chatData.RemoveLogonUserNo(chatServerType, userNo);
        }

        public bool HasLogonUserNo(MessageProtocol.Target channel, ChatServerType chatServerType, ulong userNo)
        {
            var chatData = GetChannelData(channel);
            return chatData.HasLogonUserNo(chatServerType, userNo);
        }

        public void ClearChannelData(MessageProtocol.Target channel)
        {
            var chanData = GetChannelData(channel);

            // ChatServerType은 2가지 정보가 저장되기 때문에 그것들을 전부 초기화
            chanData.ClearChannelRoomData();
        }

        /// <summary>
        /// Clears only the given server types; passing none behaves like ClearChannelData. Messages
        /// survive unless no room data is left afterwards.
        /// </summary>
        public void ClearChannelDataByChatTarget(MessageProtocol.Target channel, params ChatServerType[] chatServerTypes)
        {
            var chanData = GetChannelData(channel);

            chanData.ClearChannelRoomData(chatServerTypes);
        }
    }
}
