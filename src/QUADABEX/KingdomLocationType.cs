namespace QUADABEX
{
	/// <summary>
	/// Gives kingdom location scope as Global (1) or Local (2), with NONE (0) as the default.
	/// </summary>
	public enum KingdomLocationType		: int
	{
		NONE = 0,
		Global						= 1,
		Local						= 2,
	}
}
