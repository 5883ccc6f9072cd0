namespace FENNODEX
{
	/// <summary>
	/// Tween groups of the hand's start direction; 0 is every tween's default group.
	/// </summary>
	public enum CardTweenDirectionType
	{
		Direction = 1,
	}
}
