/*
 * Loads the item box table from a tab-separated text resource into a dictionary keyed by each
 * row's number, then layers per-language strings from a second resource onto those same row
 * objects. Static getters look rows up through the shared singleton instance. The two string
 * getters first compare the remembered language with the string loader's current one and reload on
 * a change, so text follows a language switch without a restart. ReloadStringSheet has to run
 * after the base sheet is filled, because it writes into rows already held in _sheet.
 */
using UnityEngine;
using System.Collections.Generic;


namespace QUADABEX
{
    class TableItemBox : TableSingleton<TableItemBox>
    {
        /// <summary>
        /// Parses each data row into a TableItemBoxData and stores it under its no; row numbers
        /// must be unique, since Dictionary.Add throws on a repeated key.
        /// </summary>
        public TableItemBox()
        {
            string resourceName = "tabledata/806_ItemBox";
            TextAsset csvData = ResourceLoader.LoadResource<TextAsset>(resourceName, true);
            // Rows are separated by '\n'; index 0 is the header row, so the loop starts at 1.
            string[] splitLine = csvData.text.Split('\n');

            for (int i = 1; i < splitLine.Length; i++)
            {
                // Keeps only the text before any '\r', so files saved with CRLF endings parse the
                // same as LF ones; for example "3\tBox\r" becomes "3\tBox".
                string[] line = splitLine[i].Split('\r');
                string[] splitData = line[0].Split('\t');

                // A blank line, including the empty string after a trailing newline, splits into a
                // single field and is skipped here.
                if (splitData.Length <= 1)
                {
                    continue;
                }

                TableItemBoxData localTableItemBoxData = new TableItemBoxData(splitData);
                _sheet.Add(localTableItemBoxData.no, localTableItemBoxData);
            }

            // Requests localized text for the language the string loader reports now;
            // ReloadStringSheet returns at once if that equals the remembered language.
            ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
        }

        /// <summary>
        /// Language whose strings were last applied, compared against the string loader's setting
        /// to decide whether to reload.
        /// </summary>
        private LocalizingNations _localize;
        public LocalizingNations localize { get { return _localize; } }

        /// <summary>
        /// Localized fields per row number, in column order with the number column removed; rebuilt
        /// on each language change.
        /// </summary>
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        private Dictionary<int, TableItemBoxData> _sheet = new Dictionary<int, TableItemBoxData>();

        public static int GetTableCount()
        {
            return TableSingleton<TableItemBox>.instance._sheet.Count;
        }

        /// <summary>
        /// Unlike the other getters, this returns null for an unknown number instead of indexing
        /// the dictionary, so callers can test for absence.
        /// </summary>
        public static TableItemBoxData GetData(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                return null;
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo];
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made through it affect every later
        /// lookup.
        /// </summary>
        public static Dictionary<int, TableItemBoxData> GetSheet()
        {
            return TableSingleton<TableItemBox>.instance._sheet;
        }

        /// <summary>
        /// Returns the stored row's own no, which equals tableNo because rows are keyed by it.
        /// </summary>
        public static int GetNo(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].no;
        }
        public static string GetItemBoxString(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            // Reloads before reading so the returned string matches the currently selected
            // language; ReloadStringSheet updates rows in place.
            if (TableSingleton<TableItemBox>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
            {
                TableSingleton<TableItemBox>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].itemBoxString;
        }
        public static string GetItemBoxRoute(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].itemBoxRoute;
        }
        public static string GetItemBoxImageName(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].itemBoxImageName;
        }
        public static string GetItemBoxPackRoute(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].itemBoxPackRoute;
        }
        public static string GetItemBoxPackImageName(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].itemBoxPackImageName;
        }
        public static string GetItemBoxPackSoundName(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].itemBoxPackSoundName;
        }
        public static ItemProvideType GetItemProvideType(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].itemProvideType;
        }
        public static int GetItemProvideTypeValue(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].itemProvideTypeValue;
        }
        public static List<int> GetRewardLinkList(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].rewardLinkList;
        }
        /// <summary>
        /// order is a zero-based index into rewardLinkList and must be below its Count, since List
        /// indexing throws otherwise.
        /// </summary>
        public static int GetRewardLinkByOrder(int tableNo, int order)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].rewardLinkList[order];
        }
        public static List<float> GetItemProbabilityList(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].itemProbabilityList;
        }
        /// <summary>
        /// Reads itemProbabilityList by zero-based position, with the same range requirement.
        /// </summary>
        public static float GetItemProbabilityByOrder(int tableNo, int order)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].itemProbabilityList[order];
        }
        public static string GetItemBoxDatailsString(int tableNo)
        {
            if (TableSingleton<TableItemBox>.instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            if (TableSingleton<TableItemBox>.instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
            {
                TableSingleton<TableItemBox>.instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }

            return TableSingleton<TableItemBox>.instance._sheet[tableNo].itemBoxDatailsString;
        }
        /// <summary>
        /// Does nothing when the requested language is already applied. Otherwise it records the
        /// language, clears the previous strings and parses the resource named
        /// "tabledatalocalize/806_ItemBox_" followed by nation.ToString(), using the same line and
        /// field splitting as the constructor.
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            if (_localize == nation)
            {
                return;
            }

            _localize = nation;
            _stringSheet.Clear();

            string resourceName;
            resourceName = "tabledatalocalize/806_ItemBox" + "_" + nation.ToString();

            TextAsset csvData = ResourceLoader.LoadResource<TextAsset>(resourceName, true);
            string[] splitLine = csvData.text.Split('\n');

            for (int i = 1; i < splitLine.Length; i++)
            {
                string[] line = splitLine[i].Split('\r');
                string[] splitData = line[0].Split('\t');

                if (splitData.Length <= 1)
                {
                    continue;
                }

                int no = 0;

                // A row whose first field is not an integer is logged with its line index and
                // skipped, and the rest of the file still loads.
                try
                {
                    no = System.Convert.ToInt32(splitData[0]);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("[TableItemBoxData] Exception, Message = " + e.Message + " Line = " + i);
                    continue;
                }

                List<string> saveTalbeData = new List<string>();

                for (int j = 1; j < splitData.Length; j++)
                {
                    // Turns the two-character sequence backslash-n into a real line break, so
                    // multi-line text can sit in one tab-separated cell.
                    saveTalbeData.Add(splitData[j].Replace("\\n", "\n"));
                }

                // Stored for this table and also handed to the base row with the same number,
                // which must already exist in _sheet.
                _stringSheet.Add(no, saveTalbeData);
                _sheet[no].ChangeLocalizeData(saveTalbeData);
            }
        }
    }
}
