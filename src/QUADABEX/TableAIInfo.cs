/*
 * Loads the AI info table once from a tab-separated text resource, keyed by each row's number, and
 * serves static lookups through the singleton instance. The constructor parses each row into a
 * TableAIInfoData that holds castle and guardian levels plus up to five card levels. GetData
 * returns null for an unknown number, while each per-field getter logs an error and then indexes
 * the dictionary anyway.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    class TableAIInfo : TableSingleton<TableAIInfo>
    {
        private LocalizingNations _localize;
        public LocalizingNations localize { get { return this._localize; } }

        private Dictionary<int, TableAIInfoData> _sheet = new Dictionary<int, TableAIInfoData>();

        public TableAIInfo()
        {
            string path = "tabledata/704_AIInfo";
            TextAsset textAss = QUADABEX.ResourceLoader.LoadResource<TextAsset>(path);
            string[] strLine = textAss.text.Split('\n');
            for (int i = 1; i < strLine.Length; i++)
            {
                string[] strCol = strLine[i].Split('\r');
                string[] strCell = strCol[0].Split('\t');

                // Lines of zero or one cell, such as a trailing empty line, are skipped; a line
                // with 2 to 7 cells gets past this and makes the data constructor throw
                // IndexOutOfRangeException.
                if (strCell.Length <= 1)
                {
                    continue;
                }

                TableAIInfoData data = new TableAIInfoData(strCell);
                // Add throws ArgumentException when two rows share a number.
                _sheet.Add(data.no, data);
            }
        }

        public static int GetTableCount()
        {
            return TableSingleton<TableAIInfo>.instance._sheet.Count;
        }

        public static TableAIInfoData GetData(int tableNo)
        {
            if (!TableSingleton<TableAIInfo>.instance._sheet.ContainsKey(tableNo)) { return null; }
            return TableSingleton<TableAIInfo>.instance._sheet[tableNo];
        }

        /// <summary>
        /// Returns the dictionary itself, so a caller that adds or removes entries changes it for
        /// every other caller.
        /// </summary>
        public static Dictionary<int, TableAIInfoData> GetSheet()
        {
            return TableSingleton<TableAIInfo>.instance._sheet;
        }
        /// <summary>
        /// When the key is missing the error is logged, and the indexer then throws
        /// KeyNotFoundException; the same holds for each getter below.
        /// </summary>
        public static int GetNo(int tableNo)
        {
            if (!TableSingleton<TableAIInfo>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableAIInfo>.instance._sheet[tableNo].no;

        }
        public static int GetAICastleLv(int tableNo)
        {
            if (!TableSingleton<TableAIInfo>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableAIInfo>.instance._sheet[tableNo].aICastleLv;

        }
        public static int GetAIGuardianLv(int tableNo)
        {
            if (!TableSingleton<TableAIInfo>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableAIInfo>.instance._sheet[tableNo].aIGuardianLv;

        }
        public static List<int> GetAICardLvList(int tableNo)
        {
            if (!TableSingleton<TableAIInfo>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableAIInfo>.instance._sheet[tableNo].aICardLvList;

        }
        /// <summary>
        /// order indexes the compacted list, not a table column: if columns 3 to 7 read 5, -1, 7,
        /// -1, -1, the list is [5, 7], so order 1 gives 7 and order 2 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static int GetAICardLvByOrder(int tableNo, int order)
        {
            if (!TableSingleton<TableAIInfo>.instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
            return TableSingleton<TableAIInfo>.instance._sheet[tableNo].aICardLvList[order];

        }
    }

    public class TableAIInfoData
    {
        protected int _no;
        protected int _aICastleLv;
        protected int _aIGuardianLv;
        protected List<int> _aICardLvList = new List<int>();

        public TableAIInfoData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _aICastleLv = Convert.ToInt32(splitData[1]);
            _aIGuardianLv = Convert.ToInt32(splitData[2]);
            // Only the exact text -1 marks an empty slot; any other value, including -1 with
            // surrounding spaces, is parsed and added. Non-numeric text makes Convert.ToInt32
            // throw FormatException.
            if (splitData[3] != "-1")
            {
                _aICardLvList.Add(Convert.ToInt32(splitData[3]));
            }
            if (splitData[4] != "-1")
            {
                _aICardLvList.Add(Convert.ToInt32(splitData[4]));
            }
            if (splitData[5] != "-1")
            {
                _aICardLvList.Add(Convert.ToInt32(splitData[5]));
            }
            if (splitData[6] != "-1")
            {
                _aICardLvList.Add(Convert.ToInt32(splitData[6]));
            }
            if (splitData[7] != "-1")
            {
                _aICardLvList.Add(Convert.ToInt32(splitData[7]));
            }
        }

        public int no
        {
            get { return this._no; }
        }
        public int aICastleLv
        {
            get { return this._aICastleLv; }
        }
        public int aIGuardianLv
        {
            get { return this._aIGuardianLv; }
        }
        /// <summary>
        /// Returns the stored list itself, so a caller's changes show up in every later lookup.
        /// </summary>
        public List<int> aICardLvList
        {
            get { return this._aICardLvList; }
        }
    }
}
