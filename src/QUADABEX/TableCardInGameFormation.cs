/*
 * Loads the in-game formation sheet from a tab-separated text resource into a dictionary keyed by
 * row number, and answers static lookups for each row's X and Z coordinate lists. Parsing happens
 * once in the constructor, and lookups then read the shared singleton's dictionary without parsing
 * again.
 */
namespace QUADABEX
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    internal class TableCardInGameFormation : TableSingleton<TableCardInGameFormation>
    {
        private LocalizingNations _localize;
        private Dictionary<int, TableCardInGameFormationData> _sheet = new Dictionary<int, TableCardInGameFormationData>();

        public TableCardInGameFormation()
        {
            string path = "tabledata/56_CardInGameFormation";
            TextAsset asset = ResourceLoader.LoadResource<TextAsset>(path, true);
            string[] strArray = asset.text.Split(new char[] { '\n' });
            for (int i = 1; i < strArray.Length; i++)
            {
                string[] strArray2 = strArray[i].Split(new char[] { '\r' });
                string[] strArray3 = strArray2[0].Split(new char[] { '\t' });
                // Blank lines and the empty tail after a final newline give one column and are
                // skipped. Any other row is passed whole to TableCardInGameFormationData, which
                // indexes columns 0 through 24.
                if (strArray3.Length > 1)
                {
                    TableCardInGameFormationData data = new TableCardInGameFormationData(strArray3);
                    // A repeated row number makes Add throw ArgumentException, which ends
                    // construction.
                    this._sheet.Add(data.no, data);
                }
            }
        }

        public static TableCardInGameFormationData GetData(int tableNo)
        {
            if (!TableSingleton<TableCardInGameFormation>.instance._sheet.ContainsKey(tableNo))
            {
                return null;
            }
            return TableSingleton<TableCardInGameFormation>.instance._sheet[tableNo];
        }

        public static int GetNo(int tableNo)
        {
            if (!TableSingleton<TableCardInGameFormation>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCardInGameFormation>.instance._sheet[tableNo].no;
        }

        public static Dictionary<int, TableCardInGameFormationData> GetSheet()
        {
            // The returned dictionary is the singleton's own, not a copy.
            return TableSingleton<TableCardInGameFormation>.instance._sheet;
        }

        public static int GetTableCount()
        {
            return TableSingleton<TableCardInGameFormation>.instance._sheet.Count;
        }

        public static float GetUnitFormationXByOrder(int tableNo, int order)
        {
            // A missing tableNo is only logged; the indexer below still throws
            // KeyNotFoundException, so GetData, which returns null, is the lookup to use first.
            if (!TableSingleton<TableCardInGameFormation>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // order indexes the X list after cells holding -1 were dropped, so it counts present
            // coordinates, not sheet columns. The same order passed to GetUnitFormationZByOrder
            // finds the matching Z only when, in each pair, both cells were kept or both were -1.
            return TableSingleton<TableCardInGameFormation>.instance._sheet[tableNo].unitFormationXList[order];
        }

        public static List<float> GetUnitFormationXList(int tableNo)
        {
            if (!TableSingleton<TableCardInGameFormation>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCardInGameFormation>.instance._sheet[tableNo].unitFormationXList;
        }

        public static float GetUnitFormationZByOrder(int tableNo, int order)
        {
            if (!TableSingleton<TableCardInGameFormation>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCardInGameFormation>.instance._sheet[tableNo].unitFormationZList[order];
        }

        public static List<float> GetUnitFormationZList(int tableNo)
        {
            if (!TableSingleton<TableCardInGameFormation>.instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return TableSingleton<TableCardInGameFormation>.instance._sheet[tableNo].unitFormationZList;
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
