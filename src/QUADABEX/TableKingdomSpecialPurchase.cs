/*
 * Reads a four-column tab-separated table into a dictionary of TableKingdomSpecialPurchaseData
 * rows keyed by number, and exposes the rows through static getters on the TableSingleton
 * instance. Lines are parsed the same way as the skin table: the first line is skipped, carriage
 * returns are stripped and blank lines are ignored. GetKingdomSpecialPurchaseUnitDataDictionary
 * regroups the loaded rows by their buy type and builds a fresh dictionary of
 * KingdomSpecialPurchaseUnitData values on each call. Per-field getters log an unknown key and
 * then throw from the dictionary indexer; GetData returns null instead.
 */
#region Imports
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#endregion

namespace QUADABEX
{
	public class TableKingdomSpecialPurchaseData
	{
		#region Variables
		//Key
		protected int _no;
		protected SpecialType _kingdomSpecialBuyType;
		protected WealthType _kingdomSpecialPurchaseType;
		protected int _kingdomSpecialPurchaseValue;
		#endregion

		/// <summary>
		/// Fields 0 to 3 are read in order with no "-1" skipping, so every column must hold an
		/// integer; a row with fewer than four fields throws IndexOutOfRangeException. The enum
		/// casts accept any int, including numbers with no matching member.
		/// </summary>
		public TableKingdomSpecialPurchaseData ( string[] splitData )
		{
			_no = Convert.ToInt32( splitData[0] );
			_kingdomSpecialBuyType = ( SpecialType ) Convert.ToInt32( splitData[1] );
			_kingdomSpecialPurchaseType = ( WealthType ) Convert.ToInt32( splitData[2] );
			_kingdomSpecialPurchaseValue = Convert.ToInt32( splitData[3] );
		}

        public int no { get { return _no; } }
        public SpecialType kingdomSpecialBuyType { get { return _kingdomSpecialBuyType; } }
        public WealthType kingdomSpecialPurchaseType { get { return _kingdomSpecialPurchaseType; } }
        public int kingdomSpecialPurchaseValue { get { return _kingdomSpecialPurchaseValue; } }
	}

	internal class TableKingdomSpecialPurchase : TableSingleton<TableKingdomSpecialPurchase>
	{
		#region Variables
		private LocalizingNations _localize = LocalizingNations.NONE;
		#endregion

		#region Table Data
		private Dictionary<int, TableKingdomSpecialPurchaseData> _sheet = new Dictionary<int, TableKingdomSpecialPurchaseData>();
		#endregion

		public TableKingdomSpecialPurchase()
		{
			#region Sheet Data
			string fileName = "tabledata/522_KingdomSpecialPurchase";

			TextAsset ta = ResourceLoader.LoadResource<TextAsset> (fileName, true);
			
			string[] contents = ta.text.Split ('\n');
			
			// Starting at 1 leaves the first line unparsed. The '\r' split removes CRLF remnants,
			// and the length check drops empty lines.
			for (int i = 1; i < contents.Length; i++) 
			{
				string[] line = contents[i].Split('\r');
				string[] splitData = line[0].Split ('\t');
				
				if(splitData.Length <= 1)
				{
					continue;
				}
				
				TableKingdomSpecialPurchaseData tableData = new TableKingdomSpecialPurchaseData(splitData);

				// A repeated row number makes Add throw ArgumentException out of the constructor.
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
		/// Returns null for a missing key instead of throwing.
		/// </summary>
		public static TableKingdomSpecialPurchaseData GetData(int tableNo)
		{
			if( !instance._sheet.ContainsKey(tableNo) )
				return null;

			return instance._sheet[tableNo];
		}

	    /// <summary>
	    /// Hands out the live dictionary, not a copy.
	    /// </summary>
	    public static Dictionary<int, TableKingdomSpecialPurchaseData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// Logs a missing key, then the indexer throws KeyNotFoundException.
		/// </summary>
		public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }

        public static SpecialType GetKingdomSpecialBuyType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomSpecialBuyType;
        }

