/*
 * Parses the added status-effect table into rows of up to ten effect types and ten stat values,
 * keyed by row no, and serves them through static accessors on the singleton. The constructor
 * reads a tab-separated resource, skipping the header line and blank lines, and builds one
 * TableUnitStatusEffectAddData per row. That class packs columns 1 to 20 into two compacted lists.
 * GetData returns null for an unknown row, while the other getters log and then index, so an
 * unknown row throws KeyNotFoundException.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////////////////
/// 이 파일은 에디터 자동화로 생성된 파일 입니다. 여기서 수정하지 마세요.
/// TABLE_CODE_GENERATOR : v2.0
///////////////////////////////////////////////////////////////////////////////////

namespace QUADABEX
{
public class TableUnitStatusEffectAddData
{
		protected int _no;
		public int no
		{
			get { return _no; }
		}

		/// <summary>
		/// Holds the odd columns 1, 3 … 19 in column order, with -1 cells left out.
		/// </summary>
		protected List<UnitStatusEffectType> _statusEffectTypeList = new List<UnitStatusEffectType> ();
		public List<UnitStatusEffectType> statusEffectTypeList
		{
			get { return _statusEffectTypeList; }
		}

		/// <summary>
		/// Holds the even columns 2, 4 … 20 in column order, with -1 cells left out; a type and a
		/// stat share an index only while each earlier pair had both cells set or both at -1.
		/// </summary>
		protected List<int> _statusEffectStatList = new List<int> ();
		public List<int> statusEffectStatList
		{
			get { return _statusEffectStatList; }
		}

		/// <summary>
		/// Needs at least 21 fields, or indexing throws IndexOutOfRangeException. A cell is skipped
		/// only if it equals "-1" exactly; any other non-numeric cell makes Convert.ToInt32 throw
		/// FormatException. Example: 7, 3, 50, -1, -1, 4, 20 followed by -1s gives types [3, 4] and
		/// stats [50, 20].
		/// </summary>
		public TableUnitStatusEffectAddData (string[] splitData)
		{
			_no = Convert.ToInt32 (splitData[0]);
			if ( splitData[1] != "-1" )
				_statusEffectTypeList.Add ( (UnitStatusEffectType) Convert.ToInt32 (splitData[1]) );
			if ( splitData[2] != "-1" )
				_statusEffectStatList.Add ( Convert.ToInt32 (splitData[2]) );
			if ( splitData[3] != "-1" )
				_statusEffectTypeList.Add ( (UnitStatusEffectType) Convert.ToInt32 (splitData[3]) );
			if ( splitData[4] != "-1" )
				_statusEffectStatList.Add ( Convert.ToInt32 (splitData[4]) );
			if ( splitData[5] != "-1" )
				_statusEffectTypeList.Add ( (UnitStatusEffectType) Convert.ToInt32 (splitData[5]) );
			if ( splitData[6] != "-1" )
				_statusEffectStatList.Add ( Convert.ToInt32 (splitData[6]) );
			if ( splitData[7] != "-1" )
				_statusEffectTypeList.Add ( (UnitStatusEffectType) Convert.ToInt32 (splitData[7]) );
			if ( splitData[8] != "-1" )
				_statusEffectStatList.Add ( Convert.ToInt32 (splitData[8]) );
			if ( splitData[9] != "-1" )
				_statusEffectTypeList.Add ( (UnitStatusEffectType) Convert.ToInt32 (splitData[9]) );
			if ( splitData[10] != "-1" )
				_statusEffectStatList.Add ( Convert.ToInt32 (splitData[10]) );
			if ( splitData[11] != "-1" )
				_statusEffectTypeList.Add ( (UnitStatusEffectType) Convert.ToInt32 (splitData[11]) );
			if ( splitData[12] != "-1" )
				_statusEffectStatList.Add ( Convert.ToInt32 (splitData[12]) );
			if ( splitData[13] != "-1" )
				_statusEffectTypeList.Add ( (UnitStatusEffectType) Convert.ToInt32 (splitData[13]) );
			if ( splitData[14] != "-1" )
				_statusEffectStatList.Add ( Convert.ToInt32 (splitData[14]) );
			if ( splitData[15] != "-1" )
				_statusEffectTypeList.Add ( (UnitStatusEffectType) Convert.ToInt32 (splitData[15]) );
			if ( splitData[16] != "-1" )
				_statusEffectStatList.Add ( Convert.ToInt32 (splitData[16]) );
			if ( splitData[17] != "-1" )
				_statusEffectTypeList.Add ( (UnitStatusEffectType) Convert.ToInt32 (splitData[17]) );
			if ( splitData[18] != "-1" )
				_statusEffectStatList.Add ( Convert.ToInt32 (splitData[18]) );
			if ( splitData[19] != "-1" )
				_statusEffectTypeList.Add ( (UnitStatusEffectType) Convert.ToInt32 (splitData[19]) );
			if ( splitData[20] != "-1" )
				_statusEffectStatList.Add ( Convert.ToInt32 (splitData[20]) );
		}
}

internal class TableUnitStatusEffectAdd : TableSingleton<TableUnitStatusEffectAdd>
{
		private LocalizingNations _localize = LocalizingNations.NONE;

		private Dictionary<int, TableUnitStatusEffectAddData> _sheet = new Dictionary<int, TableUnitStatusEffectAddData>();

		public TableUnitStatusEffectAdd ()
		{
			string resPath = "tabledata/116_UnitStatusEffectAdd";

			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset> (resPath, true);
			string[] splitLine = textAsset.text.Split (new char[]{'\n'});

			for (int idx = 1; idx < splitLine.Length; ++idx) {
				string[] splitData = splitLine [idx].Split (new char[]{'\r'});
				string[] splitData2 = splitData [0].Split (new char[]{'\t'});

				if (splitData2.Length <= 1)
					continue;

				TableUnitStatusEffectAddData tableData = new TableUnitStatusEffectAddData (splitData2);
				// A repeated no makes Add throw, which stops the load.
				_sheet.Add (tableData.no, tableData);
			} // for
		}

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public static int GetTableCount() 
		{
			return instance._sheet.Count;
		}

		public static TableUnitStatusEffectAddData GetData (int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				return null;

			return instance._sheet [tableNo];
		}

		public static Dictionary<int, TableUnitStatusEffectAddData> GetSheet () 
		{
			return instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].no;
		}

		public static List<UnitStatusEffectType> GetStatusEffectTypeList(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			// Returns the row's own list, so edits by a caller persist in the table.
			return instance._sheet[tableNo].statusEffectTypeList;
		}

		public static UnitStatusEffectType GetStatusEffectTypeByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			// order indexes the compacted list, so it counts only the non -1 types; an order past
			// the end throws ArgumentOutOfRangeException.
			return instance._sheet[tableNo].statusEffectTypeList[order];
		}

		public static List<int> GetStatusEffectStatList(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].statusEffectStatList;
		}

		public static int GetStatusEffectStatByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			// As with types, order counts only the stats that were kept, not column positions.
			return instance._sheet[tableNo].statusEffectStatList[order];
		}
}
}
