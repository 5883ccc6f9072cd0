/*
 * Builds an information popup for one ladder tier. It shows the victory gold reward, the reward
 * packs with their card counts, the card rarities a player may request and donate, the kingdom
 * donation limits and two explanatory text lines. OnInitialize must run first: it creates one list
 * item prefab under every child of each list parent, splits the donation sheet into a single
 * kingdom row and a per-tier dictionary, and builds the pack detail tooltip. SetPopup then works
 * only on those cached rows and slots, so it can be called again for another tier without
 * rebuilding anything. Clicking a pack opens the shared tooltip at that pack; clicking the
 * tooltip's parent or closing the popup hides it.
 */
using UnityEngine;
using QUADABEX;
using System.Collections.Generic;

namespace FENNODEX
{
    public class MapInfomationPopup : PopupBase
    {
        private enum Parts
        {
            kVictoryGold = 1,
            kRewardListParent = 2,
            kRequestListParent = 11,
            kDonateListParent = 12,
            kKingdomDonateListParent = 13,
            kRequestDesc = 21,
            kGainVictoryGoldCount = 24,
            kBoosterPackDetailInfoTooltipParent = 31
        }

        // Table
        private TableDonationData _kingdomDonationTableData = null;
        /// <summary>
        /// Filled in OnInitialize with one donation row per ladder tier. SetPopup indexes it
        /// directly by the requested tier, so every tier passed there must have a row here.
        /// </summary>
        Dictionary<LadderTier, TableDonationData> _privateDonationTableData = new Dictionary<LadderTier, TableDonationData>();

        // UI
        private UILabel _victoryGold;
        private List<MinimalizePackItem> _packItemList = new List<MinimalizePackItem>();
        /// <summary>
        /// Shop item numbers for the reward slots, in slot order: slot i shows item
        /// _packItemNoList[i], and any slot past the twelfth entry stays hidden.
        /// </summary>
        private readonly List<int> _packItemNoList = new List<int> { 100, 101, 102, 104, 105, 106, 107, 108, 109, 110, 111, 112 };
        private List<DonationCardInfo> _requestInfoList = new List<DonationCardInfo>();
        private List<DonationCardInfo> _donateInfoList = new List<DonationCardInfo>();
        private List<DonationCardInfo> _kingdomDonateInfoList = new List<DonationCardInfo>();
        private Transform _boosterPackDetailInfoTooltipParent = null;
        private BoosterPackDetailInfoTooltip _boosterPackDetailInfoTooltip = null;

        private UILabel _ableToGainGoldAfterBattle = null;
        private UILabel _ableToNaextDonationTime = null;

