/*
 * Holds data built from server HTTP responses: ranking rows, and user profiles with cards, decks,
 * emoticons and item buffs. Each class has a static ConvertToData that reads named fields from the
 * response and passes them to the constructor. The constructor stores them and packs the five
 * kingdom-mark values into a dictionary keyed by LogoType. Profile collections are parsed in this
 * order: cards, then costumes applied to those cards, then decks, emoticons and buffs. They are
 * later looked up by card number, deck index, used emoticon or active buff. The member type and
 * emoticon list can be changed afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocol;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
	/// <summary>
	/// One ranking entry; every field is set in the constructor and exposed only through getters.
	/// </summary>
	public class PlayerRankingData
	{
		private string _nickName = String.Empty;
		private int _level;
		private int _rank;
		private int _score;
		private ulong _userNo;
		private ulong _kingdomNo;
		private string _kingdomName = String.Empty;
		/// <summary>
		/// Holds five entries, one for each mark part: pattern, pattern color, symbol, symbol color
		/// and border.
		/// </summary>
		private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary;

		public ulong userNo
		{
			get { return _userNo; }
		}

		public int rank
		{
			get { return _rank; }
		}

		public int score
		{
			get { return _score; }
		}

		public string nickName
		{
			get { return _nickName; }
		}

		public int level
		{
			get { return _level; }
		}

		public ulong kingdomNo
		{
			get { return _kingdomNo; }
		}

		public string kingdomName
		{
			get { return _kingdomName; }
		}

		/// <summary>
		/// Returns the live dictionary, so changes made by a caller show up in this object.
		/// </summary>
		public Dictionary<LogoType, int> kingdomMarkTableNoDictionary
		{
			get { return _kingdomMarkTableNoDictionary; }
		}

		public PlayerRankingData(ulong userNo_, int rank_, int score_, string nick_, int level_, ulong kingdomNo_
			, string kingdomName_
			, int kingdomMarkPattern_
			, int kingdomMarkPatternColor_
			, int kingdomMarkSymbol_
			, int kingdomMarkSymbolColor_
			, int kingdomMarkBorder_)
		{
			_userNo = userNo_;
			_rank = rank_;
			_score = score_;
			_nickName = nick_;
			_level = level_;
			_kingdomNo = kingdomNo_;
			_kingdomName = kingdomName_;

			// A fresh dictionary is built for each instance from the five mark arguments.
			_kingdomMarkTableNoDictionary = new Dictionary<LogoType, int>();
			_kingdomMarkTableNoDictionary.Add(LogoType.Pattern, kingdomMarkPattern_);
			_kingdomMarkTableNoDictionary.Add(LogoType.PatternColor, kingdomMarkPatternColor_);
			_kingdomMarkTableNoDictionary.Add(LogoType.Symbol, kingdomMarkSymbol_);
			_kingdomMarkTableNoDictionary.Add(LogoType.SymbolColor, kingdomMarkSymbolColor_);
			_kingdomMarkTableNoDictionary.Add(LogoType.Border, kingdomMarkBorder_);
		}

		/// <summary>
		/// A null response yields null, so callers must check the result.
		/// </summary>
		public static PlayerRankingData ConvertToData(HTTPResponse res)
		{
			if (res == null)
			{
				return null;
			}

			ulong userNo = res.DecodeUInt64("userNo");
			int rank = res.DecodeInt("rank");
			int score = res.DecodeInt("score");
			string nick = res.DecodeStr("nick");
			int level = res.DecodeInt("level");

			ulong kingdomNo = res.DecodeUInt64("kingdomNo");
			string kingdomName = res.DecodeStr("kingdomName");
			int kingdomMarkPattern = res.DecodeInt("kingdomMarkPattern");
			int kingdomMarkPatternColor = res.DecodeInt("kingdomMarkPatternColor");
			int kingdomMarkSymbol = res.DecodeInt("kingdomMarkSymbol");
			int kingdomMarkSymbolColor = res.DecodeInt("kingdomMarkSymbolColor");
			int kingdomMarkBorder = res.DecodeInt("kingdomMarkBorder");

			// The constructor takes many ints in a row and matches them only by position, so this
			// call's argument order must follow the parameter list exactly.
			PlayerRankingData data = new PlayerRankingData(userNo, rank, score, nick, level, 
				kingdomNo, kingdomName, kingdomMarkPattern, kingdomMarkPatternColor, kingdomMarkSymbol, kingdomMarkSymbolColor, kingdomMarkBorder);

			return data;
		}
	}

	/// <summary>
	/// A user's profile. Apart from SetKingdomMemberType and UpdateEmoticonDataList, all state is
	/// set once in the constructor.
	/// </summary>
	public class ProfileData
	{
		private ulong _userNo;
		private string _userNickName = String.Empty;
		private string _userID = String.Empty;
		private int _userLevel;
		private LadderTier _userTier;
		private int _userSelectedDeckIndex;
		private int _userLadderPoint;
		private int _userMaxLadderPoint;
		private ulong _userKingdomNo;
		private string _userKingdomName = String.Empty;
		private int _userKingdomLevel;
		/// <summary>
		/// Same five-part mark layout as in PlayerRankingData.
		/// </summary>
		private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary;
		private KingdomMemberType _userKingdomMemberType;
		private int _userWinCount;
		private int _userLoseCount;
		private int _kingdomDonationQuantity;
		private int _indivisualDonationQuantity;
		private int _favoriteCardTableNo;
		private int _kingdomMaxRoundScore;
		private int _kingdomMaxSeasonScore;
		private int _kingdomMemberRoundScore;
		private int _kingdomMemberMaxRoundScore;
		private int _castleWinCount;
		private Single _winningRate;
		private int _kingdomTotalWinCount;
		private int _kingdomMemberWinCount;

		/// <summary>
		/// Cards keyed by card number. During conversion costumes are applied to these entries
		/// before the dictionary is stored.
		/// </summary>
		private Dictionary<ulong, CardData> _cardDataDictionary;
		/// <summary>
		/// Decks are kept in response order and searched linearly by deckIndex.
		/// </summary>
		private List<OutGameDeckData> _deckDataList;
		private List<EmoticonData> _emoticonDataList;
		/// <summary>
		/// One buff per item in the response, including expired ones; expiry is checked only when
		/// queried.
		/// </summary>
		private List<BuffData> _buffDataList;

		public ulong userNo
		{
			get { return _userNo; }
		}

		public string userNickName
		{
			get { return _userNickName; }
		}

		public string userID
		{
			get { return _userID; }
		}

		public int userLevel
		{
			get { return _userLevel; }
		}

		public LadderTier userTier
		{
			get { return _userTier; }
		}

		public int userSelectedDeckIndex
		{
			get { return _userSelectedDeckIndex; }
		}

		public int userLadderPoint
		{
			get { return _userLadderPoint; }
		}

		public int userMaxLadderPoint
		{
			get { return _userMaxLadderPoint; }
		}

		public ulong userKingdomNo
		{
			get { return _userKingdomNo; }
		}

		public string userKingdomName
		{
			get { return _userKingdomName; }
		}

		public int userKingdomLevel
		{
			get { return _userKingdomLevel; }
		}

		public Dictionary<LogoType, int> kingdomMarkTableNoDictionary
		{
			get { return _kingdomMarkTableNoDictionary; }
		}

		public KingdomMemberType userKingdomMemberType
		{
			get { return _userKingdomMemberType; }
		}

		public int userWinCount
		{
			get { return _userWinCount; }
		}

		public int userLoseCount
		{
			get { return _userLoseCount; }
		}

		public int kingdomDonationQuantity
		{
			get { return _kingdomDonationQuantity; }
		}

		public int indivisualDonationQuantity
		{
			get { return _indivisualDonationQuantity; }
		}

		public int favotiteCardTableNo
		{
			get { return _favoriteCardTableNo; }
		}

		public int kingdomMaxRoundScore
		{
			get { return _kingdomMaxRoundScore; }
		}

		public int kingdomMaxSeasonScore
		{
			get { return _kingdomMaxSeasonScore; }
		}

		public int kingdomMemberRoundScore
		{
			get { return _kingdomMemberRoundScore; }
		}

		public int kingdomMemberMaxRoundScore
		{
			get { return _kingdomMemberMaxRoundScore; }
		}

		public int castleWinCount
		{
			get { return _castleWinCount; }
		}

		public Single winningRate
		{
			get { return _winningRate; }
		}

		public int kingdomTotalWinCount
		{
			get { return _kingdomTotalWinCount; }
		}

		public int kingdomMemberWinCount
		{
			get { return _kingdomMemberWinCount; }
		}


		public ProfileData(ulong userNo_, string userNickName_, string userID_, int userLevel_, int userTier_, int userSelectedDeckIndex_, int userLadderPoint_, int userMaxLadderPoint_, ulong userKingdomNo_
			, string userKingdomName_, int userKingdomLevel_, int kingdomMarkPattern_, int kingdomMarkPatternColor_, int kingdomMarkSymbol_, int kingdomMarkSymbolColor_, int kingdomMarkBorder_
			, int userKingdomMemberType_, int userWinCount_, int userLoseCount_, int kingdomDonationQuantity_, int indivisualDonationQuantity_, int favoriteCardTableNo_, int kingdomMaxRoundScore_, int kingdomMaxSeasonScore_
			, int kingdomMemberRoundScore_
			, int kingdomMemberMaxRoundScore_
			, int castleWinCount_
			, Single winningRate_
			, int kingdomTotalWinCount_
			, int kingdomMemberWinCount_
			, Dictionary<ulong, CardData> cardDataDictionaty_, List<OutGameDeckData> deckDataList_, List<EmoticonData> emoticonDataList_, List<BuffData> buffDataList_)
		{
			_userNo = userNo_;
			_userNickName = userNickName_;
			_userID = userID_;
			_userLevel = userLevel_;
			// The int is cast straight to the enum; a value with no named member is kept as that
			// number.
			_userTier = (LadderTier)userTier_;
			_userSelectedDeckIndex = userSelectedDeckIndex_;
			_userLadderPoint = userLadderPoint_;
			_userMaxLadderPoint = userMaxLadderPoint_;
			_userKingdomNo = userKingdomNo_;
			_userKingdomName = userKingdomName_;
			_userKingdomLevel = userKingdomLevel_;
			_kingdomMarkTableNoDictionary = new Dictionary<LogoType, int>();
			_kingdomMarkTableNoDictionary.Add(LogoType.Pattern, kingdomMarkPattern_);
			_kingdomMarkTableNoDictionary.Add(LogoType.PatternColor, kingdomMarkPatternColor_);
			_kingdomMarkTableNoDictionary.Add(LogoType.Symbol, kingdomMarkSymbol_);
			_kingdomMarkTableNoDictionary.Add(LogoType.SymbolColor, kingdomMarkSymbolColor_);
			_kingdomMarkTableNoDictionary.Add(LogoType.Border, kingdomMarkBorder_);
			_userKingdomMemberType = (KingdomMemberType)userKingdomMemberType_;
			_userWinCount = userWinCount_;
			_userLoseCount = userLoseCount_;
			_kingdomDonationQuantity = kingdomDonationQuantity_;
			_indivisualDonationQuantity = indivisualDonationQuantity_;
			_favoriteCardTableNo = favoriteCardTableNo_;
			_kingdomMaxRoundScore = kingdomMaxRoundScore_;
			_kingdomMaxSeasonScore = kingdomMaxSeasonScore_;
			_kingdomMemberRoundScore = kingdomMemberRoundScore_;
			_kingdomMemberMaxRoundScore = kingdomMemberMaxRoundScore_;
			_castleWinCount = castleWinCount_;
			_winningRate = winningRate_;
			_kingdomTotalWinCount = kingdomTotalWinCount_;
			_kingdomMemberWinCount = kingdomMemberWinCount_;
			// The collections are stored by reference, not rebuilt.
			_cardDataDictionary = cardDataDictionaty_;
			_deckDataList = deckDataList_;
			_emoticonDataList = emoticonDataList_;
			_buffDataList = buffDataList_;
		}

		/// <summary>
		/// userNo comes from the caller rather than from the response. A null response yields null.
		/// </summary>
		public static ProfileData ConvertToData(HTTPResponse res, ulong userNo)
		{
			if (res == null)
			{
				return null;
			}

			string nickName = res.DecodeStr("nick");
			string userID = res.DecodeStr("id");
			int level = res.DecodeInt("level");
			int tier = res.DecodeInt("tier");
			int selectedDeckIdx = res.DecodeInt("selectedDeckIdx");
			int ladderPoint = res.DecodeInt("ladderPoint");
			int maxLadderPoint = res.DecodeInt("maxLadderPoint");
			ulong kingdomNo = res.DecodeUInt64("kingdomNo");
			string kingdomName = res.DecodeStr("kingdomName");
			int kingdomLevel = res.DecodeInt("kingdomLevel");
			int kingdomMarkPattern = res.DecodeInt("kingdomMarkPattern");
			int kingdomMarkPatternColor = res.DecodeInt("kingdomMarkPatternColor");
			int kingdomMarkSymbol = res.DecodeInt("kingdomMarkSymbol");
			int kingdomMarkSymbolColor = res.DecodeInt("kingdomMarkSymbolColor");
			int kingdomMarkBorder = res.DecodeInt("kingdomMarkBorder");
			int kingdomMemberType = res.DecodeInt("kingdomMemberType");
			int winCount = res.DecodeInt("winCount");
			int loseCount = res.DecodeInt("loseCount");
			int kingdomDonationQuantity = res.DecodeInt("kingdomDonationQuantity");
			int userDonationQuantity = res.DecodeInt("userDonationQuantity");
			int favoriteCardTableNo = res.DecodeInt("favoriteCardTableNo");
			int kingdomMaxRoundScore = res.DecodeInt("kingdomMaxRoundScore");
			int kingdomMaxSeasonScore = res.DecodeInt("kingdomMaxSeasonScore");
			int kingdomMemberRoundScore = res.DecodeInt("kingdomMemberRoundScore");
			int kingdomMemberMaxRoundScore = res.DecodeInt("kingdomMemberMaxRoundScore");
			int castleWinCount = res.DecodeInt("castleWinCount");
			Single winningRate = res.DecodeFloat("winningRate");
			int kingdomWinCount = res.DecodeInt("kingdomWinCount");
			int kingdomMemberWinCount = res.DecodeInt("kingdomMemberWinCount");

			// The dictionary view is used only to test whether each optional array is present; a
			// missing array leaves its collection empty.
			Dictionary<string, HTTPResponse> resDic = res.DecodeDic();

			HTTPResponse[] resArray = null;
			HTTPResponse resData = null;

			// 유닛 데이터.
			Dictionary<ulong, CardData> cardDataDictionary = new Dictionary<ulong, CardData>();

			ulong cardNo = 0;
			int cardTableNo = 0;
			int cardLevel = 0;
			int cardQuantity = 0;
			int cardSlotCount = 0;

			// Card numbers must be unique, because Dictionary.Add throws on a duplicate key.
			if (resDic.ContainsKey("cards"))
			{
				resArray = res.DecodeArr("cards");
				for (int i = 0; i < resArray.Length; i++)
				{
					resData = resArray[i];
					cardNo = resData.DecodeUInt64("no");
					cardTableNo = resData.DecodeInt("tableNo");
					cardLevel = resData.DecodeInt("level");
					cardQuantity = resData.DecodeInt("quantity");
					cardSlotCount = resData.DecodeInt("slotCount");

					CardData cardData = new CardData(cardNo, cardTableNo, cardLevel, cardQuantity, cardSlotCount);
					cardDataDictionary.Add(cardData.cardNo, cardData);
				}
			}

			// Set Costume...
			if (resDic.ContainsKey("costumes"))
			{
				resArray = res.DecodeArr("costumes");
				int costumeTableNo = 0;
				int cardTableNoForCostume = 0;
                int costumeSlotIdx = -1;
                CardData cardDataWithCostume = null;
                CardData orgCardData = null;
                TableCardSpecialRenewalData tableCardSpecialRenewalData = null;

				// For each costume, the first card whose originTableNo equals the renewal table's
				// baseCardIndex gets SetSpecialData with the costume's card table number and slot.
				// A slotIdx of 0 or less, or no matching card, leaves every card unchanged. This
				// relies on the cards having been parsed above.
				for (int i = 0; i < resArray.Length; i++)
				{
					resData = resArray[i];

					costumeTableNo = resData.DecodeInt("tableNo");
					cardTableNoForCostume = resData.DecodeInt("cardTableNo");
                    costumeSlotIdx = resData.DecodeInt("slotIdx");
					cardDataWithCostume = null;
					tableCardSpecialRenewalData = TableCardSpecialRenewal.GetData(costumeTableNo);

					IDictionaryEnumerator tableEnumerator = (IDictionaryEnumerator)cardDataDictionary.GetEnumerator();
					while (tableEnumerator.MoveNext())
					{
						orgCardData = tableEnumerator.Value as CardData;
						if (orgCardData.originTableNo == tableCardSpecialRenewalData.baseCardIndex)
						{
							cardDataWithCostume = orgCardData;
							break;
						}
					}

					if(costumeSlotIdx > 0 && cardDataWithCostume != null)
					{
                        cardDataWithCostume.SetSpecialData(cardTableNoForCostume, costumeSlotIdx);
					}
				}
			}

			// 유닛 덱 데이터.
			List<OutGameDeckData> deckDataList = new List<OutGameDeckData>();
			// Each deck is its idx plus the cardNo values from its own cards array, in array
			// order.
			if (resDic.ContainsKey("decks"))
			{
				resArray = res.DecodeArr("decks");
				for (int i = 0; i < resArray.Length; i++)
				{
					resData = resArray[i];
					HTTPResponse[] deckArray = resData.DecodeArr("cards");
					List<ulong> cardNoList = new List<ulong>();
					for (int ii = 0; ii < deckArray.Length; ii++)
					{
						ulong tempCardNo = deckArray[ii].DecodeUInt64("cardNo");
						cardNoList.Add(tempCardNo);
					}
					int deckIdx = resData.DecodeInt("idx");
					OutGameDeckData deckData = new OutGameDeckData(deckIdx, cardNoList);
					deckDataList.Add(deckData);
				}
			}

			// 이모티콘.
			List<EmoticonData> emoticonDataList = new List<EmoticonData>();
			// Each emoticon entry is converted by EmoticonData.ConvertToData in response order.
			if (resDic.ContainsKey("emoticons"))
			{
				resArray = res.DecodeArr("emoticons");
				for (int i = 0; i < resArray.Length; i++)
				{
					resData = resArray[i];
					emoticonDataList.Add(EmoticonData.ConvertToData(resData));
				}
			}

			// 버프.
			List<BuffData> buffDataList = new List<BuffData>();
			// Each item goes through ItemData and then BuffData, so every item becomes one buff
			// entry.
			if (resDic.ContainsKey("items"))
			{
				resArray = res.DecodeArr("items");

				ItemData itemData = null;
				for (int i = 0; i < resArray.Length; i++)
				{
					resData = resArray[i];
					
					itemData = ItemData.ConvertToData(resData);

					buffDataList.Add(BuffData.ConvertToData(itemData));
				}
			}

			// Many ints are passed by position, so this order must match the constructor's
			// parameter list exactly.
			ProfileData data = new ProfileData(userNo, nickName, userID, level, tier, selectedDeckIdx, ladderPoint, maxLadderPoint, kingdomNo, kingdomName, kingdomLevel, kingdomMarkPattern, kingdomMarkPatternColor, kingdomMarkSymbol, kingdomMarkSymbolColor, kingdomMarkBorder
				, kingdomMemberType, winCount, loseCount, kingdomDonationQuantity, userDonationQuantity, favoriteCardTableNo, kingdomMaxRoundScore, kingdomMaxSeasonScore, kingdomMemberRoundScore, kingdomMemberMaxRoundScore
				, castleWinCount, winningRate, kingdomWinCount, kingdomMemberWinCount
				, cardDataDictionary, deckDataList, emoticonDataList, buffDataList);

			return data;
		}

		/// <summary>
		/// Changes only the member type; the other kingdom fields keep their values.
		/// </summary>
		public void SetKingdomMemberType(KingdomMemberType kingdomMemberType_)
		{
			_userKingdomMemberType = kingdomMemberType_;
		}

		public CardData GetCardData(ulong unitNo)
		{
			// An unknown card number returns null instead of throwing.
			if (!_cardDataDictionary.ContainsKey(unitNo))
			{
				return null;
			}
			return _cardDataDictionary[unitNo];
		}

		/// <summary>
		/// Returns the first deck with the given index, or null if there is none.
		/// </summary>
		public OutGameDeckData GetDeckData(int deckIndex)
		{
			for (int i = 0; i < _deckDataList.Count; i++)
			{
				if (_deckDataList[i].deckIndex == deckIndex)
				{
					return _deckDataList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the table number of the first emoticon flagged isUsed, or 0 if none is.
		/// </summary>
		public int GetUsingEmoticonTableNo()
		{
			EmoticonData emoticonData = null;

			for (int i = 0; i < _emoticonDataList.Count; i++)
			{
				emoticonData = _emoticonDataList[i];
				if (emoticonData.isUsed)
				{
					return emoticonData.tableNo;
				}
			}
			return 0;
		}

		/// <summary>
		/// Merges by tableNo. Every existing entry with the same tableNo is updated, and unmatched
		/// incoming entries are appended. Appended entries can match later incoming ones: existing
		/// {3, 5} with incoming {5, 7, 7} updates 5, appends 7, then updates that new 7.
		/// </summary>
		public void UpdateEmoticonDataList(List<EmoticonData> emoticonDataList)
		{
			EmoticonData emoticonData= null;
			bool isFindEmoticonData = false;
			for (int i = 0; i < emoticonDataList.Count; i++)
			{
				emoticonData = emoticonDataList[i];
				isFindEmoticonData = false;
				for (int ii = 0; ii < _emoticonDataList.Count; ii++)
				{
					if (_emoticonDataList[ii].tableNo == emoticonData.tableNo)
					{
						_emoticonDataList[ii].UpdateData(emoticonData);
						isFindEmoticonData = true;
					}
				}

				//추가된 이모티콘이 아니라 업데이트 통보라면 업데이트.
				if (isFindEmoticonData)
					continue;
				
				_emoticonDataList.Add(emoticonData);
			}
		}

		//특정 샵 아이템 팩 아이템을 사용하지 않으면 0, 사용했으면 shopItemPack의 테이블 넘버.
		public int GetAppliedBuffShopItemPackTableNo()
		{
			BuffData buffData = null;
			DateTime expireDate;
			// Buffs are checked in list order. Each expireTime is a Unix time converted to
			// DateTime and compared against lobby server time, and expired buffs are skipped.
			for (int i = 0; i < _buffDataList.Count; i++)
			{
				buffData = _buffDataList[i];
				//기간제 버프 활성화 체크.
				expireDate = Util.ConvertUnixTimeToDateTime(buffData.expireTime);
				if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, expireDate))
					continue;

				//일단 한개만 보내고 끝.
				return buffData.shopItemTableData.no;
			}

			//적용된 Buff가 없을때.
			return 0;
		}
	}
}
