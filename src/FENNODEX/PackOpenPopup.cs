/*
 * Runs a pack-opening popup. SetInfo turns the products gained from one or more shop packs into
 * two lists of PackDirectionData: a reveal sequence shown one entry at a time, and a merged,
 * sorted list for the closing result panel. It then shows the first entry. Each background click
 * either finishes the current item's appear animation or dismisses it and moves on, first to the
 * next item, then to the result panel, then to closing. OpenPopup clears the pack image path and
 * sound name, so their string setters must be called after OpenPopup and before SetInfo, whose
 * table lookups fill only empty values. SetInfo resets the FixedUI refresh flag and hides the buff
 * icon, so SetAutoFixedUIUpdate and SetBuffDescription only take effect when called after it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// The reveal list is used up one entry per click, tracked by _rewardRemainingCount. The result
    /// list is handed to the PackOpenResult panel in one go once the reveal list is exhausted.
    /// </summary>
    public class PackOpenPopup : QUADABEX.PopupBase
    {
        //****************************************
        #region Definition

        private enum Parts
        {
            kBackground,
            kPackOpenItemParent,
            kRewardRemainingCountLabel,
            kLegendFX,
            /// <summary>
            /// The explicit value 10 fixes this part's number, so entries added above it do not
            /// shift it.
            /// </summary>
            kBuffDetailIconParent = 10,
        }

        private enum OpenItemType
        {
            kNormal,
            kLegend,
        }

        private const string PACK_OPEN_ITEM_BODY_PREFAB_PATH = "ListItem/PackOpenItem_Body";
        private const string PACK_OPEN_ITEM_PREFAB_PATH = "ListItem/PackOpenItem";
        private const string PACK_OPEN_LEGEND_ITEM_PREFAB_PATH = "ListItem/PackOpenItemLegend";
        private const string PACK_OPEN_RESULT_PREFAB_PATH = "ListItem/PackOpenResult";
        private const string SOUND_PATH = "Sound/Se/";
        private const string PACK_OPEN_OBJECT_PATH = "packopenobject/";

        private const bool SORT_ORDER_BY = false;
        #endregion
        // Definition
        //****************************************

        Transform _packOpenItemParent = null;

        /// <summary>
        /// Shows how many reveal entries are still to come. Its position and scale are animated on
        /// each reveal and reset on each click.
        /// </summary>
        UILabel _rewardCountLabel = null;

        BuffDetailIconParent _buffDetailIconParent = null;

        PackOpenItemBody _packOpenItemBody = null;

        /// <summary>
        /// The item most recently shown and the one background clicks act on. While it is null, a
        /// click only resets the count label.
        /// </summary>
        PackOpenItem _currentPackOpenItem = null;

        PackOpenResult _packOpenResult = null;

        /// <summary>
        /// Pool of every item instance created so far. GetPackOpenItem reuses inactive entries of
        /// the matching type, and the pool only grows.
        /// </summary>
        List<PackOpenItem> _packOpenItemList = new List<PackOpenItem>();

        List<PackDirectionData> _packOpenResultPackDirectionDataList = new List<PackDirectionData>();  //! 結果画面用に最終データを格納しておく

        /// <summary>
        /// Reveal sequence in display order. Its index is derived from its Count minus
        /// _rewardRemainingCount.
        /// </summary>
        List<PackDirectionData> _packDirectionDataList = new List<PackDirectionData>();

        /// <summary>
        /// Set once the result panel has been shown, so the next dismissing click closes the popup
        /// instead of showing the panel again.
        /// </summary>
        bool _isShowPackOpenResult = false;

        /// <summary>
        /// Starts at the reveal list's length and is decremented before each item is shown. When a
        /// click finds it at zero, the result panel or close follows.
        /// </summary>
        int _rewardRemainingCount = 0;

        /// <summary>
        /// Empty means SetPackImagePath(int) may still fill it from the shop table. A non-empty
        /// value is kept.
        /// </summary>
        string _packOpenObjectPath = string.Empty;

        string _packSoundName = string.Empty;

        /// <summary>
        /// Decides whether ClosePopup refreshes FixedUI. SetInfo sets it back to true.
        /// </summary>
        bool _autoFixedUIUpdate = true;

        string _previousPlayBGMName = string.Empty;

        /// <summary>
        /// Home position of the count label, used as the tween target and as the value restored
        /// when a click interrupts the tweens.
        /// </summary>
        Vector3 _rewardCountLabelOriginPosition = Vector3.zero;
        
        public PackOpenPopup()
        {
            
        }

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void OnInitialize()
        {
            // 背景
            UIButton button = GetPart<UIButton>(Parts.kBackground);
            // Every advance through the sequence comes from this background click, which
            // BackgroundButtonClick handles.
            EventDelegate.Add(button.onClick, BackgroundButtonClick);

            _packOpenItemParent = GetPart<Transform>(Parts.kPackOpenItemParent);

            _rewardCountLabel = GetPart<UILabel>(Parts.kRewardRemainingCountLabel);

            // Captured before any tween has moved the label, so it is the true resting position.
            _rewardCountLabelOriginPosition = _rewardCountLabel.transform.localPosition;

            _buffDetailIconParent = GetPart<BuffDetailIconParent>(Parts.kBuffDetailIconParent);


            // パック - ボディ
            GameObject packOpenItemBodyGameObject = null;
            // The pack body and the result panel are each created once per popup instance under
            // the same parent as the pooled items, and reused on every SetInfo.
            packOpenItemBodyGameObject = QUADABEX.ResourceLoader.CreatePrefab(PACK_OPEN_ITEM_BODY_PREFAB_PATH, _packOpenItemParent, false);
            _packOpenItemBody = packOpenItemBodyGameObject.GetComponent<PackOpenItemBody>();

            // パック - 結果
            GameObject packOpenResultGameObject = null;
            packOpenResultGameObject = QUADABEX.ResourceLoader.CreatePrefab(PACK_OPEN_RESULT_PREFAB_PATH, _packOpenItemParent, false);
            _packOpenResult = packOpenResultGameObject.GetComponent<PackOpenResult>();
            _packOpenResult.Initialize();
        }

        /// <summary>
        /// ポップアップを開く。
        /// </summary>
        /// <param name="isIndependent"></param>
        /// <param name="isFadeDirecting"></param>
        /// <param name="isScaleDirecitng"></param>
        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            // The base class opens first. The BGM name read just below is restored by ClosePopup
            // after the base close.
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            // Packを開くときはリソースが重いため、BGMを再生しないようにする
            _previousPlayBGMName = QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.currentPlayingBGM;
            QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.BOOSTER, true);

            // Cleared on every open, so stale values from a previous pack are dropped. This is
            // also why the string overloads must be called after this method.
            _packOpenObjectPath = string.Empty;
            _packSoundName = string.Empty;
        }

        /// <summary>
        /// 閉じる際の処理
        /// </summary>
        public override void ClosePopup()
        {
            // Deactivating every pooled item matters because GetPackOpenItem only reuses items
            // that are inactive in the hierarchy.
            for (int i = 0; i < _packOpenItemList.Count; i++)
            {
                _packOpenItemList[i].gameObject.SetActive(false);
            }

            // Skipped only when SetAutoFixedUIUpdate(false) was called after the latest SetInfo.
            if (_autoFixedUIUpdate == true)
            {
                QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUIData();
            }

            base.ClosePopup();

            QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(_previousPlayBGMName, true);
        }

        /// <summary>
        /// Chooses the per-product key used with the wealth type to total and merge products.
        /// KingdomCard products use subValue and all others use no.
        /// </summary>
        private ulong GetKeyValue(ProductData productData)
        {
            ulong key = 0;
            switch (productData.wealthType)
            {
                case QUADABEX.WealthType.KingdomCard:
                    key = productData.subValue;
                    break;
                default:
                    key = productData.no;
                    break;
            }

            return key;
        }


        /// <summary>
        /// ショップアイテムテーブルのNoからパック画像のパスを作成する
        /// </summary>
        /// <param name="packShopItemTableNo"></param>
        void SetPackImagePath(int packShopItemTableNo)
        {
            // Keeps a path already set, whether by the string overload or an earlier call. If the
            // table has no row for the number, the path stays empty.
            if (string.IsNullOrEmpty(_packOpenObjectPath) == false)
            {
                return;
            }
            QUADABEX.TableShopItemData tableShopItemData = QUADABEX.TableShopItem.GetData(packShopItemTableNo);
            if (tableShopItemData != null)
            {
                _packOpenObjectPath = PACK_OPEN_OBJECT_PATH + tableShopItemData.imageName;
            }
        }

        /// <summary>
        /// Overwrites unconditionally and prefixes the pack object folder.
        /// </summary>
        public void SetPackImagePath(string packOpenObjectName)
        {
            _packOpenObjectPath = PACK_OPEN_OBJECT_PATH + packOpenObjectName;
        }



        /// <summary>
        /// ショップアイテムテーブルのNoから開封音のパスを作成する
        /// </summary>
        /// <param name="packShopItemTableNo"></param>
        void SetPackSoundName(int packShopItemTableNo)
        {
            // Same fill-only-if-empty rule as SetPackImagePath(int). A missing table row leaves
            // the name empty, so no open sound plays.
            if (string.IsNullOrEmpty(_packSoundName) == false)
            {
                return;
            }
            QUADABEX.TableShopItemData tableShopItemData = QUADABEX.TableShopItem.GetData(packShopItemTableNo);
            if (tableShopItemData != null)
            {
                _packSoundName = tableShopItemData.soundName;
            }
        }

        public void SetPackSoundName(string packSoundName)
        {
            _packSoundName = packSoundName;
        }

        public void SetAutoFixedUIUpdate(bool isUpdate)
        {
            _autoFixedUIUpdate = isUpdate;
        }



        /// <summary>
        /// 通貨ごとの変動値を算出
        /// </summary>
        /// <param name="totalDeltaQuantityDictionary"></param>
        /// <param name="productDataList"></param>
        void CalculateTotalDeltaQuauntity(Dictionary<QUADABEX.WealthType, Dictionary<ulong, int>> totalDeltaQuantityDictionary, List<ProductData> productDataList)
        {
            // Adds each product's deltaQuantity into the caller's dictionary, keyed by wealth type
            // and then by GetKeyValue. For example, two Gold products with the same no and deltas
            // 100 and 50 give [Gold][no] = 150. Because it accumulates, calling it twice merges
            // pack and additional gains into one total.
            ProductData productData = null;
            QUADABEX.WealthType wealthType = QUADABEX.WealthType.NONE;
            UInt64 key = 0;

            for (int i = 0; i < productDataList.Count; i++)
            {
                productData = productDataList[i];
                wealthType = productData.wealthType;
                key = GetKeyValue(productData);

                // 通貨別辞書にデータを登録、追加
                if (totalDeltaQuantityDictionary.ContainsKey(wealthType) == false)
                {
                    totalDeltaQuantityDictionary.Add(wealthType, new Dictionary<UInt64, int>());
                }

                if (totalDeltaQuantityDictionary[wealthType].ContainsKey(key) == false)
                {
                    totalDeltaQuantityDictionary[wealthType].Add(key, productData.deltaQuantity);
                }
                else
                {
                    totalDeltaQuantityDictionary[wealthType][key] += productData.deltaQuantity;
                }
            }
        }

        /// <summary>
        /// 変動情報をセットする
        /// </summary>
        /// <param name="productDataListFromPack"></param>
        public void SetInfo(int shopItemTableNo, List<ProductData> productDataListFromPack, List<ProductData> additionalGainProductDataList = null, bool isKingdom = false, bool isCombine = true)
        {
            // Wraps the single table number in a list and defers to the list overload.
            List<int> shopItemTableNoList = new List<int>();
            shopItemTableNoList.Add(shopItemTableNo);

            SetInfo(shopItemTableNoList, productDataListFromPack, additionalGainProductDataList, isKingdom, isCombine);
        }

        /// <summary>
        /// Builds both display lists from scratch, drawing on a tier-dependent pack composition to
        /// invent quantities for zero-delta card entries. It ends by playing the open sound and
        /// showing the first reveal entry.
        /// </summary>
        public void SetInfo(List<int> shopItemTableNoList, List<ProductData> productDataListFromPack, List<ProductData> additionalGainProductDataList = null, bool isKingdom = false, bool isCombine = true)
        {
            // Both lists and the flags are reset so a second SetInfo on the same popup starts a
            // fresh sequence.
            _packOpenResultPackDirectionDataList.Clear();
            _isShowPackOpenResult = false;

            _packDirectionDataList.Clear();
            _autoFixedUIUpdate = true;

            int packShopItemTableNo = 0;
            // Picks the largest table number, used only for the image and sound lookups. For [12,
            // 30, 7] it yields 30, and an empty list yields 0.
            for (int i = 0; i < shopItemTableNoList.Count; i++)
            {
                packShopItemTableNo = packShopItemTableNo > shopItemTableNoList[i] ? packShopItemTableNo : shopItemTableNoList[i];
            }

            
            SetPackImagePath(packShopItemTableNo);
            
            SetPackSoundName(packShopItemTableNo);

            // Running totals per wealth type and key. Later steps subtract each reveal entry's
            // delta from them to get display values.
            Dictionary<QUADABEX.WealthType, Dictionary<UInt64, int>> totalDeltaQuantityDictionary = new Dictionary<QUADABEX.WealthType, Dictionary<UInt64, int>>();

            ProductData productData = null;
            QUADABEX.WealthType wealthType = QUADABEX.WealthType.NONE;
            UInt64 key = 0;
            //! パックガチャの変動分を計算
            CalculateTotalDeltaQuauntity(totalDeltaQuantityDictionary, productDataListFromPack);
            //! パック加算分を計算
            if (additionalGainProductDataList != null)
            {
                // Added into the same dictionary, so additional gains raise the totals without
                // creating reveal entries; only productDataListFromPack is turned into entries
                // below.
                CalculateTotalDeltaQuauntity(totalDeltaQuantityDictionary, additionalGainProductDataList);
            }


            // Card and KingdomCard direction entries are held back in headCardList,
            // ProbabilityCard entries in headProbabilityCardList, and all other entries go
            // straight into the reveal list.
            List<PackDirectionData> headCardList = new List<PackDirectionData>();
            List<PackDirectionData> headProbabilityCardList = new List<PackDirectionData>();
            PackDirectionData tempPackDirectionData = null;
            for (int i = 0; i < productDataListFromPack.Count; i++)
            {
                productData = productDataListFromPack[i];
                key = GetKeyValue(productData);

                tempPackDirectionData = PackDirectionData.ConvertToData(key, productData);
                
                List<PackDirectionData> tempPackDirectionList = _packDirectionDataList;
                // For card directions the key becomes the card number, so merging compares cards
                // by cardNo rather than by GetKeyValue.
                switch (tempPackDirectionData.directionType)
                {
                    case QUADABEX.DirectionType.Card:
                    case QUADABEX.DirectionType.KingdomCard:
                        if (tempPackDirectionData.cardData != null)
                        {
                            key = tempPackDirectionData.cardData.cardNo;
                        }
                        else
                        {
                            QUADABEX.Debug.LogError("[PackOpenPopup] SetInfo, Convert to PackDirectionData tempPackDirectionData.cardData is null.");
                        }
                        tempPackDirectionList = headCardList;
                        break;
                    case QUADABEX.DirectionType.ProbabilityCard:
                        tempPackDirectionList = headProbabilityCardList;
                        break;
                }


                // 傾向、一定排出カード以外は可読性を上げるために同種類のデータはまとめる
                if (isCombine == true)
                {
                    // Looks in the chosen target list for an entry with the same wealth type and
                    // key. A match absorbs the new data through UpdateData. With isCombine false,
                    // every product gets its own entry.
                    PackDirectionData packDirection = null;
                    bool isFind = false;
                    for (int j = 0; j < tempPackDirectionList.Count; j++)
                    {
                        packDirection = tempPackDirectionList[j];
                        if (packDirection.wealthType == productData.wealthType && packDirection.key == key)
                        {
                            packDirection.UpdateData(tempPackDirectionData);

                            isFind = true;
                            break;
                        }
                    }

                    if (isFind == false)
                    {
                        tempPackDirectionList.Add(tempPackDirectionData);
                    }
                }
                else
                {
                    tempPackDirectionList.Add(tempPackDirectionData);
                }
            }

            // レアリティ順に並び替え
            _packDirectionDataList.Sort(SortPackDirection);
            // Probability cards are appended after the sort, so they stay at the end in arrival
            // order whatever their priority.
            _packDirectionDataList.AddRange(headProbabilityCardList);


            /* 先頭カード情報を挿入（TierLinkTableに依存してるので、個別設定しないと意図した結果にならない）*/
            PackDirectionData packDirectionData = null;
            QUADABEX.WealthType tempWealthType = QUADABEX.WealthType.NONE;
            // Each head card is inserted directly after the first reveal entry with its wealth
            // type and the same cardNo. A head card with no such entry is not added to the reveal
            // list.
            for (int i = 0; i < headCardList.Count; i++)
            {
                packDirectionData = headCardList[i];

                tempWealthType = QUADABEX.WealthType.NONE;
                switch (packDirectionData.directionType)
                {
                    case QUADABEX.DirectionType.Card:
                        tempWealthType = QUADABEX.WealthType.Card;
                        break;
                    case QUADABEX.DirectionType.KingdomCard:
                        tempWealthType = QUADABEX.WealthType.KingdomCard;
                        break;
                    default:
                        // Only Card and KingdomCard map to a wealth type here. Any other direction
                        // type skips the insertion.
                        continue;
                }

                PackDirectionData tempDirectionData = null;
                for (int j = 0; j < _packDirectionDataList.Count; j++)
                {
                    tempDirectionData = _packDirectionDataList[j];
                    if (tempDirectionData.wealthType != tempWealthType)
                    {
                        continue;
                    }

                    if (tempDirectionData.cardData == null)
                    {
                        QUADABEX.Debug.LogError("[PackOpenPopup] SetInfo, tempDirectionData is card type. but tempDirectionData.cardData is null.");
                        continue;
                    }

                    if (tempDirectionData.cardData.cardNo == packDirectionData.cardData.cardNo)
                    {
                        // cardNoが一緒の時に配置したい
                        if (j + 1 < _packDirectionDataList.Count)
                        {
                            // Inserting at j + 1 or appending at the end both place the head card
                            // right after its match. The break stops it being inserted twice.
                            _packDirectionDataList.Insert(j + 1, packDirectionData);
                        }
                        else
                        {
                            _packDirectionDataList.Add(packDirectionData);
                        }
                        break;
                    }
                }
            }


            // カードのレアリティとカードNoごとの排出枚数
            Dictionary<QUADABEX.CardRarity, Dictionary<UInt64, int>> totalCardQuantityDictionary = new Dictionary<QUADABEX.CardRarity, Dictionary<UInt64, int>>();
            QUADABEX.CardRarity tempCardRarity = QUADABEX.CardRarity.NONE;
            for (int i = 0; i < _packDirectionDataList.Count; ++i)
            {
                tempPackDirectionData = _packDirectionDataList[i];
                if (tempPackDirectionData.wealthType != QUADABEX.WealthType.Card && tempPackDirectionData.wealthType != QUADABEX.WealthType.KingdomCard)
                {
                    continue;
                }

                if (tempPackDirectionData.cardData == null)
                {
                    continue;
                }

                tempCardRarity = tempPackDirectionData.cardData.cardTableData.rarity;
                if (totalCardQuantityDictionary.ContainsKey(tempCardRarity) == false)
                {
                    totalCardQuantityDictionary.Add(tempCardRarity, new Dictionary<ulong, int>());
                }

                key = tempPackDirectionData.cardData.cardNo;
                if (totalCardQuantityDictionary[tempCardRarity].ContainsKey(key) == false)
                {
                    totalCardQuantityDictionary[tempCardRarity].Add(key, tempPackDirectionData.deltaValue);
                }
                else
                {
                    totalCardQuantityDictionary[tempCardRarity][key] += tempPackDirectionData.deltaValue;
                }
            }

            // 傾向、一定排出カードの場合、ガチャの内容と矛盾しないように既存カードで埋める
            Dictionary<QUADABEX.CardRarity, int> requireDummySettingCardCount = new Dictionary<QUADABEX.CardRarity, int>();
            for (int i = 0; i < headCardList.Count; i++)
            {
                tempPackDirectionData = headCardList[i];
                if (tempPackDirectionData.directionType != QUADABEX.DirectionType.Card && tempPackDirectionData.directionType != QUADABEX.DirectionType.KingdomCard)
                {
                    continue;
                }
                if (tempPackDirectionData.cardData == null)
                {
                    continue;
                }

                tempCardRarity = tempPackDirectionData.cardData.cardTableData.rarity;
                // Head cards with a nonzero delta add their gainCardQuantity to the per-rarity
                // totals instead, so they also use up pack capacity.
                if (tempPackDirectionData.deltaValue == 0)
                {
                    if (requireDummySettingCardCount.ContainsKey(tempCardRarity) == false)
                    {
                        requireDummySettingCardCount.Add(tempCardRarity, 0);
                    }
                    requireDummySettingCardCount[tempCardRarity]++;
                }
                else
                {
                    // 新規カードの場合、totalCardQuantityDictionaryに登録する
                    if (totalCardQuantityDictionary.ContainsKey(tempCardRarity) == false)
                    {
                        totalCardQuantityDictionary.Add(tempCardRarity, new Dictionary<ulong, int>());
                    }

                    key = tempPackDirectionData.cardData.cardNo;
                    if (totalCardQuantityDictionary[tempCardRarity].ContainsKey(key) == false)
                    {
                        totalCardQuantityDictionary[tempCardRarity].Add(key, tempPackDirectionData.gainCardQuantity);
                    }
                    else
                    {
                        totalCardQuantityDictionary[tempCardRarity][key] += tempPackDirectionData.gainCardQuantity;
                    }
                }
            }


            //! カードの重複可能数を算出 (3重複以上ならレアリティごとに配置し８枚配置する前提)
            List<int> shopItemTierLinkList = new List<int>();
            // Tier is turned into a zero-based index into each shop item's tierLinkList. For
            // kingdom packs the kingdom level is used instead, when kingdom data is found.
            int tier = (int)GSingleton<StorageUser>.instance.userData.tier - 1;
            if (isKingdom) {
                KingdomData kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(GSingleton<StorageUser>.instance.userData.kingdomBaseData.kingdomNo);
                if (kingdomData != null) tier = kingdomData.kingdomLevel - 1;
            }

            QUADABEX.TableShopItemData tableShopItemData = null;
            for (int i = 0; i < shopItemTableNoList.Count; i++) {
                tableShopItemData = QUADABEX.TableShopItem.GetData(shopItemTableNoList[i]);
                // Non-pack shop items contribute no tier link. A tier index beyond the list is
                // logged and that item is skipped.
                if (FENNODEXUtil.IsPack(tableShopItemData.wealthType) == false) continue;
                if (tier >= tableShopItemData.tierLinkList.Count) {
                    string data = Util.StringFormat("[PackOpenPopup] SetInfo, shopItemTierLink is not enough tierOrder= ", tier.ToString(), ". shopItemTableNo= ", tableShopItemData.no.ToString(), " isKingdom= " + isKingdom);
                    QUADABEX.Debug.LogError(data);
                    continue;
                }
                shopItemTierLinkList.Add(tableShopItemData.tierLinkList[tier]);
            }

            int countPerOneOfPack = 0;
            int minCountCardSet = 0;
            int maxCountCardSet = 0;
            Dictionary<QUADABEX.CardRarity, int> packContainCardRarityCountDictionary = null;
            // The per-rarity card counts returned here drive the remaining-capacity math below.
            FENNODEXUtil.GetPacksContainInfo(shopItemTierLinkList, out countPerOneOfPack, out minCountCardSet, out maxCountCardSet, out packContainCardRarityCountDictionary);

            //! 指定パック内でのカード排出枚数配分を算出
            System.Collections.IDictionaryEnumerator cardRarityEnumerator = totalCardQuantityDictionary.GetEnumerator();
            Dictionary<ulong, int> keyBaseDictionary = null;
            while (cardRarityEnumerator.MoveNext() == true)
            {
                tempCardRarity = (QUADABEX.CardRarity)cardRarityEnumerator.Key;
                keyBaseDictionary = cardRarityEnumerator.Value as Dictionary<UInt64, int>;
                if (packContainCardRarityCountDictionary.ContainsKey(tempCardRarity) == false)
                {
                    continue;
                }

                //! 指定レアリティのカード排出個数の合計を算出
                System.Collections.IDictionaryEnumerator baseKeyEnumerator = keyBaseDictionary.GetEnumerator();
                int totalGainCardCount = 0;
                while (baseKeyEnumerator.MoveNext() == true)
                {
                    totalGainCardCount += (int)baseKeyEnumerator.Value;
                }

                // 獲得カード数がパック内の指定レアリティのカード枚数を超えている場合、補正
                if (packContainCardRarityCountDictionary[tempCardRarity] < totalGainCardCount)
                {
                    packContainCardRarityCountDictionary.Remove(tempCardRarity);
                }
                else
                {
                    packContainCardRarityCountDictionary[tempCardRarity] -= totalGainCardCount;
                }
            }



            //! 排出0のデータはダミー設定対象を除いて外し、それ以外は表示値を設定
            List<PackDirectionData> dummyGainedCardDirectionDataList = new List<PackDirectionData>();
            for (int i = 0; i < _packDirectionDataList.Count; i++)
            {
                tempPackDirectionData = _packDirectionDataList[i];
                if (tempPackDirectionData.deltaValue == 0/*ガチャで排出されてない*/)
                {
                    if (tempPackDirectionData.wealthType == QUADABEX.WealthType.Gold || tempPackDirectionData.wealthType == QUADABEX.WealthType.KingdomPoint) {
                        if (tempPackDirectionData.directionType == QUADABEX.DirectionType.Card || tempPackDirectionData.directionType == QUADABEX.DirectionType.KingdomCard) {
                            dummyGainedCardDirectionDataList.Add(tempPackDirectionData);
                            continue;
                        }
                    }
                    // The post-decrement keeps i on the element that shifted into the removed
                    // slot.
                    _packDirectionDataList.RemoveAt(i--);
                }
                else
                {
                    // マイナス表示の場合、変動分を加算してプラス表示に変える
                    wealthType = tempPackDirectionData.wealthType;
                    key = tempPackDirectionData.key;

                    // The running total minus this entry's delta becomes its display value and the
                    // new running total. For example, Gold total 300 and an entry delta of 100
                    // give a display of 200, and a second entry with the same key and delta 200
                    // then shows 0. Every nonzero entry's wealth type and key must exist in the
                    // totals, or the indexer throws.
                    int sum = totalDeltaQuantityDictionary[wealthType][key];

                    sum -= tempPackDirectionData.deltaValue;

                    totalDeltaQuantityDictionary[wealthType][key] = sum;

                    tempPackDirectionData.SetDisplayValue(sum);
                }
            }

            // Hands out the remaining capacity of each rarity among its waiting dummy entries.
            // Entries with no card, an unknown rarity or an exhausted count are removed from the
            // reveal list.
            for (int i = 0; i < dummyGainedCardDirectionDataList.Count; ++i)
            {
                tempPackDirectionData = dummyGainedCardDirectionDataList[i];
                if (tempPackDirectionData.cardData == null)
                {
                    QUADABEX.Debug.LogError("[PackOpenPopup] SetInfo, tempPackDirectionData.cardData is null");
                    _packDirectionDataList.Remove(tempPackDirectionData);
                    continue;
                }

                tempCardRarity = tempPackDirectionData.cardData.cardTableData.rarity;

                if (requireDummySettingCardCount.ContainsKey(tempCardRarity) == false)
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[PackOpenPopup] SetInfo, requireDummySettingCardCount is not contain. tempCardRarity= ", tempCardRarity);
                    _packDirectionDataList.Remove(tempPackDirectionData);
                    continue;
                }

                if (requireDummySettingCardCount[tempCardRarity] <= 0)
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[PackOpenPopup] SetInfo, requireDummySettingCardCount[tempCardRarity] lower than 0. tempCardRarity= ", tempCardRarity);
                    _packDirectionDataList.Remove(tempPackDirectionData);
                    continue;
                }

                int usableCardSetCount = 0;
                if (packContainCardRarityCountDictionary.ContainsKey(tempCardRarity) == true)
                {
                    usableCardSetCount = packContainCardRarityCountDictionary[tempCardRarity];
                }
                else
                {
                    QUADABEX.Debug.Log("[PackOpenPopup] SetInfo, packContainCardRarityCountDictionary is not contain. Usable card count set to 1");
                    // One card for this entry plus one held back for each dummy still waiting.
                    usableCardSetCount = requireDummySettingCardCount[tempCardRarity];
                }

                // Holds back one card for each other dummy still waiting. Worked example: Rare
                // capacity 5 with two waiting gives the first entry a rounded random value in [1,
                // 4], say 3, leaving capacity 2, and the last entry then takes all 2.
                int leastRequireDummySettingCardCount = requireDummySettingCardCount[tempCardRarity] - 1;
                int usableGainCardCount = usableCardSetCount - leastRequireDummySettingCardCount;

                int dummyGainedCardCount = 0;
                if (leastRequireDummySettingCardCount > 0)
                {
                    // Unity's float Random.Range includes both ends, so with usableGainCardCount
                    // of 1 the result is 1. That is the fallback case, where two waiting dummies
                    // give 1 each.
                    dummyGainedCardCount = Mathf.RoundToInt(UnityEngine.Random.Range(1f, (float)usableGainCardCount));
                }
                else
                {
                    dummyGainedCardCount = usableGainCardCount;
                }

                // Decrementing here makes the next entry of this rarity see one fewer dummy to
                // hold back for.
                --requireDummySettingCardCount[tempCardRarity];
                if (packContainCardRarityCountDictionary.ContainsKey(tempCardRarity) == true)
                {
                    packContainCardRarityCountDictionary[tempCardRarity] -= dummyGainedCardCount;
                }

                tempPackDirectionData.SetGainCardQuantity(dummyGainedCardCount);
            }



            // Builds the result list. Card and KingdomCard direction entries become plain Card or
            // KingdomCard entries keyed by cardNo, using the card's quantity as the current value
            // and gainCardQuantity as the delta. Other entries are copied, and entries sharing a
            // wealth type and key are merged.
            for (int i = 0; i < _packDirectionDataList.Count; i++)
            {
                tempPackDirectionData = _packDirectionDataList[i];

                key = tempPackDirectionData.key;
                PackDirectionData newPackDirectionData = null;
                switch (tempPackDirectionData.directionType)
                {
                    case QUADABEX.DirectionType.Card:
                        if (tempPackDirectionData.cardData != null)
                        {
                            key = tempPackDirectionData.cardData.cardNo;
                        }
                        newPackDirectionData = new PackDirectionData(key, QUADABEX.WealthType.Card, QUADABEX.DirectionType.NONE, (ulong)tempPackDirectionData.cardData.quantity, tempPackDirectionData.gainCardQuantity, tempPackDirectionData.cardData, tempPackDirectionData.gainCardQuantity);
                        break;
                    case QUADABEX.DirectionType.KingdomCard:
                        if (tempPackDirectionData.cardData != null)
                        {
                            key = tempPackDirectionData.cardData.cardNo;
                        }
                        newPackDirectionData = new PackDirectionData(key, QUADABEX.WealthType.KingdomCard, QUADABEX.DirectionType.NONE, (ulong)tempPackDirectionData.cardData.quantity, tempPackDirectionData.gainCardQuantity, tempPackDirectionData.cardData, tempPackDirectionData.gainCardQuantity);
                        break;
                    default:
                        newPackDirectionData = new PackDirectionData(key, tempPackDirectionData.wealthType, tempPackDirectionData.directionType, tempPackDirectionData.currentValue, tempPackDirectionData.deltaValue, tempPackDirectionData.cardData, tempPackDirectionData.gainCardQuantity);
                        break;
                }

                PackDirectionData packDirection = null;
                bool isFind = false;
                for (int j = 0; j < _packOpenResultPackDirectionDataList.Count; j++)
                {
                    packDirection = _packOpenResultPackDirectionDataList[j];
                    if (packDirection.wealthType == newPackDirectionData.wealthType && packDirection.key == key)
                    {
                        packDirection.UpdateData(newPackDirectionData);
                        isFind = true;
                        break;
                    }
                }

                if (isFind == false)
                {
                    _packOpenResultPackDirectionDataList.Add(newPackDirectionData);
                }
            }

            // レアリティ順に並び替え
            _packOpenResultPackDirectionDataList.Sort(SortPackDirection);


            // Every surviving reveal entry gets one item. SetPackOpenItem derives its index from
            // this count.
            _rewardRemainingCount = _packDirectionDataList.Count;
            // Hidden on each SetInfo. Call SetBuffDescription afterwards to show it.
            _buffDetailIconParent.gameObject.SetActive(false);

            if (FENNODEXUtil.HasStringValue(_packSoundName) == true)
            {
                QUADABEX.ResourceLoader.PlayEffectSound(SOUND_PATH, _packSoundName);
            }

            SetPackOpenItem();
        }

        /// <summary>
        /// A table number of 0 hides the buff icon. Any other value fills it, shows its description
        /// and activates it.
        /// </summary>
        public void SetBuffDescription(int buffTableNo)
        {
            if (buffTableNo == 0)
            {
                _buffDetailIconParent.gameObject.SetActive(false);
                return;
            }

            _buffDetailIconParent.SetData(buffTableNo);
            _buffDetailIconParent.SetDescriptionActive(true);
            _buffDetailIconParent.gameObject.SetActive(true);
        }

        /// <summary>
        /// パック演出ソート順用のプライオリティ取得
        /// </summary>
        /// <param name="packDirectionData"></param>
        /// <returns></returns>
        int GetPackDirectionDataPriority(PackDirectionData packDirectionData)
        {
            // Lower numbers sort first. Gold is 1, Candy and KingdomPoint are 10, cards are rarity
            // + 100, probability cards are rarity + 1000, and anything else, including null, is 0.
            if (packDirectionData == null)
            {
                QUADABEX.Debug.LogError("[PackOpenPopup] GetPackDirectionDataPriority, packDirectionData is null.");
                return 0;
            }

            int priority = 0;
            switch (packDirectionData.wealthType)
            {
                case QUADABEX.WealthType.Card:
                case QUADABEX.WealthType.KingdomCard:
                    {
                        CardData cardData = packDirectionData.cardData;
                        if (packDirectionData.directionType == QUADABEX.DirectionType.ProbabilityCard)
                        {
                            priority = (int)cardData.cardTableData.rarity + 1000;
                        }
                        else
                        {
                            priority = (int)cardData.cardTableData.rarity + 100;
                        }
                        break;
                    }
                case QUADABEX.WealthType.Candy:
                case QUADABEX.WealthType.KingdomPoint:
                    priority = 10;
                    break;
                case QUADABEX.WealthType.Gold:
                    priority = 1;
                    break;
            }
            return priority;
        }

        /// <summary>
        /// パック演出ソート用の関数
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        int SortPackDirection(PackDirectionData x, PackDirectionData y)
        {
            // Ascending comparator on GetPackDirectionDataPriority. List.Sort is not stable, so
            // entries of equal priority may change order.
            int xPriority = GetPackDirectionDataPriority(x);
            int yPriority = GetPackDirectionDataPriority(y);

            if (xPriority < yPriority)
            {
                return -1;
            }

            if (xPriority > yPriority)
            {
                return 1;
            }

            return 0;
        }

        void SetPackOpenItem()
        {
            // The index is taken before the decrement. With 5 entries and 5 remaining it is 0, and
            // the label then shows 4. When nothing remains, the counter drops to -1 and the method
            // returns without showing anything.
            int listIndex = _packDirectionDataList.Count - _rewardRemainingCount;

            _rewardRemainingCount--;
            if (_rewardRemainingCount < 0)
            {
                return;
            }

            if (listIndex >= _packDirectionDataList.Count)
            {
                QUADABEX.Debug.LogError("[PackOpenPopup] SetPackOpenItem, listIndex over _packDirectionDataList.Count.");
                return;
            }

            // The first item hands the pack image path to the body. Later items instead restart
            // the body's directing.
            if (listIndex == 0)
            {
                // PackOpenItemBodyに含まれるデータをセット
                _packOpenItemBody.SetData(_packOpenObjectPath);
            }
            else
            {
                _packOpenItemBody.StartDirecting();
            }

            PackDirectionData packDirectionData = _packDirectionDataList[listIndex];

            _currentPackOpenItem = GetPackOpenItem(packDirectionData);
            _currentPackOpenItem.SetDataWithDirection(packDirectionData);


            _rewardCountLabel.text = _rewardRemainingCount.ToString();

            // Stops tweens still queued from the previous item so the bounces below do not stack.
            iTween.Stop(_rewardCountLabel.gameObject);

            // The label moves up 30 units and scales to 1.5 over 0.2s after a 0.5s delay. It
            // returns to its origin and unit scale over 0.1s after a 0.75s delay.
            Vector3 scaleUpPlace = _rewardCountLabelOriginPosition;
            scaleUpPlace.y += 30f;

            iTween.MoveTo(_rewardCountLabel.gameObject, iTween.Hash(
                                                                       "position", scaleUpPlace,
                                                                       "islocal", true,
                                                                       "time", 0.2f,
                                                                       "delay", 0.5f,
                                                                       "easetype", iTween.EaseType.easeOutBack
            ));
            iTween.MoveTo(_rewardCountLabel.gameObject, iTween.Hash(
                                                                       "position", _rewardCountLabelOriginPosition,
                                                                       "islocal", true,
                                                                       "time", 0.1f,
                                                                       "delay", 0.75f,
                                                                       "easetype", iTween.EaseType.easeOutBack
            ));

            Vector3 scaleToplace = Vector3.one * 1.5f;
            iTween.ScaleTo(_rewardCountLabel.gameObject, iTween.Hash(
                                                                       "scale", scaleToplace,
                                                                       "islocal", true,
                                                                       "time", 0.2f,
                                                                       "delay", 0.5f,
                                                                       "easetype", iTween.EaseType.easeOutBack
            ));
            iTween.ScaleTo(_rewardCountLabel.gameObject, iTween.Hash(
                                                                       "scale", Vector3.one,
                                                                       "islocal", true,
                                                                       "time", 0.1f,
                                                                       "delay", 0.75f,
                                                                       "easetype", iTween.EaseType.easeOutBack
            ));

            // Keeps the result panel hidden while items are being revealed.
            _packOpenResult.gameObject.SetActive(false);
        }

        void SetPackOpenResult()
        {
            if (_packOpenResultPackDirectionDataList == null)
            {
                QUADABEX.Debug.LogError("[PackOpenPopup] SetPackOpenResult, _packOpenResultPackDirectionDataList is null");
                return;
            }
            for (int i = 0; i < _packOpenItemList.Count; i++)
            {
                // Every pooled item plays its disappear animation, not just the current one.
                _packOpenItemList[i].PlayDisappearDirection();
            }

            _packOpenResult.gameObject.SetActive(true);
            _packOpenResult.SetData(_packOpenResultPackDirectionDataList);
            // Turns on the global UI event blocker as the result panel appears.
            QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(true, QUADABEX.EventBlockType.None, -1, 0.5f);

            // From here on, a dismissing click closes the popup.
            _isShowPackOpenResult = true;
        }

        PackOpenItem GetPackOpenItem(PackDirectionData directionData)
        {
            PackOpenItem result = null;
            PackOpenItem.OpenItemType openItemType = PackOpenItem.OpenItemType.kNormal;
            // A Legend rarity card gets the legend prefab. Items without card data use the normal
            // prefab.
            if (directionData.cardData != null)
            {
                QUADABEX.CardRarity cardRarity = directionData.cardData.cardTableData.rarity;
                if (cardRarity == QUADABEX.CardRarity.Legend)
                {
                    openItemType = PackOpenItem.OpenItemType.kLegend;
                }
            }

            for (int i = 0; i < _packOpenItemList.Count; i++)
            {
                // Reuses the first inactive pooled item of the same type. Otherwise a new one is
                // instantiated, tagged with its type and added to the pool.
                if (_packOpenItemList[i].gameObject.activeInHierarchy == false && _packOpenItemList[i].openItemType == openItemType)
                {
                    result = _packOpenItemList[i];
                    break;
                }
            }

            if (result == null)
            {
                string openItemPrefabPath = string.Empty;
                if (openItemType == PackOpenItem.OpenItemType.kLegend)
                {
                    openItemPrefabPath = PACK_OPEN_LEGEND_ITEM_PREFAB_PATH;
                }
                else
                {
                    openItemPrefabPath = PACK_OPEN_ITEM_PREFAB_PATH;
                }
                result = QUADABEX.ResourceLoader.CreatePrefab(openItemPrefabPath, _packOpenItemParent, false).GetComponent<PackOpenItem>();
                result.SetOpenItemType(openItemType);
                _packOpenItemList.Add(result);
            }


            result.gameObject.SetActive(true);

            return result;
        }

        void BackgroundButtonClick()
        {
            // Clears any running tweens and restores the label's position and scale, so a skipped
            // bounce never leaves it offset.
            iTween.Stop(_rewardCountLabel.gameObject);
            _rewardCountLabel.transform.localPosition = _rewardCountLabelOriginPosition;
            _rewardCountLabel.transform.localScale = Vector3.one;

            if (_currentPackOpenItem == null)
            {
                return;
            }

            // While the current item is still appearing, a click only finishes that animation. A
            // later click dismisses it.
            if (_currentPackOpenItem.IsPlayAnimation() == true)
            {
                _currentPackOpenItem.StopAppearDirection();
            }
            else
            {
                _currentPackOpenItem.PlayDisappearDirection();
                // After the last item the counter is 0, so the next dismissing click shows the
                // result panel. The click after that plays disappear on the same item again and
                // then closes.
                if (_rewardRemainingCount > 0)
                {
                    SetPackOpenItem();
                }
                else if(_isShowPackOpenResult == true)
                {
                    ClosePopup();
                }
                else
                {
                    SetPackOpenResult();
                }
            }
        }
    }
}
