/*
 * Shows one card's unit details in a popup and passes its button clicks to callbacks the caller
 * supplies. OnInitialize finds every child widget once by fixed numeric keys. SetData then stores
 * the card, looks up its table rows and resets the upgrade fields, and SetUI pushes all of it onto
 * the widgets. Any upgrade cost, exp or flags set between those two calls are what SetUI shows,
 * and SetUI ends by letting the subclass choose its buttons. The upgrade flags decide which stats
 * get a next-level preview, whether the exp label shows, and what the upgrade button does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
	public abstract class CardInfoPopupBase : PopupBase
	{
		/// <summary>
		/// Keys for GetPart and the inherited parts lookup; the values are sparse, and only these
		/// keys are ever read.
		/// </summary>
		private enum Parts
		{
			kCardInfoItemParent = 1,
			kUnitName = 3,
			kUnitInfo = 4,
			kButtons = 5,
            kExp = 6,
		}


		/// <summary>
		/// Keys into the child dictionary that TREE.GetChildList builds from the unit info object;
		/// OnInitialize indexes it directly, so a missing key throws from the dictionary indexer.
		/// </summary>
		private enum UnitInfoParts
		{
			kLogo = 0,
			kRarityLabel = 1,
			kRarityBackground = 2,
			kTypeLabel = 3,
			kUnitStory  = 4,
			kStatInfo = 5,
			kSpecialType  = 6,
			kSkillInfo  = 7,
			kMinionStatInfoParent  = 10,
		}

		private enum SkillInfoPart
		{
			Icon = 1,
			NameLabel = 2,
			DescLabel = 3,
		}

		/// <summary>
		/// Protected so subclasses can pass these to SetButtonActive; each value is a key in
		/// _buttonsDictionary.
		/// </summary>
		protected enum Buttons
		{
			kSpecialButton = 1,
			kUpgradeButton = 10,
			kUpgradeDisableButton = 11,
			kUseButton = 20,
		}

		private enum UpgradeButtonParts
		{
			kCostLabel = 1,
			kUpgradeBlock = 2,
		}

		private enum ExpParts
		{
			kIcon = 1,
		}

		/// <summary>
		/// SetUI appends the lower-cased rarity enum name to this prefix to build the background
		/// sprite name.
		/// </summary>
		private const string UNIT_RARITY_BACKGROUND = "battle_deck_info_bg_";

		/// <summary>
		/// _gainExpIcon is assigned in OnInitialize only when the popup has a buttons part.
		/// </summary>
		public UnityEngine.Transform expIconTransform
		{
			get
			{
				return _gainExpIcon.transform;
			}
		}

		protected GameObject _cardInfoItemParent;
		protected CardInfoItem _cardInfoItem;
		private UILabel _unitName;
		private GameObject _buttonsParent;
		private Dictionary<int, UIButton> _buttonsDictionary;
		private UIGrid _buttonsParentGrid;
		private UILabel _gainEXPLabel;
        private UISprite _gainExpIcon;
		private UISprite _ipLogo;
		private UILabel _unitRarityLabel;
		private UISprite _unitRarityBackground;
		private UILabel _unitTypeLabel;
		private UILabel _unitSpecialTypeLabel;
		private GameObject _skillInfoParent;
		private UITexture _skillIcon;
		private UILabel _skillName;
		private UILabel _skillDesc;
		private GameObject _storyDescObj;
		private UILabel _storyDescLabel;
		private UIButton _storyDescBtn;
		private GameObject _unitStatInfoParent;
		private Dictionary<int, CardInfoSingleStatItem> _unitStatInfoDic;
		private MinionStatInfo _unitMinionStatInfo;

		private UILabel _upgradeCostLabel;
		private GameObject _upgradeBlock;

		private CardData _cardData;
		private TableCardData _originCardTabledata;
		private TableCardData _cardTableData;

		private TableUnitData _baseUnitTableData;
		private TableCardInfoControlData _cardInfoData;
		private TableUnitStatData _unitStatTableData;
		private TableUnitStatData _nextLevelUnitStatTableData;

		/// <summary>
		/// Zero-based level (card level minus one), used to index the stat link list.
		/// </summary>
		private int _cardTableLevel;
		protected WealthType _nextUpgradeCostWealth;
		/// <summary>
		/// The upgrade fields are protected for subclasses to fill between SetData and SetUI;
		/// SetData resets the cost, exp and both possibility flags.
		/// </summary>
		protected int _nextLevelUpgradeCost;
		protected int _nextLevelExp;
		protected int _gainExp;
		protected bool _isPossibleToUpgradeNextLevel;
		protected bool _isPossibleToUpgrade;

		/// <summary>
		/// SetData does not reset these two, so they keep whatever value they were last given.
		/// </summary>
		protected bool _isExpEnoughToUpgrade;
		protected bool _isWhealthEnoughToUpgrade;

		/// <summary>
		/// Set by SetAction; any of them may be null, in which case the matching click does nothing
		/// more.
		/// </summary>
		private Action<CardData> _deckSettingButtonClickAction;
		private Action<CardData> _cardUpgradeButtonClickAction;
		private Action<CardData> _specialButtonClickAction;

		protected CardData cardData
		{
			get
			{
				return _cardData;
			}
		}

		protected TableCardData originCardTableData
		{
			get
			{
				return _originCardTabledata;
			}
		}

		protected TableCardData cardTableData
		{
			get
			{
				return _cardTableData;
			}
		}


		public TableUnitData baseUnitTableData
		{
			get
			{
				return _baseUnitTableData;
			}
		}

		public TableCardInfoControlData cardInfoData
		{
			get
			{
				return _cardInfoData;
			}
		}

		protected int cardTableLevel
		{
			get
			{
				return _cardTableLevel;
			}
		}

		protected override void OnInitialize()
		{
			_cardInfoItemParent = GetPart<GameObject>(Parts.kCardInfoItemParent);
			// Called right after the item parent is fetched and before any other part, so the
			// subclass's item exists before SetData uses _cardInfoItem.
			SetCardInfoItem();

			_unitName = GetPart<UILabel>(Parts.kUnitName);

			GameObject unitInfoParent = parts[(int)Parts.kUnitInfo];
			Dictionary<int, GameObject> unitInfoObjechDic = TREE.GetChildList<GameObject>(unitInfoParent);
			_ipLogo = unitInfoObjechDic[(int)UnitInfoParts.kLogo].GetComponent<UISprite>();
			_unitRarityLabel = unitInfoObjechDic[(int)UnitInfoParts.kRarityLabel].GetComponent<UILabel>();
			_unitRarityBackground = unitInfoObjechDic[(int)UnitInfoParts.kRarityBackground].GetComponent<UISprite>();
			_unitTypeLabel = unitInfoObjechDic[(int)UnitInfoParts.kTypeLabel].GetComponent<UILabel>();
			_unitSpecialTypeLabel = unitInfoObjechDic[(int)UnitInfoParts.kSpecialType].GetComponent<UILabel>();

			_skillInfoParent = unitInfoObjechDic[(int)UnitInfoParts.kSkillInfo];
			Dictionary<int, GameObject> skillInfoPartDictionaryObjectDic = TREE.GetChildList<GameObject>(_skillInfoParent);
			_skillIcon = skillInfoPartDictionaryObjectDic[(int)SkillInfoPart.Icon].GetComponent<UITexture>();
			_skillName = skillInfoPartDictionaryObjectDic[(int)SkillInfoPart.NameLabel].GetComponent<UILabel>();
			_skillDesc = skillInfoPartDictionaryObjectDic[(int)SkillInfoPart.DescLabel].GetComponent<UILabel>();

			// A second child list of the same unit info object; the story panel, stat rows and
			// minion stat panel come from it.
			Dictionary<int, GameObject> storyDescPartDic = TREE.GetChildList<GameObject>(unitInfoParent);
			_storyDescObj = storyDescPartDic[(int)UnitInfoParts.kUnitStory];
			_storyDescBtn = _storyDescObj.GetComponent<UIButton>();
			// Tapping the story panel hides it again; tapping the card slot (wired in SetData)
			// shows it.
			EventDelegate.Add(_storyDescBtn.onClick, CloseStoryDesc);
			_storyDescLabel = _storyDescObj.GetComponentInChildren<UILabel>();
			_unitStatInfoParent = storyDescPartDic[(int)UnitInfoParts.kStatInfo];
			_unitStatInfoDic = TREE.GetChildList<CardInfoSingleStatItem>(_unitStatInfoParent);

			GameObject minionStatInfoParent = storyDescPartDic[(int)UnitInfoParts.kMinionStatInfoParent];
			// Activated first because GetComponentInChildren without includeInactive skips
			// inactive objects.
			minionStatInfoParent.SetActive(true);
			_unitMinionStatInfo = minionStatInfoParent.GetComponentInChildren<MinionStatInfo>();
			_unitMinionStatInfo.Initialize();

			// Each stat row's info button opens the one shared minion stat panel.
			IDictionaryEnumerator enumerator = _unitStatInfoDic.GetEnumerator();
			CardInfoSingleStatItem cardInfoSingleStatItem;
			while (enumerator.MoveNext())
			{
				cardInfoSingleStatItem = enumerator.Value as CardInfoSingleStatItem;
				cardInfoSingleStatItem.SetInfoButtonClickAction(_unitMinionStatInfo.DisplayInfo);
			}



			_buttonsParent = GetPart<GameObject>(Parts.kButtons);

			// Popups without a buttons part stop here and leave the exp label, buttons and upgrade
			// widgets null; SetUI, SetButtonActive and SetUpgradeBlockActive check for that.
			if (_buttonsParent == null)
			{
				return;
			}

			_gainEXPLabel = GetPart<UILabel>(Parts.kExp);

			Dictionary<int, GameObject> expObjDic = TREE.GetChildList<GameObject>(_gainEXPLabel.gameObject);
            _gainExpIcon = expObjDic[(int)ExpParts.kIcon].GetComponent<UISprite>();

			_buttonsParentGrid = _buttonsParent.GetComponent<UIGrid>();
			_buttonsDictionary = TREE.GetChildList<UIButton>(_buttonsParent);




			// All four button keys must be present among the children, or the indexer throws.
			EventDelegate.Add(_buttonsDictionary[(int)Buttons.kSpecialButton].onClick, SpecialButtonClick);
			EventDelegate.Add(_buttonsDictionary[(int)Buttons.kUpgradeButton].onClick, UpgradeButtonClick);
			EventDelegate.Add(_buttonsDictionary[(int)Buttons.kUpgradeDisableButton].onClick, UpgradeDisableButtonClick);
			EventDelegate.Add(_buttonsDictionary[(int)Buttons.kUseButton].onClick, UseButtonClick);
			


			// The cost label and the block overlay are children of the upgrade button itself.
			GameObject upgradeButtonParentobject = _buttonsDictionary[(int)Buttons.kUpgradeButton].gameObject;
			Dictionary<int, GameObject> upgradeButtonPartDictionary = TREE.GetChildList<GameObject>(upgradeButtonParentobject);
			
			_upgradeCostLabel = upgradeButtonPartDictionary[(int)UpgradeButtonParts.kCostLabel].GetComponent<UILabel>();
			_upgradeBlock = upgradeButtonPartDictionary[(int)UpgradeButtonParts.kUpgradeBlock];
		}

		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
		}

		public override void ClosePopup()
		{
			base.ClosePopup();
		}

		/// <summary>
		/// Replaces all three callbacks; an omitted argument clears the earlier callback to null.
		/// </summary>
		public void SetAction(Action<CardData> deckSettingButtonClickAction = null, Action<CardData> cardUpgradeButtonClickAction = null, Action<CardData> specialButtonClickAction = null)
		{
			_deckSettingButtonClickAction = deckSettingButtonClickAction;
			_cardUpgradeButtonClickAction = cardUpgradeButtonClickAction;
			_specialButtonClickAction = specialButtonClickAction;
		}

		/// <summary>
		/// Derives the zero-based table level and the current and next stat rows. For example,
		/// level 3 gives index 2; with three stat links, the current row is link 2 and the
		/// next-level row is null, because 3 is not less than 3.
		/// </summary>
		protected virtual void SetData(CardData cardData)
		{
			_cardData = cardData;

			_ipLogo.spriteName = FENNODEXUtil.GetIPTypeLogoSpriteName(cardData.cardTableData.iPType);

			_cardTableLevel = _cardData.level - 1;

			// The origin row comes from originTableNo and is kept apart from the card's own table
			// row.
			_originCardTabledata = TableCard.GetData(_cardData.originTableNo);
			_cardTableData = _cardData.cardTableData;
			_cardInfoData = TableCardInfoControl.GetData(_cardTableData.unitInfo);
			_baseUnitTableData = TableUnit.GetData(_cardInfoData.baseDataUnit);


			TableUnitStatControlData statControlData = TableUnitStatControl.GetData(_cardInfoData.baseStat);

			// A level past the end of the link list gives a null stat row instead of an
			// out-of-range index.
			if (_cardTableLevel < statControlData.statTableLinkList.Count)
			{
				_unitStatTableData = TableUnitStat.GetData(statControlData.statTableLinkList[_cardTableLevel]);

			}
			else
			{
				_unitStatTableData = null;
			}

			if (_cardTableLevel + 1 < statControlData.statTableLinkList.Count)
			{
				_nextLevelUnitStatTableData = TableUnitStat.GetData(statControlData.statTableLinkList[_cardTableLevel + 1]);

			}
			else
			{
				_nextLevelUnitStatTableData = null;
			}


			// Reset so that a previous card's upgrade values reach SetUI only if they are set
			// again.
			_nextUpgradeCostWealth = WealthType.NONE;
			_nextLevelUpgradeCost = 0;
			_nextLevelExp = 0;
			_gainExp = 0;
			_isPossibleToUpgradeNextLevel = false;
			_isPossibleToUpgrade = false;

			_cardInfoItem.SetSlotEventDelegate(new EventDelegate(OpenStoryDesc));
			
		}

		protected virtual void SetUI()
		{
			// UI string 462 is formatted with the level first and the name second.
			_unitName.text = string.Format(TableUIString.GetUIString(462), _cardData.level, _cardTableData.name);
            _unitRarityLabel.text = FENNODEXUtil.GetCardRarityName(_cardTableData.rarity);
			_unitRarityBackground.spriteName = UNIT_RARITY_BACKGROUND + _cardTableData.rarity.ToString().ToLower();
			_unitTypeLabel.text = FENNODEXUtil.GetCardTypeName(_cardTableData.unitSummonType);
			_unitSpecialTypeLabel.text = _cardTableData.unitFeature;

			// The skill section shows only when a skill icon resource name exists; the texture
			// path is the route followed by that name.
			if (FENNODEXUtil.HasStringValue(_cardData.cardTableData.skillIconlResourceName))
			{
				_skillInfoParent.SetActive(true);

				_skillIcon.mainTexture = ResourceLoader.LoadResource<Texture>(_cardData.cardTableData.skillIconRoute + _cardData.cardTableData.skillIconlResourceName);

				_skillName.text = _cardData.cardTableData.skillName;
				_skillDesc.text = _cardData.cardTableData.skillDescription;
			}
			else
			{
				_skillInfoParent.SetActive(false);
			}


			_storyDescLabel.text = _cardTableData.simpleDescription;
			// The story panel starts hidden on each refresh.
			_storyDescObj.SetActive(false);



			// The next-level stat row is passed only when both an upgrade is possible and the exp
			// is enough; otherwise rows get null.
			TableUnitStatData upgradeTableData = _isPossibleToUpgradeNextLevel && _isExpEnoughToUpgrade ? _nextLevelUnitStatTableData : null;
			// Rows are keyed by position in unitInfoList, so keys 0 to Count-1 must exist. With 3
			// info entries and 5 rows, rows 0–2 are filled and rows 3–4 are hidden by the next
			// loop.
			for (int i = 0; i < _cardInfoData.unitInfoList.Count; i++)
			{
				_unitStatInfoDic[i].gameObject.SetActive(true);

				QUADABEX.Debug.LogWarning("unitInfoData.unitInfoList Order : " + i);
				_unitStatInfoDic[i].SetData(_cardTableLevel,_cardTableData, _baseUnitTableData, _unitStatTableData, upgradeTableData, _cardInfoData, i, _isPossibleToUpgrade);

			}

			for (int i = _cardInfoData.unitInfoList.Count; i < _unitStatInfoDic.Count; i++)
			{
				_unitStatInfoDic[i].gameObject.SetActive(false);
			}

			// Null when the popup has no buttons part.
			if (_gainEXPLabel != null)
			{
				_gainEXPLabel.gameObject.SetActive(_isPossibleToUpgrade);
				if (_isPossibleToUpgrade)
				{
					_gainEXPLabel.text = string.Format("+{0}", _gainExp.ToString());
					
				}
			}

			if (_upgradeCostLabel != null)
			{
				_upgradeCostLabel.text = _nextLevelUpgradeCost.ToString();
				// White when there is enough wealth, red (195, 15, 30) when there is not.
				_upgradeCostLabel.color = _isWhealthEnoughToUpgrade ? new Color32(255, 255, 255, 255) : new Color32(195, 15, 30, 255);
			}

			// Runs last, so the subclass sees all fields already set.
			SetButtonsActive();
		}

		/// <summary>
		/// Does nothing when the popup has no buttons part or the key is missing.
		/// </summary>
		protected void SetButtonActive(Buttons buttons, bool isActive)
		{
			if (_buttonsParent == null)
			{
				return;
			}
			int buttonIndex = (int)buttons;
			if (!_buttonsDictionary.ContainsKey(buttonIndex))
			{
				return;
			}
			_buttonsDictionary[buttonIndex].gameObject.SetActive(isActive);
		}

		/// <summary>
		/// Null when the popup has no buttons part, and then the call does nothing.
		/// </summary>
		protected void SetUpgradeBlockActive(bool isActive)
		{
			if (_upgradeBlock == null)
			{
				return;
			}

			_upgradeBlock.SetActive(isActive);
		}

		protected abstract void SetCardInfoItem();
		protected abstract void SetButtonsActive();

		private void SpecialButtonClick()
		{
			if (_specialButtonClickAction != null)
			{
				_specialButtonClickAction(_cardData);
			}
		}

		/// <summary>
		/// When an upgrade is not possible, the exp shortage message takes priority over the wealth
		/// one. If both checks pass but _isPossibleToUpgrade is still false, it returns without a
		/// toast.
		/// </summary>
		private void UpgradeButtonClick()
		{
			if (!_isPossibleToUpgrade)
			{
				string consoleString = string.Empty;
				if (!_isExpEnoughToUpgrade)
				{
					consoleString = String.Format(TableContentsClientError.GetMessage(6), _nextLevelExp);
					FENNODEXUtil.OnToastMessageAndEffectSound(consoleString, "Sound/Se/", "failure_sound");
				}
				else if(!_isWhealthEnoughToUpgrade)
				{
					consoleString = String.Format(TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(_nextUpgradeCostWealth));
					FENNODEXUtil.OnToastMessageAndEffectSound(consoleString, "Sound/Se/", "failure_sound");
				}

				return;
			}


			if (_cardUpgradeButtonClickAction != null)
			{
				_cardUpgradeButtonClickAction(_cardData);
			}
		}

		private void UpgradeDisableButtonClick()
		{
			FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(392), "Sound/Se/", "failure_sound");

		}
		/// <summary>
		/// Closes the popup before handing the card to the deck-setting callback.
		/// </summary>
		private void UseButtonClick()
		{
			ClosePopup();
			if (_deckSettingButtonClickAction != null)
			{
				_deckSettingButtonClickAction(_cardData);

			}
		}

		private void OpenStoryDesc()
		{
			_storyDescObj.SetActive(true);
		}

		private void CloseStoryDesc()
		{
			_storyDescObj.SetActive(false);
		}
	}

}
