/*
 * Loads a 66-column tab-separated upgrade cost table into a dictionary of
 * TableKingdomUpgradeCostData rows keyed by their number, and serves the rows through static
 * getters on the TableSingleton instance. Each row holds six scalar values followed by three runs
 * of twenty columns, and each run is collected into its own list with "-1" entries left out.
 * Loading skips the first line, strips carriage returns and ignores blank lines. A duplicate row
 * number, or a short or non-numeric row, throws out of the constructor. GetData returns null for a
 * missing key, while the field getters log it and then throw.
 */
#region Imports
using System;
using System.Collections.Generic;
using UnityEngine;
#endregion

namespace QUADABEX
{
	/// <summary>
	/// Table kingdom.
	/// </summary>
	public class TableKingdomUpgradeCostData
	{
		#region Variables

		//key
		protected int _no;
		/// <summary>
		/// Columns 1 and 2 are cast straight to these enums, and a number with no matching member
		/// is kept without error.
		/// </summary>
		protected CardRarity _kingdomCardType;
		protected UnitSummonType _kingdomInfoType;

		/// <summary>
		/// Columns 3 to 5 are always required plain integers; unlike the list columns, a "-1" here
		/// is stored as -1.
		/// </summary>
		protected int _cardPurchasePoint;
		protected int _maxCardValue;
		protected int _maxCardValueExcessReturnKingdomPoint;
		/// <summary>
		/// Each list takes one run of twenty columns: card counts from 6–25, points from 26–45 and
		/// EXP from 46–65, so each list holds at most twenty values.
		/// </summary>
		protected List<int> _nextUpgradeCardCountList = new List<int>();
		protected List<int> _nextUpgradePointList = new List<int>();
		protected List<int> _upgradeKingdomEXPList = new List<int>();
		#endregion

		/// <summary>
		/// Needs at least 66 fields; a shorter row throws IndexOutOfRangeException partway through
		/// parsing. A non-numeric field throws FormatException from Convert.ToInt32.
		/// </summary>
		public TableKingdomUpgradeCostData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_kingdomCardType = (CardRarity)Convert.ToInt32(splitData[1]);
			_kingdomInfoType = (UnitSummonType)Convert.ToInt32(splitData[2]);

