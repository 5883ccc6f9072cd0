/*
 * Builds an in-memory emoticon table from a tab-separated text resource, then overlays its titles
 * with text from a per-language resource. The constructor reads the base resource, turns each data
 * row into a TableEmoticonData and stores it by its first-column number. It then calls
 * ReloadStringSheet for the language that StringTableLoader reports. ReloadStringSheet writes into
 * entries that are already stored, so it must run after the base sheet is filled. The static
 * getters read through the shared singleton instance, and only the title getter checks for a
 * language change first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {

public class TableEmoticonData {

	protected int _no;
	protected string _titleEmotiocnResourceName;
	protected string _titleEmoticonString;

	protected string _baseResourceName;
	protected List<string> _resourceNameList = new List<string>();

	/// <summary>
	/// TableEmoticonData
	/// </summary>
	public TableEmoticonData(string[] splitData)	{
		// Needs at least twelve cells or the indexing throws, and the first cell must parse as an
		// integer or Convert.ToInt32 throws.
		_no = Convert.ToInt32(splitData[0]);
		_titleEmotiocnResourceName = splitData[1];
		_titleEmoticonString = splitData[2];
		_baseResourceName = splitData[3];
		
		// Cells 4 to 11 each add a name unless the cell is exactly "-1", so the list keeps 0 to 8
		// names in column order with the gaps closed; for example "a", "-1", "b" followed by five
		// "-1" cells gives ["a", "b"].
		if(splitData[4] != "-1")
			_resourceNameList.Add (splitData[4]);
		if(splitData[5] != "-1")
			_resourceNameList.Add (splitData[5]);
		if(splitData[6] != "-1")
			_resourceNameList.Add (splitData[6]);
		if(splitData[7] != "-1")
			_resourceNameList.Add (splitData[7]);
		if(splitData[8] != "-1")
			_resourceNameList.Add (splitData[8]);
		if(splitData[9] != "-1")
			_resourceNameList.Add (splitData[9]);
		if(splitData[10] != "-1")
			_resourceNameList.Add (splitData[10]);
		if(splitData[11] != "-1")
			_resourceNameList.Add (splitData[11]);
	}

	#region Properties

	public int no
	{
		get
		{
			return _no;
		}
	}
	public string titleEmotiocnResourceName
	{
		get
		{
			return _titleEmotiocnResourceName;
		}
	}
	public string titleEmoticonString
	{
		get
		{
			return _titleEmoticonString;
		}
	}
	public string baseResourceName
	{
		get
		{
			return _baseResourceName;
		}
	}
	public List<string> resourceNameList
	{
		get
		{
			return _resourceNameList;
		}
	}
	#endregion

	public void ChangeLocalizeData(List<string> localizeString)
	{
		// Only the first localized column is applied; any further columns stay in the string
		// sheet.
		_titleEmoticonString = localizeString[0];
	}
}

class TableEmoticon : TableSingleton<TableEmoticon> {

	private LocalizingNations _localize;
	
	private Dictionary<int, List<string> > _stringSheet = new Dictionary<int, List<string> > ();
	private Dictionary<int, TableEmoticonData> _sheet = new Dictionary<int, TableEmoticonData>();

	public TableEmoticon()
	{
		string filePath = @"tabledata/1201_Emoticon";

		TextAsset newData = ResourceLoader.LoadResource<TextAsset>(filePath, true);

		string[] lineData = newData.text.Split('\n');
		// Starts at 1 to skip the header line; the '\r' split drops a Windows line ending, and a
		// blank line gives a single cell and is skipped.
		for (int i = 1; i < lineData.Length; ++i) {

			String[] line = lineData[i].Split('\r');

			String[] cellData = line[0].Split('\t');

			if(cellData.Length <= 1)
				continue;

			TableEmoticonData data = new TableEmoticonData(cellData);

			// Dictionary.Add throws on a repeated row number, so numbers must be unique in the
			// resource.
			_sheet.Add(data.no, data);
		}

		ReloadStringSheet (StringTableLoader.instance.localizing);
	}

	#region Properties

	public LocalizingNations localize
	{
		get
		{
			return _localize;
		}
	}

	#endregion

	#region Static Functions

	public static int GetTableCount()
	{
		return instance._sheet.Count;
	}

	public static TableEmoticonData GetData(int tableNo)
	{
		// Returns null for an unknown number, while the field getters below log and then throw.
		if(!instance._sheet.ContainsKey(tableNo))
			return null;

		return instance._sheet[tableNo];
	}

	public static Dictionary<int, TableEmoticonData> GetSheet()
	{
		// Hands out the stored dictionary itself, so any change a caller makes alters the table
		// for every user.
		return instance._sheet;
	}

	// no = int
	public static int GetNo(int tableNo)
	{
		// The key check only logs; the indexer that follows still throws KeyNotFoundException for
		// an unknown number.
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].no;
	}

	// titleEmotiocnResourceName = string
	public static string GetTitleEmotiocnResourceName(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].titleEmotiocnResourceName;
	}

	// titleEmoticonString = string
	public static string GetTitleEmoticonString(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		// Reloads when the language has changed since the last load, so the returned title follows
		// the current language.
		if(instance.localize != StringTableLoader.instance.localizing)
		{
			instance.ReloadStringSheet(StringTableLoader.instance.localizing);
		}
		return instance._sheet[tableNo].titleEmoticonString;
	}

	// baseResourceName = string
	public static string GetBaseResourceName(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].baseResourceName;
	}

	// resourceNameList = List<string>
	public static List<string> GetResourceNameList(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].resourceNameList;
	}

	public static string GetResourceNameByOrder(int tableNo, int order)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		// order counts only the kept names, so after a "-1" gap is closed, index 1 may come from a
		// later column; an out-of-range order throws.
		return instance._sheet[tableNo].resourceNameList[order];
	}

	#endregion

	public void ReloadStringSheet(LocalizingNations nation)
	{
		if(_localize == nation)
			return;

		_localize = nation;

		// Emptied first because Add below would throw on keys left over from the previous
		// language.
		_stringSheet.Clear();

		string filePath = @"tabledatalocalize/1201_Emoticon_" + nation.ToString();

		TextAsset newData = ResourceLoader.LoadResource<TextAsset>(filePath, true);

		string[] lineData = newData.text.Split('\n');
		for (int i = 1; i < lineData.Length; ++i) {

			String[] line = lineData[i].Split('\r');

			String[] cellData = line[0].Split('\t');

			if(cellData.Length <= 1)
				continue;

			int key = 0;

			try {
				// If the first cell is not an integer, the error is logged with the line index and
				// the row is skipped.
				key = Convert.ToInt32(cellData[0]);
			} catch(Exception e) {
				Debug.LogError("[TableEmoticonData] Exception, Message = " + e.Message + " Line = " + i);
				continue;
			}

			List<string> handler = new List<string>();

			// Turns the two characters backslash and n written in the sheet into a real line
			// break.
			for(int j = 1; j < cellData.Length; ++j)
				handler.Add(cellData[j].Replace("\\n", "\n"));

			_stringSheet.Add(key, handler);

			// The number must already exist in the base sheet, or the indexer throws partway
			// through the load.
			_sheet[key].ChangeLocalizeData(handler);
		}
	}
}

} // namespace QUADABEX
