using QUADABEX;

namespace FENNODEX {
	/// <summary>
	/// 배틀 요청 Chat 메세지 정보를 가진 Data 클래스
	/// </summary>
	public class RequestBattleMessageData : ChatMessageData
	{
		/// <summary>
		/// This field hides the base class channel, so code holding a ChatMessageData reference
		/// sees the base value instead.
		/// </summary>
		private MatchmakingProtocol.Target _channel = MatchmakingProtocol.Target.NONE;
		private BattleModeType _battleModeType = BattleModeType.NONE;
		private int _currentCount = 0; //현재 배틀 인원
		private int _battleEntryCount = 0; //배틀을 생성한 플레이어 포함한 엔트리 수
		private string _battleToken = string.Empty; //배틀 토큰

		public RequestBattleMessageData(ulong userNo_, string nickName_, ulong seq_, string message_, ChatType type_
			, MatchmakingProtocol.Target channel_, BattleModeType battleModeType_
			, int battleEntryCount_, string battleToken_)
		: base(userNo_, string.Empty, nickName_, seq_, message_, type_)
		{
			_channel = channel_;
			_battleModeType = battleModeType_;
			_battleEntryCount = battleEntryCount_;
			_battleToken = battleToken_;
		}
		
		/// <summary>
		/// 배틀 채널(비매칭 필사 고렙 길드 Guild)
		/// </summary>
		public MatchmakingProtocol.Target channel
		{
			get {return _channel;}
		}

		public BattleModeType battleModeType
		{
			get { return _battleModeType; }
		}

		public int currentCount
		{
			get { return _currentCount; }
		}
		
		public int battleEntryCount
		{
			get { return _battleEntryCount; }
		}

		private bool isCountMax
		{
			// Entry count includes the creator; an entry count of 0 makes the message removable at
			// once.
			get { return _currentCount >= _battleEntryCount; }
		}
		
		public string battleToken
		{
			get { return _battleToken; }
		}
		
		/// <summary>
		/// 현재 인원을 세팅하고, 엔트리 수에 도달했다면 true를 반환한다.
		/// </summary>
		/// <param name="value"></param>
		public bool SetCounting(int value)
		{
			_currentCount = value;
			return isCountMax;
		}
		
		public override bool IsRemoveData()
		{
			//부모가 이미 제거 할 상태로 보냈음
			if(base.IsRemoveData())
			{
				return true;
			}
			
			//모집이 끝났을 경우 로비에서 삭제되고 팝업도 닫음
			if (isCountMax)
			{
				return true;
			}

			return false;
		}
	}
}
