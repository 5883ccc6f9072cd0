/*
 * Loads the tutorial-control table from a tab-separated text resource into a dictionary keyed by
 * each row's number, and exposes static lookups over it through the singleton instance. The
 * constructor does all the parsing once, and every static accessor reads instance._sheet
 * afterwards. GetData returns null for an unknown key, while GetNo, GetTutorialSkipType and
 * GetTable702StartNo log the key and then let the dictionary indexer throw KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
	/// <summary>
	/// 튜토리얼 진행 제어
	/// </summary>
	class TableTutorialControl : TableSingleton<TableTutorialControl>
	{
		LocalizingNations _localize;
        Dictionary<int, TableTutorialControlData> _sheet = new Dictionary<int, TableTutorialControlData>();


		public TableTutorialControl()
		{
			string tablePath = "tabledata/701_TutorialControl";
			TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(tablePath, true);

			string[] a0= tableData.text.Split('\n');
			// Row 0 is a header, so reading starts at 1. Each line is cut at '\r' to drop the CR
			// of CRLF endings before splitting on tabs, so "3\t1\t20\r" becomes three fields.
			for(int i = 1; i < a0.Length; i++) //<주의> 범위 
			{
				string[]a1= a0[i].Split('\r');
				string[] data= a1[0].Split('\t');
				// Rows with one field or fewer, such as the empty string after a final newline,
				// are skipped.
				if(data.Length <= 1)  continue; //<주의> 범위 
							
				TableTutorialControlData tableUnitCardData  = new TableTutorialControlData(data);
				// Add throws ArgumentException when two rows share a number, so row numbers must
				// be unique.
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
		public static TableTutorialControlData GetData(int tableNo)
		{
			if(!instance._sheet.ContainsKey(tableNo))
            {
				return null;
            }
			return instance._sheet[tableNo];
		}



        public static Dictionary<int, TableTutorialControlData> GetSheet()
            { return instance._sheet;}




		public static int GetNo(int tableNo)
		{
			if(!instance._sheet.ContainsKey(tableNo))
            {
				Debug.LogError("The key is not valid : " + tableNo);
            }
			return instance._sheet[tableNo].no;
		}



		public static TutorialSkipType GetTutorialSkipType(int tableNo)
		{
			if(!instance._sheet.ContainsKey(tableNo))
            {
				Debug.LogError("The key is not valid : " + tableNo);
            }
			return instance._sheet[tableNo].tutorialSkipType;
		}



		public static int GetTable702StartNo(int tableNo)
		{
			if(!instance._sheet.ContainsKey(tableNo))
            {
				Debug.LogError("The key is not valid : " + tableNo);
            }
			return instance._sheet[tableNo].table702StartNo;
		}
	}
}
