/*
 * A TCP client that connects asynchronously, sends protobuf requests, and reads replies that a
 * game-thread loop hands out to registered stubs. A send writes an encrypted header into a
 * fixed-size header slot, then the encrypted body. Reads run as a chain on socket callback
 * threads: header, then body, then the next header, resuming partial reads. Finished messages go
 * into a locked queue that FrameMove drains each frame. A timer thread sends heartbeat pings.
 * UpdateException, called each frame, disconnects when a socket error was recorded or when no
 * message reached this client's own ProcessReceivedMessage for five seconds.
 */
using System;

using System.Net.Sockets;
using System.Net.NetworkInformation;


using System.Timers;
using System.Linq;
using System.Collections.Generic;

using QUADABEX;

using UnityEngine;

using Debug = QUADABEX.Debug;

namespace IxviLio
{
    /// <summary>
    /// TCP클라이언트
    /// </summary>
    public class TCPClient : IRmiHost, IRmiStub
    {
        // 뭐가 됐든 5초 정도 지나면 서버가 응답을 할 것이고, 5초가 지났음에도 불구하고 응답을 받지 못했다면
        // 응답을 받고자 했던 패킷은 소실된 것이기 때문에, 서버와의 연결이 끊긴 것으로 간주하고 Reconnect를 한다
        private const float EXCEPTION_TIME = 5f;

        // 헤더 크기
        private const int NORMAL_HEADER_PACKET_SIZE = 10;
        /// <summary>
        /// The reader sizes its header buffer from these constants, so sender and receiver must
        /// pick the same one. An encrypted header shorter than the chosen slot is padded to fill
        /// it.
        /// </summary>
        private const int CRYPTO_AES128_HEADER_PACKET_SIZE = 24;

        // 연결할 서버 IP
        private string _connectingServerAddress = string.Empty;

        // 연결할 서버 포트
        private int _connectingServerPort;

        // 소켓
        private TcpClient _tcpClient;

        /// <summary>
        /// Set to HeartBeat by HandleHeartBeat and readable or settable through pingType; this
        /// class never reads it itself.
        /// </summary>
        TCPClient.PingType _pingType;

        // 네트워크 스트림
        NetworkStream _networkStream;

        // 연결 상태
        private ConnectionState _currentConnectionState;

        // 헤더 버퍼
        private byte[] _headerBuffer;

        // 수신 받은 메시지를 저장할 큐
        private Queue<ReceivedMessage> _receivedMessageQueue = new Queue<ReceivedMessage>();

        // The heartbeat timer's thread and the game thread both write to one stream.
        private object _sendLock = new object();

        // HeartBeat용 타이머
        private Timer _heartbeatTimer;

        // 하트비트 주기
        private double _heartbeatTableTime = 1000.0d;

        // 이벤트 인터페이스
        private INetClientEvent _netClientEventInterface;

        // Process ping request datetime
        private DateTime? _serverPingRequestTime;

        // Server ping time
        double _serverPingTime;

        // Server exception message
        private string _serverException;

        /// <summary>
        /// Seconds summed from Time.deltaTime in UpdateException; only Connect and
        /// ProcessReceivedMessage reset it to zero.
        /// </summary>
        private double _serverExceptionWaitTime;

        // Stub list
        private List<IRmiStub> _stubList = new List<IRmiStub>();

        // Exception callback
        private Action _exceptionAction;

        /// <summary>
        /// Crypto.UsingAES128 is read here once for the receive buffer but again on every send, so
        /// it must not change after construction or the two sizes disagree.
        /// </summary>
        public TCPClient()
        {
            int headerPacketSize = Crypto.UsingAES128 ? CRYPTO_AES128_HEADER_PACKET_SIZE : NORMAL_HEADER_PACKET_SIZE;
            _headerBuffer = new byte[headerPacketSize];

            // Attaching itself first puts this client ahead of later stubs in FrameMove, so it
            // sees each message first, resets the timeout and handles Ping replies.
            AttachStub(this);

            Debug.LogWarning(@"[TCPClient] TCPClient, Allocation TCPClient");
        }

