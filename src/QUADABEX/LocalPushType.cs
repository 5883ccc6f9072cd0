namespace QUADABEX
{
	/// <summary>
	/// Register ids of local push alarms that are cancelled by id; the push notification table's
	/// registerID column uses the same numbers.
	/// </summary>
	public enum LocalPushType		: int
	{
		SpecialDealNotyetAlarm		= 6,
		SpecialDealAlreadAlarm		= 7,
	}
}
