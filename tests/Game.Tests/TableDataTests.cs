/*
 * Checks that the game's tab-separated data tables load as shipped. It checks four things: the row
 * count of each table, decimal reading under a comma-decimal culture, how the matching-condition
 * pairs line up when a value is "-1", and that each English language file matches its Korean file
 * row by row. The table caches, the current culture and the chosen language are shared across the
 * process. Each test that loads tables therefore sets the culture first, then clears the caches,
 * and only then picks the language.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using QUADABEX;
using Xunit;

namespace Game.Tests
{
    // Table singletons and the language setting are process-wide, so this runs apart from other tests.
    [CollectionDefinition("TableData", DisableParallelization = true)]
    public class TableDataCollection
    {
    }

    /// <summary>
    /// Joins the non-parallel collection, so no other test in it changes the culture or the caches
    /// while these tests run.
    /// </summary>
    [Collection("TableData")]
    public class TableDataTests
    {
        // Every shipped table loads from src/Resources through its own class, with the English
        // language files; a malformed row, a missing file or a lost row fails here.
        [Fact]
        public void EveryShippedTableLoadsItsRows()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Drops cached sheets so that each GetSheet below reads its file again, under this
            // culture and language, and not a sheet left by an earlier test.
            TableSingletonManager.ClearAllTableSingleton();
            // This must come after the clear: clearing builds a new StringTableLoader that starts
            // on KOR, so a language chosen before the clear would be lost.
            StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);

            // Each entry holds a file name, a delayed load and the expected row count. The file
            // name only labels a failure. The lambdas hold off each load until the loop, after the
            // setup above.
            var tables = new (string file, Func<int> count, int rows)[]
            {
                ("51_Card", () => TableCard.GetSheet().Count, 13),
                ("52_CardExp", () => TableCardExp.GetSheet().Count, 1),
                ("53_CardUpgradeCost", () => TableCardUpgradeCost.GetSheet().Count, 5),
                ("54_CardInfoControl", () => TableCardInfoControl.GetSheet().Count, 10),
                ("56_CardInGameFormation", () => TableCardInGameFormation.GetSheet().Count, 4),
                ("57_CardLobbyFormation", () => TableCardLobbyFormation.GetSheet().Count, 4),
                ("58_CardSpecialRenewal", () => TableCardSpecialRenewal.GetSheet().Count, 1),
                ("110_Unit", () => TableUnit.GetSheet().Count, 9),
                ("111_UnitStat", () => TableUnitStat.GetSheet().Count, 135),
                ("116_UnitStatusEffectAdd", () => TableUnitStatusEffectAdd.GetSheet().Count, 1),
                ("117_UnitStatusEffect", () => TableUnitStatusEffect.GetSheet().Count, 15),
                ("120_UnitStatControl", () => TableUnitStatControl.GetSheet().Count, 9),
                ("210_Stage", () => TableStage.GetSheet().Count, 7),
                ("221_StageTileInit", () => TableStageTileInit.GetSheet().Count, 1),
                ("222_StageFixedTIleInit", () => TableStageFixedTIleInit.GetSheet().Count, 1),
                ("230_StageControl", () => TableStageControl.GetSheet().Count, 3),
                ("240_BattleMode", () => TableBattleMode.GetSheet().Count, 8),
                ("301_LadderTier", () => TableLadderTier.GetSheet().Count, 7),
                ("402_TierPack", () => TableTierPack.GetSheet().Count, 2),
                ("510_Kingdom", () => TableKingdom.GetSheet().Count, 1),
                ("511_KingdomInfo", () => TableKingdomInfo.GetSheet().Count, 3),
                ("512_KingdomUpgradeCost", () => TableKingdomUpgradeCost.GetSheet().Count, 7),
                ("513_Donation", () => TableDonation.GetSheet().Count, 14),
                ("515_KingdomRoundReward", () => TableKingdomRoundReward.GetSheet().Count, 2),
                ("516_KingdomSeasonReward", () => TableKingdomSeasonReward.GetSheet().Count, 2),
                ("517_KingdomDailyReward", () => TableKingdomDailyReward.GetSheet().Count, 1),
                ("518_KingdomLogo", () => TableKingdomLogo.GetSheet().Count, 1),
                ("520_KingdomFilter", () => TableKingdomFilter.GetSheet().Count, 11),
                ("522_KingdomSpecialPurchase", () => TableKingdomSpecialPurchase.GetSheet().Count, 1),
                ("601_Quest", () => TableQuest.GetSheet().Count, 4),
                ("602_QuestDetail", () => TableQuestDetail.GetSheet().Count, 5),
                ("701_TutorialControl", () => TableTutorialControl.GetSheet().Count, 22),
                ("702_Tutorial", () => TableTutorial.GetSheet().Count, 65),
                ("703_TutorialAI", () => TableTutorialAI.GetSheet().Count, 2),
                ("704_AIInfo", () => TableAIInfo.GetSheet().Count, 11),
                ("801_ShopItem", () => TableShopItem.GetSheet().Count, 30),
                ("802_ShopItemPack", () => TableShopItemPack.GetSheet().Count, 11),
                ("804_ShopCardData", () => TableShopCardData.GetSheet().Count, 5),
                ("806_ItemBox", () => TableItemBox.GetSheet().Count, 1),
                ("807_WealthTypeLimit", () => TableWealthTypeLimit.GetSheet().Count, 2),
                ("810_Buff", () => TableBuff.GetSheet().Count, 2),
                ("901_UserLevel", () => TableUserLevel.GetSheet().Count, 11),
                ("902_InitTable", () => TableInitTable.GetSheet().Count, 1),
                ("903_SettingLocalizing", () => TableSettingLocalizing.GetSheet().Count, 2),
                ("961_HelpControl", () => TableHelpControl.GetSheet().Count, 1),
                ("962_Help", () => TableHelp.GetSheet().Count, 2),
                ("963_ContentsExplanation", () => TableContentsExplanation.GetSheet().Count, 8),
                ("964_GameTip", () => TableGameTip.GetSheet().Count, 2),
                ("1001_UIString", () => TableUIString.GetSheet().Count, 374),
                ("1002_CounntyCodeString", () => TableCounntyCodeString.GetSheet().Count, 4),
                ("1003_MainServerError", () => TableMainServerError.GetSheet().Count, 373),
                ("1004_ContentsClientError", () => TableContentsClientError.GetSheet().Count, 34),
                ("1005_PvpServerError", () => TablePvpServerError.GetSheet().Count, 21),
                ("1105_EventQuest", () => TableEventQuest.GetSheet().Count, 1),
                ("1201_Emoticon", () => TableEmoticon.GetSheet().Count, 2),
                ("1401_Sound", () => TableSound.GetSheet().Count, 1),
                ("1501_PushNotification", () => TablePushNotification.GetSheet().Count, 7),
                ("1701_FixedChatting", () => TableFixedChatting.GetSheet().Count, 3),
                ("1702_FixedChattingDetail", () => TableFixedChattingDetail.GetSheet().Count, 3),
            };

            foreach (var table in tables)
            {
                // The file name sits on both sides of the tuple, so a failure names its table,
                // e.g. expected ("111_UnitStat", 135) but got ("111_UnitStat", 134).
                Assert.Equal((table.file, table.rows), (table.file, table.count()));
            }
        }

        // On a device whose culture writes decimals with a comma, the tables' dotted decimals read as
        // written: a unit's attack speed and attack, a status effect's rate, formations, item box odds, a buff.
        [Fact]
        public void DottedDecimalsReadAsWrittenUnderACommaCulture()
        {
            // de-DE writes one and a fifth as "1,2". A table parsed with the current culture would
            // then misread the files' "1.2".
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // The finally block resets the culture and the caches even when an assertion fails, so
            // later tests start from the invariant culture.
            try
            {
                // The clear comes after the culture change, so every table below is parsed while
                // de-DE is current.
                TableSingletonManager.ClearAllTableSingleton();
                StringTableLoader.instance.ChangeLocalizeNation(LocalizingNations.ENG);

                Assert.Equal(1.2f, TableUnit.GetAttackSpeed(102));
                Assert.Equal(27.5f, TableUnitStat.GetAttack(10302));
                Assert.Equal(0.5f, TableUnitStatusEffect.GetMoveSpeedRate(1001));
                Assert.Equal(-0.8f, TableCardInGameFormation.GetUnitFormationZByOrder(2, 0));
                Assert.Equal(-0.8f, TableCardLobbyFormation.GetUnitFormationZByOrder(2, 0));
                Assert.Equal(0.5f, TableItemBox.GetItemProbabilityByOrder(1, 0));
                Assert.Equal(0.2f, TableBuff.GetBuffContinueImmediatelyValue(1));
            }
            finally
            {
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                // Clears the sheets parsed under de-DE so the next test loads its own.
                TableSingletonManager.ClearAllTableSingleton();
            }
        }

        // A main or sub matching-condition row with a type but an empty ("-1") value in its first
        // pair keeps the second pair's type and value at the same order.
        [Fact]
        public void MatchingConditionPairsStayAlignedWhenAValueIsEmpty()
        {
            // Rows are built straight from split cells, so only the constructors' parsing is
            // tested, with no file involved.
            var row = new TableMainMatchingConditionData("1\t-1\t0\t2\t-1\t5\t1.5".Split('\t'));
            var subRow = new TableSubMatchingConditionData("1\t-1\t2\t-1\t5\t1.5\t-1\t-1".Split('\t'));

            Assert.Equal(MatchingConditionType.WinningRate, row.mainMatchingConditionTypeList[1]);
            // A count of two, with 1.5 at index 1, shows that the empty first value still keeps
            // its slot at index 0.
            Assert.Equal(2, row.mainMatchingConditionList.Count);
            Assert.Equal(1.5f, row.mainMatchingConditionList[1]);
            Assert.Equal(MatchingConditionType.WinningRate, subRow.subMatchingConditionTypeList[1]);
            Assert.Equal(1.5f, subRow.subMatchingConditionList[1]);
        }

        // Each language file's rows, English and Korean, are the same rows with as many cells and the
        // same format placeholders; the message names the rows that differ.
        [Fact]
        public void EveryEnglishRowHasItsKoreanRow()
        {
            var differing = new List<string>();
            // Files are found by their English names, under the Resources folder next to the test
            // assembly.
            foreach (string english in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "tabledatalocalize"), "*_ENG.txt"))
            {
                // A missing Korean file yields an empty dictionary, so every row of that English
                // file is reported.
                Dictionary<string, string> englishRows = Rows(english), koreanRows = Rows(english.Replace("_ENG.txt", "_KOR.txt"));
                // The union catches rows present on only one side.
                foreach (string no in englishRows.Keys.Union(koreanRows.Keys))
                {
                    if (!englishRows.TryGetValue(no, out string englishRow) || !koreanRows.TryGetValue(no, out string koreanRow) || Shape(englishRow) != Shape(koreanRow))
                        differing.Add(Path.GetFileName(english) + " " + no);
                }
            }
            // Collecting every mismatch before asserting makes one failure list every differing
            // file and row.
            Assert.Empty(differing);
        }

        /// <summary>
        /// Skip(1) drops the header line, and lines with no tab, such as blank ones, are ignored.
        /// Rows are keyed by their first cell; a repeated key makes ToDictionary throw and fails
        /// the test.
        /// </summary>
        static Dictionary<string, string> Rows(string file) =>
            File.Exists(file) ? File.ReadAllLines(file).Skip(1).Where(line => line.Contains('\t')).ToDictionary(line => line.Split('\t')[0]) : new Dictionary<string, string>();

        /// <summary>
        /// The shape is the cell count followed by the sorted placeholders, e.g. "x\t{1} of {0}"
        /// gives "2 {0} {1}". Placeholder order may differ between languages, but the set and the
        /// repeats must match.
        /// </summary>
        static string Shape(string row) =>
            row.Split('\t').Length + " " + string.Join(" ", Regex.Matches(row, @"\{\d+\}").Select(m => m.Value).OrderBy(v => v));
    }
}
