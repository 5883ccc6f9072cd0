/*
 * Enumerates battle modes as contiguous int codes 1 to 11; NONE (0) is what
 * default(BattleModeType) yields.
 */
namespace QUADABEX
{
	public enum BattleModeType		: int
	{
		NONE = 0,
		Ladder						= 1,
		Plunder						= 2,
		KingdomBattle				= 3,
		KingdomFriendshipBattle		= 4,
		FriendshipBattle			= 5,
		PlunderNormal				= 6,
		PlunderHard					= 7,
		PlunderHell					= 8,
		KingdomTeamBattle			= 9,
		TutorialBattle				= 10,
		Training					= 11,
	}
}
