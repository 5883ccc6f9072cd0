namespace QUADABEX
{
	/// <summary>
	/// Lists eight emoticons whose numeric suffix equals their value, from Emoticon01 = 1 to
	/// Emoticon08 = 8.
	/// </summary>
	public enum EmoticonType		: int
	{
		NONE = 0,
		Emoticon01					= 1,
		Emoticon02					= 2,
		Emoticon03					= 3,
		Emoticon04					= 4,
		Emoticon05					= 5,
		Emoticon06					= 6,
		Emoticon07					= 7,
		Emoticon08					= 8,
	}
}
