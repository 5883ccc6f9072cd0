/*
 * Holds the client-side copy of the shop state received from the server: a set of boolean flags,
 * cards, regular item packs and special item packs, each keyed by table number, plus a list of
 * packs locked for a while after purchase. SetShopData decodes a response and hands its arrays to
 * the three Set methods. Those methods merge entries into the existing dictionaries instead of
 * replacing them, so several page responses can accumulate, and clearing is left to the caller or
 * the isClear argument. Display code then reads through the getters, the idx-sorted card list and
 * GetCurrentDisplaySpecialItemPack, which filters special packs by repeat rules and exposure time
 * against the lobby server clock.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    //상점 정보
    public class StorageShop : GSingleton<StorageShop>
    {
        /// <summary>
        /// These five flags are written only by SetShopFlag and are not reset by ClearData, so they
        /// keep their last server value across shop data reloads.
        /// </summary>
        bool _isCardListRefreshed = false;                      //카드 슬롯 리프레시 여부
        bool _isNewSpecialItemPackExposed = false;              //새로운 스페셜 아이템 패키지 노출여부
        bool _isPromoted = false;                               //정예 승급 여부
        bool _isDemoted = false;                                //정예 강등 여부
        bool _isItemExpired = false;                            //상점 만료 여부

        /// <summary>
        /// All three dictionaries are keyed by the entry's tableNo, so the server sending the same
        /// tableNo twice updates one entry rather than adding a second.
        /// </summary>
        Dictionary<int, ShopCardData> _shopCardDictionary = new Dictionary<int, ShopCardData>();                    //상점 카드 보관 딕셔너리
        Dictionary<int, ShopItemPackData> _shopItemPackDictionary = new Dictionary<int, ShopItemPackData>();        //상점 아이템 패키지 보관 딕셔너리
        Dictionary<int, ShopItemPackData> _shopSpecialItemPackDictionary = new Dictionary<int, ShopItemPackData>();    //상점 스폐셜 아이템 패키지 보관 딕셔너리

        /// <summary>
        /// Values are the moment a pack stops being locked; IsDisableShopItem compares them with
        /// the lobby server time, and only ClearData removes entries.
        /// </summary>
        Dictionary<int, System.DateTime> _shopDisableItemDictionary = new Dictionary<int, System.DateTime>();  //구매 불가능 아이템 딕셔너리( 아이템 패키지 구매후 상점 정보 갱신 전까지는 자물쇠,미표시 등으로 표시하여 번역,만료시간 상점 응답이후 갱신)

        public bool isCardListRefresh { get { return _isCardListRefreshed; } }               //카드 슬롯 리프래시 여부 반환
        /// <summary>
        /// This is the only flag with a public setter, so callers can change it locally; the next
        /// response carrying the key overwrites that value.
        /// </summary>
        public bool isNewSpecialItemPackExposed { get { return _isNewSpecialItemPackExposed; } set { _isNewSpecialItemPackExposed = value; } }//새로운 스페셜 아이템 패키지 노출 여부 반환
        public bool isPromoted { get { return _isPromoted; } }                               //정예 승급 여부 반환
        public bool isDemoted { get { return _isDemoted; } }                                 //정예 강등 여부 반환
        public bool isItemExpired { get { return _isItemExpired; } }                         //상점 만료 여부 반환

        //상점 플래그 세팅
        public void SetShopFlag(HTTPResponse res)
        {
            // Each flag is assigned only when its key exists in the response; a missing key leaves
            // the previous value and does not reset it to false.
            Dictionary<string, HTTPResponse> objDic;
            objDic = res.DecodeDic();

            if (objDic.ContainsKey("isCardListRefreshed")) { _isCardListRefreshed = objDic["isCardListRefreshed"].DecodeBool(); }
            if (objDic.ContainsKey("isNewSpecialItemPackExposed")) { _isNewSpecialItemPackExposed = objDic["isNewSpecialItemPackExposed"].DecodeBool(); }
            if (objDic.ContainsKey("isPromoted")) { _isPromoted = objDic["isPromoted"].DecodeBool(); }
            if (objDic.ContainsKey("isDemoted")) { _isDemoted = objDic["isDemoted"].DecodeBool(); }
            if (objDic.ContainsKey("isItemExpired")) { _isItemExpired = objDic["isItemExpired"].DecodeBool(); }
        }
        //상점 데이터 세팅
        public void SetShopData(HTTPResponse res, bool isClear = false)
        {
            // A null response is logged and ignored, leaving every dictionary untouched even when
            // isClear is true.
            if (res == null) {
                Debug.LogError("[StorageShop] SetShopData, res is null");
                return;
            }

            //연속해 들어오는 페이지 Res때문에 ClearData는 따로 외부에서 처리
            if (isClear == true)
            {
                // ClearData also empties the purchase lock dictionary, so a clearing call unlocks
                // every pack locked by SetShopDisableItem.
                ClearData();
            }

            Dictionary<string, HTTPResponse> objDic;
            objDic = res.DecodeDic();

            // Each array is merged into its dictionary; a response missing a key leaves that
            // category exactly as it was.
            if (objDic.ContainsKey("cards")) { SetShopCards(objDic["cards"]); }
            if (objDic.ContainsKey("itemPacks")) { SetShopItemPacks(objDic["itemPacks"]); }

            bool isSpecial = false;
            if (objDic.ContainsKey("isSpecialItemPack")) { isSpecial = objDic["isSpecialItemPack"].DecodeBool();}
            // isSpecial is passed as the isClear argument, so when the response sets
            // isSpecialItemPack to true the special pack dictionary is emptied before the new list
            // is merged, and when it is false the packs merge into the existing ones.
            if (objDic.ContainsKey("specialItemPacks")) { SetShopSpecialItemPacks(objDic["specialItemPacks"], isSpecial); }
        }
        //상점 카드 세팅
        public void SetShopCards(HTTPResponse res, bool isClear = false)
        {
            // Without isClear, entries the server no longer sends stay in the dictionary; only
            // those present in this response are added or refreshed.
            if (isClear == true) {_shopCardDictionary.Clear();}

            HTTPResponse[] cards = res.DecodeArr();
            HTTPResponse cardObj = null;
            ShopCardData data = null;

            for (int i = 0; i < cards.Length; i++)
            {
                cardObj = cards[i];
                data = ShopCardData.Decode(cardObj);

                //상점용 카드는 슬롯에 따라 자동으로 정렬할 필요 없음. 즉,서버에서 보내주는 인덱스 순서대로 진행
                if (_shopCardDictionary.ContainsKey(data.tableNo) == true)
                {
                    // An existing entry is updated in place and the same ShopCardData object is
                    // kept, so other references to it see the new card table number, buy counts
                    // and times.
                    ShopCardData shopData = _shopCardDictionary[data.tableNo];
                    shopData.UpdateCardTableNo(data.cardTableNo);
                    shopData.UpdateBuyCount(data.buyCount, data.accumulatedBuyCount);
                    shopData.UpdateTimes(data.nextRefreshTime, data.endExposeTime);
                }
                else
                {
                    // For a new tableNo the decoded object itself is stored.
                    AddShopCard(data);
                }
            }
        }

        //상점 아이템 팩 세팅
        public void SetShopItemPacks(HTTPResponse res, bool isClear = false)
        {
            if (isClear == true) { _shopItemPackDictionary.Clear(); }

            HTTPResponse[] itemPacks = res.DecodeArr();
            HTTPResponse itemObj = null;
            ShopItemPackData data = null;

            for (int i = 0; i < itemPacks.Length; i++)
            {
                itemObj = itemPacks[i];
                data = ShopItemPackData.Decode(itemObj);

                // This is the same merge as for cards, except that an existing pack gets only its
                // buy counts and times refreshed; other decoded fields of the new object are
                // dropped.
                if (_shopItemPackDictionary.ContainsKey(data.tableNo) == true)
                {
                    ShopItemPackData shopData = _shopItemPackDictionary[data.tableNo];
                    shopData.UpdateBuyCount(data.buyCount, data.accumulatedBuyCount);
                    shopData.UpdateTimes(data.nextRefreshTime, data.endExposeTime);
                }
                else
                {
                    AddShopItemPack(data);
                }
            }
        }

        //상점 스페셜 아이템 팩 세팅
        public void SetShopSpecialItemPacks(HTTPResponse res, bool isClear = false)
        {
            if (isClear == true) { _shopSpecialItemPackDictionary.Clear(); }

            HTTPResponse[] specialItemPacks = res.DecodeArr();
            HTTPResponse itemObj = null;
            ShopItemPackData data = null;

            for (int i = 0; i < specialItemPacks.Length; i++)
            {
                itemObj = specialItemPacks[i];
                data = ShopItemPackData.Decode(itemObj);

                // The merge rule matches SetShopItemPacks, applied to the special pack dictionary.
                if (_shopSpecialItemPackDictionary.ContainsKey(data.tableNo) == true)
                {
                    ShopItemPackData shopData = _shopSpecialItemPackDictionary[data.tableNo];
                    shopData.UpdateBuyCount(data.buyCount, data.accumulatedBuyCount);
                    shopData.UpdateTimes(data.nextRefreshTime, data.endExposeTime);
                }
                else
                {
                    AddShopSpecialItemPack(data);
                }
            }
        }

        //인덱스 상상점 카드 데이터 리턴
        public List<ShopCardData> GetSortedShopCardDataListByIndex()
        {
            // Builds the list by insertion sort on idx: each card is inserted before the first
            // card with a larger idx, otherwise appended. For idx values arriving as 3, 1, 2 the
            // list goes [3], then [1, 3], then [1, 2, 3].
            List<ShopCardData> sortedList = new List<ShopCardData>();

            System.Collections.IDictionaryEnumerator shopCardDictEnumerator = _shopCardDictionary.GetEnumerator();
            while (shopCardDictEnumerator.MoveNext() == true)
            {
                ShopCardData cardData = shopCardDictEnumerator.Value as ShopCardData;
                bool isInsert = false;
                for (int i = 0; i < sortedList.Count; i++)
                {
                    // Strict less-than keeps cards with equal idx in the order the dictionary
                    // enumerates them.
                    if (cardData.idx < sortedList[i].idx)
                    {
                        sortedList.Insert(i, cardData);
                        isInsert = true;
                        break;
                    }
                }

                if (isInsert == false) { sortedList.Add(cardData); }
            }

            return sortedList;
        }
        //상점 카드 개수 반환
        public int GetShopCardCount() { return _shopCardDictionary.Count; }
        //상점 카드 데이터 반환
        public ShopCardData GetShopCardData(int tableNo)
        {
            // Returns null for an unknown tableNo instead of throwing, so callers must check the
            // result.
            if (_shopCardDictionary.ContainsKey(tableNo) == false) { return null; }
            return _shopCardDictionary[tableNo];
        }
        //상점 카드 추가
        public void AddShopCard(ShopCardData shopCardData)
        {
            // A second card with the same tableNo is ignored and the first one added stays.
            if (_shopCardDictionary.ContainsKey(shopCardData.tableNo) == true) { return; }
            _shopCardDictionary.Add(shopCardData.tableNo, shopCardData);
        }


        //상점 아이템 패키지 딕녀서리에 대한 열거자 반환
        public IDictionaryEnumerator GetShopItemPackDictionaryEnumerator() { return _shopItemPackDictionary.GetEnumerator(); }
        //상점 아이템 패키지 개수 반환
        public int GetShopItemPackCount() { return _shopItemPackDictionary.Count; }
        public ShopItemPackData GetShopItemPackData(int tableNo)
        {
            if (_shopItemPackDictionary.ContainsKey(tableNo) == false) { return null; }
            return _shopItemPackDictionary[tableNo];
        }
        public void AddShopItemPack(ShopItemPackData shopItemPackData)
        {
            // As with cards, a duplicate tableNo keeps the existing pack.
            if (_shopItemPackDictionary.ContainsKey(shopItemPackData.tableNo) == true) { return; }
            _shopItemPackDictionary.Add(shopItemPackData.tableNo, shopItemPackData);
        }

        //상점 스페셜 아이템 패키지 딕녀서리에 대한 열거자 반환
        public IDictionaryEnumerator GetShopSpecialItemPackDictionaryEnumerator() { return _shopSpecialItemPackDictionary.GetEnumerator(); }
        //상점 스폐셜 아이템 패키지 개수 반환
        public int GetShopSpecialItemPackCount() { return _shopSpecialItemPackDictionary.Count; }
        public ShopItemPackData GetShopSpecialItemPackData(int tableNo)
        {
            if (_shopSpecialItemPackDictionary.ContainsKey(tableNo) == false) { return null; }
            return _shopSpecialItemPackDictionary[tableNo];
        }
        //상점 스폐셜 아이템 패키지 추가
        public void AddShopSpecialItemPack(ShopItemPackData shopSpecialItemPackData)
        {
            if (_shopSpecialItemPackDictionary.ContainsKey(shopSpecialItemPackData.tableNo) == true) { return; }
            _shopSpecialItemPackDictionary.Add(shopSpecialItemPackData.tableNo, shopSpecialItemPackData);
        }

        //구매 불가능 상점 아이템 팩 세팅
        public void SetShopDisableItem(int shopItemPackTableNo)
        {
            // The lock ends ten minutes after the current lobby server time.
            System.DateTime activeLimiteDateTime = GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby).AddMinutes(10);
            if (!_shopDisableItemDictionary.ContainsKey(shopItemPackTableNo))
            {
                _shopDisableItemDictionary.Add(shopItemPackTableNo, activeLimiteDateTime);
            }
            else
            {
                // Locking an already locked pack restarts the ten-minute window from now rather
                // than extending the old one.
                _shopDisableItemDictionary[shopItemPackTableNo] = activeLimiteDateTime;
            }
        }
        //현재 표시할 아이템 패키지가 있는지 확인
        public bool HasCanBuySpecialItemPack()
        {
            // The count test only short-circuits the empty case; GetCurrentDisplaySpecialItemPack
            // decides whether any pack is currently eligible.
            if (_shopSpecialItemPackDictionary.Count <= 0) { return false; }

            if (GetCurrentDisplaySpecialItemPack() == null) { return false; }

            return true;
        }
        //현재 표시할 아이템 패키지 데이터 반환
        public ShopItemPackData GetCurrentDisplaySpecialItemPack()
        {
            // Scans every special pack and keeps overwriting display with each one that passes
            // both checks, so when several qualify the result is the last one the dictionary
            // enumeration reaches.
            ShopItemPackData display = null;
            
            System.Collections.IDictionaryEnumerator shopSpecialItemPackDictEnumerator = _shopSpecialItemPackDictionary.GetEnumerator();
            ShopItemPackData spITP = null;
            QUADABEX.TableShopItemPackData spITPTableData = null;

            int buyCount = 0;
            while (shopSpecialItemPackDictEnumerator.MoveNext() == true)
            {
                spITP = shopSpecialItemPackDictEnumerator.Value as ShopItemPackData;
                buyCount = spITP.buyCount;
                spITPTableData = QUADABEX.TableShopItemPack.GetData(spITP.tableNo);
                
                //리피트 횟수에 따른 팩 출력여부 확인
                switch (spITPTableData.repeatType)
                {
                    //1번 사용 이후 사라짐
                    case RepeatType.NotRepeat:
                        // buyCount 0 keeps the pack, and any recorded purchase hides it.
                        if (buyCount > 0) { continue; }
                        break;
                    //기간이 지나면 사용 가능 : (1시간, 1일, 1주, 지속) 등
                    case RepeatType.Repeat:
                        // A repeatCount of -1 never hides the pack; otherwise it is hidden once
                        // buyCount reaches the cap, so repeatCount 3 hides it at buyCount 3 but
                        // shows it at 2. Other repeat types skip this test and go straight to the
                        // time check.
                        if (spITPTableData.repeatCount != -1 && buyCount >= spITPTableData.repeatCount) { continue; }
                        break;
                }

                //시간제한 체크
                System.DateTime timeOver = Util.ConvertUnixTimeToDateTime(spITP.endExposeTime);
                // endExposeTime is a Unix time; a pack whose exposure end has passed on the lobby
                // server clock is skipped even if purchases remain.
                if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, timeOver) == true) { continue; }

                //여기까지 왔으면 패키지를 표시 가능 ( 아직 만료 되지 않았으며, 사용 가능한 횟수내 거래를 시도함)
                display = spITP;
            }

            //현재 출력할 특별 아이템 패키지 없으면 null
            return display;
        }
        //개별 구매 불가능 아이템 팩 여부 확인
        public bool IsDisableShopItem(int shopItemPackTableNo)
        {
            if (!_shopDisableItemDictionary.ContainsKey(shopItemPackTableNo))
            { return false; }
            else
            {
                System.DateTime activeLimitDateTime = _shopDisableItemDictionary[shopItemPackTableNo];
                // Returns true while the stored limit is still ahead of the lobby server time;
                // after it passes, the entry stays but reports false.
                return !(GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, activeLimitDateTime));
            }
        }

        //상점 데이터 초기화
        public void ClearData()
        {
            // Empties all four dictionaries; objects handed out earlier by the getters keep their
            // old values.
            _shopCardDictionary.Clear();
            _shopItemPackDictionary.Clear();
            _shopSpecialItemPackDictionary.Clear();
            _shopDisableItemDictionary.Clear();
        }
    }
}
