namespace QUADABEX
{
	/// <summary>
	/// Declares only NONE (0); any other value of this type can only come from a cast int.
	/// </summary>
	public enum CorrectionType		: int
	{
		NONE = 0,
	}
}
