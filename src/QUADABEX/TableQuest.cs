using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
/// <summary>
/// TableQuestDataDL 클래스.
/// 
/// 각 필드에 대한 정보는 601_Quest_Localize.TXT 파일 참조
/// </summary>
internal class TableQuest : TableSingleton<TableQuest>
{
	private LocalizingNations _localize;
	private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
	private Dictionary<int, TableQuestData> _sheet = new Dictionary<int, TableQuestData>();

	/// <summary>
	/// TableQuestDataDL 클래스 생성자
	/// </summary>
	public TableQuest()
	{
		//Default 언어는 KR로 세팅 한다
		string resourcePath = "tabledata/601_Quest";
		TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

		// Rows are split on '\n' and any '\r' is cut off afterwards, so the table loads the same
		// with LF or CRLF line endings.
		string[] tableLines = tableData.text.Split('\n');

		// The loop starts at 1 because the first line is a header row and is never parsed as data.
		for (int i = 1; i < tableLines.Length; i++ )
		{
			string[] tableString = tableLines[i].Split('\r');
			string[] splitString = tableString[0].Split('\t');

			// A blank line or a trailing newline splits into a single field, so it is skipped
			// instead of being handed to the row constructor.
			if (splitString.Length <= 1)
				continue;

			TableQuestData newData = new TableQuestData(splitString);
			// Dictionary.Add throws on a repeated no, so two rows sharing a number stop the whole
			// table from loading.
			_sheet.Add(newData.no, newData);
		}

		// The localized text is applied once here, so the titles come from the current language
		// right after construction.
		ReloadStringSheet(StringTableLoader.instance.localizing);
	}

	/// <summary>
	/// _sheet의 크기를 반환
	/// </summary>
	/// <returns></returns>
	public static int GetTableCount()
	{
		return instance._sheet.Count;
	}

	public LocalizingNations localize
	{
		get
		{
			return _localize;
		}
	}

	/// <summary>
	/// 테이블 번호(no)로 데이터를 찾아내 TableQuestDataDLData 클래스를 반환한다. 데이터가 없을 경우에는 null을 반환
	/// </summary>
	/// <param name="tableNo">테이블 No</param>
	/// <returns>테이블 No에 해당되는 TableQuestDataDLData</returns>
	public static TableQuestData GetData(int tableNo)
	{
		// This is the only lookup in the class that returns null for an unknown number; the
		// getters below log an error and then throw KeyNotFoundException.
		if (!instance._sheet.ContainsKey(tableNo))
			return null;

		return instance._sheet[tableNo];
	}

	/// <summary>
	/// 테이플 전체를 반환한다.
	/// </summary>
	/// <returns>테이블 전체를 Dictionary</returns>
	public static Dictionary<int, TableQuestData> GetSheet()
	{
		return instance._sheet;
	}

	/// <summary>
	/// 테이블 번호(no)로 데이터를 찾아 no를 반환한다.
	/// </summary>
	/// <param name="tableNo">테이블 No</param>
	/// <returns>테이블 No에 해당되는 no</returns>
	public static int GetNo(int tableNo)
	{
		if (!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);

		return instance._sheet[tableNo].no;
	}

	/// <summary>
	/// 테이블 번호(no)로 데이터를 찾아 questType를 반환한다.
	/// </summary>
	/// <param name="tableNo">테이블 No</param>
	/// <returns>테이블 No에 해당되는 questType</returns>
	public static QuestType GetQuestType(int tableNo)
	{
		if (!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);

		return instance._sheet[tableNo].questType;
	}

	/// <summary>
	/// 테이블 번호(no)로 데이터를 찾아 questTitle를 반환한다.
	/// </summary>
	/// <param name="tableNo">테이블 No</param>
	/// <returns>테이블 No에 해당되는 questTitle</returns>
	public static string GetQuestTitle(int tableNo)
	{
		if (!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);

		// The language is checked before the title is read, so a language switch made after the
		// table loaded still shows the new text.
		if (instance.localize != StringTableLoader.instance.localizing)
			instance.ReloadStringSheet(StringTableLoader.instance.localizing);

		return instance._sheet[tableNo].questTitle;
	}

	/// <summary>
	/// 테이블 번호(no)로 데이터를 찾아 beginDetailNo를 반환한다.
	/// </summary>
	/// <param name="tableNo">테이블 No</param>
	/// <returns>테이블 No에 해당되는 beginDetailNo</returns>
	public static int GetBeginDetailNo(int tableNo)
	{
		if (!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);

		return instance._sheet[tableNo].beginDetailNo;
	}

	/// <summary>
	/// 테이블 번호(no)로 데이터를 찾아 questCountReset를 반환한다.
	/// </summary>
	/// <param name="tableNo">테이블 No</param>
	/// <returns>테이블 No에 해당되는 questCountReset</returns>
	public static QuestCountResetType GetQuestCountReset(int tableNo)
	{
		if (!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);

		return instance._sheet[tableNo].questCountReset;
	}

	/// <summary>
	/// 테이블 번호(no)로 데이터를 찾아 questTargetType를 반환한다.
	/// </summary>
	/// <param name="tableNo">테이블 No</param>
	/// <returns>테이블 No에 해당되는 questTargetType</returns>
	public static QuestTargetType GetQuestTargetType(int tableNo)
	{
		if (!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);

		return instance._sheet[tableNo].questTargetType;
	}

	/// <summary>
	/// 테이블 번호(no)로 데이터를 찾아 repeatType를 반환한다.
	/// </summary>
	/// <param name="tableNo">테이블 No</param>
	/// <returns>테이블 No에 해당되는 repeatType</returns>
	public static RepeatType GetRepeatType(int tableNo)
	{
		if (!instance._sheet.ContainsKey(tableNo))
			Debug.LogError("The key is not valid : " + tableNo);

		return instance._sheet[tableNo].repeatType;
	}



	public void ReloadStringSheet(LocalizingNations nation)
	{
		// Reloading the same language returns at once, which makes repeated calls from the getters
		// cheap.
		if (_localize == nation)
			return;

		// _localize is set before the file is read, so if the load throws partway, later calls
		// will not retry this language.
		_localize = nation;

		_stringSheet.Clear();

		// The resource name is the table prefix plus the enum name, so each LocalizingNations
		// value needs a matching file under tabledatalocalize.
		string resourcePath = "tabledatalocalize/601_Quest_" + nation.ToString();
		TextAsset stringData = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

		string[] stringLines = stringData.text.Split('\n');

		for (int i = 1; i < stringLines.Length; i++ )
		{
			string[] stringString = stringLines[i].Split('\r');
			string[] splitString = stringString[0].Split('\t');

			if (splitString.Length <= 1)
				continue;

			int key = 0;
			// A row whose first field is not a number is logged with its line index and skipped,
			// and the other rows still load.
			try {
				key = System.Convert.ToInt32(splitString[0]);
			} 
			catch (System.Exception e) {
				Debug.LogError("[TableQuestData] Exception, Message = " + e.Message + " Line = " + i);
				continue;
			}

			List<string> stringList = new List<string>();

			for (int j = 1; j < splitString.Length; j++)
				stringList.Add(splitString[j].Replace("\\n", "\n"));

			// Adding a number that already appears in the same localize file throws, because
			// _stringSheet was cleared only once before the loop.
			_stringSheet.Add(key, stringList);

			// The key must already exist in _sheet, or the indexer throws KeyNotFoundException.
			_sheet[key].ChangeLocalizeData(stringList);
		}
	}
}
}
