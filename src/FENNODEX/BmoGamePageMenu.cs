namespace FENNODEX
{
	/// <summary>
	/// Pages of the mini game view.
	/// </summary>
	public enum BmoGamePageMenu
	{
		SelectMode = 0,
	}
}
