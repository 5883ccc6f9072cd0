namespace QUADABEX
{
	/// <summary>
	/// Countries with their own settings, numbered as their rows in the init table
	/// (902_InitTable).
	/// </summary>
	public enum CountryCodeValue		: int
	{
		KOREA						= 1,
	}
}
