/*
 * Loads the user level table into a dictionary keyed by each row's no, where each row holds the
 * experience it needs. The rows come from a tab-separated resource whose header line and blank
 * lines are skipped. Static accessors read through the singleton; GetData yields null for an
 * unknown number, while GetNo and GetNeedExp log and then throw KeyNotFoundException.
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
public class TableUserLevelData
{
		protected int _no;
		public int no
		{
			get { return _no; }
		}

		protected int _needExp;
		public int needExp
		{
			get { return _needExp; }
		}

		/// <summary>
		/// Rows that reach here have at least two fields, because the loader skips shorter ones;
		/// any extra columns are ignored.
		/// </summary>
		public TableUserLevelData (string[] splitData)
		{
			_no = Convert.ToInt32 (splitData[0]);
			_needExp = Convert.ToInt32 (splitData[1]);
		}
}

internal class TableUserLevel : TableSingleton<TableUserLevel>
{
		private LocalizingNations _localize = LocalizingNations.NONE;

		private Dictionary<int, TableUserLevelData> _sheet = new Dictionary<int, TableUserLevelData>();

		public TableUserLevel ()
		{
			string resPath = "tabledata/901_UserLevel";

			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset> (resPath, true);
			string[] splitLine = textAsset.text.Split (new char[]{'\n'});

			for (int idx = 1; idx < splitLine.Length; ++idx) {
				string[] splitData = splitLine [idx].Split (new char[]{'\r'});
				string[] splitData2 = splitData [0].Split (new char[]{'\t'});

				if (splitData2.Length <= 1)
					continue;

				TableUserLevelData tableData = new TableUserLevelData (splitData2);
				// Duplicate no values make Add throw, which stops the load.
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

		public static TableUserLevelData GetData (int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				return null;

			return instance._sheet [tableNo];
		}

		/// <summary>
		/// Returns the live dictionary, so edits by a caller affect all later lookups.
		/// </summary>
		public static Dictionary<int, TableUserLevelData> GetSheet () 
		{
			return instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].no;
		}

		public static int GetNeedExp(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].needExp;
		}
}
}
