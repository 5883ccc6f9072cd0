/*
 * Keeps the client's chat connection to a message server alive and applies what it receives.
 * Initialize connects and registers callbacks. A successful connect triggers an auto-assigned
 * channel join and starts a heartbeat timer. Every incoming response goes through
 * ProcessBinaryData into StorageChatMessage, StorageUser and several UI singletons. A join
 * response replays the room's past donation, server-message and chat records in sequence order
 * through that same dispatcher, flagged so effects aimed at the current user are skipped. Donation
 * updates also track, per card, how much each donor has given since the last saved snapshot, so
 * only new donations are collected for display.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Inherits StartCoroutine through MonoSingleton's hierarchy; it is used to wait for the socket
    /// before a join is sent.
    /// </summary>
    public class MessageServerManager : MonoSingleton<MessageServerManager>
    {
        /// <summary>
        /// Event name sent with every outgoing binary packet: joins, chat and latency requests all
        /// use it.
        /// </summary>
        private const string BinaryEventName = "binaryEvent";
        private const string BinaryErrorName = "error";
        /// <summary>
        /// Connect callbacks whose event name differs from this string are ignored and answered
        /// with false.
        /// </summary>
        private const string ConnectSuccessEventName = "connectSuccess";

        /// <summary>
        /// Guards the one-time fill of _channelTryToJoinChannel. A second Initialize resets values
        /// instead of adding keys again, which Dictionary.Add would reject with an exception.
        /// </summary>
        private bool                                                                    _isAllocationDictionary = false;
        /// <summary>
        /// Set by ApplyJoin after any join response is processed and cleared on disconnect; the
        /// heartbeat sends nothing while it is false.
        /// </summary>
        private bool                                                                    _isJoinedChannel        = false;

        /// <summary>
        /// Created on the first successful connect and kept afterwards. Disconnect only disables
        /// it, and a later connect re-enables the same instance.
        /// </summary>
        private System.Timers.Timer                                                     _heartbeatTimer         = null;
        /// <summary>
        /// Round-trip time in DateTime ticks (100 ns each) from the latest latency response; e.g.
        /// 2,500,000 ticks is 250 ms.
        /// </summary>
        private long                                                                    _currentLatency         = 0;
        private int                                                                     _heartbeatTimeMilliseconds = 1000;
        /// <summary>
        /// One flag per Target from SYSTEM up to but not including MAX, filled by Initialize; the
        /// code here only ever writes false into it.
        /// </summary>
        private Dictionary<MessageProtocol.Target, bool>                                _channelTryToJoinChannel = new Dictionary<MessageProtocol.Target, bool>();
        /// <summary>
        /// Maps cardNo to (donor userNo to accumulated new quantity) for donations the current user
        /// registered. It grows across packets until a caller drops a card through
        /// RemoveCardNoFromDisplayDonationData.
        /// </summary>
        private Dictionary<ulong, Dictionary<ulong, MessageProtocol.DonationProgress>>  _displayDonationDataDictionary = new Dictionary<ulong, Dictionary<ulong, MessageProtocol.DonationProgress>>();

        public bool isJoinedChannel { get { return _isJoinedChannel; } }

        /// <summary>
        /// Must run before any join completes, because JoinRoomEnumerator indexes
        /// _channelTryToJoinChannel by target and would throw KeyNotFoundException for a missing
        /// key.
        /// </summary>
        public void Initialize(string serverUrl)
        {
            if (_isAllocationDictionary == false)
            {
                // Walks the enum by incrementing, so every integer value from SYSTEM up to MAX
                // gets its own key.
                for (MessageProtocol.Target channel = MessageProtocol.Target.SYSTEM; channel < MessageProtocol.Target.MAX; ++channel)
                {
                    _channelTryToJoinChannel.Add(channel, false);
                    Debug.LogWarning("[MessageServerManager] Initialize, Allocate chattingChannel= " + channel);
                }

                _isAllocationDictionary = true;
            }
            else
            {
                // On re-initialization the keys already exist, so only the flags and stored
                // channel data are reset.
                ClearMessageChannelData();
            }

            // The connect result arrives through ResponseServerConnect, incoming packets through
            // ResponseBinaryFromServer, and connection loss through DisconnectedServer.
            NetSingleton<MessageNetHandler>.instance.ConnectToServer(serverUrl);
            NetSingleton<MessageNetHandler>.instance.AddBinaryResponseDelegate(ResponseBinaryFromServer);
            NetSingleton<MessageNetHandler>.instance.AddConnectingResponseDelegate(ResponseServerConnect);
            NetSingleton<MessageNetHandler>.instance.SetDisconnectServerDelegate(DisconnectedServer);
        }

        /// <summary>
        /// For each target, resets its flag and clears StorageChatMessage's kStart data for that
        /// target; used both on re-initialization and on disconnect.
        /// </summary>
        private void ClearMessageChannelData()
        {
            for (MessageProtocol.Target channel = MessageProtocol.Target.SYSTEM; channel < MessageProtocol.Target.MAX; ++channel)
            {
                _channelTryToJoinChannel[channel] = false;

                GSingleton<StorageChatMessage>.instance.ClearChannelDataByChatTarget( channel, StorageChatMessage.ChatServerType.kStart );
            }
        }

        /// <summary>
        /// Registered with MessageNetHandler as the disconnect callback. Clearing _isJoinedChannel
        /// makes later heartbeat ticks return without sending. The timer is only disabled, so
        /// ResponseServerConnect can restart it.
        /// </summary>
        public void DisconnectedServer()
        {
            Debug.LogWarning("[MessageServerManager] DisconnectedServer.");
            _isJoinedChannel = false;

            ClearMessageChannelData();

            if (_heartbeatTimer != null)
            {
                _heartbeatTimer.Enabled = false;
            }
        }

        #region [Server connection the first time, the channel is registered to assign the channel]
        /// <summary>
        /// Polls once per frame until IsSocketOpen is true, then sends the join and, one frame
        /// later, clears the flag of the requested target. The server's answer arrives separately
        /// as a join response handled by ApplyJoin.
        /// </summary>
        private IEnumerator JoinRoomEnumerator(MessageProtocol.Request chatRequest)
        {
            while (true)
            {
                // Yielding before the first check means even an already open socket waits one
                // frame.
                yield return null;
                if (NetSingleton<MessageNetHandler>.instance.IsSocketOpen())
                {
                    break;
                }
            }

            NetSingleton<MessageNetHandler>.instance.SendToServerBinary(BinaryEventName, MessageProtocol.PacketType.join, chatRequest);
            Debug.LogWarning("[MeesageServerManager] JoinRoomEnumerator, Send MessageProtocol.PacketType.register");

            yield return null;
            Debug.LogWarning("[MeesageServerManager] JoinRoomEnumerator, Send MessageProtocol.PacketType.register Next Frame");
            MessageProtocol.Target targetGroup = chatRequest.JoinField.JoinGroup.Target;
            // The target is read from the request, so the flag reset belongs to the group that was
            // asked for (CHANNEL or KINGDOM), not to anything the server assigns.
            _channelTryToJoinChannel[targetGroup] = false;
        }

        /// <summary>
        /// Called without an argument from ResponseServerConnect, so the first join after each
        /// connect asks the server to auto-assign a channel.
        /// </summary>
        private void JoinChannel(ulong channelNo = 0)
        {
            MessageProtocol.Request chatRequest = new MessageProtocol.Request();
            chatRequest.JoinField = new MessageProtocol.Request.Join();
            chatRequest.PacketType = MessageProtocol.PacketType.join;
            chatRequest.JoinField.JoinGroup = new MessageProtocol.GroupInfo();
            chatRequest.JoinField.JoinGroup.Target = MessageProtocol.Target.CHANNEL;

            // A channelNo of 0 means auto-assign with group No 0; e.g. channelNo 3 requests
            // channel 3 with ChannelAutoAssign false.
            if (0 < channelNo)
            {
                chatRequest.JoinField.ChannelAutoAssign = false;
                chatRequest.JoinField.JoinGroup.No      = channelNo;
            }
            else
            {
                chatRequest.JoinField.ChannelAutoAssign = true;
                chatRequest.JoinField.JoinGroup.No      = 0;
            }

            StartCoroutine(JoinRoomEnumerator(chatRequest));
        }

        /// <summary>
        /// Called by ApplyJoin after a CHANNEL join when the user has a kingdom, and can be called
        /// from outside as well.
        /// </summary>
        public void JoinKingdomChannel(ulong kingdomNo)
        {
            long chatChannelIndex = GSingleton<StorageChatMessage>.instance.GetChannelRoomIndex(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart);
            // -1 means no kingdom room is recorded yet, so the join goes ahead. E.g. a stored
            // index of 7 with kingdomNo 7 returns without sending; stored 7 with kingdomNo 9 joins
            // 9.
            if(-1 != chatChannelIndex)
            {
                if(chatChannelIndex == (long)kingdomNo)
                {
                    return;
                }
            }

            MessageProtocol.Request chatRequest = new MessageProtocol.Request();
            chatRequest.JoinField = new MessageProtocol.Request.Join();
            chatRequest.PacketType = MessageProtocol.PacketType.join;
            chatRequest.JoinField.JoinGroup = new MessageProtocol.GroupInfo();
            chatRequest.JoinField.JoinGroup.Target = MessageProtocol.Target.KINGDOM;
            // The room number is the kingdom number itself. ApplyJoin stores the returned No as
            // the KINGDOM room index, which this method compares against on later calls.
            chatRequest.JoinField.JoinGroup.No = (ulong)kingdomNo;
            StartCoroutine(JoinRoomEnumerator(chatRequest));
        }
        #endregion
        /// <summary>
        /// Sends a chat line to the room recorded for this target under kStart. That room index is
        /// only known after a join response for the target has been applied.
        /// </summary>
        public void SendChat(MessageProtocol.Target channel, string message)
        {
            long channelNo = GSingleton<StorageChatMessage>.instance.GetChannelRoomIndex(channel, StorageChatMessage.ChatServerType.kStart);
            // No room is known for this target yet, so the message is logged and dropped.
            if (channelNo == -1)
            {
                Debug.LogError("[MessageServerManager] SendChat, Channel [" + channel + "] Room Index is -1");
                return;
            }

            MessageProtocol.Request chatRequest = new MessageProtocol.Request();
            chatRequest.PacketType = MessageProtocol.PacketType.chatting;
            chatRequest.ChattingField = new MessageProtocol.Request.Chatting();
            chatRequest.ChattingField.Sender = new MessageProtocol.User();
            // Sender identity is read from StorageUser at each send, not cached here.
            chatRequest.ChattingField.Sender.Nick = GSingleton<StorageUser>.instance.userData.nickName;
            chatRequest.ChattingField.Sender.UserNo = (ulong)GSingleton<StorageUser>.instance.userData.userNo;
            chatRequest.ChattingField.Sender.Id = GSingleton<StorageUser>.instance.userData.userID;

            chatRequest.ChattingField.ReceiveGroup = new MessageProtocol.GroupInfo();
            // Storage keeps the room index as a long and the wire uses a ulong; the -1 case has
            // already returned above.
            chatRequest.ChattingField.ReceiveGroup.No = (ulong)channelNo;
            chatRequest.ChattingField.ReceiveGroup.Target = channel;

            chatRequest.ChattingField.Message = message;

            QUADABEX.Debug.LogWarning("[MessageServerManager] SendChat, Channel : " + channel + ", Message : " + message);
            QUADABEX.Debug.LogWarning("[MessageServerManager] SendChat, ChannelNo: " + chatRequest.ChattingField.ReceiveGroup.No);

            NetSingleton<MessageNetHandler>.instance.SendToServerBinary(BinaryEventName, MessageProtocol.PacketType.chatting, chatRequest);
        }

        #region [Handling heartbeat signals to know the state of the server.]
        /// <summary>
        /// Elapsed handler of _heartbeatTimer, fired every _heartbeatTimeMilliseconds while the
        /// timer is enabled. With no SynchronizingObject set, System.Timers.Timer raises it on a
        /// thread-pool thread.
        /// </summary>
        private void HandleHeartBeat(object source, System.Timers.ElapsedEventArgs e)
        {
            // Ticks before the first join response, or after a disconnect, send nothing.
            if (_isJoinedChannel == false)
            {
                return;
            }

            MessageProtocol.Request chatRequest = new MessageProtocol.Request();
            chatRequest.LatencyField = new MessageProtocol.Request.Latency();
            // The send time travels with the request. ProcessBinaryData subtracts the SendTime
            // read from the latency response from the current ticks to get _currentLatency.
            chatRequest.LatencyField.SendTime = System.DateTime.UtcNow.Ticks;
            NetSingleton<MessageNetHandler>.instance.SendToServerBinary(BinaryEventName, MessageProtocol.PacketType.latency, chatRequest);
        }
        #endregion

        /// <summary>
        /// Connect-status callback from MessageNetHandler. On success it starts an auto-assigned
        /// channel join and turns the heartbeat on. The timer is created only on the first success,
        /// so its Elapsed handler is attached once.
        /// </summary>
        private bool ResponseServerConnect(string eventName, object[] param)
        {
            if(string.Compare(eventName, ConnectSuccessEventName) == 0)
            {
                JoinChannel();

                if (_heartbeatTimer == null)
                {
                    _heartbeatTimer = new System.Timers.Timer();
                    _heartbeatTimer.Elapsed += HandleHeartBeat;
                    _heartbeatTimer.Interval = _heartbeatTimeMilliseconds;
                }
                // Also re-enables the timer that DisconnectedServer disabled.
                _heartbeatTimer.Enabled = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// With false, SortPastChatBySequence sorts ascending by sequence; true reverses the
        /// comparison results.
        /// </summary>
        const bool SORT_ORDER_BY = false;
        /// <summary>
        /// Reads the server sequence from whichever payload field matches the packet type. Types
        /// without a case here, such as join, login, logout, notice and latency, yield 0, and so
        /// does a null field.
        /// </summary>
        private ulong GetSequence(MessageProtocol.Response rs)
        {
            ulong sequence = 0;

            switch (rs.PacketType)
            {
                case MessageProtocol.PacketType.chatting:
                    if (rs.ChattingField != null)
                    {
                        sequence = rs.ChattingField.Sequence;
                    }
                    break;

                case MessageProtocol.PacketType.individualDonationUpdate:
                    if (rs.IndividualDonationUpdateField != null)
                    {
                        sequence = rs.IndividualDonationUpdateField.Sequence;
                    }
                    break;

                case MessageProtocol.PacketType.kingdomBanish:
                    if (rs.KingdomBanishField != null)
                    {
                        sequence = rs.KingdomBanishField.Sequence;
                    }
                    break;

                case MessageProtocol.PacketType.kingdomJoin:
                    if (rs.KingdomJoinField != null)
                    {
                        sequence = rs.KingdomJoinField.Sequence;
                    }
                    break;

                case MessageProtocol.PacketType.kingdomLeave:
                    if (rs.KingdomLeaveField != null)
                    {
                        sequence = rs.KingdomLeaveField.Sequence;
                    }
                    break;

                case MessageProtocol.PacketType.kingdomMasterDelegation:
                    if (rs.KingdomMasterDelegationField != null)
                    {
                        sequence = rs.KingdomMasterDelegationField.Sequence;
                    }
                    break;

                case MessageProtocol.PacketType.kingdomMemberPromote:
                    if (rs.KingdomMemberPromoteField != null)
                    {
                        sequence = rs.KingdomMemberPromoteField.Sequence;
                    }
                    break;

                case MessageProtocol.PacketType.kingdomJoinAccept:
                    if (rs.KingdomJoinAcceptField != null)
                    {
                        sequence = rs.KingdomJoinAcceptField.Sequence;
                    }
                    break;

                case MessageProtocol.PacketType.kingdomJoinReject:
                    if (rs.KingdomJoinRejectField != null)
                    {
                        sequence = rs.KingdomJoinRejectField.Sequence;
                    }
                    break;

                case MessageProtocol.PacketType.kingdomMemberDemote:
                    if (rs.KingdomMemberDemoteField != null)
                    {
                        sequence = rs.KingdomMemberDemoteField.Sequence;
                    }
                    break;

                case MessageProtocol.PacketType.changeNickname:
                    if (rs.ChangeNicknameField != null)
                    {
                        sequence = rs.ChangeNicknameField.Sequence;
                    }
                    break;
            }

            return sequence;
        }

        /// <summary>
        /// Comparison for List.Sort over replayed records. With SORT_ORDER_BY false, sequences 9,
        /// 2, 5 end up as 2, 5, 9, and records that GetSequence maps to 0 go first. Equal sequences
        /// compare as 0, and List.Sort is not stable, so their relative order is not kept.
        /// </summary>
        int SortPastChatBySequence(MessageProtocol.Response x, MessageProtocol.Response y)
        {
            ulong ignPrevSquence = 0;
            ulong ignNextSequence = 0;

            ignPrevSquence = GetSequence(x);
            ignNextSequence = GetSequence(y);

            if (SORT_ORDER_BY)
            {
                if (ignPrevSquence < ignNextSequence)
                {
                    return 1;
                }
                else if (ignPrevSquence > ignNextSequence)
                {
                    return -1;
                }
            }
            else
            {
                if (ignPrevSquence < ignNextSequence)
                {
                    return -1;
                }
                else if (ignPrevSquence > ignNextSequence)
                {
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Handles a join response. It stores the room number, the message cap and the online users
        /// for the joined target under kStart, replays the room's history, and only then marks the
        /// manager joined.
        /// </summary>
        private void ApplyJoin(MessageProtocol.Response packetResponse)
        {
            if (packetResponse.JoinField == null)
            {
                Debug.LogError("[ChattingManager] ApplyJoin, packetResponse.Join is NULL");
                return;
            }

            MessageProtocol.Target channelType = packetResponse.JoinField.JoinGroup.Target;
            // Targets other than KINGDOM and CHANNEL, including SYSTEM, USER and FRIENDS, keep the
            // fixed room number 1.
            ulong channelNo = 1;
            switch (channelType)
            {
                case MessageProtocol.Target.SYSTEM:
                case MessageProtocol.Target.USER:
                case MessageProtocol.Target.FRIENDS:
                {
                    break;
                }
                case MessageProtocol.Target.KINGDOM:
                {
                    channelNo = packetResponse.JoinField.JoinGroup.No;
                    break;
                }

                case MessageProtocol.Target.CHANNEL:
                {
                    // 채널은 번호를 지속적으로 할당하는 기준이 된다.
                    channelNo = packetResponse.JoinField.JoinGroup.No;
                    // JoinKingdomChannel runs before this join's room index is stored below. It
                    // only reads the KINGDOM index, so the CHANNEL index written afterwards does
                    // not affect it.
                    ulong ignUserKingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
                    if(0 < ignUserKingdomNo)
                    {
                        // 왕국이 있으면 왕국 채팅방에 들어간다.
                        JoinKingdomChannel(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());
                    }
                    break;
                }
            }

            // The room number is stored as a long; e.g. a kingdom No of 12 becomes room index 12,
            // which SendChat and JoinKingdomChannel read back later.
            GSingleton<StorageChatMessage>.instance.SetChannelRoomIndex(channelType, StorageChatMessage.ChatServerType.kStart, (long)channelNo);
            // Each joined target gets a cap of 50 messages.
            GSingleton<StorageChatMessage>.instance.SetMaxChattingCount(channelType, StorageChatMessage.ChatServerType.kStart, 50);

            GSingleton<StorageChatMessage>.instance.SetLogonUserNoList(channelType, StorageChatMessage.ChatServerType.kStart, packetResponse.JoinField.OnUserNoList);

            // Donation, server-message and chat histories are merged into one list so they replay
            // interleaved by sequence; e.g. donation 4, chat 3 and chat 6 are applied as 3, 4, 6.
            List<MessageProtocol.Response> chatDataList = new List<MessageProtocol.Response>();
            chatDataList.AddRange(packetResponse.JoinField.DonationRecordList);
            chatDataList.AddRange(packetResponse.JoinField.ServerMessageRecordList);
            chatDataList.AddRange(packetResponse.JoinField.ChatRecordList);
            // 과거 기록을 조인하고 Sequence로 정렬
            chatDataList.Sort(SortPastChatBySequence);
            MessageProtocol.Response temp = null;
            // sort 한 Response 부터 처리.
            for (int index = 0; index < chatDataList.Count; ++index)
            {
                temp = chatDataList[index];
                // Replayed through the live dispatcher with isRegisterPacket true. This skips the
                // card-quantity update in ApplyDonation and the current-user effects of
                // kingdomLeave, kingdomMasterDelegation and kingdomBanish.
                ProcessBinaryData(temp, true /* isRegisterPacket */);
            }
            
            // Set only after the history has been applied, so heartbeats begin once the first join
            // of any target completes.
            _isJoinedChannel = true;
        }

        /// <summary>
        /// Adds a received chat line to the ReceiveGroup target under kStart. The text is first
        /// converted by FENNODEXUtil.ConvertPrefixToFixedChat.
        /// </summary>
        private void ApplyChat(MessageProtocol.Response packetResponse)
        {
            MessageProtocol.Target chatChannel = packetResponse.ChattingField.ReceiveGroup.Target;
            // SYSTEM-target chats return early and are never stored.
            if(MessageProtocol.Target.SYSTEM == chatChannel)
            {
                // 시스템 채팅이 아직 들어오지 않아서 오류가 나고 있어.
                return;
            }
            ulong srvSequence = packetResponse.ChattingField.Sequence;
            MessageProtocol.User user = packetResponse.ChattingField.Sender;
            // Only the converted text is stored; the raw message is not kept.
            string chatString = FENNODEXUtil.ConvertPrefixToFixedChat(packetResponse.ChattingField.Message);
            Debug.Log("[ChattingManager] ConvertedChat, " + chatString);
            ChatMessageData chatData = new ChatMessageData((ulong)user.UserNo,
                user.Id,
                user.Nick,
                packetResponse.ChattingField.Sequence,
                chatString,
                ChatType.kChat);

            GSingleton<StorageChatMessage>.instance.AddChatData(chatChannel, StorageChatMessage.ChatServerType.kStart, chatData);
            
        }


        /// <summary>
        /// Middle part of the per-donation storage key; with sequence 12 and cardNo 345 the key is
        /// "12_DONATION_RECORD_345".
        /// </summary>
        private const string DONATION_RECORD_KEY = "_DONATION_RECORD_";
        /// <summary>
        /// Field separator in stored donation strings; ConvertToDonationProgress treats only the
        /// first and last fields as numbers.
        /// </summary>
        private const char DONATION_SPLIT_KEY = '/';

        /* 기부카드 채팅 패킷 수신 */
        private void ApplyDonation(MessageProtocol.Response packetResponse, bool isRegisterPacket)
        {
            // Merges one donation update into the stored donation message for its sequence,
            // creating that message the first time it is seen. When the current user is the
            // registrant, it also adds each donor's increase since the last saved snapshot to
            // _displayDonationDataDictionary. isRegisterPacket is true during join replay.
            MessageProtocol.Response.IndividualDonationUpdate donationData = packetResponse.IndividualDonationUpdateField;

            MessageProtocol.Target chatChannel = donationData.ReceiveGroup.Target;
            // The lookup is by channel and sequence. The as-cast gives null both when nothing is
            // stored and when the stored entry is not a DonationMessageData; in either case a new
            // message is created and added.
            DonationMessageData chatMessageData = GSingleton<StorageChatMessage>.instance.GetChatMessageData(
                chatChannel,
                donationData.Sequence
                ) as DonationMessageData;

            if (chatMessageData == null)
            {
                // A new message's card snapshot is built from this packet's receiver card number,
                // table number and donated quantity.
                CardData cardData = new CardData(donationData.ReceiverCardNo,
                    (int)donationData.DonationCardTableNo,
                    1,
                    (int)donationData.DonationCardQuantity,
                    0);

                chatMessageData = new DonationMessageData(donationData.DonationRegisterUserNo,
                    donationData.DonationRegisterUserId,
                    donationData.DonationRegisterUserNick,
                    donationData.Sequence,
                    donationData.ChattingMessage,
                    ChatType.kDonation,
                    (int)donationData.DonationCardLimitQuantity,
                    cardData
                    );

                GSingleton<StorageChatMessage>.instance.AddChatData(chatChannel, StorageChatMessage.ChatServerType.kStart, chatMessageData);
            }

            // These three updates run for new and existing messages alike, so every packet
            // refreshes end time, progress list and count.
            chatMessageData.SetEndTime(donationData.EndTime);
            chatMessageData.SetDonationProgressList(donationData.DonationProgressList);
            chatMessageData.SetCounting((int)donationData.DonationCardQuantity);

            // Evaluated after the updates above, so it reflects this packet's state; the removal
            // flag itself is only applied at the end.
            bool isRemoveData = chatMessageData.IsRemoveData();

            // The second check compares against the message's own card, which for a newly created
            // message is this packet's receiver card.
            if (donationData.DonationRegisterUserNo == GSingleton<StorageUser>.instance.userNo
                && donationData.ReceiverCardNo == chatMessageData.donateCardData.cardNo)
            {
                // 현재 접속 유저가 기부 등록한 유저이면
                ulong cardNo = donationData.ReceiverCardNo;

                // Only live packets change the user's card quantity; replayed history would
                // otherwise set it from a past record's ReceiverCardQuantity.
                if (!isRegisterPacket)
                {
                    int cardCurrentQuantity = (int)donationData.ReceiverCardQuantity;
                    CardData cardData = GSingleton<StorageUser>.instance.GetCardData(cardNo);

                    if (cardData != null)
                    {
                        // The user's CardData and the chat message's copy both get the packet's
                        // quantity, keeping level and slot count from the user's card.
                        cardData.UpdateCardData(cardData.level, cardCurrentQuantity, cardData.slotCount);

                        chatMessageData.donateCardData.UpdateCardData(cardData.level, cardCurrentQuantity, cardData.slotCount);
                    }
                    else
                    {
                        // Without the user's card, the message copy still gets the quantity and
                        // keeps its own level and slot count.
                        chatMessageData.donateCardData.UpdateCardData(chatMessageData.donateCardData.level, cardCurrentQuantity, chatMessageData.donateCardData.slotCount);

                        Debug.LogErrorWithAdditionalData("[MessageServerManager] ApplyDonation, cardData is null. cardNo= ", cardNo);
                    }

                    Debug.Log("[MessageServerManager] ApplyDonation, cardCurrentQuantity= " + cardCurrentQuantity);

                    // 알림에 표시할 기부 진척도 딕셔너리에 현재 접속 유저를 추가
                    // 기부 채팅 기록이 담긴 객체를 복사 생성해서 사용
                }

                // The key ties the snapshot to both the donation sequence and the card, so two
                // donations of the same card are tracked separately.
                string key = donationData.Sequence + DONATION_RECORD_KEY + cardNo;
                // Last saved per-donor quantities; an empty result means every donor's full
                // quantity counts as new.
                Dictionary<ulong, MessageProtocol.DonationProgress> recordDonationProgressListData = GetRecordDonationProgressListData(key);
                MessageProtocol.DonationProgress donationProgress = null;
                List<MessageProtocol.DonationProgress> donationProgressList = donationData.DonationProgressList;
                ulong userNo = 0;
                for (int i = 0; i < donationProgressList.Count; ++i)
                {
                    donationProgress = donationProgressList[i];
                    userNo = donationProgress.UserNo;

                    int quantity = donationProgress.Quantity;

                    // Delta against the snapshot: stored 3 and packet 5 adds 2, while stored 5 and
                    // packet 5 or lower adds nothing. Donors absent from the snapshot add their
                    // full quantity, even 0, which still creates a display entry for them.
                    if (recordDonationProgressListData.ContainsKey(userNo))
                    {
                        quantity = donationProgress.Quantity - recordDonationProgressListData[userNo].Quantity;
                        if (quantity <= 0)
                        {
                            continue;
                        }
                    }

                    // Entries are created lazily per card and per donor; the nick comes from the
                    // packet that first introduces that donor.
                    if (_displayDonationDataDictionary.ContainsKey(cardNo) == false)
                    {
                        _displayDonationDataDictionary.Add(cardNo, new Dictionary<ulong, MessageProtocol.DonationProgress>());
                    }

                    if (_displayDonationDataDictionary[cardNo].ContainsKey(userNo) == false)
                    {
                        var item = new MessageProtocol.DonationProgress();
                        item.UserNo = donationProgress.UserNo;
                        item.Nick = donationProgress.Nick;
                        item.Quantity = 0;
                        _displayDonationDataDictionary[cardNo].Add(userNo, item);
                    }

                    // Accumulates instead of replacing. With a snapshot saved after each packet,
                    // increases of 2 and then 1 total 3 until a caller removes the card.
                    _displayDonationDataDictionary[cardNo][userNo].Quantity += quantity;
                }

                // An ongoing donation saves the full current progress list as the next snapshot; a
                // finished donation deletes the snapshot instead.
                if (isRemoveData == false)
                {
                    SetDonationProgressListToString(donationData.DonationProgressList, key);
                }
                else
                {
                    PJPlayerPrefs.DeleteKey(key);
                }
            }

            // Applies to every donation, whether or not the current user registered it.
            if (isRemoveData)
            {
                chatMessageData.SetRemoveData(true);
            }
        }

        /// <summary>
        /// Expects "userNo/nick/quantity". The number fields are taken from the first and last
        /// positions, so a nickname may contain '/'. A non-numeric number field makes Parse throw.
        /// </summary>
        private MessageProtocol.DonationProgress ConvertToDonationProgress(string data)
        {
            // E.g. "42/ab/cd/7" splits into four parts: UserNo 42, Nick "ab/cd" rebuilt from parts
            // 1 and 2, and Quantity 7.
            string[] donationData = data.Split(DONATION_SPLIT_KEY);

            var item = new MessageProtocol.DonationProgress();
            item.UserNo = ulong.Parse(donationData[0]);
            // A count of Length - 2 skips the first and last parts; with exactly three parts it is
            // 1 and takes only the nickname.
            item.Nick = string.Join(DONATION_SPLIT_KEY.ToString(), donationData, 1, donationData.Length - 2);
            item.Quantity = int.Parse(donationData[donationData.Length - 1]);

            return item;
        }

        /// <summary>
        /// The pieces are passed in the order UserNo, '/', Nick, '/', Quantity, the layout that
        /// ConvertToDonationProgress reads back.
        /// </summary>
        private string DonationProgressToString(MessageProtocol.DonationProgress donationProgress)
        {
            string data = Util.StringFormat(donationProgress.UserNo.ToString(), DONATION_SPLIT_KEY.ToString(), donationProgress.Nick, DONATION_SPLIT_KEY.ToString(), donationProgress.Quantity.ToString());
            return data;
        }

        /// <summary>
        /// Rebuilds the snapshot saved under key by SetDonationProgressListToString as a map from
        /// userNo to progress. When a userNo appears twice, the first entry is kept and the later
        /// one is logged and skipped.
        /// </summary>
        private Dictionary<ulong, MessageProtocol.DonationProgress> GetRecordDonationProgressListData(string key)
        {
            var donationProgressDictionary = new Dictionary<ulong, MessageProtocol.DonationProgress>();

            List<string> recordDonationProgressList = PJPlayerPrefs.GetList(key);
            if (recordDonationProgressList.Count > 0)
            {
                MessageProtocol.DonationProgress donationProgress = null;
                for (int i = 0; i < recordDonationProgressList.Count; ++i)
                {
                    donationProgress = ConvertToDonationProgress(recordDonationProgressList[i]);
                    if (donationProgressDictionary.ContainsKey(donationProgress.UserNo))
                    {
                        Debug.LogErrorWithAdditionalData("[MessageServerManager] GetRecordDonationListData, donationProgressDictionary already conatin key. key= ", donationProgress.UserNo);
                        continue;
                    }

                    donationProgressDictionary.Add(donationProgress.UserNo, donationProgress);
                }
            }

            return donationProgressDictionary;
        }

        /// <summary>
        /// Replaces the snapshot under key with one string per donor, in list order.
        /// </summary>
        private void SetDonationProgressListToString(List<MessageProtocol.DonationProgress> donationProgressList, string key)
        {
            var recordDonationListData = new List<string>();

            for (int i = 0; i < donationProgressList.Count; ++i)
            {
                recordDonationListData.Add(DonationProgressToString(donationProgressList[i]));
            }

            PJPlayerPrefs.SetList<string>(key, recordDonationListData);
        }

        /// <summary>
        /// True while any card still has display data, including cards whose donors all accumulated
        /// 0.
        /// </summary>
        public bool HasDisplayDonationData()
        {
            return _displayDonationDataDictionary.Count > 0;
        }

        /// <summary>
        /// Non-generic enumerator over the live dictionary; each DictionaryEntry has a cardNo key
        /// and a userNo-to-progress dictionary value.
        /// </summary>
        public IDictionaryEnumerator GetDisplayDonationDataDictionaryEnumerator()
        {
            return _displayDonationDataDictionary.GetEnumerator();
        }

        /// <summary>
        /// Removing a cardNo that is not present does nothing.
        /// </summary>
        public void RemoveCardNoFromDisplayDonationData(ulong cardNo)
        {
            _displayDonationDataDictionary.Remove(cardNo);
        }

        #region [서버로부터 수신한 바이너리 데이타에 대한 응답.]
        /// <summary>
        /// Registered with MessageNetHandler for incoming binary packets, so live packets always
        /// arrive with isRegisterPacket false.
        /// </summary>
        private bool ResponseBinaryFromServer(MessageProtocol.Response packetResponse)
        {
            return ProcessBinaryData(packetResponse);
        }

        /// <summary>
        /// Central dispatcher for live packets and join-history replay alike. It returns true for
        /// every packet type with a case below and false for any other.
        /// </summary>
        private bool ProcessBinaryData(MessageProtocol.Response packetResponse, bool isRegisterPacket = false)
        {
            // Latency responses come back about once per heartbeat, so they are not logged.
            if (packetResponse.PacketType != MessageProtocol.PacketType.latency)
            {
                Debug.LogWarning("[MessageNetHandler] ProcessBinaryData, Response Packet : " + packetResponse.PacketType);
            }
            switch (packetResponse.PacketType)
            {
                case MessageProtocol.PacketType.latency:
                {
                    // E.g. sent at tick 1,000,000 and received at 1,300,000 gives 300,000 ticks,
                    // which is 30 ms.
                    _currentLatency = System.DateTime.UtcNow.Ticks - packetResponse.LatencyField.SendTime;
                    return true;
                }

                case MessageProtocol.PacketType.join:
                {
                    ApplyJoin(packetResponse);
                    return true;
                }

                case MessageProtocol.PacketType.chatting:
                {
                    ApplyChat(packetResponse);
                    return true;
                }

                case MessageProtocol.PacketType.individualDonationUpdate:
                {   /* 기부카드 채팅 패킷 수신 */
                    ApplyDonation(packetResponse, isRegisterPacket);
                    return true;
                }

                case MessageProtocol.PacketType.login:
                {
                    MessageProtocol.Response.Login login = packetResponse.LoginField;
                    MessageProtocol.Target loginTarget = login.ReceiveGroup.Target;

                    // The HasLogonUserNo check keeps a user from being listed twice when a login
                    // repeats.
                    if (false == GSingleton<StorageChatMessage>.instance.HasLogonUserNo(loginTarget, StorageChatMessage.ChatServerType.kStart, login.UserNo))
                    {
                        GSingleton<StorageChatMessage>.instance.AddLogonUserNo(loginTarget, StorageChatMessage.ChatServerType.kStart, login.UserNo);
                    }

                    return true;
                }

                case MessageProtocol.PacketType.logout:
                {
                    MessageProtocol.Response.Logout logout = packetResponse.LogoutField;
                    MessageProtocol.Target logoutTarget = logout.ReceiveGroup.Target;

                    // A logout for a user who is not listed is ignored.
                    if (GSingleton<StorageChatMessage>.instance.HasLogonUserNo(logoutTarget, StorageChatMessage.ChatServerType.kStart, logout.UserNo))
                    {
                        GSingleton<StorageChatMessage>.instance.RemoveLogonUserNo(logoutTarget, StorageChatMessage.ChatServerType.kStart, logout.UserNo);
                    }

                    return true;
                }

                // 왕국에 새로운 유저가 참가한걸 알린다.
                case MessageProtocol.PacketType.kingdomJoin:
                {
                    MessageProtocol.Response.KingdomJoin kingdomJoin = packetResponse.KingdomJoinField;
                    string chatMessageString = string.Format(TableUIString.GetUIString(551/*%s님이 왕국에 가입했습니다.*/), kingdomJoin.Nick);

                    // Kingdom join and leave events carry no user id, so string.Empty fills that
                    // slot.
                    ChatMessageData chatMessageData = new ChatMessageData(kingdomJoin.UserNo, string.Empty, kingdomJoin.Nick, kingdomJoin.Sequence,
                        chatMessageString, ChatType.kJoin);

                    GSingleton<StorageChatMessage>.instance.AddChatData(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart, chatMessageData);
                    return true;
                }
                // 왕국에 유저가 탈퇴 (순이별 방문도 여기에 포함됨)
                case MessageProtocol.PacketType.kingdomLeave:
                {
                    MessageProtocol.Response.KingdomLeave kingdomLeave = packetResponse.KingdomLeaveField;
                    string chatMessageString = string.Format(TableUIString.GetUIString(550/*%s님이 왕국에서 탈퇴했습니다.*/), kingdomLeave.Nick);

                    ChatMessageData chatMessageData = new ChatMessageData(kingdomLeave.UserNo, string.Empty, kingdomLeave.Nick, kingdomLeave.Sequence,
                        chatMessageString, ChatType.kLeft);

                    GSingleton<StorageChatMessage>.instance.AddChatData(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart, chatMessageData);

                    // 본인이면 유저 왕국 데이터를 초기화해준다.
                    if(false == isRegisterPacket && kingdomLeave.UserNo == GSingleton<StorageUser>.instance.userNo)
                    {
                        // Only a live leave by the current user clears their kingdom data, so a
                        // replayed past leave does not wipe a kingdom the user belongs to now.
                        GSingleton<StorageUser>.instance.ClearKingdomData();
                    }

                    return true;
                }
                // 왕국 유저 승격 알림
                case MessageProtocol.PacketType.kingdomMemberPromote:
                {
                    MessageProtocol.Response.KingdomMemberPromote kingdomMemberPromote = packetResponse.KingdomMemberPromoteField;
                    // The member type number is cast to KingdomMemberType only to look up its
                    // display name.
                    string memberTypeName = FENNODEXUtil.GetKingdomUserMemberTypeName(((KingdomMemberType)kingdomMemberPromote.PromotedMemberType));
                    string chatMessageString = string.Format(TableUIString.GetUIString(801/*%s님이 %s님을 %s으로 승급했습니다*/),
                    kingdomMemberPromote.KingUserNick, kingdomMemberPromote.TargetUserNick, memberTypeName);
                    // KingdomSystemMessageData gets the target user first and the acting king
                    // last. The message text names king, target and member type in that order.
                    KingdomSystemMessageData chatMessageData = new KingdomSystemMessageData(kingdomMemberPromote.TargetUserNo,
                        kingdomMemberPromote.TargetUserNick,
                        kingdomMemberPromote.Sequence,
                        chatMessageString,
                        ChatType.kPromote,
                        kingdomMemberPromote.KingUserNo,
                        kingdomMemberPromote.KingUserNick) as KingdomSystemMessageData;

                    GSingleton<StorageChatMessage>.instance.AddChatData(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart, chatMessageData);

                    return true;
                }
                // 왕국 유저 강등 알림
                case MessageProtocol.PacketType.kingdomMemberDemote:
                {
                    MessageProtocol.Response.KingdomMemberDemote kingdomMemberDemote = packetResponse.KingdomMemberDemoteField;
                    string memberTypeName = FENNODEXUtil.GetKingdomUserMemberTypeName(((KingdomMemberType)kingdomMemberDemote.DemotedMemberType));
                    string chatMessageString = string.Format(TableUIString.GetUIString(851/*%s님이 %s님을 %s으로 강등했습니다*/),
                    kingdomMemberDemote.KingUserNick, kingdomMemberDemote.TargetUserNick, memberTypeName);
                    KingdomSystemMessageData chatMessageData = new KingdomSystemMessageData(kingdomMemberDemote.TargetUserNo,
                        kingdomMemberDemote.TargetUserNick,
                        kingdomMemberDemote.Sequence,
                        chatMessageString,
                        ChatType.kDemote,
                        kingdomMemberDemote.KingUserNo,
                        kingdomMemberDemote.KingUserNick) as KingdomSystemMessageData;

                    GSingleton<StorageChatMessage>.instance.AddChatData(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart, chatMessageData);

                    return true;
                }
                // 왕국 가입 승인 알림
                case MessageProtocol.PacketType.kingdomJoinAccept:
                {
                    MessageProtocol.Response.KingdomJoinAccept kingdomJoinAccept = packetResponse.KingdomJoinAcceptField;
                    string chatMessageString = string.Format(TableUIString.GetUIString(802/*%s님이 %s님의 왕국 가입을 승인했습니다.*/),
                    kingdomJoinAccept.KingUserNick, kingdomJoinAccept.TargetUserNick);
                    KingdomSystemMessageData chatMessageData = new KingdomSystemMessageData(kingdomJoinAccept.TargetUserNo,
                        kingdomJoinAccept.TargetUserNick,
                        kingdomJoinAccept.Sequence,
                        chatMessageString,
                        ChatType.kJoinAccept,
                        kingdomJoinAccept.KingUserNo,
                        kingdomJoinAccept.KingUserNick) as KingdomSystemMessageData;

                    GSingleton<StorageChatMessage>.instance.AddChatData(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart, chatMessageData);

                    return true;
                }

                // 왕국 가입 거절 알림
                case MessageProtocol.PacketType.kingdomJoinReject:
                {
                    MessageProtocol.Response.KingdomJoinReject kingdomJoinReject = packetResponse.KingdomJoinRejectField;
                    string chatMessageString = string.Format(TableUIString.GetUIString(803/*%s님이 %s님의 왕국 가입을 거절했습니다.*/), 
                    kingdomJoinReject.KingUserNick, kingdomJoinReject.TargetUserNick);
                    KingdomSystemMessageData chatMessageData = new KingdomSystemMessageData(kingdomJoinReject.TargetUserNo,
                        kingdomJoinReject.TargetUserNick, 
                        kingdomJoinReject.Sequence, 
                        chatMessageString,
                        ChatType.kJoinReject, 
                        kingdomJoinReject.KingUserNo, 
                        kingdomJoinReject.KingUserNick) as KingdomSystemMessageData;

                    GSingleton<StorageChatMessage>.instance.AddChatData(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart, chatMessageData);

                    return true;
                }

                // 왕 위임 알림
                case MessageProtocol.PacketType.kingdomMasterDelegation:
                {
                    MessageProtocol.Response.KingdomMasterDelegation kingdomMasterDelegation = packetResponse.KingdomMasterDelegationField;
                    string chatMessageString = string.Format(TableUIString.GetUIString(800/*%s님이 %s님에게 왕위를 위임했습니다.*/), 
                    kingdomMasterDelegation.KingUserNick, kingdomMasterDelegation.TargetUserNick);
                    KingdomSystemMessageData chatMessageData = new KingdomSystemMessageData(kingdomMasterDelegation.TargetUserNo, 
                        kingdomMasterDelegation.TargetUserNick, 
                        kingdomMasterDelegation.Sequence, 
                        chatMessageString,
                        ChatType.kDelegation, 
                        kingdomMasterDelegation.KingUserNo, 
                        kingdomMasterDelegation.KingUserNick);

                    GSingleton<StorageChatMessage>.instance.AddChatData(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart, chatMessageData);

                    // 왕위를 위임받은 유저가 본인이면
                    if (!isRegisterPacket && kingdomMasterDelegation.TargetUserNo == GSingleton<StorageUser>.instance.userNo)
                    {
                        // Reached only for live packets that name the current user as the new
                        // king.
                        MonoSingleton<TopNotification>.instance.SetMessage(TableUIString.GetUIString(865/*왕이 되었습니다!*/), chatMessageString);

                        // 왕국 유저 데이터가 있으면 데이터 가용 시간을 다시 셋팅해준다.
                        if(GSingleton<StorageUser>.instance.userData.kingdomBaseData != null)
                        {
                            ulong ignKingdomNo = GSingleton<StorageUser>.instance.userData.kingdomBaseData.kingdomNo;
                            KingdomData ignKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(ignKingdomNo);
                            if(ignKingdomData != null)
                            {
                                // Resets the pooled kingdom's available time to now; a missing
                                // base data or a missing pooled kingdom is logged instead.
                                ignKingdomData.SetDataAvailableTimeToNow();
                            }
                            else
                            {
                                Debug.LogErrorWithAdditionalData("[MessageServerManager] ResponseBinaryFromServer(MessageProtocol.PacketType.kingdomMasterDelegation), kingdomData is null. kingdomNo= ", ignKingdomNo);
                            }
                        }
                        else
                        {
                            Debug.LogError("[MessageServerManager] ResponseBinaryFromServer(MessageProtocol.PacketType.kingdomMasterDelegation), kingdomBaseData is null.");
                        }
                    }

                    
                    return true;
                }

                // 강퇴 알림
                case MessageProtocol.PacketType.kingdomBanish:
                {
                    MessageProtocol.Response.KingdomBanish kingdomBanish = packetResponse.KingdomBanishField;
                    string chatMessageString = string.Format(TableUIString.GetUIString(320/*%s님이 %s님을 강제 추방시켰습니다.*/), 
                    kingdomBanish.KingUserNick, kingdomBanish.TargetUserNick);

                    KingdomSystemMessageData chatMessageData = new KingdomSystemMessageData(kingdomBanish.TargetUserNo, 
                        kingdomBanish.TargetUserNick,
                        kingdomBanish.Sequence,
                        chatMessageString,
                        ChatType.kBanish, 
                        kingdomBanish.KingUserNo, 
                        kingdomBanish.KingUserNick);

                    GSingleton<StorageChatMessage>.instance.AddChatData(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart, chatMessageData);

                    // Replayed records and bans of other members only add the chat line.
                    if (!isRegisterPacket && kingdomBanish.TargetUserNo == GSingleton<StorageUser>.instance.userNo)
                    {
                        //  내가 강퇴 당하는 경우
                        MonoSingleton<ToastMessage>.instance.SetMessage(chatMessageString, 0.75f, 0);
                        // 추방당한 유저의 유저 왕국정보를 초기화해줌.
                        GSingleton<StorageUser>.instance.ClearKingdomData();


                        // 왕국과 관련된 모든 화면을 닫게한다. 이유는 해당 화면들이 왕국 정보를 기반으로 움직이는 정보가 많기 때문이다.
                        if (SceneChanger.curScene == SceneList.Lobby) // 로비씬에 있을 때만 수행.
                        {
                            // All views are closed and the kingdom view opened only when the
                            // lobby's current view is one of the kingdom views listed; any other
                            // view stays as it is.
                            if (ContentsUIBase.currentView != null)
                            {
                                switch (ContentsUIBase.currentView.viewNo)
                                {
                                    case UIViewNo.kKingdomMainView:
                                    case UIViewNo.kKingdomSearchView:
                                    case UIViewNo.kKingdomBattleInfoView:
                                    case UIViewNo.kKingdomDeckSettingView:
                                    case UIViewNo.kKingdomCardListView:
                                    case UIViewNo.kKingdomCardDetailView:
                                    case UIViewNo.kKingdomHallOfFameView:
                                    case UIViewNo.kKingdomHallOfFameDetailView:
                                    case UIViewNo.kKingdomInfoView:
                                    case UIViewNo.kKingdomDetailInfoView:
                                    case UIViewNo.kKingdomSettingView:
                                    case UIViewNo.kKingdomBattleRewardInfoView:
                                    case UIViewNo.kKingdomBattlePersonalRewardView:
                                    case UIViewNo.kKingdomBattleKingdomRewardView:
                                    {
                                        // After everything is closed, kContentsMainView is added
                                        // to BackButton before kKingdomView is opened.
                                        MonoSingleton<BackButton>.instance.CloseAllOpenView(); // 채팅방("채팅방") 뿐만 아니라 중첩되어 있는 창들도 모두 닫는다.

                                        MonoSingleton<BackButton>.instance.AddView(UIViewNo.kContentsMainView);
                                        ContentsUIBase.GetView(UIViewNo.kKingdomView).OpenView();

                                        // Popups are closed only when one is currently open.
                                        if (null != PopupBase.current)
                                        {
                                            PopupBase.CloseAllPopup();
                                        }
                                    }
                                    break;
                                }
                            }

                            // 채팅방이 열려 있는지에 따라 채팅방 버튼 상태를 업데이트 해줌.
                            MonoSingleton<ChattingView>.instance.RefreshChatView();
                        }
                    }

                    return true;
                }

                // 서버 공지 메시지
                case MessageProtocol.PacketType.notice:
                {
                    // One notice packet can carry several notices; each goes to TopNotification
                    // with its sequence, time window and show count.
                    for (int i = 0; i < packetResponse.NoticeField.Count; ++i)
                    {
                        MessageProtocol.Response.Notice notice = packetResponse.NoticeField[i];
                        MonoSingleton<TopNotification>.instance.SetMessage(notice.Sequence,
                            notice.StartTime, notice.EndTime, notice.ShowCount, TableUIString.GetUIString(404/*서버 공지*/), notice.Message);
                    }

                    return true;
                }

                // 사용자 닉네임 변경
                case MessageProtocol.PacketType.changeNickname:
                {
                    MessageProtocol.Response.ChangeNickname changeNickData = packetResponse.ChangeNicknameField;
                    string chatMessageString = string.Format(TableUIString.GetUIString( 1005/*"직전 닉네임 %s에서 새로운 닉네임 %s으로 성공적으로 변경되었습니다."*/),
                    changeNickData.BeforeNick, changeNickData.AfterNick);
                    // Both user slots hold the renamed user, because a nickname change has no
                    // separate actor.
                    KingdomSystemMessageData chatMessageData = new KingdomSystemMessageData(
                        changeNickData.UserNo,
                        changeNickData.AfterNick,
                        changeNickData.Sequence,
                        chatMessageString,
                        ChatType.kChangeNick, 
                        changeNickData.UserNo, 
                        changeNickData.AfterNick);

                    // Rename notices are always stored in KINGDOM.
                    GSingleton<StorageChatMessage>.instance.AddChatData(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kStart, chatMessageData);

                    return true;
                }

            }

            // Packet types without a case are left unhandled and reported as false.
            return false;
        }
        #endregion
    }
}
