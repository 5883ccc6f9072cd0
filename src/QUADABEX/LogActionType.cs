namespace QUADABEX
{
	/// <summary>
	/// Enumerates log actions, Admission to Upgrade, as contiguous codes 1 to 8.
	/// </summary>
	public enum LogActionType		: int
	{
		NONE = 0,
		Admission					= 1,
		Buy							= 2,
		Collection					= 3,
		Donation					= 4,
		Give						= 5,
		Open						= 6,
		Reward						= 7,
		Upgrade						= 8,
	}
}
