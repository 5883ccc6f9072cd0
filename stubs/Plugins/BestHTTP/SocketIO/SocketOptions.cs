// Stands in for BestHTTP's Socket.IO SocketOptions.
using BestHTTP.SocketIO.Transports;
using PlatformSupport.Collections.ObjectModel;

namespace BestHTTP.SocketIO
{
    public class SocketOptions
    {
        /// <summary>
        /// When true the manager opens as soon as it is made; when false only on Open().
        /// </summary>
        public bool AutoConnect = true;

        /// <summary>
        /// Only TransportTypes.WebSocket is spoken.
        /// </summary>
        public TransportTypes ConnectWith = TransportTypes.WebSocket;

        /// <summary>
        /// Added to the handshake query as key=value pairs.
        /// </summary>
        public ObservableDictionary<string, string> AdditionalQueryParams;

        /// <summary>
        /// With the websocket transport every request is the handshake, so either value sends the
        /// query once per connection.
        /// </summary>
        public bool QueryParamsOnlyForHandshake = true;
    }
}
