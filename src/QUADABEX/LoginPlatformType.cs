namespace QUADABEX
{
	/// <summary>
	/// Names sign-in providers Guest, Google, Apple and Facebook as codes 1 to 4.
	/// </summary>
	public enum LoginPlatformType		: int
	{
		NONE = 0,
		Guest						= 1,
		Google						= 2,
		Apple						= 3,
		Facebook					= 4,
	}
}
