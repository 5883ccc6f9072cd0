/*
 * Loads the ladder tier table from a tab-separated text resource into a dictionary keyed by each
 * row's number. It then writes the text from the string file for the language StringTableLoader
 * currently reports into those same rows. The constructor parses the base file first and then
 * calls ReloadStringSheet. The static getters all read through the shared instance and look a row
 * up by table number. GetTierNameString and GetLobbyResourceName first compare the cached language
 * with the loader's current one and reload the string file when they differ, so those two follow a
 * language switch while the other getters return stored row fields directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 래더 티어
/// </summary>
namespace QUADABEX
{
	class TableLadderTier : TableSingleton<TableLadderTier>
	{
		/// <summary>
		/// Language whose string file was last applied. It starts at the enum's default value, and
		/// ReloadStringSheet only reads a file when the requested language differs from it.
		/// </summary>
		LocalizingNations _localize;
		/// <summary>
		/// Localized cells per row number from the last string file read, cleared and refilled on
		/// each reload.
		/// </summary>
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
		/// <summary>
		/// Base table rows keyed by their no field. The string reload writes localized text into
		/// these same row objects rather than replacing them.
		/// </summary>
		Dictionary<int, TableLadderTierData> _sheet = new Dictionary<int, TableLadderTierData>();

		public TableLadderTier()
		{
			string path = "tabledata/301_LadderTier";
			TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] strLine = textAsset.text.Split('\n');
			// The loop starts at 1, so the first line of the file is never parsed. Splitting on
			// '\n' and then keeping only the text before any '\r' handles both LF and CRLF line
			// endings.
			for (int i = 1; i < strLine.Length; i++)
			{
				string[] strCol = strLine[i].Split('\r');
				string[] strCell = strCol[0].Split('\t');
				// A line with one or fewer tab cells is skipped. For example, the empty line after
				// a final newline splits into a single empty cell.
				if (strCell.Length <= 1)
				{
					continue;
				}
				TableLadderTierData tableLadderTierData = new TableLadderTierData(strCell);
				// Dictionary.Add throws ArgumentException when two rows share the same no value,
				// which aborts the whole constructor.
				_sheet.Add(tableLadderTierData.no, tableLadderTierData);
			}
			// This must run after the base rows exist, because the reload looks each string row up
			// in _sheet and writes into it.
			ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
		}

		/// <summary>
		/// The localized getters compare this with the loader's current language to decide whether
		/// to reload.
		/// </summary>
		public LocalizingNations localize => _localize;

		/// <summary>
		/// Counts rows in the base sheet, not rows in the string file.
		/// </summary>
		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		/// <summary>
		/// Unlike the field getters below, this returns null for an unknown table number instead of
		/// logging, so callers can test whether a row exists first.
		/// </summary>
		public static TableLadderTierData GetData(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				return null;
			}
			return instance._sheet[tableNo];
		}

		/// <summary>
		/// Returns the live dictionary, not a copy, so adding or removing entries changes what
		/// every getter sees.
		/// </summary>
		public static Dictionary<int, TableLadderTierData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// 티어
		/// </summary>
		public static int GetNo(int tableNo)
		{
			// This is the pattern shared by the field getters: an unknown table number is only
			// logged, and the dictionary indexer on the return line then throws
			// KeyNotFoundException.
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].no;
		}

		/// <summary>
		/// 티어
		/// </summary>
		public static LadderTier GetLadderTier(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].ladderTier;
		}

		/// <summary>
		/// 티어이름_수식어
		/// </summary>
		public static string GetTierNameString(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			// The language is checked on every call. After a language switch, the first call
			// reloads the string file before returning the row's text.
			if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].tierNameString;
		}

		/// <summary>
		/// 해당 티어 진입에 필요한 래더 포인트
		/// </summary>
		public static int GetNeedLadderPoint(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].needLadderPoint;
		}

		/// <summary>
		/// 티어 강등을 위한 최소 래더 포인트
		/// </summary>
		public static int GetDemotionLadderPoint(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].demotionLadderPoint;
		}

		/// <summary>
		/// 로비 가이드케릭터 프리팹
		/// </summary>
		public static string GetLobbyGuideCharacter(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].lobbyGuideCharacter;
		}

		/// <summary>
		/// 보이스사운드
		/// </summary>
		public static string GetGuideCharacterSound(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].guideCharacterSound;
		}

		/// <summary>
		/// 프롤로그 시나리오 프리팹
		/// </summary>
		public static string GetScenarioPrefab(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].scenarioPrefab;
		}

		/// <summary>
		/// 로비 리소스 프리팹
		/// </summary>
		public static string GetLobbyResourcePrefab(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].lobbyResourcePrefab;
		}

		/// <summary>
		/// 리소스 이름
		/// </summary>
		public static string GetLobbyResourceName(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			// This is the same language check as in GetTierNameString. In this class, only these
			// two getters refresh localized text.
			if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
			{
				instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			}
			return instance._sheet[tableNo].lobbyResourceName;
		}

		/// <summary>
		/// 리소스 설명 아이콘
		/// </summary>
		public static string GetLobbyResourceIPIcon(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].lobbyResourceIPIcon;
		}

		/// <summary>
		/// 다이오라마 맵 리소스
		/// </summary>
		public static string GetDioramaMapResourceRoute(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].dioramaMapResourceRoute;
		}

		/// <summary>
		/// 다이오라마 맵 리소스
		/// </summary>
		public static string GetDioramaMapResourceName(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].dioramaMapResourceName;
		}

		/// <summary>
		/// 보상상자 판매 SHOP NO
		/// </summary>
		public static int GetRewardShopItemNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].rewardShopItemNo;
		}

		/// <summary>
		/// 보상 상자 구매에 필요한 포인트
		/// </summary>
		public static int GetNeedTilePointForReward(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].needTilePointForReward;
		}

		/// <summary>
		/// 승리시 타일포인트 보너스 비율
		/// </summary>
		public static int GetWinnerTileBonusRate(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].winnerTileBonusRate;
		}

		/// <summary>
		/// 성 UNIT NO
		/// </summary>
		public static int GetCastleUnitNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].castleUnitNo;
		}

		/// <summary>
		/// 수호신 UNIT NO
		/// </summary>
		public static int GetGuardianUnitNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].guardianUnitNo;
		}

		/// <summary>
		/// 카드판매 고정 데이터 리스트
		/// </summary>
		public static List<int> GetShopCardFixedDataList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].shopCardFixedDataList;
		}

		/// <summary>
		/// 카드판매 고정 데이터
		/// </summary>
		public static int GetShopCardFixedDataByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			// order is a zero-based index into the row's list. A value outside 0 to Count - 1
			// throws ArgumentOutOfRangeException, after any missing-key log above.
			return instance._sheet[tableNo].shopCardFixedDataList[order];
		}

		/// <summary>
		/// 전투카드 판매 고정 데이터 리스트
		/// </summary>
		public static List<int> GetShopBoosterFixedDataList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].shopBoosterFixedDataList;
		}

		/// <summary>
		/// 전투카드 판매 고정 데이터
		/// </summary>
		public static int GetShopBoosterFixedDataByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].shopBoosterFixedDataList[order];
		}

		/// <summary>
		/// 보상 상자 고정 수량 증가 리스트
		/// </summary>
		public static List<int> GetFixedDataIncreaseList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].fixedDataIncreaseList;
		}

		/// <summary>
		/// 보상 상자 고정 수량 증가
		/// </summary>
		public static int GetFixedDataIncreaseByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].fixedDataIncreaseList[order];
		}

		/// <summary>
		/// 사탕판매 고정 데이터 리스트
		/// </summary>
		public static List<int> GetShopCandyFixedDataList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].shopCandyFixedDataList;
		}

		/// <summary>
		/// 사탕판매 고정 데이터
		/// </summary>
		public static int GetShopCandyFixedDataByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].shopCandyFixedDataList[order];
		}

		/// <summary>
		/// 머니 판매 고정 데이터 리스트
		/// </summary>
		public static List<int> GetShopGoldFixedDataList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].shopGoldFixedDataList;
		}

		/// <summary>
		/// 머니 판매 고정 데이터
		/// </summary>
		public static int GetShopGoldFixedDataByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].shopGoldFixedDataList[order];
		}

		/// <summary>
		/// 버프 아이템 판매 고정 데이터 리스트
		/// </summary>
		public static List<int> GetShopBuffFixedDataList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].shopBuffFixedDataList;
		}

		/// <summary>
		/// 버프 아이템 판매 고정 데이터
		/// </summary>
		public static int GetShopBuffFixedDataByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].shopBuffFixedDataList[order];
		}

		/// <summary>
		/// 유저가 전투에 참여할 수 있는 유닛제한
		/// </summary>
		public static List<int> GetAppearUnitList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].appearUnitList;
		}

		/// <summary>
		/// 유저가 전투에 참여할 수 있는 유닛제한
		/// </summary>
		public static int GetAppearUnitByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].appearUnitList[order];
		}

		/// <summary>
		/// 다이오라마 방문자 카드
		/// </summary>
		public static List<int> GetDioramaCardListList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].dioramaCardListList;
		}

		/// <summary>
		/// 다이오라마 방문자 카드
		/// </summary>
		public static int GetDioramaCardListByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].dioramaCardListList[order];
		}

		/// <summary>
		/// 훈련소 점수계산
		/// </summary>
		public static List<int> GetTrainingAILinkList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].trainingAILinkList;
		}

		/// <summary>
		/// 훈련소 점수계산
		/// </summary>
		public static int GetTrainingAILinkByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].trainingAILinkList[order];
		}

		/// <summary>
		/// 연출 사운드
		/// </summary>
		public static List<int> GetSoundTableLinkList(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].soundTableLinkList;
		}

		/// <summary>
		/// 연출 사운드
		/// </summary>
		public static int GetSoundTableLinkByOrder(int tableNo, int order)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			return instance._sheet[tableNo].soundTableLinkList[order];
		}

		/// <summary>
		/// Applies the string file for the given language to the existing rows. Calling it again
		/// with the current language does nothing.
		/// </summary>
		public void ReloadStringSheet(LocalizingNations nation)
		{
			if (_localize != nation)
			{
				_localize = nation;
				// Cleared first so entries from the previous language do not remain; otherwise the
				// Add below would throw on keys that are already present.
				_stringSheet.Clear();
				// The resource name is the base table name plus the enum member's name, so each
				// language needs its own resource.
				string path = "tabledatalocalize/301_LadderTier_" + nation.ToString();
				TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
				string[] strLine = textAsset.text.Split('\n');
				// Skips the first line, as the constructor does.
				for (int i = 1; i < strLine.Length; i++)
				{
					string[] strCol = strLine[i].Split('\r');
					string[] strCell = strCol[0].Split('\t');
					if (strCell.Length <= 1)
					{
						continue;
					}
					int result = 0;
					// If the first cell is not an integer, the line is logged with its line index
					// and skipped, and ChangeLocalizeData is not called for it.
					try
					{
						result = Convert.ToInt32(strCell[0]);
					}
					catch (Exception ex)
					{
						Debug.LogError("[TableLadderTierData] Exception, Message = " + ex.Message + " Line = " + i);
						continue;
					}
					List<string> list = new List<string>();
					for (int j = 1; j < strCell.Length; j++)
					{
						// Cells from column 1 onward become the row's strings in order. A
						// backslash followed by n, typed as two characters in the sheet, becomes a
						// real line break.
						list.Add(strCell[j].Replace("\\n", "\n"));
					}
					// Throws ArgumentException if the string file repeats a row number.
					_stringSheet.Add(result, list);
					// _sheet is indexed directly, so a row number that appears in the string file
					// but not in the base table throws KeyNotFoundException.
					_sheet[result].ChangeLocalizeData(list);
				}
			}
		}
	}
}
