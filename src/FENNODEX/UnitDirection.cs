namespace FENNODEX
{
	/// <summary>
	/// Facing of a unit. left is 0, the controllers' starting value, which keeps the model's own
	/// rotation; right mirrors it.
	/// </summary>
	public enum UnitDirection
	{
		left = 0,
		right = 1,
		LEFT = left,
		RIGHT = right,
	}
}
