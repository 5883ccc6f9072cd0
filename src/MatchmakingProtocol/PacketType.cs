namespace MatchmakingProtocol
{
	/// <summary>
	/// Kind of a matchmaking packet. Each value is the field number of its body in Request and
	/// Response.
	/// </summary>
	public enum PacketType
	{
		join = 101,
		requestOfficialMatch = 501,
		cancelOfficialMatch = 502,
		openCustomizeMatch = 601,
		attendCustomizeMatch = 602,
		closeCustomizeMatch = 603,
		successMatchmaking = 605,
		latency = 1000,
	}
}
