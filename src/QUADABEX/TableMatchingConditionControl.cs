/*
 * Loads the matching condition control table, one row per number holding a battle mode, a start
 * wait time and two link numbers, and exposes each field through static getters on the shared
 * instance. The table has no string file, so the constructor parses the base resource once and no
 * getter triggers a reload. The two link fields are plain integers read from columns 3 and 4; this
 * class returns them as they are and does not look up the rows they point to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    public class TableMatchingConditionControlData
    {
        protected int _no;
        protected BattleModeType _modeType;
        protected int _gameStartWaitTime;
        protected int _mainMatchingDataLink;
        protected int _subMatchingDataLink;

        /// <summary>
        /// Columns are read by fixed position, 0 through 4. A row with fewer than five cells throws
        /// IndexOutOfRangeException, and a non-numeric cell throws FormatException.
        /// </summary>
        public TableMatchingConditionControlData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // The integer is cast to BattleModeType without a range check, so a number with no
            // named member still becomes a value of the enum.
            _modeType = (BattleModeType)Convert.ToInt32(splitData[1]);
            _gameStartWaitTime = Convert.ToInt32(splitData[2]);
            _mainMatchingDataLink = Convert.ToInt32(splitData[3]);
            _subMatchingDataLink = Convert.ToInt32(splitData[4]);
        }

		//! 번호
		public int no { get { return _no; } }
		//! 매칭 대기 모드 타입
		public BattleModeType modeType { get { return _modeType; } }
		//! 방장 대기 시간
		public int gameStartWaitTime { get { return _gameStartWaitTime; } }
		//! 조건 완화 기본 정책 링크
		public int mainMatchingDataLink { get { return _mainMatchingDataLink; } }
		//! 조건 완화 서브 정책 링크
		public int subMatchingDataLink { get { return _subMatchingDataLink; } }
    }

    class TableMatchingConditionControl : TableSingleton<TableMatchingConditionControl>
	{
		LocalizingNations _localize;
        Dictionary<int, TableMatchingConditionControlData> _sheet = new Dictionary<int, TableMatchingConditionControlData>();

        public TableMatchingConditionControl()
        {
            {
                string path = "tabledata/303_MatchingConditionControl";
                TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
                string[] lines = textAsset.text.Split('\n');
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] stringArr = lines[i].Split('\r');
                    string[] splitData = stringArr[0].Split('\t');
                    // Skips the first line (index 0) and any line of at most one cell. A repeated
                    // no value makes Add throw ArgumentException.
                    if (splitData.Length <= 1) continue;
                    TableMatchingConditionControlData data = new TableMatchingConditionControlData(splitData);
                    _sheet.Add(data.no, data);
                }
            }
        }

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableMatchingConditionControlData GetData(int tableNo)
		{
			// Returns null for an unknown number; the field getters instead log the number and
			// then throw KeyNotFoundException.
			if (!instance._sheet.ContainsKey(tableNo)) { return null; }
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableMatchingConditionControlData> GetSheet()
		{
			// Returns the live dictionary rather than a copy.
			return instance._sheet;
		}

		/// <summary>
		/// 번호
		/// </summary>
		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].no;
		}

		/// <summary>
		/// 매칭 대기 모드 타입
		/// </summary>
		public static BattleModeType GetModeType(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].modeType;
		}

		/// <summary>
		/// 방장 대기 시간
		/// </summary>
		public static int GetGameStartWaitTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].gameStartWaitTime;
		}

		/// <summary>
		/// 조건 완화 기본 정책 링크
		/// </summary>
		public static int GetMainMatchingDataLink(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].mainMatchingDataLink;
		}

		/// <summary>
		/// 조건 완화 서브 정책 링크
		/// </summary>
		public static int GetSubMatchingDataLink(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].subMatchingDataLink;
		}
    }
}
