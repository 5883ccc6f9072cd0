/*
 * Enumerates server error codes as ints grouped into numeric blocks. Codes 1 to 11 hold general
 * failures. Later blocks open with a value ending in Error at a round number (1000, 2000, 3000,
 * 4000, each hundred from 4100 to 4900, 5000, 6000, 7000 to 7300 and 7500), and their specific
 * codes count up from it. Three high groups sit at 50000, 53000 and 55000. Every value is written
 * out, so a new name needs its own unused number and reordering lines changes no value.
 */
namespace QUADABEX
{
	/// <summary>
	/// Because the base type is int, any int can be cast to this enum; for an unlisted code such as
	/// 12 or 4016, Enum.IsDefined returns false and ToString returns its digits.
	/// </summary>
	public enum MainServerErrorCode		: int
	{
		NONE = 0,
		/// <summary>
		/// General failures 1 to 11 have no block header and run straight on from NONE (0).
		/// </summary>
		UnknownError							= 1,
		ServerInternalError						= 2,
		DatabaseError							= 3,
		MySQLError								= 4,
		RedisError								= 5,
		HTTPRequestFailed						= 6,
		PJTableError							= 7,
		LogError								= 8,
		S3UploadFail							= 9,
		S3DownloadFail							= 10,
		InvalidContentType						= 11,

		/// <summary>
		/// Block 1000 starts with MainServerCommonError, then 1001 to 1021 without gaps, leaving
		/// 1022 to 1999 unassigned.
		/// </summary>
		MainServerCommonError					= 1000,
		UserNoRequired							= 1001,
		InvalidUserNo							= 1002,
		AnotherUsersKey							= 1003,
		KeyRequired								= 1004,
		InvalidKey								= 1005,
		KeyExpired								= 1006,
		ContentsNotAvailable					= 1007,
		ContentsOff								= 1008,
        EventDataRequired   					= 1009,
        InvalidEventData    					= 1010,
        NotStartedEvent     					= 1011,
		NickHasProhibitedWord					= 1012,
		NotSetNickYet							= 1013,
		SameAsCurrentNick						= 1014,
		LevelRequired							= 1015,
		InvalidLevel							= 1016,
		NotEnoughTier							= 1017,
		HashKeyRequired							= 1018,
		DifferentHashKey						= 1019,
		ServerInMaintenanceMode					= 1020,
		EventIsntInProgress						= 1021,

		/// <summary>
		/// Block 2000 starts with LoginServerError, then 2001 to 2030 without gaps, leaving 969
		/// numbers free before 3000.
		/// </summary>
		LoginServerError						= 2000,
		GoogleAuthCodeRequired					= 2001,
		GoogleIDTokenRequired					= 2002,
		GoogleAuthFailed						= 2003,
		FacebookIDRequired						= 2004,
		FacebookAccessTokenRequired				= 2005,
		FacebookAuthFailed						= 2006,
		AppleGameCenterIDRequired				= 2007,
		PublicKeyURLRequired					= 2008,
		SignatureRequired						= 2009,
		SaltRequired							= 2010,
		TimestampRequired						= 2011,
		AppleGameCenterAuthFailed				= 2012,
		UDIDRequired							= 2013,
		LoginTypeDifferent						= 2014,
		NicknameRequired						= 2015,
		DuplicateNickname						= 2016,
		NicknameTooLong							= 2017,
		AlreadySetNickname						= 2018,
		UserIDRequired							= 2019,
		InvalidUserID							= 2020,
		OSTypeRequired							= 2021,
		InvalidOSType							= 2022,
		InvalidPushType							= 2023,
		InvalidPushStatus						= 2024,
		PushRegIDRequired						= 2025,
		NotSignedUser							= 2026,
		PermanentlyBlockedUser					= 2027,
		BlockedUser								= 2028,
		ForceBindRequired						= 2029,
		IsntGuestUser							= 2030,

