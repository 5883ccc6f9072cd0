/*
 * Gives names to rows of the UI string table, so a string can be asked for by name instead of by a
 * bare number. The values run without gaps from 9101 to 9126, below the 9201 and later rows that
 * StringIndex holds as plain ints.
 */
namespace QUADABEX
{
	/// <summary>
	/// Row numbers of named strings in the UI string table (1001_UIString).
	/// </summary>
	public enum TableUIStringIndex		: int
	{
		LOGIN							= 9101,
		TEXT_BAD_CAMPS					= 9102,
		TEXT_CONFIRM					= 9103,
		RANKING_WAITING_APPROVE			= 9104,
		CONFIRM							= 9105,
		YES								= 9106,
		COPY_COMPLETE					= 9107,
		PLAYER_LEVEL					= 9108,
		KINGDOM_LEVEL					= 9109,
		NOT_ATTENDANCE_YET				= 9110,
		NOT_READY_SERVICE				= 9111,
		/// <summary>
		/// Three numbered variants sit on the consecutive rows 9112, 9113 and 9114.
		/// </summary>
		KINGDOM_LEVEL_SET_MANAGER_QUETION_0	= 9112,
		KINGDOM_LEVEL_SET_MANAGER_QUETION_1	= 9113,
		KINGDOM_LEVEL_SET_MANAGER_QUETION_2	= 9114,
		KINGDOM_LEVEL_BANISH_QUETION	= 9115,
		/// <summary>
		/// The replay speed labels run from half speed to four times speed, on rows 9116 to 9119.
		/// </summary>
		Battle_Replay_Half_Speed		= 9116,
		Battle_Replay_X1_Speed			= 9117,
		Battle_Replay_X2_Speed			= 9118,
		Battle_Replay_X4_Speed			= 9119,
		HMS_Left_Time_Prefix			= 9120,
		Plunder_CantSelectCard			= 9121,
		Plunder_Disappear_Reward_Message	= 9122,
		Plunder_Get						= 9123,
		Plunder_Label_CardLv			= 9124,
		Plunder_Label_GoldMax			= 9125,
		Plunder_Max						= 9126,
	}
}
