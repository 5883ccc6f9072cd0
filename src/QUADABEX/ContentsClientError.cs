/*
 * Enumerates client error codes as contiguous ints 1 to 34, with named errors first and numbered
 * generic ones after them.
 */
namespace QUADABEX
{
	public enum ContentsClientError		: int
	{
		NONE = 0,
		GoldError					= 1,
		CandyError					= 2,
		TileBoosterError			= 3,
		FreeBoosterError			= 4,
		LVError						= 5,
		NotEnoughCard				= 6,
		LimitEmoticon				= 7,
		SummonCostNotEnough			= 8,
		FreeBoosterHugeError		= 9,
		/// <summary>
		/// The numbered codes run in step with their suffix, so each value is the suffix plus 10:
		/// ClientErrorCode00000 is 10, ClientErrorCode00012 is 22 and ClientErrorCode00024 is 34.
		/// </summary>
		ClientErrorCode00000		= 10,
		ClientErrorCode00001		= 11,
		ClientErrorCode00002		= 12,
		ClientErrorCode00003		= 13,
		ClientErrorCode00004		= 14,
		ClientErrorCode00005		= 15,
		ClientErrorCode00006		= 16,
		ClientErrorCode00007		= 17,
		ClientErrorCode00008		= 18,
		ClientErrorCode00009		= 19,
		ClientErrorCode00010		= 20,
		ClientErrorCode00011		= 21,
		ClientErrorCode00012		= 22,
		ClientErrorCode00013		= 23,
		ClientErrorCode00014		= 24,
		ClientErrorCode00015		= 25,
		ClientErrorCode00016		= 26,
		ClientErrorCode00017		= 27,
		ClientErrorCode00018		= 28,
		ClientErrorCode00019		= 29,
		ClientErrorCode00020		= 30,
		ClientErrorCode00021		= 31,
		ClientErrorCode00022		= 32,
		ClientErrorCode00023		= 33,
		ClientErrorCode00024		= 34,
	}
}
