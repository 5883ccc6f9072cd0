using System;
using QUADABEX;

namespace FENNODEX {

	/// <summary>
	/// Chat 메세지 정보를 가진 Data 클래스
	/// 월드 채팅창
	/// </summary>
	public class ChatMessageData
	{
		private ulong _userNo = 0L;
		private string _userID = string.Empty;
		private string _nickName = string.Empty;
		private ulong _sequence = 0L;
		private string _message = string.Empty;
		private ChatType _chatType = ChatType.kNone;
		/// <summary>
		/// Channel and server type stay at their defaults until SetChatTargetData is called, and
		/// those defaults are what the remove action receives otherwise.
		/// </summary>
		private MessageProtocol.Target _channel = MessageProtocol.Target.NONE;
		
		private StorageChatMessage.ChatServerType _chatServerType = StorageChatMessage.ChatServerType.kStart;
		private System.Action<MessageProtocol.Target, StorageChatMessage.ChatServerType, ulong> _removedAction = null;

		//제거해야하는 데이터인지 여부
		private bool _isRemoveData = false;
		
		/// <summary>
		/// protocol_chat의 ChatMessageData 참고
		/// </summary>
		public ChatMessageData(ulong userNo_, string id_, string nickName_, ulong seq_, string message_, ChatType type_)
		{
			_userNo = userNo_;
			_userID = id_;
			_nickName = nickName_;
			_sequence = seq_;
			_message = message_;
			_chatType = type_;
			_isRemoveData = false;
		}

		public ulong userNo
		{
			get {return _userNo;}
		}
		
		/// <summary>
		/// 유저ID
		/// </summary>
		public string userID
		{
			get {return _userID;}
		}
		
		/// <summary>
		/// 유저 닉네임
		/// </summary>
		public string nickName
		{
			get {return _nickName;}
		}

		/// <summary>
		/// 채팅 시퀀스
		/// </summary>
		public ulong sequence
		{
			get {return _sequence;}
		}

		public string message
		{
			get { return _message; }
		}
		
		/// <summary>
		/// 종류
		/// </summary>
		public ChatType chatType
		{
			get {return _chatType;}
		}

		/// <summary>
		/// 채팅에 들어온 채널 Target
		/// </summary>
		public MessageProtocol.Target channel
		{
			get {return _channel;}
		}
		
		/// <summary>
		/// 데이터 사라져야 하는지 여부
		/// </summary>
		/// <param name="isRemoveData_"></param>
		public void SetRemoveData(bool isRemoveData_)
		{
			// Sets the flag and fires the remove action on every call, even when passed false or
			// when already removed.
			Debug.LogWarning("[StorageChatMessage] SetRemoved, isRemoveData= " + isRemoveData_);
			_isRemoveData = isRemoveData_;
			
			//삭제 액션을 보낸다.
			if(_removedAction != null)
				_removedAction(_channel, _chatServerType, _sequence);
		}
		
		/// <summary>
		/// 제거해야 하는 데이터인지 여부
		/// </summary>
		public virtual bool IsRemoveData()
		{
			return _isRemoveData;
		}

		/// <summary>
		/// 채팅 타깃 데이터 셋팅
		/// </summary>
		/// <param name="channel"></param>
		/// <param name="chatServerType"></param>
		public void SetChatTargetData(MessageProtocol.Target channel, StorageChatMessage.ChatServerType chatServerType)
		{
			_channel = channel;
			_chatServerType = chatServerType;
		}

		/// <summary>
		/// 삭제 액션 세팅
		/// </summary>
		/// <param name="action"></param>
		public void SetRemovedAction(Action<MessageProtocol.Target, StorageChatMessage.ChatServerType, ulong> action)
		{
			_removedAction = action;
		}
	}
}
