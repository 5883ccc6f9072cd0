/*
 * Runs the Socket.IO link to a message server: it connects with user, key, protocol and locale
 * query values, sends binary requests and routes replies to registered callbacks. A send first
 * inspects the socket; a missing or Closed socket triggers a reconnect to the stored address and
 * the request is not sent. Sending raises a UI blocker that the next binary reply, socket open or
 * socket close lowers. Binary replies and plain events each go to their own ordered callback list
 * until one claims them. Server errors map to a popup, a toast, or a toast with a sound, and one
 * code also clears kingdom data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Transports;
using QUADABEX;
using PlatformSupport.Collections.ObjectModel;
using JsonFx.Json;

namespace FENNODEX
{
    public class MessageNetHandler : NetSingleton<MessageNetHandler>
    {
        /// <summary>
        /// Returning true stops the reply from reaching later handlers in the list.
        /// </summary>
        public delegate bool ResponseBinaryFromServer(MessageProtocol.Response packetResponse);
        /// <summary>
        /// Returning true stops the event there; if no handler does, only the event name is logged
        /// as a warning.
        /// </summary>
        public delegate bool ResponseFromServer(string eventName, object[] param);
    
        /// <summary>
        /// Null until connected and after DisconnectFromServer; every user of it checks for null
        /// first.
        /// </summary>
        private SocketManager _socketManager = null;

        /// <summary>
        /// Single slot overwritten by SetDisconnectServerDelegate; it is called on an explicit
        /// disconnect and on the socket's disconnect event.
        /// </summary>
        private System.Action _disconnectDelegate = null;

        /// <summary>
        /// Ordered and free of duplicates, so earlier registrations get first claim on each reply.
        /// </summary>
        private List<ResponseBinaryFromServer> _binaryResponseDelegateList = new List<ResponseBinaryFromServer>();
        private List<ResponseFromServer> _responseDelegateList = new List<ResponseFromServer>();

        public SocketManager SocketManager { get { return _socketManager; } }

		/// <summary>
		/// Target of the automatic reconnect in SendToServerBinary; it is updated before the early
		/// return for a live manager.
		/// </summary>
		private string _serverURL = string.Empty;

		/// <summary>
		/// Used only to decide whether a Closed manager belongs to the requested address.
		/// </summary>
		private string _socketManagerURL = string.Empty;

		/// <summary>
		/// A manager is built once per address, so user number, key and locale are read at that
		/// point. When the manager is not Closed, the call returns before Open and before the
		/// blocker is set.
		/// </summary>
		public void ConnectToServer(string serverUrl)
        {
            // An empty address leaves _serverURL unchanged and builds nothing.
            if (String.IsNullOrEmpty(serverUrl) == true)
            {
                Debug.LogError("	[MessageNetHandler] Message Server Url is null.");
                return;
            }

			_serverURL = serverUrl;

            // Example: with a Closed manager for address A, a call with B drops it and builds a
            // new one, while a call with A keeps it and only re-wires the handlers.
            if (_socketManager != null && _socketManager.State == SocketManager.States.Closed && _socketManagerURL != serverUrl)
                _socketManager = null;

            if (_socketManager == null)
            {
                SocketOptions options = new SocketOptions();
                {
                    options.AutoConnect = false;	// Default is true, if the parameter is false, socket will connect only after a Socket.Open call
                    options.ConnectWith = TransportTypes.WebSocket; // which transport we wish to use, default is TransportTypes.WebSocket
                    options.AdditionalQueryParams = new ObservableDictionary<string, string>();
                    options.AdditionalQueryParams.Add("userno", GSingleton<StorageUser>.instance.userNo.ToString());
                    options.AdditionalQueryParams.Add("key", GSingleton<StorageUser>.instance.key);
                    options.AdditionalQueryParams.Add("protocolVersion", "63ce3fce473426e6063aadf8f0bc3c0e132dba2627b7dea1ebd62a57aaabe879");
                    options.AdditionalQueryParams.Add("localizeNo", ((int)(TableSingleton<StringTableLoader>.instance.localizing)).ToString());
                    options.QueryParamsOnlyForHandshake = false;
                }
                // The query values above are fixed into this manager and are not read again until
                // a new manager is built.
                _socketManager = new SocketManager(new Uri(serverUrl), options);
                _socketManagerURL = serverUrl;
            }
            else
            {
                if (_socketManager.State != SocketManager.States.Closed)
                    return;

                // The handlers are detached first so that re-attaching them below leaves one
                // registration of each on a reused manager.
                _socketManager.Socket.Off("connect", SocketOpened);
                _socketManager.Socket.Off("event", SocketEvent);
                _socketManager.Socket.Off("binaryevent", SocketBinaryEvent);
                _socketManager.Socket.Off("error", SocketError);
                _socketManager.Socket.Off("disconnect", SocketConnectionClosed);
            }

            _socketManager.Socket.On("connect", SocketOpened);
            _socketManager.Socket.On("event", SocketEvent);
			_socketManager.Socket.On("binaryevent", SocketBinaryEvent);
			_socketManager.Socket.On("error", SocketError);
            _socketManager.Socket.On("disconnect", SocketConnectionClosed);

			// AutoConnect is off, so the connection attempt starts only at this call.
			_socketManager.Open();

            // Lowered later by SocketOpened, SocketConnectionClosed or SocketBinaryEvent.
            GlobalUIEventBlocker.instance.SetEventBlocker(true, EventBlockType.PoorNetwork);

            Debug.Log("	[MessageNetHandler] ConnectToServer, Address = " + serverUrl);
        }

        /// <summary>
        /// Drops the manager so the next connect rebuilds it with fresh query values, then runs the
        /// disconnect callback.
        /// </summary>
        public void DisconnectFromServer()
        {
            if (_socketManager == null)
            {
                Debug.LogWarning("	[MessageNetHandler] DisconnectFromServer - No Socket.");
                return;
            }

            _socketManager.Socket.Disconnect();
            _socketManager = null;

            if (_disconnectDelegate != null)
            {
                _disconnectDelegate();
            }
        }

        /// <summary>
        /// Data is discarded with an error log unless the manager exists and is Open; there is no
        /// queue.
        /// </summary>
        private void Send(string eventName, params object[] args)
        {
            if (_socketManager == null)
            {
                Debug.LogError("	[MessageNetHandler] SendToServer : _socketManager is NULL");
                return;
            }

            if (_socketManager.State != SocketManager.States.Open)
            {
                Debug.LogErrorWithAdditionalData("	[MessageNetHandler] SendToServer : _socketManager.State is Not Open, Current State- ", _socketManager.State);
                return;
            }
            _socketManager.Socket.Emit(eventName, args);
        }

        /// <summary>
        /// Sets the packet type, then sends only when the socket is Open. A missing or Closed
        /// socket causes a reconnect and the request is discarded; the other states show a toast
        /// and return.
        /// </summary>
        public void SendToServerBinary(string eventName, MessageProtocol.PacketType packetType, MessageProtocol.Request requestData)
        {
			requestData.PacketType = packetType;

			bool retry = false;

			if (_socketManager == null)
            {
                retry = true;
            }
            else
            {
                if (_socketManager.State != SocketManager.States.Open)
                {
					switch (_socketManager.State)
					{
						case SocketManager.States.Closed:
							{
								retry = true;
								Debug.LogWarning("SocketManager.States : " + _socketManager.State);
								// Clearing the Closed manager makes the reconnect below build a
								// new one.
								DisconnectFromServer();
							}
							break;
						case SocketManager.States.Initial:
							{
								MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(736) + " : Init", 0.75f);
							}
							break;
						case SocketManager.States.Opening:
							{
								MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(736) + " : Opening", 0.75f);
							}
							break;
						case SocketManager.States.Paused:
							{
								MonoSingleton<ToastMessage>.instance.SetMessage("Message Server Pause", 0.75f);
							}
							break;
						case SocketManager.States.Reconnecting:
							{
								MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(736) + " : Reconnecting", 0.75f);
							}
							break;
					}
					// Any state other than Closed that is not Open ends the call here.
					if (retry == false)
						return;
                }
            }

            if (retry == true)
            {
                // If _serverURL is empty, ConnectToServer only logs an error, yet the toast still
                // appears.
                ConnectToServer(_serverURL);
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(736), 0.75f);
                return;
            }

            // Reached only with an Open socket.
            SendToServerBinary(eventName, requestData);
        }

        /// <summary>
        /// Serializes the request into a memory stream and emits the byte array as a single
        /// argument. Every packet type except latency raises the blocker afterwards.
        /// </summary>
        private void SendToServerBinary(string eventName, MessageProtocol.Request requestData)
        {
            byte[] sendByte;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                MessageProtocol.Request.Serialize(memoryStream, requestData);
                sendByte = memoryStream.ToArray();
            }
            Send(eventName, sendByte);

            if (requestData.PacketType != MessageProtocol.PacketType.latency)
            {
                GlobalUIEventBlocker.instance.SetEventBlocker(true, EventBlockType.PoorNetwork);
            }
        }

        /// <summary>
        /// Skips null and delegates already in the list, where the same method on the same target
        /// counts as equal.
        /// </summary>
        public void AddBinaryResponseDelegate(ResponseBinaryFromServer responseDelegate)
        {
            if (responseDelegate == null)
                return;

            if (_binaryResponseDelegateList.Contains(responseDelegate) == true)
                return;

            _binaryResponseDelegateList.Add(responseDelegate);
        }

        /// <summary>
        /// Same rules as AddBinaryResponseDelegate, for plain-event handlers.
        /// </summary>
        public void AddConnectingResponseDelegate(ResponseFromServer responseDelegate)
        {
            if (responseDelegate == null)
                return;
            if (_responseDelegateList.Contains(responseDelegate) == true)
                return;
            _responseDelegateList.Add(responseDelegate);
        }

        /// <summary>
        /// Overwrites the previous callback; null disables it.
        /// </summary>
        public void SetDisconnectServerDelegate(System.Action del)
        {
            this._disconnectDelegate = del;
        }

        /// <summary>
        /// Lowers the blocker raised while connecting.
        /// </summary>
        protected virtual void SocketOpened(Socket socket, Packet packet, params object[] args)
        {
            Debug.Log("	[MessageNetHandler] Socket Open, Uri- " + socket.Manager.Uri);
            GlobalUIEventBlocker.instance.SetEventBlocker(false);
        }

        /// <summary>
        /// Calls the disconnect callback, then unblocks the UI.
        /// </summary>
        protected virtual void SocketConnectionClosed(Socket socket, Packet packet, params object[] args)
        {
            Debug.Log("	[MessageNetHandler] Socket Closed, Uri- " + socket.Manager.Uri);
            if (_disconnectDelegate != null)
            {
                _disconnectDelegate();
            }
            GlobalUIEventBlocker.instance.SetEventBlocker(false);
        }

        /// <summary>
        /// Logs only; the blocker and the connection are left as they are.
        /// </summary>
        protected virtual void SocketError(Socket socket, Packet packet, params object[] args)
        {
            Debug.LogErrorOnLocal("	[MessageNetHandler] Socket Has Error!");
        }
        /// <summary>
        /// Stops at the first handler returning true. Null entries are removed with the index
        /// stepped back so the next entry is still visited; an unclaimed reply is dropped.
        /// </summary>
        private void RunSocketBinaryResponseDelegate(MessageProtocol.Response packetResponse)
        {
            for (int index=0; index<_binaryResponseDelegateList.Count; index++)
            {
                if (_binaryResponseDelegateList[index] == null) {
                    _binaryResponseDelegateList.RemoveAt(index);
                    index--;
                }
                else if (_binaryResponseDelegateList[index](packetResponse) == true)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Same claim loop for plain events; falling through the loop means no handler took the
        /// event.
        /// </summary>
        private void RunSocketResponseDelegate(string eventName, object[] param)
        {
            for (int index = 0; index < _responseDelegateList.Count; index++)
            {
                if (_responseDelegateList[index] == null) {
                    _responseDelegateList.RemoveAt(index);
                    index--;
                }
                else if(_responseDelegateList[index](eventName, param) == true)
                {
                    return;
                }
            }
			Debug.LogWarning("	[MessageNetHandler] RunSocketResponseDelegate, No Action in Response Delegates - eventName[" + eventName + "]");
        }

        /// <summary>
        /// "serverError" is handled by ServerError alone; all other names go to the plain-event
        /// handlers.
        /// </summary>
        protected void SocketEvent(Socket socket, Packet packet, params object[] args)
        {
            string eventName = packet.EventName;

            if (string.Compare(eventName, "serverError") == 0)
            {
                ServerError (socket, packet, args);
                return;
            }

            RunSocketResponseDelegate(eventName, args);
        }

        /// <summary>
        /// Unblocks the UI before decoding, so the blocker falls even if Deserialize throws; only
        /// the first attachment is decoded.
        /// </summary>
        protected void SocketBinaryEvent(Socket socket, Packet packet, params object[] args)
        {
            GlobalUIEventBlocker.instance.SetEventBlocker(false);

            byte[] data = packet.Attachments[0];
            MessageProtocol.Response responseData;

            responseData = MessageProtocol.Response.Deserialize(data);
            if (responseData.PacketType != MessageProtocol.PacketType.latency)
			{
				Debug.LogWarning("[MessageNetHandler] SocketBinaryEvent, Receive responseData : " + responseData.PacketType);
            }
            RunSocketBinaryResponseDelegate(responseData);
        }

        /// <summary>
        /// Needs a dictionary as the first decoded argument with a "code" entry; otherwise it logs
        /// and returns without UI. A non-numeric code string makes Convert.ToInt32 throw.
        /// </summary>
        protected void ServerError(Socket socket, Packet packet, params object[] args)
        {
			if (packet.DecodedArgs.Length <= 0)
			{
				Debug.LogError("[MessageNetHandler] ServerError, packet.DecodedArgs.Length <= 0");
				return;
			}
			Dictionary<string, object> packetArgDictionary = packet.DecodedArgs[0] as Dictionary<string, object>;
            if (packetArgDictionary == null)
            {
                Debug.LogError("[MessageNetHandler] ServerError, packetArgDictionary is null");
                return;
            }
            if (packetArgDictionary.ContainsKey("code") == false)
            {
                Debug.LogError("[MessageNetHandler] ServerError, packetArgDictionary not ContainsKey [code]");
                return;
            }

            int errorCode = Convert.ToInt32(packetArgDictionary["code"]);
            string message = TableMainServerError.GetMessage(errorCode);

            switch((MainServerErrorCode)errorCode)
            {
                // Confirming this popup closes open views, resets pooled units, clears the battle
                // mode and returns to the login scene.
                case MainServerErrorCode.DuplicateLogin:
                case MainServerErrorCode.KeyExpired:
                case MainServerErrorCode.ContentsOff:    //점검중 (불가능)
                    {
                        GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), message, TableUIString.GetUIString(311), () => {
                                QUADABEX.MonoSingleton<BackButton>.instance.CloseAllOpenView();
                                GSingleton<ObjectPoolingManager>.instance.ResetIngameUnitObjectList();
                                GSingleton<StorageBattle>.instance.playMode = PlayMode.NONE;
                                QUADABEX.SceneChanger.ChangeScene(SceneList.Login);
                            }, string.Empty, null);
                    }
                    break;
                // Toast only; the current screen stays.
                case MainServerErrorCode.MatchingIsInProgress:
				case MainServerErrorCode.BadNetwork:
					{
                        MonoSingleton<ToastMessage>.instance.SetMessage(message, 0.75f);
                    }
                    break;
				// Shows the server's message as a toast with a failure sound.
				case MainServerErrorCode.RepeatChattingBan:
					{
						FENNODEXUtil.OnToastMessageAndEffectSound(message, "Sound/Se/", "failure_sound");
					}
					break;
				// Shows a fixed UI string rather than the server message, then clears the stored
				// kingdom data.
				case MainServerErrorCode.InvalidKingdomNo:
					{
						FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(190), "Sound/Se/", "failure_sound");
						GSingleton<StorageUser>.instance.ClearKingdomData();
					}
					break;
				// Any other code, including unknown numbers, shows a plain popup without a confirm
				// action.
				default:
                    {
                        GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), message, string.Empty, null);
					} break;
            }
		}

        /// <summary>
        /// Null-tolerant: a missing manager reads as not open.
        /// </summary>
        public bool IsSocketOpen()
		{
			if (_socketManager == null)
				return false;

			return (_socketManager.State == SocketManager.States.Open);
		}

		/// <summary>
		/// Empties the binary handler list only; plain-event handlers remain.
		/// </summary>
		public void ClearResponseDelegateList()
        {
            _binaryResponseDelegateList.Clear();
        }

		/// <summary>
		/// Binary handlers are emptied before DisconnectFromServer, so replies are no longer routed
		/// while the disconnect callback runs.
		/// </summary>
		public override void OnDestroy()
        {
			base.OnDestroy();
            _binaryResponseDelegateList.Clear();
            DisconnectFromServer();

			base.OnDestroy();
        }
	}
}
