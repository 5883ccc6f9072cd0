/*
 * Lists reward and resource kinds with fixed numbers grouped into bands. Single resources take 1
 * to 10, advertisement rewards 70 to 75, card resets 80 to 84, packs 99 to 199 and special rewards
 * 200 to 204. Tickets take 300 to 303, the emoticon 500, miscellaneous kinds 700 to 705, kingdom
 * rewards 800 to 806 and cash kinds 997 to 999.
 */
namespace QUADABEX
{
    #region 値型
    /// <summary>
    /// 報酬の種類
    /// </summary>
    public enum WealthType
    {
        NONE = 0,

        #region 常に一つしかないリソース
        Gold = 1,
        Candy = 2,
        Card = 3,
        Exp = 4,
        Buff = 5,
        Special = 6,
        KingdomExp = 7,
        KingdomPoint = 8,
        KingdomCard = 9,
        KingdomSpecial = 10,
        #endregion

        #region 広告
        AdvertisementPack = 70,
        AdvertisementSlot = 71,
        AdvertisementShopCard = 72,
        Advertisement = 73,
        AdvertisementBmoGameCoin = 74,
        AdvertisementBmoGameLifeAdd = 75,
        #endregion

        #region カードリセット
        NormalReset = 80,
        RareReset = 81,
        UniqueReset = 82,
        HeroReset = 83,
        LegendReset = 84,
        #endregion

        #region パック
        /// <summary>
        /// StartPack (99) and EndPack (199) bound the pack band, so every other pack value lies
        /// strictly between them.
        /// </summary>
        StartPack = 99,
        FreePack = 100,
        FreeHugePack = 101,
        TilePack = 102,
        TutorialPack = 103,
        SilverPack = 104,
        SilverHugePack = 105,
        GoldPack = 106,
        GoldHugePack = 107,
        DiamondPack = 108,
        DiamondHugePack = 109,
        LegendPack = 110,
        HeroPack = 111,
        UniquePack = 112,
        RarePack = 113,
        NormalPack = 114,
        Dummy1 = 115,       // リソースを飛ばすためのダミー（115～119）
        Dummy2 = 116,       // リソースを飛ばすためのダミー（115～119）
        Dummy3 = 117,       // リソースを飛ばすためのダミー（115～119）
        Dummy4 = 118,       // リソースを飛ばすためのダミー（115～119）
        Dummy5 = 119,       // リソースを飛ばすためのダミー（115～119）
        LeaguePack = 120,
        NormalHugePack = 121,
        RareHugePack = 122,
        UniqueHugePack = 123,
        HeroHugePack = 124,
        KingdomNormalPack = 125,
        KingdomRarePack = 126,
        KingdomUniquePack = 127,
        KingdomHeroPack = 128,
        KingdomLegendPack = 129,

        // IP系パック
        StartIpPack = 181,
        /// <summary>
        /// StartIpPack (181) and EndIpPack (198) bound the IP pack values 182 to 186, which leaves
        /// 187 to 197 free.
        /// </summary>
        AdventureTimePack = 182,
        Ben10Pack = 183,
        ThePowerpuffGirlsPack = 184,
        UncleGrandpaPack = 185,
        MightyMagiswordsPack = 186,
        EndIpPack = 198,
        EndPack = 199,
        #endregion

        #region 特殊報酬
        OneChanceSeason = 200,
        ChancePack = 201,
        ChanceSpecial = 203,
        ChanceEmoticon = 204,
        #endregion

        #region チケット
        PlunderTicket = 300,
        KingdomBattleTicket = 301,
        KingdomDonationTicket = 302,
        BmoGameCoin = 303,
        #endregion

        #region エモート
        Emoticon = 500,
        #endregion

        #region その他
        BattleWinGold = 700,
        SlotOpenPack = 701,
        ShopPack = 702,
        KingdomPack = 703,
        AllPack = 704,
        IpPack = 705,
        #endregion

        #region キングダムの報酬
        KingdomCamp = 800,
        KingdomGuardian = 801,
        KingdomPattern = 802,
        KingdomPatternColor = 803,
        KingdomSymbol = 804,
        KingdomSymbolColor = 805,
        KingdomBorder = 806,
        #endregion

        #region 課金石からのゴールド購入、キャンディー購入
        /// <summary>
        /// CashGold and CashCandy sit just below Cash (999), the highest value in the enum.
        /// </summary>
        CashGold = 997,
        CashCandy = 998,
        #endregion

        Cash = 999,
    }
    #endregion
}
