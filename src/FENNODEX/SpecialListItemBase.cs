/*
 * List slot for one special tied to a source card. SetData stores the card, the special's table
 * number, ownership, the current slot index and whether it can be set, then SetUI draws the icon,
 * the name and the state overlays. Subclasses read this state through the protected properties and
 * add their own apply buttons. The info button sends a card carrying the special to a handler set
 * by the caller.
 */
namespace FENNODEX
{
	using System;
	using UnityEngine;

	public class SpecialListItemBase : SlotItemBase
	{
		private enum Parts
		{
			kIcon = 1,
			kName,
			kInfoButton,
			kSelectedParent,
			kDisableParent,
		}

		private const string SPECIAL_ICON_PREFIX = "special_icon_";

		// Fields /////////////////////////////////////////////////////////////
		private UISprite _iconSprite;
		private UILabel _nameLabel;
		private UIButton _infoButton;
		private GameObject _selectedParent;
		private GameObject _disableParent;

		private CardData _cardData;               // 특기를 적용하고 있는 원본 카드
		private int _specialCardTableNo;          // 장착, 부착 할 특기 이미지
		private bool _isOwn;                      // 특기를 보유했는가
		private int _specialCardSlotIndex;        // 이미 장착/부착 되어 있을 때의 slot index
		private bool _isSpecialSettingAble;       // 특기가 설정 가능한가

		private Action<int, int> _applySpecialAction;
		private Action<CardData> _infoButtonClickAction;

		/// <summary>
		/// The as cast returns null when the current slot is not a SpecialListItemBase.
		/// </summary>
		public static new SpecialListItemBase current
		{
			get { return SlotItemBase._current as SpecialListItemBase; }
		}

		protected CardData cardData
		{
			get
			{
				return _cardData;
			}
		}

		public int specialCardTableNo
		{
			get
			{
				return _specialCardTableNo;
			}
		}

		public bool isOwn
		{
			get
			{
				return _isOwn;
			}
		}

		protected int specialCardSlotIndex
		{
			get
			{
				return _specialCardSlotIndex;
			}
		}

		protected bool isSpecialSettingAble
		{
			get
			{
				return _isSpecialSettingAble;
			}
		}

		protected Action<int, int> applySpecialAction
		{
			get
			{
				return _applySpecialAction;
			}
		}

		protected override void OnInitialize()
		{
			_iconSprite = parts[(int)Parts.kIcon].GetComponent<UISprite>();
			_nameLabel = parts[(int)Parts.kName].GetComponent<UILabel>();
			_infoButton = parts[(int)Parts.kInfoButton].GetComponent<UIButton>();
			EventDelegate.Add(_infoButton.onClick, InfoButtonClick);

			_selectedParent = parts[(int)Parts.kSelectedParent];
			_disableParent = parts[(int)Parts.kDisableParent];
		}

		public void SetApplySpecialAction(Action<int, int> applySpecialAction)
		{
			_applySpecialAction = applySpecialAction;
		}

		public void SetInfoButtonAction(Action<CardData> infoButtonAction)
		{
			_infoButtonClickAction = infoButtonAction;
		}

		public void SetData(CardData cardData, int specialCardTableNo, bool isOwn, int specialCardSlotIndex, bool isSpecialSettingAble)
		{
			_cardData = cardData;
			_specialCardTableNo = specialCardTableNo;
			_isOwn = isOwn;
			_specialCardSlotIndex = specialCardSlotIndex;
			_isSpecialSettingAble = isSpecialSettingAble;

			SetUI();
		}

		protected virtual void SetUI()
		{
			QUADABEX.TableCardData TableCardData = QUADABEX.TableCard.GetData(_specialCardTableNo);
			// The table row is used without a null check, so the special number must exist in the
			// card table.
			_iconSprite.spriteName = SPECIAL_ICON_PREFIX + TableCardData.thumbnailResourceName;
			_nameLabel.text = TableCardData.name;

			_infoButton.gameObject.SetActive(_isOwn);
			// A slot index above zero shows the selected overlay; a special that is not owned
			// shows the disable overlay and hides the info button.
			_selectedParent.gameObject.SetActive(_specialCardSlotIndex > 0);
			_disableParent.gameObject.SetActive(!_isOwn);
		}

		/// <summary>
		/// Left empty here; subclasses call it and then add their own button logic.
		/// </summary>
		protected override void OnSelectSlot(bool isSelect)
		{
		}

		private void InfoButtonClick()
		{
			if (!_isOwn)
			{
				return;
			}

			// SetSpecialData is called on a new CardData built from the stored card rather than on
			// _cardData itself.
			var copyCardData = new CardData(cardData);
			copyCardData.SetSpecialData(_specialCardTableNo, 1);

			if (_infoButtonClickAction != null)
			{
				_infoButtonClickAction(copyCardData);
			}
		}
	}
}
