namespace QUADABEX
{
	/// <summary>
	/// Numbers series 1 to 6, AdventureTime to StevenUniverse; the LogDetailsType pack codes 46 to
	/// 50 equal 45 plus the values 1 to 5.
	/// </summary>
	public enum IPType		: int
	{
		NONE = 0,
		AdventureTime				= 1,
		Ben10						= 2,
		ThePowerpuffGirls			= 3,
		UncleGrandpa				= 4,
		MightyMagiswords			= 5,
		StevenUniverse              = 6,
	}
}
