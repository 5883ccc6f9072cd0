/*
 * Loads the pack cycle table, one tab-separated row per entry, into a dictionary keyed by row
 * number, and exposes it through static getters. Each TablePackCycleData reads eight fields: five
 * scalar values, then up to three optional booster pack types gathered into one list.
 * TablePackCycle parses the resource once in its constructor, and every static method goes through
 * the singleton instance. GetData returns null for an unknown number, while the other getters log
 * before they index, so they throw on a missing key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

namespace QUADABEX
{
    public class TablePackCycleData
    {
        protected int _no;
        protected int _shopTableNo;
        protected LadderTier _packCycleLimitTier;
        protected WealthType _type;
        protected int _cycleCount;
        /// <summary>
        /// Holds the optional columns 5 to 7 in column order, leaving out any column equal to "-1",
        /// so it has zero to three entries.
        /// </summary>
        protected List<WealthType> _exceptionBoosterPackList = new List<WealthType>();

        /// <summary>
        /// Needs at least eight fields. The "-1" test is an exact string match, so a value such as
        /// " -1" is parsed as a number instead of being skipped. Example: columns 5 to 7 of "-1",
        /// "12", "-1" give a list that holds only 12, at index 0.
        /// </summary>
        public TablePackCycleData (string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _shopTableNo = Convert.ToInt32(splitData[1]);
            _packCycleLimitTier = (LadderTier)Convert.ToInt32(splitData[2]);
            _type = (WealthType)Convert.ToInt32(splitData[3]);
            _cycleCount = Convert.ToInt32(splitData[4]);
            if (splitData[5] != "-1")
            {
                _exceptionBoosterPackList.Add((WealthType)Convert.ToInt32(splitData[5]));
            }
            if (splitData[6] != "-1")
            {
                _exceptionBoosterPackList.Add((WealthType)Convert.ToInt32(splitData[6]));
            }
            if (splitData[7] != "-1")
            {
                _exceptionBoosterPackList.Add((WealthType)Convert.ToInt32(splitData[7]));
            }
        }
        
        public int no
		{
            get{ return _no; }
		}
        
        public int shopTableNo
		{
            get{ return _shopTableNo; }
		}
        
        public LadderTier packCycleLimitTier
		{
            get{ return _packCycleLimitTier; }
		}
        
        public WealthType type
		{
            get{ return _type; }
		}
        
        public int cycleCount
		{
            get{ return _cycleCount; }
		}
        
        public List<WealthType> exceptionBoosterPackList
		{
            get{ return _exceptionBoosterPackList; }
		}
    }

    class TablePackCycle : TableSingleton<TablePackCycle>
    {
        LocalizingNations                   _localize;
        Dictionary<int, TablePackCycleData> _sheet = new Dictionary<int, TablePackCycleData>();
        
        public TablePackCycle()
        {
            string inputPath = "tabledata/404_PackCycle";

            TextAsset txt = ResourceLoader.LoadResource<TextAsset>(inputPath, true);
            string[] lines = txt.text.Split('\n');

            // 1행은 Comment
            for (int i=1; i<lines.Length; ++i)
            {
                // The first piece before '\r' is the line without a Windows carriage return, which
                // would otherwise stay on the last field.
                string[] words = lines[i].Split('\r');

                string[] splitData = words[0].Split('\t');

                // Blank lines split into one empty field and are skipped.
                if (splitData.Length <= 1)
                    continue;

                TablePackCycleData metaData = new TablePackCycleData(splitData);

                // A repeated row number makes Add throw ArgumentException and stops the load.
                _sheet.Add(metaData.no, metaData);
            }
        }

        public LocalizingNations localize
        {
            get { return _localize; }
        }

        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        public static TablePackCycleData GetData (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo))
                return null;

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TablePackCycleData> GetSheet ()
        {
            // The live dictionary is returned, so changes made by a caller show up in every
            // getter.
            return instance._sheet;
        }

        public static int GetNo (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                // After the log, the indexer below throws KeyNotFoundException when the key is
                // missing.
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].no;
        }

        public static int GetShopTableNo (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].shopTableNo;
        }

        public static LadderTier GetPackCycleLimitTier (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].packCycleLimitTier;
        }

        /// <summary>
        /// This static method takes an int, so calls with a table number resolve here; the
        /// parameterless object.GetType() is unaffected.
        /// </summary>
        public static WealthType GetType (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].type;
        }

        public static int GetCycleCount (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].cycleCount;
        }

        public static List<WealthType> GetExceptionBoosterPackList (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            // Returns the row's stored list itself, so changes a caller makes to it persist in the
            // table.
            return instance._sheet[tableNo].exceptionBoosterPackList;
        }

        public static WealthType GetExceptionBoosterPackByOrder (int tableNo, int order)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            // order counts only the entries that were kept, not columns: with column 5 set to
            // "-1", order 0 is the value from column 6. An order at or beyond the list's Count
            // throws ArgumentOutOfRangeException.
            return instance._sheet[tableNo].exceptionBoosterPackList[order];
        }
    }
}
