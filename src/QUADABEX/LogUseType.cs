namespace QUADABEX
{
	/// <summary>
	/// Gives the log direction as Acquisition (1) or Use (2), with NONE (0) as the default.
	/// </summary>
	public enum LogUseType		: int
	{
		NONE = 0,
		Acquisition					= 1,
		Use							= 2,
	}
}
