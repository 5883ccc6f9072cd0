/*
 * Loads the wealth-type limit table, where each row pairs a WealthType with an integer limit value
 * and is stored by its no. The constructor parses a tab-separated resource after the header line,
 * skipping blank lines. Static getters read the entries through the singleton; GetData returns
 * null for unknown numbers, and the other getters log and then throw KeyNotFoundException.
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
public class TableWealthTypeLimitData
{
		protected int _no;
		public int no
		{
			get { return _no; }
		}

		protected WealthType _wealthTypeLimit;
		public WealthType wealthTypeLimit
		{
			get { return _wealthTypeLimit; }
		}

		protected int _wealthTypeLimitValue;
		public int wealthTypeLimitValue
		{
			get { return _wealthTypeLimitValue; }
		}

		/// <summary>
		/// Needs three fields; a row with exactly two passes the loader's length check and then
		/// throws IndexOutOfRangeException here.
		/// </summary>
		public TableWealthTypeLimitData (string[] splitData)
		{
			_no = Convert.ToInt32 (splitData[0]);
			// The integer is cast without checking that it names a defined WealthType, so unknown
			// numbers pass through as raw values.
			_wealthTypeLimit = (WealthType) Convert.ToInt32 (splitData[1]);
			_wealthTypeLimitValue = Convert.ToInt32 (splitData[2]);
		}
}

internal class TableWealthTypeLimit : TableSingleton<TableWealthTypeLimit>
{
		private LocalizingNations _localize = LocalizingNations.NONE;

		private Dictionary<int, TableWealthTypeLimitData> _sheet = new Dictionary<int, TableWealthTypeLimitData>();

		public TableWealthTypeLimit ()
		{
			string resPath = "tabledata/807_WealthTypeLimit";

			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset> (resPath, true);
			string[] splitLine = textAsset.text.Split (new char[]{'\n'});

			for (int idx = 1; idx < splitLine.Length; ++idx) {
				string[] splitData = splitLine [idx].Split (new char[]{'\r'});
				string[] splitData2 = splitData [0].Split (new char[]{'\t'});

				if (splitData2.Length <= 1)
					continue;

				TableWealthTypeLimitData tableData = new TableWealthTypeLimitData (splitData2);
				// Rows are keyed by no, not by wealth type, so several rows may name the same
				// WealthType; a repeated no throws.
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

		public static TableWealthTypeLimitData GetData (int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				return null;

			return instance._sheet [tableNo];
		}

		public static Dictionary<int, TableWealthTypeLimitData> GetSheet () 
		{
			return instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].no;
		}

		public static WealthType GetWealthTypeLimit(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].wealthTypeLimit;
		}

		public static int GetWealthTypeLimitValue(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].wealthTypeLimitValue;
		}
}
}
