/*
 * Card shown during the card purchase effect. SetData fills the frame, background, thumbnail and
 * unit-type icon from the card table row. The unit-type icon uses the first unit's flying type and
 * the origin card found through the special-card mapping. StartGainCardDirection shrinks the card
 * to nothing while moving it to a world-space target, then hides it. StartMoveCardPosition only
 * slides the card in local space.
 */
using System;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;
using BW;

namespace FENNODEX {
	//카드 구매했을 때, 연출하는 오브젝트 스크립트
	public class ShopCardBuyDirectionObject : MonoBehaviour {
		private enum Parts {
			kRoot = 1,
		}

		private enum CardParts {
			kCardFrame = 1,
			kUnitIcon = 2,
			kBackSprite = 3,
			kUnitTypeIcon = 4,
		}

		/// <summary>
		/// Combined with the lowercase rarity into names such as "ingame_Card_Frame_normal", and
		/// through the format below into "ingame_Card_Frame_normal_bg".
		/// </summary>
		private const string CARD_FRAME_PREFIX = "ingame_Card_Frame_";
		private const string CARD_BACK_NAME_FRAME = CARD_FRAME_PREFIX + "{0}_bg";

		private UISprite _cardFrameSprite;
		private UITexture _unitIconImage;
		private UISprite _cardBackSprite;
		private UISprite _unitTypeIconSprite;

		private TableCardData _cardTableData;

		private bool _isInitialize = false;

		#region Intialize, SetData

		private void Initialize() {
			if (_isInitialize) {
				return;
			}

			Dictionary<int, GameObject> partsObjectList = gameObject.GetChildList<GameObject>();
			// The card parts sit one level below the root part, so two part maps are read.
			GameObject cardObject = partsObjectList[(int)Parts.kRoot];
			Dictionary<int, GameObject> cardPartsList = cardObject.GetChildList<GameObject>();
			_cardFrameSprite = cardPartsList[(int)CardParts.kCardFrame].GetComponent<UISprite>();
			_unitIconImage = cardPartsList[(int)CardParts.kUnitIcon].GetComponent<UITexture>();
			_cardBackSprite = cardPartsList[(int)CardParts.kBackSprite].GetComponent<UISprite>();
			_unitTypeIconSprite = cardPartsList[(int)CardParts.kUnitTypeIcon].GetComponent<UISprite>();

			_isInitialize = true;
		}

		public void SetData(TableCardData cardTableData) {
			Initialize();

			_cardTableData = cardTableData;
			SetCardUI();
		}

		private void SetCardUI() {
			// A null card row returns early and leaves the previous visuals in place.
			if (_cardTableData == null) {
				return;
			}

			string rarityString = _cardTableData.rarity.ToString().ToLower();
			_cardFrameSprite.spriteName = CARD_FRAME_PREFIX + rarityString;
            _unitIconImage.mainTexture = ResourceLoader.LoadResource<Texture>(_cardTableData.thumbnailResourceRoute + _cardTableData.thumbnailResourceName, true);
			_cardBackSprite.spriteName = string.Format(CARD_BACK_NAME_FRAME, rarityString);

			TableUnitData unitTableData = TableUnit.GetData(_cardTableData.unitLinkList[0]);
			TableCustomDataManager.CardSpecialData cardSpecialData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData);
			// The special-card mapping turns this card's number into its origin card, and that
			// card's table115Link > 0 becomes the last icon argument.
			int originCardTableNo = cardSpecialData.GetOriginCardTableNoBySpecialCardTableNo(_cardTableData.no);
			int table115Link = TableCard.GetTable115Link(originCardTableNo);
			_unitTypeIconSprite.spriteName = FENNODEXUtil.GetUnitTypeIconSpriteName(_cardTableData.unitSummonType, unitTableData.flyingType, table115Link > 0);
		}
		#endregion

		#region Pivate, Protected

		public void StopDirection() {
			// Tweens are stopped before hiding, so no running move or scale keeps acting on the
			// object.
			iTween.Stop(gameObject);
			gameObject.SetActive(false);
		}
		#endregion

		#region Call from other scripts
        //StartGainCardDirection으로이동 , 크기 1->0으로 이동 계속 실행함.
		public void StartGainCardDirection(Vector3 startPosition, Vector3 targetPosition) {
			// Position and scale are reset first, so a reused object starts at full size at the
			// start point.
			transform.localPosition = startPosition;
			transform.localScale = Vector3.one;
			// Both tweens last 0.3 seconds. Scale runs in local space while the move targets a
			// world position, and when the move finishes it calls StopDirection, which hides the
			// object.
			iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "islocal", true, "time", 0.3f, "delay", 0f, "easetype", iTween.EaseType.easeInCubic));
            iTween.MoveTo(gameObject, iTween.Hash("position", targetPosition, "islocal", false, "time", 0.3f, "delay", 0f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "StopDirection"));
		}

		/// <summary>
		/// Leaves the scale as it is and has no completion callback, so the object stays visible at
		/// the target.
		/// </summary>
		public void StartMoveCardPosition(Vector3 startPosition, Vector3 targetPosition) {
			transform.localPosition = startPosition;
			iTween.MoveTo(gameObject, iTween.Hash("position", targetPosition, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInOutBack));
		}
		#endregion
	}
}
