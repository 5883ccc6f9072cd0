namespace QUADABEX
{
	/// <summary>
	/// Gives blocking event states None (0), Loading (1) and PoorNetwork (2).
	/// </summary>
	public enum EventBlockType		: int
	{
		None = 0,
		Loading = 1,
		PoorNetwork = 2,
	}
}
