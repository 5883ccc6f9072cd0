namespace QUADABEX
{
	/// <summary>
	/// Names kingdom join policies Open, Approval and Closed as codes 1 to 3.
	/// </summary>
	public enum KingdomJoinType		: int
	{
		NONE = 0,
		Open						= 1,
		Approval					= 2,
		Closed						= 3,
	}
}