		/// <summary>
		/// Block 3000 starts with BillingServerError, then 3001 to 3028 without gaps, leaving 3029
		/// to 3999 unassigned.
		/// </summary>
		BillingServerError						= 3000,
		MarketTypeRequired						= 3001,
		InvalidMarketType						= 3002,
		SKURequired								= 3003,
		InvalidSKU								= 3004,
		SKUNotMatchedWithTableNo				= 3005,
		OrderIDTokenRequired					= 3006,
		InvalidOrderIDToken						= 3007,
		ReceiptRequired							= 3008,
		InvalidReceipt							= 3009,
		TransactionIDRequired					= 3010,
		InvalidTransactionID					= 3011,
		OtherUsersOrderID						= 3012,
		CantUseOrderIDForThisMarket				= 3013,
		OrderIDAlreadyUsed						= 3014,
		DifferentSKU							= 3015,
		DifferentQuantity						= 3016,
		DifferentBundleID						= 3017,
		DifferentUser							= 3018,
		NotVerifiedYet							= 3019,
		AlreadyProvideItem						= 3020,
		AlreadyProceededVerification			= 3021,
		GoogleAPIError							= 3022,
		GooglePurchaseCancelled					= 3023,
		GoogleAlraedyConsumed					= 3024,
		AppleAPIError							= 3025,
		AppleVerificationFailed					= 3026,
		OrderIDRequired							= 3027,
		AlreadyVerifiedByOtherUser				= 3028,

		/// <summary>
		/// Block 4000 holds LobbyServerError and 4001 to 4015. The blocks from 4100 to 4900 share
		/// the leading 4 and differ in the hundreds digit; for example, 4203 gives (4203 / 100) %
		/// 10 = 2, the deck block.
		/// </summary>
		LobbyServerError						= 4000,
		CallGetUserFirst						= 4001,
		AnotherUserNoRequired					= 4002,
		InvalidAnotherUserNo					= 4003,
		NotEnoughLevel							= 4004,
		NotEnoughLadderPoint					= 4005,
		NotEnoughGold							= 4006,
		NotEnoughWealthQuantity					= 4007,
		InvalidTier								= 4008,
		TierRequired							= 4009,
		ResultTypeRequired						= 4010,
		MatchingTokenRequired					= 4011,
		TilePointRequired						= 4012,
		InvalidResultType						= 4013,
		InvalidTilePoint						= 4014,
		CantUseCheat							= 4015,
		
		/// <summary>
		/// Block 4100 starts with CardContentsError, then 4101 to 4112, leaving 87 numbers free
		/// before 4200.
		/// </summary>
		CardContentsError						= 4100,				
		CardNoRequired							= 4101,				
		InvalidCardNo							= 4102,				
		MaxCardLevel							= 4103,				
		NotEnoughCardQuantity					= 4104,				
		InvalidCardTableNo						= 4105,				
		InvalidCardLevel						= 4106,				
		InvalidCardQuantity						= 4107,				
		NotHasCard								= 4108,				
		UnitSummonTypeRequired					= 4109,				
		InvalidUnitSummonType					= 4110,				
		ExceedMaxCardQuantity					= 4111,				
		HasMaxQuantity							= 4112,				
		
		/// <summary>
		/// Block 4200 starts with DeckContentsError and has only five codes, 4201 to 4205, leaving
		/// 4206 to 4299 free.
		/// </summary>
		DeckContentsError						= 4200,
		DeckIndexRequired						= 4201,
		CardIndexRequired						= 4202,
		InvalidCardIndex						= 4203,
		InvalidDeckIndex						= 4204,
		AlreadySetInDeck						= 4205,
		
		/// <summary>
		/// Block 4300 starts with KingdomContentsError, then 4301 to 4327, leaving 72 numbers free;
		/// more kingdom codes appear in the 7300 block further down.
		/// </summary>
		KingdomContentsError					= 4300,
		KingdomNoRequired						= 4301,
		InvalidKingdomNo						= 4302,
		KingdomNameRequired						= 4303,
		KingdomNameTooLong						= 4304,
		KingdomJoinTypeRequired					= 4305,
		InvalidKingdomJoinType					= 4306,
		KingdomLocationRequired					= 4307,
		InvalidKingdomLocation					= 4308,
		AlreadyInAnotherKingdom					= 4309,
		ClosedKingdom							= 4310,
		MaxKingdomMember						= 4311,
		BanishmemtPenaltyTimeNotOver			= 4312,
		NotJoinedKingdom						= 4313,
		MemberTypeNotAuthorized					= 4314,
		BanishedUserNoRequired					= 4315,
		AppliedUserNoRequired					= 4316,
		NotApliedUser							= 4317,
		AppliedAnotherKingdom					= 4318,
		AlreadyAcceptedUser						= 4319,
		InvitedUserNoRequired					= 4320,
		NotInvitedUser							= 4321,
		AlreadyInvitedUser						= 4322,
		KingdomMemberTypeRequired				= 4323,
		InvalidKingdomMemberType				= 4324,
		DisbandedKingdom						= 4325,
		MaxWaitMemberCount						= 4326,
		KingdomDescriptionHasProhibitedWord		= 4327,

