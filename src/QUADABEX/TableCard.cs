/*
 * Loads the card sheet from a tab-separated text resource into a dictionary keyed by each row's
 * number, then overlays translated strings from a second per-nation resource, and serves every
 * column through static lookups on the shared singleton instance. Construction reads the main
 * sheet first and only then calls ReloadStringSheet, because the translation pass writes into
 * TableCardData rows that must already exist. The five text getters compare the nation last
 * applied with StringTableLoader's current one and reload on a mismatch before reading, so a
 * language change takes effect on the next text lookup. The other getters return whatever was
 * parsed at construction.
 */
namespace QUADABEX
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class TableCard : TableSingleton<TableCard>
    {
        /// <summary>
        /// Nation whose translations are currently applied. It starts at the enum's default value
        /// and is changed only inside ReloadStringSheet, which compares against it to skip
        /// reloading the same language.
        /// </summary>
        private LocalizingNations _localize;
        /// <summary>
        /// Translated columns per card number, cleared and rebuilt on each reload; each list holds
        /// the row's columns after the key, in file order.
        /// </summary>
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        /// <summary>
        /// Parsed card rows keyed by their own no column; every static getter reads from here, and
        /// ReloadStringSheet updates these same row objects in place rather than replacing them.
        /// </summary>
        private Dictionary<int, TableCardData> _sheet = new Dictionary<int, TableCardData>();

        public TableCard()
        {
            string path = "tabledata/51_Card";
            TextAsset asset = ResourceLoader.LoadResource<TextAsset>(path, true);
            string[] strArray = asset.text.Split(new char[] { '\n' });
            for (int i = 1; i < strArray.Length; i++)
            {
                // Row 0 is a header, so the loop starts at 1. Splitting on the line feed and
                // keeping the part before any carriage return handles both LF and CRLF files: a
                // line holding 101, a tab, Foo and a carriage return splits into the text before
                // the carriage return and an empty string, and only the first part is split on
                // tabs.
                string[] strArray2 = strArray[i].Split(new char[] { '\r' });
                string[] strArray3 = strArray2[0].Split(new char[] { '\t' });
                // Blank lines, including the empty string left after a final newline, split into a
                // single column and are skipped here. Any row with two or more columns goes to
                // TableCardData, and an exception from that constructor is not caught here, so it
                // ends the whole load.
                if (strArray3.Length > 1)
                {
                    TableCardData data = new TableCardData(strArray3);
                    // Dictionary.Add throws ArgumentException if two rows carry the same no, so
                    // card numbers must be unique in the sheet.
                    this._sheet.Add(data.no, data);
                }
            }
            // Must run after the loop because ReloadStringSheet writes into _sheet entries by key;
            // a translation row whose number has no main-sheet row makes that indexer throw.
            this.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
        }

        public static float GetpreStartEffectDelayTime(int tableNo)
        {
            // As in the other per-column getters, a missing key is only logged; execution
            // continues to the dictionary indexer, which then throws KeyNotFoundException. Callers
            // that may pass unknown numbers should test with GetData first.
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].preStartEffectDelayTime;
        }

        public static string GetpreStartEffectSound(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].preStartEffectSound;
        }

        public static float GetpreStartUnitDelayTime(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].preStartUnitDelayTime;
        }

        public static string GetpreStartUnitSound(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].preStartUnitSound;
        }

        /// <summary>
        /// Unlike the column getters, this returns null for an unknown number instead of logging
        /// and throwing, which makes it the lookup to use when the number may be absent.
        /// </summary>
        public static TableCardData GetData(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                return null;
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo];
        }

        public static CardFrameType GetCardFrame(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].cardFrame;
        }

        public static int GetCardChangeTime(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].cardChangeTime;
        }

        public static CardPublicType GetCardPublicType(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].cardPublicType;
        }

        public static IPType GetIPType(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].iPType;
        }

        public static string GetName(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // A language switch in StringTableLoader is applied here on demand: the mismatch
            // triggers ReloadStringSheet, which pushes the new translations into every row before
            // name is read. GetSkillDescription, GetSkillName, GetSimpleDescription and
            // GetUnitFeature repeat this same check.
            if (TableSingleton<TableCard>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
            {
                TableSingleton<TableCard>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].name;
        }

        public static int GetNo(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].no;
        }

        public static float GetReturnManaByOrder(int tableNo, int order)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // order is a zero-based index into returnManaList; a value below 0 or at or past Count
            // throws ArgumentOutOfRangeException from List<T>.
            return TableSingleton<TableCard>.instance._sheet[tableNo].returnManaList[order];
        }

        public static List<float> GetReturnManaList(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].returnManaList;
        }

        public static CardRarity GetRarity(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].rarity;
        }

        /// <summary>
        /// Returns the singleton's own dictionary, not a copy, so adding or removing entries
        /// through it changes what every getter sees.
        /// </summary>
        public static Dictionary<int, TableCardData> GetSheet()
        {
            return TableSingleton<TableCard>.instance._sheet;
        }

        public static string GetSkillDescription(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            if (TableSingleton<TableCard>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
            {
                TableSingleton<TableCard>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].skillDescription;
        }

        public static string GetSkillIconlResourceName(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].skillIconlResourceName;
        }

        public static string GetSkillIconRoute(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].skillIconRoute;
        }

        public static string GetSkillName(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            if (TableSingleton<TableCard>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
            {
                TableSingleton<TableCard>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].skillName;
        }

        public static float GetStartEffectDelayTime(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].startEffectDelayTime;
        }

        public static string GetStartEffectSound(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].startEffectSound;
        }

        public static float GetStartUnitDelayTime(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].startUnitDelayTime;
        }

        public static string GetStartUnitSound(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].startUnitSound;
        }

        public static int GetSummonCost(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].summonCost;
        }

        public static float GetSummonCoolTime(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].summonCoolTime;
        }

        public static SummonRangeActivateType GetSummonRangeActivateType(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].summonRangeActivateType;
        }

        public static float GetSummonRangeValue(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].summonRangeValue;
        }

        public static int GetTable115Link(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].table115Link;
        }

        public static string GetSimpleDescription(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            if (TableSingleton<TableCard>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
            {
                TableSingleton<TableCard>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].simpleDescription;
        }

        public static string GetSubThumbnailResourceName(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].subThumbnailResourceName;
        }

        /// <summary>
        /// Counts parsed rows only, which excludes the header and any skipped blank lines.
        /// </summary>
        public static int GetTableCount()
        {
            return TableSingleton<TableCard>.instance._sheet.Count;
        }

        public static string GetThumbnailResourceName(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].thumbnailResourceName;
        }

        public static string GetThumbnailResourceRoute(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].thumbnailResourceRoute;
        }

        public static int GetUnitInfo(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].unitInfo;
        }

        public static UnitSummonType GetUnitSummonType(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].unitSummonType;
        }

        public static string GetUnitFeature(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            if (TableSingleton<TableCard>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
            {
                TableSingleton<TableCard>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].unitFeature;
        }

        public static int GetUnitLinkByOrder(int tableNo, int order)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // order is zero-based; out-of-range values throw ArgumentOutOfRangeException as in
            // GetReturnManaByOrder, and GetUnitLinkStatByOrder follows the same rule for its own
            // list.
            return TableSingleton<TableCard>.instance._sheet[tableNo].unitLinkList[order];
        }

        public static List<int> GetUnitLinkList(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].unitLinkList;
        }

        public static int GetUnitLinkStatByOrder(int tableNo, int order)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].unitLinkStatList[order];
        }

        public static List<int> GetUnitLinkStatList(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].unitLinkStatList;
        }

        public static UnitLocationType GetUnitLocationType(int tableNo)
        {
            if (!TableSingleton<TableCard>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCard>.instance._sheet[tableNo].unitLocationType;
        }

        /// <summary>
        /// Replaces every listed card's translated text with the rows of the given nation's file,
        /// keyed by the first column. When the nation equals the one already applied it does
        /// nothing, so the repeated calls from the text getters cost only that comparison.
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            if (this._localize != nation)
            {
                this._localize = nation;
                // Clearing first means no keys from the previous language remain behind, and Add
                // below cannot collide with them.
                this._stringSheet.Clear();
                // Concatenating the enum appends its name as returned by ToString, so each nation
                // needs a resource whose file name ends with that exact name.
                string path = "tabledatalocalize/51_Card_" + nation;
                TextAsset asset = ResourceLoader.LoadResource<TextAsset>(path, true);
                string[] strArray = asset.text.Split(new char[] { '\n' });
                for (int i = 1; i < strArray.Length; i++)
                {
                    string[] strArray2 = strArray[i].Split(new char[] { '\r' });
                    string[] strArray3 = strArray2[0].Split(new char[] { '\t' });
                    if (strArray3.Length > 1)
                    {
                        // A row whose first column is not an integer is logged with its row index
                        // i and skipped by the continue, so one bad line does not stop the rest of
                        // the translations from loading.
                        int key = 0;
                        try
                        {
                            // Convert.ToInt32 throws FormatException for non-numeric or empty text
                            // and OverflowException for numbers beyond the int range; the catch
                            // below handles both.
                            key = Convert.ToInt32(strArray3[0]);
                        }
                        catch (Exception exception)
                        {
                            Debug.LogError("[TableCardData] Exception, Message = " + exception.Message + " Line = " + i);
                            continue;
                        }
                        List<string> list = new List<string>();
                        // Columns after the key are stored in file order, so list index 0 holds
                        // column 1; ChangeLocalizeData receives this positional list.
                        for (int j = 1; j < strArray3.Length; j++)
                        {
                            // The sheet writes line breaks as the two characters backslash and n;
                            // replacing them turns a cell written as Attack, backslash, n, Up into
                            // Attack and Up on separate lines.
                            list.Add(strArray3[j].Replace(@"\n", "\n"));
                        }
                        // Add throws ArgumentException if the translation file repeats a card
                        // number, and this is outside the try, so it is not caught.
                        this._stringSheet.Add(key, list);
                        // Hands the translated columns to the existing row object. The indexer
                        // throws KeyNotFoundException if the translation file lists a number that
                        // the main sheet lacks.
                        this._sheet[key].ChangeLocalizeData(list);
                    }
                }
            }
        }

        /// <summary>
        /// Nation last applied by ReloadStringSheet; the text getters compare it with
        /// StringTableLoader's current localizing to decide whether to reload.
        /// </summary>
        public LocalizingNations localize
        {
            get
            {
                return this._localize;
            }
        }
    }
}
