/*
 * Loads a tab-separated table of speech-bubble rows from a text resource into a dictionary keyed
 * by row number, then overlays three display strings per row from a per-language file chosen by
 * StringTableLoader.instance.localizing. TableContentsExplanationData parses one row into scalar
 * fields and parallel three-entry lists, and TableContentsExplanation owns every row and exposes
 * static lookups through its singleton instance. The two string getters compare the cached
 * language with the current one on each call and rerun ReloadStringSheet when they differ, so text
 * follows a language switch lazily. Every other getter, GetData and GetSheet included, reads what
 * is already stored without reloading.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One parsed row. The seven list fields are parallel: index 0, 1 and 2 hold the first, second
    /// and third bubble of the row, because the constructor appends exactly one entry to each list
    /// per group.
    /// </summary>
    public class TableContentsExplanationData
    {
        protected int _no;
        protected LadderTier _speechBubbleTierLimit;
        protected SpeechBubbleImgConditionType _speechBubbleImgCondition;
        protected SpeechBubbleImgOnType _speechBubbleOnType;
        protected int _speechBubbleImgFlow;
        protected List<SpeechBubbleImgType> _speechBubbleImgTypeList = new List<SpeechBubbleImgType>();
        protected List<string> _speechBubbleImgList = new List<string>();
        protected List<float> _speechBubbleImgXLocationList = new List<float>();
        protected List<float> _speechBubbleImgYLocationList = new List<float>();
        protected List<float> _speechBubbleImgPlayTimeList = new List<float>();
        protected List<float> _speechBubbleImgExposureList = new List<float>();
        protected List<string> _speechBubbleImgStringList = new List<string>();

        /// <summary>
        /// Expects at least 26 tab fields: indices 0 to 4 are scalars, then three groups of seven
        /// (type, image, x, y, play time, exposure, string) at 5 to 11, 12 to 18 and 19 to 25.
        /// Fewer fields throw IndexOutOfRangeException, and non-numeric or empty text in a numeric
        /// column throws FormatException; both escape to the table constructor. Extra fields are
        /// ignored.
        /// </summary>
        public TableContentsExplanationData(string[] splitData)
        {
            _no = System.Convert.ToInt32(splitData[0]);
            // The integer is cast straight to the enum with no range check, so a number with no
            // matching member is stored as an unnamed enum value.
            _speechBubbleTierLimit = (LadderTier)System.Convert.ToInt32(splitData[1]);
            _speechBubbleImgCondition = (SpeechBubbleImgConditionType)System.Convert.ToInt32(splitData[2]);
            _speechBubbleOnType = (SpeechBubbleImgOnType)System.Convert.ToInt32(splitData[3]);
            _speechBubbleImgFlow = System.Convert.ToInt32(splitData[4]);
            // First bubble group, columns 5 to 11, becomes index 0 of every list.
            _speechBubbleImgTypeList.Add((SpeechBubbleImgType)System.Convert.ToInt32(splitData[5]));
            _speechBubbleImgList.Add(splitData[6]);
            // Convert.ToSingle parses using the invariant culture, so the file uses a dot as the
            // decimal separator on every device.
            _speechBubbleImgXLocationList.Add(System.Convert.ToSingle(splitData[7], System.Globalization.CultureInfo.InvariantCulture));
            _speechBubbleImgYLocationList.Add(System.Convert.ToSingle(splitData[8], System.Globalization.CultureInfo.InvariantCulture));
            _speechBubbleImgPlayTimeList.Add(System.Convert.ToSingle(splitData[9], System.Globalization.CultureInfo.InvariantCulture));
            _speechBubbleImgExposureList.Add(System.Convert.ToSingle(splitData[10], System.Globalization.CultureInfo.InvariantCulture));
            // Default text for the first bubble; ReloadStringSheet may overwrite it later through
            // ChangeLocalizeData.
            _speechBubbleImgStringList.Add(splitData[11]);
            // Second bubble group, columns 12 to 18, becomes index 1.
            _speechBubbleImgTypeList.Add((SpeechBubbleImgType)System.Convert.ToInt32(splitData[12]));
            _speechBubbleImgList.Add(splitData[13]);
            _speechBubbleImgXLocationList.Add(System.Convert.ToSingle(splitData[14], System.Globalization.CultureInfo.InvariantCulture));
            _speechBubbleImgYLocationList.Add(System.Convert.ToSingle(splitData[15], System.Globalization.CultureInfo.InvariantCulture));
            _speechBubbleImgPlayTimeList.Add(System.Convert.ToSingle(splitData[16], System.Globalization.CultureInfo.InvariantCulture));
            _speechBubbleImgExposureList.Add(System.Convert.ToSingle(splitData[17], System.Globalization.CultureInfo.InvariantCulture));
            _speechBubbleImgStringList.Add(splitData[18]);
            // Third bubble group, columns 19 to 25, becomes index 2.
            _speechBubbleImgTypeList.Add((SpeechBubbleImgType)System.Convert.ToInt32(splitData[19]));
            _speechBubbleImgList.Add(splitData[20]);
            _speechBubbleImgXLocationList.Add(System.Convert.ToSingle(splitData[21], System.Globalization.CultureInfo.InvariantCulture));
            _speechBubbleImgYLocationList.Add(System.Convert.ToSingle(splitData[22], System.Globalization.CultureInfo.InvariantCulture));
            _speechBubbleImgPlayTimeList.Add(System.Convert.ToSingle(splitData[23], System.Globalization.CultureInfo.InvariantCulture));
            _speechBubbleImgExposureList.Add(System.Convert.ToSingle(splitData[24], System.Globalization.CultureInfo.InvariantCulture));
            _speechBubbleImgStringList.Add(splitData[25]);
        }

        public int no
        {
            get
            {
                return _no;
            }
        }

        public LadderTier speechBubbleTierLimit
        {
            get
            {
                return _speechBubbleTierLimit;
            }
        }

        public SpeechBubbleImgConditionType speechBubbleImgCondition
        {
            get
            {
                return _speechBubbleImgCondition;
            }
        }

        public SpeechBubbleImgOnType speechBubbleOnType
        {
            get
            {
                return _speechBubbleOnType;
            }
        }

        public int speechBubbleImgFlow
        {
            get
            {
                return _speechBubbleImgFlow;
            }
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, as do the other list getters, so a caller
        /// that edits it edits the shared row.
        /// </summary>
        public List<SpeechBubbleImgType> speechBubbleImgTypeList
        {
            get
            {
                return _speechBubbleImgTypeList;
            }
        }

        public List<string> speechBubbleImgList
        {
            get
            {
                return _speechBubbleImgList;
            }
        }

        public List<float> speechBubbleImgXLocationList
        {
            get
            {
                return _speechBubbleImgXLocationList;
            }
        }

        public List<float> speechBubbleImgYLocationList
        {
            get
            {
                return _speechBubbleImgYLocationList;
            }
        }

        public List<float> speechBubbleImgPlayTimeList
        {
            get
            {
                return _speechBubbleImgPlayTimeList;
            }
        }

        public List<float> speechBubbleImgExposureList
        {
            get
            {
                return _speechBubbleImgExposureList;
            }
        }

        public List<string> speechBubbleImgStringList
        {
            get
            {
                return _speechBubbleImgStringList;
            }
        }

        /// <summary>
        /// Overwrites the three bubble strings in place with the first three entries of the
        /// localized row. A list shorter than three throws ArgumentOutOfRangeException partway
        /// through, with the earlier entries already replaced, and entries after the third are
        /// ignored.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _speechBubbleImgStringList[0] = localizeString[0];
            _speechBubbleImgStringList[1] = localizeString[1];
            _speechBubbleImgStringList[2] = localizeString[2];
        }
    }

    /// <summary>
    /// Singleton holding every row of the table keyed by its number column, plus the localized
    /// columns last applied to those rows.
    /// </summary>
    class TableContentsExplanation : TableSingleton<TableContentsExplanation>
    {
        /// <summary>
        /// Language whose strings are currently applied; ReloadStringSheet compares against it to
        /// skip a reload for the same language.
        /// </summary>
        private LocalizingNations _localize;
        /// <summary>
        /// Localized columns after the number column, per row number, cleared and rebuilt on each
        /// reload.
        /// </summary>
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        private Dictionary<int, TableContentsExplanationData> _sheet = new Dictionary<int, TableContentsExplanationData>();

        /// <summary>
        /// Reads the base table first and only then applies the current language, because
        /// ReloadStringSheet indexes _sheet by row number and needs those rows present.
        /// </summary>
        public TableContentsExplanation()
        {
            string fileName = "tabledata/963_ContentsExplanation";
            TextAsset text = ResourceLoader.LoadResource<TextAsset>(fileName, true);
            // Splitting on newline and then cutting each line at its first carriage return handles
            // both LF and CRLF endings; for example, the line "12\tA\r" becomes "12\tA".
            string[] lines = text.text.Split('\n');
            // Starts at 1 to skip the header line.
            for (int i = 1; i < lines.Length; i++)
            {
                string[] lineData = lines[i].Split('\r');
                string[] splitData = lineData[0].Split('\t');
                // A blank line, or the empty text after a final newline, splits into a single
                // field and is skipped. Any line with two or more fields is treated as a full row.
                if (1 >= splitData.Length)
                {
                    continue;
                }

                TableContentsExplanationData instance = new TableContentsExplanationData(splitData);
                // Dictionary.Add throws ArgumentException if two rows share a number, so row
                // numbers must be unique.
                _sheet.Add(instance.no, instance);
            }

            // Applies the current language's strings right away, so rows are already localized
            // when the first getter runs.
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

        /// <summary>
        /// Returns null for an unknown number instead of throwing, unlike the field getters below.
        /// </summary>
        public static TableContentsExplanationData GetData(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                return null;
            }

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableContentsExplanationData> GetSheet()
        {
            return instance._sheet;
        }

        /// <summary>
        /// The validity check only logs. For a missing key, the dictionary indexer on the next line
        /// still throws KeyNotFoundException, and every field getter below follows this same
        /// pattern.
        /// </summary>
        public static int GetNo(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].no;
        }

        public static LadderTier GetSpeechBubbleTierLimit(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleTierLimit;
        }

        public static SpeechBubbleImgConditionType GetSpeechBubbleImgCondition(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgCondition;
        }

        public static SpeechBubbleImgOnType GetSpeechBubbleOnType(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleOnType;
        }

        public static int GetSpeechBubbleImgFlow(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgFlow;
        }

        public static List<SpeechBubbleImgType> GetSpeechBubbleImgTypeList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgTypeList;
        }

        /// <summary>
        /// order selects the bubble group, 0 to 2. Any other value throws
        /// ArgumentOutOfRangeException from the list indexer, as in every ByOrder getter here.
        /// </summary>
        public static SpeechBubbleImgType GetSpeechBubbleImgTypeByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgTypeList[order];
        }

        public static List<string> GetSpeechBubbleImgList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgList;
        }

        public static string GetSpeechBubbleImgByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgList[order];
        }

        public static List<float> GetSpeechBubbleImgXLocationList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgXLocationList;
        }

        public static float GetSpeechBubbleImgXLocationByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgXLocationList[order];
        }

        public static List<float> GetSpeechBubbleImgYLocationList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgYLocationList;
        }

        public static float GetSpeechBubbleImgYLocationByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgYLocationList[order];
        }

        public static List<float> GetSpeechBubbleImgPlayTimeList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgPlayTimeList;
        }

        public static float GetSpeechBubbleImgPlayTimeByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgPlayTimeList[order];
        }

        public static List<float> GetSpeechBubbleImgExposureList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgExposureList;
        }

        public static float GetSpeechBubbleImgExposureByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].speechBubbleImgExposureList[order];
        }

        public static List<string> GetSpeechBubbleImgStringList(int tableNo)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            // Reloads before reading, so the returned strings match the language StringTableLoader
            // reports now. ReloadStringSheet would also return early on a match, so this check
            // only saves the call.
            if (instance.localize != StringTableLoader.instance.localizing)
            {
                instance.ReloadStringSheet(StringTableLoader.instance.localizing);
            }

            return instance._sheet[tableNo].speechBubbleImgStringList;
        }

        public static string GetSpeechBubbleImgStringByOrder(int tableNo, int order)
        {
            if (false == instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            if (instance.localize != StringTableLoader.instance.localizing)
            {
                instance.ReloadStringSheet(StringTableLoader.instance.localizing);
            }

            return instance._sheet[tableNo].speechBubbleImgStringList[order];
        }

        /// <summary>
        /// Applies new bubble strings to every row listed in the language file for nation. Rows
        /// missing from that file keep the strings they already hold.
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation)
        {
            // Returning early for an unchanged language keeps repeated calls from the string
            // getters cheap.
            if (_localize == nation)
            {
                return;
            }

            _localize = nation;
            _stringSheet.Clear();

            // nation.ToString() gives the enum member name, so each language needs a resource
            // whose name ends in exactly that name.
            string filePath = "tabledatalocalize/963_ContentsExplanation_" + nation.ToString();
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
                // Only the number column is guarded. A row whose first field is not an integer is
                // logged with its line index and skipped, so one bad line does not stop the rest
                // of the file from loading.
                try
                {
                    no = System.Convert.ToInt32(splitString[0]);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("[TableContentsExplanationData] Exception, Message = " + e.Message + " Line = " + i);
                    continue;
                }

                List<string> localizeList = new List<string>();
                // Index 0 of localizeList is column 1 of the file, so columns 1, 2 and 3 become
                // bubble strings 0, 1 and 2.
                for (int index = 1; index < splitString.Length; ++index)
                {
                    // The file writes a line break as a backslash followed by n, and Replace turns
                    // each such pair into a real newline. For example, A\nB in the file displays A
                    // and B on separate lines.
                    localizeList.Add(splitString[index].Replace("\\n", "\n"));
                }

                // Dictionary.Add throws ArgumentException if the language file repeats a row
                // number.
                _stringSheet.Add(no, localizeList);

                // _sheet[no] throws KeyNotFoundException when the language file lists a number the
                // base table lacks, so every localized row must exist in the base table.
                _sheet[no].ChangeLocalizeData(localizeList);
            }
        }
    }
}
