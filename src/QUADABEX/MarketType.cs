namespace QUADABEX
{
	/// <summary>
	/// Names store markets Google (1) and Apple (2), with NONE (0) as the default.
	/// </summary>
	public enum MarketType		: int
	{
		NONE = 0,
		Google						= 1,
		Apple						= 2,
	}
}
