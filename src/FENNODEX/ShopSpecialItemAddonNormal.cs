/*
 * Shows a special shop item as an optional pack preview with a row of currency icons and amounts.
 * Initialize caches the pack button, its name label and PackUIComponent. It wraps each child of
 * the wealth grid in a WealthUnit and spawns the detail tooltip under a hidden button, so it must
 * run before SetData. SetData splits the item list into the first pack entry and one table number
 * per other wealth type, then SetUI draws them. Both buttons share one open flag, so tapping
 * either one toggles the tooltip.
 */
namespace FENNODEX
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	public class ShopSpecialItemAddonNormal : ShopSpecialItemAddonBase
	{
		/// <summary>
		/// Wealth types listed here get a fixed small shop icon; every other type falls back to the
		/// image path stored on its own shop item row.
		/// </summary>
		public static readonly Dictionary<QUADABEX.WealthType, string> WEALTH_TYPE_IMAGE_PATH = new Dictionary<QUADABEX.WealthType, string>()
		{
			{ QUADABEX.WealthType.Gold, "textureshop/Shop_Gold_small" },
			{ QUADABEX.WealthType.Candy, "textureshop/Shop_Candy_small" },
		};

		/// <summary>
		/// Wraps one child of the wealth grid: an icon texture and an amount label, found by child
		/// key.
		/// </summary>
		private class WealthUnit
		{
			// Fields ///////////////////////////////////////////////////////////
			private GameObject _rootObject;

			private UITexture _wealthIconImage;
			private UILabel _wealthValueLabel;

			// Constructor //////////////////////////////////////////////////////
			public WealthUnit(GameObject rootObject_)
			{
				_rootObject = rootObject_;

				// The returned map is indexed with the WealthParts values, so the unit prefab
				// needs children under keys 1 and 2.
				Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(_rootObject);

				_wealthIconImage = childList[(int)WealthParts.kWealthIconTexture].GetComponent<UITexture>();
				_wealthValueLabel = childList[(int)WealthParts.kWealthValueLabel].GetComponent<UILabel>();
			}

			// Properties ///////////////////////////////////////////////////////
			public GameObject rootObject
			{
				get
				{
					return _rootObject;
				}
			}

			private enum WealthParts
			{
				kWealthIconTexture = 1,
				kWealthValueLabel,
			}

			// Methods //////////////////////////////////////////////////////////
			public void SetWealth(QUADABEX.TableShopItemData shopItemTableData, int wealthValue)
			{
				string imagePath = string.Empty;
				// Example: Gold resolves to its fixed small texture, while a type missing from the
				// map uses imageRoute + imageName from its row.
				if (WEALTH_TYPE_IMAGE_PATH.ContainsKey(shopItemTableData.wealthType))
				{
					imagePath = WEALTH_TYPE_IMAGE_PATH[shopItemTableData.wealthType];
				}
				else
				{ 
					imagePath = shopItemTableData.imageRoute + shopItemTableData.imageName;
				}
				_wealthIconImage.mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(imagePath, true);

				// Shows the amount the caller passes in, not the row's own value, formatted by the
				// shared price formatter.
				_wealthValueLabel.text = Util.GetPriceStringFromValue(wealthValue);
			}
		}

		private enum PackParts
		{
			kPackImage = 1,

			kPackHeadImage,
			kPackNameLabel,
		}

		private enum Parts
		{
			kPackParent = 1,

			kWealthParent = 10,

			kPackDetailInfoTooltipParent = 11,
		}

		// Constants //////////////////////////////////////////////////////////
		private const string PACK_DETAIL_TOOLTIP_PATH = "UIPrefab/BoosterPackDetailInfoTooltip";

		// Fields /////////////////////////////////////////////////////////////
		private UIButton _packParentButton;
		private PackUIComponent _packUIComponent;
		private UILabel _packNameLabel;

		private UIGrid _wealthParentGrid;
		private List<WealthUnit> _wealthObjects = new List<WealthUnit>();

		private UIButton _packDetailInfoTooltipParentButton;
		private BoosterPackDetailInfoTooltip _packDetailInfoToolTip;
		/// <summary>
		/// Flipped by both buttons and reset to false on every SetData, so a new item always starts
		/// with the tooltip closed.
		/// </summary>
		private bool _isPackDetailInfoOpen = false;

		/// <summary>
		/// Holds the first pack entry of the current item, or null when there is none; null hides
		/// the pack part and blocks opening the tooltip.
		/// </summary>
		private QUADABEX.TableShopItemData _packShopItemTableData = null;
		/// <summary>
		/// Maps each wealth type to the table number of its first entry in the item list; later
		/// entries of the same type are ignored.
		/// </summary>
		private Dictionary<QUADABEX.WealthType, int> _wealthShopItemTableNoDictionary = new Dictionary<QUADABEX.WealthType, int>();

		/// Method ///////////////////////////////////////////////////////////
		public override void Initialize()
		{
			base.Initialize();

			GameObject tempGameObject = null;
			Dictionary<int, GameObject> childList = null;

			// Parts[kPackParent]
			_packParentButton = parts[(int)Parts.kPackParent].GetComponent<UIButton>();
			// The pack button and the tooltip area both route to the same toggle, so a second tap
			// on either closes what the first opened.
			EventDelegate.Add(_packParentButton.onClick, PackDetailInfoOpenButton);

			_packUIComponent = _packParentButton.gameObject.GetComponent<PackUIComponent>();
			_packUIComponent.Initialize();

			childList = TREE.GetChildList<GameObject>(_packParentButton.gameObject);

			_packNameLabel = childList[(int)PackParts.kPackNameLabel].GetComponent<UILabel>();

			// Parts[kWealthParent]
			_wealthParentGrid = parts[(int)Parts.kWealthParent].GetComponent<UIGrid>();
			Transform wealthUnitParentTransform = _wealthParentGrid.transform;

			WealthUnit wealthUnit = null;
			// Creates one WealthUnit per grid child, in child order; this count caps how many
			// currency entries SetUI can show.
			for (int i = 0; i < wealthUnitParentTransform.childCount; i++)
			{
				tempGameObject = wealthUnitParentTransform.GetChild(i).gameObject;

				wealthUnit = new WealthUnit(tempGameObject);
				_wealthObjects.Add(wealthUnit);
			}

			// Parts[kPackDetailInfoTooltipParent]
			_packDetailInfoTooltipParentButton = parts[(int)Parts.kPackDetailInfoTooltipParent].GetComponent<UIButton>();
			_packDetailInfoTooltipParentButton.gameObject.SetActive(false);
			EventDelegate.Add(_packDetailInfoTooltipParentButton.onClick, PackDetailInfoOpenButton);

			// The tooltip is created as a child of the button, so showing or hiding the button
			// also shows or hides the tooltip.
			GameObject toolTipPrefab = QUADABEX.ResourceLoader.CreatePrefab(PACK_DETAIL_TOOLTIP_PATH, _packDetailInfoTooltipParentButton.transform, false);
			_packDetailInfoToolTip = toolTipPrefab.GetComponent<BoosterPackDetailInfoTooltip>();
		}

		public override void SetData(QUADABEX.TableShopItemPackData shopItemPackTableData)
		{
			base.SetData(shopItemPackTableData);

			// Clears the previous item's state before the new list is scanned.
			_isPackDetailInfoOpen = false;
			_packShopItemTableData = null;
			_wealthShopItemTableNoDictionary.Clear();

			ShopItemInfoData shopItemData = null;
			QUADABEX.WealthType wealthType = QUADABEX.WealthType.NONE;
			for (int i = 0, count = shopItemInfoDataList.Count; i < count; i++)
			{
				shopItemData = shopItemInfoDataList[i];
				wealthType = shopItemData.wealthType;
				// Only the first pack is kept here. A later pack falls to the else branch and is
				// stored by its type, e.g. [SilverPack, Gold, GoldPack] gives pack = SilverPack
				// and map {Gold, GoldPack}.
				if (FENNODEXUtil.IsPack(wealthType) && _packShopItemTableData == null)
				{
					_packShopItemTableData = shopItemData.shopItemTableData;
				}
				else if (!_wealthShopItemTableNoDictionary.ContainsKey(wealthType))
				{
					_wealthShopItemTableNoDictionary.Add(wealthType, shopItemData.shopItemTableData.no);
				}
			}

			SetUI();
		}

		public override void SetUI()
		{
			// Parts[kPackParent]
			bool isShowPack = _packShopItemTableData != null;
			if (isShowPack)
			{
				string packImagePath = _packShopItemTableData.imageRoute + _packShopItemTableData.imageName;
				_packUIComponent.SetPackImagePath(packImagePath, true);

				_packNameLabel.color = GetPackNameLabelColor(_packShopItemTableData.wealthType);
				_packNameLabel.text = _packShopItemTableData.name;

				// A fixed tier on the item takes priority; NONE falls back to the user's current
				// tier.
				QUADABEX.LadderTier tier = _packShopItemTableData.itemFixedTier;
				if (tier == QUADABEX.LadderTier.NONE)
				{
					tier = GSingleton<StorageUser>.instance.userData.tier;
				}
				_packDetailInfoToolTip.SetData(_packShopItemTableData.no, tier);
			}

			// Runs even when there is no pack, so both objects end up hidden in that case.
			_packParentButton.gameObject.SetActive(isShowPack);
			_packNameLabel.gameObject.SetActive(isShowPack);

			// Re-applies the flag, which hides the tooltip right after SetData.
			SetPackDetailInfoActive(_isPackDetailInfoOpen);

			// Parts[kWealthParent]
			for (int i = 0, count = _wealthObjects.Count; i < count; i++)
			{
				// Hides every unit first; only the units filled below are turned back on.
				_wealthObjects[i].rootObject.SetActive(false);
			}

			QUADABEX.WealthType wealthType = QUADABEX.WealthType.NONE;

			// Units are filled in the dictionary's enumeration order, which .NET does not specify.
			IDictionaryEnumerator shopItemDc = _wealthShopItemTableNoDictionary.GetEnumerator();
			int wealthValue = 0;
			int validWealthCount = 0;
			while (shopItemDc.MoveNext())
			{
				wealthType = (QUADABEX.WealthType)shopItemDc.Key;
				// Account 의 totalContainWealthInfoDictionary 기준으로 그림
				if (!totalContainWealthInfoDictionary.ContainsKey(wealthType))
				{// card 등 보유량이 없어 dic'에 넣지 않은 재화는 continue
					continue;
				}

				int shopItemTableNo = (int)shopItemDc.Value;
				QUADABEX.TableShopItemData tempShopItemTableData = QUADABEX.TableShopItem.GetData(shopItemTableNo);
				if (tempShopItemTableData == null)
				{
					QUADABEX.Debug.LogErrorWithAdditionalData("[ShopSpecialItemAddonNormal] SetUI, tempShopItemTableData is null. tableNo= ", shopItemTableNo);
					continue;
				}

				// The amount comes from the base class's totals, not from the shop row.
				wealthValue = totalContainWealthInfoDictionary[wealthType];

				// The counter advances only for drawn entries, so skipped types leave no gaps: if
				// A is skipped and B and C are drawn, they fill units 0 and 1.
				_wealthObjects[validWealthCount].SetWealth(tempShopItemTableData, wealthValue);
				_wealthObjects[validWealthCount].rootObject.SetActive(true);
				++validWealthCount;

				// Stops once every unit is used; any remaining types are not shown.
				if (validWealthCount >= _wealthObjects.Count)
				{
					break;
				}
			}

			// Re-lays out the grid after the set of active units has changed.
			_wealthParentGrid.Reposition();
		}

		/// <summary>
		/// Gives the pack name label a color by pack wealth type; any type not listed, including
		/// non-pack types, gets black.
		/// </summary>
		private Color GetPackNameLabelColor(QUADABEX.WealthType wealthType)
		{
			switch (wealthType)
			{
				case QUADABEX.WealthType.FreePack:
				case QUADABEX.WealthType.FreeHugePack:
					return Color.gray;

				case QUADABEX.WealthType.TilePack:
					return new Color32(137, 58, 38, 255);

				case QUADABEX.WealthType.TutorialPack:
					return new Color32(191, 37, 79, 255);

				case QUADABEX.WealthType.SilverPack:
				case QUADABEX.WealthType.SilverHugePack:
					return new Color32(95, 122, 151, 255);

				case QUADABEX.WealthType.GoldPack:
				case QUADABEX.WealthType.GoldHugePack:
					return new Color32(148, 98, 1, 255);

				case QUADABEX.WealthType.DiamondPack:
				case QUADABEX.WealthType.DiamondHugePack:
					return new Color32(166, 19, 242, 255);

				case QUADABEX.WealthType.LegendPack:
					return new Color32(248, 70, 0, 255);

				case QUADABEX.WealthType.RarePack:
				case QUADABEX.WealthType.RareHugePack:
					return new Color32(7, 109, 76, 255);

				case QUADABEX.WealthType.NormalPack:
				case QUADABEX.WealthType.NormalHugePack:
					return Color.gray;

				case QUADABEX.WealthType.UniquePack:
				case QUADABEX.WealthType.UniqueHugePack:
					return new Color32(0, 114, 187, 255);

				default:
					return Color.black;
			}
		}

		private void PackDetailInfoOpenButton()
		{
			_isPackDetailInfoOpen = !_isPackDetailInfoOpen;
			SetPackDetailInfoActive(_isPackDetailInfoOpen);
		}

		private void SetPackDetailInfoActive(bool isActive)
		{
			// Opening is refused when there is no pack, but closing always goes through.
			if (isActive && _packShopItemTableData == null)
			{
				return;
			}

			_packDetailInfoTooltipParentButton.gameObject.SetActive(isActive);
		}
	}
}
