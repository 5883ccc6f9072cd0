/*
 * Shows a card's special slots as two character buttons, main and sub, plus a change button inside
 * the special info popup. Initailize wraps the main and sub child objects in SlotSpecialButton
 * helpers that share one click handler. SetUI then locks or fills those buttons from
 * currentCardData.slotCount and the card's transformation data. A click on a locked slot calls
 * extendSlotAction. The change button, shown only when both slots hold a card, passes the sub
 * slot's table number to applySpecialAction.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
	public class CardSpecialInfoPopupAddonSlotSpecial : CardSpecialInfoPopupAddonBase 
	{
		/// <summary>
		/// Values are keys into the inherited parts dictionary, which maps child indices to the
		/// popup's child objects.
		/// </summary>
		private enum Parts
		{
			kMainCharacterButton = 10,
			kSubCharacterButton = 11,
			kChangeButton = 12,
		}
		
		private const string SPECIAL_LIST_ITEM_PATH = "ListItem/SpecialListItemSlotSpecial";

		/// <summary>
		/// Wraps one slot's button object, meaning its icon sprite, name label and lock overlay. It
		/// forwards clicks to a single callback with itself as the argument, so one handler can
		/// serve both the main and sub slots.
		/// </summary>
		private class SlotSpecialButton
		{
			private enum Parts
			{
				kCharacterIcon = 1,
				kNameLabel = 2,
				kLock = 10,
			}

			private const string SPECIAL_ICON_PREFIX = "special_icon_";
			private const string SLOT_EMPTY = "special_slot_empty";

			private UIButton _rootButton;
			private UISprite _characterIconSprite;
			private UILabel _nameLabel;
			private GameObject _lockObject;

			private int _specialCardTableNo;
			private bool _isLock;
			private System.Action<SlotSpecialButton> _buttonClickAction;

			public SlotSpecialButton (GameObject rootObject)
			{
				this._rootButton = rootObject.GetComponent<UIButton> ();
				EventDelegate.Add (this._rootButton.onClick, new EventDelegate.Callback (this.ButtonClick));

				// Keys come from the nested Parts enum, so the prefab's children must carry these
				// indices; the Dictionary indexer throws if a key is absent.
				Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject> (rootObject);
				this._characterIconSprite = parts [(int)Parts.kCharacterIcon].GetComponent<UISprite> ();
				this._nameLabel = parts [(int)Parts.kNameLabel].GetComponent<UILabel> ();
				this._lockObject = parts [(int)Parts.kLock];
			}

			public int specialCardTableNo { get { return this._specialCardTableNo; } }
			public bool isLock { get { return this._isLock; } }

			/// <summary>
			/// A number of zero or less shows the empty-slot sprite and UI string 699. A positive
			/// number shows the card's thumbnail under the icon prefix and the card's name. The
			/// number is stored before the lookup, so when the card table has no entry the method
			/// returns with the number updated but the sprite and label left as they were.
			/// </summary>
			public void SetUp (int specialCardTableNo)
			{
				this._specialCardTableNo = specialCardTableNo;
				string characterIconSpriteName = SLOT_EMPTY;
				string nameString = QUADABEX.TableUIString.GetUIString (699);

				if (this._specialCardTableNo > 0) {
					QUADABEX.TableCardData cardTableData = QUADABEX.TableCard.GetData (this._specialCardTableNo);
					if (cardTableData == null) {
						QUADABEX.Debug.LogErrorWithAdditionalData ("[SlotSpecialButton] SetUp, cardTableData is null. _specialCardTableNo= ", this._specialCardTableNo);
						return;
					}
					characterIconSpriteName = SPECIAL_ICON_PREFIX + cardTableData.thumbnailResourceName;
					nameString = cardTableData.name;
				}

				this._characterIconSprite.spriteName = characterIconSpriteName;
				this._nameLabel.text = nameString;
			}

			public void SetButtonClickAction (System.Action<SlotSpecialButton> action)
			{
				this._buttonClickAction = action;
			}

			/// <summary>
			/// Locking hides the icon and label and shows the lock overlay, and unlocking does the
			/// reverse; the stored table number is not touched.
			/// </summary>
			public void SetLock (bool isLock)
			{
				this._isLock = isLock;

				this._characterIconSprite.gameObject.SetActive (this._isLock == false);
				this._nameLabel.gameObject.SetActive (this._isLock == false);
				this._lockObject.SetActive (this._isLock);
			}

			private void ButtonClick ()
			{
				if (this._buttonClickAction != null) {
					this._buttonClickAction (this);
				}
			}
		}

		private SlotSpecialButton _mainCharacterButton;
		private SlotSpecialButton _subCharacterButton;
		private UIButton _changeButton;

		public override void Initailize ()
		{
			base.Initailize ();
			
			this._mainCharacterButton = new SlotSpecialButton (this.parts [(int)Parts.kMainCharacterButton]);
			this._mainCharacterButton.SetButtonClickAction (this.CharacterButtonClick);
			this._subCharacterButton = new SlotSpecialButton (this.parts [(int)Parts.kSubCharacterButton]);
			this._subCharacterButton.SetButtonClickAction (this.CharacterButtonClick);

			this._changeButton = this.parts [(int)Parts.kChangeButton].GetComponent<UIButton>();
			EventDelegate.Add (this._changeButton.onClick, this.ChangeButtonClick);
		}

		protected override SpecialListItemBase CreateSpecialListItem ()
		{
			GameObject listItem = QUADABEX.ResourceLoader.CreatePrefab (SPECIAL_LIST_ITEM_PATH, this.scrollListGrid.transform, false);
			SpecialListItemBase specialListItemSlotSpecial = listItem.GetComponent<SpecialListItemBase> ();
			return specialListItemSlotSpecial;
		}

		/// <summary>
		/// Slot count decides what is shown. A count of 0 locks both buttons, and 1 unlocks only
		/// main with the card's own table number. A count of 2 or more also unlocks sub with the
		/// transformation's subTableNo, or 0 (the empty slot) when there is no transformation data.
		/// A locked button skips SetUp, so it keeps whatever number it held before.
		/// </summary>
		protected override void SetUI ()
		{
			base.SetUI ();

			bool isLock = false;

			// main
			isLock = this.currentCardData.slotCount <= 0;
			this._mainCharacterButton.SetLock (isLock);
			if (isLock == false) {
				this._mainCharacterButton.SetUp (this.currentCardData.tableNo);
			}

			// sub
			isLock = this.currentCardData.slotCount <= 1;
			this._subCharacterButton.SetLock (isLock);
			if (isLock == false) {
				TransformationData transformationData = this.currentCardData.transformationData;
				int cardNo = 0;
				if (transformationData != null) {
					cardNo = transformationData.subTableNo;
				}
				this._subCharacterButton.SetUp (cardNo);
			}

			// change button
			bool isChangeButtonActive = this.currentCardData.slotCount >= 2 && this._mainCharacterButton.specialCardTableNo > 0 && this._subCharacterButton.specialCardTableNo > 0;
			this._changeButton.gameObject.SetActive (isChangeButtonActive);
		}

		protected override void SetSpecialListItem ()
		{
			base.SetSpecialListItem ();
		}

		protected override void SlotClickEvent ()
		{
			base.SlotClickEvent ();
		}

		/// <summary>
		/// Only a locked slot reacts, by asking for slots to be extended; a click on an unlocked
		/// slot does nothing here.
		/// </summary>
		private void CharacterButtonClick (SlotSpecialButton slotSpecialButton)
		{
			if (slotSpecialButton.isLock == false) {
				return;
			}

			this.extendSlotAction ();
		}

		/// <summary>
		/// Repeats the visibility checks from SetUI, and each failed check shows the same toast and
		/// logs an error. Otherwise it applies the sub slot's card through applySpecialAction, with
		/// 1 as the second argument.
		/// </summary>
		private void ChangeButtonClick ()
		{
			if (this.currentCardData.slotCount < 2) {
				QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage (QUADABEX.TableUIString.GetUIString (405), 0.75f, 0f);
				QUADABEX.Debug.LogError ("[CardSpecialInfoPopupAddonSlotSpecial] ChangeButtonClick, currentCardData.slotCount < 2");
				return;
			}

			int mainCharacterSpecialCardTableNo = this._mainCharacterButton.specialCardTableNo;
			int subCharacterSpecialCardTableNo = this._subCharacterButton.specialCardTableNo;
			if (mainCharacterSpecialCardTableNo <= 0) {
				QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage (QUADABEX.TableUIString.GetUIString (405), 0.75f, 0f);
				QUADABEX.Debug.LogError ("[CardSpecialInfoPopupAddonSlotSpecial] ChangeButtonClick, mainCharacterSpecialCardTableNo <= 0");
				return;
			}

			if (subCharacterSpecialCardTableNo <= 0) {
				QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage (QUADABEX.TableUIString.GetUIString (405), 0.75f, 0f);
				QUADABEX.Debug.LogError ("[CardSpecialInfoPopupAddonSlotSpecial] ChangeButtonClick, subCharacterSpecialCardTableNo <= 0");
				return;
			}

			if (this.applySpecialAction != null) {
				this.applySpecialAction (subCharacterSpecialCardTableNo, 1);
			}
		}
	}
}
