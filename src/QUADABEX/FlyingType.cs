namespace QUADABEX
{
	/// <summary>
	/// Movement layer of a unit, used to tell ground units from flying ones. Both is an attack
	/// layer: it reaches ground and flying units.
	/// </summary>
	public enum FlyingType		: int
	{
		NONE = 0,
		Ground						= 1,
		Flying						= 2,
		Both						= 3,
	}
}
