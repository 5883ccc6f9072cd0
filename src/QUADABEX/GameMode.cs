namespace QUADABEX
{
	/// <summary>
	/// Game modes, numbered as their rows in the init table (902_InitTable).
	/// </summary>
	public enum GameMode		: int
	{
		ATTR_TRIAL_MAP				= 1,
	}
}
