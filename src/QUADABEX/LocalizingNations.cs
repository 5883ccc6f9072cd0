namespace QUADABEX
{
	/// <summary>
	/// Enumerates localization languages as codes 1 to 13; KOR is 1 and ENG is 2 here, the reverse
	/// of CountryType, so values do not carry across by cast.
	/// </summary>
	public enum LocalizingNations		: int
	{
		NONE = 0,
		KOR							= 1,
		ENG							= 2,
		CHN							= 3,
		JPN							= 4,
		TWN							= 5,
		THA							= 6,
		IDN							= 7,
		DEU							= 8,
    	ESP             			= 9,
    	FRA             			= 10,
    	ITA             			= 11,
    	PRT             			= 12,
    	VNM             			= 13,
	}
}
