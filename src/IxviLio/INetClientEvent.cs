namespace IxviLio
{
	/// <summary>
	/// Connection events of a TCPClient. The connect and leave events can come from a socket
	/// thread; OnPacketProcessed comes from FrameMove with a packet no stub took.
	/// </summary>
	public interface INetClientEvent
	{
		void OnInfomation(string message);
		void OnJoinServerComplete(Protocol.ErrorCode errorCode);
		void OnLeaveServer(string reason);
		void OnPacketProcessed(Protocol.PacketType packetType);
	}
}
