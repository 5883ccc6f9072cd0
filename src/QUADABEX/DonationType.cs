namespace QUADABEX
{
	/// <summary>
	/// Picks a donation recipient: Kingdom (1) or Individual (2), with NONE (0) as the default.
	/// </summary>
	public enum DonationType		: int
	{
		NONE = 0,
		Kingdom						= 1,
		Individual					= 2,
	}
}