        public TCPClient.PingType pingType
        {
            get { return _pingType; }
            set { _pingType = value; }
        }

        /// <summary>
        /// Round trip of the last measured ping in milliseconds; it stays 0 until the first reply
        /// is measured.
        /// </summary>
        public double serverPingTime
        {
            get { return _serverPingTime; }
        }

        /// <summary>
        /// The action fires at most once: UpdateException calls it just before Disconnect, and
        /// Disconnect clears it, so it must be set again after each disconnect.
        /// </summary>
        public void SetExceptionAction(Action action)
        {
            _exceptionAction = action;
        }

        /// <summary>
        /// 네트워크 이벤트 인터페이스를 셋팅한다
        /// </summary>
        public INetClientEvent netClientEventInterface
        {
            get { return _netClientEventInterface; }
            set { _netClientEventInterface = value; }
        }

        /// <summary>
        /// 현재 서버와 연결됐는지 연결됐다면 연결된 서버가 무엇인지 반환한다.
        /// </summary>
        public ConnectionState currentConnectionState
        {
            // Written by OnConnect on a socket callback thread and by Connect and Disconnect on
            // their callers' threads.
            get
            {
                return _currentConnectionState;
            }
        }

        /// <summary>
        /// Duplicates are ignored; attach order is dispatch priority in FrameMove, where the first
        /// stub returning true stops the search.
        /// </summary>
        public void AttachStub(IRmiStub stub)
        {
            if (_stubList.Contains(stub) == false)
            {
                _stubList.Add(stub);
            }
        }

        public void DetachStub(IRmiStub stub)
        {
            _stubList.Remove(stub);
        }

        /// <summary>
        /// Re-attaching this keeps Ping handling and the timeout reset working after the list is
        /// cleared.
        /// </summary>
        public void DetachStubAll()
        {
            _stubList.Clear();

            AttachStub(this);
        }

        /// <summary>
        /// Meant to run once per frame because it adds Time.deltaTime. At 60 frames per second,
        /// about 300 frames with no processed message reach the 5 second limit. The wait time is
        /// not reset here, so it keeps growing until Connect or a received message clears it.
        /// </summary>
        public void UpdateException()
        {
            _serverExceptionWaitTime += Time.deltaTime;

            // Returns early only while both hold: the time limit is not reached and no socket
            // error was recorded.
            if (_serverExceptionWaitTime < EXCEPTION_TIME && string.IsNullOrEmpty(_serverException) == true)
            {
                return;
            }

            if (_serverExceptionWaitTime >= EXCEPTION_TIME)
            {
                Debug.LogWarning(string.Format(@"[TCPClient] UpdateException, _exceptionWaitTime= {0}", _serverExceptionWaitTime));
            }

            // A recorded error message wins as the disconnect reason; a pure timeout uses the
            // fixed text below.
            string disconnectTag = _serverException;

            if (string.IsNullOrEmpty(disconnectTag) == false)
            {
                Debug.LogWarning(string.Format(@"[TCPClient] UpdateException, _exception= {0}", _serverException));
            }
            else
            {
                disconnectTag = @"No response disconnect";
            }

            // The callback has to run before Disconnect, because Disconnect sets _exceptionAction
            // to null.
            if (_exceptionAction != null)
            {
                _exceptionAction();
            }

            Disconnect(disconnectTag);
            _serverException = null;
        }

        /// <summary>
        /// Builds a fresh IPv4 socket, reads the heartbeat interval from the init table, then calls
        /// Connect, which now finds a socket and starts the attempt.
        /// </summary>
        private void Initialize(string address, int port)
        {
            // 소켓을 생성하고 정보를 설정한다.
            _tcpClient = new TcpClient(AddressFamily.InterNetwork);

            // HeartBeat Interval 셋팅
            TableInitTableData data = TableInitTable.GetData(1);

            // If the table row is missing, the 1000 ms default stays.
            if (data != null)
            {
                _heartbeatTableTime = data.heartBeatTime;
            }

            // 접속을 시도한다
            Connect(address, port);
        }

