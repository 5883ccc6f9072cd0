/*
 * Defines the game-side enums for quests, scenes, seasons, the shop, speech bubbles, status
 * immunities, tutorials and UI view and popup numbers. Most enums reserve 0 for a NONE or kNone
 * member, so a default-initialized field reads as the empty choice. Some enums end in a Count
 * member, and several UI enums spread their numbers into blocks by screen area. Because nearly
 * every number is written out, reordering members leaves their values unchanged, while changing a
 * number changes the value that member converts to.
 */
namespace QUADABEX
{
    #region 値型
    /// <summary>
    /// ポーズの種類
    /// </summary>
    public enum PauseType
    {
        /// <summary>
        /// Three states instead of a bool: 0 means unset, which keeps it apart from an explicit
        /// NotPause (2).
        /// </summary>
        NONE = 0,
        Pause = 1,
        NotPause = 2,
    }

    /// <summary>
    /// クエストカウントのリセットタイプ
    /// </summary>
    public enum QuestCountResetType
    {
        /// <summary>
        /// Same three-state pattern as PauseType: 0 unset, 1 reset, 2 not reset.
        /// </summary>
        NONE = 0,
        Reset = 1,
        NotReset = 2,
    }

    /// <summary>
    /// クエストのパス
    /// </summary>
    public enum QuestTargetPath
    {
        NONE = 0,
        Training = 1,
        Normal = 2,
        Ranking = 3,
    }

    /// <summary>
    /// クエストの種類
    /// </summary>
    public enum QuestTargetType
    {
        /// <summary>
        /// Target types run from 1 to 19 without gaps, so a new target would take 20.
        /// </summary>
        NONE = 0,
        LVAttainment = 1,
        AchieveRanking = 2,
        GoldCollection = 3,
        CandyCollection = 4,
        CardCollection = 5,
        UserDonation = 6,
        KingdomDonation = 7,
        FriendBattle = 8,
        Replay = 9,
        NormalBattleChallenge = 10,
        NormalBattleWin = 11,
        NormalBattleWins = 12,
        NormalBattleLose = 13,
        PlunderBattleChallenge = 14,
        PlunderBattleWin = 15,
        JoinKingdom = 16,
        KingdomBattleChallenge = 17,
        KingdomBattleWin = 18,
        EventAchieveRanking = 19,
    }

    /// <summary>
    /// クエストの種類
    /// </summary>
    public enum QuestType
    {
        /// <summary>
        /// The event variants take 3 to 5, after the two base types Achievement (1) and DailyQuest
        /// (2).
        /// </summary>
        NONE = 0,
        Achievement = 1,
        DailyQuest = 2,
        EventQuest = 3,
        EventDaily = 4,
        EventAchievement = 5,
    }

    /// <summary>
    /// ランク計算タイプ
    /// </summary>
    public enum RankCalculateType
    {
        /// <summary>
        /// Percentage is the only calculation type besides NONE.
        /// </summary>
        NONE = 0,
        Percentage = 1,
    }

    /// <summary>
    /// リピートの有無
    /// </summary>
    public enum RepeatType
    {
        /// <summary>
        /// Same three-state pattern: 0 unset, 1 repeat, 2 explicit no repeat.
        /// </summary>
        NONE = 0,
        Repeat = 1,
        NotRepeat = 2,
    }

    /// <summary>
    /// リプレイ共有の種類
    /// </summary>
    public enum ReplayShareType
    {
        NONE = 0,
        Friend = 1,
        Kingdom = 2,
    }

    /// <summary>
    /// シーン値
    /// </summary>
    public enum SceneList
    {
        /// <summary>
        /// None is -1 rather than 0, so Logo takes 0 and the real scenes fill 0 to 8. Count is 9,
        /// the number of real scenes, which fits an array indexed by scene value.
        /// </summary>
        None = -1,
        Logo = 0,
        Login = 1,
        Lobby = 2,
        MultiInGame = 3,
        Loading = 4,
        StartUp = 5,
        SingleInGame = 6,
        ReplayInGame = 7,
        Synopsis = 8,
        Count = 9,
    }

