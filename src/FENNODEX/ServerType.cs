namespace FENNODEX
{
	/// <summary>
	/// Servers whose clock the ServerTimeManager keeps a gap for.
	/// </summary>
	public enum ServerType
	{
		kLobby = 0,
		Game = 1,
	}
}
