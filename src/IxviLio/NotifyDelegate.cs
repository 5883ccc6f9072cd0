namespace IxviLio
{
	/// <summary>
	/// Receives a packet the server sent on its own. Returns whether it was handled.
	/// </summary>
	public delegate bool NotifyDelegate(Protocol.PacketType packetType, Protocol.Response response);
}
