/*
 * Declares the unit enums for attack type, cloning, per-card creation, info control fields,
 * location, status effects and summon categories, each using 0 for NONE. Most members have
 * explicit numbers, so a member's value does not depend on its position in the list.
 */
using Protocol;

namespace QUADABEX
{
    #region 値型
    /// <summary>
    /// 召喚されるキャッスルやユニットの種類
    /// </summary>
    public enum UnitAttackType
    {
        NONE = 0,
        Melee = 1,       	// 近接(スモーク) 
        Range = 2,         // 遠距離(バブル) 
        /// <summary>
        /// Count has no explicit number, so it follows Range as 3, which is the member count
        /// including NONE.
        /// </summary>
        Count,
    }

    /// <summary>
    /// クローン召喚タイプ
    /// </summary>
    public enum UnitCloneType
    {
        NONE = 0,             // なし
        Clone = 1,            // クローン
    }

    /// <summary>
    /// 各キャラの個性も変えれるように個々で作る場合は各UnitCreateTypeで定数を作ってキャラごとに初期化をする　/
    /// </summary>
    public enum UnitCreateType
    {
        /// <summary>
        /// Values 1 to 5 are the shared creation types, and 6 onward name individual cards. The
        /// sequence runs without gaps to 41, so a new entry would take 42 whatever its alphabetical
        /// position in the list.
        /// </summary>
        NONE = 0,									 //nullに設定してる。保険の為何設定に   
        UnitCommon = 1,						     //ユニットを作成する時に呼び出す
        BuildingCommon = 2,					     //建物を作成する時に呼び出す
        SpellCommon = 3,						 //スペルを作成する時に呼び出す
        CampCommon = 4,						     //キャンプを作成する時に呼び出す
        GuardCommon = 5,						 //ガーディアンを作成する時に呼び出す

        UnitDukeOfNuts = 6,
        UnitSwordFin = 7,
        UnitScorcher = 8,
        UnitGunter = 9,

        SpellTileAbsorption = 10,

        UnitSelfDestructiveness = 11,
        UnitHPSelfDestructiveness = 12,
        UnitSummonSelfDestructiveness = 13,

        UnitNeptr = 14,

        UnitRattleBalls = 15,

        BuildingKingOfMars = 16,

        UnitDeath = 17,

        UnitIceKing = 18,

        BuildingSkeletonTomb = 19,
        BuildingBananaGuardBarracks = 20,

        UnitFireWolfPup = 21,

        UnitBusinessMan = 22,

        UnitMarceline = 23,

        UnitEarlOfLemongrab = 24,

        UnitSkeleton = 25,

        UnitMrGus = 26,

        UnitBlossom = 27,
        UnitButtercup = 28,
        UnitBubbles = 29,

        UnitProhyasWarriorBM = 30,
        UnitVambreWarriorMM = 31,
        UnitXLR8 = 32,

        UnitGwenTennyson = 33,

        //カード能力追加時は以下にアルファベット順で行を追加して下さい

        SpellChemicalXAntidote = 34,

        UnitStevenQuartzUniverse = 35,

        UnitPowerpuffGirls = 36,

        UnitUncleGrandpaRugby = 37,

        UnitPrincessBubblegum = 38,

        SpellMovingSpeedIncreaseType = 39,
        SpellMovingSpeedDecreaseType = 40,
        SpellTheKeystoneOfBezel = 41,
    }

    /// <summary>
    /// ユニット情報制御の種類
    /// </summary>
    public enum UnitInfoControlType
    {
        NONE = 0,
        HitPoints = 1,
        ShieldHitPoints = 2,
        Damage = 3,
        AreaDamage = 4,
        RushDamage = 5,
        DeathDamage = 6,
        DotDamage = 7,
        BuildingDamage = 8,
        DamagePerSecond = 9,
        StatusDurationTime = 10,
        InvokeTime = 11,
        FreezeDuration = 12,
        DeployTime = 13,
        LifeTime = 14,
        SpawnSpeed = 15,
        Targets = 16,
        SummonUnitLevel = 17,
        HitSpeed = 18,
        Range = 19,
        /// <summary>
        /// This Count is an ordinary field value of 20 with TileRange and others after it, not a
        /// member count. The values run without gaps up to 42.
        /// </summary>
        Count = 20,
        TileRange = 21,
        CardNormalReproduction = 22,
        CardRareReproduction = 23,
        CardUniqueReproduction = 24,
        CardHeroReproduction = 25,
        CardLegendReproduction = 26,
        HitPointsReproduction = 27,
        ShieldHitPointsReproduction = 28,
        MoveSpeed = 29,
        DotBuildingDamage = 30,
        PropertyDurationTime = 31,
        SpecialUnitDamage = 32,
        SpecialBuildingDamage = 33,
        PropertyDamage = 34,
        PropertyBuildingDamage = 35,
        StatusDamageDecrease = 36,
        SpawnDamage = 37,
        DoubleDamage = 38,
        DoubleDamagePerSecond = 39,
        BuildingDamagePerSecond = 40,
        StatusDamagePerSecond = 41,
        StatusBuildingDamagePerSecond = 42,
    }

    /// <summary>
    /// ユニット位置の種類
    /// </summary>
    public enum UnitLocationType
    {
        NONE = 0,       // なし
        /// <summary>
        /// All is the only location value besides NONE.
        /// </summary>
        All = 1,        // 全てに
    }

    /// <summary>
    /// 状態異常の種類
    /// </summary>
    public enum UnitStatusEffectType
    {
        NONE = 0,          // なし
        Slow = 1,          // 速度低下
        Dot = 2,           // 継続ダメージ
        Stun = 3,          // スタン
        Knockback = 4,     // ノックバック
        Magnet = 5,        // マグネット
        MindControl = 6,   // マインドコントロール
        Increase = 7,      // 増加
        DamageDecrease = 8,// ダメージ削減
    }

    /// <summary>
    /// ユニット召喚の種類
    /// </summary>
    public enum UnitSummonType
    {
        NONE = 0,           // なし
        Unit = 1,           // ユニット
        Camp = 2,           // キャンプ
        Guardian = 3,       // ガーディアン
        Spell = 4,          // スペル
        Building = 5,       // 建物
        /// <summary>
        /// All is an ordinary value of 6, not a bit combination. The values are not powers of two
        /// and the enum has no Flags attribute, so, for example, Unit | Spell gives 5, which is
        /// Building.
        /// </summary>
        All = 6,            // 全て
    }
    #endregion
}
