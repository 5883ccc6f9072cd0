namespace QUADABEX
{
	/// <summary>
	/// Row numbers of the common popup strings in the UI string table (1001_UIString); plain ints,
	/// handed straight to TableUIString.GetUIString.
	/// </summary>
	public static class StringIndex
	{
		public const int OK				= 9201;
		public const int Error			= 9202;
	}
}