        protected override void OnInitialize()
        {
            _victoryGold = this.GetPart<UILabel>((int)Parts.kVictoryGold);
            GameObject rewardListParent = this.GetPart<GameObject>((int)Parts.kRewardListParent);
            // Only the values of the returned dictionary are used, so each child becomes one slot,
            // and slot order follows the dictionary's enumeration order.
            Dictionary<int, GameObject> childList = TREE.GetChildList(rewardListParent);
            foreach(GameObject child in childList.Values)
            {
                MinimalizePackItem packItem = ResourceLoader.CreatePrefab("ListItem/MinimalizePackItem", child.transform).GetComponent<MinimalizePackItem>();
                _packItemList.Add(packItem);
                packItem.transform.localScale = Vector3.one * 0.85f;
                // Slots start hidden; SetPopup shows only those whose pack yields at least one
                // card.
                packItem.gameObject.SetActive(false);
                UIButton button = packItem.GetComponent<UIButton>();
                // MinimalizePackItem and UIButton sit on the same object.
                // OpenBoosterPackDetailTooltip relies on this when it reads the pack data from
                // UIButton.current.
                EventDelegate.Add(button.onClick, OpenBoosterPackDetailTooltip);
            }
            GameObject requestListParent = this.GetPart<GameObject>((int)Parts.kRequestListParent);
            childList = TREE.GetChildList(requestListParent);
            foreach (GameObject child in childList.Values)
            {
                DonationCardInfo info = ResourceLoader.CreatePrefab("ListItem/DonationCardInfo", child.transform).GetComponent<DonationCardInfo>();
                _requestInfoList.Add(info);

            }
            GameObject donateListParent = this.GetPart<GameObject>((int)Parts.kDonateListParent);
            childList = TREE.GetChildList(donateListParent);
            foreach (GameObject child in childList.Values)
            {
                DonationCardInfo info = ResourceLoader.CreatePrefab("ListItem/DonationCardInfo", child.transform).GetComponent<DonationCardInfo>();
                _donateInfoList.Add(info);
            }
            GameObject kingdomDonateListParent = this.GetPart<GameObject>((int)Parts.kKingdomDonateListParent);
            childList = TREE.GetChildList(kingdomDonateListParent);
            foreach (GameObject child in childList.Values)
            {
                DonationCardInfo info = ResourceLoader.CreatePrefab("ListItem/DonationCardInfo", child.transform).GetComponent<DonationCardInfo>();
                _kingdomDonateInfoList.Add(info);
            }
            // Sorts the donation sheet: only the first Kingdom row met is kept for the kingdom
            // list, and every other row with a ladder tier is stored by tier. Dictionary.Add
            // throws on a second such row for the same tier, so the sheet may hold at most one per
            // tier. Rows with LadderTier.NONE are skipped.
            Dictionary<int, TableDonationData> donationTable = TableDonation.GetSheet();
            foreach(KeyValuePair<int, TableDonationData> pair in donationTable)
            {
                int key = pair.Key;
                TableDonationData value = pair.Value;
                if(value.donationType == DonationType.Kingdom)
                {
                    if (_kingdomDonationTableData == null)
                    {
                        _kingdomDonationTableData = value;
                    }
                }
                else if(value.ladderTier != LadderTier.NONE)
                {
                    _privateDonationTableData.Add(value.ladderTier, value);
                }
            }

            _boosterPackDetailInfoTooltipParent = this.GetPart<GameObject>((int)Parts.kBoosterPackDetailInfoTooltipParent).transform;
            // The tooltip parent starts hidden and is shown only by a pack click.
            _boosterPackDetailInfoTooltipParent.gameObject.SetActive(false);
            _boosterPackDetailInfoTooltip = ResourceLoader.CreatePrefab("UIPrefab/BoosterPackDetailInfoTooltip", _boosterPackDetailInfoTooltipParent).GetComponent<BoosterPackDetailInfoTooltip>();

            // The tooltip parent is itself a button, so a click anywhere on it hides the tooltip
            // again.
            EventDelegate.Add(_boosterPackDetailInfoTooltipParent.GetComponent<UIButton>().onClick, ClosePackDetailTooltip);

            _ableToGainGoldAfterBattle = this.GetPart<UILabel>((int)Parts.kGainVictoryGoldCount);
            _ableToNaextDonationTime = this.GetPart <UILabel> ((int)Parts.kRequestDesc);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
        }
        public override void ClosePopup()
        {
            // Hides the tooltip before closing so that it does not reappear when the popup is
            // opened again.
            ClosePackDetailTooltip();
            base.ClosePopup();
        }

        private void OpenBoosterPackDetailTooltip()
        {
            // UIButton.current is the button whose onClick is firing, so one shared handler can
            // tell which pack slot was clicked.
            MinimalizePackItem packItem = UIButton.current.GetComponent<MinimalizePackItem>();
            _boosterPackDetailInfoTooltip.SetData(packItem.shopItemTableNo, packItem.ladderTier);
            _boosterPackDetailInfoTooltipParent.gameObject.SetActive(true);
            // Data is set before the tooltip is shown, and then it is moved to the clicked slot's
            // world position.
            _boosterPackDetailInfoTooltipParent.transform.position = UIButton.current.transform.position;
        }

        private void ClosePackDetailTooltip()
        {
            _boosterPackDetailInfoTooltipParent.gameObject.SetActive(false);
        }

