/*
 * Special list slot with one apply button per target slot, keyed by the integer keys of the button
 * grid's children. At init each button is bound to ApplyButtonClick with its key. On selection
 * only the buttons for slots the card has, other than the special's current slot, are shown.
 */
namespace FENNODEX
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class SpecialListItemSlotSpecial : SpecialListItemBase
	{
		private enum Parts
		{
			kButtonsParent = 10,
		}

		/// Fields ///////////////////////////////////////////////////////////
		private UIGrid _buttonsParentGrid;
		private Dictionary<int, UIButton> _buttonsDictionary;

		/// Method ///////////////////////////////////////////////////////////
		protected override void OnInitialize()
		{
			base.OnInitialize();

			_buttonsParentGrid = parts[(int)Parts.kButtonsParent].GetComponent<UIGrid>();
			_buttonsDictionary = TREE.GetChildList<UIButton>(_buttonsParentGrid.gameObject);

			IDictionaryEnumerator dc = _buttonsDictionary.GetEnumerator();
			int slotIndex = 0;
			UIButton button = null;
			while (dc.MoveNext())
			{
				slotIndex = (int)dc.Key;
				button = dc.Value as UIButton;

				// The handler is named by string, so renaming ApplyButtonClick requires changing
				// this string too.
				var eventDelegate = UI.MakeEventDelegate(this, "ApplyButtonClick", slotIndex);
				EventDelegate.Add(button.onClick, eventDelegate);
			}
		}

		protected override void SetUI()
		{
			base.SetUI();
			_buttonsParentGrid.gameObject.SetActive(false);
		}

		protected override void OnSelectSlot(bool isSelect)
		{
			base.OnSelectSlot(isSelect);
			if (!isSpecialSettingAble)
			{
				return;
			}

			var show = isSelect && isOwn && specialCardSlotIndex <= 0;
			_buttonsParentGrid.gameObject.SetActive(show);

			if (show)
			{
				IDictionaryEnumerator dc = _buttonsDictionary.GetEnumerator();
				int slotIndex = 0;
				var isActive = false;
				UIButton button = null;
				while (dc.MoveNext())
				{
					slotIndex = (int)dc.Key;
					// Example: slotCount 2, buttons keyed 1 to 3, current index 0 gives buttons 1
					// and 2 shown and 3 hidden.
					isActive = cardData.slotCount >= slotIndex && slotIndex != specialCardSlotIndex;
					button = dc.Value as UIButton;
					button.gameObject.SetActive(isActive);
				}
				// Re-lays out the grid so the visible buttons close up.
				_buttonsParentGrid.Reposition();
			}
		}

		private void ApplyButtonClick(int slotIndex)
		{
			if (applySpecialAction != null)
			{
				applySpecialAction(specialCardTableNo, slotIndex);
			}
		}
	}
}
