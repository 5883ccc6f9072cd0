/*
 * Caches kingdom-battle data from server responses so other code can query it later: kingdom
 * records in a pooling dictionary, current and previous schedules by battle schedule type,
 * previous and current ranking info by kingdom number, kingdom reward records by kingdom number
 * and member reward records by user number. Each Set method converts an HTTPResponse array entry
 * by entry. An entry whose key is already stored is merged into the stored object with UpdateData.
 * The getters only read these tables, so they return null or false until the matching setter has
 * run. GetReceivAbleKingdomRankingInfoData needs the previous schedules, previous ranking info and
 * both reward tables loaded.
 */
namespace FENNODEX
{
	using System.Collections.Generic;
	
	public class KingdomDataPoolManager : GSingleton<KingdomDataPoolManager>
	{
		/// <summary>
		/// Passed to the pooling dictionary's constructor; how this count is applied is decided
		/// inside DataPoolingDictionary.
		/// </summary>
		private const int KINGDOM_DATA_MAX_COUNT = 10;
		
		private QUADABEX.DataPoolingDictionary<KingdomData> _kingdomDataPoolingDictionary = new QUADABEX.DataPoolingDictionary<KingdomData>(KINGDOM_DATA_MAX_COUNT);
		
		/// <summary>
		/// Current schedules keyed by battle schedule type; each list holds at most one entry per
		/// schedule no, in order of first appearance in the last response array.
		/// </summary>
		private Dictionary<QUADABEX.KingdomBattleScheduleType, List<KingdomScheduleData>> _kingdomScheduleDataListDictionary = new Dictionary<QUADABEX.KingdomBattleScheduleType, List<KingdomScheduleData>>();
		/// <summary>
		/// Same layout as the current schedule table, filled by SetKingdomPrevScheduleDataDictionay
		/// and read by the reward checks to see when a past round or season ended.
		/// </summary>
		private Dictionary<QUADABEX.KingdomBattleScheduleType, List<KingdomScheduleData>> _kingdomPrevScheduleDataListDictionary = new Dictionary<QUADABEX.KingdomBattleScheduleType, List<KingdomScheduleData>>();

		/// <summary>
		/// Ranking info keyed by kingdom number; within one kingdom's list each (schedule type,
		/// rankingNo) pair appears once.
		/// </summary>
		private Dictionary<ulong, List<KingdomRankingInfoData>> _previousKingdomRankingInfoDataListDictionary = new Dictionary<ulong, List<KingdomRankingInfoData>>();
		/// <summary>
		/// Same layout as the previous ranking table, filled from the current ranking responses.
		/// </summary>
		private Dictionary<ulong, List<KingdomRankingInfoData>> _currentKingdomRankingInfoDataListDictionary = new Dictionary<ulong, List<KingdomRankingInfoData>>();
		/// <summary>
		/// Kingdom reward records keyed by kingdom number, one per schedule type; its setter never
		/// clears it, so only ClearAllData empties it.
		/// </summary>
		private Dictionary<ulong, List<KingdomRankingRewardData>> _kingdomRankingRewardDataListDictionary = new Dictionary<ulong, List<KingdomRankingRewardData>>();
		/// <summary>
		/// Member reward records keyed by user number rather than kingdom number, also one per
		/// schedule type and also only emptied by ClearAllData.
		/// </summary>
		private Dictionary<ulong, List<KingdomRankingMemberRewardData>> _kingdomRankingMemberRewardDataListDictionary = new Dictionary<ulong, List<KingdomRankingMemberRewardData>>();



		/// <summary>
		/// Empties every table, including the two reward tables whose setters merge rather than
		/// replace.
		/// </summary>
		public void ClearAllData()
		{
			_kingdomDataPoolingDictionary.ClearData();
			_kingdomScheduleDataListDictionary.Clear();
			_kingdomPrevScheduleDataListDictionary.Clear();
			_previousKingdomRankingInfoDataListDictionary.Clear();
			_currentKingdomRankingInfoDataListDictionary.Clear();
			_kingdomRankingRewardDataListDictionary.Clear();
			_kingdomRankingMemberRewardDataListDictionary.Clear();
		}

		public void AddKingdomData(KingdomData kingdomData)
		{
			// A null record is ignored without a log.
			if (kingdomData == null)
			{
				return;
			}
			
			ulong kingdomNo = kingdomData.kingdomNo;
			// The locked flag marks the user's own kingdom and is computed once here, from the
			// user's kingdom number at the time of the call.
			bool isLocked = (kingdomNo == StorageUser.instance.userData.GetUserKingdomNo());

			_kingdomDataPoolingDictionary.AddData(kingdomNo, kingdomData, isLocked);
		}

