/*
 * Keeps the client's session with the matchmaking server. Initialize connects and registers three
 * callbacks; the connect-success callback joins the user's kingdom channel and starts a repeating
 * heartbeat timer, and ProcessBinaryData handles each binary packet by its packet type. Outgoing
 * requests (official, kingdom and custom match open, attend, close or cancel) are built as
 * MatchmakingProtocol.Request objects, sent under one binary event name, and most carry the last
 * measured latency. A join reply stores the room index, replays the channel's recorded packets in
 * sequence order, then marks the channel joined, which lets the heartbeat start sending latency
 * probes. A disconnect closes the lobby matching popup, clears channel state and pauses the
 * heartbeat.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using QUADABEX;
using JsonFx.Json;
using IxviLio;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// Matchmaking 서버 매니저
    /// </summary>
    public class MatchmakingServerManager : QUADABEX.MonoSingleton<MatchmakingServerManager>
    {
        /// <summary>
        /// Binary형식의 이벤트명 (Matchmaking Server, Master Server는 모두 "binaryEvent"를 사용.
        /// </summary>
        private const string BinaryEventName = "binaryEvent";
        /// <summary>
        /// Binary형식의 에러 이벤트명
        /// </summary>
        private const string BinaryErrorName = "error";
        /// <summary>
        /// Connect Success 이벤트명
        /// </summary>
        private const string ConnectSuccessEventName = "connectSuccess";
        /// <summary>
        /// 사용하지 않는 채널에 해당하는 데이터 자료구조 할당 여부
        /// </summary>
        private bool _isAllocationDictionary = false;
        /// <summary>
        /// 채팅방 조인 완료 여부
        /// </summary>
        private bool _isJoinedChannel = false;
        /// <summary>
        /// Set by RequestMatchingCancel and invoked when a cancelOfficialMatch or
        /// closeCustomizeMatch reply arrives. It is cleared only by a successMatchmaking reply or a
        /// disconnect, not after it is invoked.
        /// </summary>
        private System.Action _matchingCancelingCallback = null;
        /// <summary>
        /// 매 초 정규적으로 Matchmker에 보내는 Heartbeat
        /// </summary>
        private System.Timers.Timer _heartbeatTimer = null;
        /// <summary>
        /// Round-trip time in milliseconds, measured from the latency echo in ProcessBinaryData.
        /// Its absolute value goes out as CurrentLatency in most match requests, and it stays 0
        /// until the first echo arrives.
        /// </summary>
        private long _currentLatency = 0;
        /// <summary>
        /// 다른 ChannelData로부터 정렬방식을 임의로 지정하고자 할 때 사용
        /// Channel Data의 정렬방식이 아닌 독립적인 정렬방식을 구성해야할 때만 이 변수를 TRUE로 호출시켜 정렬방식으로 별도로 사용함
        /// </summary>
        private const bool SORT_ORDER_BY = false;

        /// <summary>
        /// 채팅방 조인 완료 여부
        /// </summary>
        public bool isJoinedChannel
        {
            // Becomes true only at the end of ApplyJoin and false on disconnect. HandleHeartBeat
            // reads it to decide whether to send latency probes.
            get { return _isJoinedChannel; }
        }

        /// <summary>
        /// 네트워크 관련 초기화 작업
        /// </summary>
        public void Initialize(string serverUrl)
        {
            // 사용하지 않는 Key에 대한 Dictionary할당 작업.
            if (!_isAllocationDictionary)
            {
                // Walks every numeric value from SYSTEM up to, but not including, MAX.
                // Dictionary.Add throws on a repeated key, so the flag restricts this block to the
                // first call, and later calls only reset the entries.
                for (MatchmakingProtocol.Target type = MatchmakingProtocol.Target.SYSTEM; type < MatchmakingProtocol.Target.MAX; type++)
                {
                    // Every channel target starts as false here, before any join is tried.
                    _channelTryToJoinChannel.Add(type, false);

                    Debug.LogWarning("\tAllocate Chatting Target : " + type);
                }

                // From here on, Initialize takes the else branch, which resets the existing
                // entries instead of adding them again.
                _isAllocationDictionary = true;
            }
            else
            {
                // 채팅 채널 데이터 초기화
                ClearMessageChannelData();
            }

            // If the table lookup returns null, _heartbeatTableTime keeps its current value, which
            // is 1000 before any table value is read.
            TableInitTableData initData = TableInitTable.GetData((int)1);
            if (initData != null)
            {
                // Read by ResponseServerConnect only when it first creates the timer. A value of 0
                // or less there falls back to a 1000 ms interval, and a timer that already exists
                // keeps its old interval.
                _heartbeatTableTime = initData.heartBeatTime;
            }

            // Connect to Server
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.ConnectToServer(serverUrl);

            // Server packets flow into ResponseBinaryFromServer, which passes them to
            // ProcessBinaryData. Connection events flow into ResponseServerConnect, which joins
            // the kingdom channel and starts the heartbeat on connectSuccess.
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.AddBinaryResponseDelegate(ResponseBinaryFromServer);
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.AddConnectingResponseDelegate(ResponseServerConnect);

            // Server Disconnected
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.SetDisconnectServerDelegate(DisconnectedServer);
        }
        /// <summary>
        /// 채팅 채널 데이터 초기화
        /// </summary>
        private void ClearMessageChannelData()
        {
            // Resets the join flag and clears the stored chat data for each target. The cast to
            // MessageProtocol.Target keeps the numeric value, so both enums must give the same
            // number to the same channel.
            for (MatchmakingProtocol.Target type = MatchmakingProtocol.Target.SYSTEM; type < MatchmakingProtocol.Target.MAX; type++)
            {
                _channelTryToJoinChannel[type] = false;

                // After this, the stored room index that JoinKingdomChannel and the custom-match
                // requests read may no longer hold the joined room, so those requests may need a
                // new join first.
                GSingleton<StorageChatMessage>.instance.ClearChannelDataByChatTarget((MessageProtocol.Target)type, StorageChatMessage.ChatServerType.kMatchmaking);
            }
        }
        /// <summary>
        /// 클라이언트와 Matchmaking Server간에 Socket 연결이 끊김
        /// </summary>
        public void DisconnectedServer()
        {
            // Registered in Initialize as the disconnect delegate, so it runs whenever the socket
            // to the matchmaking server drops.
            Debug.LogWarning("[MatchmakingServerManager] DisconnectedServer.");

            // 준비를 취소했는데 서버와의 연결이 끊가는 경우 대비.
            // 단, 현재 Game 씬일 경우는 매칭이 이루어져 있을 것이므로 매칭 Clear는 Lobby씬으로 돌아왔을 때 수행
            if (SceneChanger.curScene == SceneList.Lobby)
            {
                // Outside the Lobby scene the popup is left alone.
                MatchingPopup matchPopup = PopupBase.GetPopup<MatchingPopup>(UIPopupNo.kMatchingPopup);

                // 현재 매칭 팝업이 열려있으면 강제로 닫아준다.
                if (matchPopup.isOpen == true)
                    matchPopup.ClosePopup();
            }

            // Clearing this stops HandleHeartBeat from sending probes, even if the timer fires
            // before it is disabled below.
            _isJoinedChannel = false;

            // 채팅 채널 데이터 초기화
            ClearMessageChannelData();

            // Drops any pending cancel callback, so a cancel or close reply that arrives after a
            // reconnect invokes nothing.
            _matchingCancelingCallback = null;

            // The timer is disabled rather than disposed, and ResponseServerConnect enables this
            // same instance again on the next connect.
            if (_heartbeatTimer != null)
                _heartbeatTimer.Enabled = false;
        }
        /// <summary>
        /// Socket Server와 소켓이 연결된 상태에서 응답이 오는 경우 JoinField 요청
        /// </summary>
        private IEnumerator JoinRoomEnumerator(MatchmakingProtocol.Request joinRequest)
        {
            // 채팅서버에 Socket 연결에 성공한 시점에 서버에 데이터를 요청하므로 대기한다.
            while (true)
            {
                // Checks the socket once per frame, so the join is sent on the first frame after
                // the socket reports open. If it never opens, the coroutine keeps polling for as
                // long as this component runs it.
                yield return null;

                // 채팅 채널의 데이터 요청을 보낸다.
                if (QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.IsSocketOpen() == true)
                    break;

            }

            // The packet type is passed here as the send argument; the request object itself
            // carries only the join group.
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.SendToServerBinary(BinaryEventName, MatchmakingProtocol.PacketType.join, joinRequest);

            Debug.LogWarning("[MatchmakingServerManager] JoinRoomEnumerator, Send MessageProtocol.PacketType.register");

            // Waits one more frame before updating the flag below; the comment further down
            // explains why.
            yield return null;

            Debug.LogWarning("[MatchmakingServerManager] JoinRoomEnumerator, Send MessageProtocol.PacketType.register Next Frame");

            // 데이터 요청을 보낸 상태이므로 요청 플래그 값 갱신.
            // 이런 방식으로 처리하는 이유는 Socket의 OnOpen이벤트 발생 후 곧바로 CommandData를 요청하게되면 응답이 오지 않는다고 함.
            // 해당 문제 해결방법으로 OnOpen 이벤트 발생 이후 다음 프레임에 OnData 이벤트가 발생할 때 요청하는 방식으로 해결.
            MatchmakingProtocol.Target targetGroup = joinRequest.JoinField.JoinGroup.Target;
            // Uses the indexer, which sets the entry for this target whether or not Initialize
            // already added it.
            _channelTryToJoinChannel[targetGroup] = false;
        }
        /// <summary>
        /// Asks to join the kingdom channel numbered kingdomNo, unless that room is already stored
        /// as the current one. Called from ResponseServerConnect after each successful connect.
        /// </summary>
        public void JoinKingdomChannel(ulong kingdomNo)
        {
            // -1 means no kingdom room is stored for the matchmaking server, for example after
            // ClearMessageChannelData.
            long currentKingdomRoomIndex = GSingleton<StorageChatMessage>.instance.GetChannelRoomIndex(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kMatchmaking);
            // For example, with a stored index of 12 and kingdomNo 12, no request is sent; with a
            // stored index of -1 or 7, a join for room 12 is started.
            if (currentKingdomRoomIndex != -1 && currentKingdomRoomIndex == (long)kingdomNo)
            {
                return;
            }

            // ApplyJoin stores the room index once the server's join reply comes back, not when
            // this request is built.
            MatchmakingProtocol.Request joinReq = new MatchmakingProtocol.Request();
            joinReq.JoinField = new MatchmakingProtocol.Request.Join();
            joinReq.PacketType = MatchmakingProtocol.PacketType.join;
            joinReq.JoinField.JoinGroup = new MatchmakingProtocol.GroupInfo();
            joinReq.JoinField.JoinGroup.Target = MatchmakingProtocol.Target.KINGDOM;

            // Kingdom Matchmaking GroupInfo 세팅
            joinReq.JoinField.JoinGroup.No = kingdomNo;
            // The join runs as a coroutine so it can wait for the socket to open and send on a
            // later frame.
            StartCoroutine(JoinRoomEnumerator(joinReq));
        }
        /// <summary>
        /// Cancels a pending match. KingdomFriendshipBattle closes the custom match identified by
        /// channel, room index, token and sequence; every other mode sends a plain official-match
        /// cancel with only the battle mode.
        /// </summary>
        public void RequestMatchingCancel(BattleModeType battleMode, MatchmakingProtocol.Target channel, ulong channelRoomIndex, string token, ulong seq, System.Action callback = null)
        {
            MatchmakingProtocol.Request matchingCancelRequest = new MatchmakingProtocol.Request();

            // Replaces any earlier callback, including with null. The callback fires when
            // ProcessBinaryData gets the matching cancel or close reply.
            _matchingCancelingCallback = callback;

            switch (battleMode)
            {
                // For any mode other than KingdomFriendshipBattle, the channel, room index, token
                // and sequence arguments are not sent.
                default:
                    matchingCancelRequest.CancelOfficialMatchField = new MatchmakingProtocol.Request.CancelOfficialMatch();
                    matchingCancelRequest.CancelOfficialMatchField.BattleModeType = (uint)battleMode;
                    QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.SendToServerBinary(BinaryEventName, MatchmakingProtocol.PacketType.cancelOfficialMatch, matchingCancelRequest);
                    break;

                // Only this mode closes a custom match. The server's closeCustomizeMatch reply
                // also removes the linked chat entry in ProcessBinaryData.
                case BattleModeType.KingdomFriendshipBattle:
                    // 커스텀 매칭 취소 요청
                    matchingCancelRequest.CloseCustomizeMatchField = new MatchmakingProtocol.Request.CloseCustomizeMatch();
                    // ReceiveGroup
                    matchingCancelRequest.CloseCustomizeMatchField.ReceiveGroup = new MatchmakingProtocol.GroupInfo();
                    // The receive group and sequence name the room and the chat entry that the
                    // close reply refers to.
                    matchingCancelRequest.CloseCustomizeMatchField.ReceiveGroup.Target = channel;
                    matchingCancelRequest.CloseCustomizeMatchField.ReceiveGroup.No = channelRoomIndex;
                    matchingCancelRequest.CloseCustomizeMatchField.BattleModeType = (uint)battleMode;
                    matchingCancelRequest.CloseCustomizeMatchField.MatchmakingToken = token;
                    matchingCancelRequest.CloseCustomizeMatchField.Sequence = seq;
                    QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.SendToServerBinary(BinaryEventName, MatchmakingProtocol.PacketType.closeCustomizeMatch, matchingCancelRequest);
                    break;
            }
        }
        /// <summary>
        /// Requests an official match for the given mode. The server's requestOfficialMatch reply
        /// opens the searching popup in the lobby.
        /// </summary>
        public void RequestMatching(string token, BattleModeType mode, params ulong[] userNo)
        {
            // Builds the request that ProcessBinaryData's requestOfficialMatch branch answers.
            MatchmakingProtocol.Request matchingReq = new MatchmakingProtocol.Request();
            matchingReq.PacketType = MatchmakingProtocol.PacketType.requestOfficialMatch;

            matchingReq.RequestOfficialMatchField = new MatchmakingProtocol.Request.RequestOfficialMatch();

            matchingReq.RequestOfficialMatchField.BattleModeType = (uint)mode;
            // Mathf.Abs has int and float overloads, so the long latency goes through float before
            // the uint cast; a negative reading such as -3 is sent as 3.
            matchingReq.RequestOfficialMatchField.CurrentLatency = (uint)Mathf.Abs(_currentLatency);

            Debug.Log("[MatchmakingServerManager] RequestMatching, MatchmakingProtocol.PacketType.requestOfficialMatch");
            // The server answers with requestOfficialMatch while searching and with
            // successMatchmaking once a match is found.
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.SendToServerBinary(BinaryEventName, MatchmakingProtocol.PacketType.requestOfficialMatch, matchingReq);
        }

        /// <summary>
        /// 킹덤배틀 랜덤매칭 요청
        /// </summary>
        public void RequestKingdomMatching()
        {
            // The kingdom number is unsigned, so the check below returns only when it is 0,
            // meaning the user has no kingdom.
            ulong kingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
            if (kingdomNo <= 0)
            {
                return;
            }

            // Unlike RequestMatching, this request leaves PacketType unset and relies on the
            // packet type passed to the send call below.
            MatchmakingProtocol.Request matchingReq = new MatchmakingProtocol.Request();
            matchingReq.RequestOfficialMatchField = new MatchmakingProtocol.Request.RequestOfficialMatch();
            matchingReq.RequestOfficialMatchField.BattleModeType = (uint)BattleModeType.KingdomBattle;
            matchingReq.RequestOfficialMatchField.CurrentLatency = (uint)Mathf.Abs(_currentLatency);
            // Sent the same way as RequestMatching, but always with BattleModeType.KingdomBattle.
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.SendToServerBinary(BinaryEventName, MatchmakingProtocol.PacketType.requestOfficialMatch, matchingReq);
        }

        /// <summary>
        /// 커스텀 매칭 요청
        /// </summary>
        public void RequestCustomizeKingdomMatchOpen(BattleModeType battleModeType, MatchmakingProtocol.Target channel, long channelRoomIndex, string message = "730")
        {
            // -1 is the value storage uses for a channel with no joined room. Without this check,
            // the cast below would turn -1 into ulong.MaxValue.
            if (channelRoomIndex == -1)
            {
                Debug.LogError("[MatchmakingServerManager] RequestCustomizeMatch, Channel [" + channel + "] Room Index is -1");
                return;
            }

            // Field 정보 셋팅
            MatchmakingProtocol.Request openCustomizeMatchReq = new MatchmakingProtocol.Request();

            // The opener receives an openCustomizeMatch reply. For a KINGDOM target,
            // ProcessBinaryData stores that reply as a chat entry and opens the popup for the
            // local opener.
            openCustomizeMatchReq.OpenCustomizeMatchField = new MatchmakingProtocol.Request.OpenCustomizeMatch();
            // k로 시작하는 battleModeType에 따라 다른 host로 요청해야함
            openCustomizeMatchReq.OpenCustomizeMatchField.BattleModeType = (uint)battleModeType;

            // Opponent Group Info
            openCustomizeMatchReq.OpenCustomizeMatchField.ReceiveGroup = new MatchmakingProtocol.GroupInfo();
            // ReceiverGroup
            openCustomizeMatchReq.OpenCustomizeMatchField.ReceiveGroup.Target = channel;
            // Safe to cast here because the -1 case has already returned.
            openCustomizeMatchReq.OpenCustomizeMatchField.ReceiveGroup.No = (ulong)channelRoomIndex;

            // Opend Message
            openCustomizeMatchReq.OpenCustomizeMatchField.Message = message;
            // The latency is recorded with the request.
            openCustomizeMatchReq.OpenCustomizeMatchField.CurrentLatency = (uint)Mathf.Abs(_currentLatency);
            // 서버에 메시지 매칭 요청
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.SendToServerBinary(BinaryEventName, MatchmakingProtocol.PacketType.openCustomizeMatch, openCustomizeMatchReq);
        }

        /// <summary>
        /// 커스텀 매칭 수락, 거절(0) 요청
        /// </summary>
        public void RequestCustomizedKingdomMatchAccept(BattleModeType battleModeType, MatchmakingProtocol.Target channel, String token, ulong seq)
        {
            // The room index comes from chat storage, which ApplyJoin filled, so this request
            // needs a completed join on that channel first.
            long opponentRoomIndex = GSingleton<StorageChatMessage>.instance.GetChannelRoomIndex((MessageProtocol.Target)channel, StorageChatMessage.ChatServerType.kMatchmaking);
            // Without a joined room, nothing is sent and an error is logged.
            if (opponentRoomIndex == -1)
            {
                Debug.LogError("[MatchmakingServerManager] RequestCustomizeMatch, Channel [" + channel + "] Room Index is -1");
                return;
            }

            // Field 정보 셋팅
            MatchmakingProtocol.Request acceptCustomizeMatchReq = new MatchmakingProtocol.Request();
            // The server's attendCustomizeMatch reply finds the stored chat entry by sequence and
            // updates its entry count.
            acceptCustomizeMatchReq.AttendCustomizeMatchField = new MatchmakingProtocol.Request.AttendCustomizeMatch();

            // k로 시작하는 battleModeType에 따라 다른 host로 요청해야함
            acceptCustomizeMatchReq.AttendCustomizeMatchField.BattleModeType = (uint)battleModeType;

            // Opponent Group Info
            acceptCustomizeMatchReq.AttendCustomizeMatchField.ReceiveGroup = new MatchmakingProtocol.GroupInfo();
            // ReceiverGroup
            acceptCustomizeMatchReq.AttendCustomizeMatchField.ReceiveGroup.Target = channel;
            // The cast is safe because -1 has already returned.
            acceptCustomizeMatchReq.AttendCustomizeMatchField.ReceiveGroup.No = (ulong)opponentRoomIndex;

            // The sequence, together with the token, picks out which open custom match is being
            // joined. It is the same key the chat entry is stored under.
            acceptCustomizeMatchReq.AttendCustomizeMatchField.Sequence = seq;
            acceptCustomizeMatchReq.AttendCustomizeMatchField.CurrentLatency = (uint)Mathf.Abs(_currentLatency);
            acceptCustomizeMatchReq.AttendCustomizeMatchField.MatchmakingToken = token;
            // A refusal, which the summary above marks as 0, is not chosen by any argument here;
            // the request is always sent as attendCustomizeMatch.
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.SendToServerBinary(BinaryEventName, MatchmakingProtocol.PacketType.attendCustomizeMatch, acceptCustomizeMatchReq);
        }
        /// <summary>
        /// Works like RequestCustomizeKingdomMatchOpen, but takes the room index from chat storage
        /// instead of a parameter and also sends the map tier.
        /// </summary>
        public void RequestCustomizeFriendMatchOpen(BattleModeType battleModeType, MatchmakingProtocol.Target channel, ulong userNo, LadderTier mapTier, string message = "730")
        {
            // Needs a completed join on this channel; -1 means there is no stored room.
            long receiveRoomIndex = GSingleton<StorageChatMessage>.instance.GetChannelRoomIndex((MessageProtocol.Target)channel, StorageChatMessage.ChatServerType.kMatchmaking);
            if (receiveRoomIndex == -1)
            {
                Debug.LogError("[MatchmakingServerManager] RequestCustomizeMatch, Channel [" + channel + "] Room Index is -1");
                return;
            }

            // Field 정보 셋팅
            MatchmakingProtocol.Request reqCustomizeMatch = new MatchmakingProtocol.Request();

            // The same openCustomizeMatch packet as the kingdom variant, so the server's reply
            // goes through the same branch in ProcessBinaryData.
            reqCustomizeMatch.OpenCustomizeMatchField = new MatchmakingProtocol.Request.OpenCustomizeMatch();
            // k로 시작하는 battleModeType에 따라 다른 host로 요청해야함
            reqCustomizeMatch.OpenCustomizeMatchField.BattleModeType = (uint)battleModeType;

            // Opponent Group Info
            reqCustomizeMatch.OpenCustomizeMatchField.ReceiveGroup = new MatchmakingProtocol.GroupInfo();
            // ReceiverGroup
            reqCustomizeMatch.OpenCustomizeMatchField.ReceiveGroup.Target = channel;
            // The cast is safe because -1 has already returned.
            reqCustomizeMatch.OpenCustomizeMatchField.ReceiveGroup.No = (ulong)receiveRoomIndex;

            // Opend Message
            reqCustomizeMatch.OpenCustomizeMatchField.Tier = (uint)mapTier;
            // Sent together with the tier set above.
            reqCustomizeMatch.OpenCustomizeMatchField.Message = message;
            // Sends the absolute latency, as the other requests do.
            reqCustomizeMatch.OpenCustomizeMatchField.CurrentLatency = (uint)Mathf.Abs(_currentLatency);
            // 서버에 메시지 매칭 요청
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.SendToServerBinary(BinaryEventName, MatchmakingProtocol.PacketType.openCustomizeMatch, reqCustomizeMatch);
        }
        /// <summary>
        /// Works like RequestCustomizedKingdomMatchAccept, except that the room index lookup
        /// happens after part of the request is built. On -1 the partly built request is dropped
        /// and nothing is sent.
        /// </summary>
        public void RequestCustomizedFriendMatchAccept(BattleModeType battleModeType, MatchmakingProtocol.Target channel, string token, ulong seq)
        {
            // The request object is a local, so returning early leaves no state behind.
            MatchmakingProtocol.Request reqAttendCustomizeMatch = new MatchmakingProtocol.Request();
            reqAttendCustomizeMatch.AttendCustomizeMatchField = new MatchmakingProtocol.Request.AttendCustomizeMatch();
            // k로 시작하는 battleModeType에 따라 다른 host로 요청해야함
            reqAttendCustomizeMatch.AttendCustomizeMatchField.BattleModeType = (uint)battleModeType;

            // Opponent Group Info
            reqAttendCustomizeMatch.AttendCustomizeMatchField.ReceiveGroup = new MatchmakingProtocol.GroupInfo();
            // ReceiverGroup
            reqAttendCustomizeMatch.AttendCustomizeMatchField.ReceiveGroup.Target = channel;
            // The index comes from chat storage, which ApplyJoin set for this channel.
            long opponentRoomIndex = GSingleton<StorageChatMessage>.instance.GetChannelRoomIndex((MessageProtocol.Target)channel, StorageChatMessage.ChatServerType.kMatchmaking);
            // -1 means no joined room, so the method logs and returns without sending.
            if (opponentRoomIndex == -1)
            {
                Debug.LogError("[MatchmakingServerManager] RequestCustomizeMatch, Channel [" + channel + "] Room Index is -1");
                return;
            }
            // Reached only with a real room index, so the cast cannot wrap.
            reqAttendCustomizeMatch.AttendCustomizeMatchField.ReceiveGroup.No = (ulong)opponentRoomIndex;

            // Ties the attend to the chat entry stored under this sequence.
            reqAttendCustomizeMatch.AttendCustomizeMatchField.Sequence = seq;
            reqAttendCustomizeMatch.AttendCustomizeMatchField.CurrentLatency = (uint)Mathf.Abs(_currentLatency);
            reqAttendCustomizeMatch.AttendCustomizeMatchField.MatchmakingToken = token;
            // Sent as attendCustomizeMatch, the same packet type as the kingdom variant.
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.SendToServerBinary(BinaryEventName, MatchmakingProtocol.PacketType.attendCustomizeMatch, reqAttendCustomizeMatch);
        }
        /// <summary>
        /// Heartbeat Event
        /// </summary>
        private void HandleHeartBeat(object source, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so this runs outside
            // Unity's main thread. It does nothing until ApplyJoin has marked a channel joined.
            if (_isJoinedChannel == false)
                return;

            // The probe carries only the send time. The server echoes it back in a latency packet,
            // and ProcessBinaryData turns the difference into milliseconds.
            MatchmakingProtocol.Request latencyReq = new MatchmakingProtocol.Request();
            latencyReq.LatencyField = new MatchmakingProtocol.Request.Latency();
            // UTC ticks, which are 100 ns units, so the echo can be compared with
            // DateTime.UtcNow.Ticks when it returns.
            latencyReq.LatencyField.SendTime = DateTime.UtcNow.Ticks;
            // With the default 1000 ms interval, one probe goes out about every second while the
            // channel is joined.
            QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.SendToServerBinary(BinaryEventName, MatchmakingProtocol.PacketType.latency, latencyReq);
        }

        /// <summary>
        /// Matchmaking Server Binary Response(Connect Event)
        /// </summary>
        private bool ResponseServerConnect(string eventName, object[] param)
        {
            // Connect Event
            if (string.Compare(eventName, ConnectSuccessEventName) == 0)
            {
                // 0 means the user has no kingdom, so no channel join is requested.
                ulong kingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
                if (kingdomNo > 0)
                {
                    // JoinKingdomChannel skips the join if this kingdom's room is already stored.
                    // After a disconnect, the cleared data makes it join again.
                    JoinKingdomChannel(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());
                }

                // The timer is created once and reused across reconnects. Its interval is fixed
                // when it is created.
                if(_heartbeatTimer == null)
                {
                    // AutoReset defaults to true, so after it is enabled the timer fires
                    // repeatedly until Enabled is set to false.
                    _heartbeatTimer = new System.Timers.Timer();
                    _heartbeatTimer.Elapsed += HandleHeartBeat;
                    // Default interval in milliseconds, used when the table value is 0 or less.
                    double intervalTime = 1000;
                    if(_heartbeatTableTime > 0)
                    {
                        intervalTime = _heartbeatTableTime;
                    }
                    _heartbeatTimer.Interval = intervalTime;
                }

                // 매 초 정규적으로 Matchmaking에 Heartbeat을 보낸다.
                _heartbeatTimer.Enabled = true;

                // True tells the caller that this event was handled. Any other connection event
                // name returns false.
                return true;
            }

            // Any connection event other than connectSuccess returns false here.
            return false;
        }

        /// <summary>
        /// 채널 정보
        /// </summary>
        private class ChannelInfo
        {
            /// <summary>
            /// 요청할 채널에서의 Sequence Key
            /// </summary>
            private ulong _lastSequence = 0;
            /// <summary>
            /// 현재 참가중인 채널의 방 인덱스.
            /// </summary>
            private long _index = -1;

            /// <summary>
            /// -1 means no room, the same value that ResetValue restores.
            /// </summary>
            public long Index
            {
                get { return _index; }
                set { _index = value; }
            }

            /// <summary>
            /// Starts at 0 and is reset to 0 by ResetValue.
            /// </summary>
            public ulong LastSequence
            {
                get { return _lastSequence; }
                set { _lastSequence = value; }
            }

            /// <summary>
            /// Restores both fields to their starting values.
            /// </summary>
            public void ResetValue()
            {
                _index = -1;
                _lastSequence = 0;
            }
        }

        /// <summary>
        /// Socket Server에 채널조인 요청에 대한 완료여부를 저장하는 자료구조
        /// </summary>
        private Dictionary<MatchmakingProtocol.Target, bool> _channelTryToJoinChannel = new Dictionary<MatchmakingProtocol.Target, bool>();
        /// <summary>
        /// 하트비트 테이블에서 받아오는 하트비트 시간
        /// </summary>
        private double _heartbeatTableTime = 1000;

        /// <summary>
        /// 리스트로부터 Sequence 얻어오기
        /// </summary>
        private ulong GetSequence(MatchmakingProtocol.Response rs)
        {
            // Stays 0 for every packet type other than the three custom-match types, and also when
            // the matching field is null.
            ulong seq = 0;
            // Only these three packet types carry a sequence.
            switch (rs.PacketType)
            {
                // The field is checked for null before reading, so a missing field gives 0.
                case MatchmakingProtocol.PacketType.openCustomizeMatch:
                    {
                        if (rs.OpenCustomizeMatchField != null)
                        {
                            seq = rs.OpenCustomizeMatchField.Sequence;
                        }
                    }
                    break;
                // Same null check as above.
                case MatchmakingProtocol.PacketType.attendCustomizeMatch:
                    {
                        if (rs.AttendCustomizeMatchField != null)
                        {
                            seq = rs.AttendCustomizeMatchField.Sequence;
                        }
                    }
                    break;
                // Same null check as above.
                case MatchmakingProtocol.PacketType.closeCustomizeMatch:
                    {
                        if (rs.CloseCustomizeMatchField != null)
                        {
                            seq = rs.CloseCustomizeMatchField.Sequence;
                        }
                    }
                    break;
            }

            // 0 doubles as both "no sequence" and a real sequence of 0.
            return seq;
        }

        /// <summary>
        /// 채팅음 내역 데이터 정렬기 (Sequence를 기준으로 오름차순 정렬)
        /// </summary>
        private int SortPastChatBySequence(MatchmakingProtocol.Response x, MatchmakingProtocol.Response y)
        {
            // The starting values are overwritten by GetSequence just below.
            ulong xSeq = 0;
            ulong ySeq = 0;

            // Packets without a sequence count as 0, so they sort before every custom-match
            // record.
            xSeq = GetSequence(x);
            ySeq = GetSequence(y);

            // Ascending order; for example, records with sequences 5, 0 and 3 sort to 0, 3, 5.
            if (xSeq < ySeq)
            {
                return -1;
            }
            else if (xSeq > ySeq)
            {
                return 1;
            }

            // List.Sort is not stable, so records with equal sequences may come out in any
            // relative order.
            return 0;
        }

        /// <summary>
        /// Server Join Packet 적용
        /// </summary>
        private void ApplyJoin(MatchmakingProtocol.Response packetResponse)
        {
            // Without a JoinField, nothing is stored and _isJoinedChannel stays unchanged, so the
            // heartbeat does not start from this reply.
            if (packetResponse.JoinField == null)
            {
                Debug.LogError("[MatchmakingServerManager] ApplyJoin, packetResponse.Join is NULL");
                return;
            }

            // Picks the room index to store for this target.
            MatchmakingProtocol.Target target = packetResponse.JoinField.JoinGroup.Target;
            // SYSTEM, FRIENDS and CHANNEL are stored as room 1; USER and KINGDOM use the group
            // number.
            ulong joinPoint = 1;
            // For example, a KINGDOM join with group No 42 stores 42, and a SYSTEM join stores 1.
            switch (target)
            {
                // Keeps the default of 1.
                case MatchmakingProtocol.Target.SYSTEM:
                    break;

                // Uses the group number from the join reply.
                case MatchmakingProtocol.Target.USER:
                    joinPoint = packetResponse.JoinField.JoinGroup.No;
                    break;

                // Keeps the default of 1.
                case MatchmakingProtocol.Target.FRIENDS:
                    break;

                // The stored number is what JoinKingdomChannel later compares against, to avoid
                // joining the same room twice.
                case MatchmakingProtocol.Target.KINGDOM:
                    joinPoint = packetResponse.JoinField.JoinGroup.No;
                    break;

                // Keeps the default of 1.
                case MatchmakingProtocol.Target.CHANNEL:
                    break;
            }

            // The stored index is what the custom-match request methods read back. The cast keeps
            // the enum's numeric value.
            GSingleton<StorageChatMessage>.instance.SetChannelRoomIndex((MessageProtocol.Target)target, StorageChatMessage.ChatServerType.kMatchmaking, (long)joinPoint);

            // The channel's recorded packets are copied into a new list before sorting.
            List<MatchmakingProtocol.Response> pastChat = new List<MatchmakingProtocol.Response>();
            pastChat.AddRange(packetResponse.JoinField.MatchmakingRecordList);

            // Sorting by sequence replays custom-match records in order, so an open comes before
            // the attend or close that refers to its sequence.
            pastChat.Sort(SortPastChatBySequence);

            // Reused by the loop below.
            MatchmakingProtocol.Response res = null;

            // Each recorded packet goes through the same handler as a live one. A recorded
            // openCustomizeMatch by the local user can therefore open the matching popup again.
            for (int i = 0; i < pastChat.Count; i++)
            {
                // Taken in the sorted order.
                res = pastChat[i];
                // Replayed with isRegisterPacket set to true.
                ProcessBinaryData(res, true);
            }

            // 채팅 채널 데이터 요청 및 저장 완료
            _isJoinedChannel = true;
        }

        /// <summary>
        /// Binary Response
        /// </summary>
        private bool ResponseBinaryFromServer(MatchmakingProtocol.Response packetResponse)
        {
            // The registered binary delegate. It returns whether ProcessBinaryData recognised the
            // packet type.
            return ProcessBinaryData(packetResponse);
        }

        /// <summary>
        /// Binary 데이터 처리
        /// </summary>
        private bool ProcessBinaryData(MatchmakingProtocol.Response packetResponse, bool isRegisterPacket = false)
        {
            // Latency echoes arrive with every heartbeat, so they are left out of the log.
            if (packetResponse.PacketType != MatchmakingProtocol.PacketType.latency)
            {
                Debug.LogWarning("[MatchmakingNetHandler] ProcessBinaryData, Response Packet : " + packetResponse.PacketType);
            }

            // Each known packet type returns true after it is handled; unknown types fall through
            // to false.
            switch (packetResponse.PacketType)
            {
                // 채널 진입 : 이미 진입해 있어도 다시 진입시 정보 리턴됨
                // "Join channel requested. Return all the requested items on the channel.".
                // 큐에 쌓인 메세지 타입 변경(ChatMessageData 상속 클래스, 채팅 타입에 따른 분기 : 채팅방 조인 응답으로 쌓인 데이터)
                case MatchmakingProtocol.PacketType.join:
                    {
                        // ApplyJoin itself calls back into this method for each recorded packet.
                        ApplyJoin(packetResponse);
                    }
                    // Returns true even when ApplyJoin stopped early on a null JoinField.
                    return true;

                case MatchmakingProtocol.PacketType.latency:
                    {
                        // Divides the tick difference by 10,000 ticks per millisecond; for
                        // example, a difference of 450,000 ticks gives 45 ms.
                        _currentLatency = (DateTime.UtcNow.Ticks - packetResponse.LatencyField.SendTime) / TimeSpan.TicksPerMillisecond;
                    }
                    // The latency packet is handled here and returns true.
                    return true;

                case MatchmakingProtocol.PacketType.successMatchmaking:
                    {
                        // A match was found, so no cancel is pending. This happens in any scene.
                        _matchingCancelingCallback = null;

                        // Carries the PVP host, port, auth token and battle mode read below.
                        var ack = packetResponse.SuccessMatchmakingField;

                        // Outside the Lobby scene, nothing here switches to the battle.
                        if (SceneChanger.curScene == SceneList.Lobby)
                        {
                            // 서버 연결 시도

                            ServerInfo serverInfo = new ServerInfo();
                            // The PVP handler is given this server info before the game starts, so
                            // the battle connection uses the host and port from this reply.
                            serverInfo.server_ip = ack.PvpHost;
                            // The port arrives in a wider type and is cast to int for ServerInfo.
                            serverInfo.server_port = (int)ack.PvpPort;

                            // Stored for the battle connection. The log below reports only that a
                            // token arrived, not its value.
                            GSingleton<StorageUser>.instance.battleConnectToken = ack.PvpAuthToken;
                            // Logs only that a token arrived.
                            Debug.Log("[MatchmakingServerManager] ProcessBinaryData, MatchmakingProtocol.PacketType.successMatchmaking received PvpAuthToken");

                            // Passes the host and port to the PVP handler before the game starts.
                            QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance.SetServerInfo(serverInfo);
                            // Stores the mode the server matched on, which may not be the mode
                            // that was requested.
                            GSingleton<StorageBattle>.instance.battleMode = (BattleModeType)(ulong)ack.BattleModeType;

                            // Starts the game from the matching popup, once the server info, token
                            // and battle mode are in place.
                            PopupBase.GetPopup<MatchingPopup>(UIPopupNo.kMatchingPopup).StartGame();
                        }
                    }
                    return true;

                // The server's reply while an official or kingdom match is still searching.
                case MatchmakingProtocol.PacketType.requestOfficialMatch:
                    {
                        // Supplies the battle mode and waiting time for the popup.
                        MatchmakingProtocol.Response.RequestOfficialMatch officialMatch = packetResponse.RequestOfficialMatchField;

                        // Outside the Lobby scene, only the log below runs.
                        if (SceneChanger.curScene == SceneList.Lobby)
                        {
                            // Gets the lobby matching popup.
                            MatchingPopup matchPopup = PopupBase.GetPopup<MatchingPopup>(UIPopupNo.kMatchingPopup);

                            // The popup is opened in its default state, then set up for the
                            // official match.
                            matchPopup.OpenDefaultPopup();

                            // Shows the searching state with the battle mode and the server's
                            // waiting time.
                            matchPopup.SetOfficialMatchPopup(
                            (BattleModeType)officialMatch.BattleModeType
                            , officialMatch.WaitingTime);
                        }

                        // Logged in every scene.
                        Debug.Log("[MatchmakingServerManager] ProcessBinaryData, MatchmakingProtocol.PacketType.requestOfficialMatch - Searching");

                    }
                    // The requestOfficialMatch packet is handled and returns true.
                    return true;

                // The reply to RequestMatchingCancel for modes other than KingdomFriendshipBattle.
                case MatchmakingProtocol.PacketType.cancelOfficialMatch:
                    {
                        // Logged for every cancel reply.
                        Debug.Log("[MatchmakingServerManager] ProcessBinaryData, MatchmakingProtocol.PacketType.cancelOfficialMatch");

                        // The callback is invoked but not cleared, so it also fires for a later
                        // close reply unless it is replaced first.
                        if (_matchingCancelingCallback != null)
                        {
                            // Runs the callback stored by RequestMatchingCancel.
                            _matchingCancelingCallback();
                            // Logged only when a callback ran.
                            Debug.Log("[MatchmakingServerManager] ProcessBinaryData, MatchmakingProtocol.PacketType.cancelOfficialMatch _cancelingCallBack invoke.");
                        }
                    }
                    // Returns true whether or not a callback was set.
                    return true;

                //커스텀매칭 생성
                case MatchmakingProtocol.PacketType.openCustomizeMatch:
                    {
                        // Read for every target, but used only when the target is KINGDOM.
                        MatchmakingProtocol.Response.OpenCustomizeMatch data = packetResponse.OpenCustomizeMatchField;
                        // Decides below whether the reply is stored as a chat entry.
                        MatchmakingProtocol.Target targetGroup = data.ReceiveGroup.Target;
                        // Used for both the chat entry and the popup.
                        BattleModeType battleModeType = (BattleModeType)data.BattleModeType;
                        // Compared below with the local user's number to decide whether to open
                        // the popup.
                        ulong openUserNo = data.OpenUserNo;

                        // Logs the entry count whatever the target.
                        Debug.LogWarning("[MatchmakingServerManager] ProcessBinaryData, MatchmakingProtocol.PacketType.openCustomizeMatch ack.EnteryUserCount : " + data.EntryUserCount);

                        // 상대방에게 온 커스텀 매칭 요청 정보를 채팅 데이터로 저장
                        if (MatchmakingProtocol.Target.KINGDOM == targetGroup)
                        {
                            // Stores the open request as a chat entry, keyed by its sequence.
                            // Later attend and close replies find it through GetChatMessageData
                            // with that same sequence.
                            RequestBattleMessageData serverChatData = new RequestBattleMessageData(data.OpenUserNo, data.OpenUserNick, data.Sequence, data.Message, ChatType.kRequestBattle, targetGroup, battleModeType, (int)data.EntryUserCount, data.MatchmakingToken);
                            // Added for every KINGDOM open reply, whoever opened it; only the
                            // popup below is limited to the opener.
                            GSingleton<StorageChatMessage>.instance.AddChatData((MessageProtocol.Target)targetGroup, StorageChatMessage.ChatServerType.kMatchmaking, serverChatData);
                            // 커스텀 매칭 요청 여부 Popup Open 요청. Local에서만 Open.

                            if (openUserNo == GSingleton<StorageUser>.instance.userNo && SceneChanger.curScene == SceneList.Lobby)
                            {
                                // Opened only for the user who opened the match, and only in the
                                // lobby.
                                MatchingPopup matchPopup = PopupBase.GetPopup<MatchingPopup>(UIPopupNo.kMatchingPopup);
                                // The popup is opened in its default state before it is set up.
                                matchPopup.OpenDefaultPopup();
                                // Passes the room, token and sequence, so a later cancel from this
                                // popup can build the closeCustomizeMatch request.
                                matchPopup.SetPopup(battleModeType, targetGroup, data.ReceiveGroup.No, data.MatchmakingToken, data.Sequence, 0.0f);
                            }
                        }
                    }
                    // Open replies for targets other than KINGDOM also return true, with nothing
                    // stored.
                    return true;

                //커스텀매칭 수락
                case MatchmakingProtocol.PacketType.attendCustomizeMatch:
                    {
                        // The server's reply to an attend request.
                        MatchmakingProtocol.Response.AttendCustomizeMatch data = packetResponse.AttendCustomizeMatchField;
                        // Only KINGDOM replies are processed below.
                        MatchmakingProtocol.Target targetGroup = data.ReceiveGroup.Target;

                        // 상대방에게 온 커스텀 매칭 요청 정보를 채팅 데이터로 저장
                        if (MatchmakingProtocol.Target.KINGDOM == targetGroup)
                        {
                            // Converted by numeric value to the chat storage's own target enum.
                            MessageProtocol.Target backupTarget = (MessageProtocol.Target)targetGroup;
                            // The `as` cast gives null when the entry is missing or of another
                            // type; the null check below covers both cases.
                            RequestBattleMessageData serverChatData = GSingleton<StorageChatMessage>.instance.GetChatMessageData(backupTarget, data.Sequence) as RequestBattleMessageData;

                            // Logs the entry count before any chat entry is updated.
                            Debug.LogWarning("[MatchmakingServerManager] ProcessBinaryData, MatchmakingProtocol.PacketType.attendCustomizeMatch ack.EntryUserCount : " + data.EntryUserCount);

                            // Skips the update when no stored entry was found.
                            if (serverChatData != null)
                            {
                                // Updates the entry with the server's entry count, and marks the
                                // entry for removal when SetCounting returns true.
                                if (serverChatData.SetCounting((int)data.EntryUserCount) == true)
                                {
                                    // Marks the stored entry for removal.
                                    serverChatData.SetRemoveData(true);
                                }
                            }

                            // 커스텀 매칭 요청 여부 Popup Open 요청. Local에서만 Open.
                            if (data.SenderUserNo == GSingleton<StorageUser>.instance.userNo && SceneChanger.curScene == SceneList.Lobby)
                            {
                                // Opened only for the user who sent the attend, and only in the
                                // lobby.
                                MatchingPopup matchPopup = PopupBase.GetPopup<MatchingPopup>(UIPopupNo.kMatchingPopup);
                                // The popup is opened in its default state before it is set up.
                                matchPopup.OpenDefaultPopup();
                                // The mode is always KingdomFriendshipBattle here, so a cancel
                                // from this popup goes down RequestMatchingCancel's
                                // closeCustomizeMatch branch.
                                matchPopup.SetPopup(BattleModeType.KingdomFriendshipBattle, targetGroup, data.ReceiveGroup.No, data.MatchmakingToken, data.Sequence, 0.0f);
                            }
                        }
                    }
                    // Replies for targets other than KINGDOM also return true, with no action.
                    return true;

                //커스텀매칭 종료(수락,거절구분없음)
                case MatchmakingProtocol.PacketType.closeCustomizeMatch:
                    {
                        // Unlike open and attend, a close reply is handled for every target, not
                        // only KINGDOM.
                        MatchmakingProtocol.Response.CloseCustomizeMatch data = packetResponse.CloseCustomizeMatchField;
                        // Converted below to the storage's enum for the lookup.
                        MatchmakingProtocol.Target targetGroup = data.ReceiveGroup.Target;

                        // 등록된 커스텀 매칭 Chat Data 삭제 처리
                        MessageProtocol.Target backupTarget = (MessageProtocol.Target)targetGroup;
                        // The chat entry is looked up by the sequence that the open reply stored
                        // it under.
                        ChatMessageData serverChatData = GSingleton<StorageChatMessage>.instance.GetChatMessageData(backupTarget, data.Sequence);

                        // Skips when no stored entry was found.
                        if (serverChatData != null)
                        {
                            // Marks the entry for removal.
                            serverChatData.SetRemoveData(true);
                        }

                        // A pending cancel callback takes the place of closing the popup, so the
                        // code that requested the cancel handles the UI.
                        if (this._matchingCancelingCallback != null)
                        {
                            // Logged before the callback runs.
                            Debug.Log("[MatchamkingServerManager] ProcessBinaryData, PacketType.closeCustomizeMatch _cancelingCallback invoke.");
                            // Runs the callback stored by RequestMatchingCancel.
                            this._matchingCancelingCallback();
                        }
                        else if (SceneChanger.curScene == SceneList.Lobby)
                        {
                            // Closes the popup only when no callback is pending and the scene is
                            // Lobby.
                            MatchingPopup matchPopup = PopupBase.GetPopup<MatchingPopup>(UIPopupNo.kMatchingPopup);

                            // 현재 매칭 팝업이 열려있으면 강제로 닫아준다.
                            if (matchPopup.isOpen == true)
                                matchPopup.ClosePopup();
                        }
                    }
                    // Returns true even when no chat entry was found.
                    return true;
            }

            // Packet types with no case here report as unhandled to the caller.
            return false;
        }
    }
}
