namespace QUADABEX
{
	/// <summary>
	/// Names event UI layouts QuestSeven (1) and AchievementOne (2), with NONE (0) as the default.
	/// </summary>
	public enum EventUIType		: int
	{
		NONE = 0,
		QuestSeven					= 1,
		AchievementOne				= 2,
	}
}
