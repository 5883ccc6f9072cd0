/*
 * Shows an item's base card next to its special card as two clickable card previews. Initialize
 * builds a CardInfoUnit for each part and gives each its own click handler. SetData takes the
 * first Card entry and the first Special entry in the item list and reads their wealthValue as
 * card table numbers, then SetUI loads both. Clicking a preview opens the card info popup for that
 * preview's card data.
 */
namespace FENNODEX
{
	using System.Collections.Generic;
	using UnityEngine;

	public class ShopSpecialItemAddonSpecialCard : ShopSpecialItemAddonBase
	{
		/// <summary>
		/// One preview slot: a SummonCard prefab spawned under child 1 and a name label at child 2.
		/// </summary>
		private class CardInfoUnit
		{
			private enum CardInfoParts
			{
				kCardParent = 1,
				kNameLabel,
			}

			// Constants ////////////////////////////////////////////////////////
			private string INGAME_CARD_PATH = "UIUnitCard/SummonCard";

			// Fields ///////////////////////////////////////////////////////////
			private GameObject _rootObject;

			private InGameCard _ingameCard;
			private UILabel _cardNameLabel;

			private System.Action _cardClickAction;

			// Constructor //////////////////////////////////////////////////////
			public CardInfoUnit(GameObject rootObject_)
			{
				_rootObject = rootObject_;

				Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(_rootObject);

				GameObject parentGameObject = null;
				Dictionary<int, GameObject> cardChildList = null;
				cardChildList = TREE.GetChildList<GameObject>(_rootObject);
				parentGameObject = cardChildList[(int)CardInfoParts.kCardParent];

				// The card prefab is created once, in the constructor, and reused by every later
				// SetCard call.
				_ingameCard = QUADABEX.ResourceLoader.CreatePrefab(INGAME_CARD_PATH, parentGameObject.transform, false).GetComponent<InGameCard>();

				_cardNameLabel = cardChildList[(int)CardInfoParts.kNameLabel].GetComponent<UILabel>();
			}

			// Properties ///////////////////////////////////////////////////////
			public InGameCard inGameCard
			{
				get
				{
					return _ingameCard;
				}
			}

			// Methods //////////////////////////////////////////////////////////
			public void SetCardClickAction(System.Action action)
			{
				_cardClickAction = action;
			}

			public void SetCard(int cardTableNo)
			{
				QUADABEX.TableCardData cardTableData = QUADABEX.TableCard.GetData(cardTableNo);
				// A table number with no card row hides the whole unit and skips the setup below.
				_rootObject.SetActive(cardTableData != null);

				if (cardTableData == null)
				{
					return;
				}

				// The preview is a new CardData built from the table number, not the user's own
				// copy of the card.
				CardData cardData = new CardData(0UL, cardTableNo, 1, 1, 0);

				// Passes the unit's own relay, so the outer handler can still be replaced through
				// SetCardClickAction after the card is set.
				_ingameCard.SetData(cardData, CardClickAction);
				_cardNameLabel.text = cardTableData.name;
			}

			private void CardClickAction()
			{
				// A click that comes before any handler is set does nothing.
				if (_cardClickAction != null)
				{
					_cardClickAction();
				}
			}
		}

		private enum Parts
		{
			kOriginCard = 1,
			kSpecialCard,
		}

		// Fields /////////////////////////////////////////////////////////////
		private CardInfoUnit _originCardInfo;
		private CardInfoUnit _specialCardInfo;

		private int _originCardTableNo;
		private int _specialCardTableNo;

		/// Method ///////////////////////////////////////////////////////////
		public override void Initialize()
		{
			base.Initialize();

			_originCardInfo = new CardInfoUnit(parts[(int)Parts.kOriginCard]);
			_originCardInfo.SetCardClickAction(OriginCardClickAction);

			_specialCardInfo = new CardInfoUnit(parts[(int)Parts.kSpecialCard]);
			_specialCardInfo.SetCardClickAction(SpecialCardClickAction);
		}

		public override void SetData(QUADABEX.TableShopItemPackData shopItemPackTableData)
		{
			base.SetData(shopItemPackTableData);

			// Zero also serves as the "not found yet" marker checked in the loop below.
			_originCardTableNo = 0;
			_specialCardTableNo = 0;

			ShopItemInfoData shopItemData = null;
			for (int i = 0, count = shopItemInfoDataList.Count; i < count; i++)
			{
				shopItemData = shopItemInfoDataList[i];

				// Only the first Card entry counts; for example, entries with values 101 and 205
				// keep 101 and log one error.
				if (shopItemData.wealthType == QUADABEX.WealthType.Card)
				{
					if (_originCardTableNo != 0)
					{
						QUADABEX.Debug.LogErrorWithAdditionalData("[ShopSpecialItemAddonSpecialCard] SetData, _originCardTableNo is already set. shopItemPackTableNo= ", shopItemPackTableData.no);
						continue;
					}
					// For these two wealth types, wealthValue holds a card table number rather
					// than an amount.
					_originCardTableNo = shopItemData.shopItemTableData.wealthValue;
				}
				// This is a separate if, not an else; because the two types differ, at most one
				// branch runs for each entry.
				if (shopItemData.wealthType == QUADABEX.WealthType.Special)
				{
					if (_specialCardTableNo != 0)
					{
						QUADABEX.Debug.LogErrorWithAdditionalData("[ShopSpecialItemAddonSpecialCard] SetData, _specialCardTableNo is already set. shopItemPackTableNo= ", shopItemPackTableData.no);
						continue;
					}

					_specialCardTableNo = shopItemData.shopItemTableData.wealthValue;
				}
			}

			SetUI();
		}

		public override void SetUI()
		{
			_originCardInfo.SetCard(_originCardTableNo);
			_specialCardInfo.SetCard(_specialCardTableNo);
		}

		private void OriginCardClickAction()
		{
			var ingameCard = _originCardInfo.inGameCard;
			if (ingameCard == null)
			{
				return;
			}
			// Uses the card data that SetCard gave the InGameCard.
			OpenCardInfoPopup(ingameCard.cardData);
		}

		private void SpecialCardClickAction()
		{
			var ingameCard = _specialCardInfo.inGameCard;
			if (ingameCard == null)
			{
				return;
			}
			OpenCardInfoPopup(ingameCard.cardData);
		}

		private void OpenCardInfoPopup(CardData cardData)
		{
			if (cardData == null)
			{
				return;
			}
			// Opens the button-less variant of the card info popup with no item type.
			var popup = QUADABEX.PopupBase.GetPopup<UserCardInfoPopup>(QUADABEX.UIPopupNo.kUserCardInfoPopupWithoutButton);
			popup.OpenDefaultPopup();
			popup.SetData(cardData, DeckInfoItem.CardInfoItemType.kNone);
		}
	}
}
