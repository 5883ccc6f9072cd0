namespace IxviLio
{
	/// <summary>
	/// kDisconnected is first, so a client that never connected reads as disconnected.
	/// </summary>
	public enum ConnectionState
	{
		kDisconnected,
		kConnecting,
		kConnected,
	}
}
