namespace QUADABEX
{
	/// <summary>
	/// Names line positions Top (1), Middle (2) and Bottom (3), followed by Count (4).
	/// </summary>
	public enum LineType		: int
	{
		NONE = 0,
		Top							= 1,
		Middle						= 2,
		Bottom						= 3,
		Count						= 4,
	}
}
