namespace QUADABEX
{
	/// <summary>
	/// Enumerates content kinds at codes 1 to 12; the AdventureTime entries use 5 to 8, unlike
	/// BmoGameType's 1 to 4, so casting between the two mismatches.
	/// </summary>
	public enum ContentsOnType		: int
	{
		NONE = 0,
		NormalRanking				= 1,
		Plunder						= 2,
		KShortSeason				= 3,
		KLongSeason					= 4,
		AdventureTimePang			= 5,
		AdventureTimePuzzle			= 6,
		AdventureTimeRun			= 7,
		AdventureTimeShooting		= 8,
		HotTime						= 9,
		EventSpecialOffer			= 10,
		EventSale					= 11,
		EventQuest					= 12,
	}
}
