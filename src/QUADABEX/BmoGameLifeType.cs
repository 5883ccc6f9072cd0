namespace QUADABEX
{
	/// <summary>
	/// Enumerates game life measures, Count to HP, as codes 1 to 4 after NONE (0).
	/// </summary>
	public enum BmoGameLifeType		: int
	{
		NONE = 0,
		Count						= 1,
		Time						= 2,
		Life						= 3,
		HP							= 4,
	}
}
