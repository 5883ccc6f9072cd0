namespace IxviLio
{
	/// <summary>
	/// Receives the server's reply to a sent packet.
	/// </summary>
	public delegate void ResponseDelegate(Protocol.Response response);
}
