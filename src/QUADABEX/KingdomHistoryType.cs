namespace QUADABEX
{
	/// <summary>
	/// Enumerates kingdom history entry kinds as contiguous codes 1 to 7, from LevelUp to
	/// KingdomBox.
	/// </summary>
	public enum KingdomHistoryType		: int
	{
		NONE = 0,
		LevelUp						= 1,
		NonUnitLevelUp				= 2,
		BuyCard						= 3,
		CardLevelUp					= 4,
		KingdomDonation				= 5,
		BuySpecial					= 6,
		KingdomBox					= 7,
	}
}
