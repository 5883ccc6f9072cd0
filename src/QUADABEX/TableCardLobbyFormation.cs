/*
 * Parses the card lobby formation table into rows of X and Z coordinate lists keyed by their first
 * column, and exposes them through static getters on a singleton. The constructor reads every line
 * after the header into _sheet. Each getter looks up the row by number and returns a stored list
 * or one indexed element of it.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Globalization;

namespace QUADABEX
{
	/// <summary>
	/// Column 0 is the number, and columns 1 to 24 alternate X then Z, giving up to twelve
	/// coordinate pairs.
	/// </summary>
	public class TableCardLobbyFormationData
	{
		protected int _no;
		protected List<float> _unitFormationXList = new List<float>();
		protected List<float> _unitFormationZList = new List<float>();

		/// <summary>
		/// splitData needs at least 25 cells. Dropped cells leave no gap, so pairs can shift. For
		/// example, if columns 1 to 4 are "1.5", "-1", "-1", "2", the X list is [1.5] and the Z
		/// list is [2], even though those values came from different pairs.
		/// </summary>
		public TableCardLobbyFormationData (string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			// The test is an exact string match. A coordinate of exactly -1 cannot be stored as
			// "-1", but "-1.0" passes this check and is stored as -1.
			if (splitData[1] != "-1")
			{
				// Convert.ToSingle uses the invariant culture, so the sheet's decimal point reads
				// the same whatever the device's separator is.
				_unitFormationXList.Add(Convert.ToSingle(splitData[1], CultureInfo.InvariantCulture));
			}
			if (splitData[2] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[2], CultureInfo.InvariantCulture));
			}
			if (splitData[3] != "-1")
			{
				_unitFormationXList.Add(Convert.ToSingle(splitData[3], CultureInfo.InvariantCulture));
			}
			if (splitData[4] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[4], CultureInfo.InvariantCulture));
			}
			if (splitData[5] != "-1")
			{
				_unitFormationXList.Add(Convert.ToSingle(splitData[5], CultureInfo.InvariantCulture));
			}
			if (splitData[6] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[6], CultureInfo.InvariantCulture));
			}
			if (splitData[7] != "-1")
			{
				_unitFormationXList.Add(Convert.ToSingle(splitData[7], CultureInfo.InvariantCulture));
			}
			if (splitData[8] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[8], CultureInfo.InvariantCulture));
			}
			if (splitData[9] != "-1")
			{
				_unitFormationXList.Add(Convert.ToSingle(splitData[9], CultureInfo.InvariantCulture));
			}
			if (splitData[10] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[10], CultureInfo.InvariantCulture));
			}
			if (splitData[11] != "-1")
			{
				_unitFormationXList.Add(Convert.ToSingle(splitData[11], CultureInfo.InvariantCulture));
			}
			if (splitData[12] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[12], CultureInfo.InvariantCulture));
			}
			if (splitData[13] != "-1")
			{
				_unitFormationXList.Add(Convert.ToSingle(splitData[13], CultureInfo.InvariantCulture));
			}
			if (splitData[14] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[14], CultureInfo.InvariantCulture));
			}
			if (splitData[15] != "-1")
			{
				_unitFormationXList.Add(Convert.ToSingle(splitData[15], CultureInfo.InvariantCulture));
			}
			if (splitData[16] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[16], CultureInfo.InvariantCulture));
			}
			if (splitData[17] != "-1")
			{
				_unitFormationXList.Add(Convert.ToSingle(splitData[17], CultureInfo.InvariantCulture));
			}
			if (splitData[18] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[18], CultureInfo.InvariantCulture));
			}
			if (splitData[19] != "-1")
			{
				_unitFormationXList.Add(Convert.ToSingle(splitData[19], CultureInfo.InvariantCulture));
			}
			if (splitData[20] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[20], CultureInfo.InvariantCulture));
			}
			if (splitData[21] != "-1")
			{
				_unitFormationXList.Add(Convert.ToSingle(splitData[21], CultureInfo.InvariantCulture));
			}
			if (splitData[22] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[22], CultureInfo.InvariantCulture));
			}
			if (splitData[23] != "-1")
			{
				_unitFormationXList.Add(Convert.ToSingle(splitData[23], CultureInfo.InvariantCulture));
			}
			if (splitData[24] != "-1")
			{
				_unitFormationZList.Add(Convert.ToSingle(splitData[24], CultureInfo.InvariantCulture));
			}
		}

		public int no {
			get { return _no; }
		}

		/// <summary>
		/// The X and Z lists can differ in length, so code that pairs them by index should check
		/// both counts.
		/// </summary>
		public List<float> unitFormationXList {
			get { return _unitFormationXList; }
		}

		public List<float> unitFormationZList {
			get { return _unitFormationZList; }
		}
	}

	/// <summary>
	/// The singleton that owns the parsed formation rows; every static getter goes through
	/// instance.
	/// </summary>
	class TableCardLobbyFormation : TableSingleton<TableCardLobbyFormation> 
	{
		// 현재 로딩된 국가
		private LocalizingNations _localize;

		// key : No, value : TableCardLobbyFormationData
		private Dictionary<int, TableCardLobbyFormationData> _sheet = new Dictionary<int, TableCardLobbyFormationData>();

		public TableCardLobbyFormation()
		{
			string tableName = "tabledata/57_CardLobbyFormation";
			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(tableName, true);

			string[] lines = textAsset.text.Split('\n');

			for (int i = 1; i < lines.Length; ++i)
			{
				// Keeping only the text before '\r' removes the carriage return from CRLF lines.
				// The loop starts at 1 to skip the header row.
				string[] splitLines = lines[i].Split('\r');
				string[] splitData = splitLines[0].Split('\t');

				// An empty line yields one cell and is skipped. Any longer row must reach column
				// 24, or the data constructor throws.
				if (splitData.Length <= 1)
					continue;

				TableCardLobbyFormationData newData = new TableCardLobbyFormationData(splitData);
				// A duplicate number throws ArgumentException from Dictionary.Add.
				_sheet.Add(newData.no, newData);
			}
		}

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		// 데이터를 아예 가져온다.
		public static TableCardLobbyFormationData GetData(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				return null;
			}

			return instance._sheet[tableNo];
		}

		// 시트를 가져온다.
		public static Dictionary<int, TableCardLobbyFormationData> GetSheet()
		{
			return instance._sheet;
		}

		public static int GetNo(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// Rows are keyed by their no, so for a present key this returns tableNo.
			return instance._sheet[tableNo].no;
		}

		public static List<float> GetUnitFormationXList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].unitFormationXList;
		}

		public static float GetUnitFormationXByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// order indexes the compacted list, so order k is the (k+1)-th X value that was not
			// "-1".
			return instance._sheet[tableNo].unitFormationXList[order];
		}

		public static List<float> GetUnitFormationZList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].unitFormationZList;
		}

		public static float GetUnitFormationZByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].unitFormationZList[order];
		}
	}
}
