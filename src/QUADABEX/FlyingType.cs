namespace QUADABEX
{
	/// <summary>
	/// Gives the movement layer as Ground (1) or Flying (2); NONE (0) is the default.
	/// </summary>
	public enum FlyingType		: int
	{
		NONE = 0,
		Ground						= 1,
		Flying						= 2,
	}
}
