/*
 * Loads a three-column country table (number, display name, two-letter code) from a tab-separated
 * resource into a dictionary keyed by number, then replaces each display name with the text from
 * the file for the current language. Parsing and localizing follow the same steps as
 * TableContentsExplanation, and the constructor reads every row before ReloadStringSheet because
 * the reload indexes rows by number. GetLocationString reloads lazily when
 * StringTableLoader.instance.localizing changes. The alpha-2 code is never localized, and
 * GetLocationAlpha2 returns it as parsed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADABEX
{
    public class TableCounntyCodeStringData
    {
        protected int _no;
        protected string _locationString;
        protected string _locationAlpha2;

        /// <summary>
        /// Needs at least three fields, or IndexOutOfRangeException is thrown. The name and code
        /// columns are kept as raw text, including any spacing in the file.
        /// </summary>
        public TableCounntyCodeStringData(string[] splitData)
        {
            _no = System.Convert.ToInt32(splitData[0]);
            _locationString = splitData[1];
            _locationAlpha2 = splitData[2];
        }

        public int no
        {
            get
            {
                return _no;
            }
        }

        public string locationString
        {
            get
            {
                return _locationString;
            }
        }

        public string locationAlpha2
        {
            get
            {
                return _locationAlpha2;
            }
        }

        /// <summary>
        /// Only the first localized column is used. ReloadStringSheet passes only rows with at
        /// least one column after the number, so index 0 is always present when it is the caller.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _locationString = localizeString[0];
        }
    }

    /// <summary>
    /// Singleton with the same load, lookup and reload steps as TableContentsExplanation, applied
    /// to country rows.
    /// </summary>
    class TableCounntyCodeString : TableSingleton<TableCounntyCodeString>
    {
        private LocalizingNations _localize;
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        private Dictionary<int, TableCounntyCodeStringData> _sheet = new Dictionary<int, TableCounntyCodeStringData>();

        public TableCounntyCodeString()
        {
            string fileName = "tabledata/1002_CounntyCodeString";
            TextAsset text = ResourceLoader.LoadResource<TextAsset>(fileName, true);
            string[] lines = text.text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] lineData = lines[i].Split('\r');
                string[] splitData = lineData[0].Split('\t');
                if (1 >= splitData.Length)
                {
                    continue;
                }

                TableCounntyCodeStringData instance = new TableCounntyCodeStringData(splitData);
                _sheet.Add(instance.no, instance);
            }

            ReloadStringSheet(StringTableLoader.instance.localizing);
        }

        public LocalizingNations localize
        {
            get
            {
                return _localize;
            }
        }

        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        public static TableCounntyCodeStringData GetData(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                return null;
            }

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableCounntyCodeStringData> GetSheet()
        {
            return instance._sheet;
        }

        /// <summary>
        /// Logs for an unknown number, then the indexer throws KeyNotFoundException; the other
        /// field getters follow this pattern.
        /// </summary>
        public static int GetNo(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].no;
        }

        public static string GetLocationString(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            // Brings the names up to date with the current language before returning one.
            if (instance.localize != StringTableLoader.instance.localizing)
            {
                instance.ReloadStringSheet(StringTableLoader.instance.localizing);
            }

            return instance._sheet[tableNo].locationString;
        }

        /// <summary>
        /// No reload here, because localization never changes the code column.
        /// </summary>
        public static string GetLocationAlpha2(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].locationAlpha2;
        }
        
        /// <summary>
        /// Only rows listed in the language file get a new name, and a listed number that the base
        /// table lacks throws KeyNotFoundException at _sheet[no].
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            if (_localize == nation)
            {
                return;
            }

            _localize = nation;
            _stringSheet.Clear();

            string filePath = "tabledatalocalize/1002_CounntyCodeString_" + nation.ToString();
            TextAsset stringText = ResourceLoader.LoadResource<TextAsset>(filePath, true);
            string[] lines = stringText.text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] lineData = lines[i].Split('\r');
                string[] splitString = lineData[0].Split('\t');
                if (1 >= splitString.Length)
                {
                    continue;
                }

                int no = 0;
                try
                {
                    no = System.Convert.ToInt32(splitString[0]);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("[TableCounntyCodeStringData] Exception, Message = " + e.Message + " Line = " + i);
                    continue;
                }

                List<string> localizeList = new List<string>();
                for (int index = 1; index < splitString.Length; ++index)
                {
                    // Turns each backslash-n pair in the file into a real line break.
                    localizeList.Add(splitString[index].Replace("\\n", "\n"));
                }

                _stringSheet.Add(no, localizeList);

                _sheet[no].ChangeLocalizeData(localizeList);
            }
        }
    }
}