			_cardPurchasePoint = Convert.ToInt32(splitData[3]);
			_maxCardValue = Convert.ToInt32(splitData[4]);
			_maxCardValueExcessReturnKingdomPoint = Convert.ToInt32(splitData[5]);
			// A skipped "-1" column closes the gap rather than leaving a hole. If column 8 is
			// "-1", column 9's value lands at index 2 of nextUpgradeCardCountList instead of 3,
			// and the list ends one entry short.
			if(splitData[6] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[6]));
			}
			if(splitData[7] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[7]));
			}
			if(splitData[8] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[8]));
			}
			if(splitData[9] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[9]));
			}
			if(splitData[10] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[10]));
			}
			if(splitData[11] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[11]));
			}
			if(splitData[12] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[12]));
			}
			if(splitData[13] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[13]));
			}
			if(splitData[14] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[14]));
			}
			if(splitData[15] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[15]));
			}
			if(splitData[16] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[16]));
			}
			if(splitData[17] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[17]));
			}
			if(splitData[18] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[18]));
			}
			if(splitData[19] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[19]));
			}
			if(splitData[20] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[20]));
			}
			if(splitData[21] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[21]));
			}
			if(splitData[22] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[22]));
			}
			if(splitData[23] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[23]));
			}
			if(splitData[24] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[24]));
			}
			if(splitData[25] != "-1" )
			{
				_nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[25]));
			}
			// The second run starts here, and its count is independent of the first, so the card
			// count and point lists differ in length when their "-1" columns differ.
			if(splitData[26] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[26]));
			}
			if(splitData[27] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[27]));
			}
			if(splitData[28] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[28]));
			}
			if(splitData[29] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[29]));
			}
			if(splitData[30] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[30]));
			}
			if(splitData[31] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[31]));
			}
			if(splitData[32] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[32]));
			}
			if(splitData[33] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[33]));
			}
			if(splitData[34] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[34]));
			}
			if(splitData[35] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[35]));
			}
			if(splitData[36] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[36]));
			}
			if(splitData[37] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[37]));
			}
			if(splitData[38] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[38]));
			}
			if(splitData[39] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[39]));
			}
			if(splitData[40] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[40]));
			}
			if(splitData[41] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[41]));
			}
			if(splitData[42] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[42]));
			}
			if(splitData[43] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[43]));
			}
			if(splitData[44] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[44]));
			}
			if(splitData[45] != "-1" )
			{
				_nextUpgradePointList.Add(Convert.ToInt32(splitData[45]));
			}
			// The third run fills the EXP list the same way. Column 65 is the last field read, so
			// anything after it in the row is ignored.
			if(splitData[46] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[46]));
			}
			if(splitData[47] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[47]));
			}
			if(splitData[48] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[48]));
			}
			if(splitData[49] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[49]));
			}
			if(splitData[50] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[50]));
			}
			if(splitData[51] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[51]));
			}
			if(splitData[52] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[52]));
			}
			if(splitData[53] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[53]));
			}
			if(splitData[54] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[54]));
			}
			if(splitData[55] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[55]));
			}
			if(splitData[56] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[56]));
			}
			if(splitData[57] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[57]));
			}
			if(splitData[58] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[58]));
			}
			if(splitData[59] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[59]));
			}
			if(splitData[60] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[60]));
			}
			if(splitData[61] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[61]));
			}
			if(splitData[62] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[62]));
			}
			if(splitData[63] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[63]));
			}
			if(splitData[64] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[64]));
			}
			if(splitData[65] != "-1" )
			{
				_upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[65]));
			}
		}

        /// <summary>
        /// The list properties return the row's own lists, so a caller's edits change the loaded
        /// table.
        /// </summary>
        public int no { get { return _no; } }
        public CardRarity kingdomCardType { get { return _kingdomCardType; } }
        public UnitSummonType kingdomInfoType { get { return _kingdomInfoType; } }
        public int cardPurchasePoint { get { return _cardPurchasePoint; } }
        public int maxCardValue { get { return _maxCardValue; } }
        public int maxCardValueExcessReturnKingdomPoint { get { return _maxCardValueExcessReturnKingdomPoint; } }
        public List<int> nextUpgradeCardCountList { get { return _nextUpgradeCardCountList; } }
        public List<int> nextUpgradePointList { get { return _nextUpgradePointList; } }
        public List<int> upgradeKingdomEXPList { get { return _upgradeKingdomEXPList; } }
	}


	internal class TableKingdomUpgradeCost : TableSingleton<TableKingdomUpgradeCost>
	{
		#region Variables
		/// <summary>
		/// Never reassigned, so localize reports NONE.
		/// </summary>
		private LocalizingNations _localize = LocalizingNations.NONE;
		#endregion

		#region Table Data
		/// <summary>
		/// Keyed by column 0 of each row and filled once in the constructor.
		/// </summary>
		private Dictionary<int, TableKingdomUpgradeCostData> _sheet = new Dictionary<int, TableKingdomUpgradeCostData>();
		#endregion

		public TableKingdomUpgradeCost()
		{
			#region Sheet Data
			string fileName = "tabledata/512_KingdomUpgradeCost";
			TextAsset ta = ResourceLoader.LoadResource<TextAsset> (fileName, true);
			// With CRLF line endings, splitting on '\n' leaves a '\r' at the end of each line,
			// which the loop removes by keeping only the text before it.
			string[] contents = ta.text.Split ('\n');

			// Index 0, the first line, is never parsed.
			for (int i = 1; i < contents.Length; i++) 
			{
				string[] line = contents[i].Split('\r');
				string[] splitData = line[0].Split ('\t');

				// An empty or tab-free line yields one field and is skipped, which covers the
				// empty piece after a trailing newline.
				if(splitData.Length <= 1)
				{
					continue;
				}

				TableKingdomUpgradeCostData tableData = new TableKingdomUpgradeCostData(splitData);
				// Add throws ArgumentException on a repeated row number.
				_sheet.Add(tableData.no, tableData);
			}
			#endregion
		}

		public LocalizingNations localize { get { return _localize;}}

		#region Get Sheet Data
		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		/// <summary>
		/// The only lookup that returns null for a missing key instead of throwing.
		/// </summary>
		public static TableKingdomUpgradeCostData GetData(int tableNo)
		{
			if( !instance._sheet.ContainsKey(tableNo) )
				return null;

			return instance._sheet[tableNo];
		}

	    /// <summary>
	    /// Returns the live dictionary, not a copy.
	    /// </summary>
	    public static Dictionary<int, TableKingdomUpgradeCostData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// Logs a missing key, then the indexer still throws KeyNotFoundException.
		/// </summary>
		public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }

        public static CardRarity GetKingdomCardType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomCardType;
        }

        public static UnitSummonType GetKingdomInfoType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomInfoType;
        }

        public static int GetCardPurchasePoint(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].cardPurchasePoint;
        }

        public static int GetMaxCardValue(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].maxCardValue;
        }

        public static int GetMaxCardValueExcessReturnKingdomPoint(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].maxCardValueExcessReturnKingdomPoint;
        }

        public static List<int> GetNextUpgradeCardCountList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].nextUpgradeCardCountList;
        }
        /// <summary>
        /// order indexes the compacted list. In the example above, order 2 reads column 9, and a
        /// negative order or one at or past Count throws ArgumentOutOfRangeException.
        /// </summary>
        public static int GetNextUpgradeCardCountByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].nextUpgradeCardCountList[order];
        }

        public static List<int> GetNextUpgradePointList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].nextUpgradePointList;
        }
        /// <summary>
        /// Same compacted indexing over columns 26–45: order 0 is the first of those columns that
        /// is not "-1".
        /// </summary>
        public static int GetNextUpgradePointByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].nextUpgradePointList[order];
        }

        public static List<int> GetUpgradeKingdomEXPList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].upgradeKingdomEXPList;
        }
        /// <summary>
        /// Same compacted indexing over columns 46–65; the list can be empty if every one of those
        /// columns is "-1".
        /// </summary>
        public static int GetUpgradeKingdomEXPByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].upgradeKingdomEXPList[order];
        }
        #endregion
	}
}
