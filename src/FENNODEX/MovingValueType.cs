namespace FENNODEX
{
	/// <summary>
	/// Curve of a moving spell: speeding up or slowing down.
	/// </summary>
	public enum MovingValueType
	{
		Increase = 0,
		Decrease = 1,
	}
}
