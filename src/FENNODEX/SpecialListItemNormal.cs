/*
 * Special list slot with a single apply button that always sends slot 1. The button row is hidden
 * on every SetUI and shown on selection only when setting is allowed, the special is owned and it
 * is not already placed.
 */
namespace FENNODEX
{
	using System.Collections.Generic;
	using UnityEngine;

	public class SpecialListItemNormal : SpecialListItemBase
	{
		private enum Buttons
		{
			kApply = 1,
		}

		private enum Parts
		{
			kButtonsParent = 10,
		}

		/// Fields ///////////////////////////////////////////////////////////
		private GameObject _buttonsParent;
		private UIButton _applyButton;

		/// Method ///////////////////////////////////////////////////////////
		protected override void OnInitialize()
		{
			base.OnInitialize();

			_buttonsParent = parts[(int)Parts.kButtonsParent];
			Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(_buttonsParent);

			_applyButton = childList[(int)Buttons.kApply].GetComponent<UIButton>();
			EventDelegate.Add(_applyButton.onClick, ApplyButtonClick);
		}


		protected override void SetUI()
		{
			base.SetUI();
			_buttonsParent.SetActive(false);
		}

		protected override void OnSelectSlot(bool isSelect)
		{
			base.OnSelectSlot(isSelect);
			if (!isSpecialSettingAble)
			{
				return;
			}

			// Example: selected, owned and at index 0 shows the buttons; index 2 keeps them
			// hidden.
			var show = isSelect && isOwn && specialCardSlotIndex <= 0;
			_buttonsParent.SetActive(show);
		}

		private void ApplyButtonClick()
		{
			if (applySpecialAction != null)
			{
				// The slot argument is always 1 for this item type.
				applySpecialAction(specialCardTableNo, 1);
			}
		}
	}
}
