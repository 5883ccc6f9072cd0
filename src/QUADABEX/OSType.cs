namespace QUADABEX
{
	/// <summary>
	/// Names client platforms Android (1), IOS (2) and PC (3), with NONE (0) as the default.
	/// </summary>
	public enum OSType		: int
	{
		NONE = 0,
		Android						= 1,
		IOS							= 2,
		PC							= 3,
	}
}
