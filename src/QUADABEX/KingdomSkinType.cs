namespace QUADABEX
{
	/// <summary>
	/// Names kingdom skin kinds Camp (1) and Guardian (2), with NONE (0) as the default.
	/// </summary>
	public enum KingdomSkinType		: int
	{
		NONE = 0,
		Camp						= 1,
		Guardian					= 2,
	}
}
