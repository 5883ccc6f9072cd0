namespace QUADABEX
{
	/// <summary>
	/// Enumerates match outcomes Win, Lose, Draw and CastleWin as codes 1 to 4.
	/// </summary>
	public enum GameResult		: int
	{
		NONE = 0,
		Win							= 1,
		Lose						= 2,
		Draw						= 3,
		CastleWin					= 4,
	}
}
