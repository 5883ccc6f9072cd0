/*
 * Renders one reward slot in the pack result list. SetData picks a path by wealth type. Gold,
 * candy and kingdom point show a table-mapped icon and a '+' amount, using the normal rarity look.
 * Card types look up the card's origin table row and its first unit, then show the card thumbnail,
 * rarity frame, an 'x' count and a unit-type icon. Both paths go through SetBaseUI, which sets the
 * shared sprites, texture and count label. Other wealth types and a null input leave the slot as
 * it was.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;
using BW;
using Debug = QUADABEX.Debug;

namespace FENNODEX {
	public class PackOpenResultAcquireListItem : MonoBehaviour {
		private enum Parts {
			kBackgroundSprite = 0,
			kCardFrameSprite = 1,
			kIconTexture = 2,
			kUnitTypeSprite = 3,
			kAcquireCountLabel = 4,
		}

		private UISprite			_backgroundSprite	= null;
		private UISprite			_cardFrameSprite	= null;
		private UITexture			_iconTexture		= null;
		private UISprite			_unitTypeSprite		= null;
		private UILabel				_acquireCountLabel	= null;
		private bool				_isInitialize		= false;

		#region Initialize, SetData
		/// <summary>
		/// Caches the five part components once. SetData calls it before touching any of them.
		/// </summary>
		private void Initialize() {
			if (_isInitialize) {
				return;
			}

			Dictionary<int, GameObject> partObjectList = this.GetChildList<GameObject>();
			_backgroundSprite	= partObjectList[(int)Parts.kBackgroundSprite].GetComponent<UISprite>();
			_cardFrameSprite	= partObjectList[(int)Parts.kCardFrameSprite].GetComponent<UISprite>();
			_iconTexture		= partObjectList[(int)Parts.kIconTexture].GetComponent<UITexture>();
			_unitTypeSprite		= partObjectList[(int)Parts.kUnitTypeSprite].GetComponent<UISprite>();
			_acquireCountLabel	= partObjectList[(int)Parts.kAcquireCountLabel].GetComponent<UILabel>();

			_isInitialize = true;
		}

		public void SetData(PackDirectionData packDirectionData) {
			if(!_isInitialize) { Initialize(); }

			// Initialization still happens for null data, but the slot keeps whatever it showed
			// before.
			if(packDirectionData == null) { return; }

			switch(packDirectionData.wealthType) {
				case WealthType.Gold:
				case WealthType.Candy:
				case WealthType.KingdomPoint:
					SetWealthUI(packDirectionData);
					break;
				case WealthType.Card:
				case WealthType.KingdomCard:
					SetCardUI(packDirectionData);
					break;
			}
		}

		/// <summary>
		/// The rarity becomes a lowercase part of both sprite names; for example, CardRarity.Normal
		/// gives "normal". The unit type icon is hidden here, so only the card path, which turns it
		/// back on afterwards, shows it.
		/// </summary>
		private void SetBaseUI(string iconPath, int acquireQuantity, CardRarity cardRarity = CardRarity.Normal, bool isCard = false) {
			string rarityString = cardRarity.ToString().ToLower();
			_backgroundSprite.spriteName = string.Format(PJConst.CARD_BACK_NAME_FRAME, rarityString);
			_cardFrameSprite.spriteName = PJConst.CARD_FRAME_PREFIX + rarityString;
			_iconTexture.mainTexture = ResourceLoader.LoadResource<Texture>(iconPath, true);
			_unitTypeSprite.gameObject.SetActive(false);
			string acquireCount = string.Empty;
			// A zero or negative quantity shows an empty label. A card quantity of 3 shows "x3"; a
			// currency delta of 3 shows "+3".
			if(acquireQuantity > 0) {
				acquireCount = (isCard ? "x" : "+") + acquireQuantity.ToString();
			}
			_acquireCountLabel.text = acquireCount;
		}

		private void SetWealthUI(PackDirectionData packDirectionData) {
			WealthType wealthType = packDirectionData.wealthType;
			string iconPath = string.Empty;
			// A wealth type with no entry in the path map keeps an empty icon path, which is still
			// passed to the resource loader.
			if(PJConst.WEALTH_TYPE_TEXTURE_PATH.ContainsKey(wealthType)) {
				iconPath = PJConst.WEALTH_TYPE_TEXTURE_PATH[wealthType];
			}
			SetBaseUI(iconPath, packDirectionData.deltaValue);
		}

		private void SetCardUI(PackDirectionData packDirectionData) {
			CardData cardData = packDirectionData.cardData;   //가챠 결과.
			if(cardData == null) {
				Debug.LogError("[PackOpenresultAcquireListItem] SetCardUI, cardData is null");
				return;
			}

			//가챠 데이터
			TableCardData originCardTabledata = TableCard.GetData(cardData.originTableNo);   //오리진 카드 인젝스 얻어오기.

			if(originCardTabledata == null) {
				Debug.LogError("[PackOpenresultAcquireListItem] SetCardUI, originCardTabledata is null");
				return;
			}
			// Only the first unit link supplies the flying type used for the icon, so the link
			// list needs at least one entry.
			TableUnitData originUnitTableData = TableUnit.GetData(originCardTabledata.unitLinkList[0]);
			if(originUnitTableData == null) {
				Debug.LogError("[PackOpenresultAcquireListItem] SetCardUI, originUnitTableData is null");
				return;
			}

			string iconPath = originCardTabledata.thumbnailResourceRoute + originCardTabledata.thumbnailResourceName;
			SetBaseUI(iconPath, packDirectionData.gainCardQuantity, originCardTabledata.rarity, true);
			_unitTypeSprite.spriteName = FENNODEXUtil.GetUnitTypeIconSpriteName(originCardTabledata.unitSummonType, originUnitTableData.flyingType, originCardTabledata.table115Link > 0);
			_unitTypeSprite.gameObject.SetActive(true);
		}
		#endregion
	}
}
