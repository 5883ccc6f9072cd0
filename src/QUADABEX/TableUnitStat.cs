/*
 * Holds per-level unit stats parsed from a tab-separated text resource, one TableUnitStatData per
 * row keyed by its number. The constructor reads the whole file once, skipping the header and
 * blank lines, and the static getters read single fields through the inherited instance. This
 * table carries no localized text and has no reload step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Collections.Concurrent;

using QUADABEX;

namespace QUADABEX
{
	/// <summary>
	/// One stat row built from seven cells; a row with fewer cells throws IndexOutOfRangeException.
	/// </summary>
	public class TableUnitStatData
	{
		protected int _no;
		protected int _unitLv;
		protected float _baseHp;
		protected float _attack;
		protected float _buildingAttack;
		protected int _shieldHP;
		protected int _minionLV;
		
		public TableUnitStatData(string[] splitData)
		{
			// Integer cells go through Convert.ToInt32, which throws FormatException on empty or
			// non-numeric text.
			_no = Convert.ToInt32(splitData[0]);
			_unitLv = Convert.ToInt32(splitData[1]);
			// Convert.ToSingle uses the invariant culture, so decimal separators do not depend on
			// the device locale.
			_baseHp = Convert.ToSingle(splitData[2], CultureInfo.InvariantCulture);
			_attack = Convert.ToSingle(splitData[3], CultureInfo.InvariantCulture);
			_buildingAttack = Convert.ToSingle(splitData[4], CultureInfo.InvariantCulture);
			_shieldHP = Convert.ToInt32(splitData[5]);
			_minionLV = Convert.ToInt32(splitData[6]);
		}		
		
		public int no { get { return _no; } }
		public int unitLv { get { return _unitLv; } }
		public float baseHp { get { return _baseHp; } }
		public float attack { get { return _attack; } }
		public float buildingAttack { get { return _buildingAttack; } }
		public int shieldHP { get { return _shieldHP; } }
		public int minionLV { get { return _minionLV; } }
	}
	
	/// <summary>
	/// Loads the stat rows and keeps them in _sheet, with static getters for each field.
	/// </summary>
	internal class TableUnitStat : TableSingleton<TableUnitStat>
	{
		private LocalizingNations _localize;

		private Dictionary<int, TableUnitStatData> _sheet = new Dictionary<int, TableUnitStatData>();
		
		public TableUnitStat()
		{
			string tablePath = "tabledata/111_UnitStat";

			TextAsset tableAsset = ResourceLoader.LoadResource<TextAsset>(tablePath, true);
			// Lines are split on LF, the header line is skipped and a trailing CR is cut off
			// before splitting on tabs.
			string[] lines = tableAsset.text.Split(new char[]{'\n'});
			
			for(int line=1; line<lines.Length; ++line)
			{					
				string[] remove = lines[line].Split(new char[]{'\r'});
				string[] items = remove[0].Split(new char[]{'\t'});
				
				if(items.Length <= 1) continue;
				TableUnitStatData data = new TableUnitStatData(items);
				// A duplicate row number makes Add throw during construction.
				_sheet.Add(data.no, data);
			}
		}
		
		public LocalizingNations localize { get { return _localize; } }
		
		public static int GetTableCount()
		{
			return instance._sheet.Count; 
		}		
		
		public static TableUnitStatData GetData(int tableNo)
		{ 
			// Returns null for an unknown number instead of throwing.
			if(instance._sheet.ContainsKey(tableNo) == false) return null; 
			return instance._sheet[tableNo];
		}
		
		/// <summary>
		/// Returns the internal dictionary, not a copy.
		/// </summary>
		public static Dictionary<int, TableUnitStatData> GetSheet() { return instance._sheet; }

		//no
		public static int GetNo(int tableNo)
		{ 
			// An unknown number is logged and the indexer still throws KeyNotFoundException; each
			// getter below behaves the same.
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].no ;
		}

		//unitLv
		public static int GetUnitLv(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].unitLv ;
		}

		//baseHp
		public static float GetBaseHp(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].baseHp ;
		}

		//attack
		public static float GetAttack(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attack ;
		}

		//buildingAttack
		public static float GetBuildingAttack(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].buildingAttack ;
		}

		//shieldHP
		public static int GetShieldHP(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].shieldHP ;
		}

		//minionLV
		public static int GetMinionLV(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].minionLV ;
		}
	}
}
