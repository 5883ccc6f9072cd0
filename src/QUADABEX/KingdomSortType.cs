namespace QUADABEX
{
	/// <summary>
	/// Names kingdom sort orders Season (1) and Round (2), with NONE (0) as the default.
	/// </summary>
	public enum KingdomSortType		: int
	{
		NONE = 0,
		Season						= 1,
		Round						= 2,
	}
}