		/// <summary>
		/// Block 4400 starts with BoosterPackContentsError, then 4401 to 4411, leaving 4412 to 4499
		/// unassigned.
		/// </summary>
		BoosterPackContentsError				= 4400,
		PackNoRequired							= 4401,
		InvalidPackNo							= 4402,
		OtehrPackUnlocked						= 4403,
		AlreadyUnlockedPack						= 4404,
		AlreadyOpenedPack						= 4405,
		NotUnlockedPack							= 4406,
		NotBeenOpenTimeYet						= 4407,
		NotEnoughTilePoint						= 4408,
		NotActivatedYet							= 4409,
		FullBoosterPackSlot						= 4410,
		UseCandyRequired						= 4411,

		/// <summary>
		/// Block 4500 starts with RankingContentsError and has just four codes, 4501 to 4504,
		/// leaving 95 numbers free before 4600.
		/// </summary>
		RankingContentsError					= 4500,
		LocationTypeRequired					= 4501,
		InvalidLocationType						= 4502,
		SortTypeRequired						= 4503,
		InvalidSortType							= 4504,

		/// <summary>
		/// Block 4600 starts with WealthContentsError, then 4601 to 4607, leaving 4608 to 4699
		/// unassigned.
		/// </summary>
		WealthContentsError						= 4600,
		InvalidWealthType						= 4601,
		InvalidWealthQuantity					= 4602,
		WealthTypeRequired						= 4603,
		WealthQuantityRequired					= 4604,
		MaxGoldQuantity							= 4605,
		MaxCandyQuantity						= 4606,
		MaxWealthQuantity						= 4607,

		/// <summary>
		/// Block 4700 starts with QuestContentsError and has four codes, 4701 to 4704, leaving 95
		/// numbers free.
		/// </summary>
		QuestContentsError						= 4700,
		QuestTableNoRequired					= 4701,
		InvalidQuestTableNo						= 4702,
		NotAttainObjective						= 4703,
		AlreadyCompletedQuest					= 4704,

		/// <summary>
		/// Block 4800 starts with ShopContentsError, then 4801 to 4817 without gaps, leaving 4818
		/// to 4899 unassigned.
		/// </summary>
		ShopContentsError						= 4800,
		CanNotBuy								= 4801,
		DifferentCardTableNo					= 4802,
		CantNotBuyInThisTier					= 4803,
		ShopItemPackTableNoRequired				= 4804,
		InvalidShopItemPackTableNo				= 4805,
		CountRequired							= 4806,
		CardTableNoRequired						= 4807,
		NotExposedItem							= 4808,
		CantNotBuyUsingCash						= 4809,
		CantBuyDirectly							= 4810,
		InvalidOrderID							= 4811,
		ShopItemTableNoRequired					= 4812,
		InvalidShopItemTableNo					= 4813,
		ItemLimitReached						= 4814,
		TimeToRefresh							= 4815,
		InvalidShopCardIdx						= 4816,
		DisabledProduct							= 4817,

		/// <summary>
		/// Block 4900 starts with CostumeContentsError, then 4901 to 4907, the last hundred-step
		/// block under 5000.
		/// </summary>
		CostumeContentsError					= 4900,
		CanNotUseCostume						= 4901,
		NotHasCostume							= 4902,
		CanNotuseCostumeForThisCard				= 4903,
		AlreadyUsedCostume						= 4904,
		MaxSlotCount							= 4905,
		SlotIdxRequired							= 4906,
		InvalidSlotIdx							= 4907,

		/// <summary>
		/// Block 5000 starts with TutorialContentsError, then 5001 to 5006, leaving 5007 to 5999
		/// unassigned.
		/// </summary>
		TutorialContentsError					= 5000,
		TutorialTableNoRequired					= 5001,
		InvalidTutorialTableNo					= 5002,
		AlreadyCompletedTutorial				= 5003,
		NotCompletePreviousTutorial				= 5004,
		ExceedTutorialWinCount					= 5005,
		TutorialNotReached						= 5006,
		
		/// <summary>
		/// Block 6000 starts with LobbyServerPlunderError and has only three codes, 6001 to 6003.
		/// </summary>
		LobbyServerPlunderError					= 6000,
		NotAvailableCardSeason					= 6001,
		NotAvailableCardRarity					= 6002,
		NotAvailableCardLevel					= 6003,

