// Stands in for BestHTTP's Socket.IO TransportTypes: this client speaks only over a websocket.
namespace BestHTTP.SocketIO.Transports
{
    public enum TransportTypes
    {
        Polling,
        WebSocket,
    }
}
