/*
 * Defines a two-state int enum: NONE (0), the default, and Activate (1).
 */
namespace QUADABEX
{
	public enum BattleRevisionActivateType		: int
	{
		NONE = 0,
		Activate					= 1,
	}
}
