/*
 * Sends the game client's HTTP requests for user, card, booster pack, shop, quest, kingdom,
 * ranking, tutorial, replay and ad features from one singleton, and applies each response to
 * shared client state. Each method that sends builds an HTTPRequest, all but RequestMyInfo through
 * GetBaseResquest, and passes it to GameHTTPHandler_Clone with a response lambda. That lambda
 * decodes named fields into StorageUser, StorageShop, the KingdomDataPoolManager pool or a
 * KingdomData taken from that pool before sending. In most handlers the caller's delegate runs
 * after those writes, so callbacks read updated stores. Optional fields are guarded with
 * ContainsKey; wealth and product arrays usually are not.
 */
using System.Collections.Generic;
using QUADABEX;
using System;

namespace FENNODEX
{
    // -----------------------------------------------
    // Game Info Net Manager (Singleton)
    // -----------------------------------------------
    public class GameInfoNetManager : GSingleton<GameInfoNetManager>
    {
        #region Delegate
        /// <summary>
        /// Receives the get_user response exactly as it arrived. RequestMyInfo decodes and stores
        /// nothing, so unlike most callbacks in this class, all parsing of the user record is left
        /// to the delegate's target.
        /// </summary>
        public delegate void RecevieMyInfo(HTTPResponse res);
        public delegate void RecevieAnotherUserInfo(ProfileData profileData);
        /// <summary>
        /// Carries one BoosterData per element of the server's packs array, in the order the server
        /// sent them. RequestUserBoosterPackInfo builds the list fresh for each call and does not
        /// store it anywhere.
        /// </summary>
        public delegate void RecevieUserBoosterPackInfo(List<BoosterData> datalist);
        /// <summary>
        /// The two lists run in parallel: isClosed[i] is the closed flag decoded from the same
        /// adsPacks element that produced datalist[i]. For example, a three-pack response yields
        /// two lists of length three whose indexes refer to the same packs.
        /// </summary>
        public delegate void RecevieAdsSlotBoosterPackInfo(List<BoosterData> datalist, List<bool> isClosed);
        public delegate void RecevieUserWealthInfo();
        public delegate void RecevieUserPlayerInfo();
        public delegate void RecevieNickSet();
        public delegate void RecevieShopItemRefreshed();
        /// <summary>
        /// Each flag is one boolean field of the user/nick/validation response, passed on in this
        /// order. The flags are not combined, so the receiver decides which failures to report and
        /// in what priority.
        /// </summary>
        public delegate void ReceiveNickCheck(bool hasPunctuation, bool hasWhitespace, bool hasProhibitedWord, bool invalidLength, bool duplicated);
        /// <summary>
        /// Used by RequestPlunderMatchingInfo, which fills host, port and token from the
        /// match/plunder response. Port arrives as an int, and host and token as strings.
        /// </summary>
        public delegate void ReceiveMatchingInfo(string host, int port, string token);
        /// <summary>
        /// Receives the deck index, card index and card number echoed back in the server's
        /// response, not the values the caller sent. A receiver that compares them can detect a
        /// server-side adjustment.
        /// </summary>
        public delegate void ReceiveSetCardInDeck(int deckIdx, int cardIdx, ulong cardNo);
        /// <summary>
        /// Carries the deck index the server confirmed. RequestSelectdeck has already stored it as
        /// the selected deck by the time this fires.
        /// </summary>
        public delegate void ReceiveSelectdeck(int deckIdx);
        public delegate void ReceiveCardLevelUp(CardData carddata);               //Update Card Data
        public delegate void ReceiveNewCardData();
        public delegate void ReceiveBoosterPackUnlock(BoosterData data);
        /// <summary>
        /// When this fires, products and productsFromPack have already been written into
        /// StorageUser and wealth and quests updated. appliedBuffs holds the raw integers of the
        /// response's appliedBuffs array, in order.
        /// </summary>
        public delegate void ReceiveBoosterPackOpen(int packNo, List<ProductData> products, List<ProductData> productsFromPack, List<int> appliedBuffs);
        
        public delegate void ReceiveAdsSlotBoosterPackUnlock(BoosterData data);
        /// <summary>
        /// Same shape as ReceiveBoosterPackOpen. RequestAdsSlotBoosterPackOpen passes 1 as packNo
        /// instead of a value read from the response.
        /// </summary>
        public delegate void ReceiveAdsSlotBoosterPackOpen(int packNo, List<ProductData> products, List<ProductData> productsFromPack, List<int> appliedBuffs);
        public delegate void ReceiverFreeBoosterPackUnlock(FreeBoosterData data);
        /// <summary>
        /// packShopItemTableNo is taken from the response's tableNo field, not from the packNo the
        /// caller sent. The stored free packs, product lists, wealth and quests are already updated
        /// when this fires.
        /// </summary>
        public delegate void ReceiverFreeBoosterPackOpen(int packShopItemTableNo, List<ProductData> products, List<ProductData> productsFromPack, List<int> appliedBuffs);
        public delegate void ReceiverFreeHugeBoosterPackUnlock(FreeBoosterData data);
        public delegate void ReceiverFreeHugeBoosterPackOpen(int packShopItemTableNo, List<ProductData> products, List<ProductData> productsFromPack, List<int> appliedBuffs);
        public delegate void ReceiverTileBoosterPackUnlock(FreeBoosterData data);
        /// <summary>
        /// Fired by RequestTileBoosterPackOpen after the tile packs, products, wealth, quests and
        /// the absolute tile point have been stored.
        /// </summary>
        public delegate void ReceiverTileBoosterPackOpen(int packShopItemTableNo, List<ProductData> products, List<ProductData> productsFromPack, List<int> appliedBuffs);

        public delegate void ReceiverUseUserSpecial();
        public delegate void ReceiverUserSpecialSlotExtend();
        public delegate void ReceiverUseKingdomSpecial();
        public delegate void ReceiverKingdomSpecialSlotExtend();
        /// <summary>
        /// Both lists have already been written into StorageUser before this fires. RequestShopBuy
        /// never invokes it when the server marks the item disabled; only the separate disable
        /// action runs then.
        /// </summary>
        public delegate void ReceiverShopBuy(List<ProductData> products, List<ProductData> productsFromPack);
        /// <summary>
        /// shopItemPackTableNo is 0 when the cash-provide response carries no tableNo. The lists
        /// are the stored product lists of the claimed order.
        /// </summary>
        public delegate void ReceiverShopCashBuy(int shopItemPackTableNo, List<ProductData> products, List<ProductData> productsFromPack);
        public delegate void ReceiverShopInfo();
        public delegate void ReceiverItemUse();
        public delegate void ReceiverQuestData();
        /// <summary>
        /// shopItemData comes from the first item code of the quest detail row named by the
        /// response's tableNo. The List&lt;int&gt; holds the shopItemTableNos values in response
        /// order, and both product lists are already stored.
        /// </summary>
        public delegate void ReceiverQuestReward(TableShopItemData shopItemData, List<int> shopItemTableNoListDictionary, List<ProductData> productsList, List<ProductData> productsFromPackList);
        /// <summary>
        /// All three values are gains worked out by RequestTutorialBattleResult from before and
        /// after values. Each is 0 when its response field is missing.
        /// </summary>
        public delegate void ReceiverTutorialBattleResult(int gainPackTableNo, int gainTilePoint, int gainGold);

        public delegate void ReceiveReplayView();
        public delegate void ReceiveReplayUploadToken(string token);

        public delegate void ReceiverAdsStart();
        public delegate void ReceiverAdsReward();
        public delegate void ReceiverTutorialComplete();

        public delegate void ReceiverCreateKingdom(KingdomData kingdomData);
        public delegate void ReceiverRecommendedKingdomList(List<KingdomData> kingdomDataList);
        /// <summary>
        /// isWaitAccpet is the server's waitAccept flag. kingdomData is null when the join response
        /// carries no kingdom object; otherwise it has already been added to the kingdom pool.
        /// </summary>
        public delegate void ReceiverJoinKingdom(bool isWaitAccpet, KingdomData kingdomData);
        public delegate void ReceiverLeaveKingdom();
        public delegate void ReceiverDisbandKingdom();
        /// <summary>
        /// kingdomData can be the pooled object returned without any request when cached data is
        /// available and not forced; the flag is false on that path.
        /// </summary>
        public delegate void ReceiverKingdomInfo(KingdomData kingdomData, bool isBanishedUser); // throw banisned info
        public delegate void ReceiverKingdomSearch(List<KingdomData> kingdomDataList);
        /// <summary>
        /// responseCardData is null when the upgrade response has no kingdomCards array, because
        /// the card is looked up only after that array is applied.
        /// </summary>
        public delegate void ReceiverKingdomCardUpgrade(CardData responseCardData);
        public delegate void ReceiverKingdomNonUnitUpgrade();
        public delegate void ReceiverKingdomCardBuy();
        public delegate void ReceiverKingdomMarkBuy();
        public delegate void ReceiverSettingKingdom();
        public delegate void ReceiverKingdomDeckSetting();
        public delegate void ReceiverKingdomCardLike();
        public delegate void ReceiverKingdomCardLikeReset();
        public delegate void ReceiverKingdomCardDonate();
        /// <summary>
        /// The list is built fresh from kingdomHistory entries and is empty when the field is
        /// missing; it is not kept in the kingdom pool.
        /// </summary>
        public delegate void ReceiverKingdomHistory(List<KingdomHistoryData> kingdomHistoryDataList);
        public delegate void ReceiverKingdomCardSpecialBuy();
        public delegate void ReceiverKingdomLevelUp();
        /// <summary>
        /// Receives the newMemberType from the response, or 0 when that field is missing.
        /// </summary>
        public delegate void ReceiverKingdomMemberSetType(int changeMemberType);
        public delegate void ReceiverKingdomMemberBanish();
        public delegate void ReceiverKingdomSchedule();
        /// <summary>
        /// All three dictionaries use the same keys, the tableNo of each reward entry. Entries
        /// sharing a tableNo have their lists concatenated under that key rather than replacing one
        /// another.
        /// </summary>
        public delegate void ReceiverKingdomRankingReward(int tableNo, Dictionary<int, List<int>> shopItemTableNoListDictionary, Dictionary<int, List<ProductData>> productsDictionary, Dictionary<int, List<ProductData>> productsFromPackDictionary);
        /// <summary>
        /// tableNo is the response's tableNo. The three lists come straight from the response's
        /// shopItemTableNos, products and productsFromPack arrays.
        /// </summary>
        public delegate void ReceiverKingdomRankingPlayerReward(int tableNo, List<int> shopItemTableNoList, List<ProductData> products, List<ProductData> productsFromPack);
        public delegate void ReceiverKingdomBattleDailyReward(List<ProductData> products, List<ProductData> productsFromPack);
        /// <summary>
        /// The first two lists are empty when rankings or topRankings are missing.
        /// userPlayerRankingData is null when the response carries no playerRanking.
        /// </summary>
        public delegate void ReceiverPlayerRanking(List<PlayerRankingData> playerRankingDataList, List<PlayerRankingData> topPlayerRankingDataList, PlayerRankingData userPlayerRankingData);
        /// <summary>
        /// Each collection is empty, and playerKingdomRankingData null, when its response field is
        /// missing.
        /// </summary>
        public delegate void ReceiverKingdomRanking(List<KingdomScheduleData> kingdomScheduleDataList, List<KingdomRankingData> topRankKingdomRankingDataList, List<KingdomRankingData> kingdomRankingDataList, KingdomRankingData playerKingdomRankingData);
        /// <summary>
        /// Same as ReceiverKingdomRanking plus totalRoundCount, which is 0 when the response
        /// carries no roundCount.
        /// </summary>
        public delegate void ReceiverPrevKingdomRanking(List<KingdomScheduleData> kingdomScheduleDataList, List<KingdomRankingData> topRankKingdomRankingDataList, List<KingdomRankingData> kingdomRankingDataList, KingdomRankingData playerKingdomRankingData, int totalRoundCount);
        public delegate void ReceiverKingdomHallOfFameRanking(List<KingdomSeasonTopRankData> seasonTopKingdomRankDataList, List<KingdomTopRankCountData> seasonTopKingdomRankCountDataList);
        /// <summary>
        /// The list holds one entry per seasonTopRanks element of the detail response and is empty
        /// when that field is missing.
        /// </summary>
        public delegate void ReceiverKingdomHallOfFameDetailRanking(List<KingdomSeasonTopRankDetailData> seasonTopRankDetailDataList);
        #endregion delegate