    /// <summary>
    /// シーズンの種類
    /// </summary>
    public enum SeasonType
    {
        /// <summary>
        /// Count has no explicit number, so it follows Season03 as 4. That is the number of members
        /// including NONE, not the number of seasons, which is 3.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// 1周目でやるシーズン
        /// </summary>
        Season01 = 1,
        /// <summary>
        /// 2周目でやるシーズン
        /// </summary>
        Season02 = 2,
        /// <summary>
        /// 3周目でやるシーズン
        /// </summary>
        Season03 = 3,
        Count,
    }

    /// <summary>
    /// ショップのバフ種類
    /// </summary>
    public enum ShopBuffType
    {
        /// <summary>
        /// Buff types run from 1 to 5 without gaps.
        /// </summary>
        NONE = 0,
        GoldUp = 1,
        CardUp = 2,
        PackOpenTimeDown = 3,
        DailyCandy = 4,
        DailyBooster = 5,
    }

    /// <summary>
    /// 表示するショップの種類
    /// </summary>
    public enum ShopDisplayType
    {
        NONE = 0,
        SpecialNormal = 1,
        SpecialCard = 2,
        SpecialEmoticon = 3,
        SpecialPack = 4,
    }

    /// <summary>
    /// ショップの制限時間の種類
    /// </summary>
    public enum ShopLimitTimeType
    {
        NONE = 0,
        AtExactlyNoon = 1,
        AfterPurchase = 2,
    }

    /// <summary>
    /// ショップの制限種類
    /// </summary>
    public enum ShopLimitType
    {
        /// <summary>
        /// Limit types run from 1 to 5, and WatchAdvertisement (4) sits beside the calendar periods
        /// Daily, Weekly and Monthly.
        /// </summary>
        NONE = 0,
        Daily = 1,
        Weekly = 2,
        Monthly = 3,
        WatchAdvertisement = 4,
    }

    /// <summary>
    /// スキップ許容
    /// </summary>
    public enum SkipButtonExposure
    {
        /// <summary>
        /// Same three-state pattern: 0 unset, 1 use, 2 explicit not use.
        /// </summary>
        NONE = 0,
        Use = 1,
        NotUse = 2,
    }

    /// <summary>
    /// スペシャルの種類
    /// </summary>
    public enum SpecialType
    {
        NONE = 0,
        NormalSpecial = 1,
        SlotSpecial = 2,
        FusionSpecial = 3,
    }

    /// <summary>
    /// キャラクター吹き出し
    /// </summary>
    public enum SpeechBubbleImgType
    {
        /// <summary>
        /// Same three-state pattern: 0 unset, 1 with the bubble image, 2 explicitly without.
        /// </summary>
        NONE = 0,
        SpeechBubbleImg = 1,
        NotSpeechBubbleImg = 2,
    }

    /// <summary>
    /// キャラクター吹き出し条件分岐画像
    /// </summary>
    public enum SpeechBubbleImgConditionType
    {
        NONE = 0,
        // ロビーの吹き出し条件（番号は絶対に動かさないこと）
        LobbyWaitingBattle = 1,
        LobbyWaitingPlunder = 2,
        LobbyWaitingTileBooster = 3,
        LobbyWaitingFreeBooster = 4,
        LobbyWaitingKingdom = 5,
        LobbyWaitingSpecialOffer = 6,
        LobbyWaitingAchievement = 7,
        LobbyWaitingBoosterFull = 8,
        LobbyWaitingAchievementNotReward = 9,
        // ロビーのFreeブースター条件
        FreeBoosterCoolDownTime = 10,
        // ロビーのタイルブースター条件
        TileBoosterNotConditon = 11,
        TileBoosterCoolDownTime = 12,
        // ロビーのブースター条件
        BoosterCoolDownTime = 13,
        // ロビーのプランダー条件
        PlunderModeNormalProgress = 14,
        /// <summary>
        /// Plunder conditions pair a Progress value and a Start value for each of Normal, Hard and
        /// Hell (14 to 19). They are followed by NotPlunderMode (20) and one Not value per
        /// difficulty (21 to 23).
        /// </summary>
        PlunderModeNormalStart = 15,
        PlunderModeHardProgress = 16,
        PlunderModeHardStart = 17,
        PlunderModeHellProgress = 18,
        PlunderModeHellStart = 19,
        NotPlunderMode = 20,
        PlunderModeNotNormal = 21,
        PlunderModeNotHard = 22,
        /// <summary>
        /// This is the last condition at 23, so a condition appended after it would take 24.
        /// </summary>
        PlunderModeNotHell = 23,
    }

