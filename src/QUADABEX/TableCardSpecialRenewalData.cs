/*
 * Holds one row of a card special slot table parsed from tab-separated cells. Each row has six
 * integer settings, up to three special types each paired with a slot name, and up to ten slot
 * link and unit link pairs. Cells equal to "-1" are dropped, and ChangeLocalizeData later replaces
 * the slot names by position with localized text.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace QUADABEX
{
	public class TableCardSpecialRenewalData
	{
		protected int _no;
		protected int _baseCardIndex;
		protected int _specialDefaultValue;
		protected int _specialSlotMaxValue;
		protected int _playerAddSlotActivateValue;
		protected int _kingdomAddSlotActivateValue;
		protected List<SpecialType> _specialTypeList = new List<SpecialType>();
		protected List<string> _specialSlotNameList = new List<string>();
		protected List<int> _specialSlotLinkList = new List<int>();
		protected List<int> _specialUnitLinkList = new List<int>();

		/// <summary>
		/// splitData needs at least 32 cells. Columns 0 to 5 must parse as integers, and so must
		/// every kept type and link cell, since Convert.ToInt32 throws FormatException otherwise.
		/// </summary>
		public TableCardSpecialRenewalData (string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_baseCardIndex = Convert.ToInt32(splitData[1]);
			_specialDefaultValue = Convert.ToInt32(splitData[2]);
			_specialSlotMaxValue = Convert.ToInt32(splitData[3]);
			_playerAddSlotActivateValue = Convert.ToInt32(splitData[4]);
			_kingdomAddSlotActivateValue = Convert.ToInt32(splitData[5]);
			// Columns 6 to 11 alternate special type and slot name. Dropping a "-1" cell can
			// misalign the two lists: types "3", "-1", "5" with names "A", "B", "-1" give types
			// [3, 5] and names [A, B].
			if (splitData[6] != "-1")
			{
				_specialTypeList.Add((SpecialType)Convert.ToInt32(splitData[6]));
			}
			if (splitData[7] != "-1")
			{
				_specialSlotNameList.Add(splitData[7]);
			}
			if (splitData[8] != "-1")
			{
				_specialTypeList.Add((SpecialType)Convert.ToInt32(splitData[8]));
			}
			if (splitData[9] != "-1")
			{
				_specialSlotNameList.Add(splitData[9]);
			}
			if (splitData[10] != "-1")
			{
				_specialTypeList.Add((SpecialType)Convert.ToInt32(splitData[10]));
			}
			if (splitData[11] != "-1")
			{
				_specialSlotNameList.Add(splitData[11]);
			}
			// Columns 12 to 31 alternate slot link and unit link across ten pairs, and the same
			// "-1" dropping means index i of one list need not match index i of the other.
			if (splitData[12] != "-1")
			{
				_specialSlotLinkList.Add(Convert.ToInt32(splitData[12]));
			}
			if (splitData[13] != "-1")
			{
				_specialUnitLinkList.Add(Convert.ToInt32(splitData[13]));
			}
			if (splitData[14] != "-1")
			{
				_specialSlotLinkList.Add(Convert.ToInt32(splitData[14]));
			}
			if (splitData[15] != "-1")
			{
				_specialUnitLinkList.Add(Convert.ToInt32(splitData[15]));
			}
			if (splitData[16] != "-1")
			{
				_specialSlotLinkList.Add(Convert.ToInt32(splitData[16]));
			}
			if (splitData[17] != "-1")
			{
				_specialUnitLinkList.Add(Convert.ToInt32(splitData[17]));
			}
			if (splitData[18] != "-1")
			{
				_specialSlotLinkList.Add(Convert.ToInt32(splitData[18]));
			}
			if (splitData[19] != "-1")
			{
				_specialUnitLinkList.Add(Convert.ToInt32(splitData[19]));
			}
			if (splitData[20] != "-1")
			{
				_specialSlotLinkList.Add(Convert.ToInt32(splitData[20]));
			}
			if (splitData[21] != "-1")
			{
				_specialUnitLinkList.Add(Convert.ToInt32(splitData[21]));
			}
			if (splitData[22] != "-1")
			{
				_specialSlotLinkList.Add(Convert.ToInt32(splitData[22]));
			}
			if (splitData[23] != "-1")
			{
				_specialUnitLinkList.Add(Convert.ToInt32(splitData[23]));
			}
			if (splitData[24] != "-1")
			{
				_specialSlotLinkList.Add(Convert.ToInt32(splitData[24]));
			}
			if (splitData[25] != "-1")
			{
				_specialUnitLinkList.Add(Convert.ToInt32(splitData[25]));
			}
			if (splitData[26] != "-1")
			{
				_specialSlotLinkList.Add(Convert.ToInt32(splitData[26]));
			}
			if (splitData[27] != "-1")
			{
				_specialUnitLinkList.Add(Convert.ToInt32(splitData[27]));
			}
			if (splitData[28] != "-1")
			{
				_specialSlotLinkList.Add(Convert.ToInt32(splitData[28]));
			}
			if (splitData[29] != "-1")
			{
				_specialUnitLinkList.Add(Convert.ToInt32(splitData[29]));
			}
			if (splitData[30] != "-1")
			{
				_specialSlotLinkList.Add(Convert.ToInt32(splitData[30]));
			}
			if (splitData[31] != "-1")
			{
				_specialUnitLinkList.Add(Convert.ToInt32(splitData[31]));
			}
		}

		public int no {
			get { return _no; }
		}

		public int baseCardIndex {
			get { return _baseCardIndex; }
		}

		public int specialDefaultValue {
			get { return _specialDefaultValue; }
		}

		public int specialSlotMaxValue {
			get { return _specialSlotMaxValue; }
		}

		public int playerAddSlotActivateValue {
			get { return _playerAddSlotActivateValue; }
		}

		public int kingdomAddSlotActivateValue {
			get { return _kingdomAddSlotActivateValue; }
		}

		public List<SpecialType> specialTypeList {
			get { return _specialTypeList; }
		}

		public List<string> specialSlotNameList {
			get { return _specialSlotNameList; }
		}

		public List<int> specialSlotLinkList {
			get { return _specialSlotLinkList; }
		}

		public List<int> specialUnitLinkList {
			get { return _specialUnitLinkList; }
		}

		/// <summary>
		/// Replaces up to three slot names by position with localizeString[0], [1] and [2]. With
		/// two names, entries 0 and 1 are copied and entry 2 is never read. localizeString must be
		/// at least as long as the name list, or the indexer throws ArgumentOutOfRangeException.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			if (_specialSlotNameList.Count > 0)
				_specialSlotNameList[0] = localizeString[0];
			if (_specialSlotNameList.Count > 1)
				_specialSlotNameList[1] = localizeString[1];
			if (_specialSlotNameList.Count > 2)
				_specialSlotNameList[2] = localizeString[2];
		}
	}
}
