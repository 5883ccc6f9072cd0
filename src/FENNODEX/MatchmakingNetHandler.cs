/*
 * Keeps one Socket.IO connection to a matchmaking server and exchanges binary protocol packets
 * over it. ConnectToServer builds or reuses a SocketManager, wires five socket handlers, opens it
 * and raises a UI blocker. SocketOpened, SocketConnectionClosed or the next binary reply later
 * lowers that blocker. SendToServerBinary checks the socket state first: with no open socket it
 * reconnects instead of sending, otherwise it serializes the request and emits it. Replies are
 * deserialized and offered to registered delegates in order until one returns true. Plain events
 * go to a second delegate list, except "serverError", which ServerError turns into a popup or
 * toast.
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
    public class MatchmakingNetHandler : NetSingleton<MatchmakingNetHandler>
    {
        /// <summary>
        /// A handler returns true to claim a reply; handlers after it in the list then never see
        /// that reply.
        /// </summary>
        public delegate bool ResponseBinaryFromServer(MatchmakingProtocol.Response packetResponse);
        /// <summary>
        /// Same claim rule for plain events, but an event that no handler claims is logged as an
        /// error together with its arguments.
        /// </summary>
        public delegate bool ResponseFromServer(string eventName, object[] param);
    
        /// <summary>
        /// Null before the first ConnectToServer and again after DisconnectFromServer; Send,
        /// SendToServerBinary and IsSocketOpen test for null first.
        /// </summary>
        private SocketManager _socketManager = null;

        /// <summary>
        /// A single callback, replaced on each SetDisconnectServerDelegate call; it runs from
        /// DisconnectFromServer and from the socket's disconnect event.
        /// </summary>
        private System.Action _disconnectDelegate = null;

        /// <summary>
        /// Kept in insertion order without duplicates, so registration order decides which handler
        /// sees a reply first.
        /// </summary>
        private List<ResponseBinaryFromServer> _binaryResponseDelegateList = new List<ResponseBinaryFromServer>();
        private List<ResponseFromServer> _responseDelegateList = new List<ResponseFromServer>();

        public SocketManager SocketManager { get { return _socketManager; } }

		/// <summary>
		/// Last non-empty address passed to ConnectToServer, kept even when that call returns
		/// early; SendToServerBinary reconnects to this address.
		/// </summary>
		private string _serverURL = string.Empty;

		/// <summary>
		/// Address the current manager was built for, compared with the requested one to decide
		/// whether a Closed manager may be reused.
		/// </summary>
		private string _socketManagerURL = string.Empty;

		public void ConnectToServer(string serverUrl)
        {
            // A null or empty address returns before _serverURL changes, so a later automatic
            // reconnect still uses the previous address.
            if (String.IsNullOrEmpty(serverUrl) == true)
            {
                Debug.LogError("	[MatchmakingNetHandler] Matchmaking Server Url is null.");
                return;
            }

			_serverURL = serverUrl;

            // A manager is built once per address, so the query values (user number, key, locale)
            // are read only at that point. Later reconnects that reuse the manager keep the values
            // from the first build.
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
                    options.AdditionalQueryParams.Add("protocolVersion", "97d90e8151d767fa342bf890551e0481caa4a29e751ea204103f07850f4cd4ae");
                    options.AdditionalQueryParams.Add("localizeNo", ((int)(TableSingleton<StringTableLoader>.instance.localizing)).ToString());
                    options.QueryParamsOnlyForHandshake = false;
                }
                // A malformed address makes the Uri constructor throw here, before any handler is
                // registered or the blocker is raised.
                _socketManager = new SocketManager(new Uri(serverUrl), options);
                _socketManagerURL = serverUrl;
            }
            else
            {
                // Any state other than Closed means a connection is live or in progress, so the
                // call returns without Open and without raising the blocker.
                if (_socketManager.State != SocketManager.States.Closed)
                    return;

                _socketManager.Socket.Off("connect", SocketOpened);
                _socketManager.Socket.Off("event", SocketEvent);
                _socketManager.Socket.Off("binaryevent", SocketBinaryEvent);
                _socketManager.Socket.Off("error", SocketError);
                _socketManager.Socket.Off("disconnect", SocketConnectionClosed);
            }

            // A reused manager has its earlier handlers removed above, so each is registered once.
            _socketManager.Socket.On("connect", SocketOpened);
            _socketManager.Socket.On("event", SocketEvent);
			_socketManager.Socket.On("binaryevent", SocketBinaryEvent);
			_socketManager.Socket.On("error", SocketError);
            _socketManager.Socket.On("disconnect", SocketConnectionClosed);

			_socketManager.Open();

            // The blocker stays up until SocketOpened, SocketConnectionClosed or a binary reply in
            // SocketBinaryEvent lowers it.
            GlobalUIEventBlocker.instance.SetEventBlocker(true, EventBlockType.PoorNetwork);

            Debug.Log("	[MatchmakingNetHandler] ConnectToServer, Address = " + serverUrl);
        }

        /// <summary>
        /// Clearing the manager forces the next ConnectToServer to build a new one, which reads the
        /// user number, key and locale again; the disconnect callback runs last.
        /// </summary>
        public void DisconnectFromServer()
        {
            if (_socketManager == null)
            {
                Debug.LogWarning("	[MatchmakingNetHandler] DisconnectFromServer - No Socket.");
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
        /// Emits only when a manager exists and is Open; otherwise it logs and the data is dropped,
        /// with no queue and no retry.
        /// </summary>
        private void Send(string eventName, params object[] args)
        {
            if (_socketManager == null)
            {
                Debug.LogError("	[MatchmakingNetHandler] SendToServer : _socketManager is NULL");
                return;
            }

            if (_socketManager.State != SocketManager.States.Open)
            {
                Debug.LogErrorWithAdditionalData("	[MatchmakingNetHandler] SendToServer : _socketManager.State is Not Open, Current State- ", _socketManager.State);
                return;
            }
            _socketManager.Socket.Emit(eventName, args);
        }

        /// <summary>
        /// Stamps the packet type into the request, then either sends it or drops it. With no
        /// manager, or a Closed one, it starts a reconnect and the caller must send again after the
        /// socket opens. In the Initial, Opening, Paused or Reconnecting state the request is
        /// dropped and only a toast is shown.
        /// </summary>
        public void SendToServerBinary(string eventName, MatchmakingProtocol.PacketType packetType, MatchmakingProtocol.Request requestData)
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
								Debug.LogWarning("[MatchmakingNetHandler] SendToServerBinary, SocketManager.States : "+ _socketManager.State);
								// Disconnecting clears the manager, so the ConnectToServer call
								// below builds a fresh one instead of reusing the Closed one.
								DisconnectFromServer();
							}
							break;
						case SocketManager.States.Initial:
                        {
                            MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(736) + " : Init", 0.75f);
						} break;
						case SocketManager.States.Opening:
                        {
                            MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(736) + " : Opening", 0.75f);
						} break;
						case SocketManager.States.Paused:
                        {
							MonoSingleton<ToastMessage>.instance.SetMessage("Matchmaking Server Pause", 0.75f);
						} break;
						case SocketManager.States.Reconnecting:
                        {
                            MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(736) + " : Reconnecting", 0.75f);
						} break;
					}
					// Only the Closed case goes on to reconnect; every other state that is not
					// Open returns here after its toast.
					if (retry == false)
						return;
                }
            }

            if (retry == true)
            {
                // Example: the manager is null and _serverURL is still empty because no connect
                // ever succeeded. ConnectToServer logs an error and returns, and the toast below
                // still shows.
                ConnectToServer(_serverURL);
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(736), 0.75f);
                return;
            }

            // Reached only when the manager is Open, so Send will emit the bytes.
            SendToServerBinary(eventName, requestData);
        }

        /// <summary>
        /// Serializes the request into a memory stream and emits the whole byte array as one
        /// argument. The blocker is raised after the emit and lowered by the next binary reply;
        /// latency packets leave the UI unblocked.
        /// </summary>
        private void SendToServerBinary(string eventName, MatchmakingProtocol.Request requestData)
        {
            byte[] sendByte;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                MatchmakingProtocol.Request.Serialize(memoryStream, requestData);
                sendByte = memoryStream.ToArray();
            }
            Send(eventName, sendByte);

			if (requestData.PacketType != MatchmakingProtocol.PacketType.latency)
            {
				GlobalUIEventBlocker.instance.SetEventBlocker(true, EventBlockType.PoorNetwork);
			}
		}

        /// <summary>
        /// Null and an already present delegate are ignored; delegate equality means the same
        /// method on the same target counts as a duplicate.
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
        /// Same rules as the binary list, applied to the plain-event handlers.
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
        /// Replaces any earlier callback; passing null turns the callback off.
        /// </summary>
        public void SetDisconnectServerDelegate(System.Action del)
        {
            this._disconnectDelegate = del;
        }

        /// <summary>
        /// Lowers the blocker raised by ConnectToServer.
        /// </summary>
        protected virtual void SocketOpened(Socket socket, Packet packet, params object[] args)
        {
            Debug.Log("	[MatchmakingNetHandler] Socket Open, Uri- " + socket.Manager.Uri);
            GlobalUIEventBlocker.instance.SetEventBlocker(false);
        }

        /// <summary>
        /// Runs the disconnect callback, then lowers the blocker so the UI does not stay frozen
        /// after the socket drops.
        /// </summary>
        protected virtual void SocketConnectionClosed(Socket socket, Packet packet, params object[] args)
        {
            Debug.Log("	[MatchmakingNetHandler] Socket Closed, Uri- " + socket.Manager.Uri);
            if (_disconnectDelegate != null)
            {
                _disconnectDelegate();
            }
            GlobalUIEventBlocker.instance.SetEventBlocker(false);
        }

        /// <summary>
        /// Only logs: it neither lowers the blocker nor reconnects.
        /// </summary>
        protected virtual void SocketError(Socket socket, Packet packet, params object[] args)
        {
            Debug.LogErrorOnLocal("	[MatchmakingNetHandler] Socket Has Error!");
        }
        /// <summary>
        /// Walks handlers in insertion order and stops at the first that returns true; a reply
        /// nobody claims is dropped silently. A null entry is removed and the index stepped back so
        /// the next entry is not skipped. For example, with [A, null, B], index 1 is removed, the
        /// index drops to 0 and then advances to 1, which is now B.
        /// </summary>
        private void RunSocketBinaryResponseDelegate(MatchmakingProtocol.Response packetResponse)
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
        /// Same walk as the binary list. When no handler claims the event, each argument is
        /// appended followed by ", " and the result is logged; for example, the arguments 1 and "a"
        /// give "1, a, ".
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

			string paramString = string.Empty;
			if (param.Length > 0)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (int index = 0; index < param.Length; index++)
				{
					sb.Append(param[index]);
					sb.Append(", ");
				}
				paramString = sb.ToString();
			}
			Debug.LogErrorWithAdditionalData("	[MatchmakingNetHandler] RunSocketResponseDelegate, No Action in Response Delegates - eventName=" + eventName, paramString);
        }

        /// <summary>
        /// "serverError" goes to ServerError and never reaches the plain-event handlers; every
        /// other event name goes to RunSocketResponseDelegate.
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
        /// The blocker is lowered before decoding, so it falls even if deserialization throws. Only
        /// the first attachment is read, and latency replies are passed on without logging.
        /// </summary>
        protected void SocketBinaryEvent(Socket socket, Packet packet, params object[] args)
        {
            GlobalUIEventBlocker.instance.SetEventBlocker(false);

            byte[] data = packet.Attachments[0];
            MatchmakingProtocol.Response responseData;

            responseData = MatchmakingProtocol.Response.Deserialize(data);
            if (responseData.PacketType != MatchmakingProtocol.PacketType.latency)
            {
				Debug.LogWarning("[MatchmakingNetHandler] SocketBinaryEvent, Receive responseData : " + responseData);
			}
            RunSocketBinaryResponseDelegate(responseData);
        }

        /// <summary>
        /// Expects the first decoded argument to be a dictionary with a "code" key; a missing piece
        /// logs and returns with no UI shown. Convert.ToInt32 accepts any boxed number, but a
        /// non-numeric string throws.
        /// </summary>
        protected void ServerError(Socket socket, Packet packet, params object[] args)
        {
			if (packet.DecodedArgs.Length <= 0)
			{
				Debug.LogError("[MatchamkingNetHandler] ServerError, packet.DecodedArgs.Length <= 0");
				return;
			}
			Dictionary<string, object> packetArgDictionary = packet.DecodedArgs[0] as Dictionary<string, object>;
            if (packetArgDictionary == null)
            {
                Debug.LogError("[MatchamkingNetHandler] ServerError, packetArgDictionary is null");
                return;
            }
            if (packetArgDictionary.ContainsKey("code") == false)
            {
                Debug.LogError("[MatchamkingNetHandler] ServerError, packetArgDictionary not ContainsKey [code]");
                return;
            }

            int errorCode = Convert.ToInt32(packetArgDictionary["code"]);
            string message = TableMainServerError.GetMessage(errorCode);

            // Codes outside the listed cases, including unknown numbers, fall to default and show
            // a plain popup with no confirm action.
            switch((MainServerErrorCode)errorCode)
            {
                // Session-ending codes: confirming the popup resets pooled units, clears the
                // battle mode, closes open views and loads the login scene.
                case MainServerErrorCode.DuplicateLogin:
                case MainServerErrorCode.KeyExpired:
                case MainServerErrorCode.ContentsOff:    //점검중 (불가능)
                    {
                        GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), message, TableUIString.GetUIString(311), () => {
                                GSingleton<ObjectPoolingManager>.instance.ResetIngameUnitObjectList();
                                GSingleton<StorageBattle>.instance.playMode = PlayMode.NONE;
                                QUADABEX.MonoSingleton<BackButton>.instance.CloseAllOpenView();
                                QUADABEX.SceneChanger.ChangeScene(SceneList.Login);
                            }, string.Empty, null);
                    }
                    break;
                // These only show a toast and leave the current screen as it is.
                case MainServerErrorCode.MatchingIsInProgress:
				case MainServerErrorCode.BadNetwork:
					{
                        MonoSingleton<ToastMessage>.instance.SetMessage(message, 0.75f);
                    }
                    break;
                default:
                    {
                        GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), message, string.Empty, null);
					} break;
            }
		}

        /// <summary>
        /// Returns false rather than throwing when no manager exists.
        /// </summary>
        public bool IsSocketOpen()
		{
			if (_socketManager == null)
				return false;

			return (_socketManager.State == SocketManager.States.Open);
		}

		/// <summary>
		/// Clears only the binary handler list; plain-event handlers and the disconnect callback
		/// stay registered.
		/// </summary>
		public void ClearResponseDelegateList()
        {
            _binaryResponseDelegateList.Clear();
        }

		/// <summary>
		/// Binary handlers are cleared before disconnecting, so no handler sees a reply once
		/// teardown starts; the disconnect callback still runs from DisconnectFromServer.
		/// </summary>
		public override void OnDestroy()
        {
            _binaryResponseDelegateList.Clear();
            DisconnectFromServer();

			base.OnDestroy();
        }
	}
}