        public void SetPopup(LadderTier tier)
        {
            // The tier's reward shop item links one victory gold value per tier, indexed by tier
            // minus one: a tier whose value is 3 reads index 2.
            int shopItemNo = TableLadderTier.GetRewardShopItemNo((int)tier);
            List<int> victoryGoldList = new List<int>(TableShopItem.GetTierLinkList(shopItemNo));
            int victoryGold = victoryGoldList[(int)(tier-1)];
            _victoryGold.text = victoryGold.ToString();

            //update RewqrdPack
            for(int i =0; i < _packItemList.Count; i++)
            {
                // True once i reaches the number of known pack numbers; with 12 numbers, slot
                // index 12 and above are hidden.
                if(_packItemNoList.Count - 1 < i)
                {
                    _packItemList[i].gameObject.SetActive(false);
                    continue;
                }
                TableShopItemData shopItemData = TableShopItem.GetData(_packItemNoList[i]);
                // Each pack shop item maps the tier to a tier pack number, again at index tier
                // minus one.
                int tierPackNo = shopItemData.tierLinkList[(int)(tier - 1)];
                List<int> cardCountList = TableTierPack.GetAppearCardCountList(tierPackNo);
                int count = 0;
                // Sums the pack's card counts: 3, 2 and 0 give 5, shown as x5. A pack whose total
                // is 0 or less is hidden instead.
                for(int j = 0; j < cardCountList.Count; j++)
                {
                    count += cardCountList[j];
                }
                if(count <= 0)
                {
                    _packItemList[i].gameObject.SetActive(false);
                    continue;
                }
                string countName = "x"+count.ToString();
                _packItemList[i].SetData(_packItemNoList[i], tier, countName);
                _packItemList[i].gameObject.SetActive(true);
            }
            //update Donation
            for (int i = 0; i < _requestInfoList.Count; i++)
            {
                _requestInfoList[i].gameObject.SetActive(false);
            }
            // The dictionary indexer throws if the tier has no private donation row.
            for (int i = 0; i < _privateDonationTableData[tier].requestRarityList.Count; i++)
            {
                // Uses <, so every slot can be filled; with 4 slots indices 0 to 3 can
                // show.
                if (_requestInfoList.Count - 1 < i)
                {
                    continue;
                }
                CardRarity rarity = _privateDonationTableData[tier].requestRarityList[i];
                if((int)rarity <= 0)
                {
                    continue;
                }
                _requestInfoList[i].gameObject.SetActive(true);
                // The count is read at the same index as the rarity, so requestCountList must be
                // at least as long as requestRarityList.
                int count = _privateDonationTableData[tier].requestCountList[i];
                // The third argument is false only for the first slot and true for every later
                // one.
                _requestInfoList[i].SetData(rarity, count, i>0);
            }
            for (int i = 0; i < _donateInfoList.Count; i++)
            {
                _donateInfoList[i].gameObject.SetActive(false);
            }
            // Same scheme as the request slots, but using the tier's donation rarities, with
            // donationMaxCountList supplying the counts.
            for (int i = 0; i < _privateDonationTableData[tier].donationRarityList.Count; i++)
            {
                if(_donateInfoList.Count - 1 < i)
                {
                    continue;
                }
                CardRarity rarity = _privateDonationTableData[tier].donationRarityList[i];
                if((int)rarity <= 0)
                {
                    continue;
                }
                _donateInfoList[i].gameObject.SetActive(true);
                int count = _privateDonationTableData[tier].donationMaxCountList[i];
                _donateInfoList[i].SetData(rarity, count, i>0);
            }
            for (int i = 0; i < _kingdomDonateInfoList.Count; i++)
            {
                _kingdomDonateInfoList[i].gameObject.SetActive(false);
            }
            // Uses the single kingdom row whatever the tier, so this loop fills the same slots for
            // every tier. It needs a Kingdom row in the sheet.
            for (int i = 0; i < _kingdomDonationTableData.donationRarityList.Count; i++)
            {
                if(_kingdomDonateInfoList.Count - 1 < i)
                {
                    continue;
                }
                CardRarity rarity = _kingdomDonationTableData.donationRarityList[i];
                if((int)rarity <= 0)
                {
                    continue;
                }
                _kingdomDonateInfoList[i].gameObject.SetActive(true);
                int count = _kingdomDonationTableData.donationMaxCountList[i];
                _kingdomDonateInfoList[i].SetData(rarity, count, i > 0);
            }

            // UI string 827 is a format string that receives the count from the same reward shop
            // item used for the victory gold.
            string ableToGainGoldAfterBattle = string.Format(TableUIString.GetUIString(827), TableShopItem.GetAbleToGainCount(shopItemNo));
            _ableToGainGoldAfterBattle.text = ableToGainGoldAfterBattle;

            // The cooldown comes from the kingdom donation custom data, for individual donations
            // at this tier.
            int nextCoolTime = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomDonationData>(TableCustomDataManager.TableCustomDataType.kKingdomDonationData).GetNextDonationCoolTime(DonationType.Individual, tier);
            // Integer division truncates: 5400 gives 1 and 3599 gives 0.
            int nextCoolDay = nextCoolTime / 3600;
            ableToGainGoldAfterBattle = string.Format(TableUIString.GetUIString(828), nextCoolDay);
            _ableToNaextDonationTime.text = ableToGainGoldAfterBattle.ToString();
                
        }
    }
}
