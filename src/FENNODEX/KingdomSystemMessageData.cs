using QUADABEX;

namespace FENNODEX {
	/// <summary>
	/// 시스템 Chat 메세지 정보를 가진 Data 클래스
	/// </summary>
	public class KingdomSystemMessageData : ChatMessageData
	{
		private ulong _otherUserNo = 0L;
		private string _otherUserNick = string.Empty;
		
		public KingdomSystemMessageData(ulong userNo_, string nickName_, ulong seq_, string message_, ChatType type_
			, ulong otherUserNo_, string otherUserNick_)
		: base(userNo_, string.Empty, nickName_, seq_, message_, type_)
		{
			_otherUserNo = otherUserNo_;
			_otherUserNick = otherUserNick_;
		}
		
		/// <summary>
		/// 다른 유저 번호 (추방한 유저)
		/// </summary>
		public ulong otherUserNo
		{
			get { return _otherUserNo; }
		}

		/// <summary>
		/// 다른 유저의 닉네임
		/// </summary>
		public string otherUserNick
		{
			get { return _otherUserNick; }
		}
	}
}