    /// <summary>
    /// キャラクター吹き出しオン画像
    /// </summary>
    public enum SpeechBubbleImgOnType
    {
        NONE = 0,
        NormalBattleWait = 1,
        PlunderBattleWait = 2,
        Wait = 3,
        Special = 4,
    }

    /// <summary>
    /// 状態異常耐性保持の種類
    /// </summary>
    public enum StatusEffectImmunityType
    {
        /// <summary>
        /// These numbers differ from UnitStatusEffectType's numbers for effects of the same name:
        /// Magnet is 2 here but 5 there, and MindControl is 4 here but 6 there. A cast between the
        /// two enums maps numbers, not names.
        /// </summary>
        NONE = 0,
        KnockBack = 1,
        Magnet = 2,
        PositionFixed = 3,
        MindControl = 4,
        ExchangePosition = 5,
        DamageDecrease = 6,
    }

    /// <summary>
    /// 召喚範囲作動の種類
    /// </summary>
    public enum SummonRangeActivateType
    {
        /// <summary>
        /// Activate is the only value besides NONE, so the enum works as an on/off switch with 0 as
        /// off.
        /// </summary>
        NONE = 0,
        Activate = 1,
    }

    /// <summary>
    /// ターゲットが死んだ時の再探索の有無
    /// </summary>
    public enum TargetDeadReSearchType
    {
        /// <summary>
        /// Same three-state pattern: 0 unset, 1 search again, 2 explicitly do not search.
        /// </summary>
        NONE = 0,
        Search = 1,
        NotSearch = 2,
    }

    /// <summary>
    /// チーム色
    /// </summary>
    public enum TeamColor
    {
        NONE = 0,
        Blue = 1,
        Red = 2,
    }

    /// <summary>
    /// チュートリアル
    /// </summary>
    public enum TutorialCharacterDirectionType
    {
        /// <summary>
        /// Reversal is the only value besides NONE, so 0 means no reversal.
        /// </summary>
        NONE = 0,
        Reversal = 1,
    }

    /// <summary>
    /// チュートリアル再生条件
    /// </summary>
    public enum TutorialPlayConditionType
    {
        NONE = 0,
        /// <summary>
        /// バトル勝利数
        /// </summary>
        BattleWin = 1,
        /// <summary>
        /// レベル達成
        /// </summary>
        LvAttainment = 2,
    }

    /// <summary>
    /// チュートリアルスキップ種類
    /// </summary>
    public enum TutorialSkipType
    {
        /// <summary>
        /// ProgressToBeginning and SkipBattleTutorial take 1 and 2, and Section1_1 takes 4, so
        /// later sections are offset. From Section2 on, each value is the section number plus 3,
        /// for example Section2 is 5 and Section28 is 31.
        /// </summary>
        NONE = 0,
        ProgressToBeginning = 1,
        SkipBattleTutorial = 2,
        // 基礎ヘルプ
        Section1 = 3,
        Section1_1 = 4,
        // チュートリアル
        Section2 = 5,
        Section3 = 6,
        Section4 = 7,
        Section5 = 8,
        Section6 = 9,
        Section7 = 10,
        Section8 = 11,
        Section9 = 12,
        Section10 = 13,
        Section11 = 14,
        Section12 = 15,
        Section13 = 16,
        Section14 = 17,
        Section15 = 18,
        Section16 = 19,
        Section17 = 20,
        Section18 = 21,
        Section19 = 22,
        Section20 = 23,
        Section21 = 24,
        Section22 = 25,
        Section23 = 26,
        Section24 = 27,
        Section25 = 28,
        Section26 = 29,
        Section27 = 30,
        Section28 = 31,
        /// <summary>
        /// EndPoint is 1000, far above the last section (31), which leaves room for more sections
        /// below it.
        /// </summary>
        EndPoint = 1000,
    }

