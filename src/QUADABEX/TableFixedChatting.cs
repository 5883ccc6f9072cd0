/*
 * Builds the fixed chatting table from a tab-separated text resource. Each row gives a number, a
 * chatting type, a button order, a detail number and button text, and is stored by its number. The
 * constructor fills the base sheet, then runs ReloadStringSheet to replace the button text with
 * the current language's strings. GetButtonString reloads first when that language has changed;
 * the other getters read stored values through the singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {

public class TableFixedChattingData {

	protected int _no;
	protected FixedChattingType _fixedChattingType;
	protected int _buttonOrder;
	protected int _fixedChattingDetailInfo;
	protected string _buttonString;

	/// <summary>
	/// TableFixedChatting
	/// </summary>
	public TableFixedChattingData(string[] splitData)	{
		// Columns 0 to 3 must be integers or Convert.ToInt32 throws; column 1 is cast to the enum
		// without a check.
		_no = Convert.ToInt32(splitData[0]);
		_fixedChattingType = (FixedChattingType)Convert.ToInt32(splitData[1]);
		// Button order and detail number are kept as integers; nothing here sorts by order or
		// resolves the detail number.
		_buttonOrder = Convert.ToInt32(splitData[2]);
		_fixedChattingDetailInfo = Convert.ToInt32(splitData[3]);
		_buttonString = splitData[4];
	}

	#region Properties

	public int no
	{
		get
		{
			return _no;
		}
	}
	public FixedChattingType fixedChattingType
	{
		get
		{
			return _fixedChattingType;
		}
	}
	public int buttonOrder
	{
		get
		{
			return _buttonOrder;
		}
	}
	public int fixedChattingDetailInfo
	{
		get
		{
			return _fixedChattingDetailInfo;
		}
	}
	public string buttonString
	{
		get
		{
			return _buttonString;
		}
	}
	#endregion

	public void ChangeLocalizeData(List<string> localizeString)
	{
		// Button text takes the first localized column; other columns are not applied.
		_buttonString = localizeString[0];
	}
}

class TableFixedChatting : TableSingleton<TableFixedChatting> {

	private LocalizingNations _localize;
	
	private Dictionary<int, List<string> > _stringSheet = new Dictionary<int, List<string> > ();
	private Dictionary<int, TableFixedChattingData> _sheet = new Dictionary<int, TableFixedChattingData>();

	public TableFixedChatting()
	{
		string filePath = @"tabledata/1701_FixedChatting";

		TextAsset newData = ResourceLoader.LoadResource<TextAsset>(filePath, true);

		string[] lineData = newData.text.Split('\n');
		// Skips the header line, strips '\r', and ignores lines with at most one cell.
		for (int i = 1; i < lineData.Length; ++i) {

			String[] line = lineData[i].Split('\r');

			String[] cellData = line[0].Split('\t');

			if(cellData.Length <= 1)
				continue;

			TableFixedChattingData data = new TableFixedChattingData(cellData);

			// A repeated number throws from Add.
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

	public static TableFixedChattingData GetData(int tableNo)
	{
		// Returns null for an unknown number.
		if(!instance._sheet.ContainsKey(tableNo))
			return null;

		return instance._sheet[tableNo];
	}

	public static Dictionary<int, TableFixedChattingData> GetSheet()
	{
		return instance._sheet;
	}

	// no = int
	public static int GetNo(int tableNo)
	{
		// The check only logs; the indexer still throws for an unknown number.
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].no;
	}

	// fixedChattingType = FixedChattingType
	public static FixedChattingType GetFixedChattingType(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].fixedChattingType;
	}

	// buttonOrder = int
	public static int GetButtonOrder(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].buttonOrder;
	}

	// fixedChattingDetailInfo = int
	public static int GetFixedChattingDetailInfo(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].fixedChattingDetailInfo;
	}

	// buttonString = string
	public static string GetButtonString(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		// Reloads when the language has changed, so the returned text matches the current
		// language.
		if(instance.localize != StringTableLoader.instance.localizing)
		{
			instance.ReloadStringSheet(StringTableLoader.instance.localizing);
		}
		return instance._sheet[tableNo].buttonString;
	}

	#endregion

	public void ReloadStringSheet(LocalizingNations nation)
	{
		// Skips all work when this language is already loaded.
		if(_localize == nation)
			return;

		_localize = nation;

		// Cleared so Add below cannot hit keys left from the previous language.
		_stringSheet.Clear();

		string filePath = @"tabledatalocalize/1701_FixedChatting_" + nation.ToString();

		TextAsset newData = ResourceLoader.LoadResource<TextAsset>(filePath, true);

		string[] lineData = newData.text.Split('\n');
		for (int i = 1; i < lineData.Length; ++i) {

			String[] line = lineData[i].Split('\r');

			String[] cellData = line[0].Split('\t');

			if(cellData.Length <= 1)
				continue;

			int key = 0;

			try {
				// A bad first cell is logged with its line index and only that row is skipped.
				key = Convert.ToInt32(cellData[0]);
			} catch(Exception e) {
				Debug.LogError("[TableFixedChattingData] Exception, Message = " + e.Message + " Line = " + i);
				continue;
			}

			List<string> handler = new List<string>();

			// Turns a written backslash-n into a real line break.
			for(int j = 1; j < cellData.Length; ++j)
				handler.Add(cellData[j].Replace("\\n", "\n"));

			_stringSheet.Add(key, handler);

			// The number must exist in the base sheet or the indexer throws mid-load.
			_sheet[key].ChangeLocalizeData(handler);
		}
	}
}

} // namespace QUADABEX
