namespace QUADABEX
{
	/// <summary>
	/// Enumerates kingdom member types from Wait (1) to King (6), with NONE (0) as the default.
	/// </summary>
	public enum KingdomMemberType		: int
	{
		NONE = 0,
		Wait						= 1,
		ReserveKnight				= 2,
		EliteKnight                 = 3,
		Commander					= 4,
		Duke						= 5,
		King						= 6,
	}
}
