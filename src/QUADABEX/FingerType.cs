namespace QUADABEX
{
	/// <summary>
	/// Gives finger presence as Finger (1) or NotFinger (2), with NONE (0) as the default.
	/// </summary>
	public enum FingerType		: int
	{
		NONE = 0,
		Finger						= 1,
		NotFinger					= 2,
	}
}
