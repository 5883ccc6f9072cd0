/*
 * Loads the event control table from a tab-separated text resource into a dictionary keyed by the
 * first-column number; each row gives an event condition type and a contents type. The constructor
 * parses every data row through TableEventControlData, and the static getters read that dictionary
 * through the singleton instance. Nothing here loads localized text, so _localize keeps its
 * default value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {

public class TableEventControlData {

	protected int _no;
	protected EventConditionType _eventConditionType;
	protected ContentsOnType _contentsOnType;

	/// <summary>
	/// TableEventControlData
	/// </summary>
	public TableEventControlData(string[] splitData)	{
		_no = Convert.ToInt32(splitData[0]);
		// Integer codes are cast straight to the enums, so a code with no named member is still
		// stored without error.
		_eventConditionType = (EventConditionType)Convert.ToInt32(splitData[1]);
		_contentsOnType = (ContentsOnType)Convert.ToInt32(splitData[2]);
	}

	#region Properties

	public int no
	{
		get
		{
			return _no;
		}
	}
	public EventConditionType eventConditionType
	{
		get
		{
			return _eventConditionType;
		}
	}
	public ContentsOnType contentsOnType
	{
		get
		{
			return _contentsOnType;
		}
	}
	#endregion
}

class TableEventControl : TableSingleton<TableEventControl> {

	private LocalizingNations _localize;
	
	private Dictionary<int, TableEventControlData> _sheet = new Dictionary<int, TableEventControlData>();

	public TableEventControl()
	{
		string filePath = @"tabledata/1102_EventControl";

		TextAsset newData = ResourceLoader.LoadResource<TextAsset>(filePath, true);

		string[] lineData = newData.text.Split('\n');
		for (int i = 1; i < lineData.Length; ++i) {

			String[] line = lineData[i].Split('\r');

			String[] cellData = line[0].Split('\t');

			if(cellData.Length <= 1)
				continue;

			TableEventControlData data = new TableEventControlData(cellData);

			// Add throws on a repeated row number and stops construction.
			_sheet.Add(data.no, data);
		}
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

	public static TableEventControlData GetData(int tableNo)
	{
		// An unknown number gives null here.
		if(!instance._sheet.ContainsKey(tableNo))
			return null;

		return instance._sheet[tableNo];
	}

	public static Dictionary<int, TableEventControlData> GetSheet()
	{
		return instance._sheet;
	}

	// no = int
	public static int GetNo(int tableNo)
	{
		// A missing key is only logged; the indexer still throws KeyNotFoundException, unlike
		// GetData.
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].no;
	}

	// eventConditionType = EventConditionType
	public static EventConditionType GetEventConditionType(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].eventConditionType;
	}

	// contentsOnType = ContentsOnType
	public static ContentsOnType GetContentsOnType(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].contentsOnType;
	}

	#endregion
}

} // namespace QUADABEX
