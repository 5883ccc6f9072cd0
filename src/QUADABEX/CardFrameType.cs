namespace QUADABEX
{
	/// <summary>
	/// Selects a card frame: NONE (0) by default, or Ben10 (1).
	/// </summary>
	public enum CardFrameType		: int
	{
		NONE = 0,
		Ben10						= 1,
	}
}
