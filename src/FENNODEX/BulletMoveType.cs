namespace FENNODEX
{
	/// <summary>
	/// How a bullet reaches its target.
	/// </summary>
	public enum BulletMoveType
	{
		Forward = 0,
		Point = 1,
		Laser = 2,
	}
}
