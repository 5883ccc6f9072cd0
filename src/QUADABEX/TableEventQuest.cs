/*
 * Loads the event quest table from a tab-separated text resource into one TableEventQuestData per
 * row, keyed by its number. Each row holds a UI type, image and background resource names, an
 * event type, a linked quest number, a title, and start and end day and time values. Once the base
 * rows are stored, ReloadStringSheet reads the localized resource for the current language and
 * replaces each row's title. The title getter checks whether StringTableLoader's language has
 * changed and reloads first; every other getter returns the value as loaded. Because the localized
 * pass writes into entries by number, it depends on the base rows being present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {

public class TableEventQuestData {

	protected int _no;
	protected EventUIType _eventUIType;
	protected string _eventImageRoute;
	protected string _eventBackGround;
	protected string _eventDescriptionImage;
	protected EventType _eventType;
	protected int _questTableLink;
	protected string _eventTitleName;
	protected int _eventStartDay;
	protected int _eventStartTime;
	protected int _eventEndDay;
	protected int _eventEndTime;

	/// <summary>
	/// TableEventQuestData
	/// </summary>
	public TableEventQuestData(string[] splitData)	{
		// Expects at least twelve cells; every column except 2, 3, 4 and 7 must parse as an
		// integer, or Convert.ToInt32 throws and the table fails to load.
		_no = Convert.ToInt32(splitData[0]);
		_eventUIType = (EventUIType)Convert.ToInt32(splitData[1]);
		_eventImageRoute = splitData[2];
		_eventBackGround = splitData[3];
		_eventDescriptionImage = splitData[4];
		_eventType = (EventType)Convert.ToInt32(splitData[5]);
		_questTableLink = Convert.ToInt32(splitData[6]);
		_eventTitleName = splitData[7];
		// Day and time columns are stored as plain integers without validation; no date conversion
		// happens here.
		_eventStartDay = Convert.ToInt32(splitData[8]);
		_eventStartTime = Convert.ToInt32(splitData[9]);
		_eventEndDay = Convert.ToInt32(splitData[10]);
		_eventEndTime = Convert.ToInt32(splitData[11]);
	}

	#region Properties

	public int no
	{
		get
		{
			return _no;
		}
	}
	public EventUIType eventUIType
	{
		get
		{
			return _eventUIType;
		}
	}
	public string eventImageRoute
	{
		get
		{
			return _eventImageRoute;
		}
	}
	public string eventBackGround
	{
		get
		{
			return _eventBackGround;
		}
	}
	public string eventDescriptionImage
	{
		get
		{
			return _eventDescriptionImage;
		}
	}
	public EventType eventType
	{
		get
		{
			return _eventType;
		}
	}
	public int questTableLink
	{
		get
		{
			return _questTableLink;
		}
	}
	public string eventTitleName
	{
		get
		{
			return _eventTitleName;
		}
	}
	public int eventStartDay
	{
		get
		{
			return _eventStartDay;
		}
	}
	public int eventStartTime
	{
		get
		{
			return _eventStartTime;
		}
	}
	public int eventEndDay
	{
		get
		{
			return _eventEndDay;
		}
	}
	public int eventEndTime
	{
		get
		{
			return _eventEndTime;
		}
	}
	#endregion

	public void ChangeLocalizeData(List<string> localizeString)
	{
		// The title comes from the first localized column; later columns are not applied.
		_eventTitleName = localizeString[0];
	}
}

class TableEventQuest : TableSingleton<TableEventQuest> {

	private LocalizingNations _localize;
	
	/// <summary>
	/// Holds each row's localized cells by number for the language last loaded.
	/// </summary>
	private Dictionary<int, List<string> > _stringSheet = new Dictionary<int, List<string> > ();
	private Dictionary<int, TableEventQuestData> _sheet = new Dictionary<int, TableEventQuestData>();

	public TableEventQuest()
	{
		string filePath = @"tabledata/1105_EventQuest";

		TextAsset newData = ResourceLoader.LoadResource<TextAsset>(filePath, true);

		string[] lineData = newData.text.Split('\n');
		// Header at index 0 is skipped, '\r' is dropped, and rows with at most one cell are
		// ignored.
		for (int i = 1; i < lineData.Length; ++i) {

			String[] line = lineData[i].Split('\r');

			String[] cellData = line[0].Split('\t');

			if(cellData.Length <= 1)
				continue;

			TableEventQuestData data = new TableEventQuestData(cellData);

			// A duplicate number throws from Add and stops the load.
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

	public static TableEventQuestData GetData(int tableNo)
	{
		// Absent numbers yield null rather than an exception.
		if(!instance._sheet.ContainsKey(tableNo))
			return null;

		return instance._sheet[tableNo];
	}

	public static Dictionary<int, TableEventQuestData> GetSheet()
	{
		return instance._sheet;
	}

	// no = int
	public static int GetNo(int tableNo)
	{
		// Logs only; the indexer then throws for an unknown number.
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].no;
	}

	// eventUIType = EventUIType
	public static EventUIType GetEventUIType(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].eventUIType;
	}

	// eventImageRoute = string
	public static string GetEventImageRoute(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].eventImageRoute;
	}

	// eventBackGround = string
	public static string GetEventBackGround(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].eventBackGround;
	}

	// eventDescriptionImage = string
	public static string GetEventDescriptionImage(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].eventDescriptionImage;
	}

	// eventType = EventType
	public static EventType GetEventType(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].eventType;
	}

	// questTableLink = int
	public static int GetQuestTableLink(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].questTableLink;
	}

	// eventTitleName = string
	public static string GetEventTitleName(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		// Compares the loaded language with the current one, so a language switch takes effect on
		// the next title read.
		if(instance.localize != StringTableLoader.instance.localizing)
		{
			instance.ReloadStringSheet(StringTableLoader.instance.localizing);
		}
		return instance._sheet[tableNo].eventTitleName;
	}

	// eventStartDay = int
	public static int GetEventStartDay(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].eventStartDay;
	}

	// eventStartTime = int
	public static int GetEventStartTime(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].eventStartTime;
	}

	// eventEndDay = int
	public static int GetEventEndDay(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].eventEndDay;
	}

	// eventEndTime = int
	public static int GetEventEndTime(int tableNo)
	{
		if(!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);
		
		return instance._sheet[tableNo].eventEndTime;
	}

	#endregion

	public void ReloadStringSheet(LocalizingNations nation)
	{
		// Returns early when this language is already loaded, so repeated calls read nothing.
		if(_localize == nation)
			return;

		_localize = nation;

		// Cleared so Add below does not collide with keys from the previous language.
		_stringSheet.Clear();

		string filePath = @"tabledatalocalize/1105_EventQuest_" + nation.ToString();

		TextAsset newData = ResourceLoader.LoadResource<TextAsset>(filePath, true);

		string[] lineData = newData.text.Split('\n');
		for (int i = 1; i < lineData.Length; ++i) {

			String[] line = lineData[i].Split('\r');

			String[] cellData = line[0].Split('\t');

			if(cellData.Length <= 1)
				continue;

			int key = 0;

			try {
				// A non-integer first cell is logged with its line index and that row is skipped,
				// while the rest of the file is still read.
				key = Convert.ToInt32(cellData[0]);
			} catch(Exception e) {
				Debug.LogError("[TableEventQuestData] Exception, Message = " + e.Message + " Line = " + i);
				continue;
			}

			List<string> handler = new List<string>();

			// Converts a literal backslash-n in the sheet into a line break.
			for(int j = 1; j < cellData.Length; ++j)
				handler.Add(cellData[j].Replace("\\n", "\n"));

			_stringSheet.Add(key, handler);

			// A localized row whose number is missing from the base sheet throws here and leaves
			// the rest of that file unread.
			_sheet[key].ChangeLocalizeData(handler);
		}
	}
}

} // namespace QUADABEX
