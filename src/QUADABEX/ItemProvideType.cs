namespace QUADABEX
{
	/// <summary>
	/// Gives item delivery as Random (1) or Select (2), with NONE (0) as the default.
	/// </summary>
	public enum ItemProvideType		: int
	{
		NONE = 0,
		Random						= 1,
		Select						= 2,
	}
}
