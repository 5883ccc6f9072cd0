namespace QUADABEX
{
	/// <summary>
	/// Gives the finger UI context as NormalUI (1) or BattleUI (2), with NONE (0) as the default.
	/// </summary>
	public enum FingerUIType		: int
	{
		NONE = 0,
		NormalUI					= 1,
		BattleUI					= 2,
	}
}
