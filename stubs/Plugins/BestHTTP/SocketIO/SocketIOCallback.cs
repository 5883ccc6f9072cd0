// Stands in for BestHTTP's Socket.IO callback delegate.
namespace BestHTTP.SocketIO
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}
