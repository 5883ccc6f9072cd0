using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX {
	/// <summary>
	/// TableQuestDetailDataDL 클래스.
	/// 
	/// 각 필드에 대한 정보는 602_QuestDetail_Localize.TXT 파일 참조
	/// </summary>
	public class TableQuestDetailData
	{
		protected int _no;
		protected string _questTitle;
		protected int _questLinkTableNo;
		protected int _questCount;
		protected QuestTargetPath _questTargetPath;
		protected int _questClearExp;
		protected string _imageRoute;
		protected List<string> _itemImageNameList = new List<string>();
		protected List<string> _imageStringColorList = new List<string>();
		protected List<int> _itemCodeList = new List<int>();
		protected List<int> _questRewardCountList = new List<int>();
		protected string _questExplanation;

		/// <summary>
		/// TableQuestDetailDataDLData 클래스 생성자. 테이블 파일을 읽을 때 초기화 용
		/// </summary>
		/// <param name="splitData">StringTable 파일로부터 해당 Row를 스플릿한 String Array</param>
		public TableQuestDetailData(string[] splitData)
		{
			// Every row needs at least 20 tab-separated fields (indexes 0 to 19); a shorter row
			// throws IndexOutOfRangeException and stops the table load.
			_no = System.Convert.ToInt32(splitData[0]);
			_questTitle = splitData[1];
			_questLinkTableNo = System.Convert.ToInt32(splitData[2]);
			_questCount = System.Convert.ToInt32(splitData[3]);
			_questTargetPath = (QuestTargetPath)System.Convert.ToInt32(splitData[4]);
			_questClearExp = System.Convert.ToInt32(splitData[5]);
			_imageRoute = splitData[6];
			// Fields 7 to 18 hold three reward slots of four fields each: image, color, item code
			// and count. A field set to "-1" is left out of its list.
			if (splitData[7] != "-1") _itemImageNameList.Add(splitData[7]);
			// Each list skips "-1" on its own, so a slot with only some "-1" fields leaves the
			// four lists different in length, and the same order index may then point to different
			// slots.
			if (splitData[8] != "-1") _imageStringColorList.Add(splitData[8]);
			if (splitData[9] != "-1") _itemCodeList.Add(System.Convert.ToInt32(splitData[9]));
			if (splitData[10] != "-1") _questRewardCountList.Add(System.Convert.ToInt32(splitData[10]));
			if (splitData[11] != "-1") _itemImageNameList.Add(splitData[11]);
			if (splitData[12] != "-1") _imageStringColorList.Add(splitData[12]);
			if (splitData[13] != "-1") _itemCodeList.Add(System.Convert.ToInt32(splitData[13]));
			if (splitData[14] != "-1") _questRewardCountList.Add(System.Convert.ToInt32(splitData[14]));
			if (splitData[15] != "-1") _itemImageNameList.Add(splitData[15]);
			if (splitData[16] != "-1") _imageStringColorList.Add(splitData[16]);
			if (splitData[17] != "-1") _itemCodeList.Add(System.Convert.ToInt32(splitData[17]));
			if (splitData[18] != "-1") _questRewardCountList.Add(System.Convert.ToInt32(splitData[18]));
			_questExplanation = splitData[19];
		}

		/// <summary>
		/// 테이블 번호
		/// </summary>
		public int no
		{
			get { return _no; }
		}

		/// <summary>
		/// 퀘스트 제목
		/// </summary>
		public string questTitle
		{
			get { return _questTitle; }
		}

		/// <summary>
		/// 퀘스트 세부 테이블 번호 링크
		/// </summary>
		public int questLinkTableNo
		{
			get { return _questLinkTableNo; }
		}

		/// <summary>
		/// 목표 카운트
		/// </summary>
		public int questCount
		{
			get { return _questCount; }
		}

		/// <summary>
		/// 보상 표시 경로 타입
		/// </summary>
		public QuestTargetPath questTargetPath
		{
			get { return _questTargetPath; }
		}

		/// <summary>
		/// 퀘스트 완료 경험치
		/// </summary>
		public int questClearExp
		{
			get { return _questClearExp; }
		}

		/// <summary>
		/// 이미지 경로
		/// </summary>
		public string imageRoute
		{
			get { return _imageRoute; }
		}

		/// <summary>
		/// 보상 이미지 이름
		/// </summary>
		public List<string> itemImageNameList
		{
			get { return _itemImageNameList; }
		}

		/// <summary>
		/// 아이템 이미지 컬러
		/// </summary>
		public List<string> imageStringColorList
		{
			get { return _imageStringColorList; }
		}

		/// <summary>
		/// 아이템 코드
		/// </summary>
		public List<int> itemCodeList
		{
			get { return _itemCodeList; }
		}

		/// <summary>
		/// 보상 카운트
		/// </summary>
		public List<int> questRewardCountList
		{
			get { return _questRewardCountList; }
		}

		/// <summary>
		/// 퀘스트 설명
		/// </summary>
		public string questExplanation
		{
			get { return _questExplanation; }
		}


		/// <summary>
		/// 다른 언어로 교체할 때 사용
		/// </summary>
		/// <param name="localizeString">StringTable 파일로부터 해당 Row를 스플릿한 String Array</param>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			// The localize row must hold at least two fields after the key; index 0 is the title
			// and index 1 the explanation. Other fields are ignored.
			_questTitle = localizeString[0];
			_questExplanation = localizeString[1];
		}


	}

	/// <summary>
	/// TableQuestDetailDataDL 클래스.
	/// 
	/// 각 필드에 대한 정보는 602_QuestDetail_Localize.TXT 파일 참조
	/// </summary>
	internal class TableQuestDetail : TableSingleton<TableQuestDetail>
	{
		private LocalizingNations _localize;
		private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		private Dictionary<int, TableQuestDetailData> _sheet = new Dictionary<int, TableQuestDetailData>();

		/// <summary>
		/// TableQuestDetailDataDL 클래스 생성자
		/// </summary>
		public TableQuestDetail()
		{
			//Default 언어는 KR로 세팅 한다
			string resourcePath = "tabledata/602_QuestDetail";
			// This loads the same way as TableQuest: the header line is skipped, CR is stripped,
			// and lines with one field or fewer are ignored.
			TextAsset tableData = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

			string[] tableLines = tableData.text.Split('\n');

			for (int i = 1; i < tableLines.Length; i++ )
			{
				string[] tableString = tableLines[i].Split('\r');
				string[] splitString = tableString[0].Split('\t');

				if (splitString.Length <= 1)
					continue;

				TableQuestDetailData newData = new TableQuestDetailData(splitString);
				// A repeated no throws here and stops the detail table from loading.
				_sheet.Add(newData.no, newData);
			}

			// Titles and explanations come from the current language's localize file, which
			// replaces the text from the base table.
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
		/// 테이블 번호(no)로 데이터를 찾아내 TableQuestDetailDataDLData 클래스를 반환한다. 데이터가 없을 경우에는 null을 반환
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 TableQuestDetailDataDLData</returns>
		public static TableQuestDetailData GetData(int tableNo)
		{
			// An unknown number returns null here, while the getters below log an error and then
			// throw KeyNotFoundException.
			if (!instance._sheet.ContainsKey(tableNo))
				return null;

			return instance._sheet[tableNo];
		}

		/// <summary>
		/// 테이플 전체를 반환한다.
		/// </summary>
		/// <returns>테이블 전체를 Dictionary</returns>
		public static Dictionary<int, TableQuestDetailData> GetSheet()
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
		/// 테이블 번호(no)로 데이터를 찾아 questTitle를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 questTitle</returns>
		public static string GetQuestTitle(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			// A language switch is picked up lazily, on the first title or explanation request
			// after the change.
			if (instance.localize != StringTableLoader.instance.localizing)
				instance.ReloadStringSheet(StringTableLoader.instance.localizing);

			return instance._sheet[tableNo].questTitle;
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 questLinkTableNo를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 questLinkTableNo</returns>
		public static int GetQuestLinkTableNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].questLinkTableNo;
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 questCount를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 questCount</returns>
		public static int GetQuestCount(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].questCount;
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 questTargetPath를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 questTargetPath</returns>
		public static QuestTargetPath GetQuestTargetPath(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].questTargetPath;
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 questClearExp를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 questClearExp</returns>
		public static int GetQuestClearExp(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].questClearExp;
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 imageRoute를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 imageRoute</returns>
		public static string GetImageRoute(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].imageRoute;
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 itemImageNameList를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 itemImageNameList</returns>
		public static List<string> GetItemImageNameList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].itemImageNameList;
		}

		public static string GetItemImageNameByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			// order indexes only the slots that were kept. For example, if slot 1 was all "-1",
			// order 0 means slot 2, and order 2 throws ArgumentOutOfRangeException.
			return instance._sheet[tableNo].itemImageNameList[order];
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 imageStringColorList를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 imageStringColorList</returns>
		public static List<string> GetImageStringColorList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].imageStringColorList;
		}

		public static string GetImageStringColorByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].imageStringColorList[order];
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 itemCodeList를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 itemCodeList</returns>
		public static List<int> GetItemCodeList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].itemCodeList;
		}

		public static int GetItemCodeByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].itemCodeList[order];
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 questRewardCountList를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 questRewardCountList</returns>
		public static List<int> GetQuestRewardCountList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].questRewardCountList;
		}

		public static int GetQuestRewardCountByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].questRewardCountList[order];
		}

		/// <summary>
		/// 테이블 번호(no)로 데이터를 찾아 questExplanation를 반환한다.
		/// </summary>
		/// <param name="tableNo">테이블 No</param>
		/// <returns>테이블 No에 해당되는 questExplanation</returns>
		public static string GetQuestExplanation(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
				Debug.LogError("The key is not valid : " + tableNo);

			// This is the same lazy reload as GetQuestTitle, so either getter can trigger it.
			if (instance.localize != StringTableLoader.instance.localizing)
				instance.ReloadStringSheet(StringTableLoader.instance.localizing);

			return instance._sheet[tableNo].questExplanation;
		}


		public void ReloadStringSheet(LocalizingNations nation)
		{
			// Calling again with the language already loaded does nothing.
			if (_localize == nation)
				return;

			// _localize is updated before the load, so a failed load is not retried for the same
			// language.
			_localize = nation;

			_stringSheet.Clear();

			string resourcePath = "tabledatalocalize/602_QuestDetail_" + nation.ToString();
			TextAsset stringData = ResourceLoader.LoadResource<TextAsset>(resourcePath, true);

			string[] stringLines = stringData.text.Split('\n');

			for (int i = 1; i < stringLines.Length; i++ )
			{
				string[] stringString = stringLines[i].Split('\r');
				string[] splitString = stringString[0].Split('\t');

				if (splitString.Length <= 1)
					continue;

				int key = 0;
				try {
					// A key that cannot be parsed is logged and its row skipped; the rest of the
					// file still applies.
					key = System.Convert.ToInt32(splitString[0]);
				} 
				catch (System.Exception e) {
					Debug.LogError("[TableQuestDetailData] Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}

				List<string> stringList = new List<string>();

				for (int j = 1; j < splitString.Length; j++)
					stringList.Add(splitString[j].Replace("\\n", "\n"));

				// A number repeated in the localize file throws here.
				_stringSheet.Add(key, stringList);

				// Each localized key must exist in the base detail table, or the indexer throws.
				_sheet[key].ChangeLocalizeData(stringList);
			}
		}

		// startDetailTableNo로부터 링크 걸린 테이블의 No끝까지 퀘스트 세부 카운트 리턴
		public static int GetQuestStepCount(int startDetailTableNo)
		{
			int i = 0;
			// A link to a number that is not in the table throws KeyNotFoundException, and a chain
			// that loops back on itself never ends.
			for (int checkDetailTableNo = startDetailTableNo; checkDetailTableNo != -1; checkDetailTableNo = GetQuestLinkTableNo(checkDetailTableNo))
				i++;

			return i;
		}
	}
}
