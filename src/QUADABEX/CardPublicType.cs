namespace QUADABEX
{
	/// <summary>
	/// Gives a card's public state as Open, Close or Prearranged at codes 1 to 3, after NONE (0).
	/// </summary>
	public enum CardPublicType		: int
	{
		NONE = 0,
		Open						= 1,
		Close						= 2,
		Prearranged					= 3,
	}
}
