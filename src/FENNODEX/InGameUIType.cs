namespace FENNODEX
{
	/// <summary>
	/// Numbered children of the battle UI root, the keys of its UI list.
	/// </summary>
	public enum InGameUIType
	{
		BattleStart = 1,
		BattleTimer = 2,
		TileScore = 3,
		PlunderSelect = 4,
		BattleResult = 5,
	}
}
