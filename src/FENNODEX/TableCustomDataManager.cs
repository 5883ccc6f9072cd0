/*
 * Builds lookup tables from game data sheets the first time they are asked for, and keeps them
 * cached by kind. GetTableCustomData maps each TableCustomDataType to one TableCustomData subclass
 * and creates it. It runs that instance's InitializeData once, which scans its source sheet
 * through the sheet's GetSheet enumerator, and then stores the instance; later calls with the same
 * type return the stored one. Each subclass reshapes rows into dictionaries or lists keyed the way
 * callers query them, and most getters return a fallback such as NONE, 0, -1, null or an empty
 * string for a missing key. ClearTableCustomDataList calls ClearData on every cached instance and
 * empties the cache, so the next request rebuilds from the sheets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
	public static class TableCustomDataManager {
		/// <summary>
		/// Each value selects one concrete loader in GetTableCustomData's switch. A value added
		/// here also needs a case there; otherwise requests for it log an error and return null.
		/// </summary>
		public enum TableCustomDataType {
			kUnitLadderTier = 0,
			kKingdomUnitKingdomLv,
			kKingdomUnitUpgradeData,
			kKingdomDonationData,
			kGameTip,
			kTutorialSectionTableNoData,
			kShopIAPProductIDData,
			kWealthLimitData,
			kBattleModeStageData,
			kSettingLanguageData,
			kCardSpecialData,
			kCardMaxLevelData
		}

		/// <summary>
		/// Contract for cached tables: InitializeData fills the instance from its sheet and runs
		/// once, right after creation. ClearData empties the instance before the cache drops it.
		/// </summary>
		public abstract class TableCustomData {
			public abstract void InitializeData();
			public abstract void ClearData();
		}

		/// <summary>
		/// Cache of built tables, holding at most one instance per type. Entries are added only
		/// after InitializeData has run, and are removed only all at once by
		/// ClearTableCustomDataList.
		/// </summary>
		private static Dictionary<TableCustomDataType, TableCustomData> _tableCustomDataDictionary = new Dictionary<TableCustomDataType, TableCustomData>();

		/// <summary>
		/// T must be the class the switch creates for that type, because the final as cast yields
		/// null for any other T. For example, asking for kGameTip as WealthLimitData returns null
		/// even though the cached GameTipData exists.
		/// </summary>
		public static T GetTableCustomData<T>(TableCustomDataType type) where T : TableCustomData {
			TableCustomData tableCustomData = null;

			// Only a cache miss creates and initializes an instance, so InitializeData runs once
			// per type between clears.
			if (_tableCustomDataDictionary.ContainsKey(type) == false) {
				switch (type) {
					case TableCustomDataType.kUnitLadderTier: {
						tableCustomData = new UnitLadderTierData();
					} break;

					case TableCustomDataType.kKingdomUnitKingdomLv: {
						tableCustomData = new KingdomUnitKingdomLvData();
					} break;

					case TableCustomDataType.kKingdomUnitUpgradeData: {
						tableCustomData = new KingdomUnitUpgradeData();
					} break;

					case TableCustomDataType.kKingdomDonationData: {
						tableCustomData = new KingdomDonationData();
					} break;

					case TableCustomDataType.kGameTip: {
						tableCustomData = new GameTipData();
					} break;

					case TableCustomDataType.kTutorialSectionTableNoData: {
						tableCustomData = new TutorialSectionTableNoData();
					} break;

					case TableCustomDataType.kShopIAPProductIDData: {
						tableCustomData = new ShopIAPProductIDData();
					} break;

					case TableCustomDataType.kWealthLimitData: {
						tableCustomData = new WealthLimitData();
					} break;

					case TableCustomDataType.kBattleModeStageData: {
						tableCustomData = new BattleModeStageData();
					} break;

					case TableCustomDataType.kSettingLanguageData: {
						tableCustomData = new SettingLanguageData();
					} break;

					case TableCustomDataType.kCardSpecialData: {
						tableCustomData = new CardSpecialData();
					} break;

					case TableCustomDataType.kCardMaxLevelData: {
						tableCustomData = new CardMaxLevelData();
					} break;
				}

				// Reached only when type matches no case, such as an integer cast to the enum
				// outside the listed values. Nothing is cached, so every later call for it logs
				// again.
				if (tableCustomData == null) {
					QUADABEX.Debug.LogErrorWithAdditionalData("[TableCustomDataManager] GetTableCustomData, tableCustomData is null. type= ", type);
					return null;
				}
				// Initialization runs before Add, so if building throws, no half-filled instance
				// is left in the cache.
				tableCustomData.InitializeData();
				_tableCustomDataDictionary.Add(type, tableCustomData);
			}

			tableCustomData = (TableCustomData)_tableCustomDataDictionary[type];
			return tableCustomData as T;
		}

		/// <summary>
		/// Every cached table releases its contents, and then the cache forgets them. An instance a
		/// caller still holds stays empty afterwards, while new requests build fresh ones.
		/// </summary>
		public static void ClearTableCustomDataList() {
			// The non-generic enumerator yields Value as object, hence the cast back to
			// TableCustomData below.
			IDictionaryEnumerator enumerator = (IDictionaryEnumerator)_tableCustomDataDictionary.GetEnumerator();

			TableCustomData tableCustomData = null;

			while (enumerator.MoveNext()) {
				tableCustomData = enumerator.Value as TableCustomData;
				tableCustomData.ClearData();
			}

			// Clearing happens only after enumeration ends, because changing the dictionary inside
			// the loop would invalidate the enumerator.
			_tableCustomDataDictionary.Clear();
		}

		/// <summary>
		/// Maps a card table number to the ladder tier whose appearUnitList first lists that card.
		/// </summary>
		public class UnitLadderTierData : TableCustomData {
			private Dictionary<int, LadderTier> _unitLadderTierDataDictionary = new Dictionary<int, LadderTier>();

			public override void InitializeData() {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableLadderTier.GetSheet().GetEnumerator();

				TableLadderTierData tableLadderTierData = null;

				LadderTier ladderTier = LadderTier.NONE;

				while (enumerator.MoveNext()) {
					tableLadderTierData = enumerator.Value as TableLadderTierData;
					// The sheet key is cast straight to LadderTier, so this sheet must be keyed by
					// tier values.
					ladderTier = (LadderTier)enumerator.Key;

					if (tableLadderTierData.appearUnitList.Count > 0) {
						int cardTableNo = 0;
						for (int i = 0; i < tableLadderTierData.appearUnitList.Count; ++i) {
							cardTableNo = tableLadderTierData.appearUnitList[i];

							// A card listed under two tiers keeps the tier enumerated first; later
							// listings are logged and skipped. For example, card 2005 listed in
							// tiers 3 and 5, with tier 3 seen first, resolves to tier 3.
							if (_unitLadderTierDataDictionary.ContainsKey(cardTableNo) == true) {
								QUADABEX.Debug.LogErrorWithAdditionalData("[UnitLadderTierData] InitializeData, LadderTierData appearUnitList is wrong. Ladder= " + ladderTier + ", cardTableNo= ", cardTableNo);
								continue;
							}

							_unitLadderTierDataDictionary.Add(cardTableNo, ladderTier);
						}
					}
				}
			}

			public override void ClearData() {
				_unitLadderTierDataDictionary.Clear();
			}

			/// <summary>
			/// A card on no tier's list returns LadderTier.NONE instead of throwing.
			/// </summary>
			public LadderTier GetUnitAppearLadderTier(int tableNo) {
				if (_unitLadderTierDataDictionary.ContainsKey(tableNo) == false) {
					return LadderTier.NONE;
				}

				return _unitLadderTierDataDictionary[tableNo];
			}
		}

		/// <summary>
		/// Maps a card table number to the kingdom sheet key whose kingdomLVOpenCardList names that
		/// card.
		/// </summary>
		public class KingdomUnitKingdomLvData : TableCustomData {
			// KingdomInfo 에서 kingdomLVOpenCardList에 데이터가 있는 하나의 Kingdom level만 가진다.
			private Dictionary<int, int> _kingdomUnitAppearKingdomLvDataDictionary = new Dictionary<int, int>();

			public override void InitializeData() {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableKingdomInfo.GetSheet().GetEnumerator();

				TableKingdomInfoData tableKingdomInfoData = null;

				int kingdomTableNo = 0;

				while (enumerator.MoveNext()) {
					tableKingdomInfoData = enumerator.Value as TableKingdomInfoData;
					// The row key itself becomes the stored value, so the level reported for a
					// card is this key, not a field of the row.
					kingdomTableNo = (int)enumerator.Key;

					if (tableKingdomInfoData.kingdomLVOpenCardList.Count > 0) {
						int cardTableNo = 0;
						for (int i = 0; i < tableKingdomInfoData.kingdomLVOpenCardList.Count; ++i) {
							cardTableNo = tableKingdomInfoData.kingdomLVOpenCardList[i];

							// A card listed in two kingdom rows keeps the row enumerated first and
							// logs the later ones.
							if (_kingdomUnitAppearKingdomLvDataDictionary.ContainsKey(cardTableNo) == true) {
								QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomUnitKingdomLvData] InitializeData, KingdomInfoData kingdomLVOpenCardList is wrong. Kingdom Lv= " + kingdomTableNo + ", cardTableNo= ", cardTableNo);
								continue;
							}

							_kingdomUnitAppearKingdomLvDataDictionary.Add(cardTableNo, kingdomTableNo);
						}
					}
				}
			}

			public override void ClearData() {
				_kingdomUnitAppearKingdomLvDataDictionary.Clear();
			}

			/// <summary>
			/// Returns 0 when the card appears in no kingdomLVOpenCardList.
			/// </summary>
			public int GetUnitAppearKingdomLv(int tableNo) {
				if (_kingdomUnitAppearKingdomLvDataDictionary.ContainsKey(tableNo) == false) {
					return 0;
				}

				return _kingdomUnitAppearKingdomLvDataDictionary[tableNo];
			}

            /// <summary>
            /// Exposes the enumerator of the live map, with card table numbers as keys and kingdom
            /// keys as values. The map must not change while a caller iterates.
            /// </summary>
            public IDictionaryEnumerator GetEnumerator() {
                return (IDictionaryEnumerator)_kingdomUnitAppearKingdomLvDataDictionary.GetEnumerator();
            }
		}

		/// <summary>
		/// Indexes kingdom upgrade cost rows two ways, by card rarity and by unit summon type. A
		/// row with both fields set lands in both maps, and a row with both at NONE lands in
		/// neither.
		/// </summary>
		public class KingdomUnitUpgradeData : TableCustomData {
			private Dictionary<CardRarity, TableKingdomUpgradeCostData> 	_kingdomUpgradeCostDataSeparatedByCardRarity 		= new Dictionary<CardRarity, TableKingdomUpgradeCostData>();
			private Dictionary<UnitSummonType, TableKingdomUpgradeCostData> _kingdomUpgradeCostDataSeparatedByUnitSummonType 	= new Dictionary<UnitSummonType, TableKingdomUpgradeCostData>();

			public override void InitializeData() {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableKingdomUpgradeCost.GetSheet().GetEnumerator();

				TableKingdomUpgradeCostData tableKingdomUpgradeCostData = null;

				while (enumerator.MoveNext()) {
					tableKingdomUpgradeCostData = enumerator.Value as TableKingdomUpgradeCostData;

					// These Adds have no duplicate check, and Dictionary.Add throws on a repeated
					// key. The sheet must therefore keep each non-NONE rarity and each non-NONE
					// summon type on at most one row.
					if (tableKingdomUpgradeCostData.kingdomCardType != CardRarity.NONE) {
						_kingdomUpgradeCostDataSeparatedByCardRarity.Add(tableKingdomUpgradeCostData.kingdomCardType, tableKingdomUpgradeCostData);
					}

					if (tableKingdomUpgradeCostData.kingdomInfoType != UnitSummonType.NONE) {
						_kingdomUpgradeCostDataSeparatedByUnitSummonType.Add(tableKingdomUpgradeCostData.kingdomInfoType, tableKingdomUpgradeCostData);
					}
				}
			}

			public override void ClearData() {
				_kingdomUpgradeCostDataSeparatedByCardRarity.Clear();
				_kingdomUpgradeCostDataSeparatedByUnitSummonType.Clear();
			}

			// 왕국 유닛 등급에 따른 왕국 레벨업 테이블을 가져오는 방식의 함수..
			public TableKingdomUpgradeCostData GetKingdomUnitUpgradeData(CardRarity cardRarity) {
				// NONE is rejected up front, since rows are never stored under NONE.
				if (cardRarity == CardRarity.NONE) {
					return null;
				}

				if (_kingdomUpgradeCostDataSeparatedByCardRarity.ContainsKey(cardRarity) == false) {
					return null;
				}

				return _kingdomUpgradeCostDataSeparatedByCardRarity[cardRarity];
			}

            /// <summary>
            /// Same lookup keyed by summon type; it returns null for NONE or an unknown type.
            /// </summary>
            public TableKingdomUpgradeCostData GetKingdomNonUnitUpgradeData(QUADABEX.UnitSummonType unitSummonType) {
                if (unitSummonType == QUADABEX.UnitSummonType.NONE) {
                    return null;
                }

                if (_kingdomUpgradeCostDataSeparatedByUnitSummonType.ContainsKey(unitSummonType) == false) {
                    return null;
                }

                return _kingdomUpgradeCostDataSeparatedByUnitSummonType[unitSummonType];
            }
		}

		/// <summary>
		/// Holds donation rules in two shapes. One is the raw row per donation type and ladder
		/// tier, used for the table number, cooldown and daily limit. The other is per-rarity
		/// DonationData built from that row's parallel lists.
		/// </summary>
		public class KingdomDonationData : TableCustomData {
			/// <summary>
			/// Per-rarity view of one donation row; the properties are set only through the
			/// constructor.
			/// </summary>
			public class DonationData {
				public int			tableNo						{ get; private set; }
				public DonationType donationType				{ get; private set; }
				public LadderTier	ladderTier					{ get; private set; }
				public CardRarity	donationCardRarity			{ get; private set; }
				public int			donationCardRarityMaxCount	{ get; private set; }
				public int			kingdomExp					{ get; private set; }
				public int			playerExp					{ get; private set; }
				/// <summary>
				/// Filled from the row's rewardGoldList entry at the same index as the rarity.
				/// </summary>
				public int			rewardShopItemTableLink		{ get; private set; }

				public DonationData(int tableNo_, DonationType donationType_, LadderTier ladderTier_, CardRarity donationCardRarity_, int donationCardRarityMaxCount_, int kingdomExp_, int playerExp_, int rewardShopItemTableLink_) {
					tableNo						= tableNo_;
					donationType				= donationType_;
					ladderTier					= ladderTier_;
					donationCardRarity			= donationCardRarity_;
					donationCardRarityMaxCount	= donationCardRarityMaxCount_;
					kingdomExp					= kingdomExp_;
					playerExp					= playerExp_;
					rewardShopItemTableLink		= rewardShopItemTableLink_;
				}
			}

			/// <summary>
			/// Keeps the first row seen per donation type and ladder tier. Whether a row gets in
			/// here also decides whether its rarities are loaded.
			/// </summary>
			private Dictionary<DonationType, Dictionary<LadderTier, TableDonationData>>									_kingdomDailyDonationTableDataDictionary = new Dictionary<DonationType, Dictionary<LadderTier, TableDonationData>>();
			/// <summary>
			/// Nested as donation type, then ladder tier, then rarity, then DonationData. Inner
			/// maps are created on demand while loading.
			/// </summary>
			private Dictionary<DonationType, Dictionary<LadderTier, Dictionary<CardRarity, DonationData>>>				_kingdomDonationDataDictionary	= new Dictionary<DonationType, Dictionary<LadderTier, Dictionary<CardRarity, DonationData>>>();

			public override void InitializeData() {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableDonation.GetSheet().GetEnumerator();

				TableDonationData tableDonationData = null;

				int tableNo = 0;
				DonationType tempDonationType = DonationType.NONE;
				LadderTier tempLadderTier = LadderTier.NONE;

				while (enumerator.MoveNext()) {
					tableDonationData = enumerator.Value as TableDonationData;

					tableNo = tableDonationData.no;
					tempDonationType = tableDonationData.donationType;
					tempLadderTier = tableDonationData.ladderTier;

					if (_kingdomDailyDonationTableDataDictionary.ContainsKey(tempDonationType) == false) {
						_kingdomDailyDonationTableDataDictionary.Add(tempDonationType, new Dictionary<LadderTier, TableDonationData>());
					}

					// A second row for an existing type and tier is logged and skipped whole, so
					// neither map takes any of its rarities.
					if (_kingdomDailyDonationTableDataDictionary[tempDonationType].ContainsKey(tempLadderTier) == false) {
						_kingdomDailyDonationTableDataDictionary[tempDonationType].Add(tempLadderTier, tableDonationData);
					} else {
						QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomDonationLimitData] InitializeData, _kingdomDailyDonationTableDataDictionary[tempDonationType] already contain type. type= ", tempDonationType);
						continue;
					}
					
					if (_kingdomDonationDataDictionary.ContainsKey(tempDonationType) == false) {
						_kingdomDonationDataDictionary.Add(tempDonationType, new Dictionary<LadderTier, Dictionary<CardRarity, DonationData>>());
					}
					
					if (_kingdomDonationDataDictionary[tempDonationType].ContainsKey(tempLadderTier) == false) {
						_kingdomDonationDataDictionary[tempDonationType].Add(tempLadderTier, new Dictionary<CardRarity, DonationData>());
					}

					CardRarity donationCardRarity = CardRarity.NONE;
					// Index i ties donationRarityList to donationMaxCountList, kingdomExpList,
					// playerExpList and rewardGoldList, and a companion list with no entry at i
					// yields 0 for that field. For example, rarities [NONE, A, B] with max counts
					// [5, 3] give A (i=1) a max count of 3 and B (i=2) a max count of 0, while the
					// 5 at i=0 is never read.
					for (int i = 0; i < tableDonationData.donationRarityList.Count; ++i) {
						donationCardRarity = tableDonationData.donationRarityList[i];
						
						if (donationCardRarity == CardRarity.NONE) {
							continue;
						}

						// A rarity repeated within one row keeps the values from its first index
						// and only logs a warning.
						if (_kingdomDonationDataDictionary[tempDonationType][tempLadderTier].ContainsKey(donationCardRarity) == true) {
							QUADABEX.Debug.LogWarning("[KingdomDonationLimitData] InitializeData, _kingdomDonationDataDictionary[tempDonationType][tempLadderTier] already contain data. cardRarity= " + donationCardRarity);
							continue;
						} else {
							int donationCardRarityMaxCount = 0;
							if (tableDonationData.donationMaxCountList.Count > i) {
								donationCardRarityMaxCount = tableDonationData.donationMaxCountList[i];
							}
							
							int kingdomExp = 0;
							if (tableDonationData.kingdomExpList.Count > i) {
								kingdomExp = tableDonationData.kingdomExpList[i];
							}

							int playerExp = 0;
							if (tableDonationData.playerExpList.Count > i) {
								playerExp = tableDonationData.playerExpList[i];
							}

							int rewardShopItemTableLink = 0;
							if (tableDonationData.rewardGoldList.Count > i) {
								rewardShopItemTableLink = tableDonationData.rewardGoldList[i];
							}

							DonationData newDonationData = new DonationData(tableNo, tempDonationType, tempLadderTier, donationCardRarity, donationCardRarityMaxCount, kingdomExp, playerExp, rewardShopItemTableLink);
							_kingdomDonationDataDictionary[tempDonationType][tempLadderTier].Add(donationCardRarity, newDonationData);
						}
					}
				}
			}

			public override void ClearData() {
				_kingdomDailyDonationTableDataDictionary.Clear();
				_kingdomDonationDataDictionary.Clear();
			}

			/// <summary>
			/// Returns 0 when the type or tier has no row; otherwise returns that row's no field.
			/// </summary>
			public int GetDonationTableNo(DonationType donationType, LadderTier ladderTier) {
				if (_kingdomDailyDonationTableDataDictionary.ContainsKey(donationType) == false) {
					return 0;
				}

				if (_kingdomDailyDonationTableDataDictionary[donationType].ContainsKey(ladderTier) == false) {
					return 0;
				}

				return _kingdomDailyDonationTableDataDictionary[donationType][ladderTier].no;
			}

			/// <summary>
			/// Returns the row's nextDonationTime as stored, or 0 when no row exists. A result of 0
			/// therefore cannot tell a missing row from a zero cooldown.
			/// </summary>
			public int GetNextDonationCoolTime(DonationType donationType, LadderTier ladderTier) {
				if (_kingdomDailyDonationTableDataDictionary.ContainsKey(donationType) == false) {
					return 0;
				}

				if (_kingdomDailyDonationTableDataDictionary[donationType].ContainsKey(ladderTier) == false) {
					return 0;
				}

				return _kingdomDailyDonationTableDataDictionary[donationType][ladderTier].nextDonationTime;
			}

			/// <summary>
			/// Returns the stored per-rarity map itself rather than a copy, so changes a caller
			/// makes alter the cached data. Either result can fall back, to a null map or a 0
			/// limit; each fallback logs an error but does not stop the method.
			/// </summary>
			public Dictionary<CardRarity, DonationData> GetDonationLimitDataDictionary(DonationType donationType, LadderTier ladderTier, out int kingdomUserDailyTotalDonationLimitCount) {
				Dictionary<CardRarity, DonationData> returnDonationDataDictionary = null;

				if (_kingdomDonationDataDictionary.ContainsKey(donationType) == true && _kingdomDonationDataDictionary[donationType].ContainsKey(ladderTier)) {
					returnDonationDataDictionary = _kingdomDonationDataDictionary[donationType][ladderTier];
				}
				if (returnDonationDataDictionary == null) {
					QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomDonationLimitData] GetDonationData, returnDonationDataDictionary is null. donationType= " + donationType.ToString() + " ladderTier= ", ladderTier);
				}

				// The out value is set on every path, defaulting to 0. A row whose
				// dailyDonationCardLimit is 0 logs the same error as a missing row.
				kingdomUserDailyTotalDonationLimitCount = 0;
				if (_kingdomDailyDonationTableDataDictionary.ContainsKey(donationType) == true && _kingdomDailyDonationTableDataDictionary[donationType].ContainsKey(ladderTier)) {
					kingdomUserDailyTotalDonationLimitCount = _kingdomDailyDonationTableDataDictionary[donationType][ladderTier].dailyDonationCardLimit;
				}
				if (kingdomUserDailyTotalDonationLimitCount == 0) {
					QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomDonationLimitData] GetDonationData, kingdomUserDailyTotalDonationLimitCount is zero. donationType= " + donationType.ToString() + " ladderTier= ", ladderTier);
				}

				return returnDonationDataDictionary;
			}
		}

		/// <summary>
		/// Collects every tip string from the sheet in enumeration order, keeping duplicates.
		/// </summary>
		public class GameTipData : TableCustomData {
			private List<string> _gameTipStringList = new List<string>();

			public override void InitializeData() {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableGameTip.GetSheet().GetEnumerator();

				TableGameTipData tableGameTipData = null;

				while (enumerator.MoveNext()) {
					tableGameTipData = enumerator.Value as TableGameTipData;

					_gameTipStringList.Add(tableGameTipData.gameTipString);
				}
			}

			public override void ClearData() {
				_gameTipStringList.Clear();
			}

			public string GetRandomGameTip() {
				// The int overload of Random.Range excludes its upper bound, so with 4 tips the
				// index runs from 0 to 3. At least one tip must be loaded before this is called.
				int randomIndex = Random.Range(0, _gameTipStringList.Count);
				return _gameTipStringList[randomIndex];
			}
		}

		/// <summary>
		/// Maps a tutorial skip type to the table702StartNo of the first control row that carries
		/// it.
		/// </summary>
		public class TutorialSectionTableNoData : TableCustomData {
			private Dictionary<TutorialSkipType, int> _tutorialSectionTableNoDictionary = new Dictionary<TutorialSkipType, int>();

			public override void InitializeData() {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableTutorialControl.GetSheet().GetEnumerator();

				TableTutorialControlData tableTutorialControlData = null;

				TutorialSkipType tempTutorialSkipType = TutorialSkipType.NONE;

				while (enumerator.MoveNext()) {
					tableTutorialControlData = enumerator.Value as TableTutorialControlData;
					tempTutorialSkipType = tableTutorialControlData.tutorialSkipType;

					// The first row wins for each skip type; NONE is not filtered, so it is kept
					// like any other key.
					if (_tutorialSectionTableNoDictionary.ContainsKey(tempTutorialSkipType) == true) {
						QUADABEX.Debug.LogErrorWithAdditionalData("[TutorialSectionTableNoData] InitializeData, _tutorialSectionTableNoDictionary already conatin key. key= ", tempTutorialSkipType);
						continue;
					}

					_tutorialSectionTableNoDictionary.Add(tempTutorialSkipType, tableTutorialControlData.table702StartNo);
				}
			}

			public override void ClearData() {
				_tutorialSectionTableNoDictionary.Clear();
			}

			/// <summary>
			/// Returns -1 when no row carries this skip type.
			/// </summary>
			public int GetTutorialStartTableNo(TutorialSkipType type) {
				if (_tutorialSectionTableNoDictionary.ContainsKey(type) == false) {
					return -1;
				} else {
					return _tutorialSectionTableNoDictionary[type];
				}
			}
		}

		/// <summary>
		/// Maps shop item pack table numbers to the product ID for the current OS.
		/// </summary>
		public class ShopIAPProductIDData : TableCustomData {
			private Dictionary<int, string> _currentPlatformIAPProductIDDictionary = new Dictionary<int, string>();
			
			public override void InitializeData() {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableShopItemPack.GetSheet().GetEnumerator();

				// The OS is read once per build, so the map reflects the platform at the first
				// request after a clear.
				OSType currentOSType = PlatformInfoManager.GetCurrentOSType();

				TableShopItemPackData tableShopItemPackData = null;
				string tempProductID = string.Empty;

				while (enumerator.MoveNext()) {
					tableShopItemPackData = enumerator.Value as TableShopItemPackData;

					tempProductID = string.Empty;
					// Android and iOS read the same field. Any other OS leaves tempProductID at
					// the value reset just above, so it goes through the same HasStringValue
					// check.
					switch (currentOSType) {
						case OSType.Android:	{ tempProductID = tableShopItemPackData.iAPProductID; }		break;
						case OSType.IOS:		{ tempProductID = tableShopItemPackData.iAPProductID; }		break;
					}

					// Packs that fail this check are left out, so GetCurrentPlatformProductID logs
					// an error for them.
					if (tempProductID.HasStringValue() == false) {
						continue;
					}

					if (_currentPlatformIAPProductIDDictionary.ContainsKey(tableShopItemPackData.no) == true) {
						QUADABEX.Debug.LogErrorWithAdditionalData("[ShopIAPProductIDData] InitializeData, _currentPlatfromIAPProductIDDicationary already contain key. key= ", tableShopItemPackData.no);
						continue;
					}

					_currentPlatformIAPProductIDDictionary.Add(tableShopItemPackData.no, tempProductID);
				}
			}

			public override void ClearData() {
				_currentPlatformIAPProductIDDictionary.Clear();
			}

			/// <summary>
			/// Enumerates the live map of pack numbers to product IDs; the map must not change
			/// during iteration.
			/// </summary>
			public IDictionaryEnumerator GetCurrentPlatformIAPProductIDDictionaryEnumerator() {
				return (IDictionaryEnumerator)_currentPlatformIAPProductIDDictionary.GetEnumerator();
			}

			/// <summary>
			/// Unknown pack numbers log an error and return string.Empty.
			/// </summary>
			public string GetCurrentPlatformProductID(int shopItemPackTableNo) {
				if (_currentPlatformIAPProductIDDictionary.ContainsKey(shopItemPackTableNo) == false) {
					QUADABEX.Debug.LogErrorWithAdditionalData("[ShopIAPProductIDData] GetCurrentPlatformProductID, _currentPlatformIAPProductIDDictionary not contain data. key= ", shopItemPackTableNo);
					return string.Empty;
				}

				return _currentPlatformIAPProductIDDictionary[shopItemPackTableNo];
			}
		}

		/// <summary>
		/// Per-type wealth caps from the wealth limit sheet, stored as ulong; the first row per
		/// type wins and later ones are logged.
		/// </summary>
		public class WealthLimitData : TableCustomData {
			private Dictionary<QUADABEX.WealthType, ulong> _wealthLimitDataDictionary = new Dictionary<QUADABEX.WealthType, ulong>();

			public override void InitializeData() {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableWealthTypeLimit.GetSheet().GetEnumerator();

				TableWealthTypeLimitData tableWealthTypeLimitData = null;

				while (enumerator.MoveNext()) {
					tableWealthTypeLimitData = enumerator.Value as TableWealthTypeLimitData;

					if (_wealthLimitDataDictionary.ContainsKey(tableWealthTypeLimitData.wealthTypeLimit) == true) {
						QUADABEX.Debug.LogErrorWithAdditionalData("[WealthLimitData] InitializeData, _wealthLimitDataDictionary already contain key. key= ", tableWealthTypeLimitData.wealthTypeLimit);
						continue;
					}

					_wealthLimitDataDictionary.Add(tableWealthTypeLimitData.wealthTypeLimit, (ulong)tableWealthTypeLimitData.wealthTypeLimitValue);
				}
			}

			public override void ClearData() {
				_wealthLimitDataDictionary.Clear();
			}

			/// <summary>
			/// Types without a row return ulong.MaxValue, so comparing an amount against this cap
			/// never reaches the cap for them.
			/// </summary>
			public ulong GetWealthLimitValue(QUADABEX.WealthType wealthType) {
				if (_wealthLimitDataDictionary.ContainsKey(wealthType) == true) {
					return _wealthLimitDataDictionary[wealthType];
				}

				return ulong.MaxValue;
			}
		}

		/// <summary>
		/// Keeps the first battle mode row per mode type and exposes selected fields of it.
		/// </summary>
		public class BattleModeStageData : TableCustomData {
			private Dictionary<QUADABEX.BattleModeType, QUADABEX.TableBattleModeData> _battleModeTableDataDictionary = new Dictionary<BattleModeType, TableBattleModeData>();

			public override void InitializeData() {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableBattleMode.GetSheet().GetEnumerator();

				TableBattleModeData tableBattleModeData = null;

				BattleModeType tempBattleModeType = BattleModeType.NONE;
				
				while (enumerator.MoveNext()) {
					tableBattleModeData = enumerator.Value as TableBattleModeData;

					tempBattleModeType = tableBattleModeData.modeType;

					if (_battleModeTableDataDictionary.ContainsKey(tempBattleModeType) == true) {
						QUADABEX.Debug.LogErrorWithAdditionalData("[BattleModeStageData] InitializeData, _battleModeTableDataDictionary already contain key. key= ", tempBattleModeType);
						continue;
					}

					_battleModeTableDataDictionary.Add(tempBattleModeType, tableBattleModeData);
				}
			}

			public override void ClearData() {
				_battleModeTableDataDictionary.Clear();
			}

			/// <summary>
			/// Shared by the public getters; returning null for unknown modes lets each getter pick
			/// its own fallback.
			/// </summary>
			private TableBattleModeData GetBattleModeTableData(QUADABEX.BattleModeType battleModeType) {
				if (_battleModeTableDataDictionary.ContainsKey(battleModeType) == false) {
					return null;
				}

				return _battleModeTableDataDictionary[battleModeType];
			}

			/// <summary>
			/// Returns LadderTier.NONE for a mode with no row.
			/// </summary>
			public LadderTier GetBattleModeTierLimit(QUADABEX.BattleModeType battleModeType) {
				TableBattleModeData tableBattleModeData = GetBattleModeTableData(battleModeType);
				if (tableBattleModeData == null) {
					return LadderTier.NONE;
				}

				return tableBattleModeData.battleModeTierLimit;
			}

			/// <summary>
			/// Returns string.Empty for a mode with no row.
			/// </summary>
			public string GetBattleModeMatchingPrefabName(QUADABEX.BattleModeType battleModeType) {
				TableBattleModeData tableBattleModeData = GetBattleModeTableData(battleModeType);
				if (tableBattleModeData == null) {
					return string.Empty;
				}

				return tableBattleModeData.battleModeMatchingPrefabName;
			}
		}

		/// <summary>
		/// Lists the nations the language setting may offer, in sheet enumeration order.
		/// </summary>
		public class SettingLanguageData : TableCustomData {
			private	List<LocalizingNations>		_settingAbleLocalizingNationsList = new List<LocalizingNations>();
			/// <summary>
			/// Returns the cached list itself, so changes made through it alter what
			/// IsSettingAbleLocalizingNations sees until the next clear.
			/// </summary>
			public	List<LocalizingNations>		settingAbleLocalizingNationsList { get { return _settingAbleLocalizingNationsList; } }

			public override void InitializeData() {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableSettingLocalizing.GetSheet().GetEnumerator();

				TableSettingLocalizingData tableSettingLocalizingData = null;
				
				while (enumerator.MoveNext()) {
					tableSettingLocalizingData = enumerator.Value as TableSettingLocalizingData;

					_settingAbleLocalizingNationsList.Add(tableSettingLocalizingData.localizingNations);
				}
			}

			public override void ClearData() {
				_settingAbleLocalizingNationsList.Clear();
			}

			/// <summary>
			/// Runs a linear search of the list; duplicate entries from the sheet do not change the
			/// result.
			/// </summary>
			public bool IsSettingAbleLocalizingNations(LocalizingNations localizingNation) {
				return _settingAbleLocalizingNationsList.Contains(localizingNation);
			}
		}

		/// <summary>
		/// Turns each special renewal row into a SpecialData that groups linked special cards by
		/// slot index. It also answers reverse lookups from a special card to its base card or its
		/// special type.
		/// </summary>
		public class CardSpecialData : TableCustomData {
			/**
			 * DetailSpecialCardData는 한 CardSpecialData 안에 여러 세트 가능하다, (단 아래 설명한 배열 길이는 모두 맞춰줘야 합니다)
			 * 상세 정보는 TableCardSpecialRenewalData.cs를 참고해주세요.
			 **/
			public class DetailSpecialCardData {
				/// <summary>
				/// Slot index read from specialSlotLinkList; ConvertToData matches it against
				/// positions in specialTypeList.
				/// </summary>
				private int _specialSlotLinkIndex;
				public int specialSlotLinkIndex {
					get { return _specialSlotLinkIndex; }
				}

				private int _specialCardTableNo;
				public int specialCardTableNo {
					get { return _specialCardTableNo; }
				}

				public DetailSpecialCardData(int specialSlotLinkIndex_, int specialCardTableNo_) {
					_specialSlotLinkIndex = specialSlotLinkIndex_;
					_specialCardTableNo = specialCardTableNo_;
				}
			}

			/// <summary>
			/// One slot of a special row: its type, its name and the cards linked to it.
			/// </summary>
			public class DetailSpecialData {
				private QUADABEX.SpecialType _specialType;
				public QUADABEX.SpecialType specialType {
					get { return _specialType; }
				}

				private string _specialTypeName = string.Empty;
				public string specialTypeName {
					get { return _specialTypeName; }
				}

				private List<DetailSpecialCardData> _detailSpecialCardDataList;    
				public List<DetailSpecialCardData> detailSpecialCardDataList {
					get { return _detailSpecialCardDataList; }
				}
				
				public DetailSpecialData(QUADABEX.SpecialType specialType_, string specialTypeName_, List<DetailSpecialCardData> detailSpecialCardDataList_) {
					_specialType				= specialType_;
					_specialTypeName			= specialTypeName_;
					_detailSpecialCardDataList	= detailSpecialCardDataList_;
				}

				/// <summary>
				/// Scans the slot's cards in a linear pass and returns true on the first matching
				/// table number.
				/// </summary>
				public bool HasSpecialCardTableNo(int specialCardTableNo) {
					DetailSpecialCardData detailSpecialCardData = null;
					for (int i = 0; i < _detailSpecialCardDataList.Count; ++i) {
						detailSpecialCardData = _detailSpecialCardDataList[i];
						if (detailSpecialCardData.specialCardTableNo == specialCardTableNo) {
							return true;
						}
					}
					return false;
				}
			}
			
			/// <summary>
			/// Converted form of one special renewal row, with its slots keyed by their index in
			/// specialTypeList.
			/// </summary>
			public class SpecialData {
                private int _speicalTableNo;
                public int specialTableNo { get { return _speicalTableNo; } }

                private int _baseCardIndex;
                public int baseCardIndex { get { return _baseCardIndex; } }

                private int _defaultSlotValue;
                public int defaultSlotValue { get { return _defaultSlotValue; } }

                private int _maxSlotValue;
                public int maxSlotValue { get { return _maxSlotValue; } }

                private int _addUserSlotShopItemTableNo;
                public int addUserSlotShopItemTableNo { get { return _addUserSlotShopItemTableNo; } }

                private int _addKingdomSlotShopItemTableNo;
                public int addKingdomSlotShopItemTableNo { get { return _addKingdomSlotShopItemTableNo; } }

                private Dictionary<int, DetailSpecialData> _detailSpecialDataDictionary = new Dictionary<int, DetailSpecialData>();
                
                public SpecialData(int specialTableNo_, int baseCardIndex_, int defaultSlotValue_, int maxSlotValue_, int addUserSlotShopItemTableNo_, int addKingdomSlotShopItemTableNo_, Dictionary<int, DetailSpecialData> detailSpecialDataDictionary_) {
                    _speicalTableNo = specialTableNo_;
                    _baseCardIndex = baseCardIndex_;
                    _defaultSlotValue = defaultSlotValue_;
                    _maxSlotValue = maxSlotValue_;
                    _addUserSlotShopItemTableNo = addUserSlotShopItemTableNo_;
                    _addKingdomSlotShopItemTableNo = addKingdomSlotShopItemTableNo_;
                    _detailSpecialDataDictionary = detailSpecialDataDictionary_;
                }

                /// <summary>
                /// Builds the result in two passes. First it pairs specialSlotLinkList with
                /// specialUnitLinkList by index into (slot index, card) entries. Then, for each
                /// usable slot in specialTypeList, it collects the entries that point at that slot.
                /// A null row yields null.
                /// </summary>
                public static SpecialData ConvertToData(QUADABEX.TableCardSpecialRenewalData cardSpecialRenewalTableData) {
                    if (cardSpecialRenewalTableData == null) {
                        return null;
                    }

                    int specialTableNo = cardSpecialRenewalTableData.no;
                    int baseCardIndex = cardSpecialRenewalTableData.baseCardIndex;
                    int specialDefaultSlotValue = cardSpecialRenewalTableData.specialDefaultValue;
                    int specialMaxSlotValue = cardSpecialRenewalTableData.specialSlotMaxValue;
                    // These two values fill the constructor's addUserSlotShopItemTableNo and
                    // addKingdomSlotShopItemTableNo parameters.
                    int playerAddSlotActivateValue = cardSpecialRenewalTableData.playerAddSlotActivateValue;
                    int kingdomAddSlotActivateValue = cardSpecialRenewalTableData.kingdomAddSlotActivateValue;

                    List<DetailSpecialCardData> detailSpecialCardDataList = new List<DetailSpecialCardData>();
                    {
                        int specialSlotLinkIndex = 0;
                        int specialCardTableNo = 0;
                        // A pair is dropped when its slot index or card number is negative, or
                        // when specialUnitLinkList has no entry at i.
                        for (int i = 0; i < cardSpecialRenewalTableData.specialSlotLinkList.Count; ++i) {
                            specialSlotLinkIndex = cardSpecialRenewalTableData.specialSlotLinkList[i];
                            if (specialSlotLinkIndex < 0) {
                                continue;
                            }
                            if (cardSpecialRenewalTableData.specialUnitLinkList.Count <= i) {
                                continue;
                            }
                            specialCardTableNo = cardSpecialRenewalTableData.specialUnitLinkList[i];
                            if (specialCardTableNo < 0) {
                                continue;
                            }
                            DetailSpecialCardData detailSpecialCardData = new DetailSpecialCardData(specialSlotLinkIndex, specialCardTableNo);
                            detailSpecialCardDataList.Add(detailSpecialCardData);
                        }
                    }

                    // tableCardSpecialData.specialTypeList를 기반으로 기본 slot 세팅 반복 실행
                    Dictionary<int, DetailSpecialData> detailSpecialDataDictionary = new Dictionary<int, DetailSpecialData>();
                    QUADABEX.SpecialType tempSpecialType = QUADABEX.SpecialType.NONE;
                    string tempSpecialTypeName = string.Empty;
                    // A slot is built only when its type is not NONE and the name at the same
                    // index passes HasStringValue. The key is i itself, so skipped positions leave
                    // gaps in the keys.
                    for (int i = 0; i < cardSpecialRenewalTableData.specialTypeList.Count; ++i) {
                        tempSpecialType = cardSpecialRenewalTableData.specialTypeList[i];
                        if (tempSpecialType == QUADABEX.SpecialType.NONE) {
                            continue;
                        }

                        if (cardSpecialRenewalTableData.specialSlotNameList.Count <= i) {
                            continue;
                        }
                        tempSpecialTypeName = cardSpecialRenewalTableData.specialSlotNameList[i];
                        if (tempSpecialTypeName.HasStringValue() == false) {
                            continue;
                        }

                        // 테이블에서 읽은 specialSlotLinkIndex -> specialCardTableNo 링크가 i번째 slot 인것만 가져오는  
                        List<DetailSpecialCardData> detailSpecialCardDataList2 = new List<DetailSpecialCardData>();
                        {
                            DetailSpecialCardData tempDetailSpecialCardData = null;
                            // For example, slot links [0, 1, 0] with unit links [101, 102, 103]
                            // and two named types give slot 0 the cards 101 and 103 and slot 1 the
                            // card 102. An entry whose slot index has no built slot belongs to no
                            // slot.
                            for (int j = 0; j < detailSpecialCardDataList.Count; ++j) {
                                tempDetailSpecialCardData = detailSpecialCardDataList[j];
                                if (i != tempDetailSpecialCardData.specialSlotLinkIndex) {
                                    continue;
                                }
                                detailSpecialCardDataList2.Add(tempDetailSpecialCardData);
                            }
                        }

                        DetailSpecialData detailSpecialData = new DetailSpecialData(tempSpecialType, tempSpecialTypeName, detailSpecialCardDataList2);
                        // Add cannot collide here, because each i is visited once.
                        detailSpecialDataDictionary.Add(i, detailSpecialData);
                    }

                    SpecialData result = new SpecialData(specialTableNo, baseCardIndex, specialDefaultSlotValue, specialMaxSlotValue, playerAddSlotActivateValue, kingdomAddSlotActivateValue, detailSpecialDataDictionary);
                    return result;
                }

                /// <summary>
                /// Enumerates the slots, with slot indexes as keys and DetailSpecialData as values.
                /// </summary>
                public IDictionaryEnumerator GetDetailSpecialDataDictionaryEnumerator() {
                    return (IDictionaryEnumerator)_detailSpecialDataDictionary.GetEnumerator();
                }

                /// <summary>
                /// The loop body returns on its first pass, so this yields the first key the
                /// enumerator gives. With no slot built, it logs an error and returns -1.
                /// </summary>
                public int GetFirstCategoryIndex() {
                    IDictionaryEnumerator enumerator = GetDetailSpecialDataDictionaryEnumerator();
                    while (enumerator.MoveNext()) {
                        return (int)enumerator.Key;
                    }
                    QUADABEX.Debug.LogError("[SpecialData] GetFirstCategoryIndex, _detailSpecialDataDictionary.Count <= 0");
                    return -1;
                }

                /// <summary>
                /// Logs and returns null for a slot index that was skipped or never present.
                /// </summary>
                public DetailSpecialData GetDetailSpecialData(int slotIndex) {
                    if (_detailSpecialDataDictionary.ContainsKey(slotIndex) == false) {
                        QUADABEX.Debug.LogErrorWithAdditionalData("[SpecialData] GetDetailSpecialData, _detailSpecialDataDictionary not contain key. key= ", slotIndex);
                        return null;
                    }
                    return _detailSpecialDataDictionary[slotIndex];
                }
			}

            /// <summary>
            /// Special renewal sheet key mapped to the converted SpecialData.
            /// </summary>
            private Dictionary<int, SpecialData> _specialDataDictionary = new Dictionary<int, SpecialData>();

            public override void InitializeData() {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)QUADABEX.TableCardSpecialRenewal.GetSheet().GetEnumerator();

                int tableNo = 0;
                QUADABEX.TableCardSpecialRenewalData tableCardSpecialRenewalData = null;
                while (enumerator.MoveNext()) {
                    // The sheet key, not the row's no field, becomes the dictionary key.
                    tableNo = (int)enumerator.Key;
                    tableCardSpecialRenewalData = enumerator.Value as QUADABEX.TableCardSpecialRenewalData;

                    SpecialData specialData = SpecialData.ConvertToData(tableCardSpecialRenewalData);
                    _specialDataDictionary.Add(tableNo, specialData);
                }
            }

            public override void ClearData() {
                _specialDataDictionary.Clear();
            }

            /// <summary>
            /// Logs and returns null for an unknown special table number.
            /// </summary>
            public SpecialData GetSpecialData(int specialTableNo) {
                if (_specialDataDictionary.ContainsKey(specialTableNo) == false) {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[CardSpecialData] GetSpecialData, _specialDataDictionary not contain key. key= ", specialTableNo);
                    return null;
                }
                return _specialDataDictionary[specialTableNo];
            }

            /// <summary>
            /// Same lookup without logging; returns 0 for an unknown number.
            /// </summary>
            public int GetSpecialDefaultSlotValue(int cardSpecialTableNo) {
                if (_specialDataDictionary.ContainsKey(cardSpecialTableNo) == false) {
                    return 0;
                }
                return _specialDataDictionary[cardSpecialTableNo].defaultSlotValue;
            }

            /// <summary>
            /// Scans every slot of every SpecialData for the card, and the first match returns that
            /// row's baseCardIndex. A card linked nowhere returns its own number, so ordinary cards
            /// map to themselves. For example, if 103 is linked in a row whose baseCardIndex is
            /// 100, passing 103 gives 100 and passing 200 gives 200.
            /// </summary>
            public int GetOriginCardTableNoBySpecialCardTableNo(int specialCardTableNo) {
                IDictionaryEnumerator enumerator = (IDictionaryEnumerator)_specialDataDictionary.GetEnumerator();
                SpecialData specialData = null;
                while (enumerator.MoveNext()) {
                    specialData = enumerator.Value as SpecialData;
                    IDictionaryEnumerator enumerator2 = specialData.GetDetailSpecialDataDictionaryEnumerator();
                    DetailSpecialData detailSpecialData = null;
                    while (enumerator2.MoveNext()) {
                        detailSpecialData = enumerator2.Value as DetailSpecialData;
                        if (detailSpecialData.HasSpecialCardTableNo(specialCardTableNo) == true) {
                            return specialData.baseCardIndex;
                        }
                    }
                }
                return specialCardTableNo;
            }

			/// <summary>
			/// Same scan as above, but returns the matching slot's type, or SpecialType.NONE when
			/// the card is linked nowhere. When a card sits in several slots, enumeration order
			/// decides which type is returned.
			/// </summary>
			public QUADABEX.SpecialType GetSpecialTypeBySpecialCardTableNo(int specialCardTableNo) {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)_specialDataDictionary.GetEnumerator();
				SpecialData specialData = null;
				while (enumerator.MoveNext()) {
					specialData = enumerator.Value as SpecialData;
					IDictionaryEnumerator enumerator2 = specialData.GetDetailSpecialDataDictionaryEnumerator();
					DetailSpecialData detailSpecialData = null;
					while (enumerator2.MoveNext()) {
						detailSpecialData = enumerator2.Value as DetailSpecialData;
						if (detailSpecialData.HasSpecialCardTableNo(specialCardTableNo) == true) {
							return detailSpecialData.specialType;
						}
					}
				}
				return QUADABEX.SpecialType.NONE;
			}
        }

        /// <summary>
        /// Max level per card rarity, taken from the first card upgrade cost row seen for each
        /// rarity.
        /// </summary>
        public class CardMaxLevelData : TableCustomData {
			private Dictionary<QUADABEX.CardRarity, int> _cardMaxLevelDataDictionary = new Dictionary<QUADABEX.CardRarity, int>();

			public override void InitializeData() {
				IDictionaryEnumerator enumerator = (IDictionaryEnumerator)TableCardUpgradeCost.GetSheet().GetEnumerator();

				TableCardUpgradeCostData tableCardUpgradeCostData = null;

				QUADABEX.CardRarity tempCardRarity = CardRarity.NONE;

				while (enumerator.MoveNext()) {
					tableCardUpgradeCostData = enumerator.Value as TableCardUpgradeCostData;

					tempCardRarity = tableCardUpgradeCostData.rarity;

					// Later rows for the same rarity are logged and skipped, so their maxLevel is
					// ignored.
					if (_cardMaxLevelDataDictionary.ContainsKey(tempCardRarity)) {
						QUADABEX.Debug.LogErrorWithAdditionalData("[CardMaxLevelData] InitializeData, _cardMaxLevelDataDictionary already contain key. key= ", tempCardRarity);
						continue;
					}

					_cardMaxLevelDataDictionary.Add(tempCardRarity, tableCardUpgradeCostData.maxLevel);
				}
			}

			public override void ClearData() {
				_cardMaxLevelDataDictionary.Clear();
			}

			/// <summary>
			/// Returns 0 for a rarity with no row.
			/// </summary>
			public int GetCardMaxLevel(QUADABEX.CardRarity rarity) {
				if (_cardMaxLevelDataDictionary.ContainsKey(rarity) == false) {
					return 0;
				}

				return _cardMaxLevelDataDictionary[rarity];
			}
		}
	}
}
