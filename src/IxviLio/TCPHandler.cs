using System.Collections.Generic;

using UnityEngine;

using Debug = QUADABEX.Debug;

namespace IxviLio
{
    /// <summary>
    /// TCP 서버 핸들러의 기본.
    /// Owns a TCPClient and deals with what it receives on the main thread, in Update. A reply
    /// goes to the ResponseDelegate that Send registered for its packet type (once); any other
    /// packet goes to OnChildProcessReceivedMessage first and then to the notify delegate. The
    /// connect and leave events, which can come from a socket thread, are taken up there too.
    /// </summary>
    public abstract class TCPHandler : MonoBehaviour, INetClientEvent, IRmiStub
    {
        public enum ReconnectProcessState
        {
            kNone,
            /// <summary>
            /// After a reconnect the server resends what came after reconnectLastSeqNo; this lasts
            /// until SetUnFreeze.
            /// </summary>
            kReceive,
        }

        protected TCPClient _netClient = null;

        private ServerInfo _serverInfo = null;
        private ResponseDelegate _connectCallback = null;
        private NotifyDelegate _notifyDelegate = null;
        private Dictionary<Protocol.PacketType, ResponseDelegate> _responseDelegateDictionary = new Dictionary<Protocol.PacketType, ResponseDelegate>();

        private ulong _reconnectLastSeqNo = 0;
        private ReconnectProcessState _reconnectProcessState = ReconnectProcessState.kNone;

        // 소켓 스레드에서 설정되고 Update에서 처리된다.
        private volatile bool _isJoinServerComplete = false;
        private volatile bool _isLeaveServer = false;

        /// <summary>
        /// True while the socket is connected.
        /// </summary>
        public bool isConnecting
        {
            get { return _netClient != null && _netClient.currentConnectionState == ConnectionState.kConnected; }
        }

        public ulong reconnectLastSeqNo
        {
            get { return _reconnectLastSeqNo; }
        }

        public ReconnectProcessState reconnectProcessState
        {
            get { return _reconnectProcessState; }
        }

        private void Awake()
        {
            OnInitialize();
        }

        private void Update()
        {
            OnFrameMove();
        }

        protected virtual void OnInitialize()
        {
            _netClient = new TCPClient();
            _netClient.netClientEventInterface = this;
            _netClient.AttachStub(this);
        }

        protected virtual void OnFrameMove()
        {
            if (_isJoinServerComplete == true)
            {
                _isJoinServerComplete = false;
                OnConnectServer();
                OnLoginServer(_connectCallback);
            }

            _netClient.FrameMove();

            if (_netClient.currentConnectionState != ConnectionState.kDisconnected)
            {
                _netClient.UpdateException();
            }

            if (_isLeaveServer == true)
            {
                _isLeaveServer = false;
                OnLeaveServerCallback();
            }
        }

        public void SetServerInfo(ServerInfo serverInfo)
        {
            _serverInfo = serverInfo;
        }

        public void SetNotifyDelegate(NotifyDelegate notifyDelegate)
        {
            _notifyDelegate = notifyDelegate;
        }

        /// <summary>
        /// Connects to the server set by SetServerInfo. Once connected, OnConnectServer and then
        /// OnLoginServer with the callback run on the main thread.
        /// </summary>
        public virtual void ConnectServer(ResponseDelegate callback)
        {
            _connectCallback = callback;
            _netClient.Connect(_serverInfo.server_ip, _serverInfo.server_port);
        }

        /// <summary>
        /// The leave callback runs on the next frame unless isCallLeaveServerCallback is false.
        /// </summary>
        public void DisconnectServer(bool isCallLeaveServerCallback = true)
        {
            _netClient.Disconnect();
            OnDisconnectServer();

            if (isCallLeaveServerCallback == false)
            {
                _isLeaveServer = false;
            }
        }

        /// <summary>
        /// A responseDelegate gets the next reply of the same packet type, replacing one still
        /// waiting for that type.
        /// </summary>
        public void Send(Protocol.PacketType packetType, Protocol.Request request, ResponseDelegate responseDelegate = null, EncryptionMode encryptionMode = EncryptionMode.kNone)
        {
            if (responseDelegate != null)
            {
                _responseDelegateDictionary[packetType] = responseDelegate;
            }

            _netClient.SendProtobuf(packetType, request);
        }

        /// <summary>
        /// A positive sequence number means a game already under way: the handler is frozen and
        /// receives the resent packets until SetUnFreeze. Zero starts a new game.
        /// </summary>
        public void SetReconnectData(ulong lastSeqNo)
        {
            _reconnectLastSeqNo = lastSeqNo;

            if (lastSeqNo > 0)
            {
                _reconnectProcessState = ReconnectProcessState.kReceive;
                _netClient.pingType = TCPClient.PingType.FREEZE;
            }
            else
            {
                _reconnectProcessState = ReconnectProcessState.kNone;
            }
        }

        public void SetUnFreeze()
        {
            _reconnectProcessState = ReconnectProcessState.kNone;
            _netClient.pingType = TCPClient.PingType.UNFREEZE;
        }

        protected abstract void OnLoginServer(ResponseDelegate loginCallBack);

        /// <summary>
        /// Returns whether the packet was handled; unhandled ones go to the notify delegate.
        /// </summary>
        protected abstract bool OnChildProcessReceivedMessage(Protocol.PacketType packetType, Protocol.Response response);

        protected virtual void OnConnectServer()
        {
            Debug.Log("[TCPHandler] OnConnectServer, Connected.");
        }

        protected virtual void OnDisconnectServer()
        {
            Debug.Log("[TCPHandler] OnDisconnectServer, Disconnected.");
        }

        protected virtual void OnLeaveServerCallback()
        {
            Debug.LogWarning("[TCPHandler] OnLeaveServerCallback, Left the server.");
        }

        public bool ProcessReceivedMessage(ReceivedMessage msg)
        {
            Protocol.Response response = Protocol.Response.Deserialize(Crypto.AESDecrypt128(msg.buffer, null));
            Protocol.PacketType packetType = msg.packet_type;

            ResponseDelegate responseDelegate = null;
            if (_responseDelegateDictionary.TryGetValue(packetType, out responseDelegate) == true)
            {
                _responseDelegateDictionary.Remove(packetType);
                responseDelegate(response);
                return true;
            }

            if (OnChildProcessReceivedMessage(packetType, response) == true)
            {
                return true;
            }

            return _notifyDelegate != null && _notifyDelegate(packetType, response);
        }

        #region INetClientEvent

        public void OnInfomation(string message)
        {
            Debug.Log("[TCPHandler] OnInfomation, " + message);
        }

        public void OnJoinServerComplete(Protocol.ErrorCode errorCode)
        {
            _isJoinServerComplete = (errorCode == Protocol.ErrorCode.NONE_E);
        }

        public void OnLeaveServer(string reason)
        {
            Debug.LogWarning("[TCPHandler] OnLeaveServer, reason= " + reason);
            _isLeaveServer = true;
        }

        public void OnPacketProcessed(Protocol.PacketType packetType)
        {
            Debug.LogWarning("[TCPHandler] OnPacketProcessed, Packet not handled. packetType= " + packetType);
        }

        #endregion
    }
}
