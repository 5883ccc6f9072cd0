namespace QUADABEX
{
	/// <summary>
	/// Orders anchor positions clockwise from BottomLeft (1) round to Bottom (8), then Center (9).
	/// </summary>
	public enum FingerAnchorType		: int
	{
		NONE = 0,
		BottomLeft					= 1,
		Left						= 2,
		TopLeft						= 3,
		Top							= 4,
		TopRight					= 5,
		Right						= 6,
		BottomRight					= 7,
		Bottom						= 8,
		Center						= 9,
	}
}