		public void RemoveKingdomData(ulong kingdomNo)
		{	
			_kingdomDataPoolingDictionary.RemoveData(kingdomNo);
		}

		/// <summary>
		/// Returns whatever DataPoolingDictionary.GetData gives for the number; no fallback is
		/// added here.
		/// </summary>
		public KingdomData GetKingdomData(ulong kingdomNo)
		{
			return _kingdomDataPoolingDictionary.GetData(kingdomNo);
		}

		/// <summary>
		/// Rebuilds the current schedule table. A null array returns before the Clear, so the old
		/// contents stay; an empty array leaves the table empty.
		/// </summary>
		public void SetKingdomScheduleDataDictionay(HTTPResponse[] responseArray)
		{
			if (responseArray == null)
			{
				return;
			}

			_kingdomScheduleDataListDictionary.Clear();

			HTTPResponse response = null;
			KingdomScheduleData kingdomScheduleData = null;
			QUADABEX.KingdomBattleScheduleType kingdomBattleType = QUADABEX.KingdomBattleScheduleType.NONE;
			for (int i = 0; i < responseArray.Length; i++)
			{
				response = responseArray[i];
				kingdomScheduleData = KingdomScheduleData.ConvertToData(response);

				kingdomBattleType = kingdomScheduleData.battleScheduleType;
				if (_kingdomScheduleDataListDictionary.ContainsKey(kingdomBattleType) == false)
				{
					_kingdomScheduleDataListDictionary.Add(kingdomBattleType, new List<KingdomScheduleData>());
				}

				// Entries with the same schedule no are merged. Example: responses Round no 5,
				// Round no 6, Round no 5 give a Round list [5, 6], where the stored 5 is updated
				// from the third response and the third object is dropped.
				bool isContains = false;
				for (int j = 0; j < _kingdomScheduleDataListDictionary[kingdomBattleType].Count; j++)
				{
					if (_kingdomScheduleDataListDictionary[kingdomBattleType][j].no == kingdomScheduleData.no)
					{
						_kingdomScheduleDataListDictionary[kingdomBattleType][j].UpdateData(kingdomScheduleData);
						isContains = true;
						break;
					}
				}

				if (isContains == false)
				{
					// New entries are appended, so list order follows first appearance in the
					// response array; the first entry is what GetKingdomSchedule and
					// GetKingdomScheduleData report.
					_kingdomScheduleDataListDictionary[kingdomBattleType].Add(kingdomScheduleData);
				}
			}	
		}

		/// <summary>
		/// Reports the times of the first schedule stored for the type. Returns false when the type
		/// is absent or its list is empty, and true even when both time strings are empty, in which
		/// case both outs stay null.
		/// </summary>
		public bool GetKingdomSchedule(QUADABEX.KingdomBattleScheduleType kingdomBattleScheduleType, out System.DateTime? startTime, out System.DateTime? endTime)
		{
			startTime = null;
			endTime = null;
			if (_kingdomScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false)
			{
				QUADABEX.Debug.LogWarning("[KingdomDataPoolManager] GetKingdomSchedule, _kingdomScheduleDataListDictionary not contain type. type= " + kingdomBattleScheduleType.ToString());
				return false;
			}

			List<KingdomScheduleData> kingdomScheduleDataList = GetKingdomScheduleDataList(kingdomBattleScheduleType);
			if (kingdomScheduleDataList == null)
			{
				return false;
			}

			if (kingdomScheduleDataList.Count <= 0)
			{
				QUADABEX.Debug.LogWarning("[KingdomDataPoolManager] GetKingdomSchedule, _kingdomScheduleDataListDictionary[kingdomBattleScheduleType].Count <= 0. type= " + kingdomBattleScheduleType.ToString());
				return false;
			}

			KingdomScheduleData kingdomScheduleData = kingdomScheduleDataList[0];
			// Each time is converted only when its string is non-empty, so a missing end time
			// leaves endTime null instead of a default date.
			if (string.IsNullOrEmpty(kingdomScheduleData.startTime) == false)
			{
				startTime = Util.ConvertUnixTimeToDateTime(kingdomScheduleData.startTime);
			}

			if (string.IsNullOrEmpty(kingdomScheduleData.endTime) == false)
			{
				endTime = Util.ConvertUnixTimeToDateTime(kingdomScheduleData.endTime);
			}

			return true;
		}
		