        public static WealthType GetKingdomSpecialPurchaseType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomSpecialPurchaseType;
        }

        public static int GetKingdomSpecialPurchaseValue(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].kingdomSpecialPurchaseValue;
        }

		/// <summary>
		/// Walks every loaded row and keys a new KingdomSpecialPurchaseUnitData by its buy type.
		/// The result is rebuilt on every call, so editing it never touches the sheet.
		/// </summary>
		public static Dictionary<SpecialType, KingdomSpecialPurchaseUnitData> GetKingdomSpecialPurchaseUnitDataDictionary()
		{
			Dictionary<SpecialType, KingdomSpecialPurchaseUnitData> kingdomSpecialPurchaseUnitDataDictionary = new Dictionary<SpecialType, KingdomSpecialPurchaseUnitData>();

			// The Dictionary enumerator is boxed to IDictionaryEnumerator, so Value comes back as
			// object and is cast back with as.
			IDictionaryEnumerator iter = (IDictionaryEnumerator)GetSheet().GetEnumerator();
			TableKingdomSpecialPurchaseData tableKingdomSpecialPurchaseData = null;

			SpecialType kingdomSpecialType = SpecialType.NONE;
			WealthType kingdomSpecialPurchaseWealthType = WealthType.NONE;
			int kingdomSpecialPurchaseWealthValue = 0;

			while (iter.MoveNext())
			{
				tableKingdomSpecialPurchaseData = iter.Value as TableKingdomSpecialPurchaseData;

				kingdomSpecialType = tableKingdomSpecialPurchaseData.kingdomSpecialBuyType;
				kingdomSpecialPurchaseWealthType = tableKingdomSpecialPurchaseData.kingdomSpecialPurchaseType;
				kingdomSpecialPurchaseWealthValue = tableKingdomSpecialPurchaseData.kingdomSpecialPurchaseValue;
				
				// Only the first row met for a buy type is kept; later ones are logged and
				// skipped. For example, if rows 3 and 7 share a buy type, the result holds a
				// single entry, built from whichever row the enumeration reaches first.
				if(kingdomSpecialPurchaseUnitDataDictionary.ContainsKey(kingdomSpecialType))
				{
					Debug.LogError("[TableKingdomSpecialPusrhcaseWrap] GetKingdomSpecialPurchaseUnitDataDictionary, kingdomSpecialPurchaseUnitDataDictionary already contain key. key= " + kingdomSpecialType);
					continue;
				}


				KingdomSpecialPurchaseUnitData kingdomSpecialPurchaseUnitData = new KingdomSpecialPurchaseUnitData(kingdomSpecialType, kingdomSpecialPurchaseWealthType, kingdomSpecialPurchaseWealthValue);
				kingdomSpecialPurchaseUnitDataDictionary.Add(kingdomSpecialType, kingdomSpecialPurchaseUnitData);
			}

			return kingdomSpecialPurchaseUnitDataDictionary;
		}
		#endregion

		#region KingdomSpecialPurchaseUnitData
		/// <summary>
		/// Value holder whose setters are private, so its three values are fixed once by the
		/// constructor.
		/// </summary>
		public class KingdomSpecialPurchaseUnitData
		{
			public KingdomSpecialPurchaseUnitData(SpecialType specialType_, WealthType wealthType_, int wealthValue_)
			{
				this.kingdomSpecialType = specialType_;
				this.kingdomSpecialPurchaseWealthType = wealthType_;
				this.kingdomSpecialPurchaseWealthValue = wealthValue_;
			}

			public SpecialType kingdomSpecialType {get; private set;}
			public WealthType kingdomSpecialPurchaseWealthType {get; private set;}
			public int kingdomSpecialPurchaseWealthValue {get; private set;}
		}
		#endregion
	}

}
