/*
 * Builds the special item cycle table from tabledata/803_SpecialItemCycle. Each tab-separated row
 * becomes a TableSpecialItemCycleData with a number, a WealthType and a list of up to ten shop
 * item pack links, with -1 cells left out. TableSpecialItemCycle keys these rows by number, and
 * its static accessors go through instance to return a row, the whole dictionary or one field.
 * This table loads no language file.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// One parsed row. The constructor reads indexes 0 through 11, so a row with fewer than twelve
    /// fields throws IndexOutOfRangeException.
    /// </summary>
    public class TableSpecialItemCycleData
    {
        protected int _no;
        protected WealthType _wealthType;
        protected List<int> _shopItemPackLinkList = new List<int>();

        public TableSpecialItemCycleData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // The integer is cast to WealthType without a range check, so a number with no named
            // member still becomes a value.
            _wealthType = (WealthType)Convert.ToInt32(splitData[1]);
            // Columns 2 to 11 are optional links, and only the exact text -1 marks an empty slot.
            // Kept values are appended in column order with no gaps, so -1, 40, -1, 55 in columns
            // 2 to 5 give [40, 55].
            if (splitData[2] != "-1")
            {
                _shopItemPackLinkList.Add(Convert.ToInt32(splitData[2]));
            }
            if (splitData[3] != "-1")
            {
                _shopItemPackLinkList.Add(Convert.ToInt32(splitData[3]));
            }
            if (splitData[4] != "-1")
            {
                _shopItemPackLinkList.Add(Convert.ToInt32(splitData[4]));
            }
            if (splitData[5] != "-1")
            {
                _shopItemPackLinkList.Add(Convert.ToInt32(splitData[5]));
            }
            if (splitData[6] != "-1")
            {
                _shopItemPackLinkList.Add(Convert.ToInt32(splitData[6]));
            }
            if (splitData[7] != "-1")
            {
                _shopItemPackLinkList.Add(Convert.ToInt32(splitData[7]));
            }
            if (splitData[8] != "-1")
            {
                _shopItemPackLinkList.Add(Convert.ToInt32(splitData[8]));
            }
            if (splitData[9] != "-1")
            {
                _shopItemPackLinkList.Add(Convert.ToInt32(splitData[9]));
            }
            if (splitData[10] != "-1")
            {
                _shopItemPackLinkList.Add(Convert.ToInt32(splitData[10]));
            }
            if (splitData[11] != "-1")
            {
                _shopItemPackLinkList.Add(Convert.ToInt32(splitData[11]));
            }
        }

        public int no
        {
            get { return _no; }
        }
        public WealthType wealthType
        {
            get { return _wealthType; }
        }
        /// <summary>
        /// Returns the stored list itself, so edits made through it change the row for every later
        /// caller.
        /// </summary>
        public List<int> shopItemPackLinkList
        {
            get { return _shopItemPackLinkList; }
        }

    }

    internal class TableSpecialItemCycle : TableSingleton<TableSpecialItemCycle>
    {
        //------------------------------------------------------------------------------------//
        // member field
        //------------------------------------------------------------------------------------//
        private LocalizingNations _localize;
        private Dictionary<int, TableSpecialItemCycleData> _sheet = new Dictionary<int, TableSpecialItemCycleData>();

        //------------------------------------------------------------------------------------//
        // Constructor
        //------------------------------------------------------------------------------------//
        public TableSpecialItemCycle()
        {
            // Sheet
            string path = "tabledata/803_SpecialItemCycle";
            TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);

            string[] rows = textAsset.text.Split('\n');
            // Starts at 1 so the first line is not read as data. The '\r' split drops CRLF
            // endings, and lines with one field or fewer are skipped.
            for (int i = 1; i < rows.Length; i++)
            {
                string[] subRows = rows[i].Split('\r');
                string[] splitDatas = subRows[0].Split('\t');

                if (splitDatas.Length <= 1)
                    continue;

                TableSpecialItemCycleData data = new TableSpecialItemCycleData(splitDatas);
                // A repeated no makes Add throw ArgumentException.
                _sheet.Add(data.no, data);
            }

        }

        //------------------------------------------------------------------------------------//
        // member properties
        //------------------------------------------------------------------------------------//
        public LocalizingNations localize
        {
            get
            {
                return _localize;
            }
        }


        //------------------------------------------------------------------------------------//
        // member methods
        //------------------------------------------------------------------------------------//
        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        /// <summary>
        /// Returns null for an unknown number, while the getters below log and then throw
        /// KeyNotFoundException.
        /// </summary>
        public static TableSpecialItemCycleData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                return null;
            }

            return instance._sheet[tableNo];
        }

        /// <summary>
        /// Hands out the table's own dictionary rather than a copy, so changes to it affect all
        /// later lookups.
        /// </summary>
        public static Dictionary<int, TableSpecialItemCycleData> GetSheet()
        {
            return instance._sheet;
        }

        /// <summary>
        /// The missing key is only logged. The indexer below still throws KeyNotFoundException, and
        /// the same holds for the getters that follow.
        /// </summary>
        public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].no;
        }
        public static WealthType GetWealthType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].wealthType;
        }
        public static List<int> GetShopItemPackLinkList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].shopItemPackLinkList;
        }
        /// <summary>
        /// order indexes the compacted list, not the sheet column. With links only in columns 3 and
        /// 5, order 1 returns the column-5 value. An order at or past the list's Count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static int GetShopItemPackLinkByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return (instance._sheet[tableNo].shopItemPackLinkList)[order];
        }
    }

}
