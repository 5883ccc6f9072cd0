using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX {

	using QUADABEX;
	using Protocol;
	
	/// <summary>
	/// 배틀 시 필요한 정보를 담는 클래스
	/// </summary>
	public class StorageBattle : GSingleton<StorageBattle>
	{
		/// <summary>
		/// 현재 플레이 중인 모드
		/// </summary>
		private PlayMode _playMode = PlayMode.kNone;

		/// <summary>
		/// 배틀 모드 타입
		/// </summary>
		private BattleModeType _battleMode = BattleModeType.NONE;
				
		/// <summary>
		/// 방 번호
		/// </summary>
		private ulong _roomNo = 0L;

		/// <summary>
		/// 내 유저 번호
		/// </summary>
		private ulong _myUserNo = 0L;

		/// <summary>
		/// 매칭 상태
		/// </summary>
		private GameStatus _matchingStatus = GameStatus.NONE_GS;

		/// <summary>
		/// 아군 방향
		/// </summary>
		private TeamDirection _alliesTeamDirection = TeamDirection.NONE_TD;

		/// <summary>
		/// 적군 방향
		/// </summary>
		private TeamDirection _enemiesTeamDirection = TeamDirection.NONE_TD;

		/// <summary>
		/// 관전 유저 수
		/// </summary>
		private int _watchingUserCount = 0;
		
		/// <summary>
		/// battle log 여부
		/// </summary>
		private bool _isRevisionMode = false;

		/// <summary>
		/// 싱글 플레이 모드 여부
		/// </summary>
		private bool _isSinglePlayMode = false;

		/// <summary>
		/// AI table no
		/// </summary>
		private int _aiTableNo = 0;

		/// <summary>
		/// 엔딩 연출 진행 여부
		/// </summary>
		private bool _isEndDirection = false;

		/// <summary>
		/// 래더 등급 (일반은 none) 
		/// </summary>
		private LadderTier _ladderTier = LadderTier.NONE;

		/// <summary>
		/// Counter used to build clone sequence numbers; reset to 0 each time room data is set.
		/// </summary>
		private int _cloneNo = 0;
		
		/// <summary>
		/// Seed equals roomNo plus every non-observer userNo, added as ulong so a large sum wraps
		/// around; e.g. room 10 with users 3 and 4 gives 17.
		/// </summary>
		private ulong _roomSeedID = 0L;				//유저들의 userNo값을 더한 방고유seed
		
		//매칭에 같이 참여한 유저들 (관전자 + 플레이어)
		private Dictionary<ulong, UserData> _usersDataList			= new Dictionary<ulong, UserData>();
		private List<UserData> _alliesUserData						= new List<UserData>();
		private List<UserData> _enemiesUserData						= new List<UserData>();
		private Dictionary<ulong, int> _userUsingEmoticonTableNoDictionary = new Dictionary<ulong, int>();	//userNo, 이모티콘TableNo
		
		public TeamDirection alliesTeamDirection
		{
			get { return _alliesTeamDirection; }
		}
		
		public TeamDirection enemiesTeamDirection
		{
			get { return _enemiesTeamDirection; }
		}
		
		public LadderTier ladderTier
		{
			get { return _ladderTier; }
		}
		
		public PlayMode playMode
		{
			get { return _playMode; }
			set { _playMode = value; }
		}

		public ulong myUserNo
		{
			get { return _myUserNo; }			
		}

		public ulong roomNo
		{
			get { return _roomNo; }
		}

		public GameStatus matchingState
		{
			get { return _matchingStatus; }
		}
		
		public BattleModeType battleMode
		{
			get { return _battleMode; }
			set { _battleMode = value; }
		}

		public bool isRevisionMode
		{
			get { return _isRevisionMode; }
			set { _isRevisionMode = value; }
		}

		public int aiTableNo
		{
			get { return _aiTableNo; }
			set { _aiTableNo = value; }
		}

		public bool isEndDirection
		{
			get { return _isEndDirection; }
			set { _isEndDirection = value; }
		}

		/// <summary>
		/// 내 편인지 아닌지를 판단한다.
		/// </summary>
		/// <returns>true인 경우 내 편</returns>
		public bool IsAlly(ulong userNo)
		{
			// Linear scan of the ally list; returns false until SetUserList or GetAlliesUserList
			// has filled it.
			for (int i = 0; i < _alliesUserData.Count; i++)
			{
				if (_alliesUserData[i].userNo == userNo)
					return true;
			}
			return false;
		}

		/// <summary>
		/// user No로 사용되어진 Card Data를 가져옴.
		/// </summary>
		public CardData GetCardData(ulong userNo, ulong cardNo)
		{
			//유저 정보가 없음
			if (_usersDataList.ContainsKey(userNo) == false)
			{
				Debug.LogErrorWithAdditionalData("[StorageBattle] GetCardData, Can't find userData in _userDataList. userNo= ", userNo);
				return null;
			}

			return _usersDataList[userNo].inGameUserData.inGameDeckData.GetCard(cardNo);
		}

		/// <summary>
		/// 유저 넘버로 덱(카드리스트) 정보를 가져옴
		/// </summary>
		public InGameDeckData GetDeckData(ulong userNo)
		{
			// Throws KeyNotFoundException for an unknown user, unlike GetCardData which logs and
			// returns null.
			return _usersDataList[userNo].inGameUserData.inGameDeckData;
		}
		
		public UserData GetUserData(ulong userNo)
		{
			return _usersDataList[userNo];
		}
		
		public UserData GetMyUserData()
		{
			return _usersDataList[_myUserNo];
		}
		
		/// <summary>
		/// 유저가 사용중인 이모티콘Table 번호 정보를 가져온다.
		/// </summary>
		public int GetUserEmoticonTableNo(ulong userNo)
		{
			// Users who never set an emoticon read as table number 0.
			if (_userUsingEmoticonTableNoDictionary.ContainsKey(userNo) == false)
				return 0;
			
			return _userUsingEmoticonTableNoDictionary[userNo];
		}
		
		/// <summary>
		/// 일단 2vs2 지원(리스트 분리처리)
		/// </summary>
		private void SetUserList()
		{
			// Team direction must be set through SetTeamDirectionData before SetRoomData,
			// otherwise the ally and enemy lists stay empty here.
			if (_alliesTeamDirection == TeamDirection.NONE_TD)
			{
				Debug.LogError("[StorageBattle] SetUserList, _alliesTeamDirection is TeamDirection.NONE_TD");
				return;
			}

			if(_usersDataList == null)
			{
				Debug.LogError("[StorageBattle] SetUserList, _usersDataList is null.");
				return;
			}

			foreach(UserData data in _usersDataList.Values)
			{
				if(_alliesTeamDirection == data.inGameUserData.teamDirection)
				{
					_alliesUserData.Add(data);
				}
				else
				{
					// Anyone whose direction differs from the allies' goes to enemies, so more
					// than two directions would all count as enemies.
					_enemiesUserData.Add(data);
				}
			}
		}
		
		/// <summary>
		/// 우리편 userData list를 가져온다.
		/// </summary>
		public List<UserData> GetAlliesUserList()
		{
			if (_alliesTeamDirection == TeamDirection.NONE_TD)
			{
				Debug.Log("[StorageBattle] SetUserList, _alliesTeamDirection is TeamDirection.NONE_TD");
				return null;
			}
			
			//값이 초기화되어있지 않으면 초기화한다.
			if (_alliesUserData.Count <= 0)
			{
				foreach (UserData data in _usersDataList.Values)
				{
					if (_alliesTeamDirection == data.inGameUserData.teamDirection)
					{
						_alliesUserData.Add(data);
					}
				}
			}
			
			
			return _alliesUserData;
		}
		
		/// <summary>
		/// 적군 userData list를 가져온다.
		/// </summary>
		public List<UserData> GetEnemiesList()
		{
			if (_alliesTeamDirection == TeamDirection.NONE_TD)
			{
				Debug.LogError("[StorageBattle] SetUserList, _alliesTeamDirection is TeamDirection.NONE_TD");
				return null;
			}
			
			//값이 초기화되어있지 않으면 초기화한다.
			if (_enemiesUserData.Count <= 0)
			{
				foreach (UserData data in _usersDataList.Values)
				{
					if (_alliesTeamDirection != data.inGameUserData.teamDirection)
					{
						_enemiesUserData.Add(data);
					}
				}
			}


			return _enemiesUserData;
		}

		/// <summary>
		/// user Number로만 리스트를 만들어 가져온다.
		/// </summary>
		public List<ulong> GetUserNoList()
		{
			List<ulong> result = new List<ulong>();
			
			foreach(ulong userNo in _usersDataList.Keys)
			{
				result.Add(userNo);
			}
			
			return result;
		}
		
		/// <summary>
		/// 전투팀 방향을 세팅한다.
		/// </summary>
		public void SetTeamDirectionData(TeamDirection teamDirection)
		{
			Debug.LogWarning("[StorageBattle] SetTeamDirectionData, alliesTeamDirection= " + teamDirection);
			_alliesTeamDirection = teamDirection;
			// Any direction other than TEAM_LEFT, NONE_TD included, makes the enemy side
			// TEAM_LEFT.
			_enemiesTeamDirection = (teamDirection == TeamDirection.TEAM_LEFT) ? TeamDirection.TEAM_RIGHT : TeamDirection.TEAM_LEFT;
		}

		public ulong roomSeedID
		{
			get {return _roomSeedID;}
		}
		
		/// <summary>
		/// 방 정보 세팅
		/// </summary>
		public void SetRoomData(ulong myUserNo, ulong roomNo, GameStatus status, List<UserData> users, LadderTier ladderTier)
		{
			_isEndDirection = false;
			
			ulong seedvalue = roomNo;
			_myUserNo = myUserNo;
			_roomNo = roomNo;
			_matchingStatus = status;

			// All per-room collections and counters are cleared before refilling, so data from a
			// previous room never mixes in.
			_usersDataList.Clear();
			_alliesUserData.Clear();
			_enemiesUserData.Clear();
			_userUsingEmoticonTableNoDictionary.Clear();
			
			_watchingUserCount = 0;

			_cloneNo = 0;	//클론 번호도 초기화 해준다.

			_ladderTier = ladderTier;

			for (int i = 0; i < users.Count; i++)
			{
				// Observers are only counted; they get no entry in the user dictionary and no part
				// in the seed.
				if (users[i].inGameUserData.userType != UserType.OBSERVER)
				{
					// Dictionary.Add throws if the same userNo appears twice among players.
					_usersDataList.Add(users[i].userNo, users[i]);
					seedvalue += users[i].userNo; 
				}else {
					_watchingUserCount ++;
				}
			}

			// Must run after the dictionary is filled and after the lists were cleared above, or
			// users would be split twice.
			SetUserList();
			
			_roomSeedID = seedvalue;
			Debug.Log("[StorageBattle] SetRoomData, RoomSeedID : " + _roomSeedID + " / RoomNo : " + roomNo);

			//미리 리소스 로드해둔다.
			foreach(UserData data in _usersDataList.Values)
			{
				List<CardData> cardList = data.inGameUserData.inGameDeckData.cardListInDeck;
				TableCardData tableCardData = null;
				TableUnitData tableUnitData = null;
				for(int i = 0 ; i < cardList.Count ; ++i)
				{
					tableCardData = TableCard.GetData(cardList[i].tableNo);
					for(int j = 0 ; j < tableCardData.unitLinkList.Count; ++j)
					{
						tableUnitData = TableUnit.GetData(tableCardData.unitLinkList[j]);
						ResourceLoader.LoadResource<Object>("ingameunit/" + tableUnitData.resourceName, true);
					}
				}
			}
		}
		
		/// <summary>
		/// 자신이 선택한 이모티콘TableNo 세팅
		/// </summary>
		/// <param name="emoticonTableNo"></param>
		public void SetMyEmoticonTableNo(int emoticonTableNo)
		{
			if (_userUsingEmoticonTableNoDictionary.ContainsKey(_myUserNo) == false)
				_userUsingEmoticonTableNoDictionary.Add(_myUserNo, emoticonTableNo);
			else
				_userUsingEmoticonTableNoDictionary[_myUserNo] = emoticonTableNo;
		}
		
		/// <summary>
		/// 클론 번호 받아온다.
		/// </summary>
		public ulong GetCloneSeqNo(ulong unitSequenceNo, ulong userNo, int unitTableNo, long playTimeTicks)
		{
			// Result is "1" + sequence padded to 8 digits + clone counter padded to 8 digits; e.g.
			// sequence 42, counter 3 gives 10000004200000003. A sequence or counter above 8 digits
			// widens the string and can overflow ulong in Convert.ToUInt64.
			string u = "1";
			string n = unitSequenceNo.ToString("00000000");
			// Post-increment: the first clone after SetRoomData uses 0.
			string cloneNoByString = u + n + (_cloneNo++).ToString("00000000");
			
			if (GSingleton<PJConfigHandler>.instance.IsReporterOn())
			{
				string debugStr = Util.StringFormat("PlayTime : ", playTimeTicks.ToString(), "\tGetCloneSeq-" + cloneNoByString + "\tuserNo : ", userNo.ToString(), "\tunitTableNo : " + unitTableNo);
				Debug.LogSave(debugStr);
			}
			
			return System.Convert.ToUInt64(cloneNoByString);
		}
	}
}
