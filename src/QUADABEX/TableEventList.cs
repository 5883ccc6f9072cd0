/*
 * Reads the event list table from a tab-separated text resource and maps each row number to a
 * contents type and an event type. The constructor runs each data row through TableEventListData
 * and stores it by number. The static getters reach that dictionary through the singleton
 * instance, and no localized resource is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {

public class TableEventListData {

	protected int _no;
	protected ContentsOnType _contentsOnType;
	protected EventType _eventType;

	/// <summary>
	/// TableEventListData
	/// </summary>
	public TableEventListData(string[] splitData)	{
		_no = Convert.ToInt32(splitData[0]);
		// Columns 1 and 2 are integer codes cast to enums without a range check; a non-numeric
		// cell makes Convert.ToInt32 throw.
		_contentsOnType = (ContentsOnType)Convert.ToInt32(splitData[1]);
		_eventType = (EventType)Convert.ToInt32(splitData[2]);
	}

	#region Properties

	public int no
	{
		get
		{
			return _no;
		}
	}
	public ContentsOnType contentsOnType
	{
		get
		{
			return _contentsOnType;
		}
	}
	public EventType eventType
	{
		get
		{
			return _eventType;
		}
	}
	#endregion
}

class TableEventList : TableSingleton<TableEventList> {

	private LocalizingNations _localize;
	
	private Dictionary<int, TableEventListData> _sheet = new Dictionary<int, TableEventListData>();

	public TableEventList()
	{
		string filePath = @"tabledata/1104_EventList";

		TextAsset newData = ResourceLoader.LoadResource<TextAsset>(filePath, true);

		string[] lineData = newData.text.Split('\n');
		// Skips the header at index 0, strips '\r', and ignores lines that split into one cell or
		// fewer.
		for (int i = 1; i < lineData.Length; ++i) {

			String[] line = lineData[i].Split('\r');

			String[] cellData = line[0].Split('\t');

			if(cellData.Length <= 1)
				continue;

			TableEventListData data = new TableEventListData(cellData);

			// A repeated number makes Add throw.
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

	public static TableEventListData GetData(int tableNo)
	{
		// Returns null when the number is absent instead of throwing.
		if(!instance._sheet.ContainsKey(tableNo))
			return null;

		return instance._sheet[tableNo];
	}

	public static Dictionary<int, TableEventListData> GetSheet()
	{
		return instance._sheet;
	}

	// no = int
	public static int GetNo(int tableNo)
	{
		// Logs only; the following indexer throws for an unknown number.
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].no;
	}

	// contentsOnType = ContentsOnType
	public static ContentsOnType GetContentsOnType(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].contentsOnType;
	}

	// eventType = EventType
	public static EventType GetEventType(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].eventType;
	}

	#endregion
}

} // namespace QUADABEX
