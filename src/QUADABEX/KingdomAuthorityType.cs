namespace QUADABEX
{
	/// <summary>
	/// Enumerates kingdom permissions as contiguous codes 1 to 11, from KingdomSetting to
	/// JoinAcceptance; NONE (0) is the default.
	/// </summary>
	public enum KingdomAuthorityType		: int
	{
		NONE = 0,
		KingdomSetting					= 1,
		LikeReset						= 2,
		DeckSetting						= 3,
		Mandate							= 4,
		Deportation						= 5,
		Dissolution						= 6,
		KingdomCardBuy                  = 7,
		KingdomCardUpgrade				= 8,
		CastleUpgrade					= 9,
		GuardianUpgrade					= 10,
		JoinAcceptance					= 11,
	}
}
