namespace QUADABEX
{
	/// <summary>
	/// Enumerates fixed chat message kinds, Greeting to Emoticon, as codes 1 to 5.
	/// </summary>
	public enum FixedChattingType		: int
	{
		NONE = 0,
		Greeting					= 1,
		Answer						= 2,
		Achievement					= 3,
		Request						= 4,
		Emoticon					= 5,
	}
}