        /// <summary>
        /// Without a socket this goes through Initialize, which calls back in here. Address and
        /// port are stored so OnConnect and OnReadDataCallBack can reconnect to them. Clearing the
        /// queue drops messages from the old connection that FrameMove has not yet handed out.
        /// </summary>
        public void Connect(string address, int port)
        {
            if (_tcpClient == null)
            {
                Initialize(address, port);
                return;
            }

            _connectingServerAddress = address;
            _connectingServerPort = port;

            Debug.Log(string.Format(@"[TCPClient] Connet, Try connect. address= {0}:{1}", _connectingServerAddress, _connectingServerPort));

            _serverExceptionWaitTime = 0.0d;

            // NetCenter의 Receive 큐를 비워준다.
            lock (_receivedMessageQueue)
            {
                _receivedMessageQueue.Clear();
            }

            try
            {
                _currentConnectionState = ConnectionState.kConnecting;
                // The state becomes kConnecting before BeginConnect; OnConnect finishes the
                // attempt on a callback thread. A synchronous failure is only recorded, and
                // UpdateException disconnects on a later frame.
                _tcpClient.BeginConnect(address, port, OnConnect, null);
            }
            catch (SocketException socketException)
            {
                Debug.LogErrorOnLocal(@"[TCPClient] Connect, Failed to connect. error=" + socketException.ErrorCode, null);
                SocketErrorReservationDisconnect(socketException.ToString());
            }
        }

        /// <summary>
        /// The steps run in this order: take the stream, raise the connect events, mark kConnected,
        /// send the handshake ping, start the read chain, enable the heartbeat. All of it runs on
        /// the connect callback thread, not the game thread.
        /// </summary>
        private void OnConnect(IAsyncResult asyncResult)
        {
            try
            {
                _tcpClient.EndConnect(asyncResult);
                _networkStream = _tcpClient.GetStream();

                // Listeners are told of the connection before _currentConnectionState becomes
                // kConnected.
                _netClientEventInterface.OnInfomation("Connected");
                _netClientEventInterface.OnJoinServerComplete(Protocol.ErrorCode.NONE_E);

                _currentConnectionState = ConnectionState.kConnected;

                Debug.Log(@"[TCPClient] OnConnect, Connection success.");

                // Protocol Request Handshake ping
                Protocol.Request req = new Protocol.Request();
                req.Ping = new Protocol.Request.PingReq();

                // The ping goes out before any read is issued; TCP holds the reply until
                // StartReadHeader reads it.
                SendProtobuf(Protocol.PacketType.Ping, req);

                // 해당 정보를 비동기로 받을 수 있도록 콜백을 등록한다
                StartReadHeader();

                // The timer is created once and reused on reconnects, so its interval is fixed on
                // first connection: the table value if positive, else 1000 ms.
                if (_heartbeatTimer == null)
                {
                    _heartbeatTimer = new Timer();
                    _heartbeatTimer.Elapsed += new ElapsedEventHandler(HandleHeartBeat);

                    double interval = 1000.0d;

                    if (_heartbeatTableTime > 0.0d)
                    {
                        interval = _heartbeatTableTime;
                    }

                    _heartbeatTimer.Interval = interval;
                }

                // Re-enabled on every successful connect; Disconnect disables it.
                _heartbeatTimer.Enabled = true;
            }
            catch (SocketException socketException)
            {
                if (socketException.SocketErrorCode == SocketError.NotConnected)
                {
                    Debug.LogErrorOnLocal(@"[TCPClient] OnConnect, Failed to connect. message=" + socketException.ToString() + "\t Retry to connect.", null);
       
                    // Initialize replaces _tcpClient with a new socket and tries again; each
                    // NotConnected failure repeats this.
                    Initialize(_connectingServerAddress, _connectingServerPort);
                }
                else
                {
                    Debug.LogErrorOnLocal(@"[TCPClient] OnConnect, Failed to connect. error=" + socketException.ErrorCode, null);

                    SocketErrorReservationDisconnect(socketException.ToString());
                }
            }
        }

