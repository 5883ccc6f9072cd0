/*
 * Turns chat text that starts with "//" into server cheat requests and writes the server's reply
 * back into the local user store. UseCheatCode strips the prefix, splits the rest into tokens,
 * matches the first token to a CheatCode and passes the tokens to a per-code builder. Every
 * builder starts from GetBaseRequest, so each request carries the user number and key. A parse
 * failure or a null request is reported as a toast and nothing is sent. Otherwise ResponseCheat
 * receives the reply and sends each key it contains to a Decode method that updates StorageUser.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using System;
using System.Linq;

namespace FENNODEX
{
/// <summary>
/// 치트 처리 매니저 구현
/// </summary>
public class CheatManager : GSingleton<CheatManager>
{
	/// <summary>
	/// Enum.Parse matches the first token to these names ignoring case, so "getwealth" selects
	/// GetWealth. A numeric token such as "0" also parses. A number with no matching member hits no
	/// case, so the request stays null.
	/// </summary>
	private enum CheatCode
	{
		GetWealth = 0,
		GetCardAll,
		GetSpecialAll,
		GetEmoticonAll,
		GetPack,
		ChangeTier,
		ChangeLadderPoint,
		ChangeLevel,
		FreeBoosterActive,
		FreeBoosterOpen,
		TileBoosterActive,
		TileBoosterOpen,
		ResetAllQuest,
	}

	/// <summary>
	/// RemoveEmptyEntries is used with these separators, so "//GetWealth   x  5" still yields
	/// exactly three tokens, not empty ones between the spaces.
	/// </summary>
	readonly string[] SPLIT_KEYS = { " ", "\t", "\n" };
	readonly string CHEAT_PREFIX_KEY = "//";

    /// <summary>
    /// Callers are expected to check this before UseCheatCode, which assumes the prefix is present
    /// and only cuts off its length.
    /// </summary>
    public bool IsCheatCode(string text)
	{
		return text.StartsWith(CHEAT_PREFIX_KEY);
	}

	public void UseCheatCode(string text)
	{
		// "//ChangeLevel 10" becomes "ChangeLevel 10" and then the tokens ["ChangeLevel", "10"].
		// Text shorter than the prefix would throw here, outside the try block.
		var cheatCodeStr = text.Substring(CHEAT_PREFIX_KEY.Length);
		var splitString = cheatCodeStr.Split(SPLIT_KEYS, StringSplitOptions.RemoveEmptyEntries);

		HTTPRequest request = null;

		try
		{
			// A bare "//" leaves no tokens, so splitString[0] throws inside the try block and is
			// shown as a toast. Errors raised in the builders below, such as a missing argument or
			// a failed parse, are caught the same way.
			var cheatCode = (CheatCode)Enum.Parse(typeof(CheatCode), splitString[0], true);
			switch (cheatCode)
			{
				case CheatCode.GetWealth:
					request = GetWealthCheatRequest(splitString);
				break;

				case CheatCode.GetCardAll:
					request = GetCardAllCheatRequest(splitString);
				break;

				case CheatCode.GetSpecialAll:
					request = GetSpecialAllCheatRequest(splitString);
				break;

				case CheatCode.GetEmoticonAll:
					request = GetEmoticonAllCheatRequest(splitString);
				break;

				case CheatCode.GetPack:
					request = GetPackRequest(splitString);
				break;

				case CheatCode.ChangeTier:
					request = GetChangeTierRequest(splitString);
				break;

				case CheatCode.ChangeLadderPoint:
					request = GetChangeLadderPointRequest(splitString);
				break;

				case CheatCode.ChangeLevel:
					request = GetChangeLevelRequest(splitString);
				break;

				case CheatCode.FreeBoosterActive:
					request = GetFreeBoosterPackActiveRequest();
				break;

				case CheatCode.FreeBoosterOpen:
					request = GetFreeBoosterPackOpenRequest();
				break;

				case CheatCode.TileBoosterActive:
					request = GetTileBoosterPackActiveRequest();
				break;

				case CheatCode.TileBoosterOpen:
					request = GetTileBoosterPackActiveOpenRequest();
				break;

                case CheatCode.ResetAllQuest:
					request = GetResetAllQuestCheatRequest(splitString);
				break;
			}
		}
		catch (Exception e)
		{
			ToastMessage.instance.SetMessage("[CheatManager] UseCheatCode, \n" + e.Message, 0.75f);
			return;
		}

		// A null request comes from a code with no case, from GetPackRequest rejecting a type that
		// is not a pack, or from a booster builder finding no pack. GetPackRequest has already
		// shown its own toast before this one.
		if (request == null)
		{
			ToastMessage.instance.SetMessage("[CheatManager] UseCheatCode, Request is null. CheatCode = " + splitString[0], 0.75f);
			return ;
		}

		NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(
        	request,
        	ResponseCheat);
	}

	/// <summary>
	/// Each key is checked on its own, so one reply can update level, wealth, cards and more in a
	/// single pass. Both "freePack" and "winnerPack" go through DecodeFreePack. The success toast
	/// is shown even when the reply holds none of these keys.
	/// </summary>
	void ResponseCheat(HTTPResponse res, params object[] param)
	{
		var resultsDictionary = res.DecodeDic();
		HTTPResponse[] resultArray = null;

		if( resultsDictionary.ContainsKey("level") )
		{
			DecodeLevel( res );
		}

		if( resultsDictionary.ContainsKey("exp") )
		{
			DecodeExp( res );
		}
		if( resultsDictionary.ContainsKey("wealth") )
		{
			resultArray = res.DecodeArr("wealth");
			GSingleton<StorageUser>.instance.SetUserWealthDataDictionary( resultArray );
		}

		if( resultsDictionary.ContainsKey("cards") )
		{
			resultArray = res.DecodeArr("cards");
			DecodeCards( resultArray );
		}
		if( resultsDictionary.ContainsKey("costumes") )
		{
			resultArray = res.DecodeArr("costumes");
			DecodeSpecials( resultArray );
		}
		if( resultsDictionary.ContainsKey("emoticons") )
		{
			resultArray = res.DecodeArr("emoticons");
			DecodeEmoticons( resultArray );
		}

		if( resultsDictionary.ContainsKey("player") )
		{
			DecodePlayer( res.DecodeDic("player") );
		}


		if( resultsDictionary.ContainsKey("pack") )
		{
			DecodePack( resultsDictionary["pack"] );
		}
		if( resultsDictionary.ContainsKey("freePack") )
		{
			DecodeFreePack( resultsDictionary["freePack"] );
		}
		if( resultsDictionary.ContainsKey("winnerPack") )
		{
			DecodeFreePack( resultsDictionary["winnerPack"] );
		}
		if( resultsDictionary.ContainsKey("quests") )
		{
			resultArray = res.DecodeArr("quests");
			DecodeQuests(resultArray);
		}

		ToastMessage.instance.SetMessage("[CheatManager] Success To Response", 0.75f);
	}

	/// <summary>
	/// Builders add their own fields after these two, so a new cheat only needs to call this with
	/// its packet name.
	/// </summary>
	HTTPRequest GetBaseRequest(string packetName)
	{
		var request = new HTTPRequest(packetName);
		request.EncodeUInt64( "userNo", GSingleton<StorageUser>.instance.userNo );
		request.EncodeStr( "key", GSingleton<StorageUser>.instance.key );

		return request;
	}

	/// <summary>
	/// Usage is "GetWealth &lt;type&gt; &lt;quantity&gt;". The type name is matched ignoring case.
	/// The quantity uses int.Parse, so a missing token, a non-integer or a value out of int range
	/// throws and is caught by UseCheatCode.
	/// </summary>
	HTTPRequest GetWealthCheatRequest(string[] splitString = null)
	{
		var request = GetBaseRequest("cheat/wealth");

		// GetWealth <AMOUNT_TYPE> <QUANTITY>

		var wealthType = (WealthType)Enum.Parse(typeof(WealthType), splitString[1], true);
		request.EncodeInt("wealthType", (int)wealthType);

		var quantity = int.Parse(splitString[2]);
		request.EncodeInt("quantity", quantity);

		return request;
	}

	/// <summary>
	/// The flag is optional: "GetCardAll" sends no withMaxQuantity field, while "GetCardAll true"
	/// sends true. bool.Parse accepts "True" or "false" but throws on "1".
	/// </summary>
	HTTPRequest GetCardAllCheatRequest(string[] splitString = null)
	{
		var request = GetBaseRequest("cheat/card/all");

		// GetCardAll <WITH_MAX_QUANTITY:bool>

		if (splitString.Length >= 2)
		{
			bool withMaxQuantity = bool.Parse(splitString[1]);
			request.EncodeBool("withMaxQuantity", withMaxQuantity);
		}

		return request;
	}

	/// <summary>
	/// Takes no arguments, and any extra tokens are ignored.
	/// </summary>
	HTTPRequest GetSpecialAllCheatRequest(string[] splitString = null)
	{
		var request = GetBaseRequest("cheat/costume/add");

		// GetSpecialAll

		return request;
	}

	/// <summary>
	/// Takes no arguments, and any extra tokens are ignored.
	/// </summary>
	HTTPRequest GetEmoticonAllCheatRequest(string[] splitString = null)
	{
		var request = GetBaseRequest("cheat/emoticon/add/all");

		// GetEmoticonAll

		return request;
	}

	/// <summary>
	/// The tier token is required and matched to LadderTier ignoring case. The max-tier flag is
	/// sent only when a third token exists.
	/// </summary>
	HTTPRequest GetChangeTierRequest(string[] splitString = null)
	{
		var request = GetBaseRequest("cheat/tier/change");

		// ChangeTier <TIER> <IS_MAX_TIER>

		var tierType = (LadderTier)Enum.Parse(typeof(LadderTier), splitString[1], true);
		request.EncodeInt("tier", (int)tierType);

		if (splitString.Length > 2)
		{
			var changeMaxTier = bool.Parse(splitString[2]);
			request.EncodeBool("changeMaxTier", changeMaxTier);
		}

		return request;
	}

	/// <summary>
	/// A missing or non-integer point value throws and is reported through UseCheatCode's catch.
	/// </summary>
	HTTPRequest GetChangeLadderPointRequest(string[] splitString = null)
	{
		var request = GetBaseRequest("cheat/ladder_point/change");

		// ChangeLadderPoint <LADDER_POINT>

		var ladderPoint = int.Parse(splitString[1]);
		request.EncodeInt("ladderPoint", ladderPoint);

		return request;
	}

	/// <summary>
	/// Usage is "ChangeLevel &lt;level&gt;", with the level parsed as an int.
	/// </summary>
	HTTPRequest GetChangeLevelRequest(string[] splitString = null)
	{
		var request = GetBaseRequest("cheat/level");

		var level = int.Parse(splitString[1]);
		request.EncodeInt("level", level);

		return request;
	}

	/// <summary>
	/// Usage is "GetPack &lt;packType&gt; &lt;tier&gt;". The type must pass FENNODEXUtil.IsPack; if
	/// it does not, this shows its own toast and returns null, so nothing is sent. The tier token
	/// is parsed only after the base request is built.
	/// </summary>
	HTTPRequest GetPackRequest(string[] splitString = null)
	{
		var packType = (WealthType)Enum.Parse(typeof(WealthType), splitString[1], true);
		if (!FENNODEXUtil.IsPack(packType))
		{
			ToastMessage.instance.SetMessage(Util.StringFormat("[CheatManager] GetPackRequest, \n" + packType + " is not pack."), 0.75f);
			return null;
		}

		var request = GetBaseRequest("cheat/pack");
		request.EncodeInt( "boosterPackType", (int)packType );
		request.EncodeInt( "tier", (int)(LadderTier)Enum.Parse(typeof(LadderTier), splitString[2], true) );
		return request;
	}

	/// <summary>
	/// Picks the free pack with the smallest activateTime. With times 500, 300 and 800 it picks the
	/// pack at 300. The comparison is strict, so on a tie the first pack in enumeration order wins.
	/// An empty dictionary returns null.
	/// </summary>
	HTTPRequest GetFreeBoosterPackActiveRequest()
	{
		if (GSingleton<StorageUser>.instance.freePackDictionary.Count <= 0) return null;

		// 가장 가까운 활성화 시간을 가진 보너스팩
		FreeBoosterData targetFreePack = null;

		var enumerator = GSingleton<StorageUser>.instance.freePackDictionary.GetEnumerator() as IDictionaryEnumerator;
		FreeBoosterData freePack = null;
		double freePackActivateTime;
		double targetPackActivateTime = double.MaxValue;
		while(enumerator.MoveNext())
		{
			freePack = enumerator.Value as FreeBoosterData;
			freePackActivateTime = Convert.ToDouble(freePack.activateTime);
			if (targetPackActivateTime > freePackActivateTime)
			{
				targetPackActivateTime = freePackActivateTime;
				targetFreePack = freePack;
			}
		}

		if (targetFreePack == null) return null;

		var request = GetBaseRequest("cheat/pack/free/activate_time");
		request.EncodeUInt64("packNo", targetFreePack.boosterNo);


		return request;
	}

	/// <summary>
	/// Uses the same earliest-activateTime selection as the activate-time builder but targets the
	/// open_time endpoint.
	/// </summary>
	HTTPRequest GetFreeBoosterPackOpenRequest()
	{
		if (GSingleton<StorageUser>.instance.freePackDictionary.Count <= 0) return null;

		// 가장 가까운 활성화 시간을 가진 보너스팩
		FreeBoosterData targetFreePack = null;

		var enumerator = GSingleton<StorageUser>.instance.freePackDictionary.GetEnumerator() as IDictionaryEnumerator;
		FreeBoosterData freePack = null;
		double freePackActivateTime;
		double targetPackActivateTime = double.MaxValue;
		while(enumerator.MoveNext())
		{
			freePack = enumerator.Value as FreeBoosterData;
			freePackActivateTime = Convert.ToDouble(freePack.activateTime);
			if (targetPackActivateTime > freePackActivateTime)
			{
				targetPackActivateTime = freePackActivateTime;
				targetFreePack = freePack;
			}
		}

		if (targetFreePack == null) return null;

		var request = GetBaseRequest("cheat/pack/free/open_time");
		request.EncodeUInt64("packNo", targetFreePack.boosterNo);


		return request;
	}

	/// <summary>
	/// Uses the tile booster dictionary but selects in the same way and posts to the same free-pack
	/// activate_time endpoint.
	/// </summary>
	HTTPRequest GetTileBoosterPackActiveRequest()
	{
		if (GSingleton<StorageUser>.instance.tileBoosterPackDictionary.Count <= 0) return null;

		// 가장 가까운 활성화 시간을 가진 보너스팩
		FreeBoosterData targetFreePack = null;

		var enumerator = GSingleton<StorageUser>.instance.tileBoosterPackDictionary.GetEnumerator() as IDictionaryEnumerator;
		FreeBoosterData freePack = null;
		double freePackActivateTime;
		double targetPackActivateTime = double.MaxValue;
		while(enumerator.MoveNext())
		{
			freePack = enumerator.Value as FreeBoosterData;
			freePackActivateTime = Convert.ToDouble(freePack.activateTime);
			if (targetPackActivateTime > freePackActivateTime)
			{
				targetPackActivateTime = freePackActivateTime;
				targetFreePack = freePack;
			}
		}

		if (targetFreePack == null) return null;

		var request = GetBaseRequest("cheat/pack/free/activate_time");
		request.EncodeUInt64("packNo", targetFreePack.boosterNo);


		return request;
	}

	/// <summary>
	/// Uses the tile booster dictionary and the free-pack open_time endpoint, with the same
	/// earliest-activateTime selection.
	/// </summary>
	HTTPRequest GetTileBoosterPackActiveOpenRequest()
	{
		if (GSingleton<StorageUser>.instance.tileBoosterPackDictionary.Count <= 0) return null;

		// 가장 가까운 활성화 시간을 가진 보너스팩
		FreeBoosterData targetFreePack = null;

		var enumerator = GSingleton<StorageUser>.instance.tileBoosterPackDictionary.GetEnumerator() as IDictionaryEnumerator;
		FreeBoosterData freePack = null;
		double freePackActivateTime;
		double targetPackActivateTime = double.MaxValue;
		while(enumerator.MoveNext())
		{
			freePack = enumerator.Value as FreeBoosterData;
			freePackActivateTime = Convert.ToDouble(freePack.activateTime);
			if (targetPackActivateTime > freePackActivateTime)
			{
				targetPackActivateTime = freePackActivateTime;
				targetFreePack = freePack;
			}
		}

		if (targetFreePack == null) return null;

		var request = GetBaseRequest("cheat/pack/free/open_time");
		request.EncodeUInt64("packNo", targetFreePack.boosterNo);


		return request;
	}

	/// <summary>
	/// Takes no arguments. The reply's "quests" array is applied by DecodeQuests.
	/// </summary>
	HTTPRequest GetResetAllQuestCheatRequest(string[] splitString = null)
	{
		var request = GetBaseRequest("cheat/quest/reset/all");

		return request;
	}

	void DecodeLevel(HTTPResponse response)
	{
		int curLvl = response.DecodeInt("level");
		GSingleton<StorageUser>.instance.SetUserLevelInfo( curLvl );
	}

	void DecodeExp(HTTPResponse response)
	{
		int curExp = response.DecodeInt("exp");
		GSingleton<StorageUser>.instance.SetUserExpInfo( curExp );
	}

	/// <summary>
	/// Each entry is converted by CardData.ConvertToData and stored in order. An empty array
	/// changes nothing.
	/// </summary>
	void DecodeCards(HTTPResponse[] responseArray)
	{
		HTTPResponse tempResponse = null;
		CardData cardData = null;
		for(int index = 0; index < responseArray.Length; index++)
		{
			tempResponse = responseArray[index];

			cardData = CardData.ConvertToData(tempResponse);
			GSingleton<StorageUser>.instance.SetCardData(cardData);
		}
	}

	/// <summary>
	/// Each entry carries tableNo, cardTableNo and slotIdx. A special that already exists for the
	/// base card and cardTableNo only gets its slot updated; otherwise a new one is created and
	/// added. A missing table row or an unowned base card is logged, and that entry is skipped.
	/// </summary>
	void DecodeSpecials(HTTPResponse[] responseArray)
	{
		HTTPResponse tempResponse = null;
		ulong baseCardNo = 0;
		int tableNo = 0, cardTableNo = 0, slotIdx = -1;
		TableCardSpecialRenewalData tempSpecialRenewalTableData = null;
		CardSpecialData tempSpecialData = null;
		for(int index = 0; index < responseArray.Length; index++)
		{
			tempResponse = responseArray[index];

			tableNo = tempResponse.DecodeInt("tableNo");
			cardTableNo = tempResponse.DecodeInt("cardTableNo");
			slotIdx = tempResponse.DecodeInt("slotIdx");

			tempSpecialRenewalTableData = TableCardSpecialRenewal.GetData(tableNo);

			if (tempSpecialRenewalTableData == null)
			{
				QUADABEX.Debug.LogErrorWithAdditionalData("[CheatManager] DecodeSpecials, tempSpecialRenewalTableData is null. tableNo=", tableNo);
			}
			else
			{
				// The base card is looked up by the table row's baseCardIndex; a costume whose base
				// card the player does not own is logged and skipped. Its cardNo is what the costume
				// is stored and attached under.
				var baseCardData = GSingleton<StorageUser>.instance.GetCardDataByOriginTableNo(tempSpecialRenewalTableData.baseCardIndex);
				if (baseCardData == null)
				{
					QUADABEX.Debug.LogErrorWithAdditionalData("[CheatManager] DecodeSpecials, base card data is null. tableNo=", tableNo);
					continue;
				}
				baseCardNo = baseCardData.cardNo;
				tempSpecialData = GSingleton<StorageUser>.instance.GetSpecialData(baseCardNo, cardTableNo);

				if (tempSpecialData != null)
				{
					tempSpecialData.SetSlotIndex(slotIdx);
				}
				else
				{
					tempSpecialData = new CardSpecialData( baseCardNo, cardTableNo, slotIdx );
					GSingleton<StorageUser>.instance.AddSpecialData(tempSpecialData, false);
				}

				// Only a slot index above zero attaches the special to the card, so 0 or -1 leaves
				// the card's equipped slots as they are.
				if (slotIdx > 0)
				{
					GSingleton<StorageUser>.instance.GetCardData(baseCardNo).SetSpecialData(cardTableNo, slotIdx);
				}
			}
		}
	}

	/// <summary>
	/// The new-emoticon flag is stored per user, keyed by NEW_EMOTICON plus userNo. An empty array
	/// leaves the flag untouched.
	/// </summary>
	void DecodeEmoticons(HTTPResponse[] tempResponseArray)
	{
		HTTPResponse tempResponse = null;

		for(int index = 0; index < tempResponseArray.Length; index++)
		{
			tempResponse = tempResponseArray[index];

			GSingleton<StorageUser>.instance.UpdateEmoticon( EmoticonData.ConvertToData( tempResponse ) );
			PJPlayerPrefs.SetBool(PJConst.NEW_EMOTICON + GSingleton<StorageUser>.instance.userNo, true);
		}
	}

	/// <summary>
	/// Both "tier" and "ladderPoint" must be present, because the dictionary indexer throws when a
	/// key is missing.
	/// </summary>
	void DecodePlayer(Dictionary<string, HTTPResponse> responseDictionary)
	{
		int tier = responseDictionary["tier"].DecodeInt();
		GSingleton<StorageUser>.instance.userData.SetTier(tier);

		int ladderPoint = responseDictionary["ladderPoint"].DecodeInt();
		GSingleton<StorageUser>.instance.userData.SetLadderPoint(ladderPoint);
	}

	void DecodePack(HTTPResponse response)
	{
		BoosterData boosterData = BoosterData.ConvertToData( response, false );
		GSingleton<StorageUser>.instance.SetBoosterPackData(boosterData);
	}

	void DecodeFreePack(HTTPResponse response)
	{
		FreeBoosterData freeBoosterData = FreeBoosterData.ConvertToData( response );
		GSingleton<StorageUser>.instance.SetFreeBoosterPack(freeBoosterData);
	}

	/// <summary>
	/// nextRefreshTime arrives as a string and is converted to a double before the AchievementData
	/// is built. Each quest is stored under its own tableNo.
	/// </summary>
	void DecodeQuests(HTTPResponse[] tempResponseArray)
	{
		HTTPResponse tempResponse = null;

		int tableNo = 0;
		int detailTableNo = 0;
		int count = 0;
		bool isComplete = false;
		double nextRefreshTime = 0F;

		for(int index = 0; index < tempResponseArray.Length; index++)
		{
			tempResponse = tempResponseArray[index];

			tableNo = tempResponse.DecodeInt("tableNo");
			detailTableNo = tempResponse.DecodeInt("detailTableNo");
			count = tempResponse.DecodeInt("count");
			isComplete = tempResponse.DecodeBool("isComplete");
			nextRefreshTime = System.Convert.ToDouble(tempResponse.DecodeStr("nextRefreshTime"));

			AchievementData tempAchiveData = new AchievementData(tableNo, detailTableNo, count, isComplete, nextRefreshTime);
			GSingleton<StorageUser>.instance.SetQuestData(tempAchiveData.tableNo, tempAchiveData);
		}
	}
}
}
