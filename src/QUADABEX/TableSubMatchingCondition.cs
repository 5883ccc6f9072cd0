/*
 * Loads the sub-matching-condition sheet from a tab-separated text resource into a dictionary
 * keyed by each row's number. It then serves that sheet through static lookups on the shared
 * instance. The constructor parses every row once, and after that all access is lookup. Each
 * per-field getter repeats one pattern: it logs an unknown key and then indexes the dictionary
 * directly.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace QUADABEX
{
    class TableSubMatchingCondition : TableSingleton<TableSubMatchingCondition>
    {
	
        protected LocalizingNations _localize;
        /// <summary>
        /// Maps row number to parsed row and is filled only by the constructor. GetSheet and
        /// GetData hand out the stored objects themselves, so a caller's edits change what every
        /// later lookup sees.
        /// </summary>
        Dictionary<int, TableSubMatchingConditionData> _sheet = new Dictionary<int, TableSubMatchingConditionData>();

        public TableSubMatchingCondition()
        {
            string path = "tabledata/305_SubMatchingCondition";

            TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(path, true);
            var tableDataLines = tableData.text.Split('\n');

            // Starts at 1 because the first line is a header row. If the text ends with a newline,
            // Split('\n') yields a trailing empty element; that element and any blank line become
            // a single cell and are skipped below.
            for (int index = 1; index < tableDataLines.Length; index++)
            {
                // Keeping only the part before '\r' strips the carriage return left by CRLF line
                // endings, so the last column never ends in '\r'.
                var splitData = tableDataLines[index].Split('\r');
                var setData = splitData[0].Split('\t');

                if (setData.Length <= 1)
                    continue;

                TableSubMatchingConditionData data = new TableSubMatchingConditionData(setData);
                // Dictionary.Add throws ArgumentException when two rows share a number, which
                // stops the whole table from loading.
                _sheet.Add(data.no, data);
            }
        }

        public LocalizingNations localize { get { return _localize; } }
        public static int GetTableCount() { return instance._sheet.Count; }

        public static TableSubMatchingConditionData GetData(int tableNo)
        {
            // An unknown number gives null here, unlike the per-field getters below.
            if (instance._sheet.ContainsKey(tableNo) == false)
                return null;

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableSubMatchingConditionData> GetSheet()
        {
            return instance._sheet;
        }

		public static int GetNo(int tableNo) 
		{ 
   		     // A missing key is only logged, and execution goes on to the indexer, which then
   		     // throws KeyNotFoundException.
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].no;
        }
		public static int GetNextLink(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].nextLink;
        }
		public static List<MatchingConditionType> GetSubMatchingConditionTypeList(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].subMatchingConditionTypeList;
        }
		/// <summary>
		/// The order argument is a zero-based position in the row's list; a position outside it
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public static MatchingConditionType GetSubMatchingConditionTypeByOrder(int tableNo, int order) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].subMatchingConditionTypeList[order];
        }
		public static List<float> GetSubMatchingConditionList(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].subMatchingConditionList;
        }
		public static float GetSubMatchingConditionByOrder(int tableNo, int order) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].subMatchingConditionList[order];
        }
    }
}
