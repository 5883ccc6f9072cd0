// Stands in for BestHTTP's Socket.IO Socket: the default namespace's event handlers and emits.
using System.Collections.Generic;

namespace BestHTTP.SocketIO
{
    public class Socket
    {
        Dictionary<string, List<SocketIOCallback>> _handlers = new Dictionary<string, List<SocketIOCallback>>();

        public SocketManager Manager { get; private set; }

        internal Socket(SocketManager manager)
        {
            Manager = manager;
        }

        /// <summary>
        /// Names "connect", "disconnect" and "error" are the link's own events; "event" gets every text
        /// event and "binaryevent" every binary one; any other name gets the events of that name.
        /// Adding the same callback twice to a name calls it twice.
        /// </summary>
        public void On(string eventName, SocketIOCallback callback)
        {
            List<SocketIOCallback> list;
            if (!_handlers.TryGetValue(eventName, out list))
                _handlers.Add(eventName, list = new List<SocketIOCallback>());
            list.Add(callback);
        }

        public void Off(string eventName, SocketIOCallback callback)
        {
            List<SocketIOCallback> list;
            if (_handlers.TryGetValue(eventName, out list))
                list.Remove(callback);
        }

        /// <summary>
        /// A byte[] argument goes as a binary attachment. Dropped unless the manager is Open.
        /// </summary>
        public Socket Emit(string eventName, params object[] args)
        {
            Manager.SendEvent(eventName, args);
            return this;
        }

        public void Disconnect()
        {
            Manager.Close();
        }

        internal void Raise(string eventName, Packet packet, object[] args)
        {
            List<SocketIOCallback> list;
            if (eventName == null || !_handlers.TryGetValue(eventName, out list))
                return;
            foreach (SocketIOCallback callback in list.ToArray())
                callback(this, packet, args);
        }
    }
}
