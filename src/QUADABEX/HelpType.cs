namespace QUADABEX
{
	/// <summary>
	/// Enumerates help topics as contiguous codes 1 to 16, from User to Special; NONE (0) is the
	/// default.
	/// </summary>
	public enum HelpType		: int
	{
		NONE = 0,
		User						= 1,
		Deck						= 2,
		Card						= 3,
		Pack						= 4,
		ActivityLog					= 5,
		Shop						= 6,
		Achievements				= 7,
		Friend						= 8,
		Ranking						= 9,
		KingdomHallOfFame			= 10,
		NormalBattle				= 11,
		PlunderBattle				= 12,
		Kingdom						= 13,
		KingdomBattle				= 14,
		KingdomDeckSetting			= 15,
		Special						= 16,
	}
}
