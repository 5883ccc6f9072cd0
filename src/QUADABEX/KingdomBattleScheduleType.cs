namespace QUADABEX
{
	/// <summary>
	/// Names kingdom battle schedule units Round, DeckSetting and Season as codes 1 to 3.
	/// </summary>
	public enum KingdomBattleScheduleType		: int
	{
		NONE = 0,
		Round						= 1,
		DeckSetting					= 2,
		Season						= 3,
	}
}
