namespace QUADABEX
{
	/// <summary>
	/// Names content areas NormalBattle to CardUpgrade as codes 1 to 5, with NONE (0) as the
	/// default.
	/// </summary>
	public enum ContentsOffType		: int
	{
		NONE = 0,
		NormalBattle				= 1,
		Kingdom						= 2,
		Shop						= 3,
		FriendshipBattle			= 4,
		CardUpgrade					= 5,
	}
}
