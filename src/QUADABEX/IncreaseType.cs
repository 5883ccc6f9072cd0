namespace QUADABEX
{
	/// <summary>
	/// Names rounding modes RoundOff (1) and RoundHalfDown (2), with NONE (0) as the default.
	/// </summary>
	public enum IncreaseType		: int
	{
		NONE = 0,
		RoundOff					= 1,
		RoundHalfDown				= 2,
	}
}
