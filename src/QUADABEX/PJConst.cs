using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// Constants shared across the game: PlayerPrefs keys (per-user keys get the user number
    /// appended), resource paths under Resources, sprite names, web pages and the shop item table
    /// (801) rows the ads and daily rewards are limited by.
    /// </summary>
    public static class PJConst
    {
        #region PlayerPrefs keys

        public const string BGM_SAVE = "BGM_SAVE";
        public const string DID_AGREE_TERMS = "DID_AGREE_TERMS";
        public const string KINGDOM_IS_WATCH_WAIT_MEMBER_BUTTON = "KINGDOM_IS_WATCH_WAIT_MEMBER_BUTTON";
        public const string KINGDOM_SEASON = "KINGDOM_SEASON";
        public const string KINGDOM_WAIT_MEMBER = "KINGDOM_WAIT_MEMBER";
        public const string LOGIN_PLATFORM_KEY = "LOGIN_PLATFORM_KEY";
        public const string NEW_CARD_LIST = "NEW_CARD_LIST";
        public const string NEW_EMOTICON = "NEW_EMOTICON";
        public const string NEW_SPECIAL_LIST = "NEW_SPECIAL_LIST";
        public const string PLUNDER_BATTLE_START_TIME = "PLUNDER_BATTLE_START_TIME";
        public const string POWER_SAVING = "POWER_SAVING";
        public const string SAVE_MAP_TIER = "SAVE_MAP_TIER";
        public const string SAVE_UNIT = "SAVE_UNIT";
        public const string SHOP_ENTRANCE_DAY = "SHOP_ENTRANCE_DAY";

        #endregion

        #region Shop item table (801) rows

        // The ad rows share their numbers with the matching WealthType members (70, 71, 72), as
        // AdManager's daily total row 73 does with WealthType.Advertisement.
        public const int ADS_PACK_OPEN_TABLE_NO = 70;
        public const int ADS_SLOT_OPEN_TABLE_NO = 71;
        public const int ADS_CARD_RESET_TABLE_NO = 72;
        public const int DAILY_GOLD_REWARD_DATA = 700;

        /// <summary>
        /// Slot number (the reply's idx) of the one ad booster slot.
        /// </summary>
        public const int FIXED_ADS_SLOT_IDX = 0;

        #endregion

        #region Resource paths

        public const string BOOSTER_PACK_PREFAB_PATH = "ListItem/BoosterPackItem";
        public const string CARD_INFO_GAUGE_PREFAB = "UIComponentPrefab/CardInfoGauge";
        public const string HAND_CARD_PREFAB = "UIUnitCard/HandCard";
        public const string SUMMON_CARD_PREFAB = "UIUnitCard/SummonCard";
        public const string FIELD_RETURN_MANA_RESOURCE_PATH = "FX_Prefab/FieldReturnMana";
        public const string UI_RETURN_MANA_RESOURCE_PATH = "FX_Prefab/UIReturnMana";
        public const string UNIT_SUMMON_GRID_RESOURCE_PATH = "InGameUI/UnitSummonGrid";

        /// <summary>
        /// Sound names under "Sound/Se/".
        /// </summary>
        public const string RETURN_MANA_EFFECT_SOUND = "return_mana_sound";

        public static readonly Dictionary<CardRarity, string> CARD_RARITY_EFFECT_SOUND = new Dictionary<CardRarity, string>()
        {
            { CardRarity.Normal, "card_normal_sound" },
            { CardRarity.Rare, "card_rare_sound" },
            { CardRarity.Unique, "card_unique_sound" },
            { CardRarity.Hero, "card_hero_sound" },
            { CardRarity.Legend, "card_legend_sound" },
        };

        public static readonly Dictionary<WealthType, string> WEALTH_TYPE_TEXTURE_PATH = new Dictionary<WealthType, string>()
        {
            { WealthType.Gold, "Texture/Wealth/wealth_gold" },
            { WealthType.Candy, "Texture/Wealth/wealth_candy" },
            { WealthType.KingdomPoint, "Texture/Wealth/wealth_kingdom_point" },
        };

        #endregion

        #region Sprite names

        /// <summary>
        /// Card frames are the prefix plus the lower-case rarity name; the back adds "_bg" and the
        /// Ben10 frame FRAME_BEN10.
        /// </summary>
        public const string CARD_FRAME_PREFIX = "ingame_Card_Frame_";
        public const string CARD_BACK_NAME_FRAME = CARD_FRAME_PREFIX + "{0}_bg";
        public const string FRAME_BEN10 = "_ben10";
        public const string CARD_LEVEL_BACKGROUND_FRAME = "card_level_bg_{0}";

        public const string UNIT_TYPE_BUILDING_IMG_NAME = "icon_unit_type_building";
        public const string UNIT_TYPE_SPELL_IMG_NAME = "icon_unit_type_spell";
        public const string UNIT_TYPE_UNIT_GROUND_IMG_NAME = "icon_unit_type_ground";
        public const string UNIT_TYPE_UNIT_AIR_IMG_NAME = "icon_unit_type_air";
        public const string UNIT_TYPE_SPECIAL_MARK_POSTFIX = "_special";

        /// <summary>
        /// Cash maps to no sprite: the store's price text carries the currency.
        /// </summary>
        public static readonly Dictionary<WealthType, string> WEALTH_TYPE_SPRITE_IMAGE_NAME = new Dictionary<WealthType, string>()
        {
            { WealthType.Gold, "icon_gold" },
            { WealthType.Candy, "icon_candy" },
            { WealthType.KingdomPoint, "icon_kingdom_point" },
            { WealthType.Cash, string.Empty },
        };

        public static readonly Dictionary<BattleModeType, string> BATTLE_MODE_DIFFICULTY_ICON = new Dictionary<BattleModeType, string>()
        {
            { BattleModeType.PlunderNormal, "icon_difficulty_normal" },
            { BattleModeType.PlunderHard, "icon_difficulty_hard" },
            { BattleModeType.PlunderHell, "icon_difficulty_hell" },
        };

        #endregion

        #region Web pages

        // Pages that take the language get the lower-case nation code appended.
        public const string NOTICE_URL = "https://notice.game.example/";
        public const string CONTACT_URL = "https://support.game.example/contact_";
        public const string TERM_OF_SERVICE_URL = "https://support.game.example/terms_";
        public const string SHOPPING_TERMS_URL = "https://support.game.example/shopping_terms_";
        public const string PERSONAL_INFOMATION_URL = "https://support.game.example/privacy_";

        #endregion
    }
}
