using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// One matching-condition row. Columns 3 to 6 hold two type and value pairs, and a type of "-1"
    /// leaves its pair empty.
    /// </summary>
    public class TableMainMatchingConditionData
    {
        protected int _no;
        protected int _nextLink;
        protected int _timeIncrease;
        protected List<MatchingConditionType> _mainMatchingConditionTypeList = new List<MatchingConditionType>();
        protected List<float> _mainMatchingConditionList = new List<float>();

        public TableMainMatchingConditionData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _nextLink = Convert.ToInt32(splitData[1]);
            _timeIncrease = Convert.ToInt32(splitData[2]);
            // Each value is added under its own type's check, so an index lines a type up with its
            // value. With type 2 and value "-1" in the first pair and 5, 1.5 in the second, the
            // types are [2, 5] and the values are [-1, 1.5].
            if (splitData[3] != "-1") _mainMatchingConditionTypeList.Add((MatchingConditionType)Convert.ToInt32(splitData[3]));
            // Convert.ToSingle parses with the invariant culture, so a decimal point does not depend
            // on the device locale.
            if (splitData[3] != "-1") _mainMatchingConditionList.Add(Convert.ToSingle(splitData[4], CultureInfo.InvariantCulture));
            if (splitData[5] != "-1") _mainMatchingConditionTypeList.Add((MatchingConditionType)Convert.ToInt32(splitData[5]));
            if (splitData[5] != "-1") _mainMatchingConditionList.Add(Convert.ToSingle(splitData[6], CultureInfo.InvariantCulture));
        }

		//! 번호
		public int no { get { return _no; } }
		//! 다음 조건 링크
		public int nextLink { get { return _nextLink; } }
		//! 시간당 수치 증가
		public int timeIncrease { get { return _timeIncrease; } }
		//! 매칭업 조건 타입 리스트
		public List<MatchingConditionType> mainMatchingConditionTypeList { get { return _mainMatchingConditionTypeList; } }
		//! 매칭업 조건 수치 리스트
		public List<float> mainMatchingConditionList { get { return _mainMatchingConditionList; } }
    }

    /// <summary>
    /// Non-localized table; _localize is never assigned here and keeps its default value.
    /// </summary>
    class TableMainMatchingCondition : TableSingleton<TableMainMatchingCondition>
	{
		LocalizingNations _localize;
        Dictionary<int, TableMainMatchingConditionData> _sheet = new Dictionary<int, TableMainMatchingConditionData>();

        public TableMainMatchingCondition()
        {
            {
                string path = "tabledata/304_MainMatchingCondition";
                TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
                string[] lines = textAsset.text.Split('\n');
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] stringArr = lines[i].Split('\r');
                    string[] splitData = stringArr[0].Split('\t');
                    if (splitData.Length <= 1) continue;
                    TableMainMatchingConditionData data = new TableMainMatchingConditionData(splitData);
                    // Duplicate row numbers throw on Add.
                    _sheet.Add(data.no, data);
                }
            }
        }

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableMainMatchingConditionData GetData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { return null; }
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableMainMatchingConditionData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// 번호
		/// </summary>
		public static int GetNo(int tableNo)
		{
			// Logs an unknown number, then the indexer throws anyway.
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].no;
		}

		/// <summary>
		/// 다음 조건 링크
		/// </summary>
		public static int GetNextLink(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].nextLink;
		}

		/// <summary>
		/// 시간당 수치 증가
		/// </summary>
		public static int GetTimeIncrease(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].timeIncrease;
		}

		/// <summary>
		/// 매칭업 조건 타입 리스트
		/// </summary>
		public static List<MatchingConditionType> GetMainMatchingConditionTypeList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].mainMatchingConditionTypeList;
		}

		/// <summary>
		/// 매칭업 조건 타입 리스트
		/// </summary>
		public static MatchingConditionType GetMainMatchingConditionTypeByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			// order indexes the type list, which may be shorter than two when a slot was "-1".
			return instance._sheet[tableNo].mainMatchingConditionTypeList[order];
		}

		/// <summary>
		/// 매칭업 조건 수치 리스트
		/// </summary>
		public static List<float> GetMainMatchingConditionList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].mainMatchingConditionList;
		}

		/// <summary>
		/// 매칭업 조건 수치 리스트
		/// </summary>
		public static float GetMainMatchingConditionByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			// The value list is filled under the type list's checks, so an order matches the same
			// order in the type list.
			return instance._sheet[tableNo].mainMatchingConditionList[order];
		}
    }
}
