namespace FENNODEX
{
	/// <summary>
	/// Battle progress. The order is compared: the battle UI starts after WAIT, and the start
	/// wait ends after SKILL_OPEN.
	/// </summary>
	public enum PlayState
	{
		NONE = 0,
		NON_SETTING = 1,
		WAIT = 2,
		SKILL_OPEN = 3,
		PLAYING = 4,
		GAME_RESULT = 5,
	}
}
