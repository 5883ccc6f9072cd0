namespace QUADABEX
{
	/// <summary>
	/// Enumerates event kinds as contiguous codes 1 to 17.
	/// </summary>
	public enum EventType		: int
	{
		NONE = 0,
		RankingScore				= 1,
		KingdomUserInfo				= 2,
		KingdomInfo					= 3,
		KingdomRankingScore			= 4,
		PlunderCardUp				= 5,
		GoldUp						= 6,
		EXPUp						= 7,
		MaNaUnlimited				= 8,
		EventSpecialOffer			= 9,
		EventSale					= 10,
		/// <summary>
		/// Normal, Hard and Hell are 11 to 13 here, while BattleModeType's PlunderNormal to
		/// PlunderHell are 6 to 8.
		/// </summary>
		Normal						= 11,
		Hard						= 12,
		Hell						= 13,
		EventAchievement			= 14,
		EventDaily					= 15,
		Event7Attendance			= 16,
		Event31Attendance			= 17,
	}
}
