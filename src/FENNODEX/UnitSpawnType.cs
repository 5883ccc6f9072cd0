namespace FENNODEX
{
	/// <summary>
	/// How a unit enters the field: a normal summon, a clone of a unit, or a unit that moves in
	/// from one side.
	/// </summary>
	public enum UnitSpawnType
	{
		None = 0,
		Clone = 1,
		MoveToRight = 2,
		MoveToLeft = 3,
	}
}
