/*
 * Holds the unit status-effect rows as a dictionary keyed by each row's no. The dictionary is
 * filled once in the constructor from a tab-separated text resource whose first line is a header.
 * Each later line is cut at '\r', split on tabs and handed to TableUnitStatusEffectData, and
 * static accessors then read through the singleton instance. GetData returns null for unknown
 * numbers, while each named getter logs an error and then indexes anyway, so a missing key still
 * throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

///////////////////////////////////////////////////////////////////////////////////
/// 이 파일은 에디터 자동화로 생성된 파일 입니다. 여기서 수정하지 마세요.
/// TABLE_CODE_GENERATOR : v2.0
///////////////////////////////////////////////////////////////////////////////////

namespace QUADABEX
{
internal class TableUnitStatusEffect : TableSingleton<TableUnitStatusEffect>
{
		private LocalizingNations _localize = LocalizingNations.NONE;

		private Dictionary<int, TableUnitStatusEffectData> _sheet = new Dictionary<int, TableUnitStatusEffectData>();

		public TableUnitStatusEffect ()
		{
			string resPath = "tabledata/117_UnitStatusEffect";

			// Loading and parsing happen inside the constructor, so whatever creates the instance
			// pays the whole parse cost.
			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset> (resPath, true);
			string[] splitLine = textAsset.text.Split (new char[]{'\n'});

			// The loop starts at 1 to skip the header; cutting at '\r' drops Windows line endings
			// before the tab split.
			for (int idx = 1; idx < splitLine.Length; ++idx) {
				string[] splitData = splitLine [idx].Split (new char[]{'\r'});
				string[] splitData2 = splitData [0].Split (new char[]{'\t'});

				// A blank line, such as the one after a trailing newline, splits into a single
				// empty field and is skipped.
				if (splitData2.Length <= 1)
					continue;

				TableUnitStatusEffectData tableData = new TableUnitStatusEffectData (splitData2);
				// Add throws ArgumentException when two rows share a no, which aborts the whole
				// load.
				_sheet.Add (tableData.no, tableData);
			} // for
		}

		public LocalizingNations localize
		{
			// Stays NONE, since nothing in this class assigns it.
			get { return _localize; }
		}

		public static int GetTableCount() 
		{
			// Number of rows loaded, which excludes the header and any skipped blank lines.
			return instance._sheet.Count;
		}

		public static TableUnitStatusEffectData GetData (int tableNo)
		{
			// Unlike the named getters, this returns null for an unknown number instead of
			// throwing, so callers must check the result.
			if (!instance._sheet.ContainsKey (tableNo))
				return null;

			return instance._sheet [tableNo];
		}

		public static Dictionary<int, TableUnitStatusEffectData> GetSheet () 
		{
			// Returns the live dictionary, so a caller that edits it changes what every later
			// lookup sees.
			return instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].no;
		}

		public static float GetSpecialDamage(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].specialDamage;
		}

		public static float GetSpecialBuildingDamage(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].specialBuildingDamage;
		}

		public static float GetCardInfoDurationValue(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].cardInfoDurationValue;
		}

		public static float GetStatusEffectDuration(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].statusEffectDuration;
		}

		public static float GetStatusEffectApplyTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].statusEffectApplyTime;
		}

		public static float GetReStartTime(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].reStartTime;
		}

		public static float GetDamageValue(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].damageValue;
		}

		public static float GetMoveSpeedRate(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].moveSpeedRate;
		}

		public static float GetAttackSpeedRate(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].attackSpeedRate;
		}

		public static float GetMagnetMovePos(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].magnetMovePos;
		}

		public static float GetKnockbackPow(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].knockbackPow;
		}

		public static string GetPrefabName(int tableNo)
		{
			if (!instance._sheet.ContainsKey (tableNo))
				Debug.LogError ("The key is not valid : " + tableNo);
				
			return instance._sheet[tableNo].prefabName;
		}
}
}
