namespace QUADABEX
{
	/// <summary>
	/// Numbers countries UTC to JPN as 1 to 5; KOR is 3 here but 1 in LocalizingNations.
	/// </summary>
	public enum CountryType			: int
	{
		NONE = 0,
		UTC							= 1,
		ENG							= 2,
		KOR							= 3,
		CHN							= 4,
		JPN							= 5,
	}
}