		/// <summary>
		/// Picks the schedule whose no equals rankingNo, so schedule numbers and ranking numbers
		/// are compared directly. No empty-list check is made; an empty list just finds nothing and
		/// returns false.
		/// </summary>
		public bool GetKingdomSchedule(QUADABEX.KingdomBattleScheduleType kingdomBattleScheduleType, ulong rankingNo, out System.DateTime? startTime, out System.DateTime? endTime)
		{
			startTime = null;
			endTime = null;

			if (_kingdomScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false)
			{
				QUADABEX.Debug.LogWarning("[KingdomDataPoolManager] GetKingdomSchedule, _kingdomScheduleDataListDictionary not contain type. type= " + kingdomBattleScheduleType.ToString());
				return false;
			}

			List<KingdomScheduleData> kingdomScheduleDataList = GetKingdomScheduleDataList(kingdomBattleScheduleType);
			if (kingdomScheduleDataList == null)
			{
				return false;
			}

			KingdomScheduleData resultScheduleData = null;
			
			KingdomScheduleData scheduleData = null;
			for (int i = 0; i < kingdomScheduleDataList.Count; i++)
			{
				scheduleData = kingdomScheduleDataList[i];
				if (scheduleData.no == rankingNo)
				{
					resultScheduleData = scheduleData;
					break;
				}
			}
			
			if (resultScheduleData == null)
			{
				return false;
			}

			if (string.IsNullOrEmpty(resultScheduleData.startTime) == false)
			{
				startTime = Util.ConvertUnixTimeToDateTime(resultScheduleData.startTime);
			}

			if (string.IsNullOrEmpty(resultScheduleData.endTime) == false)
			{
				endTime = Util.ConvertUnixTimeToDateTime(resultScheduleData.endTime);
			}

			return true;
		}

		/// <summary>
		/// First schedule of the type, or null when the type is absent (after the warning from
		/// GetKingdomScheduleDataList) or its list is empty.
		/// </summary>
		public KingdomScheduleData GetKingdomScheduleData(QUADABEX.KingdomBattleScheduleType kingdomBattleScheduleType)
		{
			List<KingdomScheduleData> kingdomScheduleDataList = GetKingdomScheduleDataList(kingdomBattleScheduleType);
			if (kingdomScheduleDataList == null)
			{
				return null;
			}

			if (kingdomScheduleDataList.Count <= 0)
			{
				return null;
			}

			return kingdomScheduleDataList[0];
		}

		/// <summary>
		/// Returns the stored list by reference, so a caller that changes it changes the cache.
		/// </summary>
		public List<KingdomScheduleData> GetKingdomScheduleDataList(QUADABEX.KingdomBattleScheduleType kingdomBattleScheduleType)
		{
			if (_kingdomScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false)
			{
				QUADABEX.Debug.LogWarning("[KingdomDataPoolManager] GetKingdomScheduleDataList, _kingdomScheduleDataListDictionary not contain type. type= " + kingdomBattleScheduleType.ToString());
				return null;
			}

			return _kingdomScheduleDataListDictionary[kingdomBattleScheduleType];
		}

		/// <summary>
		/// Same rebuild-and-merge rules as SetKingdomScheduleDataDictionay, applied to the
		/// previous-schedule table.
		/// </summary>
		public void SetKingdomPrevScheduleDataDictionay(HTTPResponse[] responseArray)
		{
			if (responseArray == null)
			{
				return;
			}

			_kingdomPrevScheduleDataListDictionary.Clear();

			HTTPResponse response = null;
			KingdomScheduleData kingdomScheduleData = null;
			QUADABEX.KingdomBattleScheduleType kingdomBattleType = QUADABEX.KingdomBattleScheduleType.NONE;
			for (int i = 0; i < responseArray.Length; i++)
			{
				response = responseArray[i];
				kingdomScheduleData = KingdomScheduleData.ConvertToData(response);

				kingdomBattleType = kingdomScheduleData.battleScheduleType;
				if (_kingdomPrevScheduleDataListDictionary.ContainsKey(kingdomBattleType) == false)
				{
					_kingdomPrevScheduleDataListDictionary.Add(kingdomBattleType, new List<KingdomScheduleData>());
				}

				bool isContains = false;
				for (int j = 0; j < _kingdomPrevScheduleDataListDictionary[kingdomBattleType].Count; j++)
				{
					if (_kingdomPrevScheduleDataListDictionary[kingdomBattleType][j].no == kingdomScheduleData.no)
					{
						_kingdomPrevScheduleDataListDictionary[kingdomBattleType][j].UpdateData(kingdomScheduleData);
						isContains = true;
						break;
					}
				}

				if (isContains == false)
				{
					_kingdomPrevScheduleDataListDictionary[kingdomBattleType].Add(kingdomScheduleData);
				}
			}	
		}