		/// <summary>
		/// Block 7000 starts with ReplayContentsError, then 7001 to 7016 without gaps, leaving 83
		/// numbers free before 7100.
		/// </summary>
		ReplayContentsError						= 7000,
		ReplayFileRequired						= 7001,
		ReplayTokenRequired						= 7002,
		InvalidReplayFileContentType			= 7003,
		InvalidReplayTokenContentType			= 7004,
		InvalidReplayToken						= 7005,
		ReplayFileNameRequired					= 7006,
		InvalidReplayFileName					= 7007,
		ReplaySharingTypeRequired				= 7008,
		BattleTypeRequired						= 7009,
		ReplayUserInfoListRequired				= 7010,
		ReplayScoreInfoListRequired				= 7011,
		ReplayCommentRequired					= 7012,
		InvalidReplayType						= 7013,
		InvalidBattleType						= 7014,
		TargetUserNoRequired					= 7015,
		InvalidReplayData						= 7016,

		/// <summary>
		/// Block 7100 starts with EmoticonContentsError and has four codes, 7101 to 7104.
		/// </summary>
		EmoticonContentsError					= 7100,
		EmoticonTableNoRequired					= 7101,
		InvalidEmoticonTableNo					= 7102,
		NotHasEmoticon							= 7103,
		AlreadyUsingEmoticon					= 7104,

		/// <summary>
		/// Block 7200 starts with ItemContentsError and has four codes, 7201 to 7204.
		/// </summary>
		ItemContentsError						= 7200,
		NotAvailableThisTime					= 7201,
		CantUseThisItem							= 7202,
		ItemTableNoRequired						= 7203,
		InvalidItemTableNo						= 7204,

