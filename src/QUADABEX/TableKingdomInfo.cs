/*
 * Holds the kingdom info table: one row per number with an experience value, upgrade caps for the
 * camp, the guardian and five card grades, and a list of card ids. The constructor reads a
 * tab-separated text resource, skips the header line, strips carriage returns and turns each row
 * into a TableKingdomInfoData keyed by its first column. Static getters look rows up on the single
 * shared instance. GetData returns null for an unknown number, while the other getters log and
 * then fail on the indexer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace QUADABEX
{
	public class TableKingdomInfoData
	{
		protected int _no;
		protected int _kingdomExp;
		protected int _campUpgradeLimit;
		protected int _guardianUpgradeLimit;
		protected int _normalCardUpgradeLimit;
		protected int _rareCardUpgradeLimit;
		protected int _uniqueCardUpgradeLimit;
		protected int _heroCardUpgradeLimit;
		protected int _legendCardUpgradeLimit;
		/// <summary>
		/// Card ids from columns 9 to 23 with the -1 entries left out, so list positions do not
		/// match column positions.
		/// </summary>
		protected List<int> _kingdomLVOpenCardList = new List<int>();

		/// <summary>
		/// Needs at least 24 fields (indexes 0 to 23): fewer throws IndexOutOfRangeException, and a
		/// non-integer numeric field makes Convert.ToInt32 throw FormatException.
		/// </summary>
		public TableKingdomInfoData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_kingdomExp = Convert.ToInt32(splitData[1]);
			_campUpgradeLimit = Convert.ToInt32(splitData[2]);
			_guardianUpgradeLimit = Convert.ToInt32(splitData[3]);
			_normalCardUpgradeLimit = Convert.ToInt32(splitData[4]);
			_rareCardUpgradeLimit = Convert.ToInt32(splitData[5]);
			_uniqueCardUpgradeLimit = Convert.ToInt32(splitData[6]);
			_heroCardUpgradeLimit = Convert.ToInt32(splitData[7]);
			_legendCardUpgradeLimit = Convert.ToInt32(splitData[8]);
			// Only the exact text -1 marks an empty slot. For example, columns 9 to 11 holding
			// 101, -1 and 103 give the list [101, 103], so entry 1 is 103.
			if (splitData[9] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[9])); } 
			if (splitData[10] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[10])); } 
			if (splitData[11] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[11])); } 
			if (splitData[12] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[12])); } 
			if (splitData[13] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[13])); } 
			if (splitData[14] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[14])); } 
			if (splitData[15] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[15])); } 
			if (splitData[16] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[16])); } 
			if (splitData[17] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[17])); } 
			if (splitData[18] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[18])); } 
			if (splitData[19] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[19])); } 
			if (splitData[20] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[20])); } 
			if (splitData[21] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[21])); } 
			if (splitData[22] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[22])); } 
			if (splitData[23] != "-1") { _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[23])); } 
		}

		public int no { get { return _no; } }
		public int kingdomExp { get { return _kingdomExp; } }
		public int campUpgradeLimit { get { return _campUpgradeLimit; } }
		public int guardianUpgradeLimit { get { return _guardianUpgradeLimit; } }
		public int normalCardUpgradeLimit { get { return _normalCardUpgradeLimit; } }
		public int rareCardUpgradeLimit { get { return _rareCardUpgradeLimit; } }
		public int uniqueCardUpgradeLimit { get { return _uniqueCardUpgradeLimit; } }
		public int heroCardUpgradeLimit { get { return _heroCardUpgradeLimit; } }
		public int legendCardUpgradeLimit { get { return _legendCardUpgradeLimit; } }
		/// <summary>
		/// Returns the stored list itself, so a caller that changes it changes the table for every
		/// later reader.
		/// </summary>
		public List<int> kingdomLVOpenCardList { get { return _kingdomLVOpenCardList; } }
	}

	internal class TableKingdomInfo : TableSingleton<TableKingdomInfo>
	{
		private LocalizingNations _localize;
		private Dictionary<int, TableKingdomInfoData> _sheet = new Dictionary<int, TableKingdomInfoData>();
		public TableKingdomInfo()
		{
			string path = "tabledata/511_KingdomInfo";
			TextAsset csvFile = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = csvFile.text.Split('\n');
			//why ? index 0 is comments row.
			for (int i = 1; i < lines.Length; ++i)
			{
				// Keeping only the part before '\r' removes the carriage return of CRLF line
				// endings.
				string[] line = lines[i].Split('\r');
				string[] splitData = line[0].Split('\t');
				// Blank lines, including the one after a final newline, split into a single field
				// and are skipped.
				if(splitData.Length <= 1)
					continue;
				TableKingdomInfoData data = new TableKingdomInfoData(splitData);
				// Numbers must be unique; a repeated number makes Add throw and stops
				// construction.
				_sheet.Add(data.no, data);
			}
		}
		public LocalizingNations localize {get{return _localize;}}

		public static int GetTableCount()
		{
			return TableSingleton<TableKingdomInfo>.instance._sheet.Count;
		}
		
		/// <summary>
		/// Lookup that does not throw: it returns null for an unknown number.
		/// </summary>
		public static TableKingdomInfoData GetData(int tableNo)
        {
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false) {
                return null;
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo];
		}

        public static Dictionary<int, TableKingdomInfoData>  GetSheet()
        {
            return TableSingleton<TableKingdomInfo>.instance._sheet;
        }

		/// <summary>
		/// The key check only logs; for an unknown number the indexer then throws
		/// KeyNotFoundException. Every getter below follows the same pattern.
		/// </summary>
		public static int GetNo(int tableNo)
		{
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo].no;
		}

		public static int GetKingdomExp(int tableNo)
		{
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo].kingdomExp;
		}

		public static int GetCampUpgradeLimit(int tableNo)
		{
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo].campUpgradeLimit;
		}

		public static int GetGuardianUpgradeLimit(int tableNo)
		{
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo].guardianUpgradeLimit;
		}

		public static int GetNormalCardUpgradeLimit(int tableNo)
		{
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo].normalCardUpgradeLimit;
		}

		public static int GetRareCardUpgradeLimit(int tableNo)
		{
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo].rareCardUpgradeLimit;
		}

		public static int GetUniqueCardUpgradeLimit(int tableNo)
		{
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo].uniqueCardUpgradeLimit;
		}

		public static int GetHeroCardUpgradeLimit(int tableNo)
		{
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo].heroCardUpgradeLimit;
		}

		public static int GetLegendCardUpgradeLimit(int tableNo)
		{
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo].legendCardUpgradeLimit;
		}

		/// <summary>
		/// Gives the compacted card list, the same instance the row holds.
		/// </summary>
		public static List<int> GetKingdomLVOpenCardList(int tableNo)
		{
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo].kingdomLVOpenCardList;
		}

		/// <summary>
		/// order counts within the compacted list, not the original columns; valid values are 0 to
		/// Count-1.
		/// </summary>
		public static int GetKingdomLVOpenCardByOrder(int tableNo, int order)
		{
			if (TableSingleton<TableKingdomInfo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomInfo>.instance._sheet[tableNo].kingdomLVOpenCardList[order];
		}
	}
}
