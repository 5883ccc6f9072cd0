/*
 * Builds the stage table. The TableStage constructor reads tab-separated rows from
 * tabledata/210_Stage and parses each into a TableStageData keyed by its no column. It then calls
 * ReloadStringSheet, which reads the language file named after the current LocalizingNations value
 * and, through ChangeLocalizeData, overwrites each listed row's name and season descriptions.
 * Static accessors go through instance and return one field per stage number. The accessors for
 * localized text first compare the loaded language with StringTableLoader's current one and reload
 * on a mismatch. Stage rows must exist before a language file is read, since every localized row
 * writes into an existing entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// One stage row. The constructor reads indexes 0 to 40, so a row needs at least 41 fields or
    /// it throws IndexOutOfRangeException.
    /// </summary>
    public class TableStageData
    {
        protected int _no;
        protected string _iD;
        protected string _name;
        protected string _mapResourceName;
        protected string _mapLineResourceName;
        protected string _mapStartSound;
        protected string _mapMainSound;
        protected float _baseMana;
        protected float _maxMana;
        protected int _inGameBattleTime;
        protected float _increaseMana;
        protected int _inGameBattleBurningTime;
        protected float _burningIncreaseMana;
        protected string _mapTimeAttackSound;
        /// <summary>
        /// Holds at most two entries, from columns 14 and 15, with -1 cells left out.
        /// </summary>
        protected List<string> _seasonDescriptionList = new List<string>();
        protected int _tileSize;
        protected int _plunderNormalSetting;
        protected int _plunderHardSetting;
        protected int _plunderHellSetting;
        /// <summary>
        /// The three lists below are filled from seven column groups of three (20-22, 23-25, up to
        /// 38-40). Each group adds at most one entry to each list, so each list holds at most seven
        /// values.
        /// </summary>
        protected List<int> _tileCountList = new List<int>();
        protected List<int> _placementUnitList = new List<int>();
        protected List<int> _tileInitTableList = new List<int>();

        public TableStageData(string[] splitData)
        {
            // Integer columns go through Convert.ToInt32, which throws FormatException on
            // non-numeric text, so every required integer cell must hold a number.
            _no = Convert.ToInt32(splitData[0]);
            _iD = splitData[1];
            _name = splitData[2];
            _mapResourceName = splitData[3];
            _mapLineResourceName = splitData[4];
            _mapStartSound = splitData[5];
            _mapMainSound = splitData[6];
            // Convert.ToSingle uses the invariant culture, so decimal separators do not depend on
            // the device locale.
            _baseMana = Convert.ToSingle(splitData[7], CultureInfo.InvariantCulture);
            _maxMana = Convert.ToSingle(splitData[8], CultureInfo.InvariantCulture);
            _inGameBattleTime = Convert.ToInt32(splitData[9]);
            _increaseMana = Convert.ToSingle(splitData[10], CultureInfo.InvariantCulture);
            _inGameBattleBurningTime = Convert.ToInt32(splitData[11]);
            _burningIncreaseMana = Convert.ToSingle(splitData[12], CultureInfo.InvariantCulture);
            _mapTimeAttackSound = splitData[13];
            // Only the exact text -1 leaves a season description out; any other text is kept as
            // written.
            if (splitData[14] != "-1")
            {
                _seasonDescriptionList.Add(splitData[14]);
            }
            if (splitData[15] != "-1")
            {
                _seasonDescriptionList.Add(splitData[15]);
            }
            _tileSize = Convert.ToInt32(splitData[16]);
            _plunderNormalSetting = Convert.ToInt32(splitData[17]);
            _plunderHardSetting = Convert.ToInt32(splitData[18]);
            _plunderHellSetting = Convert.ToInt32(splitData[19]);
            // Within each group the order is tile count, placement unit, tile init table. Each
            // list skips its own -1 cells independently, so after a skip the same order index can
            // point to different groups. With column 20 at -1, column 21 at 7 and column 23 at 4,
            // tileCountList[0] is 4 while placementUnitList[0] is 7.
            if (splitData[20] != "-1")
            {
                _tileCountList.Add(Convert.ToInt32(splitData[20]));
            }
            if (splitData[21] != "-1")
            {
                _placementUnitList.Add(Convert.ToInt32(splitData[21]));
            }
            if (splitData[22] != "-1")
            {
                _tileInitTableList.Add(Convert.ToInt32(splitData[22]));
            }
            if (splitData[23] != "-1")
            {
                _tileCountList.Add(Convert.ToInt32(splitData[23]));
            }
            if (splitData[24] != "-1")
            {
                _placementUnitList.Add(Convert.ToInt32(splitData[24]));
            }
            if (splitData[25] != "-1")
            {
                _tileInitTableList.Add(Convert.ToInt32(splitData[25]));
            }
            if (splitData[26] != "-1")
            {
                _tileCountList.Add(Convert.ToInt32(splitData[26]));
            }
            if (splitData[27] != "-1")
            {
                _placementUnitList.Add(Convert.ToInt32(splitData[27]));
            }
            if (splitData[28] != "-1")
            {
                _tileInitTableList.Add(Convert.ToInt32(splitData[28]));
            }
            if (splitData[29] != "-1")
            {
                _tileCountList.Add(Convert.ToInt32(splitData[29]));
            }
            if (splitData[30] != "-1")
            {
                _placementUnitList.Add(Convert.ToInt32(splitData[30]));
            }
            if (splitData[31] != "-1")
            {
                _tileInitTableList.Add(Convert.ToInt32(splitData[31]));
            }
            if (splitData[32] != "-1")
            {
                _tileCountList.Add(Convert.ToInt32(splitData[32]));
            }
            if (splitData[33] != "-1")
            {
                _placementUnitList.Add(Convert.ToInt32(splitData[33]));
            }
            if (splitData[34] != "-1")
            {
                _tileInitTableList.Add(Convert.ToInt32(splitData[34]));
            }
            if (splitData[35] != "-1")
            {
                _tileCountList.Add(Convert.ToInt32(splitData[35]));
            }
            if (splitData[36] != "-1")
            {
                _placementUnitList.Add(Convert.ToInt32(splitData[36]));
            }
            if (splitData[37] != "-1")
            {
                _tileInitTableList.Add(Convert.ToInt32(splitData[37]));
            }
            // Last group; nothing past index 40 is read.
            if (splitData[38] != "-1")
            {
                _tileCountList.Add(Convert.ToInt32(splitData[38]));
            }
            if (splitData[39] != "-1")
            {
                _placementUnitList.Add(Convert.ToInt32(splitData[39]));
            }
            if (splitData[40] != "-1")
            {
                _tileInitTableList.Add(Convert.ToInt32(splitData[40]));
            }
        }

        public int no
        {
            get { return _no; }
        }
        public string iD
        {
            get { return _iD; }
        }
        public string name
        {
            get { return _name; }
        }
        public string mapResourceName
        {
            get { return _mapResourceName; }
        }
        public string mapLineResourceName
        {
            get { return _mapLineResourceName; }
        }
        public string mapStartSound
        {
            get { return _mapStartSound; }
        }
        public string mapMainSound
        {
            get { return _mapMainSound; }
        }
        public float baseMana
        {
            get { return _baseMana; }
        }
        public float maxMana
        {
            get { return _maxMana; }
        }
        public int inGameBattleTime
        {
            get { return _inGameBattleTime; }
        }
        public float increaseMana
        {
            get { return _increaseMana; }
        }
        public int inGameBattleBurningTime
        {
            get { return _inGameBattleBurningTime; }
        }
        public float burningIncreaseMana
        {
            get { return _burningIncreaseMana; }
        }
        public string mapTimeAttackSound
        {
            get { return _mapTimeAttackSound; }
        }
        /// <summary>
        /// This and the other list getters return the stored lists themselves, so callers that edit
        /// them change the row.
        /// </summary>
        public List<string> seasonDescriptionList
        {
            get { return _seasonDescriptionList; }
        }
        public int tileSize
        {
            get { return _tileSize; }
        }
        public int plunderNormalSetting
        {
            get { return _plunderNormalSetting; }
        }
        public int plunderHardSetting
        {
            get { return _plunderHardSetting; }
        }
        public int plunderHellSetting
        {
            get { return _plunderHellSetting; }
        }
        public List<int> tileCountList
        {
            get { return _tileCountList; }
        }
        public List<int> placementUnitList
        {
            get { return _placementUnitList; }
        }
        public List<int> tileInitTableList
        {
            get { return _tileInitTableList; }
        }

        /// <summary>
        /// Maps localized strings by position. Index 0 replaces the name, and indexes 1 and 2
        /// replace the first and second season descriptions only when those entries exist. For
        /// example, [Forest, Spring, Autumn] on a row with one description sets the name to Forest
        /// and the description to Spring, and Autumn is ignored. If a description exists but too
        /// few strings are given, the indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _name = localizeString[0];
            if (_seasonDescriptionList.Count > 0)
            {
                _seasonDescriptionList[0] = localizeString[1];
            }
            if (_seasonDescriptionList.Count > 1)
            {
                _seasonDescriptionList[1] = localizeString[2];
            }
        }


    }

    internal class TableStage : TableSingleton<TableStage>
    {
        //------------------------------------------------------------------------------------//
        // member field
        //------------------------------------------------------------------------------------//
        private LocalizingNations _localize;
        /// <summary>
        /// Strings of each language-file row from column 1 onward, keyed by row number; cleared at
        /// the start of every reload that runs.
        /// </summary>
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        /// <summary>
        /// Parsed rows keyed by no. ReloadStringSheet writes into these same objects, so no entry
        /// is replaced on a language change.
        /// </summary>
        private Dictionary<int, TableStageData> _sheet = new Dictionary<int, TableStageData>();

        //------------------------------------------------------------------------------------//
        // Constructor
        //------------------------------------------------------------------------------------//
        public TableStage()
        {
            // Sheet
            string path = "tabledata/210_Stage";
            TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);

            string[] rows = textAsset.text.Split('\n');
            // Starts at 1, so the file's first line is never parsed as a stage.
            for (int i = 1; i < rows.Length; i++)
            {
                // Keeping the part before '\r' drops the carriage return of CRLF endings, so
                // "3\tA\r" becomes "3\tA".
                string[] subRows = rows[i].Split('\r');
                string[] splitDatas = subRows[0].Split('\t');

                // Blank lines, including the empty piece after a final newline, give one field and
                // are skipped.
                if (splitDatas.Length <= 1)
                    continue;

                TableStageData data = new TableStageData(splitDatas);
                // Add throws ArgumentException on a repeated no, so stage numbers must be unique
                // in the file.
                _sheet.Add(data.no, data);
            }

            // StringSheet
            ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
        }

        //------------------------------------------------------------------------------------//
        // member properties
        //------------------------------------------------------------------------------------//
        public LocalizingNations localize {
            get {
                return _localize;
            }
        }

        //------------------------------------------------------------------------------------//
        // member methods
        //------------------------------------------------------------------------------------//
        public static int GetTableCount() {
            // Counts parsed stage rows only; the first line and blank lines are not included.
            return instance._sheet.Count;
        }

        /// <summary>
        /// Returns null for an unknown number instead of logging or throwing.
        /// </summary>
        public static TableStageData GetData(int tableNo) {
            if(!instance._sheet.ContainsKey(tableNo)) {
                return null;
            }            

            return instance._sheet[tableNo];
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so entries added or removed through it affect
        /// every accessor.
        /// </summary>
        public static Dictionary<int, TableStageData> GetSheet() {
            return instance._sheet;
        }

        /// <summary>
        /// In this getter and the ones below, a missing key is only logged, and the following
        /// indexer still throws KeyNotFoundException.
        /// </summary>
        public static int GetNo(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].no;
        }
        public static string GetID(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].iD;
        }
        public static string GetName(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            //이유를 알수 없는 오류로 인하여 언어가 바뀔때 로딩리스트가 바뀌지 않는 경우 발생하여 조건체크하여 다시 로드.
            if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing) {
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }

            // Rows that have no line in the newly loaded language file are not reset, so they keep
            // the name from the previous load or from the main sheet.
            return instance._sheet[tableNo].name;
        }
        public static string GetMapResourceName(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].mapResourceName;
        }
        public static string GetMapLineResourceName(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].mapLineResourceName;
        }
        public static string GetMapStartSound(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].mapStartSound;
        }
        public static string GetMapMainSound(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].mapMainSound;
        }
        public static float GetBaseMana(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].baseMana;
        }
        public static float GetMaxMana(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].maxMana;
        }
        public static int GetInGameBattleTime(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].inGameBattleTime;
        }
        public static float GetIncreaseMana(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].increaseMana;
        }
        public static int GetInGameBattleBurningTime(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].inGameBattleBurningTime;
        }
        public static float GetBurningIncreaseMana(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].burningIncreaseMana;
        }
        public static string GetMapTimeAttackSound(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].mapTimeAttackSound;
        }
        public static List<string> GetSeasonDescriptionList(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            //이유를 알수 없는 오류로 인하여 언어가 바뀔때 로딩리스트가 바뀌지 않는 경우 발생하여 조건체크하여 다시 로드.
            if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing) {
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }

            // Returns the row's own list. A later reload overwrites its entries in place, so a
            // caller holding the list sees the new text.
            return instance._sheet[tableNo].seasonDescriptionList;
        }
        public static string GetSeasonDescriptionByOrder(int tableNo, int order) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            //이유를 알수 없는 오류로 인하여 언어가 바뀔때 로딩리스트가 바뀌지 않는 경우 발생하여 조건체크하여 다시 로드.
            if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing) {
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }

            // Valid orders are 0 and 1 at most, since the list holds no more than two entries; an
            // order at or past Count throws ArgumentOutOfRangeException.
            return (instance._sheet[tableNo].seasonDescriptionList)[order];
        }
        public static int GetTileSize(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].tileSize;
        }
        public static int GetPlunderNormalSetting(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].plunderNormalSetting;
        }
        public static int GetPlunderHardSetting(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].plunderHardSetting;
        }
        public static int GetPlunderHellSetting(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].plunderHellSetting;
        }
        public static List<int> GetTileCountList(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].tileCountList;
        }
        public static int GetTileCountByOrder(int tableNo, int order) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            // order counts kept entries, not column groups, so it lines up with the other two
            // lists only when no group was skipped; there are at most seven entries.
            return (instance._sheet[tableNo].tileCountList)[order];
        }
        public static List<int> GetPlacementUnitList(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].placementUnitList;
        }
        public static int GetPlacementUnitByOrder(int tableNo, int order) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            // Same indexing as GetTileCountByOrder: entries left after -1 cells were skipped, at
            // most seven.
            return (instance._sheet[tableNo].placementUnitList)[order];
        }
        public static List<int> GetTileInitTableList(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].tileInitTableList;
        }
        public static int GetTileInitTableByOrder(int tableNo, int order) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            // Same indexing rule; an order past the kept entries throws
            // ArgumentOutOfRangeException.
            return (instance._sheet[tableNo].tileInitTableList)[order];
        }
        
        
        // Changed Localize

        public void ReloadStringSheet(LocalizingNations nation) {
            // Runs only when the language changes. _localize starts at the enum's default value,
            // so the constructor's call reads no file when the current language is that default,
            // and names stay as in the main sheet.
            if (_localize == nation)
                return;

            // Recorded before the file is read, so if reading throws partway, later calls for the
            // same language return early.
            _localize = nation;

            // Emptied before refilling so keys from the previous language cannot make Add throw
            // for a duplicate.
            _stringSheet.Clear();

            // localize
            string path = "tabledatalocalize/210_Stage_" + nation.ToString();
            // The suffix is the enum member's name from ToString, so each LocalizingNations member
            // needs a file named after it.
            TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);

            string[] rows = textAsset.text.Split('\n');
            for (int i = 1; i < rows.Length; i++) {
                string[] subRows = rows[i].Split('\r');
                string[] splitDatas = subRows[0].Split('\t');

                // Rows with one field or fewer are skipped before the key is parsed, so blank
                // lines are not logged.
                if (splitDatas.Length <= 1)
                    continue;

                int key = 0;
                try {
                    key = Convert.ToInt32(splitDatas[0]);
                }
                catch (System.Exception e) {
                    // A non-numeric key is logged with row index i, counting the file's first line
                    // as 0, and the row is dropped.
                    Debug.LogError("[TableStageData] Exception, Message = " + e.Message + " Line = " + (i));
                    continue;
                }

                List<string> contents = new List<string>();
                for (int index = 1; index < splitDatas.Length; index++) {
                    // Turns the two-character text backslash-n written in a cell into a real line
                    // break.
                    contents.Add(splitDatas[index].Replace("\\n", "\n"));
                }
                _stringSheet.Add(key, contents);
                // The key must already exist in the main sheet or the indexer throws
                // KeyNotFoundException. contents holds at least one string, which
                // ChangeLocalizeData needs for the name.
                _sheet[key].ChangeLocalizeData(contents);
            }
        }
    }

}