    /// <summary>
    /// チュートリアルの種類
    /// </summary>
    public enum TutorialType
    {
        /// <summary>
        /// Tutorial types run from 1 to 19 without gaps, so the next one would take 20.
        /// </summary>
        NONE = 0,
        TutorialStart = 1,
        BattleGuide = 2,
        BattleRuleGuide = 3,
        BattleResultGuide = 4,
        TutorialSkipStart = 5,
        FreeBoosterGuide = 6,
        BoosterGuide = 7,
        BattleDeckGuide = 8,
        CardChangeGuide = 9,
        CardUpgradeGuide = 10,
        NavigationGuide = 11,
        BattleStartNavigationGuide = 12,
        SpellStrategyGuide = 13,
        TileBoosterGuide = 14,
        RankingInfoGuide = 15,
        AchievementsGuide = 16,
        ShopGuide = 17,
        PlunderModeGuide = 18,
        KingdomGuide = 19,
    }

    /// <summary>
    /// チュートリアルのUIの種類
    /// </summary>
    public enum TutorialUIType
    {
        /// <summary>
        /// UI types run from 1 to 29 without gaps.
        /// </summary>
        NONE = 0,
        InGameStart = 1,
        InGamePlay = 2,
        InGameResult = 3,
        Lobby = 4,
        LobbyBattleStart = 5,
        LobbyRanking = 6,
        LobbyAchievements = 7,
        LobbyFreeBooster = 8,
        LobbyWinBooster = 9,
        LobbyTileBooster = 10,
        LobbyPlunder = 11,
        LobbyPlunderHelp = 12,
        LobbyKingdom = 13,
        LobbyShop = 14,
        LobbyBattleDeck = 15,
        BattleDeck = 16,
        BattleDeckUI = 17,
        BattleDeckUpgrade = 18,
        BattleDeckLobby = 19,
        BattleDeckOrganize = 20,
        Shop = 21,
        ShopCard = 22,
        ShopBooster = 23,
        ShopCandy = 24,
        ShopGold = 25,
        ShopBuff = 26,
        ShopSpecialOffer = 27,
        RankingInfo = 28,
        Achievements = 29,
    }

    /// <summary>
    /// UIのタグで使っている添付物
    /// </summary>
    public enum UIAttachNo
    {
        /// <summary>
        /// No member is 0, so a default-initialized UIAttachNo holds 0, which names no member.
        /// </summary>
        HeroInventory = 1,
        HeroDeck = 2,
    }

    /// <summary>
    /// UIのタグで使っているボタン画像とコリジョンー覧
    /// </summary>
    public enum UIButtonImageAndLockNo
    {
        /// <summary>
        /// No member is 0 here either, so a default-initialized value names neither Image nor Lock.
        /// </summary>
        Image = 1,
        Lock = 2,
    }

    /// <summary>
    /// UIのタグで使っている添付物
    /// </summary>
    public enum UIImageAndLabelNo
    {
        /// <summary>
        /// Members start at 1, so 0 is not a named value of this enum.
        /// </summary>
        IconImage = 1,
        ValueLabel = 2,
        AddObject = 3,
    }

    /// <summary>
    /// InGameViewのリスト番号管理
    /// </summary>
    public enum UIInGameViewNo
    {
        /// <summary>
        /// Numbers are grouped with gaps: 1 to 3, then 11 and 12, then 101, then 201. This leaves
        /// room to add entries inside each group.
        /// </summary>
        kNone = 0,
        kScoreTile = 1,
        kBattleTimer = 2,
        kUserHands = 3,
        kBattleStart = 11,
        kBattleResult = 12,
        kPlunderSelect = 101,
        kReplayMenu = 201,
    }

