namespace QUADABEX
{
	/// <summary>
	/// Selects the kingdom search key: KingdomName (1) or KingdomMasterName (2).
	/// </summary>
	public enum KingdomSearchType		: int
	{
		NONE = 0,
		KingdomName					= 1,
		KingdomMasterName			= 2,
	}
}
