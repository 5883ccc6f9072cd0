namespace QUADABEX
{
	/// <summary>
	/// Enumerates kingdom filter keys, with the Setting keys at 1 to 4 and the Search keys at 5 to
	/// 9.
	/// </summary>
	public enum KingdomFilterType		: int
	{
		NONE = 0,
		SettingType					= 1,
		SettingLV					= 2,
		SettingShow					= 3,
		SettingMembers				= 4,
		SearchLV					= 5,
		SearchShow					= 6,
		SearchMembers				= 7,
		SearchKingdomScore			= 8,
		SearchType					= 9,
		/// <summary>
		/// The last two jump to 20 and 30, leaving 10 to 19 and 21 to 29 unassigned.
		/// </summary>
		LocationType				= 20,
		KingdomSortType				= 30,
	}
}
