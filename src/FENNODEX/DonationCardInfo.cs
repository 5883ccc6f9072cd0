/*
 * Displays one donation card entry: a rarity icon, a quantity and an optional "or" label. The
 * first SetData call caches the numbered child widgets lazily, and later calls reuse them.
 */
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class DonationCardInfo : MonoBehaviour 
    {
        private enum Parts
        {
            kCardRarity = 1,
            kQuantity = 2,
            kOrImage = 3,
        }

        private const string CARD_RARITY_NAME_PREFIX = "card_tier_";

        UISprite _cardRarity = null;
        UILabel _quantity = null;
        UILabel _orLabel = null;

        bool _isInitialize = false;

        private void Initialize()
        {
            var childDictionary = TREE.GetChildList<GameObject>(gameObject);

            _cardRarity = childDictionary[(int)Parts.kCardRarity].GetComponent<UISprite>();
            _quantity = childDictionary[(int)Parts.kQuantity].GetComponent<UILabel>();
            _orLabel = childDictionary[(int)Parts.kOrImage].GetComponent<UILabel>();
            // The or label starts hidden; SetData then shows it only when isPrev is true.
            _orLabel.gameObject.SetActive(false);

            _isInitialize = true;
        }

        public void SetData(CardRarity rarity, int quantity, bool isPrev)
        {
            if (false == _isInitialize)
            {
                Initialize();
            }

            // The sprite name is the prefix plus the lowercased enum name. Example: a value named
            // Epic would give "card_tier_epic".
            _cardRarity.spriteName = CARD_RARITY_NAME_PREFIX + rarity.ToString().ToLower();
            _quantity.text = "x" + quantity.ToString();
            _orLabel.gameObject.SetActive(isPrev);
        }
    }
}
