namespace FENNODEX
{
	/// <summary>
	/// Touch change seen by the object picker this frame.
	/// </summary>
	public enum MouseState
	{
		NONE = 0,
		DOWN = 1,
		UP = 2,
	}
}