        /// <summary>
        /// Stops the heartbeat before anything else, even when the socket is already gone. Setting
        /// _tcpClient to null makes SendProtobuf refuse to send and makes the next Connect build a
        /// new socket. Closing ends any pending read, which OnReadDataCallBack logs. An empty
        /// reason is reported as "Disconnect Server".
        /// </summary>
        public void Disconnect(string serverExceptionMessage = "")
        {
            if (_heartbeatTimer != null)
            {
                _heartbeatTimer.Enabled = false;
            }

            if (_tcpClient == null)
            {
                return;
            }

            Debug.LogWarning(@"[TCPClient] Disconnect, Socket disconnecting.");

            _tcpClient.Close();

            if (_networkStream != null)
            {
                _networkStream.Close();
            }

            _tcpClient = null;

            _currentConnectionState = ConnectionState.kDisconnected;

            if (_netClientEventInterface != null)
            {
                if (string.IsNullOrEmpty(serverExceptionMessage) == true)
                {
                    serverExceptionMessage = "Disconnect Server";
                }

                _netClientEventInterface.OnLeaveServer(serverExceptionMessage);
            }

            _exceptionAction = null;
        }

        /// <summary>
        /// Records the error without disconnecting; UpdateException disconnects on the game thread
        /// at its next call. If several errors come in before then, the last one is used.
        /// </summary>
        private void SocketErrorReservationDisconnect(string e)
        {
            _serverException = e;

            Debug.LogErrorWithAdditionalData(@"[TCPClient] SocketErrorReservationDisconnect, _serverException", _serverException);
        }

        /// <summary>
        /// Completion callback for BeginWrite; write errors are only recorded for UpdateException.
        /// </summary>
        private void WriteData(IAsyncResult asyncResult)
        {
            try
            {
                _networkStream.EndWrite(asyncResult);
            }
            catch (SocketException socketException)
            {
                SocketErrorReservationDisconnect(socketException.ToString());
            }
            catch (Exception exception)
            {
                SocketErrorReservationDisconnect(exception.ToString());
            }
        }

