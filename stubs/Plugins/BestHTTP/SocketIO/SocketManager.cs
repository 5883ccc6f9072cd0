// Stands in for BestHTTP's Socket.IO SocketManager: a client of Engine.IO v4 / Socket.IO v5 over a websocket only (no polling, no reconnection).
//
// Wire: ws://host:port/socket.io/?EIO=4&transport=websocket&<AdditionalQueryParams> (http/https become
// ws/wss; a path other than "/" is kept). The server opens with "0{sid,pingInterval,pingTimeout,...}";
// the client answers "40" (connect to the default namespace) and the server's "40{...}" makes the
// manager Open and raises "connect"; "44{...}" raises "error". The server's ping "2" gets pong "3".
// Events are "42[name,args...]"; a binary event is "45<n>-[name,...{"_placeholder":true,"num":i}...]"
// followed by n binary frames holding the raw attachment bytes (no type byte). "41" or "1" from the
// server, a closed websocket, or Socket.Disconnect() (which sends "41") close the manager and raise
// "disconnect". Received packets are queued by the reading thread and their callbacks run on the
// engine's main thread, from a MonoBehaviour's Update.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP.SocketIO
{
    public class SocketManager
    {
        public enum States
        {
            Initial,
            Closed,
            Opening,
            Open,
            Paused,
            Reconnecting,
        }

        static readonly ConcurrentQueue<Action> _mainThreadQueue = new ConcurrentQueue<Action>();
        static Dispatcher _dispatcher;

        readonly SocketOptions _options;
        readonly object _sendLock = new object();
        ClientWebSocket _webSocket;
        int _generation;

        public Uri Uri { get; private set; }
        public States State { get; private set; }
        public Socket Socket { get; private set; }

        public SocketManager(Uri uri, SocketOptions options)
        {
            Uri = uri;
            _options = options;
            State = States.Initial;
            Socket = new Socket(this);
            if (options.AutoConnect)
                Open();
        }

        /// <summary>
        /// Starts connecting when Initial or Closed; does nothing otherwise.
        /// </summary>
        public void Open()
        {
            if (State != States.Initial && State != States.Closed)
                return;
            State = States.Opening;
            if (_dispatcher == null)
            {
                UnityEngine.GameObject go = new UnityEngine.GameObject("SocketIO Dispatcher");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _dispatcher = go.AddComponent<Dispatcher>();
            }
            ClientWebSocket webSocket = new ClientWebSocket();
            _webSocket = webSocket;
            int generation = ++_generation;
            Task.Run(() => Run(webSocket, generation));
        }

        Uri HandshakeUri()
        {
            UriBuilder builder = new UriBuilder(Uri);
            builder.Scheme = Uri.Scheme == "https" || Uri.Scheme == "wss" ? "wss" : "ws";
            if (builder.Path == "" || builder.Path == "/")
                builder.Path = "/socket.io/";
            StringBuilder query = new StringBuilder(builder.Query.TrimStart('?'));
            if (query.Length > 0)
                query.Append('&');
            query.Append("EIO=4&transport=websocket");
            if (_options.AdditionalQueryParams != null)
                foreach (KeyValuePair<string, string> pair in _options.AdditionalQueryParams)
                    query.Append('&').Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(pair.Value ?? ""));
            builder.Query = query.ToString();
            return builder.Uri;
        }

        async Task Run(ClientWebSocket webSocket, int generation)
        {
            Packet pending = null;
            try
            {
                await webSocket.ConnectAsync(HandshakeUri(), CancellationToken.None);
                byte[] buffer = new byte[8192];
                MemoryStream message = new MemoryStream();
                while (true)
                {
                    WebSocketReceiveResult result = await webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    message.Write(buffer, 0, result.Count);
                    if (!result.EndOfMessage)
                        continue;
                    byte[] data = message.ToArray();
                    message.SetLength(0);

                    if (result.MessageType == WebSocketMessageType.Binary)
                    {
                        if (pending == null)
                            continue;
                        pending.Attachments.Add(data);
                        if (pending.Attachments.Count == pending.AttachmentCount)
                        {
                            Packet done = pending;
                            pending = null;
                            Post(generation, () => RaiseEvent(done, "binaryevent"));
                        }
                        continue;
                    }

                    string text = Encoding.UTF8.GetString(data);
                    if (text.Length == 0)
                        continue;
                    if (text[0] == '0')
                        Send(webSocket, "40", null);
                    else if (text[0] == '2')
                        Send(webSocket, "3" + text.Substring(1), null);
                    else if (text[0] == '1')
                        break;
                    else if (text[0] == '4' && text.Length > 1)
                    {
                        if (!OnSocketIOPacket(text.Substring(1), generation, ref pending))
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Post(generation, () => Socket.Raise("error", new Packet(), new object[] { e.Message }));
            }
            Post(generation, Closed);
            try
            {
                webSocket.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles one Socket.IO packet (the text after Engine.IO's "4"). Returns false on disconnect.
        /// </summary>
        bool OnSocketIOPacket(string text, int generation, ref Packet pending)
        {
            char type = text[0];
            int index = 1;
            int attachments = 0;
            if (type == '5')
            {
                int dash = text.IndexOf('-');
                attachments = int.Parse(text.Substring(1, dash - 1));
                index = dash + 1;
            }
            if (index < text.Length && text[index] == '/')
                index = text.IndexOf(',', index) + 1;
            while (index < text.Length && char.IsDigit(text[index]))
                index++;
            string json = text.Substring(index);

            switch (type)
            {
                case '0':
                    Post(generation, () =>
                    {
                        State = States.Open;
                        Socket.Raise("connect", new Packet(), new object[0]);
                    });
                    return true;
                case '1':
                    return false;
                case '4':
                    object error = json.Length > 0 ? JsonFx.Json.JsonReader.Deserialize(json) : null;
                    Post(generation, () => Socket.Raise("error", new Packet(), new object[] { error }));
                    return true;
                case '2':
                case '5':
                    object[] array = (object[])JsonFx.Json.JsonReader.Deserialize(json);
                    Packet packet = new Packet();
                    packet.EventName = array[0] as string;
                    packet.DecodedArgs = new object[array.Length - 1];
                    Array.Copy(array, 1, packet.DecodedArgs, 0, packet.DecodedArgs.Length);
                    packet.AttachmentCount = attachments;
                    if (type == '2' || attachments == 0)
                        Post(generation, () => RaiseEvent(packet, type == '2' ? "event" : "binaryevent"));
                    else
                        pending = packet;
                    return true;
            }
            return true;
        }

        void RaiseEvent(Packet packet, string kind)
        {
            Socket.Raise(kind, packet, packet.DecodedArgs);
            if (packet.EventName != kind)
                Socket.Raise(packet.EventName, packet, packet.DecodedArgs);
        }

        /// <summary>
        /// Queues an action for the main thread; it is dropped if the link it came from has since been closed or reopened.
        /// </summary>
        void Post(int generation, Action action)
        {
            _mainThreadQueue.Enqueue(() =>
            {
                if (generation == _generation)
                    action();
            });
        }

        void Closed()
        {
            if (State == States.Closed)
                return;
            State = States.Closed;
            Socket.Raise("disconnect", new Packet(), new object[0]);
        }

        internal void SendEvent(string eventName, object[] args)
        {
            if (State != States.Open)
                return;
            List<object> array = new List<object>();
            List<byte[]> attachments = new List<byte[]>();
            array.Add(eventName);
            foreach (object arg in args)
            {
                byte[] bytes = arg as byte[];
                if (bytes == null)
                {
                    array.Add(arg);
                    continue;
                }
                Dictionary<string, object> placeholder = new Dictionary<string, object>();
                placeholder.Add("_placeholder", true);
                placeholder.Add("num", attachments.Count);
                array.Add(placeholder);
                attachments.Add(bytes);
            }
            string json = JsonFx.Json.JsonWriter.Serialize(array);
            string head = attachments.Count == 0 ? "42" : "45" + attachments.Count + "-";
            Send(_webSocket, head + json, attachments);
        }

        /// <summary>
        /// Sends "41" and closes the websocket; the manager is Closed and "disconnect" is raised at once.
        /// </summary>
        internal void Close()
        {
            if (State == States.Closed || State == States.Initial)
                return;
            ClientWebSocket webSocket = _webSocket;
            if (State == States.Open)
                Send(webSocket, "41", null);
            _generation++;
            try
            {
                webSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
            catch (Exception)
            {
            }
            Closed();
        }

        /// <summary>
        /// Writes a text frame and then the binary frames, with no other frame between them.
        /// A link that has gone down drops the write; its reading side reports the close.
        /// </summary>
        void Send(ClientWebSocket webSocket, string text, List<byte[]> attachments)
        {
            lock (_sendLock)
            {
                try
                {
                    webSocket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                    if (attachments != null)
                        foreach (byte[] bytes in attachments)
                            webSocket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Binary, true, CancellationToken.None).Wait();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Runs the queued callbacks on the engine's main thread.
        /// </summary>
        class Dispatcher : UnityEngine.MonoBehaviour
        {
            void Update()
            {
                Action action;
                while (_mainThreadQueue.TryDequeue(out action))
                    action();
            }
        }
    }
}
