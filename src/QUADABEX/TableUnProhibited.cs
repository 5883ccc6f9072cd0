/*
 * Loads a table of strings keyed by number from a tab-separated text resource and serves static
 * lookups over it through the singleton instance. Each data row becomes a TableUnProhibitedData
 * holding the number from column 0 and the string from column 1. No per-language reload is done
 * here, so strings stay exactly as first read. GetData returns null on a missing key. GetNo and
 * GetUnProhibitedString log the key, and the dictionary indexer then throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
	public class TableUnProhibitedData
	{
		protected int		_no;
		protected string _unProhibitedString;
		/// <summary>
		/// Column 0 must parse as an int. Columns past index 1 are ignored.
		/// </summary>
		public TableUnProhibitedData(string[] splitData)
		{
			_no				  = System.Convert.ToInt32(splitData[0]);
			_unProhibitedString = splitData[1];
		}

		public int		no 					{	get { return _no; }	}
		public string unProhibitedString { get { return _unProhibitedString; }	}
	}





	/// <summary>
	/// Table data.
	/// </summary>
	class TableUnProhibited : TableSingleton<TableUnProhibited>
	{
		LocalizingNations _localize;
        Dictionary<int, TableUnProhibitedData> _sheet = new Dictionary<int, TableUnProhibitedData>();

		public TableUnProhibited()
		{
			string tablePath = "tabledata/1302_UnProhibited";
			TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(tablePath, true);

			string[] a0= tableData.text.Split('\n');
			// Skips the header row at index 0. Each line's trailing '\r' is removed before tab
			// splitting.
			for(int i = 1; i < a0.Length; i++) //<주의> 범위 
			{
				string[]a1= a0[i].Split('\r');
				string[] data= a1[0].Split('\t');
				// Blank lines, including the one after a final newline, give a single field and
				// are skipped.
				if(data.Length <= 1)  continue; //<주의> 범위 
							
				TableUnProhibitedData tableUnitCardData  = new TableUnProhibitedData(data);
				// Duplicate row numbers make Add throw ArgumentException, which stops the
				// constructor.
				_sheet.Add(tableUnitCardData.no, tableUnitCardData);
			}
		}



		// ================================================================================================================
		/// <summary>
		/// localize
		/// </summary>

		public LocalizingNations localize	{ get { return _localize; } }


		// ================================================================================================================
		/// <summary>
		/// get count function.
		/// </summary>	
		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}





		/// <summary>
		/// get table data fucntions.
		/// </summary>
		public static TableUnProhibitedData GetData(int tableNo)
		{
			if(!instance._sheet.ContainsKey(tableNo))
            {
				return null;
            }
			return instance._sheet[tableNo];
		}



        public static Dictionary<int, TableUnProhibitedData> GetSheet()
            { return instance._sheet;}




		public static int GetNo(int tableNo)
		{
			if(!instance._sheet.ContainsKey(tableNo))
            {
				Debug.LogError("The key is not valid : " + tableNo);
            }
			return instance._sheet[tableNo].no;
		}
		public static string GetUnProhibitedString(int tableNo)
		{
			if(!instance._sheet.ContainsKey(tableNo))
            {
				Debug.LogError("The key is not valid : " + tableNo);
            }
			return instance._sheet[tableNo].unProhibitedString;
		}
	}
}