        /// <summary>
        /// Called from the game thread and from the heartbeat timer thread. Returns false when the
        /// network is down, with an error recorded for UpdateException. It also returns false when
        /// the socket is missing or not connected (nothing recorded) and on any encode or write
        /// exception (recorded).
        /// </summary>
        public bool SendProtobuf(Protocol.PacketType packetType, Protocol.Request requestBody)
        {
            if (NetworkInterface.GetIsNetworkAvailable() == false)
            {
                Debug.LogWarning(@"[TCPClient] SendProtobuf, NetworkInterface not available");

                SocketErrorReservationDisconnect("NotConnectingServer");
                return false;
            }

            if (_tcpClient == null)
            {
                Debug.LogError(@"[TCPClient] SendProtoBuf, _tcpClient is null");

                return false;
            }

            if (_tcpClient.Connected == false)
            {
                Debug.LogError(@"[TCPClient] SendProtoBuf, _tcpClient not connected to server");

                return false;
            }

            // Every request is stamped with the current UTC Unix time, replacing any value the
            // caller set.
            requestBody.Time = (long)Util.ConvertDateTimeToUnixTime(DateTime.UtcNow);

            try
            {
                // 프로토버퍼로 메시지를 생성하고 해당 메시지의 사이즈를 확보한다
                byte[] body = Protocol.Request.SerializeToBytes(requestBody);
                // The header's Size field carries the length of this encrypted body, which is what
                // the reader allocates and reads.
                byte[] radomKeycity = Crypto.AESEncrypt128(body, null);

                // body의 encrypt값을 갖고 셋팅한다.
                Protocol.PacketHeader header = new Protocol.PacketHeader()
                {
                    Type = packetType,
                    Size = radomKeycity.Length
                };

                byte[] headerBuffer = Protocol.PacketHeader.SerializeToBytes(header);
                byte[] headerEncrypt = Crypto.AESEncrypt128(headerBuffer, null);

                // 헤더와 바디를 결합할 배열을 새로 생성한다.
                int headerPacketSize = Crypto.UsingAES128 ? CRYPTO_AES128_HEADER_PACKET_SIZE : NORMAL_HEADER_PACKET_SIZE;
                // Example: with AES on and a 48-byte encrypted body, buf is 24 + 48 = 72 bytes. If
                // the encrypted header took 16 bytes, the loop below pads bytes 16 to 23. An
                // encrypted header longer than the slot makes CopyTo throw, and the catch below
                // handles that.
                byte[] buf = new byte[headerPacketSize + radomKeycity.Length];

                // 결합
                headerEncrypt.CopyTo(buf, 0);

                for (int i = headerEncrypt.Length; i < headerPacketSize; ++i)
                {
                    buf.SetValue((byte)'a', i);
                }

                radomKeycity.CopyTo(buf, headerPacketSize);

                // 서버로 보낸다
                lock (_sendLock)
                {
                    // The lock orders the BeginWrite calls between the game and timer threads. It
                    // is released once a write has started, not when WriteData completes.
                    _networkStream.BeginWrite(buf, 0, buf.Length, WriteData, null);
                }
            }
            catch (Exception e)
            {
                Debug.LogErrorWithAdditionalData(@"[TCPClient] SendProtoBuf, Exception= ", e);

                SocketErrorReservationDisconnect(e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps buffer, state and continuation in a TransferDataForReceive that serves as
        /// BeginRead's async state. With no stream it only logs, and the read chain stops.
        /// </summary>
        private void ReadData(byte[] readBuffer, int readBufferOffset, int readBufferSize, System.Action<byte[], object, int> receiveSuccessAction, object objectData = null)
        {
            if (_networkStream == null)
            {
                Debug.LogError(@"[TCPClient] ReadyToReceive, _networkStream is null.");
                return;
            }

            TransferDataForReceive transferData = new TransferDataForReceive(readBuffer, objectData, receiveSuccessAction);

            IAsyncResult asyncResult = _networkStream.BeginRead(readBuffer, readBufferOffset, readBufferSize, OnReadDataCallBack, transferData);
        }

        private void OnReadDataCallBack(IAsyncResult asyncResult)
        {
            try
            {
                TransferDataForReceive transferData = asyncResult.AsyncState as TransferDataForReceive;
                int readSize = _networkStream.EndRead(asyncResult);

                // A readSize of 0 means the peer closed the connection; the header and body
                // continuations turn that into Disconnect.
                transferData.InvokeSuccessAction(readSize);
            }
            // EndRead wraps a socket error in an IOException; OperationAborted is a read that our own Close ended.
            catch (System.IO.IOException ioException) when (ioException.InnerException is SocketException socketException && socketException.SocketErrorCode != SocketError.OperationAborted)
            {
                // On a connection reset this reconnects to the stored address and port using the
                // existing socket object.
                if (socketException.SocketErrorCode == SocketError.ConnectionReset)
                {
                    Connect(_connectingServerAddress, _connectingServerPort);
                }
                else
                {
                    SocketErrorReservationDisconnect(socketException.ToString());
                }
            }
            catch (Exception exception)
            {
                // .NET ends a read pending at Close with IOException or ObjectDisposedException.
                Debug.LogWarning(@"[TCPClient] OnReadDataCallBack, read ended. " + exception.Message);
            }
        }

        /// <summary>
        /// Stamping the request time lets ProcessReceivedMessage measure the round trip. The stamp
        /// is never cleared, so every later reply is timed from the most recent heartbeat.
        /// </summary>
        private Protocol.Request GetPingRequest()
        {
            Protocol.Request req = new Protocol.Request();
            req.Ping = new Protocol.Request.PingReq();
            req.Ping.HandShake = false;

            _serverPingRequestTime = DateTime.UtcNow;

            return req;
        }

        /// <summary>
        /// Runs on the timer's thread at each interval, so it relies on the send lock in
        /// SendProtobuf.
        /// </summary>
        private void HandleHeartBeat(object source, ElapsedEventArgs e)
        {
            Protocol.Request req = GetPingRequest();
            SendProtobuf(Protocol.PacketType.Ping, req);

            _pingType = PingType.HeartBeat;

            Debug.LogWarning(@"[TCPClient] HandleHeartBeat, Request ping time= " + DateTime.UtcNow);
        }

        /// <summary>
        /// The one shared header buffer is safe because reads are chained one at a time: header,
        /// body, then the next header.
        /// </summary>
        private void StartReadHeader()
        {
            ReadData(_headerBuffer, 0, _headerBuffer.Length, ReadHeaderSuccess);
        }

        private void ReadHeaderSuccess(byte[] readBuffer, object objectData, int readBufferSize)
        {
            if (readBufferSize > 0)
            {
                // A header can come in pieces: objectData holds the count read so far, the rest is read before parsing.
                int headerReadSize = readBufferSize + (objectData == null ? 0 : (int)objectData);

                // Example: with a 24-byte header, a first read of 10 bytes issues a read at offset
                // 10 for 14 more bytes with state 10. If that read returns 14, the total is 24 and
                // parsing begins.
                if (headerReadSize < readBuffer.Length)
                {
                    ReadData(readBuffer, headerReadSize, readBuffer.Length - headerReadSize, ReadHeaderSuccess, headerReadSize);
                    return;
                }

                Protocol.PacketHeader header = Protocol.PacketHeader.Deserialize(readBuffer);

                // A header Size of zero or less is logged and no further read is issued, so
                // receiving stops until the client reconnects.
                if (header.Size > 0)
                {
                    // A new message object is allocated for each header, sized by the header, and
                    // it travels as the read state for the body reads.
                    ReceivedMessage received = new ReceivedMessage(header.Type, header.Size);
                    ReadData(received.buffer, 0, received.body_size, ReadBodySuccess, received);
                }
                else
                {
                    Debug.LogError(@"[TCPClient] ReadHeaderSuccess, header.Size <= 0");
                }
            }
            else if (readBufferSize == 0)
            {
                // Zero bytes means the remote end closed the connection; the empty reason becomes
                // "Disconnect Server" in Disconnect.
                Disconnect(string.Empty);
            }
            else
            {
                Debug.LogError(@"[TCPClient] ReadHeaderSuccess, readBufferSize lower than 0");
            }
        }

        private void ReadBodySuccess(byte[] readBuffer, object objectData, int readBufferSize)
        {
            if (readBufferSize > 0)
            {
                ReceivedMessage received = objectData as ReceivedMessage;
                // The byte count just read is passed to the message, and its return value is the
                // offset for any further read.
                int readOffset = received.UpdateByteSize(readBufferSize);

                // Once IsBody reports true, the message is queued and the next header read begins;
                // otherwise the rest of the body is requested from that offset.
                if (received.IsBody())
                {
                    // The lock is needed because this runs on a read callback thread while
                    // FrameMove drains the queue on the game thread.
                    lock (_receivedMessageQueue)
                    {
                        _receivedMessageQueue.Enqueue(received);
                    }

                    if (received.packet_type != Protocol.PacketType.Ping)
                    {
                        // Listeners get this notice from the read thread, ahead of FrameMove's
                        // dispatch.
                        _netClientEventInterface.OnInfomation(string.Format("[Receive] {0}", received.packet_type));
                    }

                    StartReadHeader();
                }
                else
                {
                    ReadData(received.buffer, readOffset, received.buffer_size - readOffset, ReadBodySuccess, received);
                }
            }
            else if (readBufferSize == 0)
            {
                Disconnect(string.Empty);
            }
            else
            {
                Debug.LogError(@"[TCPClient] ReadBodySuccess, readBufferSize lower than 0");
            }
        }

        /// <summary>
        /// Empties the queue on the game thread while holding its lock, so a read callback waiting
        /// to enqueue is held back until dispatch ends. Stubs must not attach or detach during
        /// dispatch, because changing the list under an active List enumerator throws.
        /// </summary>
        public void FrameMove()
        {
            lock (_receivedMessageQueue)
            {
                while (_receivedMessageQueue.Count > 0)
                {
                    ReceivedMessage received = _receivedMessageQueue.Peek();
                    _receivedMessageQueue.Dequeue();

                    List<IRmiStub>.Enumerator stubListEnumerator = _stubList.GetEnumerator();
                    bool processReceived = false;

                    while (stubListEnumerator.MoveNext())
                    {
                        // Each stub is asked in attach order; the first one that returns true
                        // claims the message.
                        if (stubListEnumerator.Current.ProcessReceivedMessage(received) == true)
                        {
                            processReceived = true;
                            break;
                        }
                    } // foreach

                    // Messages that no stub claims are reported to the event interface by packet
                    // type.
                    if (processReceived == false)
                    {
                        _netClientEventInterface.OnPacketProcessed(received.packet_type);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the no-response timer for every message that reaches it. It decrypts and
        /// deserializes every body, even for types it declines, and returns false for those so
        /// later stubs get them.
        /// </summary>
        public bool ProcessReceivedMessage(ReceivedMessage received)
        {
            _serverExceptionWaitTime = 0.0d;

            byte[] buffer = received.buffer;
            byte[] decryptBuffer = Crypto.AESDecrypt128(buffer, null);

            Protocol.Response response = Protocol.Response.Deserialize(decryptBuffer);
            Protocol.PacketType packetType = received.packet_type;

            switch (packetType)
            {
                case Protocol.PacketType.Ping:
                    if (response.Ping.HandShake == true)
                    {
                        if (_serverPingRequestTime != null)
                        {
                            // The round trip is measured when FrameMove handles the reply, so it
                            // includes the wait for the next frame. Example: a request stamped at
                            // t and a reply handled 85 ms later gives 85.
                            _serverPingTime = (DateTime.UtcNow - _serverPingRequestTime.Value).TotalMilliseconds;
                            Debug.Log(@"[TCPClient] ProcessReceivedMessage, _handShakePingTime= " + _serverPingTime);
                        }
                    }
                    break;
                default:
                    return false;
            }// switch (packetType)

            return true;
        }

        /// <summary>
        /// Only HeartBeat is assigned inside this class; the other values can only come in through
        /// the pingType setter.
        /// </summary>
        public enum PingType
        {
            HeartBeat,
            FREEZE,
            UNFREEZE
        }

        /// <summary>
        /// 수신 처리를 위한 모델
        /// </summary>
        private class TransferDataForReceive
        {
            /// <summary>
            /// The bundled values let a single completion method, OnReadDataCallBack, route each
            /// read to the right buffer, state and continuation.
            /// </summary>
            public TransferDataForReceive(byte[] readBuffer_, object object_, Action<byte[], object, int> receiveSuccessAction_)
            {
                _readBuffer = readBuffer_;
                _dataObject = object_;
                _receiveSuccessAction = receiveSuccessAction_;

            }

            /// <summary>
            /// With no continuation the read result is dropped, and the read chain ends there.
            /// </summary>
            public void InvokeSuccessAction(int readBufferSize)
            {
                if (_receiveSuccessAction != null)
                {
                    _receiveSuccessAction(_readBuffer, _dataObject, readBufferSize);
                }
            }

            private byte[] _readBuffer;
            private object _dataObject;
            private System.Action<byte[], object, int> _receiveSuccessAction;
        }
    }
}
