/*
 * Defines the protocol constants as explicit numbers: packet type codes, user, team, game status
 * and end types, error codes, a fixed hash string and a destroy type.
 */
namespace Protocol
{
	/// <summary>
	/// Apart from None at 0, packet codes run without gaps from 128 to 138, so the next packet type
	/// would take 139.
	/// </summary>
	public enum PacketType {
		None					= 0	,
		Ping					= 128,
		Matching				= 129,
		Leave					= 130,
		GameStart				= 131,
		GameResult				= 132,
		UnitSummon				= 133,
		TileChange				= 134,
		DestroyUnit				= 135,
		Freeze					= 136,
		PlunderCard				= 137,
		Emoticon				= 138,
	};

	public enum UserType {
					NONE_UT		= 0 ,
					OBSERVER	= 1 ,
					PLAYER		= 2 ,
	};

	public enum TeamDirection {
					NONE_TD		= 0 ,
					TEAM_LEFT	= 1 ,
					TEAM_RIGHT	= 2 ,
	};

	public enum GameStatus {
					NONE_GS		= 0 ,
					WAIT		= 1 ,
					CANCEL		= 2 ,
					SUCCEED		= 3 ,
					RECONN		= 4 ,
	};

	public enum GameEndType {
					NONE_GT		= 0 ,
					COLDGAME	= 1 ,
					TIMEOUT		= 2 ,
	};

	/// <summary>
	/// Codes below SYSTEM_ERROR_LIMIT (1000) are system errors, and packet errors above it are
	/// grouped by hundreds, such as 1201 and 1202 for summoning and 1301 to 1303 for tile changes.
	/// </summary>
	public enum ErrorCode {
					// system err 0 ~ 999
					NONE_E						=  0 ,
					UNHANDLED					=  1 ,
					NOT_VALID_PACKET			=  2 ,
					BROADCAST_FAILED			=  3 ,
					NETWORK_TIMEOUT                 =  4 ,

					// packet err 1000 ~
					SYSTEM_ERROR_LIMIT			= 1000 ,
					MATCHING_FAILED				= 1001 ,
					NOT_MATCHED_PROTOCOL		= 1002 ,
					NOT_MATCHED_GAMEDATA		= 1003 ,

					GAMESTART_FAILED			= 1101 ,

					GAMERESULT_FAILED			= 1102 ,

					SUMMON_FAILED				= 1201 ,
					SUMMON_NOT_ENOUGH_MANA		= 1202 ,

					TILECHANGE_FAILED			= 1301 ,
					TILECHANGE_ALREADY_VOTING	= 1302 ,
					TILECHANGE_ALREADY_CHANGED	= 1303 ,

					DESTROYUNIT_FAILED			= 1401 ,

					PLUNDERCARD_FAILED          = 1501 ,
					PLUNDERCARD_WRONG_PICK      = 1502 ,

					EMOTICON_FAILED             = 1601 ,

					NETWORK_BAD_CONDITION       = 1701 ,
					ABUSING_DOUBT                       = 1702 ,
	};

	public static class ProtoVersion
	{
		public const string HashKey = "7bc78d06167d880b2f38a21b17bfcc75cfc96b70cf4bf3f1905b624889cdb314";
	}

	public enum DestroyType {
		NONE_DT = 0 ,
		RETURN_MANA = 1 ,
	}

}
