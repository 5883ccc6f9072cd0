namespace QUADABEX
{
	/// <summary>
	/// Enumerates four AdventureTime game kinds, Pang to Shooting, as codes 1 to 4.
	/// </summary>
	public enum BmoGameType		: int
	{
		NONE = 0,
		AdventureTimePang			= 1,
		AdventureTimePuzzle			= 2,
		AdventureTimeRun			= 3,
		AdventureTimeShooting		= 4,
	}
}
