/*
 * Defines the row type for the team colour sheet and the table that loads it. Each row maps a
 * number to three TeamColor values, one each for allies, enemies and neutrals, read from integer
 * cells and cast to the enum. The table's constructor reads the tab-separated resource once, and
 * the static getters read from the resulting dictionary on the shared instance.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace QUADABEX
{
    public class TableTeamColorData
    {
	
        protected int _no;
        protected TeamColor _alliesColor;
        protected TeamColor _enemiesColor;
        protected TeamColor _neutralColor;

        public TableTeamColorData(string[] splitData)
        {
            // Expects at least four cells, in the order number, allies, enemies, neutral. Fewer
            // cells throw IndexOutOfRangeException, and a non-numeric cell throws FormatException.
            // The enum cast does no range check, so a number with no TeamColor member is stored
            // unchanged.
            _no = Convert.ToInt32(splitData[0]);
            _alliesColor = (TeamColor)Convert.ToInt32(splitData[1]);
            _enemiesColor = (TeamColor)Convert.ToInt32(splitData[2]);
            _neutralColor = (TeamColor)Convert.ToInt32(splitData[3]);
        }

        public int no { get { return _no; } }
        public TeamColor alliesColor { get { return _alliesColor; } }
        public TeamColor enemiesColor { get { return _enemiesColor; } }
        public TeamColor neutralColor { get { return _neutralColor; } }
    }

    class TableTeamColor : TableSingleton<TableTeamColor>
    {
	
        protected LocalizingNations _localize;
        /// <summary>
        /// Keyed by row number, filled once in the constructor and returned by reference from
        /// GetSheet.
        /// </summary>
        Dictionary<int, TableTeamColorData> _sheet = new Dictionary<int, TableTeamColorData>();

        public TableTeamColor()
        {
            string path = "tabledata/220_TeamColor";

            TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(path, true);
            var tableDataLines = tableData.text.Split('\n');

            // Index 0 is the header line and is never parsed.
            for (int index = 1; index < tableDataLines.Length; index++)
            {
                // Drops a trailing '\r' from CRLF files so the neutral colour cell still parses as
                // an integer.
                var splitData = tableDataLines[index].Split('\r');
                var setData = splitData[0].Split('\t');

                // Blank lines and the empty piece after a final newline hold a single cell and are
                // skipped. A row with two or three cells gets past this test and then throws in
                // the row constructor.
                if (setData.Length <= 1)
                    continue;

                TableTeamColorData data = new TableTeamColorData(setData);
                // Add throws ArgumentException on a repeated row number.
                _sheet.Add(data.no, data);
            }
        }

        public LocalizingNations localize { get { return _localize; } }
        public static int GetTableCount() { return instance._sheet.Count; }

        public static TableTeamColorData GetData(int tableNo)
        {
            // An unknown number returns null instead of throwing.
            if (instance._sheet.ContainsKey(tableNo) == false)
                return null;

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableTeamColorData> GetSheet()
        {
            return instance._sheet;
        }

		public static int GetNo(int tableNo) 
		{ 
   		     // An unknown number is logged, and the indexer below then throws
   		     // KeyNotFoundException.
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].no;
        }
		public static TeamColor GetAlliesColor(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].alliesColor;
        }
		public static TeamColor GetEnemiesColor(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].enemiesColor;
        }
		public static TeamColor GetNeutralColor(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].neutralColor;
        }
    }
}
