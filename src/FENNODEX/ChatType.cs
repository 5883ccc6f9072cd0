/*
 * Gives chat entry kinds fixed integer values, from plain chat to membership changes.
 */
using UnityEngine;

namespace FENNODEX
{
	public enum ChatType
	{
		/// <summary>
		/// -1 sits below every other value.
		/// </summary>
		kNone = -1,
		kChat = 0,
		kRequestBattle = 1,
		kDonation = 2,
		kNotice = 3,
		kJoin = 4,
		kLeft = 5,
		kBanish = 6,
		kPromote = 7,
		kDelegation = 8,
		kDemote = 9,
		kJoinAccept = 10,
		kJoinReject = 11,
		kChangeNick = 12,
	};
}
