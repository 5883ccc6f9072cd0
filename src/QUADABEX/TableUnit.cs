/*
 * Loads the unit table from a tab-separated text resource into a dictionary of TableUnitData rows
 * keyed by their number, then overlays localized text for the current language. Static getters
 * reach the single table through the inherited instance and read one field of one row. GetUnitName
 * compares the table's loaded language with the one StringTableLoader reports and reloads the
 * localized strings when they differ, so names follow a language switch. ReloadStringSheet can
 * only run once _sheet is filled, because it writes its strings into the existing rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

using QUADABEX;

namespace QUADABEX
{		
	internal class TableUnit : TableSingleton<TableUnit>
	{
		/// <summary>
		/// Language whose strings are loaded in _stringSheet; ReloadStringSheet compares against it
		/// to skip reloading the same language.
		/// </summary>
		private LocalizingNations _localize;

		/// <summary>
		/// Localized strings per row number, holding the columns after the first in file order,
		/// with literal \n already turned into line breaks.
		/// </summary>
		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		
		/// <summary>
		/// Every parsed row, keyed by its no field; the getters and ReloadStringSheet all read this
		/// one dictionary.
		/// </summary>
		private Dictionary<int, TableUnitData> _sheet = new Dictionary<int, TableUnitData>();
		
		public TableUnit()
		{
			string tablePath = "tabledata/110_Unit";

			TextAsset tableAsset = ResourceLoader.LoadResource<TextAsset>(tablePath, true);
			// Splitting on LF alone leaves a CR at the end of each line in CRLF files; the loop
			// removes it before splitting into cells.
			string[] lines = tableAsset.text.Split(new char[]{'\n'});
			
			// Starts at 1 so the first line, the column header, is never parsed as data.
			for(int line=1; line<lines.Length; ++line)
			{					
				// Keeps only the text before the first CR, so "12\tA\r" becomes "12\tA".
				string[] remove = lines[line].Split(new char[]{'\r'});
				string[] items = remove[0].Split(new char[]{'\t'});
				
				// Skips lines with no tab, such as a blank line or the empty piece after the
				// file's final newline.
				if(items.Length <= 1) continue;
				TableUnitData data = new TableUnitData(items);
				// Dictionary.Add throws ArgumentException if two rows share a number, which stops
				// the constructor.
				_sheet.Add(data.no, data);
			}
			// Runs after every row is added, since the localized rows are matched to existing
			// _sheet entries by number.
			ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
		}
		
		public LocalizingNations localize { get { return _localize; } }
		
		public static int GetTableCount()
		{
			return instance._sheet.Count; 
		}		
		
		/// <summary>
		/// The one lookup that returns null for an unknown number instead of throwing.
		/// </summary>
		public static TableUnitData GetData(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) return null; 
			return instance._sheet[tableNo];
		}
		
		/// <summary>
		/// Hands out the internal dictionary itself, so changes made by a caller change the table
		/// every getter reads.
		/// </summary>
		public static Dictionary<int, TableUnitData> GetSheet() { return instance._sheet; }

		//no
		public static int GetNo(int tableNo)
		{ 
			// For an unknown number this logs the error and still indexes the dictionary, which
			// then throws KeyNotFoundException; every getter below in this class follows the same
			// pattern.
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].no ;
		}

		//unitName
		public static string GetUnitName(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			// Reloads the localized strings first when the active language has changed since the
			// last load, so the returned name is in the current language.
			if(instance.localize != TableSingleton<StringTableLoader>.instance.localizing) instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			return instance._sheet[tableNo].unitName ;
		}

		//attackPossibleFlyingType
		public static FlyingType GetAttackPossibleFlyingType(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attackPossibleFlyingType ;
		}
		
		//attackPossibleSummonType
		public static List<UnitSummonType> GetAttackPossibleSummonTypeList(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attackPossibleSummonTypeList ;
		}
		
		public static UnitSummonType GetAttackPossibleSummonTypeByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			// order is a position in the row's list, so a value outside 0 to Count-1 throws
			// ArgumentOutOfRangeException.
			return instance._sheet[tableNo].attackPossibleSummonTypeList[order];
		}
				
		//flyingType
		public static FlyingType GetFlyingType(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].flyingType ;
		}
		
		//minionNo
		public static int GetMinionNo(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].minionNo ;
		}
		
		//targetCount
		public static float GetTargetCount(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].targetCount ;
		}
		
		//strikeRange
		public static float GetStrikeRange(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].strikeRange ;
		}

		//attackSpeed
		public static float GetAttackSpeed(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attackSpeed ;
		}
		
		//attackMinReach
		public static float GetAttackMinReach(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attackMinReach ;
		}
		
		//attackReach
		public static float GetAttackReach(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attackReach ;
		}
		
		//moveSpeed
		public static float GetMoveSpeed(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].moveSpeed ;
		}
		
		//eyesightRange
		public static float GetEyesightRange(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].eyesightRange ;
		}
		
		//targetDeadReSearchType
		public static TargetDeadReSearchType GetTargetDeadReSearchType(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].targetDeadReSearchType ;
		}

		//buildingLifeTime
		public static int GetBuildingLifeTime(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].buildingLifeTime ;
		}

		//statusEffect
		public static int GetStatusEffect(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].statusEffect ;
		}
		
		//statusEffectImmunity
		public static List<StatusEffectImmunityType> GetStatusEffectImmunityList(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].statusEffectImmunityList ;
		}
		
		public static StatusEffectImmunityType GetStatusEffectImmunityByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			// Same position rule as the other ByOrder getters: order must lie inside the row's
			// list.
			return instance._sheet[tableNo].statusEffectImmunityList[order];
		}

		//createType
		public static UnitCreateType GetCreateType(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].createType ;
		}

		//propertyValue
		public static List<string> GetPropertyValueList(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].propertyValueList ;
		}
		
		public static string GetPropertyValueByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			// Indexes the row's property list by position; an order past its end throws.
			return instance._sheet[tableNo].propertyValueList[order];
		}

		//enemyUnitLink
		public static int GetEnemyUnitLink(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].enemyUnitLink ;
		}

		//resourceName
		public static string GetResourceName(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].resourceName ;
		}
		
		//resourceSizeControl
		public static float GetResourceSizeControl(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].resourceSizeControl ;
		}

		//attackUnitSound
		public static string GetAttackUnitSound(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attackUnitSound ;
		}

		//attackUnitDelayTime
		public static float GetAttackUnitDelayTime(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attackUnitDelayTime ;
		}

		//attackEffectSound
		public static string GetAttackEffectSound(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attackEffectSound ;
		}

		//attackEffectDelayTime
		public static float GetAttackEffectDelayTime(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attackEffectDelayTime ;
		}

		//hitSound
		public static string GetHitSound(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].hitSound ;
		}

		//hitSoundDelayTime
		public static float GetHitSoundDelayTime(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].hitSoundDelayTime ;
		}

		//moveSound
		public static string GetMoveSound(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].moveSound ;
		}

		//moveStartSoundDelayTime
		public static float GetMoveStartSoundDelayTime(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].moveStartSoundDelayTime ;
		}

		//moveLoopDelayTime
		public static float GetMoveLoopDelayTime(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].moveLoopDelayTime ;
		}

		//deadSound
		public static string GetDeadSound(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].deadSound ;
		}
		
		//deadSoundDelayTime
		public static float GetDeadSoundDelayTime(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].deadSoundDelayTime ;
		}

		//attackSkillSound
		public static string GetAttackSkillSound(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attackSkillSound ;
		}

		//attackSkillSoundDelayTime
		public static float GetAttackSkillSoundDelayTime(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].attackSkillSoundDelayTime ;
		}

		//idleSkillSound
		public static string GetIdleSkillSound(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].idleSkillSound ;
		}

		//idleSkillSoundDelayTime
		public static float GetIdleSkillSoundDelayTime(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].idleSkillSoundDelayTime ;
		}

		//moveSkillSound
		public static string GetMoveSkillSound(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].moveSkillSound ;
		}

		//moveSkillSoundDelayTime
		public static float GetMoveSkillSoundDelayTime(int tableNo)
		{ 
			if(instance._sheet.ContainsKey(tableNo) == false) Debug.LogError("The key is not valid : " + tableNo);
			return instance._sheet[tableNo].moveSkillSoundDelayTime ;
		}
		
		/// <summary>
		/// Rebuilds _stringSheet from the localized resource for nation and passes each row's
		/// strings to the matching TableUnitData through ChangeLocalizeData.
		/// </summary>
		public void ReloadStringSheet(LocalizingNations nation)
		{
			// Asking for the language already loaded does nothing, which keeps GetUnitName cheap
			// when the language is unchanged.
			if(_localize == nation) return;
			_localize = nation;
			
			// Cleared before loading because Add below would throw on row numbers kept from the
			// previous language.
			_stringSheet.Clear();
			// The enum value's name is appended to the path, so each language has its own resource
			// file.
			string tablePath = "tabledatalocalize/110_Unit_" + nation;

			TextAsset tableAsset = ResourceLoader.LoadResource<TextAsset>(tablePath, true);
			string[] lines = tableAsset.text.Split(new char[]{'\n'});
			
			// Same parsing as the constructor: header skipped, CR stripped, cells split on tabs,
			// one-cell lines skipped.
			for(int line=1; line<lines.Length; ++line)
			{					
				string[] remove = lines[line].Split(new char[]{'\r'});
				string[] items = remove[0].Split(new char[]{'\t'});
				
				if(items.Length <= 1) continue;

				int index = 0;
				try
				{
					// The first cell must be the row number; text that is not an integer makes
					// Convert.ToInt32 throw.
					index = Convert.ToInt32(items[0]);
				}
				catch(Exception e)
				{
					// A bad row number is logged with the loop index and that line is skipped, so
					// the rest of the file still loads.
					Debug.LogError("[TableUnitData] Exception, Message = " + e.Message + " Line = " + line);
					continue;
				}
				
				List<string> strings = new List<string>();
				for(int i=1; i<items.Length; ++i)
				{
					// Turns the two characters backslash and n into a real line break, so a cell
					// written as Hello\nWorld shows on two lines.
					strings.Add(items[i].Replace("\\n", "\n"));
				}

				// A row number appearing twice in the localized file makes Add throw.
				_stringSheet.Add(index, strings);
				// The number must also exist in the main table; otherwise the indexer throws
				// KeyNotFoundException.
				_sheet[index].ChangeLocalizeData(strings);
			}
		}
	}
}
