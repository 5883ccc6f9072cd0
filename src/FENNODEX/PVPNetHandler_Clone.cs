/*
 * Runs the PVP matching handshake on top of the TCP handler. StartInGame or
 * StartReconnectionMatching stores a caller callback and connects when needed. The connect
 * response registers NotificationMatching and sends a Matching request, and the reply passes
 * through ResponseMatching into NotificationMatching, which builds the multiplayer battle, the
 * replay record and the room data. _matchingCallback and _isReconnecting persist between these
 * calls, while a separate message hook and a one-shot leave action serve other events.
 */
using UnityEngine;
using IxviLio;
using Protocol;

namespace FENNODEX
{
    public sealed class PVPNetHandler_Clone : TCPHandler
    {
        private System.Action _disconnectAction = null;
        private System.Action _leaveServerAction = null;
        
        /// <summary>
        /// Consulted by OnChildProcessReceivedMessage; it is set only to a non-null value and
        /// cleared only by ResetProcessReceivedMessageDelegate.
        /// </summary>
        private NotifyDelegate _processReceivedMessageDelegate = null;
        /// <summary>
        /// Receives every matching response, successful or not; a later start call passing null
        /// keeps the earlier callback, and nothing here clears it.
        /// </summary>
        private ResponseDelegate _matchingCallback = null;
        
        /// <summary>
        /// Set to true by a successful matching response whose LastPacketSeq is above zero; only
        /// StartInGame sets it back to false.
        /// </summary>
        private bool _isReconnecting = false;
        
        public PVPNetHandler_Clone() {}

        public static PVPNetHandler_Clone instance { get { return QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance; } }
        
        /// <summary>
        /// True only while the client's ping type is FREEZE.
        /// </summary>
        public bool isFreezing { get { return this._netClient.pingType == IxviLio.TCPClient.PingType.FREEZE; } }
        
        /// <summary>
        /// The action runs once on the next leave-server callback and is then dropped, so it must
        /// be set again before each leave.
        /// </summary>
        public void SetLeaveServerAction(System.Action action)
        {
            _leaveServerAction = action;
        }

        public override void ConnectServer(ResponseDelegate callback)
        {
            base.ConnectServer(callback);
        }

        /// <summary>
        /// No login exchange happens here; the callback is invoked at once with a null response, so
        /// it must not read fields from it.
        /// </summary>
        protected override void OnLoginServer(ResponseDelegate loginCallBack)
        {
            QUADABEX.Debug.LogWarning("Login Response Data");
            loginCallBack(null);
        }

