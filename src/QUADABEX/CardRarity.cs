namespace QUADABEX
{
	/// <summary>
	/// Rarity in ascending order from Normal to Legend, so a higher value means rarer.
	/// </summary>
	public enum CardRarity			: int
	{
		NONE = 0,
		Normal						= 1,
		Rare						= 2,    
		Unique						= 3,    
		Hero						= 4,    
		Legend						= 5,    
		/// <summary>
		/// Max is one past Legend, not a rarity.
		/// </summary>
		Max							= 6,
	}
}
