namespace MatchmakingProtocol
{
	/// <summary>
	/// Group kinds, numbered as MessageProtocol.Target: the client casts one to the other.
	/// </summary>
	public enum Target
	{
		NONE = 0,
		SYSTEM = 1,
		USER = 2,
		FRIENDS = 3,
		KINGDOM = 4,
		CHANNEL = 5,
		MAX = 6,
	}
}