		/// <summary>
		/// Previous-schedule counterpart of the rankingNo overload of GetKingdomSchedule; a missing
		/// type is logged with Debug.Log, not LogWarning.
		/// </summary>
		public bool GetPrevKingdomSchedule(QUADABEX.KingdomBattleScheduleType kingdomBattleScheduleType, ulong rankingNo, out System.DateTime? startTime, out System.DateTime? endTime)
		{
			startTime = null;
			endTime = null;

			if (_kingdomPrevScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false)
			{
				QUADABEX.Debug.Log("[KingdomDataPoolManager] GetPrevKingdomSchedule, _kingdomPrevScheduleDataListDictionary not contain type. type= " + kingdomBattleScheduleType.ToString());
				return false;
			}

			List<KingdomScheduleData> kingdomScheduleDataList = GetKingdomPrevScheduleDataList(kingdomBattleScheduleType);
			if (kingdomScheduleDataList == null)
			{
				return false;
			}

			KingdomScheduleData resultScheduleData = null;
			
			KingdomScheduleData scheduleData = null;
			for (int i = 0; i < kingdomScheduleDataList.Count; i++)
			{
				scheduleData = kingdomScheduleDataList[i];
				if (scheduleData.no == rankingNo)
				{
					resultScheduleData = scheduleData;
					break;
				}
			}
			
			if (resultScheduleData == null)
			{
				return false;
			}

			if (string.IsNullOrEmpty(resultScheduleData.startTime) == false)
			{
				startTime = Util.ConvertUnixTimeToDateTime(resultScheduleData.startTime);
			}

			if (string.IsNullOrEmpty(resultScheduleData.endTime) == false)
			{
				endTime = Util.ConvertUnixTimeToDateTime(resultScheduleData.endTime);
			}

			return true;
		}

		/// <summary>
		/// Also returns the stored list by reference.
		/// </summary>
		public List<KingdomScheduleData> GetKingdomPrevScheduleDataList(QUADABEX.KingdomBattleScheduleType kingdomBattleScheduleType)
		{
			if (_kingdomPrevScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false)
			{
				QUADABEX.Debug.LogWarning("[KingdomDataPoolManager] GetKingdomPrevScheduleDataList, _kingdomPrevScheduleDataListDictionary not contain type. type= " + kingdomBattleScheduleType.ToString());
				return null;
			}

			return _kingdomPrevScheduleDataListDictionary[kingdomBattleScheduleType];
		}

		/// <summary>
		/// Both public setters pass their field by ref to one shared routine, so the previous and
		/// current tables follow identical rules.
		/// </summary>
		public void SetPreviousKingdomRankingInfoDataListDictionary(HTTPResponse[] responseArray)
		{
			SetKingdomRankingInfoDataListDictionary(ref _previousKingdomRankingInfoDataListDictionary, responseArray);
		}

		public void SetCurrentKingdomRankingInfoDataListDictionary(HTTPResponse[] responseArray)
		{
			SetKingdomRankingInfoDataListDictionary(ref _currentKingdomRankingInfoDataListDictionary, responseArray);
		}

