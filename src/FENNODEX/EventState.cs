namespace FENNODEX
{
	/// <summary>
	/// Event period against the current time: not yet started, running, or neither.
	/// </summary>
	public enum EventState
	{
		NONE = 0,
		READY = 1,
		PROGRESS = 2,
	}
}
