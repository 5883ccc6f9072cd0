namespace FENNODEX
{
	/// <summary>
	/// Kingdom battle round against the current time; rounds before kLastRound show their rank
	/// and score.
	/// </summary>
	public enum RoundType
	{
		kNone = 0,
		kPrevRound = 1,
		kCurRound = 2,
		kNextRound = 3,
		kLastRound = 4,
	}
}