		/// <summary>
		/// Clears the given table, then groups converted ranking info by kingdom number. Two
		/// entries count as the same when both schedule type and rankingNo match; the later one is
		/// merged into the stored one. A null response array returns before the Clear, leaving old
		/// data.
		/// </summary>
		private void SetKingdomRankingInfoDataListDictionary(ref Dictionary<ulong, List<KingdomRankingInfoData>> kingdomRankingInfoDataListDictionary, HTTPResponse[] responseArray)
		{
			if (responseArray == null)
			{
				return;
			}

			if (kingdomRankingInfoDataListDictionary == null)
			{
				QUADABEX.Debug.LogWarning("[KingdomDataPoolManager] SetKingdomRankingInfoDataListDictionary, kingdomRankingInfoDataListDictionary is null.");
				return;
			}

			kingdomRankingInfoDataListDictionary.Clear();

			HTTPResponse response = null;
			KingdomRankingInfoData kingdomRankingInfoData = null;
			ulong kingdomNo = 0;
			for (int i = 0; i < responseArray.Length; i++)
			{
				response = responseArray[i];
				kingdomRankingInfoData = KingdomRankingInfoData.ConvertToData(response);
				kingdomNo = kingdomRankingInfoData.kingdomNo;
				if (kingdomRankingInfoDataListDictionary.ContainsKey(kingdomNo) == false)
				{
					kingdomRankingInfoDataListDictionary.Add(kingdomNo, new List<KingdomRankingInfoData>());
				}

				bool isContains = false;
				for (int j = 0; j < kingdomRankingInfoDataListDictionary[kingdomNo].Count; j++)
				{
					// Example: for one kingdom, (Round, 3), (Season, 3), (Round, 3) leave two
					// entries: Round 3, updated by the third response, and Season 3.
					if (kingdomRankingInfoDataListDictionary[kingdomNo][j].kingdomBattleScheduleType == kingdomRankingInfoData.kingdomBattleScheduleType &&
					    kingdomRankingInfoDataListDictionary[kingdomNo][j].rankingNo == kingdomRankingInfoData.rankingNo)
					{
						kingdomRankingInfoDataListDictionary[kingdomNo][j].UpdateData(kingdomRankingInfoData);
						isContains = true;
						break;
					}
				}

				if (isContains == false)
				{
					kingdomRankingInfoDataListDictionary[kingdomNo].Add(kingdomRankingInfoData);
				}
			}
		}

		/// <summary>
		/// Always passes rankingNo 0, so it returns the first stored previous entry of the type for
		/// the kingdom.
		/// </summary>
		public KingdomRankingInfoData GetPreviousKingdomRankingInfoDataByBattleScheduleType(ulong kingdomNo, QUADABEX.KingdomBattleScheduleType kingdomBattleScheduleType)
		{
			return GetKingdomRankingInfoDataByBattleScheduleType(kingdomNo, kingdomBattleScheduleType, ref _previousKingdomRankingInfoDataListDictionary);
		}

		public KingdomRankingInfoData GetCurrentKingdomRankingInfoDataByBattleScheduleType(ulong kingdomNo, QUADABEX.KingdomBattleScheduleType kingdomBattleScheduleType, ulong rankingNo = 0)
		{
			return GetKingdomRankingInfoDataByBattleScheduleType(kingdomNo, kingdomBattleScheduleType, ref _currentKingdomRankingInfoDataListDictionary, rankingNo);
		}
		
