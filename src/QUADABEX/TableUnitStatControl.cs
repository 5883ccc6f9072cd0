/*
 * Maps a control row number to a list of stat row numbers read from fifteen link columns, skipping
 * any column that reads -1. The loader reads the tab-separated resource once into a dictionary
 * keyed by row number, and the static getters return the whole list or one entry by its position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

using QUADABEX;

namespace QUADABEX
{
	/// <summary>
	/// One control row; the row must have at least sixteen cells, or indexing a missing cell
	/// throws.
	/// </summary>
	public class TableUnitStatControlData
	{
		protected int _no;
		/// <summary>
		/// Holds only the links actually set, in column order, so it has between 0 and 15 entries.
		/// </summary>
		protected List<int> _statTableLinkList = new List<int>();
		
		public TableUnitStatControlData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			// The -1 check compares text exactly, so only the cell -1 is dropped; columns 1 to 15
			// holding 5, -1 and 7 give the list [5, 7].
			if(splitData[1] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[1]));
			if(splitData[2] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[2]));
			if(splitData[3] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[3]));
			if(splitData[4] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[4]));
			if(splitData[5] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[5]));
			if(splitData[6] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[6]));
			if(splitData[7] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[7]));
			if(splitData[8] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[8]));
			if(splitData[9] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[9]));
			if(splitData[10] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[10]));
			if(splitData[11] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[11]));
			if(splitData[12] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[12]));
			if(splitData[13] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[13]));
			if(splitData[14] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[14]));
			if(splitData[15] != "-1") _statTableLinkList.Add(Convert.ToInt32(splitData[15]));
		}
		
		public int no { get { return _no; } }
		public List<int> statTableLinkList { get { return _statTableLinkList; } }
	}
	
	/// <summary>
	/// Loads control rows into _sheet and exposes them through static getters.
	/// </summary>
	internal class TableUnitStatControl : TableSingleton<TableUnitStatControl>
	{
		private LocalizingNations _localize;

		private Dictionary<int, TableUnitStatControlData> _sheet = new Dictionary<int, TableUnitStatControlData>();
		
		public TableUnitStatControl()
		{
			string tablePath = "tabledata/120_UnitStatControl";

			TextAsset tableAsset = ResourceLoader.LoadResource<TextAsset>(tablePath, true);
			// Same line handling as the other tables: header skipped, CR stripped, one-cell lines
			// ignored.
			string[] lines = tableAsset.text.Split(new char[]{'\n'});
			
			for(int line=1; line<lines.Length; ++line)
			{					
				string[] remove = lines[line].Split(new char[]{'\r'});
				string[] items = remove[0].Split(new char[]{'\t'});
				
				if(items.Length <= 1) continue;
				TableUnitStatControlData data = new TableUnitStatControlData(items);
				// Two rows with the same number make Add throw.
				_sheet.Add(data.no, data);
			}
		}
		
		public LocalizingNations localize { get { return _localize; } }
		
		public static int GetTableCount()
		{
			return instance._sheet.Count; 
		}		
		
		public static TableUnitStatControlData GetData(int tableNo)
		{ 
			// Returns null for an unknown number rather than throwing.
			if(instance._sheet.ContainsKey(tableNo) == false) return null; 
			return instance._sheet[tableNo];
		}
		
		public static Dictionary<int, TableUnitStatControlData> GetSheet() { return instance._sheet; }

		//no
		public static int GetNo(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].no ;
		}

		//statTableLink
		public static List<int> GetStatTableLinkList(int tableNo)
		{ 
			// An unknown number is logged and then throws KeyNotFoundException.
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].statTableLinkList ;
		}
		
		public static int GetStatTableLinkByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			// order counts entries in the compacted list, not columns; with [5, 7], order 1
			// returns 7 even though 7 came from the third link column.
			return instance._sheet[tableNo].statTableLinkList[order];
		}
	}
}