        #region Request
        /// <summary>
        /// Fetches the full user record with the key and user number given as arguments rather than
        /// those in StorageUser, because it builds its HTTPRequest directly instead of through
        /// GetBaseResquest. It can therefore run before StorageUser holds credentials. The callback
        /// gets the raw response and must do all decoding itself.
        /// </summary>
        public void RequestMyInfo(string key, ulong uid, RecevieMyInfo Callback)
        {
            Debug.LogWarning("-------------------------RequestMyInfo------------------------- ");
            HTTPRequest request = new HTTPRequest("get_user");//접속한 상태에서는 get_user로 유지정보를 얻는다.
            request.EncodeStr("key", key);
            request.EncodeUInt64("userNo", uid);
            // The asset bundle loader's current table key is read when the request is built, so
            // the value sent is whatever the loader holds at that moment, not at response time.
            request.EncodeStr("tableHashKey", AssetBundleLoader.instance.currentAssetBundleTableKey);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                Debug.LogWarning("-------------------------Response MyInfo------------------------- ");
                Callback(res);
            });
        }

        /// <summary>
        /// Looks up another player's profile. The requested anotherUserNo is passed to
        /// ProfileData.ConvertToData alongside the response, so the result is tied to the number
        /// the caller asked for. Nothing is written into the local stores.
        /// </summary>
        public void RequestAnotherUserInfo(ulong anotherUserNo, RecevieAnotherUserInfo Callback)
        {
            HTTPRequest request = GetBaseResquest("get_another_user");
            request.EncodeUInt64("anotherUserNo", anotherUserNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                ProfileData responseData = ProfileData.ConvertToData(res, anotherUserNo);
                Callback(responseData);
            });
        }

        /// <summary>
        /// Loads the user's regular booster packs and passes them on without storing them, so
        /// keeping or displaying the packs is the callback's job.
        /// </summary>
        public void RequestUserBoosterPackInfo(RecevieUserBoosterPackInfo Callback)
        {
            HTTPRequest request = GetBaseResquest("user/pack");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var datalist = new List<BoosterData>();
                HTTPResponse[] packlist = res.DecodeArr("packs");
                HTTPResponse single = null;
                // Each element of packs is converted with the second argument false, as for
                // regular packs elsewhere, while ad-slot packs use true. An empty array produces
                // an empty list, and the callback still fires.
                for (int ix = 0; ix < packlist.Length; ix++)
                {
                    single = packlist[ix];
                    BoosterData data = BoosterData.ConvertToData(single, false);
                    datalist.Add(data);
                }
                Callback(datalist);
            });
        }

        /// <summary>
        /// Loads the ad-slot packs, converting each with the ad-slot flag true, and reports each
        /// slot's closed state in a parallel list. Neither list is stored here.
        /// </summary>
        public void RequestAdsSlotBoosterPackInfo(RecevieAdsSlotBoosterPackInfo Callback)
        {
            HTTPRequest request = GetBaseResquest("user/ads/pack");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var datalist = new List<BoosterData>();
                var isClosedList = new List<bool>();
                HTTPResponse[] packlist = res.DecodeArr("adsPacks");
                HTTPResponse single = null;
                for (int i = 0; i < packlist.Length; i++)
                {
                    single = packlist[i];
                    BoosterData data = BoosterData.ConvertToData(single, true);
                    datalist.Add(data);
                    // closed is read from the same element right after conversion, which keeps
                    // index i of both lists on one pack.
                    bool isClosed = single.DecodeBool("closed");
                    isClosedList.Add(isClosed);
                }
                Callback(datalist, isClosedList);
            });
        }

        /// <summary>
        /// Replaces the user's wealth table in StorageUser from the wealth array and then fires an
        /// argument-less callback. Callers read the new amounts from StorageUser afterwards.
        /// </summary>
        public void RequestUserWealthInfo(RecevieUserWealthInfo Callback)
        {
            HTTPRequest request = GetBaseResquest("user/wealth");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                HTTPResponse[] wealthlist = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(wealthlist);
                Callback();
            });
        }

        /// <summary>
        /// Refreshes the player record and battle results in StorageUser, then the shop flag in
        /// StorageShop, and calls back with no arguments.
        /// </summary>
        public void RequestUserPlayerInfo(RecevieUserPlayerInfo Callback)
        {
            HTTPRequest request = GetBaseResquest("user/player");
            Debug.LogWarning("-------------------------Request Player Info------------------------- ");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                
                // player is optional. A response without it leaves the stored player data as it
                // was, and the remaining steps still run.
                if (response.ContainsKey("player"))
                { 
                    Debug.LogWarning("[GameInfoNetManager] RequestUserPlayerInfo,  Response Player Info");
                    StorageUser.instance.SetPlayerData(response["player"]);   
                }
                
                // GetBattleResultList HTTPResponse
                if (response.ContainsKey("battleResults"))
                {
                    // battleResults is also optional; when present, the whole array goes to
                    // StorageUser in one call.
                    var battlelist = res.DecodeArr("battleResults");
                    StorageUser.instance.SetBattleResultDataListDictionary(battlelist);
                }

                // The shop flag is set from the whole response regardless of which optional parts
                // were present, and before the callback so the caller sees it.
                StorageShop.instance.SetShopFlag(res);

                Callback();
             
            });
        }

        /// <summary>
        /// Refreshes per-item purchase limits after a shop refresh. Without shopItemLimits in the
        /// response nothing is stored, yet the callback still runs.
        /// </summary>
        public void RequestShopItemRefreshed(RecevieShopItemRefreshed Callback)
        {
            HTTPRequest request = GetBaseResquest("user/item/refreshed");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();

                HTTPResponse[] limitlist = null;
                if (response.ContainsKey("shopItemLimits"))
                {
                    limitlist = res.DecodeArr("shopItemLimits");
                    StorageUser.instance.SetShopItemLimitDataList(limitlist);
                }
                Callback();

            });
        }

        /// <summary>
        /// Submits a new nickname. The nick in the response is not stored here; the handler only
        /// checks that the key exists, logs an error if it does not, and calls back in both cases.
        /// The callback cannot tell the two outcomes apart.
        /// </summary>
        public void RequestNickSet(string nick, RecevieNickSet callBack)
        {
            HTTPRequest request = GetBaseResquest("user/nick/change");
            request.EncodeStr("nick", nick);

            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                // The negation applies to ContainsKey before the comparison with true, so the test
                // holds exactly when nick is absent from the response.
                if (!response.ContainsKey("nick") == true)
                {
                    Debug.LogError("[GameInfoNetManager] RequestNickSet, nick is empty");
                }

                callBack();
            });
        }

        /// <summary>
        /// Asks the server to validate a nickname and forwards its five flags unchanged. Nothing is
        /// stored; the nickname itself is changed only through RequestNickSet.
        /// </summary>
        public void RequestNickCheck(string nick, ReceiveNickCheck callBack)
        {
            HTTPRequest request = GetBaseResquest("user/nick/validation");
            request.EncodeStr("nick", nick);

            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var responseHasPunctuation = res.DecodeBool("hasPunctuation");
                var responseHasWhitespace = res.DecodeBool("hasWhitespace");
                var responseHasProhibitedWord = res.DecodeBool("hasProhibitedWord");
                var responseInvalidLength = res.DecodeBool("invalidLength");
                var responseDupliceted = res.DecodeBool("duplicated");

                callBack(responseHasPunctuation, responseHasWhitespace, responseHasProhibitedWord, responseInvalidLength, responseDupliceted);
            });
        }

        public void RequestMatchingInfo(string key, ulong uid, ReceiveMatchingInfo Callback)
        {
        }

        /// <summary>
        /// Asks for a plunder match. Before calling back, the handler reads the gold and plunder
        /// ticket quantities from the wealth array by matching each entry's tableNo against the
        /// WealthType values.
        /// </summary>
        public void RequestPlunderMatchingInfo(ReceiveMatchingInfo Callback)
        {
            HTTPRequest request = GetBaseResquest("match/plunder");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeArr("wealth");
                UInt64 gold = 0;
                UInt64 ticket = 0;
                for (int iii = 0; iii < response.Length; iii++)
                {
                    if (response[iii].DecodeInt("tableNo") == (int)WealthType.Gold)
                    {
                        gold = response[iii].DecodeUInt64("quantity");
                    }
                    if (response[iii].DecodeInt("tableNo") == (int)WealthType.PlunderTicket)
                    {
                        ticket = response[iii].DecodeUInt64("quantity");
                    }
                }
                // The callback receives only the connection fields: host and token as strings and
                // port as an int.
                Callback(res.DecodeStr("host")
                    , res.DecodeInt("port")
                    , res.DecodeStr("token"));
            });
        }

        /// <summary>
        /// Places a card number into one slot of one deck on the server. The callback gets the slot
        /// and card decoded from the response; no local deck state changes here, so updating it is
        /// left to the callback.
        /// </summary>
        public void RequestSetCardInDeck(int deckIdx, int cardIdx, UInt64 cardNo, ReceiveSetCardInDeck Callback)
        {
            HTTPRequest request = GetBaseResquest("set_card");
            request.EncodeInt("deckIdx", deckIdx);
            request.EncodeInt("cardIdx", cardIdx);
            request.EncodeUInt64("cardNo", cardNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                int requestDeckIdx = res.DecodeInt("deckIdx");
                int requestCardIdx = res.DecodeInt("cardIdx");
                UInt64 requestCardNo = res.DecodeUInt64("cardNo");
                Callback(requestDeckIdx, requestCardIdx, requestCardNo);
            });
        }

        /// <summary>
        /// Stores the server-confirmed deck index as the selected deck before calling back. If the
        /// server answers with a different index than requested, the stored and reported value is
        /// the server's.
        /// </summary>
        public void RequestSelectdeck(int deckIdx, ReceiveSelectdeck Callback)
        {
            HTTPRequest request = GetBaseResquest("select_deck");
            request.EncodeInt("deckIdx", deckIdx);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var selectdeckidx = res.DecodeInt("deckIdx");
                StorageUser.instance.userData.privateUserData.SetSelectedDeckNo(selectdeckidx);
                Callback(selectdeckidx);
            });
        }

        /// <summary>
        /// Levels up one card. The handler updates the stored card from the response's card object,
        /// replaces wealth, optionally refreshes quests, then sets the user's level and exp before
        /// passing the stored card to the callback.
        /// </summary>
        public void RequestCardLevelUp(UInt64 cardNo, ReceiveCardLevelUp Callback)
        {
            HTTPRequest request = GetBaseResquest("card_level_up");
            request.EncodeUInt64("cardNo", cardNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] wealthlist = null;
                HTTPResponse single = null;

                int questTableNo = 0;
                int questDetailTableNo = 0;
                int questCount = 0;
                bool isQuestComplete = false;
                double nextRefreshTime = 0;

                // The CardData built from the card fields is used only to update the card already
                // held in StorageUser. The callback therefore receives that stored instance, not
                // this new object.
                var cardser = res.DecodeDic("card");
                CardData updatedata = new CardData(cardser["no"].DecodeUInt64()
                    , cardser["tableNo"].DecodeInt()
                    , cardser["level"].DecodeInt()
                    , cardser["quantity"].DecodeInt()
                    , cardser["slotCount"].DecodeInt());

                // The card is looked up by the number in the response. If StorageUser holds no
                // card with that number, the call on the next line throws a NullReferenceException
                // and the callback does not run.
                var originalcard = StorageUser.instance.GetCardData(updatedata.cardNo);
                originalcard.UpdateCardData(updatedata);

                // wealth is read through the indexer without a ContainsKey check, unlike quests,
                // so this handler relies on the server sending it.
                wealthlist = response["wealth"].DecodeArr();
                StorageUser.instance.SetUserWealthDataDictionary(wealthlist);

                if (response.ContainsKey("quests"))
                {
                    // The wealthlist variable is reused to hold the quests array. Each entry
                    // becomes an AchievementData stored under its own tableNo.
                    wealthlist = response["quests"].DecodeArr();
                    questTableNo = 0;
                    questDetailTableNo = 0;
                    questCount = 0;
                    isQuestComplete = false;
                    nextRefreshTime = 0;
                    for (int iii = 0; iii < wealthlist.Length; iii++)
                    {
                        single = wealthlist[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }

                // Level and exp are applied last, after card, wealth and quest updates, and both
                // are read without a presence check.
                StorageUser.instance.SetUserLevelInfo(res.DecodeInt("level"));
                StorageUser.instance.SetUserExpInfo(res.DecodeInt("exp"));

                Callback(originalcard);
            });
        }


        /// <summary>
        /// Writes every card in the cards array into StorageUser, then clears isUpdateCardData. The
        /// flag is reset only after all cards are written, so code that checks it sees the full
        /// set.
        /// </summary>
        public void RequestCardData(ReceiveNewCardData Callback)
        {
            HTTPRequest request = GetBaseResquest("user/card");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var cardlist = res.DecodeArr("cards");
                HTTPResponse single = null;
                for (int iii = 0; iii < cardlist.Length; iii++)
                {
                    single = cardlist[iii];
                    CardData data = CardData.ConvertToData(single);
                    StorageUser.instance.SetCardData(data);
                }
                StorageUser.instance.isUpdateCardData = false;
                Callback();
            });
        }

        /// <summary>
        /// Unlocks one regular pack and returns the BoosterData built from the response's pack
        /// object with the regular-pack flag false. The result is not written into StorageUser
        /// here.
        /// </summary>
        public void RequestBoosterPackUnlock(UInt64 packNo, ReceiveBoosterPackUnlock Callback)
        {
            HTTPRequest request = GetBaseResquest("pack/unlock");
            request.EncodeUInt64("packNo", packNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                BoosterData newBoosterData = BoosterData.ConvertToData(response["pack"], false);
                Callback(newBoosterData);
            });
        }

        /// <summary>
        /// Opens a regular booster pack, telling the server whether to pay with candy. The response
        /// is applied in a fixed order: products and productsFromPack are converted and stored,
        /// applied buffs collected, wealth replaced, and quests updated when present. Only then
        /// does the callback get the response's pack number and the three lists.
        /// </summary>
        public void RequestBoosterPackOpen(UInt64 packNo, bool iscandy, ReceiveBoosterPackOpen Callback)
        {
            HTTPRequest request = GetBaseResquest("pack/open");
            request.EncodeUInt64("packNo", packNo);
            request.EncodeBool("useCandy", iscandy);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // gainPackNo is the response's packNo decoded as an int, while the request sent
                // packNo as a UInt64.
                int gainPackNo = res.DecodeInt("packNo");
                List<ProductData> products = new List<ProductData>();
                arr = res.DecodeArr("products");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    products.Add(ProductData.ConvertToData(single));
                }
                // Each product list is stored in StorageUser as soon as it is built, and the same
                // list objects are later passed to the callback.
                StorageUser.instance.SetProductDataList(products);

                List<ProductData> productsFromPack = new List<ProductData>();
                arr = res.DecodeArr("productsFromPack");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    productsFromPack.Add(ProductData.ConvertToData(single));
                }

                StorageUser.instance.SetProductDataList(productsFromPack);

                // appliedBuffs entries are bare integers, so each element is decoded without a
                // field name. An empty array gives an empty list.
                List<int> appliedBuffs = new List<int>();
                arr = res.DecodeArr("appliedBuffs");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    appliedBuffs.Add(single.DecodeInt());
                }

                // wealth is decoded without a presence check here, unlike quests.
                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);
                
                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");
                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }
                Callback(gainPackNo, products, productsFromPack, appliedBuffs);
            
            });
        }


        /// <summary>
        /// Unlocks an ad-slot pack. Each element of the returned adsPacks array is converted with
        /// the ad-slot flag true and passed to the callback separately. A response with three packs
        /// calls it three times, and an empty array never calls it.
        /// </summary>
        public void RequestAdsSlotBoosterPackUnlock(UInt64 packNo, ReceiveBoosterPackUnlock Callback)
        {
            HTTPRequest request = GetBaseResquest("ads/pack/unlock");
            request.EncodeUInt64("packNo", packNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var datalist = res.DecodeArr("adsPacks");
                HTTPResponse single = null;
                for (int iii = 0; iii < datalist.Length; iii++)
                {
                    single = datalist[iii];
                    BoosterData data = BoosterData.ConvertToData(single, true);
                    Callback(data);
                }
            });
        }


        /// <summary>
        /// Opens an ad-slot pack with optional candy payment. It follows the same decode order as
        /// RequestBoosterPackOpen, with an extra optional shopItemLimits update just before the
        /// callback.
        /// </summary>
        public void RequestAdsSlotBoosterPackOpen(UInt64 packNo, bool iscandy, ReceiveAdsSlotBoosterPackOpen Callback)
        {
            HTTPRequest request = GetBaseResquest("ads/pack/open");
            request.EncodeUInt64("packNo", packNo);
            request.EncodeBool("useCandy", iscandy);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // The response's packNo is not read here, so the callback receives 1 whatever the
                // response contains.
                int gainPackNo = 1;//광고보상보스터로 고정
                List<ProductData> products = new List<ProductData>();
                arr = res.DecodeArr("products");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    products.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(products);

                List<ProductData> productsFromPack = new List<ProductData>();
                arr = res.DecodeArr("productsFromPack");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    productsFromPack.Add(ProductData.ConvertToData(single));
                }

                StorageUser.instance.SetProductDataList(productsFromPack);

                List<int> appliedBuffs = new List<int>();
                arr = res.DecodeArr("appliedBuffs");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    appliedBuffs.Add(single.DecodeInt());
                }

                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");
                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }

                // Purchase limits are refreshed only when the response includes shopItemLimits;
                // otherwise the stored limits stay as they were.
                if (response.ContainsKey("shopItemLimits"))
                {
                    var shopItemLimits = res.DecodeArr("shopItemLimits");
                    StorageUser.instance.SetShopItemLimitDataList(shopItemLimits);
                }
                Callback(gainPackNo, products, productsFromPack, appliedBuffs);

            });
        }

        /// <summary>
        /// Unlocks a free pack, sending packNo as an int. The result is built straight from the
        /// response's freePacks value and handed back without being stored.
        /// </summary>
        public void RequestFreeBoosterPackUnlock(int packNo, ReceiverFreeBoosterPackUnlock Callback)
        {
            HTTPRequest request = GetBaseResquest("pack/free/unlock");
            request.EncodeInt("packNo", packNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();

                FreeBoosterData newFreeBoosterData = FreeBoosterData.ConvertToData(response["freePacks"]);
                Callback(newFreeBoosterData);

            });
        }

        /// <summary>
        /// Opens a free pack. Returned free packs are stored first, then products, applied buffs,
        /// wealth and quests follow the same path as the regular open, and the callback gets the
        /// response's tableNo as the pack number.
        /// </summary>
        public void RequestFreeBoosterPackOpen(ulong packNo, ReceiverFreeBoosterPackOpen Callback)
        {
            HTTPRequest request = GetBaseResquest("pack/free/open");
            request.EncodeUInt64("packNo", packNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                arr = res.DecodeArr("freePacks");

                // 무료 기본 팩은 stock.
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    // Each returned free pack is stored through SetFreeBoosterPack before any
                    // products are handled.
                    single = arr[iii];
                    FreeBoosterData newFreeBoosterData = FreeBoosterData.ConvertToData(single);
                    StorageUser.instance.SetFreeBoosterPack(newFreeBoosterData);
                }

                // The callback's pack number comes from the response's tableNo, not from the
                // packNo that was sent.
                int gainPackNo = res.DecodeInt("tableNo");
                List<ProductData> products = new List<ProductData>();
                arr = res.DecodeArr("products");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    products.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(products);

                List<ProductData> productsFromPack = new List<ProductData>();
                arr = res.DecodeArr("productsFromPack");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    productsFromPack.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(productsFromPack);
                
                List<int> appliedBuffs = new List<int>();
                arr = res.DecodeArr("appliedBuffs");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    appliedBuffs.Add(single.DecodeInt());
                }

                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");
                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }
                Callback(gainPackNo, products, productsFromPack, appliedBuffs);

            });
        }

        /// <summary>
        /// Unlocks a free huge pack, sending packNo as an int. The result is built from the
        /// response's freeHugePacks value and returned without being stored.
        /// </summary>
        public void RequestFreeHugeBoosterPackUnlock(int packNo, ReceiverFreeHugeBoosterPackUnlock Callback)
        {
            HTTPRequest request = GetBaseResquest("pack/free/huge/unlock");
            request.EncodeInt("packNo", packNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();

                FreeBoosterData newFreeBoosterData = FreeBoosterData.ConvertToData(response["freeHugePacks"]);
                Callback(newFreeBoosterData);
            });
        }

        /// <summary>
        /// Opens a free huge pack. It matches RequestFreeBoosterPackOpen step for step except that
        /// returned packs come from freeHugePacks and go through SetFreeHugeBoosterPack.
        /// </summary>
        public void RequestFreeHugeBoosterPackOpen(UInt64 packNo, ReceiverFreeHugeBoosterPackOpen Callback)
        {
            HTTPRequest request = GetBaseResquest("pack/free/huge/open");
            request.EncodeUInt64("packNo", packNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                arr = res.DecodeArr("freeHugePacks");
                // 무료 천장팩은 stock.
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    // Each freeHugePacks element is stored before products, buffs, wealth and
                    // quests are processed, so the pack state is current when the callback runs.
                    single = arr[iii];
                    FreeBoosterData newFreeBoosterData = FreeBoosterData.ConvertToData(single);
                    StorageUser.instance.SetFreeHugeBoosterPack(newFreeBoosterData);
                }

                int gainPackNo = res.DecodeInt("tableNo");
                List<ProductData> products = new List<ProductData>();
                arr = res.DecodeArr("products");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    products.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(products);

                List<ProductData> productsFromPack = new List<ProductData>();
                arr = res.DecodeArr("productsFromPack");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    productsFromPack.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(productsFromPack);
                
                List<int> appliedBuffs = new List<int>();
                arr = res.DecodeArr("appliedBuffs");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    appliedBuffs.Add(single.DecodeInt());
                }

                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");
                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }
                Callback(gainPackNo, products, productsFromPack, appliedBuffs);

            });
        }

        /// <summary>
        /// Unlocks a tile pack on the pack/winner endpoint and returns the FreeBoosterData built
        /// from the response's tilePacks value without storing it.
        /// </summary>
        public void RequestTileBoosterPackUnlock(int packNo, ReceiverFreeBoosterPackUnlock Callback)
        {
            HTTPRequest request = GetBaseResquest("pack/winner/unlock");
            request.EncodeInt("packNo", packNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();

                FreeBoosterData newFreeBoosterData = FreeBoosterData.ConvertToData(response["tilePacks"]);
                Callback(newFreeBoosterData);

            });
        }

        /// <summary>
        /// Opens a tile pack. Returned tilePacks are stored through SetTileBoosterPack, products,
        /// buffs, wealth and quests follow the usual order, and the tile point is refreshed last
        /// before the callback.
        /// </summary>
        public void RequestTileBoosterPackOpen(UInt64 packNo, ReceiverTileBoosterPackOpen Callback)
        {
            HTTPRequest request = GetBaseResquest("pack/winner/open");
            request.EncodeUInt64("packNo", packNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                arr = res.DecodeArr("tilePacks");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    FreeBoosterData newFreeBoosterData = FreeBoosterData.ConvertToData(single);
                    StorageUser.instance.SetTileBoosterPack(newFreeBoosterData);
                }

                int gainPackNo = res.DecodeInt("tableNo");
                List<ProductData> products = new List<ProductData>();
                arr = res.DecodeArr("products");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    products.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(products);

                List<ProductData> productsFromPack = new List<ProductData>();
                arr = res.DecodeArr("productsFromPack");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    productsFromPack.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(productsFromPack);

                List<int> appliedBuffs = new List<int>();
                arr = res.DecodeArr("appliedBuffs");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    appliedBuffs.Add(single.DecodeInt());
                }

                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");
                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }

                // tilePoint is read without a presence check and replaces the stored tile point as
                // an absolute value rather than being added to it.
                StorageUser.instance.tilePoint = res.DecodeInt("tilePoint");

                Callback(gainPackNo, products, productsFromPack, appliedBuffs);

            });
        }

        /// <summary>
        /// Equips a special on a card slot. Each returned costume either updates the matching
        /// stored special record or creates one, and those with a positive slot index are also
        /// attached to the card in StorageUser.
        /// </summary>
        public void RequestUseUserSpecial(UInt64 cardNo, int cardTableNo, int specialSlotIndex, ReceiverUseUserSpecial Callback)
        {
            HTTPRequest request = GetBaseResquest("costume/use");
            request.EncodeUInt64("cardNo", cardNo);
            request.EncodeInt("cardTableNo", cardTableNo);
            request.EncodeInt("slotIdx", specialSlotIndex);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                // The card the specials belong to comes from the response's cardNo, not from the
                // cardNo argument.
                var useSpecialCardNo = res.DecodeUInt64("cardNo");
                var costumeList = res.DecodeArr("costumes");
                HTTPResponse single = null;

                int costumeTableNo = 0;
                int costumeCardTableNo = 0;
                int costumeSlotIdx = -1;
                CardSpecialData costumeData = null;

                for (int iii = 0; iii < costumeList.Length; iii++)
                {
                    single = costumeList[iii];
                    costumeTableNo = single.DecodeInt("tableNo");
                    costumeCardTableNo = single.DecodeInt("cardTableNo");
                    costumeSlotIdx = single.DecodeInt("slotIdx");

                    // A special record already stored for this card and card table number has its
                    // slot index changed in place; otherwise a new record is created and added
                    // with the second argument false.
                    costumeData = StorageUser.instance.GetSpecialData(useSpecialCardNo, costumeCardTableNo);
                    if (costumeData != null)
                    {
                        costumeData.SetSlotIndex(costumeSlotIdx);
                    }
                    else
                    {
                        costumeData = new CardSpecialData(useSpecialCardNo, costumeCardTableNo, costumeSlotIdx);

                        StorageUser.instance.AddSpecialData(costumeData, false);
                    }

                    // Slot indexes of 0 or below stop after the record update, so such specials
                    // are never attached to the card. For example, slotIdx 2 leads to
                    // SetSpecialData(costumeCardTableNo, 2), while slotIdx -1 only updates the
                    // record.
                    if (costumeSlotIdx <= 0)
                        continue;

                    StorageUser.instance.GetCardData(useSpecialCardNo).SetSpecialData(costumeCardTableNo, costumeSlotIdx);
                }
                Callback();
            });
        }
        
        /// <summary>
        /// Extends a card's special slots, paying from user wealth. Wealth is replaced from the
        /// response, then any returned cards overwrite the stored ones before the callback.
        /// </summary>
        public void RequestUserSpecialSlotExtend(int specialOriginCardTableNo, ReceiverUserSpecialSlotExtend Callback)
        {
            HTTPRequest request = GetBaseResquest("card/slot/extend");
            request.EncodeInt("cardTableNo", specialOriginCardTableNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] wealthlist = null;
                HTTPResponse single = null;

                //res 안에 cards 복수형으로 리턴날라옴.
                wealthlist = res.DecodeArr("wealth");
                // wealth is decoded without a presence check; the cards array that follows is
                // optional.
                StorageUser.instance.SetUserWealthDataDictionary(wealthlist);

                if (response.ContainsKey("cards"))
                {
                    // StorageUser에 CardData 규격으로 단일 등록.
                    wealthlist = res.DecodeArr("cards");
                    // Each returned card is converted and written with SetCardData, so the stored
                    // card picks up the new slot count.
                    for (int iii = 0; iii < wealthlist.Length; iii++)
                    {
                        single = wealthlist[iii];
                        CardData data = CardData.ConvertToData(single);
                        StorageUser.instance.SetCardData(data);
                    }
                }

                Callback();
            });
        }
        

        /// <summary>
        /// Equips a special on a kingdom card. kingdomNo is not sent; it only selects which pooled
        /// KingdomData receives the returned kingdomCostumes.
        /// </summary>
        public void RequestUseKingdomSpecial(UInt64 kingdomNo, int originalCardTableNo, int specialCardTableNo, int specialSlotIndex, ReceiverUseKingdomSpecial callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/costume/use");
            request.EncodeInt("originalCardTableNo", originalCardTableNo);
            request.EncodeInt("costumeCardTableNo", specialCardTableNo);
            request.EncodeInt("slotIdx", specialSlotIndex);
            // The pool lookup runs before sending, so the lambda works on the KingdomData object
            // that was pooled at request time.
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();

                if (response.ContainsKey("kingdomCostumes"))
                {
                    HTTPResponse[] responseKingdomSpecialDataList = res.DecodeArr("kingdomCostumes");
                    // The second argument is null here, as in the other kingdom costume updates in
                    // this class.
                    requestKingdomData.SetKingdomSpecialDataListDictionaryWithCardData(responseKingdomSpecialDataList, null);
                }

                callBack();
            });
        }

        /// <summary>
        /// Extends a kingdom card's special slots. Both kingdomWealth and kingdomCards are optional
        /// and applied to the KingdomData fetched before sending.
        /// </summary>
        public void RequestKingdomSpecialSlotExtend(ulong kingdomNo, int specialOriginCardTableNo, ReceiverKingdomSpecialSlotExtend Callback)
        {
            HTTPRequest request = GetBaseResquest("kingdom/card/slot/extend");
            request.EncodeInt("tableNo", specialOriginCardTableNo);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;

                if (response.ContainsKey("kingdomWealth"))
                {
                    arr = res.DecodeArr("kingdomWealth");
                    requestKingdomData.SetKingdomWealthDictionary(arr);
                }

                if (response.ContainsKey("kingdomCards"))
                {
                    arr = res.DecodeArr("kingdomCards");
                    requestKingdomData.SetKingdomCardDataDictionary(arr, null);
                }

                Callback();
            });
        }

        /// <summary>
        /// Buys a shop item pack. Optional count, card table number and order ID are sent only when
        /// supplied. The response is applied as products, wealth, costumes, items, emoticons,
        /// quests and shop data, then analytics is logged and the callback runs.
        /// </summary>
        public void RequestShopBuy(int shopItemPackTableNo, Action<int> shopDisableItemAction, ReceiverShopBuy Callback, int buyCount = -1, int cardTableNo = -1, string orderID = "")
        {
            HTTPRequest request = GetBaseResquest("shop/buy");
            request.EncodeInt("tableNo", shopItemPackTableNo);
            // -1 marks an unset count or card table number, so those fields are only sent when the
            // caller passes a real value. A null or empty orderID likewise leaves orderId out.
            if (buyCount != -1)
            {
                request.EncodeInt("count", buyCount);
            }
            if (cardTableNo != -1)
            {
                request.EncodeInt("cardTableNo", cardTableNo);
            }
            if (!string.IsNullOrEmpty(orderID))
            {
                request.EncodeStr("orderId", orderID);
            }
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // A disabled item ends the handler early: the optional action receives the table
                // number, nothing is stored, and Callback is not invoked. Callers waiting on
                // Callback need the disable action to learn of this outcome.
                if (response.ContainsKey("isDisabled") == true)
                {
                    bool itemDisabled = res.DecodeBool("isDisabled");                    
                    if (itemDisabled == true)
                    {
                        if (shopDisableItemAction != null)
                            shopDisableItemAction(shopItemPackTableNo);
                        Debug.LogWarning("[GameInfoNetManager] RequestShopBuy, This shop item is disabled by server. shopItemPackTableNo= " + shopItemPackTableNo);
                        return;
                    }
                }

                // products and productsFromPack are decoded without presence checks, converted one
                // by one and stored in StorageUser.
                List<ProductData> products = new List<ProductData>();
                arr = res.DecodeArr("products");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    products.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(products);

                List<ProductData> productsFromPack = new List<ProductData>();
                arr = res.DecodeArr("productsFromPack");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    productsFromPack.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(productsFromPack);

                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                // Each costume is mapped through TableCardSpecialRenewal to its base card, and the
                // user's card with that origin table number supplies the card number. If the table
                // row is null, reading baseCardIndex throws and the handler stops before the
                // callback.
                if (response.ContainsKey("costumes"))
                {
                    arr = res.DecodeArr("costumes");
                    UInt64 responseCardNo = 0;
                    int responseSpecialTableNo = 0;
                    int responseSpecialCardTableNo = 0;
                    int responseSpecialSlotIndex = -1;
                    TableCardSpecialRenewalData tempSpecialRenewalTableData = null;
                    CardSpecialData responseCardSpecialData = null;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseSpecialTableNo = single.DecodeInt("tableNo");
                        responseSpecialCardTableNo = single.DecodeInt("cardTableNo");
                        responseSpecialSlotIndex = single.DecodeInt("slotIdx");
                        tempSpecialRenewalTableData = TableCardSpecialRenewal.GetData(responseSpecialTableNo);
                        responseCardNo = StorageUser.instance.GetCardDataByOriginTableNo(tempSpecialRenewalTableData.baseCardIndex).cardNo;
                        responseCardSpecialData = StorageUser.instance.GetSpecialData(responseCardNo, responseSpecialCardTableNo);
                        if (responseCardSpecialData != null)
                        {
                            responseCardSpecialData.SetSlotIndex(responseSpecialSlotIndex);
                        }
                        else
                        {
                            responseCardSpecialData = new CardSpecialData(responseCardNo, responseSpecialCardTableNo, responseSpecialSlotIndex);

                            StorageUser.instance.AddSpecialData(responseCardSpecialData, false);
                        }

                        // As in RequestUseUserSpecial, a slot index of 0 or below records the
                        // special without attaching it to the card.
                        if (responseSpecialSlotIndex <= 0)
                            continue;

                        StorageUser.instance.GetCardData(responseCardNo).SetSpecialData(responseSpecialCardTableNo, responseSpecialSlotIndex);
                    }
                }

                // Each item becomes an ItemData with its number, table number, quantity and the
                // two time strings exactly as received, then is added through AddItemData.
                if (response.ContainsKey("items"))
                {
                    arr = res.DecodeArr("items");
                    UInt64 responseCardNo = 0;
                    int responseTableNo = 0;
                    int responseQuantity = 0;
                    string responseExpiredTime = string.Empty;
                    string responseNextAvailableTime = string.Empty;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseCardNo = single.DecodeUInt64("no");
                        responseTableNo = single.DecodeInt("tableNo");
                        responseQuantity = single.DecodeInt("quantity");
                        responseExpiredTime = single.DecodeStr("expireTime");
                        responseNextAvailableTime = single.DecodeStr("nextAvailableTime");

                        ItemData itemData = new ItemData(responseCardNo, responseTableNo, responseQuantity, responseExpiredTime, responseNextAvailableTime);
                        StorageUser.instance.AddItemData(itemData);
                    }
                }

                // Each received emoticon is stored, and a PlayerPrefs flag keyed by NEW_EMOTICON
                // plus the user number is set to true. The key is the same for every emoticon in
                // the array, so one or many give the same flag.
                if (response.ContainsKey("emoticons"))
                {
                    arr = res.DecodeArr("emoticons");
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        StorageUser.instance.UpdateEmoticon(EmoticonData.ConvertToData(single));
                        PJPlayerPrefs.SetBool(PJConst.NEW_EMOTICON + StorageUser.instance.userNo, true);
                    }
                }

                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");

                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }

                // Shop data is applied with false as the second argument, while RequestShopInfo
                // passes true.
                if (response.ContainsKey("shop") == true)
                {
                    StorageShop.instance.SetShopData(response["shop"], false);
                }               
                // Analytics logs the requested table number only after every store is updated,
                // just before the callback.
                UnityAnalyticsManager.instance.SendShopBuyLog(shopItemPackTableNo);
                Callback(products, productsFromPack);

            });
        }

        // 과금샵의 아이템을 빌드 처리 후. 요청 & 지급한다.   (GooglePlay 에서,무료화폐(UnLock을 이용한 닫기등) 컨텐츠에서 사용, 유료 화폐(코인 구매)에서는 쓰이지 않음.)
        public void RequestShopProvideCashItem(string orderID, ReceiverShopCashBuy Callback)
        {
            // Claims a completed cash purchase by order ID and grants its contents. Processing
            // mirrors RequestShopBuy without the disabled check or emoticons, and the pack table
            // number comes from the response rather than from the caller.
            HTTPRequest request = GetBaseResquest("shop/cash/provide");
            request.EncodeStr("orderID", orderID);

            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                int shopPackTableNo = 0;

                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // shopPackTableNo stays 0 when the response has no tableNo, and that 0 then goes
                // both to the analytics log and to the callback.
                if (response.ContainsKey("tableNo"))
                {
                    shopPackTableNo = response["tableNo"].DecodeInt();
                }

                List<ProductData> products = new List<ProductData>();
                arr = res.DecodeArr("products");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    products.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(products);

                List<ProductData> productsFromPack = new List<ProductData>();
                arr = res.DecodeArr("productsFromPack");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    productsFromPack.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(productsFromPack);

                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                // [POTG-1291] 펫구입처리. 추가.
                if (response.ContainsKey("costumes"))
                {
                    // Costumes are handled as in RequestShopBuy, but here a tableNo with no
                    // TableCardSpecialRenewal row is logged and skipped, so the other costumes are
                    // still processed.
                    arr = res.DecodeArr("costumes");
                    UInt64 responseCardNo = 0;
                    int responseSpecialTableNo = 0;
                    int responseSpecialCardTableNo = 0;
                    int responseSpecialSlotIndex = -1;
                    TableCardSpecialRenewalData tempSpecialRenewalTableData = null;
                    CardSpecialData responseCardSpecialData = null;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseSpecialTableNo = single.DecodeInt("tableNo");
                        responseSpecialCardTableNo = single.DecodeInt("cardTableNo");
                        responseSpecialSlotIndex = single.DecodeInt("slotIdx");
                        tempSpecialRenewalTableData = TableCardSpecialRenewal.GetData(responseSpecialTableNo);
                        if (tempSpecialRenewalTableData == null)
                        {
                            Debug.LogErrorWithAdditionalData("[GameInfoNetManager] ReceiverShopCashBuy, tempSpecialRenewalTableData is null. tableNo=", responseSpecialTableNo);
                            continue;
                        }
                        responseCardNo = StorageUser.instance.GetCardDataByOriginTableNo(tempSpecialRenewalTableData.baseCardIndex).cardNo;
                        responseCardSpecialData = StorageUser.instance.GetSpecialData(responseCardNo, responseSpecialCardTableNo);
                        if (responseCardSpecialData != null)
                        {
                            responseCardSpecialData.SetSlotIndex(responseSpecialSlotIndex);
                        }
                        else
                        {
                            responseCardSpecialData = new CardSpecialData(responseCardNo, responseSpecialCardTableNo, responseSpecialSlotIndex);

                            StorageUser.instance.AddSpecialData(responseCardSpecialData, false);
                        }

                        if (responseSpecialSlotIndex <= 0)
                            continue;

                        StorageUser.instance.GetCardData(responseCardNo).SetSpecialData(responseSpecialCardTableNo, responseSpecialSlotIndex);
                    }
                }

                if (response.ContainsKey("items"))
                {
                    arr = res.DecodeArr("items");
                    UInt64 responseCardNo = 0;
                    int responseTableNo = 0;
                    int responseQuantity = 0;
                    string responseExpiredTime = string.Empty;
                    string responseNextAvailableTime = string.Empty;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseCardNo = single.DecodeUInt64("no");
                        responseTableNo = single.DecodeInt("tableNo");
                        responseQuantity = single.DecodeInt("quantity");
                        responseExpiredTime = single.DecodeStr("expireTime");
                        responseNextAvailableTime = single.DecodeStr("nextAvailableTime");

                        ItemData itemData = new ItemData(responseCardNo, responseTableNo, responseQuantity, responseExpiredTime, responseNextAvailableTime);
                        StorageUser.instance.AddItemData(itemData);
                    }
                }
                
                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");

                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }

                if (response.ContainsKey("shop") == true)
                {
                    StorageShop.instance.SetShopData(response["shop"], false);
                }               

                // 사용자 지표 miscEvent로 분석.(구매)
                UnityAnalyticsManager.instance.SendShopBuyLog(shopPackTableNo);
                // The callback gets the response's pack table number together with the two product
                // lists already stored in StorageUser.
                Callback(shopPackTableNo, products, productsFromPack);

            });
        }

        /// <summary>
        /// Loads the full shop and purchase limits. Both fields are optional, and the callback runs
        /// even if neither is present.
        /// </summary>
        public void RequestShopInfo(ReceiverShopInfo Callback)
        {
            HTTPRequest request = GetBaseResquest("user/shop");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;

                if (response.ContainsKey("shop") == true)
                {
                    // Shop data is applied with true as the second argument, unlike the purchase
                    // handlers, which pass false.
                    StorageShop.instance.SetShopData(response["shop"], true);
                }

                if (response.ContainsKey("shopItemLimits"))
                {
                    arr = res.DecodeArr("shopItemLimits");
                    StorageUser.instance.SetShopItemLimitDataList(arr);
                }

                Callback();
            });

        }

        /// <summary>
        /// Uses one shop item by table number. Wealth is replaced, then optional costumes, items
        /// and cards are applied in that order before the callback.
        /// </summary>
        public void RequestItemUse(int shopItemTableNo, ReceiverItemUse callBack)
        {
            HTTPRequest request = GetBaseResquest("item/use");
            request.EncodeInt("tableNo", shopItemTableNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;
                
                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                if (response.ContainsKey("costumes"))
                {
                    // Costumes follow the same path as in RequestShopBuy, with no null check on
                    // the TableCardSpecialRenewal row.
                    arr = res.DecodeArr("costumes");
                    UInt64 responseCardNo = 0;
                    int responseSpecialTableNo = 0;
                    int responseSpecialCardTableNo = 0;
                    int responseSpecialSlotIndex = -1;
                    TableCardSpecialRenewalData tempSpecialRenewalTableData = null;
                    CardSpecialData responseCardSpecialData = null;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseSpecialTableNo = single.DecodeInt("tableNo");
                        responseSpecialCardTableNo = single.DecodeInt("cardTableNo");
                        responseSpecialSlotIndex = single.DecodeInt("slotIdx");
                        tempSpecialRenewalTableData = TableCardSpecialRenewal.GetData(responseSpecialTableNo);
                        responseCardNo = StorageUser.instance.GetCardDataByOriginTableNo(tempSpecialRenewalTableData.baseCardIndex).cardNo;
                        responseCardSpecialData = StorageUser.instance.GetSpecialData(responseCardNo, responseSpecialCardTableNo);
                        if (responseCardSpecialData != null)
                        {
                            responseCardSpecialData.SetSlotIndex(responseSpecialSlotIndex);
                        }
                        else
                        {
                            responseCardSpecialData = new CardSpecialData(responseCardNo, responseSpecialCardTableNo, responseSpecialSlotIndex);

                            StorageUser.instance.AddSpecialData(responseCardSpecialData, false);
                        }

                        if (responseSpecialSlotIndex <= 0)
                            continue;
                        
                        StorageUser.instance.GetCardData(responseCardNo).SetSpecialData(responseSpecialCardTableNo, responseSpecialSlotIndex);
                    }
                }

                // Returned items are added through AddItemData one by one with their time strings
                // as received.
                if (response.ContainsKey("items"))
                {
                    arr = res.DecodeArr("items");
                    UInt64 responseCardNo = 0;
                    int responseTableNo = 0;
                    int responseQuantity = 0;
                    string responseExpiredTime = string.Empty;
                    string responseNextAvailableTime = string.Empty;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseCardNo = single.DecodeUInt64("no");
                        responseTableNo = single.DecodeInt("tableNo");
                        responseQuantity = single.DecodeInt("quantity");
                        responseExpiredTime = single.DecodeStr("expireTime");
                        responseNextAvailableTime = single.DecodeStr("nextAvailableTime");
                        
                        ItemData itemData = new ItemData(responseCardNo, responseTableNo, responseQuantity, responseExpiredTime, responseNextAvailableTime);
                        StorageUser.instance.AddItemData(itemData);
                    }
                }

                // 캐시펫을 착용하면 카드 스킬 해제.
                if (response.ContainsKey("cards"))
                {
                    // Cards come after costumes and items, so any card state they carry is the
                    // last one written for this response.
                    arr = res.DecodeArr("cards");
                    HTTPResponse card = null;
                    for (int i = 0; i < arr.Length; i++)
                    {
                        card = arr[i];
                        CardData data = CardData.ConvertToData(card);
                        StorageUser.instance.SetCardData(data);
                    }
                }
                callBack();

            });
        }

        /// <summary>
        /// Refreshes all quests from the quests array. With no quests field, nothing is stored and
        /// the callback still runs.
        /// </summary>
        public void RequestQuestDataInfo(ReceiverQuestData Callback)
        {
            HTTPRequest request = GetBaseResquest("user/quest");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");

                    int tableNo = 0;
                    int detailTableNo = 0;
                    int count = 0;
                    bool isComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        tableNo = single.DecodeInt("tableNo");
                        detailTableNo = single.DecodeInt("detailTableNo");
                        count = single.DecodeInt("count");
                        isComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(tableNo, detailTableNo, count, isComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }
                Callback();
            });
        }

        /// <summary>
        /// Claims a quest reward. Products, wealth, costumes, items and quests are stored in turn;
        /// the shop item to show is then looked up from static tables, and level and exp are set
        /// before the callback.
        /// </summary>
        public void RequestQuestReward(int tableNo, ReceiverQuestReward Callback)
        {
            HTTPRequest request = GetBaseResquest("quest/reward");
            request.EncodeInt("tableNo", tableNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // Collects the shopItemTableNos integers in response order; the array is decoded
                // without a presence check.
                List<int> shopItemTableNoListDictionary = new List<int>();
                arr = res.DecodeArr("shopItemTableNos");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    shopItemTableNoListDictionary.Add(single.DecodeInt());
                }

                List<ProductData> products = new List<ProductData>();
                arr = res.DecodeArr("products");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    products.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(products);

                List<ProductData> productsFromPack = new List<ProductData>();
                arr = res.DecodeArr("productsFromPack");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    productsFromPack.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(productsFromPack);

                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                if (response.ContainsKey("costumes"))
                {
                    arr = res.DecodeArr("costumes");
                    UInt64 responseCardNo = 0;
                    int responseSpecialTableNo = 0;
                    int responseSpecialCardTableNo = 0;
                    int responseSpecialSlotIndex = -1;
                    TableCardSpecialRenewalData tempSpecialRenewalTableData = null;
                    CardSpecialData responseCardSpecialData = null;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseSpecialTableNo = single.DecodeInt("tableNo");
                        responseSpecialCardTableNo = single.DecodeInt("cardTableNo");
                        responseSpecialSlotIndex = single.DecodeInt("slotIdx");
                        // A missing TableCardSpecialRenewal row is logged and that costume
                        // skipped, as in RequestShopProvideCashItem.
                        tempSpecialRenewalTableData = TableCardSpecialRenewal.GetData(responseSpecialTableNo);
                        if (tempSpecialRenewalTableData == null)
                        {
                            Debug.LogErrorWithAdditionalData("[GameInfoNetManager] RequestQuestReward, tempSpecialRenewalTableData is null. tableNo=", responseSpecialTableNo);
                            continue;
                        }
                        responseCardNo = StorageUser.instance.GetCardDataByOriginTableNo(tempSpecialRenewalTableData.baseCardIndex).cardNo;

                        responseCardSpecialData = StorageUser.instance.GetSpecialData(responseCardNo, responseSpecialCardTableNo);
                        if (responseCardSpecialData != null)
                        {
                            responseCardSpecialData.SetSlotIndex(responseSpecialSlotIndex);
                        }
                        else
                        {
                            responseCardSpecialData = new CardSpecialData(responseCardNo, responseSpecialCardTableNo, responseSpecialSlotIndex);

                            StorageUser.instance.AddSpecialData(responseCardSpecialData, false);
                        }

                        if (responseSpecialSlotIndex <= 0)
                            continue;

                        StorageUser.instance.GetCardData(responseCardNo).SetSpecialData(responseSpecialCardTableNo, responseSpecialSlotIndex);
                    }
                }

                if (response.ContainsKey("items"))
                {
                    arr = res.DecodeArr("items");
                    UInt64 responseCardNo = 0;
                    int responseTableNo = 0;
                    int responseQuantity = 0;
                    string responseExpiredTime = string.Empty;
                    string responseNextAvailableTime = string.Empty;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseCardNo = single.DecodeUInt64("no");
                        responseTableNo = single.DecodeInt("tableNo");
                        responseQuantity = single.DecodeInt("quantity");
                        responseExpiredTime = single.DecodeStr("expireTime");
                        responseNextAvailableTime = single.DecodeStr("nextAvailableTime");
                        
                        ItemData itemData = new ItemData(responseCardNo, responseTableNo, responseQuantity, responseExpiredTime, responseNextAvailableTime);
                        StorageUser.instance.AddItemData(itemData);
                    }
                }

                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");

                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }

                // The reward shown comes from static tables: the response's tableNo selects the
                // quest detail row, and the first entry of its itemCodeList selects the shop item,
                // so the row needs at least one item code.
                TableQuestDetailData questRewardData = TableQuestDetail.GetData(res.DecodeInt("tableNo"));
                TableShopItemData shopItemData = TableShopItem.GetData(questRewardData.itemCodeList[0]);

                // Level and exp are required fields here and are applied after all other updates.
                StorageUser.instance.SetUserLevelInfo(res.DecodeInt("level"));
                StorageUser.instance.SetUserExpInfo(res.DecodeInt("exp"));

                Callback(shopItemData, shopItemTableNoListDictionary, products, productsFromPack);
            });
        }

        /// <summary>
        /// Creates a kingdom from the given name, mark parts, join rules, member limit, description
        /// and location. The new kingdom is pooled, the user's private kingdom limits and likes are
        /// refreshed, and wealth and quests are applied before the callback.
        /// </summary>
        public void RequestCreateKingdom(string kingdomName, int markPattern, int markPatternColor, int markSymbol, int markSymbolColor, int markBorder
            , int kingdomJoinTypeIndex, int joinConditionLvIndex, int joinConditionTierIndex, int kingdomMaxMemberCountIndex, string kingdomDescription, int kingdomLocationIndex, ReceiverCreateKingdom callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/create");
            request.EncodeStr("name", kingdomName);
            request.EncodeInt("markPattern", markPattern);
            request.EncodeInt("markPatternColor", markPatternColor);
            request.EncodeInt("markSymbol", markSymbol);
            request.EncodeInt("markSymbolColor", markSymbolColor);
            request.EncodeInt("markBorder", markBorder);
            request.EncodeInt("joinType", kingdomJoinTypeIndex);
            request.EncodeInt("joinConditionLV", joinConditionLvIndex);
            request.EncodeInt("joinConditionTier", joinConditionTierIndex);
            request.EncodeInt("maxMemberCount", kingdomMaxMemberCountIndex);
            request.EncodeStr("description", kingdomDescription);
            request.EncodeInt("location", kingdomLocationIndex);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();

                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                KingdomData newKingdomData = null;
                if (response.ContainsKey("kingdom"))
                {
                    single = response["kingdom"];
                    newKingdomData = KingdomData.ConvertToData(single, null);
                    // The new kingdom is added to the pool before private data is applied, so
                    // later lookups by its number find it.
                    GSingleton<KingdomDataPoolManager>.instance.AddKingdomData(newKingdomData);
                }

                // Donation limits, total limits and card likes are applied only when the user
                // already has a kingdomPrivateUserData object; otherwise those fields are ignored.
                KingdomPrivateUserData kingdomPrivateUserData = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData;
                if (kingdomPrivateUserData != null)
                {
                    if (response.ContainsKey("kingdomDonationLimits"))
                    {
                        arr = res.DecodeArr("kingdomDonationLimits");
                        kingdomPrivateUserData.SetDonationLimitData(arr);
                    }

                    if (response.ContainsKey("kingdomDonationTotalLimits"))
                    {
                        arr = res.DecodeArr("kingdomDonationTotalLimits");
                        kingdomPrivateUserData.SetDonationTotalLimitData(arr);
                    }

                    if (response.ContainsKey("kingdomCardLikes"))
                    {
                        arr = res.DecodeArr("kingdomCardLikes");
                        kingdomPrivateUserData.SetCardLikeData(arr);
                    }
                }
                
                // wealth is decoded without a presence check and replaces the user's wealth after
                // any cost of creating the kingdom.
                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");

                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }

                // newKingdomData is null when the response carried no kingdom object.
                callBack(newKingdomData);
            });
        }

        /// <summary>
        /// Converts each kingdom in list with no existing KingdomData to build on (second argument
        /// null) and returns them without adding them to the pool.
        /// </summary>
        public void RequestRecommendedKingdomList(ReceiverRecommendedKingdomList callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/list");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                List<KingdomData> kingdomDataList = new List<KingdomData>();
                KingdomData kingdomData = null;
                if (response.ContainsKey("list"))
                {
                    arr = response["list"].DecodeArr();
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        kingdomData = KingdomData.ConvertToData(single, null);
                        kingdomDataList.Add(kingdomData);
                    }
                }

                callBack(kingdomDataList);
            });
        }

        /// <summary>
        /// Requests to join a kingdom. The returned kingdom is pooled when present, the user's
        /// private limits and likes are refreshed when that object exists, and quests are updated;
        /// wealth is not touched.
        /// </summary>
        public void RequestJoinKingdom(UInt64 kingdomNo, ReceiverJoinKingdom callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/join");
            request.EncodeUInt64("kingdomNo", kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;
                // waitAccept is read through the indexer with no presence check, so the handler
                // relies on the server sending it.
                bool waitAccpet = response["waitAccept"].DecodeBool();
                Debug.LogWarning("WaitAccpet : " + waitAccpet);

                KingdomData joinKingdomData = null;
                if (response.ContainsKey("kingdom"))
                {
                    single = response["kingdom"];
                    joinKingdomData = KingdomData.ConvertToData(single, null);
                    GSingleton<KingdomDataPoolManager>.instance.AddKingdomData(joinKingdomData);
                }
                KingdomPrivateUserData kingdomPrivateUserData = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData;
                if (kingdomPrivateUserData != null)
                {
                    if (response.ContainsKey("kingdomDonationLimits"))
                    {
                        arr = res.DecodeArr("kingdomDonationLimits");
                        kingdomPrivateUserData.SetDonationLimitData(arr);
                    }

                    if (response.ContainsKey("kingdomDonationTotalLimits"))
                    {
                        arr = res.DecodeArr("kingdomDonationTotalLimits");
                        kingdomPrivateUserData.SetDonationTotalLimitData(arr);
                    }

                    if (response.ContainsKey("kingdomCardLikes"))
                    {
                        arr = res.DecodeArr("kingdomCardLikes");
                        kingdomPrivateUserData.SetCardLikeData(arr);
                    }
                }

                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");

                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }

                callBack(waitAccpet, joinKingdomData);
            });
        }

        /// <summary>
        /// Leaves the current kingdom. Local kingdom data is cleared as soon as the response
        /// arrives, before the withdraw time is examined.
        /// </summary>
        public void RequestLeaveKingdom(ReceiverLeaveKingdom callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/leave");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                StorageUser.instance.ClearKingdomData();

                // The withdraw time string is stored only when IsEmpty reports the field as not
                // empty; otherwise the stored withdraw time is left as it was.
                if (res.IsEmpty("kingdomWithdrawTime") == false)
                {
                    string kingdomWithdrawTime = res.DecodeStr("kingdomWithdrawTime");
                    StorageUser.instance.SetKingdomWithdrawTime(kingdomWithdrawTime);
                }

                callBack();
            });
        }

        /// <summary>
        /// Disbands the kingdom and then runs the same local cleanup as RequestLeaveKingdom: clear
        /// kingdom data, store any withdraw time, call back.
        /// </summary>
        public void RequestDisbandKingdom(ReceiverDisbandKingdom callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/disband");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                StorageUser.instance.ClearKingdomData();

                if (res.IsEmpty("kingdomWithdrawTime") == false)
                {
                    string kingdomWithdrawTime = res.DecodeStr("kingdomWithdrawTime");
                    StorageUser.instance.SetKingdomWithdrawTime(kingdomWithdrawTime);
                }

                callBack();
            });
        }

        /// <summary>
        /// Returns a kingdom from the pool or the server. The pooled object is used when it exists,
        /// reports IsDataAvailable and isForced is false: the callback then fires at once with it
        /// and false, and nothing is sent.
        /// </summary>
        public void RequestKingdomInfo(UInt64 kingdomNo, ReceiverKingdomInfo callBack, bool isForced = false)
        {
            HTTPRequest request = GetBaseResquest("kingdom/info");
            request.EncodeUInt64("kingdomNo", kingdomNo);
            
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);

            if (requestKingdomData != null && requestKingdomData.IsDataAvailable() == true && isForced == false)
            {
                callBack(requestKingdomData, false);
                return;
            }

            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                bool isBanishedUser = false;

                KingdomData responseKingdomData = null;
                if (response.ContainsKey("kingdom"))
                {
                    single = response["kingdom"];
                    // The server's kingdom object is converted with the pooled object passed in,
                    // so ConvertToData can build on existing data; the result is then put back
                    // into the pool.
                    responseKingdomData = KingdomData.ConvertToData(single, requestKingdomData);
                    GSingleton<KingdomDataPoolManager>.instance.AddKingdomData(responseKingdomData);
                }

                KingdomPrivateUserData kingdomPrivateUserData = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData;
                if (kingdomPrivateUserData != null)
                {
                    if (response.ContainsKey("kingdomDonationLimits"))
                    {
                        arr = res.DecodeArr("kingdomDonationLimits");
                        kingdomPrivateUserData.SetDonationLimitData(arr);
                    }

                    if (response.ContainsKey("kingdomDonationTotalLimits"))
                    {
                        arr = res.DecodeArr("kingdomDonationTotalLimits");
                        kingdomPrivateUserData.SetDonationTotalLimitData(arr);
                    }

                    if (response.ContainsKey("kingdomCardLikes"))
                    {
                        arr = res.DecodeArr("kingdomCardLikes");
                        kingdomPrivateUserData.SetCardLikeData(arr);
                    }
                }

                // Banishment is inferred rather than read: if the user's own kingdom number
                // matches the returned kingdom but the member list has no entry for the user's
                // number, isBanishedUser becomes true and the local kingdom data is cleared.
                if (responseKingdomData != null)
                {
                    UInt64 currentLoginKingdomNo = StorageUser.instance.userData.GetUserKingdomNo();
                    if (currentLoginKingdomNo == responseKingdomData.kingdomNo)
                    {
                        UInt64 currentUserMemberNo = StorageUser.instance.userNo;
                        if (responseKingdomData.GetKingdomUserData(currentUserMemberNo) == null)
                        {
                            isBanishedUser = true;
                            StorageUser.instance.ClearKingdomData();
                        }
                    }
                }

                callBack(responseKingdomData, isBanishedUser);
            });
        }

        /// <summary>
        /// Searches kingdoms by type, name, location, level, tier condition, score, member count
        /// and joinability. Results are converted without an existing object to build on and
        /// returned without being pooled.
        /// </summary>
        public void RequestKingdomSearch(int kingdomSearchTypeIndex, string name, int locationIndex, int levelIndex, int joinConditionTierIndex,
            int scoreIndex, int memberCountIndex, bool onlyCanJoin, ReceiverKingdomSearch callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/search");
            request.EncodeInt("type", kingdomSearchTypeIndex);
            request.EncodeStr("name", name);
            request.EncodeInt("location", locationIndex);
            request.EncodeInt("level", levelIndex);
            request.EncodeInt("joinConditionTier", joinConditionTierIndex);
            request.EncodeInt("score", scoreIndex);
            request.EncodeInt("memberCount", memberCountIndex);
            request.EncodeBool("onlyCanJoin", onlyCanJoin);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                List<KingdomData> kingdomDataList = new List<KingdomData>();
                KingdomData kingdomData = null;
                if (response.ContainsKey("list"))
                {
                    arr = response["list"].DecodeArr();
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        kingdomData = KingdomData.ConvertToData(single, null);
                        kingdomDataList.Add(kingdomData);
                    }
                }

                callBack(kingdomDataList);
            });
        }

        /// <summary>
        /// Upgrades a kingdom card. Kingdom exp, cards and wealth are each optional and applied to
        /// the pooled KingdomData fetched before sending.
        /// </summary>
        public void RequestKingdomCardUpgrade(UInt64 kingdomNo, UInt64 cardKey, ReceiverKingdomCardUpgrade callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/card/level/up");
            // The UInt64 key is narrowed to int for the tableNo field, while the full key is used
            // afterwards to look up the upgraded card.
            request.EncodeInt("tableNo", (int)cardKey);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] kingdomCardArrList = null;
                CardData kingdomCardData = null;

                if (response.ContainsKey("kingdomExp"))
                {
                    // SetKingdomExp receives the whole response rather than just the kingdomExp
                    // value.
                    requestKingdomData.SetKingdomExp(res);
                }

                if (response.ContainsKey("kingdomCards"))
                {
                    kingdomCardArrList = res.DecodeArr("kingdomCards");
                    requestKingdomData.SetKingdomCardDataDictionary(kingdomCardArrList, null);
                    // The card is looked up only after kingdomCards is applied, so the callback
                    // sees the upgraded state, or null if the array was missing.
                    kingdomCardData = requestKingdomData.GetKingdomCardData(cardKey);
                }

                if (response.ContainsKey("kingdomWealth"))
                {
                    kingdomCardArrList = res.DecodeArr("kingdomWealth");
                    requestKingdomData.SetKingdomWealthDictionary(kingdomCardArrList);
                }

                callBack(kingdomCardData);
            });
        }

        /// <summary>
        /// Upgrades a non-unit summon type of the kingdom, sent as its integer value. Exp, non-unit
        /// cards and wealth are each optional.
        /// </summary>
        public void RequestKingdomNonUnitUpgrade(UInt64 kingdomNo, UnitSummonType unitSummonType, ReceiverKingdomNonUnitUpgrade callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/non_unit/level/up");
            request.EncodeInt("type", (int)unitSummonType);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] nonUnitCardArrList = null;

                if (response.ContainsKey("kingdomExp"))
                {
                    requestKingdomData.SetKingdomExp(res);
                }

                if (response.ContainsKey("kingdomNonUnits"))
                {
                    nonUnitCardArrList = res.DecodeArr("kingdomNonUnits");
                    requestKingdomData.SetKingdomNonUnitCardDataDictionary(nonUnitCardArrList);
                }

                if (response.ContainsKey("kingdomWealth"))
                {
                    nonUnitCardArrList = res.DecodeArr("kingdomWealth");
                    requestKingdomData.SetKingdomWealthDictionary(nonUnitCardArrList);
                }

                callBack();
            });
        }

        /// <summary>
        /// Buys a card for the kingdom. Cards, costumes and kingdom wealth are each applied only
        /// when present.
        /// </summary>
        public void RequestKingdomCardBuy(UInt64 kingdomNo, int tableNo, ReceiverKingdomCardBuy callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/card/buy");
            request.EncodeInt("tableNo", tableNo);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;

                if (response.ContainsKey("kingdomCards"))
                {
                    arr = res.DecodeArr("kingdomCards");
                    requestKingdomData.SetKingdomCardDataDictionary(arr, null);
                }

                if (response.ContainsKey("kingdomCostumes"))
                {
                    arr = res.DecodeArr("kingdomCostumes");
                    requestKingdomData.SetKingdomSpecialDataListDictionaryWithCardData(arr, null);
                }

                if (response.ContainsKey("kingdomWealth"))
                {
                    arr = res.DecodeArr("kingdomWealth");
                    requestKingdomData.SetKingdomWealthDictionary(arr);
                }

                callBack();
            });
        }

        /// <summary>
        /// Buys a kingdom mark of the given logo type. The mark list and kingdom wealth are
        /// replaced only when present.
        /// </summary>
        public void RequestKingdomMarkBuy(UInt64 kingdomNo, LogoType logoType, int tableNo, ReceiverKingdomMarkBuy callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/mark/buy");
            request.EncodeInt("type", (int)logoType);
            request.EncodeInt("tableNo", tableNo);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;

                if (response.ContainsKey("kingdomMarks"))
                {
                    arr = res.DecodeArr("kingdomMarks");
                    requestKingdomData.SetKingdomMarkDataList(arr);
                }

                if (response.ContainsKey("kingdomWealth"))
                {
                    arr = res.DecodeArr("kingdomWealth");
                    requestKingdomData.SetKingdomWealthDictionary(arr);
                }

                callBack();
            });
        }

        /// <summary>
        /// Changes kingdom settings. The response's marks, join options, location and description
        /// are applied to the pooled KingdomData; the kingdom name is not sent.
        /// </summary>
        public void RequestSettingKingdom(UInt64 kingdomNo, string kingdomDescription, int markPattern, int markPatternColor, int markSymbol, int markSymbolColor, int markBorder,
            int kingdomJoinTypeIndex, int kingdomJoinConditionLvIndex, int kingdomJoinConditionTierIndex, int kingdomMaxMemberCountIndex, int kingdomLocationIndex, ReceiverSettingKingdom callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/change_setting");
            request.EncodeInt("markPattern", markPattern);
            request.EncodeInt("markPatternColor", markPatternColor);
            request.EncodeInt("markSymbol", markSymbol);
            request.EncodeInt("markSymbolColor", markSymbolColor);
            request.EncodeInt("markBorder", markBorder);
            request.EncodeInt("joinType", kingdomJoinTypeIndex);
            request.EncodeInt("joinConditionLV", kingdomJoinConditionLvIndex);
            request.EncodeInt("joinConditionTier", kingdomJoinConditionTierIndex);
            request.EncodeInt("maxMemberCount", kingdomMaxMemberCountIndex);
            request.EncodeStr("description", kingdomDescription);
            request.EncodeInt("location", kingdomLocationIndex);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;

                if (response.ContainsKey("marks"))
                {
                    arr = res.DecodeArr("marks");
                    requestKingdomData.SetKingdomMarkDataList(arr);
                }

                // Each join option falls back to the value already held by the pooled KingdomData
                // when the response omits it. For example, stored indices 1, 2, 3, 4 and a
                // response with only joinType 0 give SetKingdomOption(0, 2, 3, 4).
                int responseJoinTypeIndex = requestKingdomData.kingdomJoinTypeIndex;
                if (response.ContainsKey("joinType"))
                {
                    responseJoinTypeIndex = response["joinType"].DecodeInt();
                }
                int responseJoinConditionLvIndex = requestKingdomData.kingdomJoinConditionLvIndex;
                if (response.ContainsKey("joinConditionLV"))
                {
                    responseJoinConditionLvIndex = response["joinConditionLV"].DecodeInt();
                }
                int responseJoinConditionTierIndex = requestKingdomData.kingdomJoinConditionTierIndex;
                if (response.ContainsKey("joinConditionTier"))
                {
                    responseJoinConditionTierIndex = response["joinConditionTier"].DecodeInt();
                }
                int responseMaxMemberCountIndex = requestKingdomData.kingdomMaxMemberCountIndex;
                if (response.ContainsKey("maxMemberCount"))
                {
                    responseMaxMemberCountIndex = response["maxMemberCount"].DecodeInt();
                }
                requestKingdomData.SetKingdomOption(responseJoinTypeIndex, responseJoinConditionLvIndex, responseJoinConditionTierIndex, responseMaxMemberCountIndex);
                int responseLocationIndex = requestKingdomData.kingdomLocationIndex;
                // Location is read from the response's kingdomLocation key, while the request sent
                // it as location.
                if (response.ContainsKey("kingdomLocation"))
                {
                    responseLocationIndex = response["kingdomLocation"].DecodeInt();
                }
                requestKingdomData.SetKingdomLocation(responseLocationIndex);
                // The description keeps its stored value unless the response returns one, and is
                // set either way.
                string responseDescription = requestKingdomData.kingdomDescription;
                if (response.ContainsKey("description"))
                {
                    responseDescription = response["description"].DecodeStr();
                }
                requestKingdomData.SetKingdomDescription(responseDescription);
                callBack();
            });
        }

        /// <summary>
        /// Sets one card of a kingdom deck by table number. Only the returned kingdomDecks array is
        /// applied, and only when present.
        /// </summary>
        public void RequestKingdomDeckSetting(UInt64 kingdomNo, int deckIdx, int cardIdx, int tableNo, ReceiverKingdomDeckSetting callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/deck/set");
            request.EncodeInt("deckIdx", deckIdx);
            request.EncodeInt("cardIdx", cardIdx);
            request.EncodeInt("tableNo", tableNo);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;

                if (response.ContainsKey("kingdomDecks"))
                {
                    arr = res.DecodeArr("kingdomDecks");
                    requestKingdomData.SetKingdomDeckDataDictionary(arr);
                }

                callBack();
            });
        }

        /// <summary>
        /// Likes or unlikes a kingdom card. Kingdom card counts and the member list come from the
        /// response, and the user's own likes are stored separately in private kingdom data.
        /// </summary>
        public void RequestKingdomCardLike(UInt64 kingdomNo, int tableNo, bool isLike, ReceiverKingdomCardLike callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/card/like");
            request.EncodeInt("tableNo", tableNo);
            request.EncodeBool("like", isLike);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;

                if (response.ContainsKey("kingdomCards"))
                {
                    arr = res.DecodeArr("kingdomCards");
                    requestKingdomData.SetKingdomCardDataDictionary(arr, null);
                }

                if (response.ContainsKey("kingdomMembers"))
                {
                    arr = res.DecodeArr("kingdomMembers");
                    requestKingdomData.SetKingdomMembersDataList(arr, true);
                }

                // Card likes given by the user go into the user's private kingdom data, separate
                // from the kingdom's per-card counts applied above.
                KingdomPrivateUserData kingdomPrivateUserData = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData;
                if (response.ContainsKey("kingdomCardLikes"))
                {
                    arr = res.DecodeArr("kingdomCardLikes");
                    kingdomPrivateUserData.SetCardLikeData(arr);
                }

                callBack();
            });
        }

        /// <summary>
        /// Resets kingdom card likes. Every like count in the pooled kingdom is set to zero locally
        /// before any response field is read, so the reset takes effect even when the response
        /// carries no cards.
        /// </summary>
        public void RequestKingdomCardLikeReset(UInt64 kingdomNo, ReceiverKingdomCardLikeReset callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/card/like/reset");
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                
                requestKingdomData.SetKingdomAllCardLikeCountToZero();

                if (response.ContainsKey("kingdomMembers"))
                {
                    arr = res.DecodeArr("kingdomMembers");
                    requestKingdomData.SetKingdomMembersDataList(arr, true);
                }

                KingdomPrivateUserData kingdomPrivateUserData = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData;
                if (response.ContainsKey("kingdomCardLikes"))
                {
                    arr = res.DecodeArr("kingdomCardLikes");
                    kingdomPrivateUserData.SetCardLikeData(arr);
                }

                callBack();
            });
        }

        /// <summary>
        /// Donates a quantity of a card to the kingdom. The user's level and exp, the kingdom's exp
        /// and cards, the user's donation limits, the user's cards, wealth and quests are updated
        /// in that order before the callback.
        /// </summary>
        public void RequestKingdomCardDonate(UInt64 kingdomNo, int tableNo, int quantity, ReceiverKingdomCardDonate callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/donate");
            request.EncodeInt("tableNo", tableNo);
            request.EncodeInt("quantity", quantity);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // Level and exp are guarded here, unlike RequestCardLevelUp and
                // RequestQuestReward, which read them unconditionally.
                if (response.ContainsKey("level"))
                {
                    StorageUser.instance.SetUserLevelInfo(res.DecodeInt("level"));
                }
                if (response.ContainsKey("exp"))
                {
                    StorageUser.instance.SetUserExpInfo(res.DecodeInt("exp"));
                }

                if (response.ContainsKey("kingdomExp"))
                {
                    requestKingdomData.SetKingdomExp(res);
                }

                if (response.ContainsKey("kingdomCards"))
                {
                    arr = res.DecodeArr("kingdomCards");
                    requestKingdomData.SetKingdomCardDataDictionary(arr, null);
                }

                KingdomPrivateUserData kingdomPrivateUserData = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData;
                // Donation limits are applied only when kingdomPrivateUserData exists.
                if (kingdomPrivateUserData != null)
                {
                    if (response.ContainsKey("kingdomDonationLimits"))
                    {
                        arr = res.DecodeArr("kingdomDonationLimits");
                        kingdomPrivateUserData.SetDonationLimitData(arr);
                    }

                    if (response.ContainsKey("kingdomDonationTotalLimits"))
                    {
                        arr = res.DecodeArr("kingdomDonationTotalLimits");
                        kingdomPrivateUserData.SetDonationTotalLimitData(arr);
                    }
                }
                
                if (response.ContainsKey("cards"))
                {
                    // StorageUser에 CardData 규격으로 단일 등록.
                    arr = res.DecodeArr("cards");
                    // Returned user cards overwrite the stored ones, so donated quantities are
                    // reflected locally.
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        CardData data = CardData.ConvertToData(single);
                        StorageUser.instance.SetCardData(data);
                    }
                }

                // wealth is decoded without a presence check, after the optional card updates.
                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");

                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }

                callBack();
            });
        }

        /// <summary>
        /// Fetches the kingdom's history. kingdomNo is not sent; each kingdomHistory entry is
        /// converted and returned in a new list without being stored.
        /// </summary>
        public void RequestKingdomHistory(UInt64 kingdomNo, ReceiverKingdomHistory callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/history");
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                List<KingdomHistoryData> kingdomHistoryDataList = new List<KingdomHistoryData>();
                if (response.ContainsKey("kingdomHistory"))
                {
                    arr = res.DecodeArr("kingdomHistory");
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        KingdomHistoryData data = KingdomHistoryData.ConvertToData(single);
                        kingdomHistoryDataList.Add(data);
                    }
                }

                callBack(kingdomHistoryDataList);
            });
        }

        /// <summary>
        /// Buys a special for a kingdom card. Kingdom wealth and costumes are optional, while the
        /// user's own wealth is also replaced and decoded without a presence check.
        /// </summary>
        public void RequestKingdomCardSpecialBuy(UInt64 kingdomNo, int tableNo, ReceiverKingdomCardSpecialBuy callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/costume/buy");
            request.EncodeInt("tableNo", tableNo);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;

                if (response.ContainsKey("kingdomWealth"))
                {
                    arr = res.DecodeArr("kingdomWealth");
                    requestKingdomData.SetKingdomWealthDictionary(arr);
                }

                if (response.ContainsKey("kingdomCostumes"))
                {
                    arr = res.DecodeArr("kingdomCostumes");
                    requestKingdomData.SetKingdomSpecialDataListDictionaryWithCardData(arr, null);
                }

                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                callBack();
            });
        }

        /// <summary>
        /// Levels up the kingdom. SetKingdomLevel and SetKingdomExp each receive the whole
        /// response, and each runs only when its key is present.
        /// </summary>
        public void RequestKingdomLevelUp(UInt64 kingdomNo, ReceiverKingdomLevelUp callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/level/up");
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();

                if (response.ContainsKey("kingdomLevel"))
                {
                    requestKingdomData.SetKingdomLevel(res);
                }

                if (response.ContainsKey("kingdomExp"))
                {
                    requestKingdomData.SetKingdomExp(res);
                }

                callBack();
            });
        }

        /// <summary>
        /// Changes a member's role. The response's target user and new type, and the caller's own
        /// resulting type, are applied to the pooled kingdom's member entries.
        /// </summary>
        public void RequestKingdomMemberSetType(UInt64 kingdomNo, UInt64 targetUserNo, int targetMemberType, ReceiverKingdomMemberSetType callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/member/set_type");
            request.EncodeUInt64("targetUserNo", targetUserNo);
            request.EncodeInt("memberType", targetMemberType);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();

                // Missing fields default to 0, so an absent targetUserNo looks up user number 0,
                // and an absent playerMemberType sets the caller's own type to 0 when the caller
                // is in the member list.
                UInt64 responseTargetUserNo = 0;
                if (response.ContainsKey("targetUserNo"))
                {
                    responseTargetUserNo = res.DecodeUInt64("targetUserNo");
                }
                int responseTargetMemberType = 0;
                if (response.ContainsKey("newMemberType"))
                {
                    responseTargetMemberType = res.DecodeInt("newMemberType");
                }
                int responsePlayerMemberType = 0;
                if (response.ContainsKey("playerMemberType"))
                {
                    responsePlayerMemberType = res.DecodeInt("playerMemberType");
                }

                UserData targetUserData = requestKingdomData.GetKingdomUserData(responseTargetUserNo);
                if (targetUserData != null)
                {
                    targetUserData.kingdomUserData.SetKingdomMemberType((KingdomMemberType)responseTargetMemberType);
                }

                // The caller's own entry is also updated from playerMemberType, so one response
                // can change two members.
                UserData playerUserData = requestKingdomData.GetKingdomUserData(StorageUser.instance.userNo);
                if (playerUserData != null)
                {
                    playerUserData.kingdomUserData.SetKingdomMemberType((KingdomMemberType)responsePlayerMemberType);
                }

                // Called after both type changes so the member list it works on reflects the new
                // types.
                requestKingdomData.SetKingdomMembersDataListWithRank();

                callBack(responseTargetMemberType);
            });
        }

        /// <summary>
        /// Removes a member from the kingdom. The member removed locally is the one named by
        /// banishedUserNo in the response, not the targetUserNo sent.
        /// </summary>
        public void RequestKingdomMemberBanish(UInt64 kingdomNo, UInt64 targetUserNo, ReceiverKingdomMemberBanish callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/banish");
            request.EncodeUInt64("targetUserNo", targetUserNo);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();

                UInt64 responseTargetUserNo = 0;
                if (response.ContainsKey("banishedUserNo"))
                {
                    responseTargetUserNo = res.DecodeUInt64("banishedUserNo");
                }

                // If banishedUserNo is missing, RemoveKingdomMember is called with 0.
                requestKingdomData.RemoveKingdomMember(responseTargetUserNo);

                callBack();
            });
        }

        /// <summary>
        /// Loads kingdom schedules, rankings and reward records into the kingdom pool. Current and
        /// previous data are stored separately, and each of the six fields is applied only when
        /// present.
        /// </summary>
        public void RequestKingdomSchedule(ReceiverKingdomSchedule callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/schedule");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;

                if (response.ContainsKey("kingdomSchedules"))
                {
                    arr = res.DecodeArr("kingdomSchedules");
                    GSingleton<KingdomDataPoolManager>.instance.SetKingdomScheduleDataDictionay(arr);
                }

                if (response.ContainsKey("prevKingdomSchedules"))
                {
                    arr = res.DecodeArr("prevKingdomSchedules");
                    GSingleton<KingdomDataPoolManager>.instance.SetKingdomPrevScheduleDataDictionay(arr);
                }

                if (response.ContainsKey("kingdomRankings"))
                {
                    arr = res.DecodeArr("kingdomRankings");
                    GSingleton<KingdomDataPoolManager>.instance.SetCurrentKingdomRankingInfoDataListDictionary(arr);
                }

                if (response.ContainsKey("prevKingdomRankings"))
                {
                    arr = res.DecodeArr("prevKingdomRankings");
                    GSingleton<KingdomDataPoolManager>.instance.SetPreviousKingdomRankingInfoDataListDictionary(arr);
                }

                if (response.ContainsKey("kingdomRankingRewardRecords"))
                {
                    arr = res.DecodeArr("kingdomRankingRewardRecords");
                    GSingleton<KingdomDataPoolManager>.instance.SetKingdomRankingRewardDataListDictionary(arr);
                }

                if (response.ContainsKey("kingdomMemberRankingRewardRecords"))
                {
                    arr = res.DecodeArr("kingdomMemberRankingRewardRecords");
                    GSingleton<KingdomDataPoolManager>.instance.SetKingdomRankingMemberRewardDataListDictionary(arr);
                }

                callBack();
            });
        }

        /// <summary>
        /// Claims a kingdom ranking reward for a battle schedule type. Each reward entry's lists
        /// are grouped by its tableNo and its products stored in the pooled kingdom, then kingdom
        /// exp, wealth and reward records are updated.
        /// </summary>
        public void RequestKingdomRankingReward(UInt64 kingdomNo, KingdomBattleScheduleType kingdomBattleType, ReceiverKingdomRankingReward callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/ranking/reward");
            request.EncodeInt("type", (int)kingdomBattleType);
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // The top-level tableNo is required and passed to the callback separately from the
                // per-reward table numbers.
                int responseTableNo = res.DecodeInt("tableNo");
                Dictionary<int, List<int>> responseShopItemTableNoListDictionary = new Dictionary<int, List<int>>();
                Dictionary<int, List<ProductData>> responseProductsListDictionary = new Dictionary<int, List<ProductData>>();
                Dictionary<int, List<ProductData>> responseProductsFromPackListDictionary = new Dictionary<int, List<ProductData>>();

                if (response.ContainsKey("rewards"))
                {
                    HTTPResponse[] rewardlist = res.DecodeArr("rewards");
                    HTTPResponse reward = null;
                    for (int ix = 0; ix < rewardlist.Length; ix++)
                    {
                        reward = rewardlist[ix];

                        int rewardTableNo = reward.DecodeInt("tableNo");

                        List<int> rewardShopItemTableNoList = new List<int>();
                        arr = reward.DecodeArr("shopItemTableNos");
                        for (int iii = 0; iii < arr.Length; iii++)
                        {
                            single = arr[iii];
                            rewardShopItemTableNoList.Add(single.DecodeInt());
                        }
                        // Entries sharing a tableNo are merged: rewards {3:[10]} and {3:[11]} end
                        // as key 3 mapping to [10, 11], and the product dictionaries merge the
                        // same way.
                        if (responseShopItemTableNoListDictionary.ContainsKey(rewardTableNo) == false)
                        {
                            responseShopItemTableNoListDictionary.Add(rewardTableNo, rewardShopItemTableNoList);
                        }
                        else
                        {
                            responseShopItemTableNoListDictionary[rewardTableNo].AddRange(rewardShopItemTableNoList);
                        }

                        List<ProductData> rewardProducts = new List<ProductData>();
                        arr = reward.DecodeArr("products");
                        for (int iii = 0; iii < arr.Length; iii++)
                        {
                            single = arr[iii];
                            rewardProducts.Add(ProductData.ConvertToData(single));
                        }
                        // Reward products are stored in the kingdom's data, not in StorageUser,
                        // unlike the player ranking reward.
                        requestKingdomData.SetProductDataList(rewardProducts);
                        if (responseProductsListDictionary.ContainsKey(rewardTableNo) == false)
                        {
                            responseProductsListDictionary.Add(rewardTableNo, rewardProducts);
                        }
                        else
                        {
                            responseProductsListDictionary[rewardTableNo].AddRange(rewardProducts);
                        }

                        List<ProductData> rewardProductsFromPack = new List<ProductData>();
                        arr = reward.DecodeArr("productsFromPack");
                        for (int iii = 0; iii < arr.Length; iii++)
                        {
                            single = arr[iii];
                            rewardProductsFromPack.Add(ProductData.ConvertToData(single));
                        }
                        requestKingdomData.SetProductDataList(rewardProductsFromPack);
                        if (responseProductsFromPackListDictionary.ContainsKey(rewardTableNo) == false)
                        {
                            responseProductsFromPackListDictionary.Add(rewardTableNo, rewardProductsFromPack);
                        }
                        else
                        {
                            responseProductsFromPackListDictionary[rewardTableNo].AddRange(rewardProductsFromPack);
                        }
                    }
                }

                if (response.ContainsKey("kingdomExp"))
                {
                    requestKingdomData.SetKingdomExp(res);
                }

                if (response.ContainsKey("kingdomWealth"))
                {
                    arr = res.DecodeArr("kingdomWealth");
                    requestKingdomData.SetKingdomWealthDictionary(arr);
                }

                if (response.ContainsKey("kingdomRankingRewardRecords"))
                {
                    arr = res.DecodeArr("kingdomRankingRewardRecords");
                    GSingleton<KingdomDataPoolManager>.instance.SetKingdomRankingRewardDataListDictionary(arr);
                }

                callBack(responseTableNo, responseShopItemTableNoListDictionary, responseProductsListDictionary, responseProductsFromPackListDictionary);
            });
        }

        /// <summary>
        /// Claims the caller's personal ranking reward. Products go to StorageUser, wealth and
        /// items are updated, and member reward records are refreshed in the kingdom pool.
        /// </summary>
        public void RequestKingdomRankingPlayerReward(KingdomBattleScheduleType kingdomBattleType, ReceiverKingdomRankingPlayerReward callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/ranking/player/reward");
            request.EncodeInt("type", (int)kingdomBattleType);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // tableNo, shopItemTableNos, products, productsFromPack and wealth are all decoded
                // without presence checks.
                int responseTableNo = res.DecodeInt("tableNo");
                KingdomBattleScheduleType responseBattleScheduleType = kingdomBattleType;
                List<int> responseShopItemTableNoList = new List<int>();
                arr = res.DecodeArr("shopItemTableNos");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    responseShopItemTableNoList.Add(single.DecodeInt());
                }

                List<ProductData> products = new List<ProductData>();
                arr = res.DecodeArr("products");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    products.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(products);

                List<ProductData> productsFromPack = new List<ProductData>();
                arr = res.DecodeArr("productsFromPack");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    productsFromPack.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(productsFromPack);

                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                if (response.ContainsKey("items"))
                {
                    arr = res.DecodeArr("items");
                    UInt64 responseCardNo = 0;
                    int responseTableNo2 = 0;
                    int responseQuantity = 0;
                    string responseExpiredTime = string.Empty;
                    string responseNextAvailableTime = string.Empty;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseCardNo = single.DecodeUInt64("no");
                        responseTableNo2 = single.DecodeInt("tableNo");
                        responseQuantity = single.DecodeInt("quantity");
                        responseExpiredTime = single.DecodeStr("expireTime");
                        responseNextAvailableTime = single.DecodeStr("nextAvailableTime");

                        ItemData itemData = new ItemData(responseCardNo, responseTableNo2, responseQuantity, responseExpiredTime, responseNextAvailableTime);
                        StorageUser.instance.AddItemData(itemData);
                    }
                }

                if (response.ContainsKey("kingdomMemberRankingRewardRecords"))
                {
                    arr = res.DecodeArr("kingdomMemberRankingRewardRecords");
                    GSingleton<KingdomDataPoolManager>.instance.SetKingdomRankingMemberRewardDataListDictionary(arr);
                }

                callBack(responseTableNo, responseShopItemTableNoList, products, productsFromPack);
            });
        }

        /// <summary>
        /// Claims the daily kingdom battle reward. Products, wealth and items go to StorageUser,
        /// and the pooled kingdom's member list is replaced when kingdomMembers is present.
        /// </summary>
        public void RequestKingdomBattleDailyReward(UInt64 kingdomNo, ReceiverKingdomBattleDailyReward callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/ranking/daily/reward");
            KingdomData requestKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                List<ProductData> products = new List<ProductData>();
                arr = res.DecodeArr("products");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    products.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(products);

                List<ProductData> productsFromPack = new List<ProductData>();
                arr = res.DecodeArr("productsFromPack");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    productsFromPack.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(productsFromPack);

                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                if (response.ContainsKey("items"))
                {
                    arr = res.DecodeArr("items");
                    UInt64 responseCardNo = 0;
                    int responseTableNo = 0;
                    int responseQuantity = 0;
                    string responseExpiredTime = string.Empty;
                    string responseNextAvailableTime = string.Empty;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseCardNo = single.DecodeUInt64("no");
                        responseTableNo = single.DecodeInt("tableNo");
                        responseQuantity = single.DecodeInt("quantity");
                        responseExpiredTime = single.DecodeStr("expireTime");
                        responseNextAvailableTime = single.DecodeStr("nextAvailableTime");

                        ItemData itemData = new ItemData(responseCardNo, responseTableNo, responseQuantity, responseExpiredTime, responseNextAvailableTime);
                        StorageUser.instance.AddItemData(itemData);
                    }
                }

                if (response.ContainsKey("kingdomMembers"))
                {
                    arr = res.DecodeArr("kingdomMembers");
                    requestKingdomData.SetKingdomMembersDataList(arr, true);
                }

                callBack(products, productsFromPack);
            });
        }

        /// <summary>
        /// Fetches player rankings, optionally by nickname and location. Three results are built
        /// separately: the ranking list, the top list and the caller's own entry.
        /// </summary>
        public void RequestPlayerRanking(string searchNickName, int locationType, ReceiverPlayerRanking callBack)
        {
            HTTPRequest request = GetBaseResquest("ranking/user");
            request.EncodeStr("nick", searchNickName);
            request.EncodeInt("locationType", locationType);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // 유저 랭킹리스트
                List<PlayerRankingData> responseRankingList = new List<PlayerRankingData>();
                // A missing rankings field gives an empty list rather than null.
                if (response.ContainsKey("rankings"))
                {
                    arr = res.DecodeArr("rankings");
                    PlayerRankingData rankingData = null;
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        rankingData = PlayerRankingData.ConvertToData(single);
                        responseRankingList.Add(rankingData);
                    }
                }

                // Top 3 유저 랭킹리스트
                List<PlayerRankingData> responseTop3RankingList = new List<PlayerRankingData>();
                // The top list is filled from topRankings in response order and is empty when the
                // field is missing.
                if (response.ContainsKey("topRankings"))
                {
                    arr = res.DecodeArr("topRankings");
                    PlayerRankingData rankingData = null;
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        rankingData = PlayerRankingData.ConvertToData(single);
                        responseTop3RankingList.Add(rankingData);
                    }
                }

                // 로그인 유저의 랭킹
                PlayerRankingData responseUserRankingData = null;
                // The caller's own ranking stays null when playerRanking is absent.
                if (response.ContainsKey("playerRanking"))
                {
                    single = response["playerRanking"];
                    responseUserRankingData = PlayerRankingData.ConvertToData(single);
                }

                callBack(responseRankingList, responseTop3RankingList, responseUserRankingData);
            });
        }

        /// <summary>
        /// Fetches the kingdom hall of fame: per-season top ranks and top-rank counts. Both lists
        /// are empty when their fields are missing, and nothing is stored.
        /// </summary>
        public void RequestKingdomHallOfFameRanking(ReceiverKingdomHallOfFameRanking callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/ranking/top");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // 킹덤 랭킹리스트
                List<KingdomSeasonTopRankData> responseRankingList = new List<KingdomSeasonTopRankData>();
                if (response.ContainsKey("seasonTopRanks"))
                {
                    arr = res.DecodeArr("seasonTopRanks");
                    KingdomSeasonTopRankData rankingData = null;
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        rankingData = KingdomSeasonTopRankData.ConvertToData(single);
                        responseRankingList.Add(rankingData);
                    }
                }

                // 킹덤 Top 랭킹 연속기록 리스트
                List<KingdomTopRankCountData> responseTopRankContinueCountList = new List<KingdomTopRankCountData>();
                if (response.ContainsKey("topRankCounts"))
                {
                    arr = res.DecodeArr("topRankCounts");
                    KingdomTopRankCountData rankingData = null;
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        rankingData = KingdomTopRankCountData.ConvertToData(single);
                        responseTopRankContinueCountList.Add(rankingData);
                    }
                }

                callBack(responseRankingList, responseTopRankContinueCountList);
            });
        }

        /// <summary>
        /// Fetches the detailed top ranks of one season by its number. Results are returned, not
        /// stored.
        /// </summary>
        public void RequestKingdomHallOfFameDetailRanking(UInt64 seasonNo, ReceiverKingdomHallOfFameDetailRanking callBack)
        {
            HTTPRequest request = GetBaseResquest("kingdom/ranking/top/detail");
            request.EncodeUInt64("seasonNo", seasonNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // 킹덤 랭킹리스트
                List<KingdomSeasonTopRankDetailData> responseRankingList = new List<KingdomSeasonTopRankDetailData>();
                if (response.ContainsKey("seasonTopRanks"))
                {
                    arr = res.DecodeArr("seasonTopRanks");
                    KingdomSeasonTopRankDetailData rankingData = null;
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        rankingData = KingdomSeasonTopRankDetailData.ConvertToData(single);
                        responseRankingList.Add(rankingData);
                    }
                }

                callBack(responseRankingList);
            });
        }

        /// <summary>
        /// Fetches kingdom rankings by name, search type, sort type and location. Schedules, top
        /// rankings, the ranking list and the caller's kingdom entry are decoded separately and
        /// returned without being stored.
        /// </summary>
        public void RequestKingdomRanking(string name, int searchType, int sortType, int locationType, ReceiverKingdomRanking callBack)
        {
            HTTPRequest request = GetBaseResquest("ranking/kingdom");
            request.EncodeStr("name", name);
            request.EncodeInt("searchType", searchType);
            request.EncodeInt("sortType", sortType);
            request.EncodeInt("locationType", locationType);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                List<KingdomScheduleData> responseKingdomScheduleDataList = new List<KingdomScheduleData>();
                if (response.ContainsKey("kingdomSchedules"))
                { 
                    arr = res.DecodeArr("kingdomSchedules");
                    KingdomScheduleData newKingdomScheduleData = null;
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        newKingdomScheduleData = KingdomScheduleData.ConvertToData(single);
                        responseKingdomScheduleDataList.Add(newKingdomScheduleData);
                    }
                }

                List<KingdomRankingData> responseTopThree = new List<KingdomRankingData>();
                if (response.ContainsKey("topRankings"))
                {
                    arr = res.DecodeArr("topRankings");
                    KingdomRankingData newKingdomRankingData = null;
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        newKingdomRankingData = KingdomRankingData.ConvertToData(single);
                        responseTopThree.Add(newKingdomRankingData);
                    }
                }

                List<KingdomRankingData> responseKingdomRankingData = new List<KingdomRankingData>();
                if (response.ContainsKey("rankings"))
                {
                    arr = res.DecodeArr("rankings");
                    KingdomRankingData tempKingdomRankingData = null;
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        tempKingdomRankingData = KingdomRankingData.ConvertToData(single);
                        responseKingdomRankingData.Add(tempKingdomRankingData);
                    }
                }

                KingdomRankingData responseKingdomRanking = null;
                if (response.ContainsKey("playerKingdomRanking"))
                {
                    single = response["playerKingdomRanking"];
                    responseKingdomRanking = KingdomRankingData.ConvertToData(single);
                }

                callBack(responseKingdomScheduleDataList, responseTopThree, responseKingdomRankingData, responseKingdomRanking);
            });
        }

        /// <summary>
        /// Fetches the previous round's kingdom rankings. Decoding matches RequestKingdomRanking
        /// except that no sort type is sent and the round count is returned as well.
        /// </summary>
        public void RequestPrevKingdomRanking(string name, int searchType, int locationType, ReceiverPrevKingdomRanking callBack)
        {
            HTTPRequest request = GetBaseResquest("ranking/kingdom/prev");
            request.EncodeStr("name", name);
            request.EncodeInt("searchType", searchType);
            request.EncodeInt("locationType", locationType);

            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                List<KingdomScheduleData> responseKingdomScheduleDataList = new List<KingdomScheduleData>();
                if (response.ContainsKey("kingdomSchedules"))
                {
                    arr = res.DecodeArr("kingdomSchedules");
                    KingdomScheduleData newKingdomScheduleData = null;
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        newKingdomScheduleData = KingdomScheduleData.ConvertToData(single);
                        responseKingdomScheduleDataList.Add(newKingdomScheduleData);
                    }
                }

                List<KingdomRankingData> responseTopThree = new List<KingdomRankingData>();
                if (response.ContainsKey("topRankings"))
                {
                    arr = res.DecodeArr("topRankings");
                    KingdomRankingData newKingdomRankingData = null;
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        newKingdomRankingData = KingdomRankingData.ConvertToData(single);
                        responseTopThree.Add(newKingdomRankingData);
                    }
                }
               
                List<KingdomRankingData> responseKingdomRankingData = new List<KingdomRankingData>();
                if (response.ContainsKey("rankings"))
                {
                    arr = res.DecodeArr("rankings");
                    KingdomRankingData tempKingdomRankingData = null;
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        tempKingdomRankingData = KingdomRankingData.ConvertToData(single);
                        responseKingdomRankingData.Add(tempKingdomRankingData);
                    }
                }

                KingdomRankingData responseKingdomRanking = null;
                if (response.ContainsKey("playerKingdomRanking"))
                {
                    single = response["playerKingdomRanking"];
                    responseKingdomRanking = KingdomRankingData.ConvertToData(single);
                }

                // The round count stays 0 when the response carries no roundCount.
                int responseRoundCount = 0;
                if (response.ContainsKey("roundCount"))
                {
                    responseRoundCount = res.DecodeInt("roundCount");
                }

                callBack(responseKingdomScheduleDataList, responseTopThree, responseKingdomRankingData, responseKingdomRanking, responseRoundCount);
            });
        }

        /// <summary>
        /// Reports a finished tutorial step. Tier, packs, cards, wealth, costumes, items and quests
        /// from the response are applied to StorageUser before the callback.
        /// </summary>
        public void RequestTutorialComplete(int tableNo, ReceiverTutorialComplete callBack)
        {
            HTTPRequest request = GetBaseResquest("tutorial/complete");
            request.EncodeInt("tableNo", tableNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // Only tier is taken from the player object here, unlike RequestUserPlayerInfo,
                // which stores the whole player.
                if (response.ContainsKey("player"))
                {
                    single = response["player"];
                    int responseTier = single.DecodeInt("tier");
                    StorageUser.instance.userData.SetTier(responseTier);
                }

                //팩
                if (response.ContainsKey("packs"))
                {
                    // Each pack is converted with the regular-pack flag false and stored through
                    // SetBoosterPackData.
                    arr = res.DecodeArr("packs");
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        BoosterData boosterData = BoosterData.ConvertToData(single, false);
                        StorageUser.instance.SetBoosterPackData(boosterData);
                    }
                }

                if (response.ContainsKey("cards"))
                {
                    arr = res.DecodeArr("cards");
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        CardData data = CardData.ConvertToData(single);
                        StorageUser.instance.SetCardData(data);
                    }
                }

                // wealth is decoded without a presence check, after the optional packs and cards.
                arr = res.DecodeArr("wealth");
                StorageUser.instance.SetUserWealthDataDictionary(arr);

                if (response.ContainsKey("costumes"))
                {
                    arr = res.DecodeArr("costumes");
                    UInt64 responseCardNo = 0;
                    int responseSpecialTableNo = 0;
                    int responseSpecialCardTableNo = 0;
                    int responseSpecialSlotIndex = -1;
                    TableCardSpecialRenewalData tempSpecialRenewalTableData = null;
                    CardSpecialData responseCardSpecialData = null;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseSpecialTableNo = single.DecodeInt("tableNo");
                        responseSpecialCardTableNo = single.DecodeInt("cardTableNo");
                        responseSpecialSlotIndex = single.DecodeInt("slotIdx");
                        tempSpecialRenewalTableData = TableCardSpecialRenewal.GetData(responseSpecialTableNo);
                        // As in RequestShopBuy, the base card of each costume comes from
                        // TableCardSpecialRenewal with no null check on the row.
                        responseCardNo = StorageUser.instance.GetCardDataByOriginTableNo(tempSpecialRenewalTableData.baseCardIndex).cardNo;

                        responseCardSpecialData = StorageUser.instance.GetSpecialData(responseCardNo, responseSpecialCardTableNo);
                        if (responseCardSpecialData != null)
                        {
                            responseCardSpecialData.SetSlotIndex(responseSpecialSlotIndex);
                        }
                        else
                        {
                            responseCardSpecialData = new CardSpecialData(responseCardNo, responseSpecialCardTableNo, responseSpecialSlotIndex);

                            StorageUser.instance.AddSpecialData(responseCardSpecialData, false);
                        }

                        if (responseSpecialSlotIndex <= 0)
                            continue;

                        StorageUser.instance.GetCardData(responseCardNo).SetSpecialData(responseSpecialCardTableNo, responseSpecialSlotIndex);
                    }
                }

                if (response.ContainsKey("items"))
                {
                    arr = res.DecodeArr("items");
                    UInt64 responseCardNo = 0;
                    int responseTableNo = 0;
                    int responseQuantity = 0;
                    string responseExpiredTime = string.Empty;
                    string responseNextAvailableTime = string.Empty;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        responseCardNo = single.DecodeUInt64("no");
                        responseTableNo = single.DecodeInt("tableNo");
                        responseQuantity = single.DecodeInt("quantity");
                        responseExpiredTime = single.DecodeStr("expireTime");
                        responseNextAvailableTime = single.DecodeStr("nextAvailableTime");
                        ItemData itemData = new ItemData(responseCardNo, responseTableNo, responseQuantity, responseExpiredTime, responseNextAvailableTime);
                        StorageUser.instance.AddItemData(itemData);
                    }
                }

                if (response.ContainsKey("quests"))
                {
                    arr = res.DecodeArr("quests");

                    int questTableNo = 0;
                    int questDetailTableNo = 0;
                    int questCount = 0;
                    bool isQuestComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        questTableNo = single.DecodeInt("tableNo");
                        questDetailTableNo = single.DecodeInt("detailTableNo");
                        questCount = single.DecodeInt("count");
                        isQuestComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(questTableNo, questDetailTableNo, questCount, isQuestComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }

                callBack();
            });
        }

        /// <summary>
        /// Reports a tutorial battle result and the tile points earned. Gains are computed by
        /// comparing stored values before and after the response is applied, and the three gains go
        /// to the callback.
        /// </summary>
        public void RequestTutorialBattleResult(GameResult resultType, int tilePoint, ReceiverTutorialBattleResult callBack)
        {
            HTTPRequest request = GetBaseResquest("tutorial/result");
            request.EncodeInt("type", (int)resultType);
            request.EncodeInt("tilePoint", tilePoint);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                if (response.ContainsKey("battleResults"))
                {
                    arr = res.DecodeArr("battleResults");
                    StorageUser.instance.SetBattleResultDataListDictionary(arr);
                }

                int gainPackNo = 0;
                if (response.ContainsKey("packs"))
                {
                    arr = res.DecodeArr("packs");
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        BoosterData boosterData = BoosterData.ConvertToData(single, false);
                        StorageUser.instance.SetBoosterPackData(boosterData);
                        // gainPackNo ends up as the tableNo of the last pack in the array; with
                        // two packs only the second is reported, and with none it stays 0.
                        gainPackNo = boosterData.tableNo;
                    }
                }

                int gainTilePoint = 0;
                if (response.ContainsKey("tilePoint"))
                {
                    // Tile point gain is the new absolute value minus the stored one: stored 40
                    // and response 55 give 15.
                    int originalTilePoint = StorageUser.instance.tilePoint;
                    StorageUser.instance.tilePoint = res.DecodeInt("tilePoint");
                    gainTilePoint = StorageUser.instance.tilePoint - originalTilePoint;
                }

                int gainGold = 0;
                if (response.ContainsKey("wealth"))
                {
                    // Gold is read before and after the wealth replacement; a response without
                    // wealth leaves gainGold at 0.
                    UInt64 originalGold = StorageUser.instance.GetUserWealthQuantity(WealthType.Gold);
                    arr = res.DecodeArr("wealth");
                    StorageUser.instance.SetUserWealthDataDictionary(arr);
                    UInt64 finalGold = StorageUser.instance.GetUserWealthQuantity(WealthType.Gold);
                    // The subtraction is unsigned: stored 100 and new 130 give 30. With default
                    // unchecked arithmetic, a drop from 100 to 95 wraps in UInt64 and the int cast
                    // keeps the low 32 bits, giving -5.
                    gainGold = (int)(finalGold - originalGold);
                }

                callBack(gainPackNo, gainTilePoint, gainGold);
            });
        }

        /// <summary>
        /// Requests an upload token for sharing a replay. The user and score lists are built from
        /// the replay data before the request, then sent with the share type, battle mode, result,
        /// matching token and owner as targetUserNo.
        /// </summary>
        public void RequestReplayUploadToken(string matchingToken, ReplayShareType shareType, RecordData replayData, ReceiveReplayUploadToken Callback)
        {
            List<ReplayUserInfo> userInfo = new List<ReplayUserInfo>();
            List<ReplayScore> scores = new List<ReplayScore>();
            // Every replay user is listed. The owner's team is paired with alliesCampDestroyCount
            // and each other user's team with enemiesCampDestroyCount, so a two-player replay
            // yields two score entries.
            for (int iii = 0; iii < replayData.userList.Count; iii++)
            {
                userInfo.Add(new ReplayUserInfo(replayData.userList[iii]));
                if (replayData.userList[iii].userNo == replayData.owner)
                {
                    scores.Add(new ReplayScore(replayData.userList[iii].team, replayData.alliesCampDestroyCount));
                }
                else
                {
                    scores.Add(new ReplayScore(replayData.userList[iii].team, replayData.enemiesCampDestroyCount));
                }
            }

            HTTPRequest request = GetBaseResquest("replay/token");
            request.EncodeInt("type", (int)shareType);
            request.EncodeInt("battleType", (int)replayData.battleMode);
            request.EncodeInt("resultType", (int)replayData.result);
            request.EncodeStr("matchingToken", matchingToken);
            request.EncodeList<ReplayUserInfo>("users", userInfo);
            request.EncodeList<ReplayScore>("scores", scores);
            // A fixed comment string is sent with every token request, independent of the replay's
            // contents.
            request.EncodeStr("comment", "show me the money~");
            request.EncodeUInt64("targetUserNo", replayData.owner);

            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                // The callback receives the token string from the response; nothing else is
                // decoded.
                var response = res.DecodeStr("token");
                Callback(response);
            });
        }

        /// <summary>
        /// Reports that a replay was viewed and refreshes quests from the response, keyed by their
        /// tableNo.
        /// </summary>
        public void RequestReplayView(ReceiveReplayView Callback)
        {
            HTTPRequest request = GetBaseResquest("quest/replay/view");
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;
                
                if (response.ContainsKey("quests"))
                {
                    arr = response["quests"].DecodeArr();

                    int tableNo = 0;
                    int detailTableNo = 0;
                    int count = 0;
                    bool isComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        tableNo = single.DecodeInt("tableNo");
                        detailTableNo = single.DecodeInt("detailTableNo");
                        count = single.DecodeInt("count");
                        isComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(tableNo, detailTableNo, count, isComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }
                Callback();
            });
        }

        /// <summary>
        /// Tells the server an ad is starting. A shopCardIndex of 0 means the field is not sent, so
        /// the default leaves shopCardIdx out of the request.
        /// </summary>
        public void RequestAdsStart(int adsTableNo, ReceiverTutorialComplete callBack, int shopCardIndex = 0)
        {
            HTTPRequest request = GetBaseResquest("ads/start");
            request.EncodeInt("adsTableNo", adsTableNo);
            if (shopCardIndex != 0)
            {
                request.EncodeInt("shopCardIdx", shopCardIndex);
            }
            // The response is not decoded; the callback fires as soon as the response arrives.
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                callBack();
            });
        }

        /// <summary>
        /// Claims an ad reward. Products are stored, then quests, shop data, ad slot states and
        /// purchase limits are each applied when present before the callback.
        /// </summary>
        public void RequestAdsReward(int adsTableNo, ReceiverTutorialComplete callBack)
        {
            HTTPRequest request = GetBaseResquest("ads/reward");
            request.EncodeInt("adsTableNo", adsTableNo);
            GameHTTPHandler_Clone.instance.SendRequest(request, (res, param) =>
            {
                var response = res.DecodeDic();
                HTTPResponse[] arr = null;
                HTTPResponse single = null;

                // products and productsFromPack are decoded without presence checks and stored in
                // StorageUser; wealth is not updated by this handler.
                List<ProductData> products = new List<ProductData>();
                arr = res.DecodeArr("products");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    products.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(products);

                List<ProductData> productsFromPack = new List<ProductData>();
                arr = res.DecodeArr("productsFromPack");
                for (int iii = 0; iii < arr.Length; iii++)
                {
                    single = arr[iii];
                    productsFromPack.Add(ProductData.ConvertToData(single));
                }
                StorageUser.instance.SetProductDataList(productsFromPack);
                
                if (response.ContainsKey("quests"))
                {
                    arr = response["quests"].DecodeArr();

                    int tableNo = 0;
                    int detailTableNo = 0;
                    int count = 0;
                    bool isComplete = false;
                    double nextRefreshTime = 0;

                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];
                        tableNo = single.DecodeInt("tableNo");
                        detailTableNo = single.DecodeInt("detailTableNo");
                        count = single.DecodeInt("count");
                        isComplete = single.DecodeBool("isComplete");
                        nextRefreshTime = Convert.ToDouble(single.DecodeStr("nextRefreshTime"));
                        AchievementData questdata = new AchievementData(tableNo, detailTableNo, count, isComplete, nextRefreshTime);
                        StorageUser.instance.SetQuestData(questdata.tableNo, questdata);
                    }
                }

                if (response.ContainsKey("shop"))
                {
                    StorageShop.instance.SetShopData(response["shop"], false);
                }

                if (response.ContainsKey("adsPacks"))
                {
                    arr = res.DecodeArr("adsPacks");
                    for (int iii = 0; iii < arr.Length; iii++)
                    {
                        single = arr[iii];

                        int idx = single.DecodeInt("idx");
                        bool isClosed = single.DecodeBool("closed");

                        // The slot state is stored as the inverse of closed, so a closed slot is
                        // stored as false.
                        StorageUser.instance.SetAdsSlotState(idx, !isClosed);
                    }
                }

                if (response.ContainsKey("shopItemLimits"))
                {
                    arr = res.DecodeArr("shopItemLimits");
                    StorageUser.instance.SetShopItemLimitDataList(arr);
                }

                callBack();
            });
        }
        #endregion Request

        #region Helper
        /// <summary>
        /// Builds a request for the given endpoint name with the session key and user number held
        /// in StorageUser. Every sending request method except RequestMyInfo starts from this, so
        /// StorageUser must hold both values before those calls.
        /// </summary>
        HTTPRequest GetBaseResquest(string type)
        {
            HTTPRequest request = new HTTPRequest(type);
            request.EncodeStr("key", StorageUser.instance.key);
            request.EncodeUInt64("userNo", StorageUser.instance.userNo);
            return request;
        }
        #endregion Helper
    }
}