    /// <summary>
    /// ポップアップのリスト番号
    /// ※プロトコル通信受信時に使用
    /// </summary>
    public enum UIPopupNo
    {
        /// <summary>
        /// Popup numbers are spread in blocks with unused values inside them, for example 11, 13
        /// and 15 in the first block. kSynopsisPlayPopup at 1000 is the highest value.
        /// </summary>
        kNone = 0,
        // 11-20 マルチプレイ
        kMatchingPopup = 11,
        kProfilePopup = 13,
        kEmoticonSelectPopup = 15,
        // 21-30 カード所持
        kUserCardInfoPopup = 21,
        kUserCardInfoPopupWithoutButton = 22,
        kUserCardSpecialInfoPopup = 23,
        kUserCardInfoFindablePopup = 24,
        kCardLevelUpPopup = 29,
        // 31-40 ショップ
        kShopBuyCardPopup = 31,
        kShopBuyBoosterPackPopup = 32,
        kShopBuyPackagePopup = 33,
        kShopGetSpecialPopup = 41,
        kShopGetEmoticonPopup = 42,
        // 51-60 カードの寄付
        kDonationPopup = 51,
        kDonatedCardPopup = 52,
        // 61-70 ローカライズ
        kLocationSelectPopup = 61,
        kLanguageSelectPopup = 62,
        kSoundSelectPopup = 63,
        // 71-80 フレンド
        kSocialPopup = 71,
        kFriendBattleFormPopup = 72,
        // 81-90 アカウント設定
        kGameSettingOptionPopup = 81,
        kGameAccountOptionPopup = 82,
        kDeleteAccountPoup = 83,
        // 96-100 その他
        kBuyPopup = 96,
        // 100-110 キングダム
        kKingdomMarkSettingPopup = 100,
        kKingdomNonUnitUpgradePopup = 101,
        // 121-130 キングダムカードの管理
        kKingdomCardInfoPopup = 121,
        kKingdomCardInfoPopupWithoutButton = 122,
        kKingdomCardSpecialInfoPopup = 123,
        kKingdomCardInfoPopupWithGuide = 124,
        kKingdomCardInfoPopupWithUpgrade = 125,
        kApproveKingdomPopup = 130,
        // 180-200 キングダムその他
        kKingdomBattleDailyRewardPopup = 180,
        kKingdomBattleKingdomRewardPopup = 181,
        kKingdomBuyPopup = 196,
        kKingdomItemBuyPopup = 197,
        kKingdomSpecialBuyPopup = 198,
        kKingdomMessagePopup = 199,
        // 311-320 パック
        kBoosterPackOpenPopup = 311,
        kBoosterPackInfoPopup = 312,
        // 321-330 その他
        kUserLevelUpPopup = 322,
        kWorldOpenPopup = 323,
        // 401-410 ヘルプ
        kHelpPopup = 401,
        kHelpDetailPopup = 402,
        kMapInfomation = 502,
        kChangeNamePopup = 600,
        // 700-
        kEventQuestPopup = 700,
        // 800-810 初回起動
        kAgeSelectPopup = 800,

        kSynopsisPlayPopup = 1000,
    }

    /// <summary>
    /// Viewのリスト番号
    /// ※プロトコル通信受信時に使用
    /// </summary>
    public enum UIViewNo
    {
        // ※200番後半は予約（InGameViewで、Noを使用しているから）
        kNone = 0,
        // デッキ
        kDeckView = 1,
        // ランキング
        kPlayerRankingInfoListView = 2,
        /// <summary>
        /// View numbers leave gaps between groups: kingdom views at 10 to 22 and kingdom battle
        /// views at 30, 41 and 42. Single views follow at 51, 77, 81 and 99, then kBmoGameView at
        /// 101.
        /// </summary>
        kKingdomRankingInfoListView = 3,
        // キングダム
        kKingdomView = 10,
        kKingdomMainView = 11,
        kKingdomCreateView = 12,
        kKingdomSearchView = 13,
        kKingdomBattleInfoView = 14,
        kKingdomDeckSettingView = 15,
        kKingdomCardListView = 16,
        kKingdomCardDetailView = 17,
        kKingdomHallOfFameView = 18,
        kKingdomHallOfFameDetailView = 19,
        kKingdomInfoView = 20,
        kKingdomDetailInfoView = 21,
        kKingdomSettingView = 22,
        // キングダムバトル
        kKingdomBattleRewardInfoView = 30,
        kKingdomBattlePersonalRewardView = 41,
        kKingdomBattleKingdomRewardView = 42,
        // ショップ
        kShopView = 51,
        // クエスト
        kAchievementsView = 77,
        // リプレイルーム
        kRecordRoomView = 81,
        // コンテンツサムネイル
        kContentsMainView = 99,

        // タワーアタック
        kBmoGameView = 101,
    }
    #endregion
}
