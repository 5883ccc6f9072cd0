namespace MessageProtocol
{
	/// <summary>
	/// Chat group kinds. The channels run from SYSTEM up to MAX; MatchmakingProtocol.Target uses
	/// the same numbers.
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
