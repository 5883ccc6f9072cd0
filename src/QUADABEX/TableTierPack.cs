/*
 * Parses the tier pack sheet, in which each row gives candy and gold gain ranges, a total card
 * count, a card kind value and up to five groups of card counts. TableTierPackData turns one
 * tab-split row into fixed fields plus three lists. TableTierPack reads the resource once in its
 * constructor, skips the header and blank lines, and stores the rows in a dictionary keyed by row
 * number. GetData returns null for a missing row, while the other getters log and then throw. The
 * ByOrder getters index into the lists the row constructor built.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace QUADABEX
{
    public class TableTierPackData
    {
	
        protected int _no;
        protected int _gainCandyMin;
        protected int _gainCandyMax;
        protected int _gainGoldMin;
        protected int _gainGoldMax;
        protected int _totalCardCount;
        protected int _cardKind;
        /// <summary>
        /// The three lists are filled from five column groups, but a cell is added only when it is
        /// not "-1". Their lengths can therefore differ, and the same index need not refer to the
        /// same group in each list.
        /// </summary>
        protected List<int> _appearCardCountList = new List<int>();
        protected List<int> _cardKindMINCountList = new List<int>();
        protected List<int> _cardKindMAXCountList = new List<int>();

        public TableTierPackData(string[] splitData)
        {
            // Needs at least 22 cells, indices 0 to 21, or it throws IndexOutOfRangeException.
            // Cells 0 to 6 are plain integers, and cells 7 to 21 form five groups of three, each
            // read as appear count, kind minimum and kind maximum.
            _no = Convert.ToInt32(splitData[0]);
            _gainCandyMin = Convert.ToInt32(splitData[1]);
            _gainCandyMax = Convert.ToInt32(splitData[2]);
            _gainGoldMin = Convert.ToInt32(splitData[3]);
            _gainGoldMax = Convert.ToInt32(splitData[4]);
            _totalCardCount = Convert.ToInt32(splitData[5]);
            _cardKind = Convert.ToInt32(splitData[6]);
            // The sentinel test is an exact string match, so only the text "-1" is skipped.
            // Example: cells 7 to 9 of "3","1","-1" plus cells 10 to 21 all "-1" give appear [3],
            // min [1] and max [].
            if(splitData[7] != "-1")
                _appearCardCountList.Add(Convert.ToInt32(splitData[7]));
            if(splitData[8] != "-1")
                _cardKindMINCountList.Add(Convert.ToInt32(splitData[8]));
            if(splitData[9] != "-1")
                _cardKindMAXCountList.Add(Convert.ToInt32(splitData[9]));
            // Skipping is per cell, so values shift left. Example: if cell 7 is "-1" and cell 10
            // is "4", then appear[0] is 4, though it came from the second group.
            if(splitData[10] != "-1")
                _appearCardCountList.Add(Convert.ToInt32(splitData[10]));
            if(splitData[11] != "-1")
                _cardKindMINCountList.Add(Convert.ToInt32(splitData[11]));
            if(splitData[12] != "-1")
                _cardKindMAXCountList.Add(Convert.ToInt32(splitData[12]));
            if(splitData[13] != "-1")
                _appearCardCountList.Add(Convert.ToInt32(splitData[13]));
            if(splitData[14] != "-1")
                _cardKindMINCountList.Add(Convert.ToInt32(splitData[14]));
            if(splitData[15] != "-1")
                _cardKindMAXCountList.Add(Convert.ToInt32(splitData[15]));
            if(splitData[16] != "-1")
                _appearCardCountList.Add(Convert.ToInt32(splitData[16]));
            if(splitData[17] != "-1")
                _cardKindMINCountList.Add(Convert.ToInt32(splitData[17]));
            if(splitData[18] != "-1")
                _cardKindMAXCountList.Add(Convert.ToInt32(splitData[18]));
            if(splitData[19] != "-1")
                _appearCardCountList.Add(Convert.ToInt32(splitData[19]));
            if(splitData[20] != "-1")
                _cardKindMINCountList.Add(Convert.ToInt32(splitData[20]));
            if(splitData[21] != "-1")
                _cardKindMAXCountList.Add(Convert.ToInt32(splitData[21]));
        }

        public int no { get { return _no; } }
        public int gainCandyMin { get { return _gainCandyMin; } }
        public int gainCandyMax { get { return _gainCandyMax; } }
        public int gainGoldMin { get { return _gainGoldMin; } }
        public int gainGoldMax { get { return _gainGoldMax; } }
        public int totalCardCount { get { return _totalCardCount; } }
        public int cardKind { get { return _cardKind; } }
        /// <summary>
        /// Each list property returns the stored list itself, so a caller that changes it changes
        /// the row.
        /// </summary>
        public List<int> appearCardCountList { get { return _appearCardCountList; } }
        public List<int> cardKindMINCountList { get { return _cardKindMINCountList; } }
        public List<int> cardKindMAXCountList { get { return _cardKindMAXCountList; } }
    }

    class TableTierPack : TableSingleton<TableTierPack>
    {
	
        protected LocalizingNations _localize;
        /// <summary>
        /// Row number to parsed row. It is filled only in the constructor, so a row's number must
        /// be unique within the file.
        /// </summary>
        Dictionary<int, TableTierPackData> _sheet = new Dictionary<int, TableTierPackData>();

        public TableTierPack()
        {
            string path = "tabledata/402_TierPack";

            TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(path, true);
            var tableDataLines = tableData.text.Split('\n');

            for (int index = 1; index < tableDataLines.Length; index++)
            {
                // Drops the '\r' of CRLF line endings so the last cell, index 21, parses cleanly.
                var splitData = tableDataLines[index].Split('\r');
                var setData = splitData[0].Split('\t');

                // Blank lines and the empty piece after a final newline yield one cell and are
                // skipped. A row with more than one cell but fewer than 22 still reaches the row
                // constructor and throws there.
                if (setData.Length <= 1)
                    continue;

                TableTierPackData data = new TableTierPackData(setData);
                // A repeated row number makes Add throw ArgumentException.
                _sheet.Add(data.no, data);
            }
        }

        public LocalizingNations localize { get { return _localize; } }
        public static int GetTableCount() { return instance._sheet.Count; }

        public static TableTierPackData GetData(int tableNo)
        {
            // A missing row gives null, so callers can test for it instead of catching an
            // exception.
            if (instance._sheet.ContainsKey(tableNo) == false)
                return null;

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableTierPackData> GetSheet()
        {
            return instance._sheet;
        }

		public static int GetNo(int tableNo) 
		{ 
   		     // An unknown number is only logged, and the indexer below then throws
   		     // KeyNotFoundException.
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].no;
        }
		public static int GetGainCandyMin(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].gainCandyMin;
        }
		public static int GetGainCandyMax(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].gainCandyMax;
        }
		public static int GetGainGoldMin(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].gainGoldMin;
        }
		public static int GetGainGoldMax(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].gainGoldMax;
        }
		public static int GetTotalCardCount(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].totalCardCount;
        }
		public static int GetCardKind(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].cardKind;
        }
		public static List<int> GetAppearCardCountList(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].appearCardCountList;
        }
		/// <summary>
		/// The order argument counts only the values kept after "-1" filtering. Order 0 is
		/// therefore the first kept group, not necessarily group one, and an order at or beyond the
		/// list length throws ArgumentOutOfRangeException.
		/// </summary>
		public static int GetAppearCardCountByOrder(int tableNo, int order) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].appearCardCountList[order];
        }
		/// <summary>
		/// Returns the row's own list, not a copy, as do the other list getters.
		/// </summary>
		public static List<int> GetCardKindMINCountList(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].cardKindMINCountList;
        }
		public static int GetCardKindMINCountByOrder(int tableNo, int order) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].cardKindMINCountList[order];
        }
		public static List<int> GetCardKindMAXCountList(int tableNo) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].cardKindMAXCountList;
        }
		public static int GetCardKindMAXCountByOrder(int tableNo, int order) 
		{ 
   		     if(instance._sheet.ContainsKey(tableNo) == false)
			    Debug.LogError("The key is not valid : " + tableNo);

		     return instance._sheet[tableNo].cardKindMAXCountList[order];
        }
    }
}
