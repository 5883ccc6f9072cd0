namespace FENNODEX
{
	/// <summary>
	/// Unit state machine. The order is compared: states below PreSummoning are the live field
	/// states, NormalStateMax closes the states a unit can act in, and from Dying on the unit is
	/// leaving the field (Destroy and after are taken off it).
	/// </summary>
	public enum UnitState
	{
		None = 0,
		PreIdle = 1,
		Idle = 2,
		Move = 3,
		Attack = 4,
		SpecialIdle = 5,
		SpecialMove = 6,
		SpecialAttack = 7,
		PreSummoning = 8,
		Summoning = 9,
		NormalStateMax = 10,
		Dying = 11,
		Dead = 12,
		Consume = 13,
		Destroy = 14,
		Remove = 15,
	}
}
