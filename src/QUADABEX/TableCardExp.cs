/*
 * Loads the experience sheet, a tab-separated text resource, into a dictionary keyed by each row's
 * number and exposes it through static lookups on the shared singleton instance. Rows are parsed
 * once at construction, skipping the header line and using the same line and column splitting as
 * the card sheet, and there is no translation step.
 */
namespace QUADABEX
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class TableCardExp : TableSingleton<TableCardExp>
    {
        private LocalizingNations _localize;
        private Dictionary<int, TableCardExpData> _sheet = new Dictionary<int, TableCardExpData>();

        public TableCardExp()
        {
            string path = "tabledata/52_CardExp";
            TextAsset asset = ResourceLoader.LoadResource<TextAsset>(path, true);
            string[] strArray = asset.text.Split(new char[] { '\n' });
            for (int i = 1; i < strArray.Length; i++)
            {
                string[] strArray2 = strArray[i].Split(new char[] { '\r' });
                string[] strArray3 = strArray2[0].Split(new char[] { '\t' });
                // Rows with fewer than two tab-separated columns, such as blank lines or the empty
                // string after a final newline, are skipped. TableCardExpData reads columns 0
                // through 15, so a shorter data row throws IndexOutOfRangeException.
                if (strArray3.Length > 1)
                {
                    TableCardExpData data = new TableCardExpData(strArray3);
                    // A repeated row number makes Add throw ArgumentException and ends
                    // construction.
                    this._sheet.Add(data.no, data);
                }
            }
        }

        public static TableCardExpData GetData(int tableNo)
        {
            if (!TableSingleton<TableCardExp>.instance._sheet.ContainsKey(tableNo))
            {
                return null;
            }
            return TableSingleton<TableCardExp>.instance._sheet[tableNo];
        }

        public static int GetNextLevelExpByOrder(int tableNo, int order)
        {
            if (!TableSingleton<TableCardExp>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // order indexes the compacted list, from which cells holding -1 were dropped, so it
            // counts present values rather than sheet columns; an index past the end throws
            // ArgumentOutOfRangeException.
            return TableSingleton<TableCardExp>.instance._sheet[tableNo].nextLevelExpList[order];
        }

        public static List<int> GetNextLevelExpList(int tableNo)
        {
            if (!TableSingleton<TableCardExp>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCardExp>.instance._sheet[tableNo].nextLevelExpList;
        }

        public static int GetNo(int tableNo)
        {
            if (!TableSingleton<TableCardExp>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCardExp>.instance._sheet[tableNo].no;
        }

        public static Dictionary<int, TableCardExpData> GetSheet()
        {
            return TableSingleton<TableCardExp>.instance._sheet;
        }

        public static int GetTableCount()
        {
            return TableSingleton<TableCardExp>.instance._sheet.Count;
        }

        public LocalizingNations localize
        {
            get
            {
                return this._localize;
            }
        }
    }
}
