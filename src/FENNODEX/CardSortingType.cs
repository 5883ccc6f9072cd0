namespace FENNODEX
{
	/// <summary>
	/// Card list sort orders; also the choice list's values, which must stay between kNone and
	/// kMaxCardSortingType.
	/// </summary>
	public enum CardSortingType
	{
		kNone = 0,
		kSortByShow = 1,
		kSortByMana = 2,
		kSortByRarity = 3,
		kSortByType = 4,
		kSortByLevel = 5,
		kSortByIP = 6,
		kSortByKingdomCardLike = 7,
		kMaxCardSortingType = 8,
	}
}
