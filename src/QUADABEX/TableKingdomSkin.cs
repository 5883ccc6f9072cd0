/*
 * Loads a tab-separated text asset into a dictionary of TableKingdomSkinData rows keyed by their
 * first column, then answers lookups through static methods on the instance that TableSingleton
 * provides. The constructor splits the text into lines and hands each usable line's fields to
 * TableKingdomSkinData. That row constructor turns the columns into typed fields and packs two
 * four-column groups into four lists. GetData returns null for an unknown key, while each
 * per-field getter logs the bad key and then indexes the dictionary anyway.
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
	public class TableKingdomSkinData
	{
		#region Variables

		//key
		protected int _no;
		protected int _kingdomLvLimit;

		/// <summary>
		/// These lists are filled from two groups of columns, 2–5 and 6–9. Each column is checked
		/// on its own, so each list holds zero, one or two entries, and the lists can end up with
		/// different lengths.
		/// </summary>
		protected List<KingdomSkinType> _kingdomSkinTypeList = new List<KingdomSkinType>();
		protected List<WealthType> _kingdomSkinPurchaseTypeList = new List<WealthType>();
		protected List<int> _purchaseCountList = new List<int>();
		protected List<string> _resourceSkinLinkList = new List<string>();
		#endregion

		/// <summary>
		/// Expects at least ten fields; a shorter row throws IndexOutOfRangeException, and a
		/// non-numeric value in a numeric column throws FormatException from Convert.ToInt32. Only
		/// a field that is exactly the text "-1" is skipped.
		/// </summary>
		public TableKingdomSkinData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_kingdomLvLimit = Convert.ToInt32(splitData[1]);
			// A skipped column leaves no hole, so a later value moves forward. If column 2 is "-1"
			// and column 6 holds a type, that type sits at index 0 of the type list, while index 0
			// of the count list may still come from column 4.
			if (splitData[2] != "-1")
			{
				_kingdomSkinTypeList.Add((KingdomSkinType)Convert.ToInt32(splitData[2]));
			}
			if (splitData[3] != "-1")
			{
				_kingdomSkinPurchaseTypeList.Add((WealthType)Convert.ToInt32(splitData[3]));
			}
			if (splitData[4] != "-1")
			{
				_purchaseCountList.Add(Convert.ToInt32(splitData[4]));
			}
			if (splitData[5] != "-1")
			{
				_resourceSkinLinkList.Add(splitData[5]);
			}

			if (splitData[6] != "-1")
			{
				_kingdomSkinTypeList.Add((KingdomSkinType)Convert.ToInt32(splitData[6]));
			}
			if (splitData[7] != "-1")
			{
				_kingdomSkinPurchaseTypeList.Add((WealthType)Convert.ToInt32(splitData[7]));
			}
			if (splitData[8] != "-1")
			{
				_purchaseCountList.Add(Convert.ToInt32(splitData[8]));
			}
			if (splitData[9] != "-1")
			{
				_resourceSkinLinkList.Add(splitData[9]);
			}
		}

        public int no { get { return _no; } }
        public int kingdomLvLimit { get { return _kingdomLvLimit; } }
        /// <summary>
        /// These getters hand out the row's own list objects, so changes made by a caller show up
        /// in every later lookup.
        /// </summary>
        public List<KingdomSkinType> kingdomSkinTypeList { get { return _kingdomSkinTypeList; } }
        public List<WealthType> kingdomSkinPurchaseTypeList { get { return _kingdomSkinPurchaseTypeList; } }
        public List<int> purchaseCountList { get { return _purchaseCountList; } }
        public List<string> resourceSkinLinkList { get { return _resourceSkinLinkList; } }
    }


	internal class TableKingdomSkin : TableSingleton<TableKingdomSkin>
	{
		#region Variables
		/// <summary>
		/// Assigned only by this initializer, so localize reports NONE.
		/// </summary>
		private LocalizingNations _localize = LocalizingNations.NONE;
		#endregion

		#region Table Data
		private Dictionary<int, TableKingdomSkinData> _sheet = new Dictionary<int, TableKingdomSkinData>();
		#endregion

		public TableKingdomSkin()
		{
			#region Sheet Data
			string fileName = "tabledata/519_KingdomSkin";
			TextAsset ta = ResourceLoader.LoadResource<TextAsset> (fileName, true);
			// Index 0 of the split text, the first line, is never parsed because the loop starts
			// at 1.
			string[] contents = ta.text.Split ('\n');

			for (int i = 1; i < contents.Length; i++) 
			{
				// Splitting on '\r' and keeping the first piece drops the carriage return that
				// remains when the file uses CRLF line endings.
				string[] line = contents[i].Split('\r');
				string[] splitData = line[0].Split ('\t');

				// An empty line splits into one empty field, so lines with no tab are ignored;
				// this also covers the empty piece after a trailing newline.
				if(splitData.Length <= 1)
				{
					continue;
				}

				TableKingdomSkinData tableData = new TableKingdomSkinData(splitData);
				// Dictionary.Add throws ArgumentException out of the constructor if two rows share
				// the same number.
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
		/// The only lookup that tolerates a missing key, returning null instead of throwing.
		/// </summary>
		public static TableKingdomSkinData GetData(int tableNo)
		{
			if( !instance._sheet.ContainsKey(tableNo) )
				return null;

			return instance._sheet[tableNo];
		}

	    /// <summary>
	    /// Returns the live dictionary, not a copy.
	    /// </summary>
	    public static Dictionary<int, TableKingdomSkinData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// Each field getter logs a missing key but then indexes the dictionary anyway, so the log
		/// line is followed by a KeyNotFoundException.
		/// </summary>
		public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }

        public static int GetKingdomLvLimit(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomLvLimit;
        }

        public static List<KingdomSkinType> GetKingdomSkinTypeList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomSkinTypeList;
        }
        /// <summary>
        /// order is a zero-based index into the list after "-1" columns were dropped; a negative
        /// value or one at or past Count throws ArgumentOutOfRangeException.
        /// </summary>
        public static KingdomSkinType GetKingdomSkinTypeByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomSkinTypeList[order];
        }

        public static List<WealthType> GetKingdomSkinPurchaseTypeList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomSkinPurchaseTypeList;
        }
        public static WealthType GetKingdomSkinPurchaseTypeByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomSkinPurchaseTypeList[order];
        }

        public static List<int> GetPurchaseCountList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].purchaseCountList;
        }
        public static int GetPurchaseCountByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].purchaseCountList[order];
        }

        public static List<string> GetResourceSkinLinkList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].resourceSkinLinkList;
        }
        public static string GetResourceSkinLinkByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].resourceSkinLinkList[order];
        }
        #endregion
	}
}
