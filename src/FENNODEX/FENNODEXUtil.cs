/*
 * Static helpers that read game tables, global singletons and server responses and turn them into
 * the checks, lookups, lists and display strings used across the client. Limit checks compare a
 * player's wealth, level or experience with table-defined caps, and the card helpers index
 * per-level lists by level minus one, so card levels start at 1. Other helpers turn server or
 * replay payloads into UserData lists with linked in-game and kingdom data, or build display text
 * from UI string table entries. MakeFixedChatStringAddPrefix and ConvertPrefixToFixedChat are a
 * pair: the first encodes a fixed chat entry with the player's current values and the second turns
 * that encoding back into table text. Several methods read GSingleton<StorageUser>, so they need
 * the user's data to be loaded first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;
using Protocol;
using JsonFx.Json;

namespace FENNODEX
{
	public static class FENNODEXUtil
	{
        /// <summary>
        /// Reaching the cap counts as over only when nothing is being added; when a positive amount
        /// is added, the sum must exceed the cap. With a limit of 1000, (1000, 0) returns true but
        /// (900, 100) gives 1000 &gt; 1000 and returns false. A missing limit table returns true,
        /// so callers treat the wealth as capped.
        /// </summary>
        public static bool IsCurrentWealthOverLimit(WealthType wealthType, ulong currentWealthValue, ulong addedWealthValue = 0)
        {
            TableCustomDataManager.WealthLimitData wealthLimitData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.WealthLimitData>(TableCustomDataManager.TableCustomDataType.kWealthLimitData);

            if(wealthLimitData == null)
            {
                return true;
            }

            ulong wealthLimit = wealthLimitData.GetWealthLimitValue(wealthType);

            // A zero addedWealthValue asks whether the current value has already hit the cap,
            // which is why this branch uses >= instead of the > used for the sum below.
            if(addedWealthValue == 0)
            {
                return (currentWealthValue >= wealthLimit);
            }

            return ((currentWealthValue + addedWealthValue) > wealthLimit);
        }

        /// <summary>
        /// Returns true only for a user at or above the max level whose exp is at least the needExp
        /// in the row one past the max level. With a max level of 30 and row 31 needing 500, level
        /// 30 with 500 exp returns true and 499 returns false. Any level below the max returns
        /// false without reading the level table.
        /// </summary>
        public static bool IsUserMaxLevelExpOverLimit(int currentUserLevel, int currentExp)
        {
            int userMaxLevel = TableInitTable.GetUserMaxLvLimit(1);

            if (currentUserLevel < userMaxLevel)
            {
                return false;
            }

            // The row at userMaxLevel + 1 holds the exp threshold checked at the max level. If
            // that row is missing, the method logs and returns false, so exp is never reported as
            // over the limit.
            TableUserLevelData tempUserLevelData = TableUserLevel.GetData(userMaxLevel + 1);

            if(tempUserLevelData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[FENNODEXUtil] IsUserMaxLevelExpOverLimit, tempUserLevelData is null. userMaxLevel= ", userMaxLevel);
                return false;
            }

            if(currentExp < tempUserLevelData.needExp)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unlike the user check, this sums the kingdomExp of every level from currentKingdomLevel
        /// + 1 up to the max level and compares currentExp with that total. With current level 3
        /// and max 5, rows 4 and 5 are added. At or above the max level, the loop does not run, the
        /// total stays 0, and any non-negative exp returns true.
        /// </summary>
        public static bool IsKingdomMaxLevelExpOverLimit(int currentKingdomLevel, int currentExp)
        {
            int kingdomMaxLevel = TableKingdom.GetKingdomMaxLV(1);
            TableKingdomInfoData tempKingdomInfoTableData = null;
            int tempKingdomLevel = 0;
            int needKingdomExpToMaxLevel = 0;

            for(int i=currentKingdomLevel; i<kingdomMaxLevel; ++i)
            {
                tempKingdomLevel = i + 1;
                tempKingdomInfoTableData = TableKingdomInfo.GetData(tempKingdomLevel);

                if(tempKingdomInfoTableData == null)
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[FENNODEXUtil] IsKingdomMaxLevelExpOverLimit, tempKingdomInfoTableData is null. tempKingdomLevel= ", tempKingdomLevel);
                    // A missing level row is logged and left out of the total, which lowers the
                    // threshold instead of stopping the check.
                    continue;
                }

                needKingdomExpToMaxLevel += tempKingdomInfoTableData.kingdomExp;
            }

            if(currentExp < needKingdomExpToMaxLevel)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decodes the "kingdomMarks" array from the response and keys each converted
        /// KingdomMarkData by its logoType. When two entries share a logoType, the first is kept
        /// and later ones are logged and dropped. A null response returns null, not an empty
        /// dictionary.
        /// </summary>
        public static Dictionary<LogoType, KingdomMarkData> GetKingdomMarkDataDictionary(HTTPResponse res)
        {
            if(res == null)
            {
                return null;
            }

            HTTPResponse[] kingdomMarkResArray = null;
            HTTPResponse tempRes = null;
            Dictionary<LogoType, KingdomMarkData> kingdomMarkDataDictionary = new Dictionary<LogoType, KingdomMarkData>();

            kingdomMarkResArray = res.DecodeArr("kingdomMarks");
            KingdomMarkData tempKingdomMarkData = null;

            for(int i=0; i<kingdomMarkResArray.Length; ++i)
            {
                tempRes = kingdomMarkResArray[i];
                tempKingdomMarkData = KingdomMarkData.ConvertToData(tempRes);

                if(kingdomMarkDataDictionary.ContainsKey(tempKingdomMarkData.logoType))
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetKingdomMarkDataDictionary, Already contain type. type= ", tempKingdomMarkData.logoType);
                    continue;
                }

                kingdomMarkDataDictionary.Add(tempKingdomMarkData.logoType, tempKingdomMarkData);
            }

            return kingdomMarkDataDictionary;
        }

        /// <summary>
        /// Chains the two steps: the response is decoded into mark data, then reduced to logo type
        /// → table number. A null at either step returns null.
        /// </summary>
        public static Dictionary<LogoType, int> GetKingdomMarkTableNoDictionary(HTTPResponse res)
        {
            if(res == null)
            {
                return null;
            }

            Dictionary<LogoType, KingdomMarkData> kingdomMarkDataDictionary = GetKingdomMarkDataDictionary(res);

            if(kingdomMarkDataDictionary == null)
            {
                return null;
            }
            
            return GetKingdomMarkTableNoDictionary(kingdomMarkDataDictionary);
        }

        /// <summary>
        /// Keeps only marks whose used flag is set and maps each logo type to that mark's tableNo,
        /// so unused marks are absent from the result. A null input returns null, and an input with
        /// no used marks returns an empty dictionary.
        /// </summary>
        public static Dictionary<LogoType, int> GetKingdomMarkTableNoDictionary(Dictionary<LogoType, KingdomMarkData> kingdomMarkDataDictionary)
        {
            if(kingdomMarkDataDictionary == null)
            {
                return null;
            }

            Dictionary<LogoType, int> kingdomMarkTableNoDictionary = new Dictionary<LogoType, int>();
            // The generic dictionary enumerator also implements the non-generic
            // IDictionaryEnumerator, so after the cast, Key and Value come back as object and are
            // cast back below.
            System.Collections.IDictionaryEnumerator dic = (System.Collections.IDictionaryEnumerator)kingdomMarkDataDictionary.GetEnumerator();
            LogoType tempLogoType = LogoType.NONE;
            KingdomMarkData tempKingdomMarkData = null;

            while(dic.MoveNext())
            {
                tempLogoType = (LogoType)dic.Key;
                tempKingdomMarkData = dic.Value as KingdomMarkData;

                if(!tempKingdomMarkData.used)
                {
                    continue;
                }

                if(kingdomMarkTableNoDictionary.ContainsKey(tempLogoType))
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetKingdomMarkTableNoDictionary, Already contain type. type= ", tempLogoType);
                    continue;
                }

                kingdomMarkTableNoDictionary.Add(tempLogoType, tempKingdomMarkData.tableNo);
            }

            return kingdomMarkTableNoDictionary;
        }

        /// <summary>
        /// Builds one UserData per protocol user, in the same order as users. Each user gets linked
        /// InGameUserData, and also KingdomBaseData when a kingdom with the same KingdomNo is in
        /// kingdoms. kingdoms may be null, in which case no kingdom is linked. The shown point is
        /// chosen by battle mode.
        /// </summary>
        public static List<UserData> MakeInGameUserDataList(List<Protocol.User> users, List<Protocol.Kingdom> kingdoms, BattleModeType battleMode)
        {
            List<UserData> userList = new List<UserData>();
            QUADABEX.Debug.LogWarning("users : " + users.Count);

            Protocol.User user = null;
            Protocol.Kingdom kingdom = null;
            UserData userData = null;
            InGameUserData inGameUserData = null;
            KingdomBaseData kingdomBaseData = null;
            int point = 0;

            for (int i = 0; i < users.Count; i++)
            {
                user = users[i];
                // Cleared for each user so that a kingdom matched for the previous user is not
                // reused.
                kingdom = null;
                if (kingdoms != null)
                {
                    // The loop does not stop at the first match, so if kingdoms holds duplicate
                    // KingdomNo entries, the last one wins.
                    for (int j = 0; j < kingdoms.Count; j++)
                    {
                        if (kingdoms[j].KingdomNo == users[i].KingdomNo)
                        {
                            kingdom = kingdoms[j];
                        }
                    }
                }

                // Both kingdom battle modes show the kingdom's RoundScore. Every other mode shows
                // the user's own LadderPoint.
                switch (battleMode)
                {
                    case BattleModeType.KingdomBattle:
                    case BattleModeType.KingdomTeamBattle:
                        if (kingdom != null)
                        {
                            point = kingdom.RoundScore;
                        }
                        break;
                    default:
                        point = users[i].LadderPoint;
                        break;
                }
                
                // The third constructor argument is always string.Empty here and in the replay
                // overload.
                userData = new UserData(user.UserNo, user.Nick, string.Empty, user.Level, user.Tier, point);
                inGameUserData = new InGameUserData(user.Team, user.UserType, user.PlacementUnits, user.Cards);
                userData.SetInGameUserDataLink(ref inGameUserData);

                if (kingdom != null)
                {
                    kingdomBaseData = new KingdomBaseData(kingdom.KingdomNo, kingdom.KingdomName, kingdom.KingdomMarkPattern, kingdom.KingdomMarkPatternColor, kingdom.KingdomMarkSymbol, kingdom.KingdomMarkSymbolColor, kingdom.KingdomMarkBorder);
                    userData.SetKingdomBaseDataLink(ref kingdomBaseData);
                }

                userList.Add(userData);
            }

            return userList;
        }

        /// <summary>
        /// Replay counterpart of the overload above. Team comes from the stored int cast to
        /// TeamDirection, and every entry is typed UserType.PLAYER. Kingdom data is always linked,
        /// built from the replay fields even when they are empty.
        /// </summary>
        public static List<UserData> MakeInGameUserDataList(List<ReplayUserData> users, Dictionary<ulong, List<Protocol.Unit>> placementUnitsList)
        {
            List<UserData> userList = new List<UserData>();
            ReplayUserData tempReplayUserData = null;
            List<Protocol.Unit> tempUnits = null;
            UserData userData = null;
            InGameUserData inGameUserData = null;
            KingdomBaseData kingdomBaseData = null;

            for (int i = 0; i < users.Count; i++)
            {
                tempReplayUserData = users[i];

                // When placementUnitsList is given, it must hold an entry for every userNo. The
                // Dictionary indexer throws KeyNotFoundException for a missing key. A null
                // dictionary gives every user null units.
                if(placementUnitsList != null)
                {
                    tempUnits = placementUnitsList[users[i].userNo];
                }
                else
                {
                    tempUnits = null;
                }               

                userData = new UserData(tempReplayUserData.userNo, tempReplayUserData.nick, string.Empty, tempReplayUserData.level, tempReplayUserData.tier, tempReplayUserData.point);
                inGameUserData = new InGameUserData((TeamDirection)tempReplayUserData.team, UserType.PLAYER, tempUnits, tempReplayUserData.cardData);
                userData.SetInGameUserDataLink(ref inGameUserData);

                kingdomBaseData = new KingdomBaseData(tempReplayUserData.kingdomNo, tempReplayUserData.kingdomName, tempReplayUserData.kingdomMarkPattern, tempReplayUserData.kingdomMarkPatternColor, tempReplayUserData.kingdomMarkSymbol, tempReplayUserData.kingdomMarkSymbolColor, tempReplayUserData.kingdomMarkBorder);
                userData.SetKingdomBaseDataLink(ref kingdomBaseData);

                userList.Add(userData);
            }

            return userList;
        }

        /// <summary>
        /// Reads row 1 of the card exp table, whose list holds the exp needed at each level in
        /// level order, and returns entry level - 1. A level-3 card reads index 2. A level above
        /// the list length logs and returns 0, and a null card also returns 0.
        /// </summary>
        public static int GetNextLevelCardExp(CardData cardData)
        {
            if (cardData == null)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelCardExp, cardData is null");
                return 0;
            }
            
            TableCardExpData tableCardExpData = TableCardExp.GetData(1);
            if (tableCardExpData == null)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelCardExp, unitExpTableData is null");
                return 0;
            }
            
            if (cardData.level > tableCardExpData.nextLevelExpList.Count)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelCardExp, unitExpTableData.nextLevelExpList is not enough");
                return 0;
            }
            
            return tableCardExpData.nextLevelExpList[cardData.level - 1];
        }
        
        /// <summary>
        /// Same indexing as GetNextLevelCardExp, but over the upgrade cost row chosen by the card's
        /// rarity cast to int. Levels past the list length, a missing rarity row and a null card
        /// all return 0.
        /// </summary>
        public static int GetNextLevelCardUpgradeCost(CardData cardData)
        {
            if (cardData == null)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelCardUpgradeCost, cardData is null");
                return 0;
            }
            
            CardRarity cardRarity = cardData.cardTableData.rarity;
            TableCardUpgradeCostData upgradeCostTableData = TableCardUpgradeCost.GetData((int)cardRarity);
            if (upgradeCostTableData == null)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelCardUpgradeCost, upgradeCostTableData is null");
                return 0;
            }
            
            if (cardData.level > upgradeCostTableData.nextUpgradeCostList.Count)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelCardUpgradeCost, upgradeCostTableData.nextUpgradeCostList is not enough");
                return 0;
            }
            
            return upgradeCostTableData.nextUpgradeCostList[cardData.level - 1];
        }
        
        /// <summary>
        /// Returns the gauge's full value for a card. At or above its max level, that is the rarity
        /// row's maxCardValue. Below it, it is the exp needed for the next level. cardData must be
        /// non-null because it is read before any check.
        /// </summary>
        public static int GetCardGaugeMaxValue(CardData cardData)
        {
            if (cardData.level >= cardData.maxLevel)
            {
                CardRarity cardRarity = cardData.cardTableData.rarity;
                TableCardUpgradeCostData upgradeCostTableData = TableCardUpgradeCost.GetData((int)cardRarity);
                if (upgradeCostTableData == null)
                {
                    QUADABEX.Debug.LogError("[FENNODEXUtil] GetCardGaugeMaxValue, upgradeCostTableData is null");
                    return 0;
                }
                
                return upgradeCostTableData.maxCardValue;
            }
            
            return GetNextLevelCardExp(cardData);
        }

        /// <summary>
        /// Counts how many more cards this card can take before it is full. The count is the total
        /// of the rarity row's maxCardValue and the exp for every level from the current one up to
        /// the row's maxLevel, minus the quantity already held. The result can be zero or negative
        /// when the held quantity already covers that total.
        /// </summary>
        public static int GetRemainingCardCountToMaximum(CardData cardData)
        {
            if (cardData == null)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetRemainingCardCountToMaximum, cardData is null.");
                return 0;
            }

            int cardExpValue = 0;
            CardRarity cardRarity = cardData.cardTableData.rarity;
            TableCardUpgradeCostData unitUpgradeCostTableData = TableCardUpgradeCost.GetData((int)cardRarity);

            if (unitUpgradeCostTableData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetRemainingCardCountToMaximum, unitUpgradeCostTableData is null. cardRarity= ", cardRarity);
                return 0;
            }

            cardExpValue += unitUpgradeCostTableData.maxCardValue;

            int cardLevel = cardData.level;
            // The cap here comes from the upgrade cost row's maxLevel, not from cardData.maxLevel
            // as in the gauge methods.
            int cardMaxLevel = unitUpgradeCostTableData.maxLevel;

            if(cardLevel < cardMaxLevel)
            {
                // Example: level 2, row maxLevel 4 and exp list [2, 4, 10, 20] give tableLevel 1.
                // The loop adds indexes 1 and 2 (4 + 10 = 14). With maxCardValue 50 and quantity
                // 5, the result is 50 + 14 - 5 = 59.
                int tableLevel = cardLevel - 1;
                TableCardExpData unitExpTableData = TableCardExp.GetData(1);

                // If the level is past the exp list, the sum is skipped after logging, so the
                // result is only maxCardValue minus quantity.
                if(tableLevel >= unitExpTableData.nextLevelExpList.Count)
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetRemainingCardCountToMaximum, tableLevel over unitExpTableData.nextLevelExpList.Count. tableLevel= ", tableLevel);
                    
                }
                else
                {
                    for (int i = (cardMaxLevel - 1), j = tableLevel; j < i; ++j)
                    {
                        cardExpValue += unitExpTableData.nextLevelExpList[j];
                    }
                }               
            }

            cardExpValue -= cardData.quantity;

            return cardExpValue;
        }

        /// <summary>
        /// True only when GetRemainingCardCountToMaximum is positive. A null card or a missing
        /// rarity row gives 0 there and so false here.
        /// </summary>
        public static bool CheckAbleToGetCard(CardData cardData)
        {
            if(cardData == null)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] CheckCardLimitValue, cardData is null.");
                return false;
            }
            
            int remainingCardCountToMaximum = GetRemainingCardCountToMaximum(cardData);

            return (remainingCardCountToMaximum > 0);
        }

        /// <summary>
        /// Kingdom counterpart of GetNextLevelCardExp. The rarity row comes from the
        /// KingdomUnitUpgradeData custom table, and the card count needed for the next level is
        /// read from nextUpgradeCardCountList at index level - 1.
        /// </summary>
        public static int GetNextLevelKingdomCardExp(CardData cardData)
        {
            if (cardData == null)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardExp, cardData is null");
                return 0;
            }
            CardRarity cardRarity = cardData.cardTableData.rarity;
			TableCustomDataManager.KingdomUnitUpgradeData kingdomUnitUpgradeData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitUpgradeData>(TableCustomDataManager.TableCustomDataType.kKingdomUnitUpgradeData);
			TableKingdomUpgradeCostData tempKingdomUpgradeCostData = kingdomUnitUpgradeData.GetKingdomUnitUpgradeData (cardRarity);
            
			if (tempKingdomUpgradeCostData == null)
			{
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardExp, tempKingdomUpgradeCostData is null");
				return 0;
			}
			if (cardData.level > tempKingdomUpgradeCostData.nextUpgradeCardCountList.Count)
			{
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardExp, tempKingdomUpgradeCostData.nextUpgradeCardCountList is not enough");
				return 0;
			}
			return tempKingdomUpgradeCostData.nextUpgradeCardCountList[cardData.level - 1];
        }

        /// <summary>
        /// Kingdom upgrade cost for the next level, read from nextUpgradePointList of the rarity
        /// row at index level - 1. It returns 0 for a null card, a missing row or a level past the
        /// list.
        /// </summary>
        public static int GetNextLevelKingdomCardUpgradeCost(CardData cardData)
        {
            if (cardData == null)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardUpgradeCost, cardData is null");
                return 0;
            }
            CardRarity cardRarity = cardData.cardTableData.rarity;
            TableCustomDataManager.KingdomUnitUpgradeData kingdomUnitUpgradeData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitUpgradeData>(TableCustomDataManager.TableCustomDataType.kKingdomUnitUpgradeData);
            TableKingdomUpgradeCostData tempKingdomUpgradeCostData = kingdomUnitUpgradeData.GetKingdomUnitUpgradeData (cardRarity);

            if (tempKingdomUpgradeCostData == null)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardUpgradeCost, tempKingdomUpgradeCostData is null");
                return 0;
            }
            if (cardData.level > tempKingdomUpgradeCostData.nextUpgradePointList.Count)
            {
                QUADABEX.Debug.LogError("[FENNODEXUtil] GetNextLevelKingdomCardUpgradeCost, tempKingdomUpgradeCostData.nextUpgradePointList is not enough");
                return 0;
            }
            return tempKingdomUpgradeCostData.nextUpgradePointList[cardData.level - 1];
        }

        /// <summary>
        /// Kingdom counterpart of GetCardGaugeMaxValue. At or above the card's max level it returns
        /// the kingdom row's maxCardValue, otherwise the card count for the next level. cardData
        /// must be non-null.
        /// </summary>
        public static int GetKingdomCardGaugeMaxValue(CardData cardData)
        {
            if (cardData.level >= cardData.maxLevel)
            {
                CardRarity cardRarity = cardData.cardTableData.rarity;
                TableCustomDataManager.KingdomUnitUpgradeData kingdomUnitUpgradeData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitUpgradeData>(TableCustomDataManager.TableCustomDataType.kKingdomUnitUpgradeData);
                TableKingdomUpgradeCostData tempKingdomUpgradeCostData = kingdomUnitUpgradeData.GetKingdomUnitUpgradeData (cardRarity);

                if (tempKingdomUpgradeCostData == null)
                {
                    QUADABEX.Debug.LogError("[FENNODEXUtil] GetKingdomCardGaugeMaxValue, tempKingdomUpgradeCostData is null");
                    return 0;
                }
                
                return tempKingdomUpgradeCostData.maxCardValue;
            }
            
            return GetNextLevelKingdomCardExp(cardData);
        }
        
		/// <summary>
		/// Sums the gold range and card total over every pack table number in the list. A number
		/// that appears twice is counted twice. Each listed number must have a TierPack row,
		/// because the row's fields are read without a null check. An empty list gives zeros and an
		/// empty dictionary.
		/// </summary>
		public static void GetPacksContainInfo(List<int> packTableNoList, out int minimumGold, out int maximumGold, out int totalCardQuantity, out Dictionary<CardRarity, int> packContainCardRarityCountDictionary)
		{
			minimumGold = 0;
			maximumGold = 0;
            totalCardQuantity = 0;
            packContainCardRarityCountDictionary = new Dictionary<CardRarity, int>();
            TableTierPackData tempTableTierPackData = null;

            for (int i=0; i<packTableNoList.Count; ++i)
            {
                tempTableTierPackData = TableTierPack.GetData(packTableNoList[i]);
                minimumGold = tempTableTierPackData.gainGoldMin + minimumGold;
                maximumGold = tempTableTierPackData.gainGoldMax + maximumGold;
                totalCardQuantity = tempTableTierPackData.totalCardCount + totalCardQuantity;

                int tempCardRarityCount = 0;
                // Position j in appearCardCountList stands for the rarity whose enum value is j +
                // 1. Zero or negative counts are skipped, so the dictionary holds only rarities
                // that actually appear. Packs with [0, 3, 1] and [2, 0, 0] give value 1 → 2, value
                // 2 → 3 and value 3 → 1.
                for (int j=0; j<tempTableTierPackData.appearCardCountList.Count; ++j)
                {
                    tempCardRarityCount = tempTableTierPackData.appearCardCountList[j];

                    if (tempCardRarityCount <= 0)
                    {
                        continue;
                    }

                    CardRarity tempCardRarityType = (CardRarity)(j + 1);

                    if (!packContainCardRarityCountDictionary.ContainsKey(tempCardRarityType))
                    {
                        packContainCardRarityCountDictionary.Add(tempCardRarityType, tempCardRarityCount);
                    }
                    else
                    {
                        packContainCardRarityCountDictionary[tempCardRarityType] = packContainCardRarityCountDictionary[tempCardRarityType] + tempCardRarityCount;
                    }
                }              
            }         
        }

		/// <summary>
		/// Charges the table's candy cost once for every started block of the table's time unit.
		/// With a 10-minute unit costing 6, 25 minutes give 2.5 blocks, rounded up to 3, for a cost
		/// of 18. Zero minutes cost 0.
		/// </summary>
		public static int GetPackImmediatelyOpenCost(double totalMinutes)
		{
			float tempLimitTime = TableInitTable.GetBoosterRightOffOpenTime (1);
			int tempLimitCost = (int)TableInitTable.GetBoosterRightOffOpenCandy (1);
			double consumptionLimitTimeUnit = totalMinutes / tempLimitTime;
			// The int cast applies to the ceiling result before the multiplication, so the
			// rounding happens on the block count, not on the final cost.
			int openCost = (int)Math.Ceiling (consumptionLimitTimeUnit) * tempLimitCost;

            return openCost;
		}

		/// <summary>
		/// Extension method that treats wealth type values from 100 to 198 inclusive as packs. Both
		/// bounds are strict, so 99 and 199 are excluded.
		/// </summary>
		public static bool IsPack(this WealthType wealthType)
		{
			return (99 < (int)wealthType) && ((int)wealthType < 199);
        }

        /// <summary>
        /// Formats the span from its largest non-zero unit plus the next unit down, using a UI
        /// string as the format. A span of 1 day 5 hours uses the day format with (1, 5), and 45
        /// seconds uses the seconds-only format. Zero or negative spans return "-".
        /// </summary>
        public static string GetDisplayTimeString(TimeSpan timeSpan)
        {
            string strTime = "-";
            if (timeSpan.Days > 0)
            {
                // TotalDays is truncated to int here, so spans of more than 30 days still show
                // their full day count.
                strTime = string.Format(QUADABEX.TableUIString.GetUIString(484), (int)timeSpan.TotalDays, timeSpan.Hours);
            }
            else if (timeSpan.Hours > 0)
            {
                strTime = string.Format(QUADABEX.TableUIString.GetUIString(485), timeSpan.Hours, timeSpan.Minutes);
            }
            else if (timeSpan.Minutes > 0)
            {
                strTime = string.Format(QUADABEX.TableUIString.GetUIString(486), timeSpan.Minutes, timeSpan.Seconds);
            }
            else if (timeSpan.TotalMilliseconds > 0)
            {
                // Spans under one second still take this branch because TotalMilliseconds is
                // positive, so they display 0 seconds.
                strTime = string.Format(QUADABEX.TableUIString.GetUIString(487), timeSpan.Seconds);
            }

            return strTime;
        }
        
        /// <summary>
        /// Extension method that is false for null, empty or exactly "-1", and true for any other
        /// text.
        /// </summary>
        public static bool HasStringValue(this string inputString)
        {
            return !string.IsNullOrEmpty(inputString) && string.Compare(inputString, "-1") != 0;
        }
        
        /// <summary>
        /// Produces "year. month. day ~ year. month. day", with months and days unpadded.
        /// </summary>
        public static string GetDateTermString(DateTime startDate, DateTime endDate)
        {
            return string.Format("{0}. {1}. {2} ~ {3}. {4}. {5}", startDate.Year, startDate.Month, startDate.Day, endDate.Year, endDate.Month, endDate.Day);
		}

		/// <summary>
		/// Encodes a fixed chat entry as the prefix followed by the table number. For Level and
		/// World types, ":" and the player's current value are appended. A table number of 12 and a
		/// player level of 7 give "###FixedChat&amp;12:7". The value is read from StorageUser at
		/// call time, so the encoded text records the sender's value for ConvertPrefixToFixedChat
		/// to format.
		/// </summary>
		public static string MakeFixedChatStringAddPrefix(TableFixedChattingDetailData data)
		{
			string prefix = "###FixedChat&";

			List<string> param = new List<string>();
			switch (data.type)
			{
			case FixedChatType.Level:
				param.Add(GSingleton<StorageUser>.instance.userData.level.ToString());
				break;
			case FixedChatType.World:
				// The tier is written as its int value so that ConvertPrefixToFixedChat can parse
				// it back with Convert.ToInt32 and cast it to LadderTier.
				param.Add(((int)GSingleton<StorageUser>.instance.userData.tier).ToString());
				break;
			default:
				break;
			}

			string convertString = prefix;
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();			
			stringBuilder.Remove(0, stringBuilder.Length);
			// Only the path with parameters uses the builder. Without parameters, the table number
			// is appended to the prefix directly, and no ":" is written.
			if (param.Count > 0)
			{				
				stringBuilder.Append(prefix);
				stringBuilder.Append(data.no);
				stringBuilder.Append(":");

				for (int i = 0; i < param.Count; i++)
				{
					stringBuilder.Append(param[i]);
					if (i < (param.Count - 1))
					{
						stringBuilder.Append(",");
					}
				}
				convertString = stringBuilder.ToString();
			}
			else
			{
				convertString += data.no;
			}

			return convertString;
		}

		/// <summary>
		/// Turns text produced by MakeFixedChatStringAddPrefix into the table's chat content,
		/// formatted with the carried values. Text that does not contain the prefix is returned as
		/// it is.
		/// </summary>
		public static string ConvertPrefixToFixedChat(string prefixString)
		{
			//#prefix &No(table)  :  Value1, Value2, Value3, ..
			//IE) ###FixedChat&5000:1000,3000
			string prefix = "###FixedChat&";
			string convertString = prefixString;

			if (prefixString.Contains(prefix))
			{
				try
				{
				// The split uses the first '&', which comes from the prefix. Table text with
				// further '&' does not matter because only index 1 is read. Content that cannot
				// be parsed or formatted leaves the text as received.
				string[] divideArray = prefixString.Split('&');
				if (divideArray.Length > 1)
				{
					string[] divideFixedChatArray = divideArray[1].Split(':');
					int fixedChatNo = Convert.ToInt32(divideFixedChatArray[0]);
					// Without a ":" part, the table content is returned unformatted, so any
					// placeholders in it stay as written.
					convertString = TableFixedChattingDetail.GetFixedChattingContent(fixedChatNo);

					if (divideFixedChatArray.Length > 1)
					{
						string[] param = divideFixedChatArray[1].Split(',');
						FixedChatType type = TableFixedChattingDetail.GetType(fixedChatNo);
						switch (type)
						{
						case FixedChatType.Level:
							// The string[] is passed straight through as the params object[]
							// argument list, so each value fills {0}, {1} and so on in order.
							convertString = string.Format(convertString, param);							
							break;
						case FixedChatType.World:
							// For World entries, the first value is parsed as a tier number and
							// shown as the tier name from the ladder tier table, not as the raw
							// number.
							LadderTier ladderTier = (LadderTier)Convert.ToInt32(param[0]);			
							convertString = string.Format(convertString, GetTierName(ladderTier));	
							break;
						default:
							convertString = string.Format(convertString, param);
							break;
						}
					}
				}
				}
				catch (Exception)
				{
					convertString = prefixString;
				}
			}

			return convertString;
		}

        /// <summary>
        /// For NONE, the bounds are truncated to int and shown as one rank when equal, or "min ~
        /// max" otherwise. For Percentage, fractions are scaled by 100 and rounded to whole
        /// numbers, so 0.1 and 0.25 give "10 ~ 25%". Any other type returns an empty string.
        /// </summary>
        public static string ConvertConditionRankToString(RankCalculateType rankCalculateType, float min, float max)
        {
            string setRankString = string.Empty;

            switch (rankCalculateType)
            {
                case QUADABEX.RankCalculateType.NONE:
                    int tempMinRank = (int)min;
                    int tempMaxRank = (int)max;

                    if (tempMinRank == tempMaxRank)
                    {
                        setRankString = tempMinRank.ToString();
                    }
                    else
                    {
                        setRankString = tempMinRank + " ~ " + tempMaxRank;
                    }
                    break;
                case QUADABEX.RankCalculateType.Percentage:
                    float tempMinPercentage = (min * 100);
                    float tempMaxPercentage = (max * 100);
                    setRankString = tempMinPercentage.ToString("0") + " ~ " + tempMaxPercentage.ToString("0") + "%";
                    break;
            }

            return setRankString;
        }

        /// <summary>
        /// Looks up a shop item row and returns its price string, followed directly by the wealth
        /// name when addWealthName is true. No separator is inserted. Wealth types without a name
        /// in GetWealthName add nothing. A missing row logs and returns an empty string.
        /// </summary>
        public static string Convert801TableWealthToString(int table801Link, bool addWealthName = true)
        {
            string convertString = string.Empty;
            TableShopItemData tempTableShopItemData = TableShopItem.GetData(table801Link);

            if(tempTableShopItemData != null)
            {
                WealthType tempWealthType = tempTableShopItemData.wealthType;
                string wealthValue = Util.GetPriceStringFromValue(tempTableShopItemData.wealthValue);

                if(addWealthName)
                {
                    convertString = wealthValue + FENNODEXUtil.GetWealthName(tempWealthType);
                }
                else
                {
                    convertString = wealthValue;
                }            
            }
            else
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[FENNODEXUtil] ConvertWealthToString, tableShopItemData is null. table801Link= ", table801Link);
            }

            return convertString;       
        }

        /// <summary>
        /// Returns the item box name, with " x" and the formatted count when the count is above 1.
        /// A count of exactly 1 returns the name alone. Zero or negative counts, or a missing row,
        /// return an empty string.
        /// </summary>
        public static string ConvertItemBoxToString(int table806Link, int itemBoxCount)
        {
            string convertString = string.Empty;
            TableItemBoxData tempTableItemBoxData = TableItemBox.GetData(table806Link);

            if(tempTableItemBoxData != null)
            {
                string tempItemBoxString = tempTableItemBoxData.itemBoxString;

                if(itemBoxCount > 1)
                {
                    string itemBoxCountString = Util.GetPriceStringFromValue(itemBoxCount);
                    convertString = tempItemBoxString + " x" + itemBoxCountString;

                }
                else if(itemBoxCount > 0)
                {
                    convertString = tempItemBoxString;
                }
            }
            else
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[FENNODEXUtil] ConvertItemBoxToString, itemBoxTableData is null. table806Link= ", table806Link);
            }

            return convertString;
        }

        /// <summary>
        /// Joins the item box strings for each link with ", ". Counts pair with links by position.
        /// Links beyond the end of the count list get a count of 0, which gives an empty piece
        /// while the separators are still written. A null list of either kind returns an empty
        /// string.
        /// </summary>
        public static string ConvertReward806TableToString(List<int> table806LinkList, List<int> table806ItemCountList)
        {
            if(table806LinkList == null)
            {
                return string.Empty;
            }

            if(table806ItemCountList == null)
            {
                return string.Empty;
            }

            System.Text.StringBuilder totalReward806TableString = new System.Text.StringBuilder();
            for(int i=0; i<table806LinkList.Count; ++i)
            {
                int table806Link = table806LinkList[i];                
                int tempItemBoxCount = 0;

                if(i < table806ItemCountList.Count)
                {
                    tempItemBoxCount = table806ItemCountList[i];
                }

                totalReward806TableString.Append(ConvertItemBoxToString(table806Link, tempItemBoxCount));

                if(i < table806LinkList.Count - 1)
                {
                    totalReward806TableString.Append(", ");
                }
            }

            return totalReward806TableString.ToString();
        }

        /// <summary>
        /// Scans every season reward row for one whose range holds the kingdom's rank (for NONE) or
        /// percentage (for Percentage), inclusive at both ends. A match from a calculation type
        /// with a lower enum value replaces the current one. Later rows of the same or a higher
        /// type are skipped, so within one type the first match in enumeration order wins. No match
        /// returns null, and kingdomRankingInfoData must be non-null.
        /// </summary>
        public static TableKingdomSeasonRewardData GetSeasonRewardTableData(KingdomRankingInfoData kingdomRankingInfoData)
        {
            TableKingdomSeasonRewardData rewardTableData = null;

            int kingdomRank = kingdomRankingInfoData.rank;
            float kingdomPercentage = kingdomRankingInfoData.percentage;

            int nearMatchMaxRankCalculateType = int.MaxValue;

            IDictionaryEnumerator dic = (IDictionaryEnumerator)TableKingdomSeasonReward.GetSheet().GetEnumerator();
            TableKingdomSeasonRewardData tempRewardTableData = null;
            int tempRewardType = 0;
            RankCalculateType tempRankCalculateType = RankCalculateType.NONE;

            while (dic.MoveNext())
            {
             	tempRewardType = (int)dic.Key;
                tempRewardTableData = dic.Value as TableKingdomSeasonRewardData;
                tempRankCalculateType = tempRewardTableData.rankCalculateType;

                // Skips rows whose type cannot beat the current match. Until something matches,
                // the int.MaxValue start lets every row through.
                if(nearMatchMaxRankCalculateType <= (int)tempRankCalculateType)
                {
                    continue;
                }

                bool isMatch = false;

                switch(tempRankCalculateType)
                {
                    case RankCalculateType.NONE:
                        {
                            // The rank bounds are stored as floats and truncated to int for the
                            // NONE comparison.
                            int seasonRankMin = (int)tempRewardTableData.seasonRankMin;
                            int seasonRankMax = (int)tempRewardTableData.seasonRankMax;

                            if(kingdomRank >= seasonRankMin && kingdomRank <= seasonRankMax)
                            {
                                isMatch = true;
                            }
                        }
                        break;

                    case RankCalculateType.Percentage:
                        {
                            float seasonRankMin = tempRewardTableData.seasonRankMin;
                            float seasonRankMax = tempRewardTableData.seasonRankMax;

                            if(kingdomPercentage >= seasonRankMin && kingdomPercentage <= seasonRankMax)
                            {
                                isMatch = true;
                            } 
                        }
                        break;

                    // Rows with any other calculation type are ignored, and they never change the
                    // current match.
                    default:
                        continue;
                }

                if(isMatch)
                {
                    rewardTableData = tempRewardTableData;
                    nearMatchMaxRankCalculateType = (int)tempRankCalculateType;
                }
            }

            return rewardTableData;
        }

        /// <summary>
        /// Same selection as GetSeasonRewardTableData, applied to the round reward table and its
        /// roundRankMin and roundRankMax bounds. The lowest-valued matching calculation type wins,
        /// and null is returned when no row matches.
        /// </summary>
        public static TableKingdomRoundRewardData GetRoundRewardTableData(KingdomRankingInfoData kingdomRankingInfoData)
        {
            TableKingdomRoundRewardData rewardTableData = null;

            int kingdomRank = kingdomRankingInfoData.rank;
            float kingdomPercentage = kingdomRankingInfoData.percentage;

            int nearMatchMaxRankCalculateType = int.MaxValue;

            IDictionaryEnumerator dic = (IDictionaryEnumerator)TableKingdomRoundReward.GetSheet().GetEnumerator();
            TableKingdomRoundRewardData tempRewardTableData = null;
            int tempRewardType = 0;
            RankCalculateType tempRankCalculateType = RankCalculateType.NONE;

            while (dic.MoveNext())
            {
             	tempRewardType = (int)dic.Key;
                tempRewardTableData = dic.Value as TableKingdomRoundRewardData;
                tempRankCalculateType = tempRewardTableData.rankCalculateType;

                if(nearMatchMaxRankCalculateType <= (int)tempRankCalculateType)
                {
                    continue;
                }

                bool isMatch = false;

                switch(tempRankCalculateType)
                {
                    case RankCalculateType.NONE:
                        {
                            int roundRankMin = (int)tempRewardTableData.roundRankMin;
                            int roundRankMax = (int)tempRewardTableData.roundRankMax;

                            if(kingdomRank >= roundRankMin && kingdomRank <= roundRankMax)
                            {
                                isMatch = true;
                            }
                        }
                        break;

                    case RankCalculateType.Percentage:
                        {
                            float roundRankMin = tempRewardTableData.roundRankMin;
                            float roundRankMax = tempRewardTableData.roundRankMax;

                            if(kingdomPercentage >= roundRankMin && kingdomPercentage <= roundRankMax)
                            {
                                isMatch = true;
                            } 
                        }
                        break;

                    default:
                        continue;
                }

                if(isMatch)
                {
                    rewardTableData = tempRewardTableData;
                    nearMatchMaxRankCalculateType = (int)tempRankCalculateType;
                }
            }

            return rewardTableData;
        }

        public static Texture GetShopItemTexture(int shopItemTableNo)
        {
            TableShopItemData tempTableShopItemData = TableShopItem.GetData(shopItemTableNo);
            if(tempTableShopItemData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetShopItemTexture, shopItemData is null. tableNo= ", shopItemTableNo);
                return null;
            }

            // The route and name are joined with no separator added, so imageRoute must already
            // end with one.
            string tempResourcePath = tempTableShopItemData.imageRoute + tempTableShopItemData.imageName;
            Texture resultTexture = ResourceLoader.LoadResource<Texture>(tempResourcePath, true);

            return resultTexture;
        }

        /// <summary>
        /// Expands a shop item pack into two lists. The first gets the table number of each
        /// pack-type shop item once. The second gets, for each of those items, its pack table
        /// number for the user's tier, repeated once per count. A count of 3 adds that pack number
        /// three times, which is the duplicate-per-copy form that GetPacksContainInfo sums over.
        /// Both out lists are always created, and they stay empty when the pack row is missing.
        /// </summary>
        public static void SetShopItemPackTableNoList(int shopItemPackTableNo, out List<int> packShopItemTableNoList, out List<int> packTableNoList)
        {
            packShopItemTableNoList = new List<int>();
            packTableNoList = new List<int>();
            // The user's tier value minus 1 is used as a zero-based index into each item's
            // tierLinkList.
            int userTierOrder = (int)GSingleton<StorageUser>.instance.userData.tier - 1;

            TableShopItemPackData tempTableShopItemPackData = TableShopItemPack.GetData(shopItemPackTableNo);
            if(tempTableShopItemPackData == null)
            {
                return;
            }
            
            List<int> tempShopItemLinkList = tempTableShopItemPackData.shopItemLinkList;
            List<int> tempShopItemCountList = tempTableShopItemPackData.shopItemCountList;
            TableShopItemData tempTableShopItemData = null;
            WealthType tempWealthType = WealthType.NONE;
            int tempTableNo = 0;
            int tempWealthCount = 0;

            for(int i=0; i<tempShopItemLinkList.Count; ++i)
            {
                // Links and counts are paired by position. When the count list is shorter, the
                // method stops at the first link without a count, and earlier results are kept.
                if(i >= tempShopItemCountList.Count)
                {
                    QUADABEX.Debug.LogError("[FENNODEXUtil] SetShopItemPackTableNoList, shopItemCountList is not enough");
                    break;
                }

                tempTableShopItemData = TableShopItem.GetData(tempShopItemLinkList[i]);
                tempWealthType = tempTableShopItemData.wealthType;

                // Shop items that are not pack wealth types are skipped. Items whose tier list is
                // too short for the user's tier are skipped after logging, and so are items with a
                // count of 0 or less.
                if(!IsPack(tempWealthType))
                {
                    continue;
                }

                if(userTierOrder >= tempTableShopItemData.tierLinkList.Count)
                {
                    string debugText = Util.StringFormat("[FENNODEXUtil] SetShopItemPackTableNoList, shopItemTierLink is Not Enough userTierOrder = ", userTierOrder.ToString(), ". ShopItemData TableNo = ");
                    QUADABEX.Debug.LogErrorWithAdditionalData(debugText, tempTableShopItemData.no);
                    continue;
                }

                tempWealthCount = tempShopItemCountList[i];
                if(tempWealthCount <= 0)
                {
                    continue;
                }

                packShopItemTableNoList.Add(tempTableShopItemData.no);

                tempTableNo = tempTableShopItemData.tierLinkList[userTierOrder];
                for(int j=0; j<tempWealthCount; ++j)
                {
                    packTableNoList.Add(tempTableNo);
                }
            }
        }

        public static string GetCurrentLocalizingNationLowerString()
        {
            // Returns the lowercase name of the enum value for the current localization.
            return TableSingleton<QUADABEX.StringTableLoader>.instance.localizing.ToString().ToLower();
        }

        /// <summary>
        /// Maps each localization enum value to its display name in the UI string table. Any value
        /// without a case returns an empty string.
        /// </summary>
        public static string GetLocalizeNationName(LocalizingNations nation)
        {
            string localizeNationName = string.Empty;

            switch(nation)
            {
                case LocalizingNations.KOR:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(653);
                    break;
                case LocalizingNations.ENG:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(654);
                    break;
                case LocalizingNations.CHN:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(656);
                    break;
                case LocalizingNations.JPN:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(657);
                    break;
                case LocalizingNations.TWN:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(655);
                    break;
                case LocalizingNations.THA:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(658);
                    break;
                case LocalizingNations.IDN:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(659);
                    break;
                case LocalizingNations.DEU:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(660);
                    break;
                case LocalizingNations.ESP:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(661);
                    break;
                case LocalizingNations.FRA:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(662);
                    break;
                case LocalizingNations.ITA:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(663);
                    break;
                case LocalizingNations.PRT:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(664);
                    break;
                case LocalizingNations.VNM:
                    localizeNationName = QUADABEX.TableUIString.GetUIString(665);
                    break;
            }

            return localizeNationName;
        }

        /// <summary>
        /// Returns the tier's name from the ladder tier table, or an empty string when the tier has
        /// no row.
        /// </summary>
        public static string GetTierName(LadderTier tier)
        {
            string tierName = string.Empty;
            TableLadderTierData tempTableLadderTierData = TableLadderTier.GetData((int)tier);
            if (tempTableLadderTierData != null)
            {
                tierName = tempTableLadderTierData.tierNameString;
            }

            return tierName;
        }

        /// <summary>
        /// Returns the UI string for the five listed rarities. Any other value gives an empty
        /// string.
        /// </summary>
        public static string GetCardRarityName(CardRarity rarity)
        {
            string rarityName = string.Empty;

            switch (rarity)
            {
                case CardRarity.Normal:
                    rarityName = QUADABEX.TableUIString.GetUIString(1);
                    break;
                case CardRarity.Rare:
                    rarityName = QUADABEX.TableUIString.GetUIString(2);
                    break;
                case CardRarity.Unique:
                    rarityName = QUADABEX.TableUIString.GetUIString(3);
                    break;
                case CardRarity.Hero:
                    rarityName = QUADABEX.TableUIString.GetUIString(4);
                    break;
                case CardRarity.Legend:
                    rarityName = QUADABEX.TableUIString.GetUIString(5);
                    break;
            }

            return rarityName;
        }

        /// <summary>
        /// Only Unit, Spell and Building have names here. Other summon types, such as Camp or
        /// Guardian, return an empty string.
        /// </summary>
        public static string GetCardTypeName(UnitSummonType unitSummonType)
        {
            string cardTypeName = string.Empty;

            switch (unitSummonType)
            {
                case UnitSummonType.Unit:
                    cardTypeName = QUADABEX.TableUIString.GetUIString(724);
                    break;
                case UnitSummonType.Spell:
                    cardTypeName = QUADABEX.TableUIString.GetUIString(725);
                    break;
                case UnitSummonType.Building:
                    cardTypeName = QUADABEX.TableUIString.GetUIString(726);
                    break;
            }

            return cardTypeName;
        }

		/// <summary>
		/// Only Gold, Candy, KingdomExp and KingdomPoint have names. Any other wealth type returns
		/// an empty string.
		/// </summary>
		public static string GetWealthName(WealthType wealthType)
		{
			string name = string.Empty;

			switch (wealthType)
			{
                case WealthType.Gold:
                    name = QUADABEX.TableUIString.GetUIString(143);
                    break;
                case WealthType.Candy:
                    name = QUADABEX.TableUIString.GetUIString(144);
                    break;
                case QUADABEX.WealthType.KingdomExp:
                    name = QUADABEX.TableUIString.GetUIString(289);
                    break;
                case QUADABEX.WealthType.KingdomPoint:
                    name = QUADABEX.TableUIString.GetUIString(290);
                    break;
            }
            
            return name;
		}
        
        /// <summary>
        /// NONE and Wait both show "-". Each rank from ReserveKnight to King has its own UI string.
        /// </summary>
        public static string GetKingdomUserMemberTypeName(KingdomMemberType memberType)
        {
            string name = string.Empty;
            
            switch (memberType)
            {
                case QUADABEX.KingdomMemberType.NONE:
                case QUADABEX.KingdomMemberType.Wait:
                    name = "-";
                    break;
                case QUADABEX.KingdomMemberType.ReserveKnight:
                    name = QUADABEX.TableUIString.GetUIString(62);
                    break;
                case QUADABEX.KingdomMemberType.EliteKnight:
                    name = QUADABEX.TableUIString.GetUIString(61);
                    break;
                case QUADABEX.KingdomMemberType.Commander:
                    name = QUADABEX.TableUIString.GetUIString(60);
                    break;
                case QUADABEX.KingdomMemberType.Duke:
                    name = QUADABEX.TableUIString.GetUIString(59);
                    break;
                case QUADABEX.KingdomMemberType.King:
                    name = QUADABEX.TableUIString.GetUIString(58);
                    break;
            }

            return name;
        }
        
        /// <summary>
        /// Camp, Guardian and Building share the building icon. A Unit uses the ground icon only
        /// for FlyingType.Ground and the air icon for every other flying type. The special postfix
        /// is appended whenever hasSpecial is true, even if no base name was set for the summon
        /// type.
        /// </summary>
        public static string GetUnitTypeIconSpriteName(UnitSummonType unitSummonType, FlyingType flyingType, bool hasSpecial)
        {
            string iconSpriteName = string.Empty;
            
            switch (unitSummonType)
            {
                case QUADABEX.UnitSummonType.Camp:
                case QUADABEX.UnitSummonType.Guardian:
                case QUADABEX.UnitSummonType.Building:
                    iconSpriteName = QUADABEX.PJConst.UNIT_TYPE_BUILDING_IMG_NAME;
                    break;
                case QUADABEX.UnitSummonType.Spell:
                    iconSpriteName = QUADABEX.PJConst.UNIT_TYPE_SPELL_IMG_NAME;
                    break;
                case QUADABEX.UnitSummonType.Unit:
                    if (flyingType == QUADABEX.FlyingType.Ground)
                    {
                        iconSpriteName = QUADABEX.PJConst.UNIT_TYPE_UNIT_GROUND_IMG_NAME;
                    }
                    else
                    {
                        iconSpriteName = QUADABEX.PJConst.UNIT_TYPE_UNIT_AIR_IMG_NAME;
                    }
                    break;
            }
            
            if (hasSpecial)
            {
                iconSpriteName += QUADABEX.PJConst.UNIT_TYPE_SPECIAL_MARK_POSTFIX;
            }

            return iconSpriteName;
        }

        /// <summary>
        /// Builds the sprite name from the lowercase enum name plus "_logo".
        /// </summary>
        public static string GetIPTypeLogoSpriteName(IPType ipType)
        {
            return ipType.ToString().ToLower() + "_logo";
        }

        /// <summary>
        /// Builds the sprite name from "kingdom_position_" plus the lowercase member type name.
        /// </summary>
        public static string GetKingdomMemberTypeLogoSpriteName(KingdomMemberType memberType)
        {
            return "kingdom_position_" + memberType.ToString().ToLower();
        }

        /// <summary>
        /// Schedules a local push built from a push notification table row, using the row's
        /// registerID as the push id. The extra strings fill placeholders in the row's contents
        /// only when at least one is passed. The delay is the row's seconds times 1000 (60 gives
        /// 60000 ms), unless settingPushLaunchMilliSecond is positive, in which case that value
        /// replaces it. A missing row returns false, and nothing is scheduled.
        /// </summary>
        public static bool AddLocalPushData(int pushNotificationTableNo, int settingPushLaunchMilliSecond = 0, params string[] pushDescriptionAddtionalText)
        {
            TablePushNotificationData tempPushNotificationData = QUADABEX.TablePushNotification.GetData(pushNotificationTableNo);
            if(tempPushNotificationData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[FENNODEXUtil] GetLocalPushData, pushNotificationTableData is null. pushNotificationTableNo= ", pushNotificationTableNo);
                return false;
            }

            int pushID = tempPushNotificationData.registerID;
            string pushTitle = tempPushNotificationData.title;
            string pushDescription = tempPushNotificationData.contents;
            if(pushDescriptionAddtionalText.Length > 0)
            {
                pushDescription = string.Format(pushDescription, pushDescriptionAddtionalText);
            }

            int pushLaunchMilliSecond = tempPushNotificationData.secondValue * 1000;
            if(settingPushLaunchMilliSecond > 0)
            {
                pushLaunchMilliSecond = settingPushLaunchMilliSecond;
            }

            MonoSingleton<LocalPushManager>.instance.AddPushAlarmData(pushTitle, pushDescription, pushLaunchMilliSecond, pushID);
            return true;
        }

        /// <summary>
        /// Shows the toast for 0.75 seconds with no delay and plays the effect sound immediately.
        /// The overload below takes the timings as parameters.
        /// </summary>
        public static void OnToastMessageAndEffectSound(string message, string soundPath, string soundName)
		{
			MonoSingleton<ToastMessage>.instance.SetMessage(message, 0.75f, 0);
			ResourceLoader.PlayEffectSound(soundPath, soundName, false, 0, 0, 1.0f);
		}

		/// <summary>
		/// The message and the sound have separate delays, so a toast can be timed apart from its
		/// sound.
		/// </summary>
		public static void OnToastMessageAndEffectSound(string message, string soundPath, string soundName, 
            float messageDurationTime, float messageDelayTime = 0f, float soundDelayTime = 0f)
		{
			MonoSingleton<ToastMessage>.instance.SetMessage(message, messageDurationTime, messageDelayTime);
			ResourceLoader.PlayEffectSound(soundPath, soundName, false, soundDelayTime, 0, 1.0f);
		}

        /// <summary>
        /// Reads the BGM table number saved for this user under a key made from BGM_SAVE and the
        /// user number, with 1 as the default. If that number has no sound row, the controller's
        /// LOBBY name is used instead.
        /// </summary>
        public static string GetLobbyBGMName()
        {
            int tempBGMTableNo = PJPlayerPrefs.GetInt(QUADABEX.PJConst.BGM_SAVE + GSingleton<StorageUser>.instance.userNo.ToString(), 1);
           
            TableSoundData tempBgmTableData = QUADABEX.TableSound.GetData(tempBGMTableNo);

            if (tempBgmTableData == null)
            {
                return MonoSingleton<QUADABEX.BGMController>.instance.LOBBY;
            }
            
            return tempBgmTableData.bGMResourceName;
        }

        /// <summary>
        /// Compares version.
        /// </summary>
        /// <returns>0: Equal, 1: not equal, -1: checkVersion is Bigger</returns>
        /// <param name="currentVersion">Current version.</param>
        /// <param name="checkVersion">Check version.</param>
        public static int CompareVersion( string currentVersion, string checkVersion )
        {
            //Server Version Check
            string[] serverVersion = checkVersion.Split('.');
            // Compares dot-separated numeric parts from left to right, only as far as the shorter
            // version goes, so "1.2" and "1.2.5" compare equal (0). A larger part in
            // currentVersion returns 1, and a larger part in checkVersion returns -1. With current
            // "1.3.0" and check "1.2.9", the second part decides and the result is 1. A part that
            // is not a number throws FormatException.
            string[] clientVersion = currentVersion.Split('.');
            int tempLength = serverVersion.Length < clientVersion.Length ? serverVersion.Length : clientVersion.Length;
            int clientVersionNumber = 0;
            int serverVersionNumber = 0;

            for ( int i = 0; i < tempLength; i++ )
            {
                // Here clientVersionNumber is read from checkVersion and serverVersionNumber from
                // currentVersion. The comparisons below rely on that assignment.
                clientVersionNumber = Convert.ToInt32( serverVersion [ i ] );
                serverVersionNumber = Convert.ToInt32( clientVersion [ i ] );

                if( clientVersionNumber > serverVersionNumber )
                {
                    return -1;
                }
                else if (clientVersionNumber < serverVersionNumber)
                {
                    QUADABEX.Debug.Log("[FENNODEXUtil] ResponseClientVersionInfo, currentClientVersionNumber is bigger than server latestClientVersionNumber.");
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Fills cardDataList with every owned card whose rarity value is at most maxRarity and
        /// that can still take more cards. It returns whether any such card exists. The list is
        /// cleared first, so earlier contents are lost. A null list is allowed and only gets the
        /// true or false answer.
        /// </summary>
        public static bool GetRequestDonationAbleCardList(CardRarity maxRarity, List<CardData> cardDataList)
        {
            bool haveDonationAbleCard = false;

            if(cardDataList != null)
            {
                cardDataList.Clear();
            }

            IDictionaryEnumerator enumerator = GSingleton<StorageUser>.instance.GetAllCardListEnumerator();
            while (enumerator.MoveNext())
            {
                CardData tempCardData = (CardData)enumerator.Value;
                
                // 최대 레어도 체크.
                if ((int)tempCardData.cardTableData.rarity > (int)maxRarity)
                {
                    continue; // 이상일 경우 돌려준다.
                }
                
                // 최대레벨 이상의 유닛 체크.
                if (GetRemainingCardCountToMaximum(tempCardData) <= 0)
                {
                    continue; // 최대레벨 이상이면 돌려준다.
                }
                
                if (!haveDonationAbleCard)
                {
                    haveDonationAbleCard = true;
                }
                
                if(cardDataList != null)
                {
                    cardDataList.Add(tempCardData);
                }
            }

            return haveDonationAbleCard;
        }

        public static BmoGameType GetBmoGameTypeByContentsOnType(ContentsOnType contentsOnType)
        {
            BmoGameType bmoGameType = BmoGameType.NONE;

            switch(contentsOnType)
            {
                case ContentsOnType.AdventureTimePang:
                    break;

                case ContentsOnType.AdventureTimePuzzle:
                    break;

                case ContentsOnType.AdventureTimeRun:
                    break;

                case ContentsOnType.AdventureTimeShooting:
                    break;
            }

            return bmoGameType;
        }
	}
}
