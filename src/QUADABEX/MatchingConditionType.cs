namespace QUADABEX
{
	/// <summary>
	/// Enumerates matching criteria as contiguous codes 1 to 7, from NormalBattleScore to
	/// KingdomCardLvRevise, with NONE (0) as the default.
	/// </summary>
	public enum MatchingConditionType		: int
	{
		NONE = 0,
		NormalBattleScore			= 1,
		KingdomRoundScore			= 2,
		PlayerLv					= 3,
		KingdomLv					= 4,
		WinningRate					= 5,
		Network						= 6,
        KingdomCardLvRevise			= 7,
	}
}
