namespace QUADABEX
{
	/// <summary>
	/// Enumerates log detail kinds as contiguous codes 1 to 78; the Start and End entries give
	/// numeric ranges for the pack entries.
	/// </summary>
	public enum LogDetailsType		: int
	{
		NONE = 0,
		NormalBattleReward			= 1,
		PlunderBattleReward			= 2,
		KingdomBattleReward			= 3,
		KingdomSeasonReward			= 4,
		KingdomRoundReward			= 5,
		AchievementReward			= 6,
		BMOGameReward				= 7,
		ShopCardBuy					= 8,
		ShopPackBuy					= 9,
		ShopGoldBuy					= 10,
		ShopCandyBuy				= 11,
		ShopBuffBuy					= 12,
		ShopSpecialBuy				= 13,
		UserDonation				= 14,
		KingdomDonation				= 15,
		UserNameChange				= 16,
		KingdomCreate				= 17,
		SpecialActivation			= 18,
		/// <summary>
		/// StartPack (19) and EndPack (52) bracket codes 20 to 51, so a value v lies between them
		/// when 19 &lt; v &lt; 52.
		/// </summary>
		StartPack					= 19,
		FreePack					= 20,
		FreeHugePack				= 21,
		TilePack					= 22,
		TutorialPack				= 23,
		SilverPack					= 24,
		SilverHugePack				= 25,
		GoldPack					= 26,
		GoldHugePack				= 27,
		DiamondPack					= 28,
		DiamondHugePack				= 29,
		LegendPack					= 30,
		HeroPack					= 31,
		UniquePack					= 32,
		RarePack					= 33,
		NormalPack					= 34,
		LeaguePack					= 35,
		NormalHugePack				= 36,
		RareHugePack				= 37,
		UniqueHugePack				= 38,
		HeroHugePack				= 39,
		KingdomNormalPack           = 40,
		KingdomRarePack				= 41,
		KingdomUniquePack			= 42,
		KingdomHeroPack             = 43,
		KingdomLegendPack			= 44,
		/// <summary>
		/// StartIpPack (45) and EndIpPack (51) bracket 46 to 50, where each pack code is 45 plus
		/// its IPType value; Ben10 is 2 in IPType, which gives Ben10Pack at 47.
		/// </summary>
		StartIpPack					= 45,
		AdventureTimePack			= 46,
		Ben10Pack					= 47,
		ThePowerpuffGirlsPack		= 48,
		UncleGrandpaPack			= 49,
		MightyMagiswordsPack		= 50,
		EndIpPack					= 51,
		EndPack						= 52,
        /// <summary>
        /// Codes from 53 come after EndPack, so a StartPack-to-EndPack range test leaves out
        /// SlotOpenPack (53), ShopPack (54) and the other values here, even where the name ends in
        /// Pack.
        /// </summary>
        SlotOpenPack                = 53,
        ShopPack                    = 54,
        KingdomPack                 = 55,
        AllPack                     = 56,
        IpPack                      = 57,
        /// <summary>
        /// PlunderTicket through KingdomGuardianUpgrade continue without gaps up to 78, the largest
        /// value in the enum.
        /// </summary>
        PlunderTicket 				= 58,
        KingdomBattleTicket 		= 59,
        KingdomDonationTicket 		= 60,
        OneChanceSeason             = 61,
        ChancePack                  = 62,
        ChanceSpecial               = 63,
        ChanceEmoticon              = 64,
        DailyCandy                  = 65,
        KingdomMark                 = 66,
        TutorialReward              = 67,
        QuestReward                 = 68,
        KingdomBattleDailyReward    = 69,
        KingdomCard                 = 70,
        KingdomSkin                 = 71,
        KingdomSpecial              = 72,
        SpecialSlotOpen             = 73,
        KingdomSpecialSlotOpen      = 74,
        CardUpgrade                 = 75,
        KingdomCardUpgrade          = 76,
        KingdomCampUpgrade          = 77,
		KingdomGuardianUpgrade		= 78,
	}
}
