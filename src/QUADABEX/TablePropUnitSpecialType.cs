namespace QUADABEX
{
	/// <summary>
	/// Positions in a unit's property value list (unit table columns 22 to 27) for special
	/// attacks.
	/// </summary>
	public enum TablePropUnitSpecialType		: int
	{
		SpecialMotionPossibleCount	= 0,
		SpecialAttackRange			= 1,
		SpecialDamage				= 2,
		SpecialAddStatusIdx			= 3,
	}
}
