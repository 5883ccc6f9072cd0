/*
 * Loads the kingdom logo table. Each row carries a level limit and up to five logo entries, and
 * each entry is spread over five parallel lists: logo type, purchase currency type, purchase
 * count, icon name and resource name. The constructor parses the tab-separated resource the same
 * way as the other tables, keyed by row number. Per-field static getters return whole lists or one
 * entry by index. GetKingdomLogoUnitDataByTableNoAndLogoType reads the lists at one shared index
 * and packs that entry into an immutable KingdomLogoUnitData; GetKingdomLogoUnitDataListByLogoType
 * repeats that for every row to gather all entries of one logo type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace QUADABEX
{
	public class TableKingdomLogoData
	{
		protected int _no;
		protected int _kingdomLvLimit;
		/// <summary>
		/// These five lists are read together by index, so entry i of each must describe the same
		/// logo group.
		/// </summary>
		protected List<LogoType> _logoTypeList = new List<LogoType>();
		protected List<WealthType> _kingdomLogoPurchaseTypeList = new List<WealthType>();
		protected List<int> _purchaseCountList = new List<int>();
		protected List<string> _iconResourceNameList = new List<string>();
		protected List<string> _resourceNameList = new List<string>();

		/// <summary>
		/// Needs at least 27 fields: the number, the level limit, then five groups of five columns
		/// at indexes 2-6, 7-11, 12-16, 17-21 and 22-26.
		/// </summary>
		public TableKingdomLogoData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_kingdomLvLimit = Convert.ToInt32(splitData[1]);
			// Each field is checked against -1 on its own, so a group stays aligned across the
			// lists only if all five of its fields are -1 or none are. A group with a -1 count but
			// real names pairs later counts with earlier names.
			if (splitData[2] != "-1") { _logoTypeList.Add((LogoType)Convert.ToInt32(splitData[2])); } 
			if (splitData[3] != "-1") { _kingdomLogoPurchaseTypeList.Add((WealthType)Convert.ToInt32(splitData[3])); } 
			if (splitData[4] != "-1") { _purchaseCountList.Add(Convert.ToInt32(splitData[4])); } 
			// Names are stored as raw text with no conversion, so "0" is kept here; the unit-data
			// lookup treats "0" as an empty slot.
			if (splitData[5] != "-1") { _iconResourceNameList.Add(splitData[5]); } 
			if (splitData[6] != "-1") { _resourceNameList.Add(splitData[6]); } 
			if (splitData[7] != "-1") { _logoTypeList.Add((LogoType)Convert.ToInt32(splitData[7])); } 
			if (splitData[8] != "-1") { _kingdomLogoPurchaseTypeList.Add((WealthType)Convert.ToInt32(splitData[8])); } 
			if (splitData[9] != "-1") { _purchaseCountList.Add(Convert.ToInt32(splitData[9])); } 
			if (splitData[10] != "-1") { _iconResourceNameList.Add(splitData[10]); } 
			if (splitData[11] != "-1") { _resourceNameList.Add(splitData[11]); } 
			if (splitData[12] != "-1") { _logoTypeList.Add((LogoType)Convert.ToInt32(splitData[12])); } 
			if (splitData[13] != "-1") { _kingdomLogoPurchaseTypeList.Add((WealthType)Convert.ToInt32(splitData[13])); } 
			if (splitData[14] != "-1") { _purchaseCountList.Add(Convert.ToInt32(splitData[14])); } 
			if (splitData[15] != "-1") { _iconResourceNameList.Add(splitData[15]); } 
			if (splitData[16] != "-1") { _resourceNameList.Add(splitData[16]); } 
			if (splitData[17] != "-1") { _logoTypeList.Add((LogoType)Convert.ToInt32(splitData[17])); } 
			if (splitData[18] != "-1") { _kingdomLogoPurchaseTypeList.Add((WealthType)Convert.ToInt32(splitData[18])); } 
			if (splitData[19] != "-1") { _purchaseCountList.Add(Convert.ToInt32(splitData[19])); } 
			if (splitData[20] != "-1") { _iconResourceNameList.Add(splitData[20]); } 
			if (splitData[21] != "-1") { _resourceNameList.Add(splitData[21]); } 
			if (splitData[22] != "-1") { _logoTypeList.Add((LogoType)Convert.ToInt32(splitData[22])); } 
			if (splitData[23] != "-1") { _kingdomLogoPurchaseTypeList.Add((WealthType)Convert.ToInt32(splitData[23])); } 
			if (splitData[24] != "-1") { _purchaseCountList.Add(Convert.ToInt32(splitData[24])); } 
			if (splitData[25] != "-1") { _iconResourceNameList.Add(splitData[25]); } 
			if (splitData[26] != "-1") { _resourceNameList.Add(splitData[26]); } 
		}

		public int no { get { return _no; } }
		public int kingdomLvLimit { get { return _kingdomLvLimit; } }
		public List<LogoType> logoTypeList { get { return _logoTypeList; } }
		public List<WealthType> kingdomLogoPurchaseTypeList { get { return _kingdomLogoPurchaseTypeList; } }
		public List<int> purchaseCountList { get { return _purchaseCountList; } }
		public List<string> iconResourceNameList { get { return _iconResourceNameList; } }
		/// <summary>
		/// Returns the stored list instance, so changes made by callers are seen by every later
		/// reader.
		/// </summary>
		public List<string> resourceNameList { get { return _resourceNameList; } }
	}

	internal class TableKingdomLogo : TableSingleton<TableKingdomLogo>
	{
		private LocalizingNations _localize;
		private Dictionary<int, TableKingdomLogoData> _sheet = new Dictionary<int, TableKingdomLogoData>();
		public TableKingdomLogo()
		{
			string path = "tabledata/518_KingdomLogo";
			TextAsset csvFile = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = csvFile.text.Split('\n');
			//why ? index 0 is comments row.
			for (int i = 1; i < lines.Length; ++i)
			{
				// Taking the part before '\r' strips CRLF line endings before the tab split.
				string[] line = lines[i].Split('\r');
				string[] splitData = line[0].Split('\t');
				// Lines with one field or fewer, such as trailing blank lines, are skipped.
				if(splitData.Length <= 1)
					continue;
				TableKingdomLogoData data = new TableKingdomLogoData(splitData);
				// Duplicate row numbers make Add throw.
				_sheet.Add(data.no, data);
			}
		}
		public LocalizingNations localize {get{return _localize;}}

		public static int GetTableCount()
		{
			return TableSingleton<TableKingdomLogo>.instance._sheet.Count;
		}
		
		/// <summary>
		/// Returns null for an unknown number; the unit-data lookup below relies on this to return
		/// null instead of throwing.
		/// </summary>
		public static TableKingdomLogoData GetData(int tableNo)
        {
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false) {
                return null;
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo];
		}

        public static Dictionary<int, TableKingdomLogoData>  GetSheet()
        {
            return TableSingleton<TableKingdomLogo>.instance._sheet;
        }

		/// <summary>
		/// For an unknown number the check only logs; the indexer then throws KeyNotFoundException,
		/// as in every getter below that indexes the sheet.
		/// </summary>
		public static int GetNo(int tableNo)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].no;
		}

		public static int GetKingdomLvLimit(int tableNo)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].kingdomLvLimit;
		}

		public static List<LogoType> GetLogoTypeList(int tableNo)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].logoTypeList;
		}

		/// <summary>
		/// order is a position in the compacted list, from 0 to Count-1.
		/// </summary>
		public static LogoType GetLogoTypeByOrder(int tableNo, int order)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].logoTypeList[order];
		}

		public static List<WealthType> GetKingdomLogoPurchaseTypeList(int tableNo)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].kingdomLogoPurchaseTypeList;
		}

		public static WealthType GetKingdomLogoPurchaseTypeByOrder(int tableNo, int order)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].kingdomLogoPurchaseTypeList[order];
		}

		public static List<int> GetPurchaseCountList(int tableNo)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].purchaseCountList;
		}

		public static int GetPurchaseCountByOrder(int tableNo, int order)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].purchaseCountList[order];
		}

		public static List<string> GetIconResourceNameList(int tableNo)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].iconResourceNameList;
		}

		public static string GetIconResourceNameByOrder(int tableNo, int order)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].iconResourceNameList[order];
		}

		public static List<string> GetResourceNameList(int tableNo)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].resourceNameList;
		}

		public static string GetResourceNameByOrder(int tableNo, int order)
		{
			if (TableSingleton<TableKingdomLogo>.instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return TableSingleton<TableKingdomLogo>.instance._sheet[tableNo].resourceNameList[order];
		}

		/// <summary>
		/// Scans the row's logo types in list order and returns the first matching entry whose
		/// resource and icon names are both set, or null.
		/// </summary>
		public static KingdomLogoUnitData GetKingdomLogoUnitDataByTableNoAndLogoType(int tableNo, LogoType logoType)
		{
			var data = GetData(tableNo);
			if(data == null)
			{
				return null;
			}
			for(int i = 0; i < data.logoTypeList.Count; i++)
			{
				if(data.logoTypeList[i] == logoType)
				{
					// When the type list is longer than the name list, the lists are out of step,
					// and the search ends with null instead of indexing past the names.
					if(i >= data.resourceNameList.Count)
					{
						return null;
					}
					string resourceName = data.resourceNameList[i];
					// "0" marks a missing asset, so the loop moves on to a later entry of the same
					// type. Example: types [2, 2] with resource names ["0", "logoB"] skip index 0
					// and return index 1.
					if(string.Compare(resourceName, "0") == 0)
					{
						continue;
					}
					string iconResourceName = data.iconResourceNameList[i];
					if(string.Compare(iconResourceName, "0") == 0)
					{
						continue;
					}

					// Currency type and count come from the same index i, so those lists must be
					// at least that long; if they are shorter, indexing throws
					// ArgumentOutOfRangeException.
					WealthType wealthType = data.kingdomLogoPurchaseTypeList[i];
					int wealthValue = data.purchaseCountList[i];
					KingdomLogoUnitData logoData = new KingdomLogoUnitData(tableNo, data.kingdomLvLimit,logoType, wealthType, wealthValue, iconResourceName, resourceName);
					return logoData;
				}
			}
			return null;
		}

		/// <summary>
		/// Collects at most one entry per row, the one chosen by
		/// GetKingdomLogoUnitDataByTableNoAndLogoType. Rows without a usable match add nothing, so
		/// an unmatched type gives an empty list, never null.
		/// </summary>
		public static List<KingdomLogoUnitData> GetKingdomLogoUnitDataListByLogoType(LogoType logoType)
		{
			List<KingdomLogoUnitData> logoUnitDataList = new List<KingdomLogoUnitData>();
			// The sheet is only read during the walk, so the key enumerator stays valid.
			var enumerator = TableSingleton<TableKingdomLogo>.instance._sheet.Keys.GetEnumerator();
			int no = 0;
			KingdomLogoUnitData logoUnitData = null;
			while (enumerator.MoveNext())
			{
				no = (int) enumerator.Current;
				logoUnitData = GetKingdomLogoUnitDataByTableNoAndLogoType(no, logoType);
				if(logoUnitData == null)
				{
					continue;
				}
				logoUnitDataList.Add(logoUnitData);
			}
			return logoUnitDataList;
		}

		/// <summary>
		/// Snapshot of one logo entry; its setters are private, so values are fixed after
		/// construction.
		/// </summary>
		public class KingdomLogoUnitData
		{
			public KingdomLogoUnitData(int tableNo_, int kingdomLvLimit_,LogoType logoType_, WealthType wealthType_, int wealthValue_, string iconResourceName_, string resourceName_)
			{
				tableNo = tableNo_;
				kingdomLvLimit = kingdomLvLimit_;
				logoType = logoType_;
				wealthType = wealthType_;
				wealthValue = wealthValue_;
				iconResourceName = iconResourceName_;
				resourceName = resourceName_;
			}
			public int tableNo
			{
				get;
				private set;
			}
			public int kingdomLvLimit
			{
				get;
				private set;
			}
			public LogoType logoType
			{
				get;
				private set;
			}
			public WealthType wealthType
			{
				get;
				private set;
			}
			public int wealthValue
			{
				get;
				private set;
			}
			public string iconResourceName
			{
				get;
				private set;
			}
			public string resourceName
			{
				get;
				private set;
			}
		}
	}
}
