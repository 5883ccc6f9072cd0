/*
 * Fills a booster pack summary panel: a gold range label, a total card count label and a row of
 * reusable rarity slots, each showing a rarity icon and a per-rarity count. SetData takes one or
 * more pack table numbers and caches the child widgets on first use. It then asks
 * FENNODEXUtil.GetPacksContainInfo for the combined minimum gold, maximum gold, card count and
 * per-rarity counts, and SetUI redraws everything from those cached fields. The slot lists are
 * filled once in Initialize and reused on every call, so SetUI hides all slots and re-enables only
 * the ones it fills.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
namespace FENNODEX
{
    public class BoosterPackContainInfo : MonoBehaviour
    {
        // 부스터팩 확률 아이콘에 들어가는 희귀도 스프라이트 명 앞부분
        private const string CARD_RARITY_NAME_PREFIX = "card_tier_";

        /// <summary>
        /// Values are the keys used to look up direct children in the dictionary returned by
        /// TREE.GetChildList; if a key is absent, the Dictionary indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private enum Parts
        {
            kGoldInfoLabel = 1,
            kTotalCardQuantityLabel = 2,
            kCardContainInfoParent = 3,
        }

        /// <summary>
        /// Keys into each slot's widget dictionary: the rarity sprite and the count label.
        /// </summary>
        private enum CardContainInfoObjectParts 
        {
            kCardRarityIcon = 1,
            kCardValueLabel = 2,
            
        }

        // 골드수치
        private UILabel _boosterPackGoldInfo = null;
        // 부스터 내 포함된 카드 묶음
        private UILabel _boosterPackContainTotalCardQuantity = null;
        /// <summary>
        /// Slot roots and their widget dictionaries are kept in parallel: index i in both lists
        /// refers to the same slot, and SetUI relies on that pairing.
        /// </summary>
        private List<GameObject> _boosterPackContainCardInfoObjectParentList = new List<GameObject>();
        private List<Dictionary<int, UIWidget>> _boosterPackContainCardInfoObjectPartList = new List<Dictionary<int, UIWidget>>();

        // 부스터 내 포함된 카드 정보
        private Dictionary<QUADABEX.CardRarity, int> _boosterPackContainCardRarityInfo = null;

        /// <summary>
        /// Written through out parameters by GetPacksContainInfo in SetData and read by SetUI right
        /// after.
        /// </summary>
        private int _boosterTotalMinimumGold = 0;
        private int _boosterTotalMaximumGold = 0;
        private int _boosterTotalCardQuantity = 0;

        private bool _isInitialize = false;
		
        /// <summary>
        /// The guard ensures the slot lists are filled once; a second pass would append duplicate
        /// slots and break the index pairing between the two lists.
        /// </summary>
        private void Initialize()
		{
			if (_isInitialize) 
            {
				return;
			}

            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(gameObject);
            GameObject combizeParent = null;
            Dictionary<int, GameObject> combizeParentChildList = null;

            _boosterPackGoldInfo = childList[(int)Parts.kGoldInfoLabel].GetComponent<UILabel>();
            _boosterPackContainTotalCardQuantity = childList[(int)Parts.kTotalCardQuantityLabel].GetComponent<UILabel>();
            combizeParent = childList[(int)Parts.kCardContainInfoParent];

            // Slot order follows the enumeration order of this dictionary's values, and SetUI
            // fills slots in that same order.
            combizeParentChildList = TREE.GetChildList<GameObject>(combizeParent);
            foreach (GameObject obj in combizeParentChildList.Values)
            {
                _boosterPackContainCardInfoObjectParentList.Add(obj);
                _boosterPackContainCardInfoObjectPartList.Add(TREE.GetChildList<UIWidget>(obj));
            }

			_isInitialize = true;
		}

        /// <summary>
        /// Wraps a single table number in a one-element list so both overloads share the same path.
        /// </summary>
        public void SetData(int boosterPackTableNo)
        {
            List<int> boosterPackTableNoList = new List<int>();
            boosterPackTableNoList.Add(boosterPackTableNo);
            SetData(boosterPackTableNoList);
        }
        
        public void SetData(List<int> packTableNoList)
        {
            if (!_isInitialize) 
            {
                Initialize();
            }

            // All four results arrive together through out parameters; SetUI reads them
            // immediately after, so the labels always reflect the latest call.
            FENNODEXUtil.GetPacksContainInfo(packTableNoList, out _boosterTotalMinimumGold, out _boosterTotalMaximumGold, out _boosterTotalCardQuantity, out _boosterPackContainCardRarityInfo);

            SetUI();
        }

        private void SetUI()
        {
            // Example: a minimum of 100 and a maximum of 500 show as the two formatted price
            // strings joined by " - ".
            _boosterPackGoldInfo.text = Util.StringFormat(Util.GetPriceStringFromValue(_boosterTotalMinimumGold), 
                                                            " - ",
                                                            Util.GetPriceStringFromValue(_boosterTotalMaximumGold));
            _boosterPackContainTotalCardQuantity.text = "x " + Util.GetPriceStringFromValue(_boosterTotalCardQuantity);

            int leftQuantity = 0;
            // Positive when the packs hold more rarities than there are slots; that many leading
            // entries are skipped so the rest fit. Example: 5 rarities and 3 slots give 2, so the
            // first two in enumeration order are dropped and the last three fill slots 0 to 2.
            // Zero or a negative value skips nothing and leaves the extra slots hidden.
            leftQuantity = _boosterPackContainCardRarityInfo.Count - _boosterPackContainCardInfoObjectParentList.Count;
            
            // Hide every slot first, so slots filled by an earlier call with more rarities do not
            // stay visible.
            for (int index = 0; index < _boosterPackContainCardInfoObjectParentList.Count; index++)
            {
                _boosterPackContainCardInfoObjectParentList[index].SetActive(false);
            }

            // The non-generic enumerator exposes Key and Value as object, which is why they are
            // cast back to CardRarity and int below.
            IDictionaryEnumerator containCardWithRarityInfoEnumerator = (IDictionaryEnumerator)_boosterPackContainCardRarityInfo.GetEnumerator();
            int containCardInfoObjectIndex = 0;
            QUADABEX.CardRarity tempCardRarity;
            UISprite tempSprite = null;
            UILabel tempLabel = null;

            while (containCardWithRarityInfoEnumerator.MoveNext())
            {
                if (leftQuantity > 0) 
                {
                    leftQuantity--;
                    continue;
                }

                tempCardRarity = (QUADABEX.CardRarity)containCardWithRarityInfoEnumerator.Key;

                // 등급 이미지 즉시 설정
                tempSprite = _boosterPackContainCardInfoObjectPartList[containCardInfoObjectIndex][(int)CardContainInfoObjectParts.kCardRarityIcon] as UISprite;
                // The sprite name is the prefix plus the lowercased enum name; for example, Rare
                // becomes card_tier_rare.
                tempSprite.spriteName = CARD_RARITY_NAME_PREFIX + tempCardRarity.ToString().ToLower();


                // 등급 수량 Text 설정     
                tempLabel = _boosterPackContainCardInfoObjectPartList[containCardInfoObjectIndex][(int)CardContainInfoObjectParts.kCardValueLabel] as UILabel;
                tempLabel.text = GetCardQuantityLabelText(tempCardRarity, (int)containCardWithRarityInfoEnumerator.Value);
                
                // Slots are filled from index 0 upward, so the visible slots always form a
                // contiguous run at the start of the row.
                _boosterPackContainCardInfoObjectParentList[containCardInfoObjectIndex].SetActive(true);
                containCardInfoObjectIndex++;
            }
        }

        /// <summary>
        /// Picks one UI string table entry per rarity and formats the count into it as argument 0.
        /// A rarity outside the five listed cases leaves the format string empty, so the result is
        /// an empty string.
        /// </summary>
        private string GetCardQuantityLabelText(QUADABEX.CardRarity rarity, int quantity)
        {
            string text = string.Empty;
            string uiString = string.Empty;

            switch (rarity)
            {
                case QUADABEX.CardRarity.Normal:
                    uiString = QUADABEX.TableUIString.GetUIString(6);
                    break;
                case QUADABEX.CardRarity.Rare:
                    uiString = QUADABEX.TableUIString.GetUIString(7);
                    break;
                case QUADABEX.CardRarity.Unique:
                    uiString = QUADABEX.TableUIString.GetUIString(8);
                    break;
                case QUADABEX.CardRarity.Hero:
                    uiString = QUADABEX.TableUIString.GetUIString(9);
                    break;
                case QUADABEX.CardRarity.Legend:
                    uiString = QUADABEX.TableUIString.GetUIString(10);
                    break;
            }
            text = string.Format(uiString, quantity);

            return text;
        }
    }
}
