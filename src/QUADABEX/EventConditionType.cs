namespace QUADABEX
{
	/// <summary>
	/// Marks event applicability as NotEventApply (1) or EventApply (2), with NONE (0) as the
	/// default.
	/// </summary>
	public enum EventConditionType		: int
	{
		NONE = 0,
		NotEventApply				= 1,
		EventApply					= 2,
	}
}