		/// <summary>
		/// Block 7300 starts with NewKingdomContentsError and is the largest block, counting
		/// without gaps from 7301 up to 7407, 107 codes in all.
		/// </summary>
		NewKingdomContentsError					= 7300,
		MarkPatternRequired						= 7301,
		MarkPatternColorRequired				= 7302,
		MarkSymbolRequired						= 7303,
		MarkSymbolColorRequired					= 7304,
		MarkBorderRequired						= 7305,
		KingdomJoinConditionLVRequired			= 7306,
		KingdomJoinConditionTierRequired		= 7307,
		KingdomMaxMemberCountRequired			= 7308,
		KingdomDescriptionRequired				= 7309,
		InvalidKingdomJoinConditionLV			= 7310,
		InvalidKingdomJoinConditionTier			= 7311,
		InvalidKingdomMaxMemberCount			= 7312,
		InvalidMarkPattern						= 7313,
		CantUseMarkPatternInThisLevel			= 7314,
		CantUseMarkPatternWhenCreateKingdom		= 7315,
		InvalidMarkPatternColor					= 7316,
		CantUseMarkPatternColorInThisLevel		= 7317,
		CantUseMarkPatternColorWhenCreateKingdom = 7318,
		InvalidMarkSymbol						= 7319,
		CantUseMarkSymbolInThisLevel			= 7320,
		CantUseMarkSymbolWhenCreateKingdom		= 7321,
		InvalidMarkSymbolColor					= 7322,
		CantUseMarkSymbolColorInThisLevel		= 7323,
		CantUseMarkSymbolColorWhenCreateKingdom = 7324,
		InvalidMarkBorder						= 7325,
		CantUseMarkBorderInThisLevel			= 7326,
		CantUseMarkBorderWhenCreateKingdom		= 7327,
		KingdomNameHasProhibitedWord			= 7328,
		KingdomDescriptionTooLong				= 7329,
		NotReachedRejoinTimeYet					= 7330,
		KingdomMemberUserNoRequired				= 7331,
		DifferentKingdom						= 7332,
		InvalidInvitedUserNo					= 7333,
		KingdomSearchTypeRequired				= 7334,
		InvalidKingdomSearchType				= 7335,
		KingdomLevelRequired					= 7336,
		KingdomScoreRequired					= 7337,
		KingdomMemberCountRequired				= 7338,
		OnlyCanJoinRequired						= 7339,
		InvalidKingdomLevel						= 7340,
		InvalidKingdomScore						= 7341,
		InvalidKingdomMemberCount				= 7342,
		LowerThanCurrentKingdomMemberCount		= 7343,
		NotHasThisMarkPattern					= 7344,
		NotHasThisMarkPatternColor				= 7345,
		NotHasThisMarkSymbol					= 7346,
		NotHasThisMarkSymbolColor				= 7347,
		NotHasThisMarkBorder					= 7348,
		CantOpenedInThisLevel					= 7349,
		AlreadyOpenedKingdomCard				= 7350,
		NotEnoughKingdomWealthQuantity			= 7351,
		NotOpenedKingdomCard					= 7352,
		MaxKingdomCardLevel						= 7353,
		NotEnoughKingdomCardQuantity			= 7354,
		AlreadyCancelLikeToThisCard				= 7355,
		AlreadyLikedKingdomCard					= 7356,
		NotLeftAnyLikeCount						= 7357,
		IgnoreScheduleRequired					= 7358,
		AlreadySetToKingdomDeck					= 7359,
		ExceedKingdomCardMaxQuantity			= 7360,
		CantDonateToKingdomYet					= 7361,
		CantDonateCardInThisRarity				= 7362,
		ExceedKingdomDonationLimit				= 7363,
		ExceedKingdomDonationTotalLimit			= 7364,
		MaxKingdomNonUnitCardLevel				= 7365,
		KingdomSkinTypeRequired					= 7366,
		KingdomSkinTableNoRequired				= 7367,
		InvalidKingdomSkinType					= 7368,
		InvalidKingdomSkinTableNo				= 7369,
		AlreadyBoughtKingdomSkin				= 7370,
		NotEnoughKingdomLevel					= 7371,
		NotHasKingdomKingdomSkin				= 7372,
		AlreadyUsedKingdomSkin					= 7373,
		MaxKingdomLevel							= 7374,
		NotEnoughKingdomExp						= 7375,
		KingdomLogoTypeRequired					= 7376,
		KingdomLogoTableNoRequired				= 7377,
		InvalidKingdomLogoType					= 7378,
		InvalidKingdomTableNo					= 7379,
		AlreadyHadKingdomMark					= 7380,
		NotOpenedOriginalKingdomCard			= 7381,
		AlreadyHadKingdomCostume				= 7382,
		InvalidKingdomCardTableNo				= 7383,
		AlreadyUsedKingdomCostume				= 7384,
		AlreayGainedAllRewards					= 7385,
		AlreadyGainedDailyReward				= 7386,
		NotSatisfyKingdomBattleCount			= 7387,
		KingdomScheduleTypeRequired				= 7388,
		InvalidKingdomScheduleType				= 7389,
		NotFoundPrevRankingSchedule				= 7390,
		AlreadyGainedPrevRankingReward			= 7391,
		NotSatisfyKingdomRanking				= 7392,
		DonationAlreadyExist					= 7393,
		DonationQuantityRequired				= 7394,
		DonationSequenceRequired				= 7395,
		InvalidDonationSequence					= 7396,
		UserTierRarityDonateAnymore				= 7397,
		DailyLimitDonateAnymore					= 7398,
		CantDonateToKingdomMemberYet			= 7399,
		/// <summary>
		/// The 7300 block runs on past 7399, so KingdomEXPRequired (7400) through
		/// CantDisbandKingdom (7407) belong to it even though grouping by hundreds would place them
		/// under 74, which has no header value.
		/// </summary>
		KingdomEXPRequired						= 7400,
		DeckNameRequired						= 7401,
		DeckNameHasProhibitedWord				= 7402,
		DeckNameTooLong							= 7403,
		SeasonNoRequired						= 7404,
		DuplicateKingdomName					= 7405,
		ReceiversCardExceedMaximumQuantity		= 7406,
		CantDisbandKingdom						= 7407,

		/// <summary>
		/// Block 7500 starts with AdsContentsError, then 7501 to 7504, the last codes below the
		/// high groups.
		/// </summary>
		AdsContentsError                        = 7500,
		ClosedAdsBoosterPackNotExist            = 7501,
		StartAdsFirst                           = 7502,
		StartDifferentAds                       = 7503,
		ClosedPackSlot                          = 7504,

		/// <summary>
		/// No header here: UnhandledRequest takes 50000 itself and InvalidTarget takes 50001.
		/// </summary>
		UnhandledRequest						= 50000,
		InvalidTarget							= 50001,

		/// <summary>
		/// The matching group runs from 53000 to 53005, with InvalidMatchingToken at 53000 and no
		/// separate header value.
		/// </summary>
		InvalidMatchingToken					= 53000,
		BattleTicketRequired					= 53001,
		CantEnterKingdomBattleYet				= 53002,
		MatchingIsInProgress					= 53003,
		BadNetwork								= 53004,
		CantFindOppenent						= 53005,
		/// <summary>
		/// The last group holds 55000 and 55001, and 55001 is the largest value in the enum.
		/// </summary>
		DuplicateLogin							= 55000,
		RepeatChattingBan						= 55001,
	}
}