		/// <summary>
		/// Scans the kingdom's list in insertion order. rankingNo 0 matches any ranking, so the
		/// first entry of the type wins; otherwise type and rankingNo must both match. Example:
		/// list [(Round, 4), (Round, 5)] gives (Round, 4) for 0, (Round, 5) for 5 and null for 6.
		/// </summary>
		private KingdomRankingInfoData GetKingdomRankingInfoDataByBattleScheduleType(ulong kingdomNo, QUADABEX.KingdomBattleScheduleType kingdomBattleScheduleType, ref Dictionary<ulong, List<KingdomRankingInfoData>> kingdomRankingInfoDataListDictionary, ulong rankingNo = 0)
		{
			if (kingdomRankingInfoDataListDictionary == null)
			{
				QUADABEX.Debug.LogWarning("[KingdomDataPoolManager] GetKingdomRankingIndoDataByBattleScheduleType, kingdomRankingInfoDataListDictionary is null");
				return null;
			}

			// An unknown kingdom returns null without a log.
			if (kingdomRankingInfoDataListDictionary.ContainsKey(kingdomNo) == false)
			{
				return null;
			}

			KingdomRankingInfoData kingdomRankingInfoData = null;
			for (int i = 0; i < kingdomRankingInfoDataListDictionary[kingdomNo].Count; i++)
			{
				kingdomRankingInfoData = kingdomRankingInfoDataListDictionary[kingdomNo][i];
				if (kingdomRankingInfoData.kingdomBattleScheduleType == kingdomBattleScheduleType)
				{
					if (rankingNo == 0)
					{
						return kingdomRankingInfoData;
					}
					else if (kingdomRankingInfoData.rankingNo == rankingNo)
					{
						return kingdomRankingInfoData;
					}
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Merges into the kingdom reward table without clearing it, so records from earlier calls
		/// remain. A null array changes nothing.
		/// </summary>
		public void SetKingdomRankingRewardDataListDictionary(HTTPResponse[] responseArray)
		{
			if (responseArray == null)
			{
				return;
			}

			HTTPResponse response = null;
			KingdomRankingRewardData kingdomRankingRewardData = null;
			ulong kingdomNo = 0;
			for (int i = 0; i < responseArray.Length; i++)
			{
				response = responseArray[i];
				kingdomRankingRewardData = KingdomRankingRewardData.ConvertToData(response);
				kingdomNo = kingdomRankingRewardData.kingdomNo;
				if (_kingdomRankingRewardDataListDictionary.ContainsKey(kingdomNo) == false)
				{
					_kingdomRankingRewardDataListDictionary.Add(kingdomNo, new List<KingdomRankingRewardData>());
				}

				bool isContains = false;
				// Records are matched by schedule type only, so a later record of the same type
				// for the same kingdom updates the stored one whatever its ranking number.
				for (int j = 0; j < _kingdomRankingRewardDataListDictionary[kingdomNo].Count; j++)
				{
					if (_kingdomRankingRewardDataListDictionary[kingdomNo][j].kingdomBattleScheduleType == kingdomRankingRewardData.kingdomBattleScheduleType)
					{
						_kingdomRankingRewardDataListDictionary[kingdomNo][j].UpdateData(kingdomRankingRewardData);
						isContains = true;
						break;
					}
				}

				if (isContains == false)
				{
					_kingdomRankingRewardDataListDictionary[kingdomNo].Add(kingdomRankingRewardData);
				}
			}
		}
		
		/// <summary>
		/// Returns the kingdom's reward record for the type, or null. Its lastRankingNo is compared
		/// with a ranking's rankingNo by GetReceivAbleKingdomRankingInfoData to tell whether that
		/// ranking's reward was already taken.
		/// </summary>
		public KingdomRankingRewardData GetRankingRewardDataByKingdomBattleScheduleType(ulong kingdomNo, QUADABEX.KingdomBattleScheduleType kingdomBattleScheduleType)
		{
			if (_kingdomRankingRewardDataListDictionary == null)
			{
				return null;
			}

			if (_kingdomRankingRewardDataListDictionary.ContainsKey(kingdomNo) == false)
			{
				return null;
			}

			KingdomRankingRewardData kingdomRankingRewardData = null;
			for (int i = 0; i < _kingdomRankingRewardDataListDictionary[kingdomNo].Count; i++)
			{
				kingdomRankingRewardData = _kingdomRankingRewardDataListDictionary[kingdomNo][i];
				if (kingdomRankingRewardData.kingdomBattleScheduleType == kingdomBattleScheduleType)
				{
					return kingdomRankingRewardData;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Same merge rules as SetKingdomRankingRewardDataListDictionary, but grouped by each
		/// record's userNo.
		/// </summary>
		public void SetKingdomRankingMemberRewardDataListDictionary(HTTPResponse[] responseArray)
		{
			if (responseArray == null)
			{
				return;
			}

			HTTPResponse response = null;
			KingdomRankingMemberRewardData rankingMemberRewardData = null;
			ulong userNo = 0;
			for (int i = 0; i < responseArray.Length; i++)
			{
				response = responseArray[i];
				rankingMemberRewardData = KingdomRankingMemberRewardData.ConvertToData(response);
				userNo = rankingMemberRewardData.userNo;
				if (_kingdomRankingMemberRewardDataListDictionary.ContainsKey(userNo) == false)
				{
					_kingdomRankingMemberRewardDataListDictionary.Add(userNo, new List<KingdomRankingMemberRewardData>());
				}

				bool isContains = false;
				for (int j = 0; j < _kingdomRankingMemberRewardDataListDictionary[userNo].Count; j++)
				{
					if (_kingdomRankingMemberRewardDataListDictionary[userNo][j].kingdomBattleScheduleType == rankingMemberRewardData.kingdomBattleScheduleType)
					{
						_kingdomRankingMemberRewardDataListDictionary[userNo][j].UpdateData(rankingMemberRewardData);
						isContains = true;
						break;
					}
				}

				if (isContains == false)
				{
					_kingdomRankingMemberRewardDataListDictionary[userNo].Add(rankingMemberRewardData);
				}
			}
		}

		/// <summary>
		/// Per-user counterpart of GetRankingRewardDataByKingdomBattleScheduleType; null when the
		/// user or the type has no record.
		/// </summary>
		public KingdomRankingMemberRewardData GetRankingMemberRewardDataByKingdomBattleScheduleType(ulong userNo, QUADABEX.KingdomBattleScheduleType kingdomBattleScheduleType)
		{
			if (_kingdomRankingMemberRewardDataListDictionary == null)
			{
				return null;
			}

			if (_kingdomRankingMemberRewardDataListDictionary.ContainsKey(userNo) == false)
			{
				return null;
			}

			KingdomRankingMemberRewardData rankingMemberRewardData = null;
			for (int i = 0; i < _kingdomRankingMemberRewardDataListDictionary[userNo].Count; i++)
			{
				rankingMemberRewardData = _kingdomRankingMemberRewardDataListDictionary[userNo][i];
				if (rankingMemberRewardData.kingdomBattleScheduleType == kingdomBattleScheduleType)
				{
					return rankingMemberRewardData;
				}
			}
			
			return null;
		}

		/// <summary>
		/// Returns the first previous ranking whose reward is still unclaimed, checked in this
		/// order: kingdom Round, kingdom Season (only for a King), then member Round and member
		/// Season for any user. A ranking qualifies when a previous schedule with its rankingNo
		/// exists, has an end time later than the reference time, and either no reward record
		/// exists for the type or the record's lastRankingNo differs from the ranking's rankingNo.
		/// Returns null when nothing qualifies.
		/// </summary>
		public KingdomRankingInfoData GetReceivAbleKingdomRankingInfoData(ulong kingdomNo, ulong userNo, string kingdomCreatedTime)
		{
			// kingdomNo is unsigned, so this only rejects 0.
			if (kingdomNo <= 0)
			{
				return null;
			}
			
			// Both lookups pass rankingNo 0, so only the first stored previous entry of each type
			// is considered.
			KingdomRankingInfoData prevRoundRankingInfoData = KingdomDataPoolManager.instance.GetPreviousKingdomRankingInfoDataByBattleScheduleType(kingdomNo, QUADABEX.KingdomBattleScheduleType.Round);
			KingdomRankingInfoData prevSeasonRankingInfoData = KingdomDataPoolManager.instance.GetPreviousKingdomRankingInfoDataByBattleScheduleType(kingdomNo, QUADABEX.KingdomBattleScheduleType.Season);
			bool isTargetBattle = false;
			// The King checks use kingdomCreatedTime as the reference, so a round or season that
			// ended before the kingdom was created is not counted. If neither returns, a King
			// continues to the member checks below.
			if (StorageUser.instance.userData.kingdomUserData.memberType == QUADABEX.KingdomMemberType.King)
			{
				KingdomRankingRewardData rankingRewardData = null;
				
				// 라운드 랭킹 (이전 라운드가 있고, 끝났고, 해당 라운드의 보상을 받지 않았다)
				isTargetBattle = false;
				if (prevRoundRankingInfoData != null)
				{
					System.DateTime? prevStartTime = null;
					System.DateTime? prevEndTime = null;

					// A false result, meaning no previous schedule with this rankingNo, leaves
					// isTargetBattle false and skips the kingdom Round check.
					if (KingdomDataPoolManager.instance.GetPrevKingdomSchedule(QUADABEX.KingdomBattleScheduleType.Round, prevRoundRankingInfoData.rankingNo, out prevStartTime, out prevEndTime) == true)
					{
						System.DateTime kingdomCreateTime = Util.ConvertUnixTimeToDateTime(kingdomCreatedTime);
						if (prevEndTime != null &&
							prevEndTime.Value > kingdomCreateTime)
						{
							isTargetBattle = true;
						}
					}
				}

				if (isTargetBattle == true && prevRoundRankingInfoData != null)
				{
					rankingRewardData = KingdomDataPoolManager.instance.GetRankingRewardDataByKingdomBattleScheduleType(kingdomNo, QUADABEX.KingdomBattleScheduleType.Round);
					if (rankingRewardData != null)
					{
						// Example: previous Round rankingNo 12 with a reward record whose
						// lastRankingNo is 11 returns the Round info; a lastRankingNo of 12 counts
						// as claimed, and the search moves on to Season.
						if (prevRoundRankingInfoData.rankingNo != rankingRewardData.lastRankingNo)
						{
							return prevRoundRankingInfoData;
						}
					}
					else
					{
						return prevRoundRankingInfoData;
					}
				}

				// 시즌 랭킹 (이전 시즌이 있고, 끝났고, 해당 시즌의 보상을 받지 않았다)
				isTargetBattle = false;
				if (prevSeasonRankingInfoData != null)
				{
					System.DateTime? prevStartTime = null;
					System.DateTime? prevEndTime = null;

					if (KingdomDataPoolManager.instance.GetPrevKingdomSchedule(QUADABEX.KingdomBattleScheduleType.Season, prevSeasonRankingInfoData.rankingNo, out prevStartTime, out prevEndTime) == true)
					{
						System.DateTime kingdomCreateTime = Util.ConvertUnixTimeToDateTime(kingdomCreatedTime);
						if (prevEndTime != null &&
						    prevEndTime.Value > kingdomCreateTime)
						{
							isTargetBattle = true;
						}
					}
				}

				if (isTargetBattle == true && prevSeasonRankingInfoData != null)
				{
					rankingRewardData = KingdomDataPoolManager.instance.GetRankingRewardDataByKingdomBattleScheduleType(kingdomNo, QUADABEX.KingdomBattleScheduleType.Season);
					if (rankingRewardData != null)
					{
						if (prevSeasonRankingInfoData.rankingNo != rankingRewardData.lastRankingNo)
						{
							return prevSeasonRankingInfoData;
						}
					}
					else
					{
						return prevSeasonRankingInfoData;
					}
				}
			}

			// 라운드 개인 랭킹 (이전 라운드가 있고, 끝났고, 해당 라운드의 보상을 받지 않았다)
			KingdomRankingMemberRewardData rankingMemberRewardData = null;
			isTargetBattle = false;
			if (prevRoundRankingInfoData != null)
			{
				System.DateTime? prevStartTime = null;
				System.DateTime? prevEndTime = null;
				if (KingdomDataPoolManager.instance.GetPrevKingdomSchedule(QUADABEX.KingdomBattleScheduleType.Round, prevRoundRankingInfoData.rankingNo, out prevStartTime, out prevEndTime) == true)
				{
					// The member checks use the user's kingdomJoinTime instead of the creation
					// time, so only rounds or seasons ending after the user joined count.
					System.DateTime kingdomJoinTime = Util.ConvertUnixTimeToDateTime(StorageUser.instance.userData.kingdomUserData.kingdomJoinTime);
					if (prevEndTime != null &&
					    prevEndTime.Value > kingdomJoinTime)
					{
						isTargetBattle = true;
					}
				}
			}

			if (isTargetBattle == true && prevRoundRankingInfoData != null)
			{
				// Member reward records are looked up by userNo, not by kingdomNo.
				rankingMemberRewardData = KingdomDataPoolManager.instance.GetRankingMemberRewardDataByKingdomBattleScheduleType(userNo, QUADABEX.KingdomBattleScheduleType.Round);
				if (rankingMemberRewardData != null)
				{
					if (prevRoundRankingInfoData.rankingNo != rankingMemberRewardData.lastRankingNo)
					{
						return prevRoundRankingInfoData;
					}
				}
				else
				{
					return prevRoundRankingInfoData;
				}
			}

			// 시즌 개인 랭킹(이전 시즌이 있고, 끝났고, 해당 시즌의 보상을 받지 않았다)
			isTargetBattle = false;
			if (prevSeasonRankingInfoData != null)
			{
				System.DateTime? prevStartTime = null;
				System.DateTime? prevEndTime = null;
				if (KingdomDataPoolManager.instance.GetPrevKingdomSchedule(QUADABEX.KingdomBattleScheduleType.Season, prevSeasonRankingInfoData.rankingNo, out prevStartTime, out prevEndTime) == true)
				{
					System.DateTime kingdomJoinTime = Util.ConvertUnixTimeToDateTime(StorageUser.instance.userData.kingdomUserData.kingdomJoinTime);
					if (prevEndTime != null &&
					    prevEndTime.Value > kingdomJoinTime)
					{
						isTargetBattle = true;
					}
				}
			}

			if (isTargetBattle == true && prevSeasonRankingInfoData != null)
			{
				rankingMemberRewardData = KingdomDataPoolManager.instance.GetRankingMemberRewardDataByKingdomBattleScheduleType(userNo, QUADABEX.KingdomBattleScheduleType.Season);
				if (rankingMemberRewardData != null)
				{
					if (prevSeasonRankingInfoData.rankingNo != rankingMemberRewardData.lastRankingNo)
					{
						return prevSeasonRankingInfoData;
					}
				}
				else
				{
					return prevSeasonRankingInfoData;
				}
			}

			// Reached when no check qualified, including when neither previous ranking info
			// exists.
			return null;
		}

		/// <summary>
		/// True exactly when GetReceivAbleKingdomRankingInfoData finds an unclaimed ranking; the
		/// full search runs again on each call.
		/// </summary>
		public bool IsReceivAbleKingdomBattleReward(ulong kingdomNo, ulong userNo, string kingdomCreatedTime)
		{
			return (GetReceivAbleKingdomRankingInfoData(kingdomNo, userNo, kingdomCreatedTime) != null);
		}
	}
}
