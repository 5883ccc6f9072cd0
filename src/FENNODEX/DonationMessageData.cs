using System.Collections.Generic;
using QUADABEX;
using System;

namespace FENNODEX {

	using System;
	
	/// <summary>
	/// 기부 요청 Chat 메세지 정보를 가진 Data 클래스
	/// </summary>
	public class DonationMessageData : ChatMessageData
	{
		private CardData _donateCardData = null;
		private int _currentCount = 0; //현재 기부 횟수
		private int _maxCount = 0; //최대 기부 횟수
		private long _endTime = 0; //기탁 종료 시간

		private DateTime _endDateTime = default(DateTime);
		
		private List<MessageProtocol.DonationProgress> _donationProgressList = new List<MessageProtocol.DonationProgress>();
		
		public DonationMessageData(ulong userNo_, string id_, string nickName_, ulong seq_, string message_, ChatType type_, int maxCount_, CardData cardData_)
		: base(userNo_, id_, nickName_, seq_, message_, type_)
		{
			_maxCount = maxCount_;
			_donateCardData = cardData_;
		}

		public CardData donateCardData
		{
			get {return _donateCardData;}
		}

		public int currentCount
		{
			get { return _currentCount; }
		}
		
		public int maxCount
		{
			get { return _maxCount; }
		}
		
		private bool isCountMax
		{
			// With maxCount 0 this is already true, so such a message counts as removable at once.
			get { return _currentCount >= _maxCount; }
		}

		public DateTime endDateTime
		{
			get { return _endDateTime; }
		}

		public List<MessageProtocol.DonationProgress> donationProgressList
		{
			get { return _donationProgressList; }
		}
		
		/// <summary>
		/// 현재 횟수를 세팅하고, 최대 횟수에 도달했다면 true를 반환한다.
		/// </summary>
		/// <param name="value"></param>
		public bool SetCounting(int value)
		{
			_currentCount = value;
			return isCountMax;
		}

		/// <summary>
		/// 서버 시간 기준으로 배틀 모집 종료시간이 정해짐.
		/// </summary>
		/// <param name="endTime_"></param>
		public void SetEndTime(long endTime_)
		{
			// Skips the conversion when the end time is unchanged; a first value of 0 is also
			// skipped and leaves endDateTime at default(DateTime).
			if(_endTime == endTime_)
			{
				return;
			}

			_endTime = endTime_;
			_endDateTime = Util.ConvertUnixTimeToDateTime(_endTime);
		}

		/// <summary>
		/// 기부 진행 리스트
		/// </summary>
		/// <param name="donationProgressList_"></param>
		public void SetDonationProgressList(List<MessageProtocol.DonationProgress> donationProgressList_)
		{
			_donationProgressList.Clear();
			// Copies entries into the list this object owns, so later changes to the caller's list
			// do not show here.
			_donationProgressList.AddRange(donationProgressList_);
		}

		/// <summary>
		/// userNo로 기부 수량을 조회한다.
		/// </summary>
		/// <param name="userNo"></param>
		public int GetDonationQuantity(ulong userNo)
		{
			MessageProtocol.DonationProgress progress = null;
			for(int i=0 ; i<_donationProgressList.Count ; ++i)
			{
				progress = _donationProgressList[i];

				if(progress.UserNo == userNo)
				{
					// Returns the first matching entry only; users with no entry read as 0.
					return progress.Quantity;
				}
			}

			return 0;
		}

		public override bool IsRemoveData()
		{
			//부모가 이미 제거 할 상태로 보냈음
			if(base.IsRemoveData())
			{
				return true;
			}

			//게임 종료(서버) 시간이 끝났다면 (로비 시간 기준)
			if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _endDateTime))
			{
				//삭제하자 시간끝나서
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