        protected override void OnConnectServer()
        {
            base.OnConnectServer();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        protected override void OnFrameMove()
        {
            base.OnFrameMove();
        }

        protected override void OnDisconnectServer()
        {
            base.OnDisconnectServer();
            
            if(_disconnectAction != null)
            {
                _disconnectAction();
                _disconnectAction = null;
            }
        }
        
        protected override void OnLeaveServerCallback()
        {
            base.OnLeaveServerCallback();
            
            // A stored action replaces the default toast; with none stored, a toast built from UI
            // string 470 is shown instead.
            if(_leaveServerAction != null)
            {
                _leaveServerAction();
                _leaveServerAction = null;
            }
            else
            {
                QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(QUADABEX.TableUIString.GetUIString(470), 0.75f, 0f);
            }
        }

        /// <summary>
        /// Returns 0.0 while there is no client, otherwise the client's serverPingTime.
        /// </summary>
        public double GetPingTime()
        {
            if (_netClient == null)
                return 0.0;
            return _netClient.serverPingTime;
        }

        /// <summary>
        /// Returns whatever the installed delegate returns, or false when no delegate is installed.
        /// </summary>
        protected override bool OnChildProcessReceivedMessage
            (Protocol.PacketType pType, Protocol.Response response)
        {
            if (_processReceivedMessageDelegate != null)
            {
                return _processReceivedMessageDelegate(pType, response);
            }

            return false;
        }

        public void SetProcessReceivedMessageDelegate(NotifyDelegate notifyDelegate)
        {
            // A null argument is ignored rather than clearing the hook.
            if (notifyDelegate == null) return;
            _processReceivedMessageDelegate = notifyDelegate; 
        }
        
        public void ResetProcessReceivedMessageDelegate()
        {
            _processReceivedMessageDelegate = null;
        }

        public bool isReconnecting
        {
            get
            {
                return _isReconnecting;
            }
        }

        #region Send Packet.

        /// <summary>
        /// Begins a fresh match: it clears the reconnect flag, then either requests matching at
        /// once or connects first and lets ResponsePVPServerConnect send the request.
        /// </summary>
        public void StartInGame(ResponseDelegate matchingCallback = null)
        {
            QUADABEX.Debug.LogWarning("[PVPNetHandler] StartInGame, Start2");

            _isReconnecting = false;

            if (matchingCallback != null)
            {
                _matchingCallback = matchingCallback;
            }
            
            // On this path no notify delegate is registered here; matching relies on whatever an
            // earlier connect response registered.
            if (QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance.isConnecting)
            {
                RequestMatching();
            }
            else
            {
                QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance.ConnectServer(ResponsePVPServerConnect);
            }
        }
        
        /// <summary>
        /// Always opens a new connection whatever the current state, and leaves _isReconnecting
        /// unchanged.
        /// </summary>
        public void StartReconnectionMatching(ResponseDelegate matchingCallback = null)
        {
            if (matchingCallback != null)
            {
                _matchingCallback = matchingCallback;
            }
            QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance.ConnectServer(ResponsePVPServerReConnect);
        }

        /// <summary>
        /// Ignores the connect response itself; NotificationMatching is registered through
        /// SetNotifyDelegate before the request is sent.
        /// </summary>
        private void ResponsePVPServerConnect(Protocol.Response msg)
        {
            QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance.SetNotifyDelegate(NotificationMatching);
            QUADABEX.Debug.LogWarning("[PVPNetHandler] ResponsePVPServerConnect, PVP server connect complete");
            RequestMatching();
        }

        private void ResponsePVPServerReConnect(Protocol.Response msg)
        {
            QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance.SetNotifyDelegate(NotificationMatching);
            QUADABEX.Debug.LogWarning("[PVPNetHandler] ResponsePVPServerReConnect, PVP server connect complete");
            RequestReconnectionMatching();
        }

        /// <summary>
        /// Builds the request from the stored battle token, the user number, the current asset
        /// bundle table key as game data version, and a fixed protocol version string, then sends
        /// it with EncryptionMode.kNone and ResponseMatching as the reply handler.
        /// </summary>
        public void RequestMatching()
        {
            Protocol.Request reqMsg = new Protocol.Request ();
            Protocol.PacketType packetType = Protocol.PacketType.Matching;
            reqMsg.Matching = new Protocol.Request.MatchingReq ();
            reqMsg.Matching.Token = GSingleton<StorageUser>.instance.battleConnectToken;
            reqMsg.Matching.UserNo = GSingleton<StorageUser>.instance.userNo;
            reqMsg.Matching.GameDataVersion = QUADABEX.MonoSingleton<QUADABEX.AssetBundleLoader>.instance.currentAssetBundleTableKey;
            reqMsg.Matching.ProtocolVersion = "7bc78d06167d880b2f38a21b17bfcc75cfc96b70cf4bf3f1905b624889cdb314";
            QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance.Send (packetType, reqMsg, ResponseMatching, EncryptionMode.kNone);
            QUADABEX.Debug.LogWarning("[PVPNetHandler] RequestMatching, Send Packet User No : " + GSingleton<StorageUser>.instance.userNo);
        }

        /// <summary>
        /// Sends the same request as RequestMatching, field for field; the only difference is that
        /// it writes no log line.
        /// </summary>
        public void RequestReconnectionMatching()
        {
            Protocol.Request reqMsg = new Protocol.Request ();
            Protocol.PacketType packetType = Protocol.PacketType.Matching;
            reqMsg.Matching = new Protocol.Request.MatchingReq ();
            reqMsg.Matching.Token = GSingleton<StorageUser>.instance.battleConnectToken;
            reqMsg.Matching.UserNo = GSingleton<StorageUser>.instance.userNo;
            reqMsg.Matching.GameDataVersion = QUADABEX.MonoSingleton<QUADABEX.AssetBundleLoader>.instance.currentAssetBundleTableKey;
            reqMsg.Matching.ProtocolVersion = "7bc78d06167d880b2f38a21b17bfcc75cfc96b70cf4bf3f1905b624889cdb314";
            QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance.Send(packetType, reqMsg, ResponseMatching, EncryptionMode.kNone);
        }

        /// <summary>
        /// Clears the user's restart info on any reply, failed or not, before passing the reply to
        /// NotificationMatching as a Matching packet.
        /// </summary>
        private void ResponseMatching(Protocol.Response res)
        {
            QUADABEX.Debug.LogWarning("[PVPNetHandler] ResponseMatching, Response Matching");
            GSingleton<StorageUser>.instance.ResetRestartInfo();
            NotificationMatching(Protocol.PacketType.Matching, res);
        }

        /// <summary>
        /// Returns false when the response has no Matching part or its status is neither SUCCEED
        /// nor RECONN; otherwise it sets up the battle and returns true.
        /// </summary>
        private bool NotificationMatching(Protocol.PacketType packetType, Protocol.Response res)
        {
            // Runs before any check, so the callback also sees failed responses and responses
            // without a Matching part.
            if (_matchingCallback != null)
            {
                _matchingCallback(res);
            }

            if (res.Matching == null)
            {
                QUADABEX.Debug.LogWarning("[PVPNetHandler] ResponseMatching, NotificationMatching PacketType : " + packetType);
                return false;
            }
            
            if (res.Matching.Status != Protocol.GameStatus.SUCCEED
                && res.Matching.Status != Protocol.GameStatus.RECONN)
            {
                return false;
            }
            
            QUADABEX.Debug.LogWarning("[PVPNetHandler] NotificationMatching, Matching Success");
            // 멀티 배틀 시작
            GSingleton<StorageBattle>.instance.playMode = PlayMode.MULTI;
            // Placed before battleManager is read below, both for the server time gap and for the
            // MultiBattleManager cast.
            QUADABEX.MonoSingleton<BattleController>.instance.SetBattleManager(PlayMode.MULTI);

            
           // 서버타임 설정
            QUADABEX.MonoSingleton<BattleController>.instance.battleManager.battleTimer.MakeServerGapTime(res.Time);

            // A LastPacketSeq of zero or less leaves the flag as it was rather than clearing it.
            if (res.Matching.LastPacketSeq > 0)
            {
                _isReconnecting = true;
            }
            var list = FENNODEXUtil.MakeInGameUserDataList(res.Matching.Users, res.Matching.Kingdoms, GSingleton<StorageBattle>.instance.battleMode);
            MultiBattleManager multiBattleManager = QUADABEX.MonoSingleton<BattleController>.instance.battleManager as FENNODEX.MultiBattleManager;
            // The replay data is reset and given new record and battle data owned by the local
            // user before any player is added, so each match starts from an empty record.
            multiBattleManager.ResetSaveToReplayData();
            multiBattleManager.saveToReplayData.SetRecordData(new RecordData());
            multiBattleManager.saveToReplayData.SetBattleData(new ReplayBattleData());
            multiBattleManager.saveToReplayData.recordData.SetOwner(GSingleton<StorageUser>.instance.userNo);
            
            ReplayUserData myReplayUserData = null;

            Protocol.Kingdom kingdom = null;
            // Only PLAYER users enter the record, keyed by their position in the full Users list;
            // for example, Users [PLAYER, other, PLAYER] gives keys 0 and 2.
            for(int i = 0; i < res.Matching.Users.Count; i++)
            {
                if (res.Matching.Users[i].UserType != Protocol.UserType.PLAYER)
                {
                    continue;
                }

                kingdom = null;
                
                if (res.Matching.Kingdoms != null)
                {
                    // The loop has no break, so the last matching KingdomNo wins; a null list or
                    // no match passes a null kingdom.
                    for (int j = 0; j < res.Matching.Kingdoms.Count; j++)
                    {
                        if (res.Matching.Kingdoms[j].KingdomNo == res.Matching.Users[i].KingdomNo)
                        {
                            kingdom = res.Matching.Kingdoms[j];
                        }
                    }
                }
                    
                myReplayUserData = new ReplayUserData(res.Matching.Users[i], kingdom, GSingleton<StorageBattle>.instance.battleMode);
                multiBattleManager.saveToReplayData.recordData.userList.Add(i, myReplayUserData);

                // Maps each player's userNo back to the same Users index used as the record key.
                multiBattleManager.userIndexList.Add(myReplayUserData.userNo, i);
            }
 
           // Only the entry carrying the local userNo sets the team direction; if none matches, it
           // is not set.
           for (int i = 0; i < list.Count; i ++)
           {
               if (list[i].userNo == GSingleton<StorageUser>.instance.userNo)
               {
                   GSingleton<StorageBattle>.instance.SetTeamDirectionData(list[i].inGameUserData.teamDirection);
               }

               QUADABEX.Debug.LogWarning("[PVPNetHandler] NotificationMatching, Nickname" + list[i].nickName + " - teamDirection : " + list[i].inGameUserData.teamDirection);
           }

            QUADABEX.Debug.LogWarning("[PVPNetHandler] NotificationMatching, Matching Success : " + res.Matching.Status + " res.Matching.LastPacketSeq : " + res.Matching.LastPacketSeq);
            QUADABEX.Debug.LogWarning("[PVPNetHandler] NotificationMatching, Matching Room No : " + res.Matching.RoomNo);
            GSingleton<StorageBattle>.instance.SetRoomData(GSingleton<StorageUser>.instance.userNo, res.Matching.RoomNo, res.Matching.Status, list, (QUADABEX.LadderTier)res.Matching.StageNo);
            QUADABEX.Debug.LogWarning("[PVPNetHandler] NotificationMatching, Matching.StageNo : " + res.Matching.StageNo);       // ladderTier
            GSingleton<StorageBattle>.instance.SetMyEmoticonTableNo(GSingleton<StorageUser>.instance.GetUsingEmoticonTableNo());

            QUADABEX.NetSingleton<PVPNetHandler_Clone>.instance.SetReconnectData(res.Matching.LastPacketSeq);
            return true;
        }

        #endregion
    }
}
