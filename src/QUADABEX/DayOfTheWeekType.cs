namespace QUADABEX
{
	/// <summary>
	/// Numbers the days Monday 1 to Sunday 7, unlike System.DayOfWeek, which puts Sunday at 0.
	/// </summary>
	public enum DayOfTheWeekType		: int
	{
		NONE = 0,
		Monday						= 1,
		Tuseday						= 2,
		Wednesday					= 3,
		Thursday					= 4,
		Friday						= 5,
		Saturday					= 6,
		Sunday						= 7,
	}
}
