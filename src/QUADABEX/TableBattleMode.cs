/*
 * Loads the battle-mode table once from a tab-separated text resource and serves its rows through
 * static lookups on the singleton instance, keyed by the number in each row's first column. Each
 * row becomes a TableBattleModeData holding the mode type, member count, tier limit, hand size, a
 * matching prefab name, a revision activation type and seven level revisions covering castle,
 * guardian and five card grades. GetData returns null for a missing number, while each field
 * getter logs an error and still indexes, so it throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    class TableBattleMode : TableSingleton<TableBattleMode>
    {
        private LocalizingNations _localize;
        public LocalizingNations localize { get { return this._localize; } }

        private Dictionary<int, TableBattleModeData> _sheet = new Dictionary<int, TableBattleModeData>();

        public TableBattleMode()
        {
            string path = "tabledata/240_BattleMode";
            TextAsset textAss = QUADABEX.ResourceLoader.LoadResource<TextAsset>(path);
            string[] strLine = textAss.text.Split('\n');
            for (int i = 1; i < strLine.Length; i++)
            {
                string[] strCol = strLine[i].Split('\r');
                string[] strCell = strCol[0].Split('\t');

                // Rows of zero or one cell, as from a blank or trailing line, are skipped; a row
                // with 2 to 13 cells gets past here and makes the data constructor throw
                // IndexOutOfRangeException, which stops the whole load.
                if (strCell.Length <= 1)
                {
                    continue;
                }

                TableBattleModeData data = new TableBattleModeData(strCell);
                // Add throws ArgumentException when two rows share a number, so row numbers must
                // be unique.
                _sheet.Add(data.no, data);
            }
        }

        /// <summary>
        /// Counts parsed rows only, leaving out the header and skipped lines.
        /// </summary>
        public static int GetTableCount()
        {
            return TableSingleton<TableBattleMode>.instance._sheet.Count;
        }

        /// <summary>
        /// The one lookup that tolerates a missing number: it returns null, so callers must check
        /// the result.
        /// </summary>
        public static TableBattleModeData GetData(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { return null; }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo];
        }

        /// <summary>
        /// Hands out the dictionary itself rather than a copy.
        /// </summary>
        public static Dictionary<int, TableBattleModeData> GetSheet()
        {
            return TableSingleton<TableBattleMode>.instance._sheet;
        }
        /// <summary>
        /// Rows are stored under their own number, so a present key comes back unchanged; a missing
        /// key is logged, and then the indexer throws KeyNotFoundException.
        /// </summary>
        public static int GetNo(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].no;

        }
        /// <summary>
        /// The value is an int cast to BattleModeType with no range check, so a table value that
        /// matches no enum member comes back as that raw number.
        /// </summary>
        public static BattleModeType GetModeType(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].modeType;

        }
        public static int GetMemberCount(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].memberCount;

        }
        /// <summary>
        /// Read through the same unchecked cast, here into LadderTier.
        /// </summary>
        public static LadderTier GetBattleModeTierLimit(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].battleModeTierLimit;

        }
        public static int GetBattleModeCardHandCount(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].battleModeCardHandCount;

        }
        /// <summary>
        /// Holds the raw cell text, trimmed of nothing but the carriage return, so any spaces typed
        /// in the table stay in the name.
        /// </summary>
        public static string GetBattleModeMatchingPrefabName(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].battleModeMatchingPrefabName;

        }
        /// <summary>
        /// Another unchecked enum cast, here into BattleRevisionActivateType.
        /// </summary>
        public static BattleRevisionActivateType GetBattleRevisionActivateType(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].battleRevisionActivateType;

        }
        /// <summary>
        /// Revision values are plain integers exactly as written in the table; nothing here clamps
        /// or combines them.
        /// </summary>
        public static int GetCastleLvRevision(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].castleLvRevision;

        }
        public static int GetGuardianLvRevision(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].guardianLvRevision;

        }
        public static int GetNormalCardLvRevision(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].normalCardLvRevision;

        }
        public static int GetRareCardLvRevision(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].rareCardLvRevision;

        }
        public static int GetUniqueCardLvRevision(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].uniqueCardLvRevision;

        }
        public static int GetHeroCardLvRevision(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].heroCardLvRevision;

        }
        public static int GetLegendCardLvRevision(int tableNo)
        {
            if (!TableSingleton<TableBattleMode>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableBattleMode>.instance._sheet[tableNo].legendCardLvRevision;

        }
    }

    public class TableBattleModeData
    {
        protected int _no;
        protected BattleModeType _modeType;
        protected int _memberCount;
        protected LadderTier _battleModeTierLimit;
        protected int _battleModeCardHandCount;
        protected string _battleModeMatchingPrefabName;
        protected BattleRevisionActivateType _battleRevisionActivateType;
        protected int _castleLvRevision;
        protected int _guardianLvRevision;
        protected int _normalCardLvRevision;
        protected int _rareCardLvRevision;
        protected int _uniqueCardLvRevision;
        protected int _heroCardLvRevision;
        protected int _legendCardLvRevision;

        /// <summary>
        /// Columns are read by fixed position, 0 through 13, so inserting a column in the table
        /// shifts every later field, and non-numeric text in any numeric column makes
        /// Convert.ToInt32 throw FormatException. Example: a row starting 3, 1, 2 gives no 3,
        /// modeType (BattleModeType)1 and memberCount 2.
        /// </summary>
        public TableBattleModeData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _modeType = (BattleModeType)Convert.ToInt32(splitData[1]);
            _memberCount = Convert.ToInt32(splitData[2]);
            _battleModeTierLimit = (LadderTier)Convert.ToInt32(splitData[3]);
            _battleModeCardHandCount = Convert.ToInt32(splitData[4]);
            // The only column kept as text instead of being parsed.
            _battleModeMatchingPrefabName = splitData[5];
            _battleRevisionActivateType = (BattleRevisionActivateType)Convert.ToInt32(splitData[6]);
            _castleLvRevision = Convert.ToInt32(splitData[7]);
            _guardianLvRevision = Convert.ToInt32(splitData[8]);
            _normalCardLvRevision = Convert.ToInt32(splitData[9]);
            _rareCardLvRevision = Convert.ToInt32(splitData[10]);
            _uniqueCardLvRevision = Convert.ToInt32(splitData[11]);
            _heroCardLvRevision = Convert.ToInt32(splitData[12]);
            _legendCardLvRevision = Convert.ToInt32(splitData[13]);
        }

        public int no
        {
            get { return this._no; }
        }
        public BattleModeType modeType
        {
            get { return this._modeType; }
        }
        public int memberCount
        {
            get { return this._memberCount; }
        }
        public LadderTier battleModeTierLimit
        {
            get { return this._battleModeTierLimit; }
        }
        public int battleModeCardHandCount
        {
            get { return this._battleModeCardHandCount; }
        }
        public string battleModeMatchingPrefabName
        {
            get { return this._battleModeMatchingPrefabName; }
        }
        public BattleRevisionActivateType battleRevisionActivateType
        {
            get { return this._battleRevisionActivateType; }
        }
        public int castleLvRevision
        {
            get { return this._castleLvRevision; }
        }
        public int guardianLvRevision
        {
            get { return this._guardianLvRevision; }
        }
        public int normalCardLvRevision
        {
            get { return this._normalCardLvRevision; }
        }
        public int rareCardLvRevision
        {
            get { return this._rareCardLvRevision; }
        }
        public int uniqueCardLvRevision
        {
            get { return this._uniqueCardLvRevision; }
        }
        public int heroCardLvRevision
        {
            get { return this._heroCardLvRevision; }
        }
        public int legendCardLvRevision
        {
            get { return this._legendCardLvRevision; }
        }
    }
}
