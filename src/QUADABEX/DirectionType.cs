namespace QUADABEX
{
	/// <summary>
	/// Names direction targets Card, KingdomCard and ProbabilityCard as codes 1 to 3.
	/// </summary>
	public enum DirectionType		: int
	{
		NONE = 0,
		Card						= 1,
		KingdomCard					= 2,
		ProbabilityCard             = 3,
	}
}
