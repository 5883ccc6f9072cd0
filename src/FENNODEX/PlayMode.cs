namespace FENNODEX
{
	/// <summary>
	/// Kind of battle the battle controller runs.
	/// </summary>
	public enum PlayMode
	{
		NONE = 0,
		SINGLE = 1,
		MULTI = 2,
		REPLAY = 3,
		kNone = NONE,
	}
}
