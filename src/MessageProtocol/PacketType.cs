namespace MessageProtocol
{
	/// <summary>
	/// Kind of a chat packet. Each value is the field number of its body in Request and Response.
	/// </summary>
	public enum PacketType
	{
		join = 101,
		chatting = 201,
		individualDonationUpdate = 501,
		kingdomJoin = 711,
		kingdomLeave = 712,
		kingdomBanish = 713,
		kingdomMemberPromote = 714,
		kingdomMasterDelegation = 715,
		kingdomMemberDemote = 716,
		kingdomJoinAccept = 717,
		kingdomJoinReject = 718,
		changeNickname = 721,
		login = 902,
		logout = 903,
		latency = 1000,
		notice = 1101,
	}
}
