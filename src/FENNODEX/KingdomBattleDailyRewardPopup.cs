/*
 * Shows one kingdom daily reward, taken from the first linked shop item and the first count of a
 * daily reward table row. SetData checks the row, closes the popup on any missing data, and
 * otherwise stores the values and calls SetUI. SetUI picks either a sprite or a pack image for the
 * item. The open button closes the popup and passes the shop item number to the action given to
 * SetOpenButtonClickAction. An info button toggles a tooltip, and clicking the tooltip hides it.
 */
using System;
using UnityEngine;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
public class KingdomBattleDailyRewardPopup : PopupBase 
{
private enum Parts
{
    kDailyRewardInfoLabel = 1,
    kRewardNameLabel = 2,
    kWealthImage = 10,
    kPackImageParent = 11,

    kInfoTooltipButton = 20,
    kTooltip = 21,

    kOpenButton = 90,
}

private enum PackImageParts
{
    kPackImage = 1,
    kPackHeadImage = 2,
}

private UILabel _dailyRewardInfoLabel = null;

private UILabel _rewardNameLabel = null;
private UISprite _wealthImageSprite = null;
private PackUIComponent _packUIComponent = null;

private UIMultiPurposeObject _toolTip = null;

private TableKingdomDailyRewardData _kingdomDailyRewardTableData = null;
private TableShopItemData _shopItemTableData = null;

private int _itemCount = 0;

/// <summary>
/// Used only by the label fallback in SetUI when the item count is 0 or less.
/// </summary>
private int _currentRewardIndex = -1;
private int _rewardTotalCount = -1;

/// <summary>
/// Tooltip visibility; each SetData resets it to hidden.
/// </summary>
private bool _isToolTipActive = false;

private Action<int> _openButtonClickAction = null;

protected override void OnInitialize()
{
    _dailyRewardInfoLabel = GetPart<UILabel>(Parts.kDailyRewardInfoLabel);

    _rewardNameLabel = GetPart<UILabel>(Parts.kRewardNameLabel);
    _wealthImageSprite = GetPart<UISprite>(Parts.kWealthImage);

    _packUIComponent = parts[(int)Parts.kPackImageParent].GetComponent<PackUIComponent>();
    _packUIComponent.Initialize();

    UIButton button = null;

    button = GetPart<UIButton>(Parts.kInfoTooltipButton);
    EventDelegate.Add(button.onClick, InfoTooltipButtonClick);

    // Part 21 is both the tooltip and its own button, so clicking the tooltip closes it.
    button = GetPart<UIButton>(Parts.kTooltip);
    EventDelegate.Add(button.onClick, ToolTipButtonClick);

    _toolTip = GetPart<UIMultiPurposeObject>(Parts.kTooltip);

    button = GetPart<UIButton>(Parts.kOpenButton);
    EventDelegate.Add(button.onClick, OpenButtonClick);

    _toolTip.Initialize();
    // The tooltip text is UI string 75.
    _toolTip.SetTexts(new string[] { TableUIString.GetUIString(75) } );
    _toolTip.SetUI();
}

public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
{
    base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
}

public override void ClosePopup ()
{
    base.ClosePopup ();
}

/// <summary>
/// The action receives the shop item table number; if it is null, a click only closes the popup.
/// </summary>
public void SetOpenButtonClickAction(Action<int> action)
{
    _openButtonClickAction = action;
}

public void SetData(TableKingdomDailyRewardData kingdomDailyRewardTableData, int currentRewardIndex, int rewardTotalCount)
{
    // 데이터 유효성 검사. //
    _kingdomDailyRewardTableData = kingdomDailyRewardTableData;
    if (_kingdomDailyRewardTableData == null)
    {
        Debug.LogError("[KingdomBattleDailyRewardPopup] SetData, _kingdomDailyRewardTableData is null.");

        ClosePopup();

        return;
    }
    if (_kingdomDailyRewardTableData.kingdomPointRewardLinkList.Count <= 0)
    {
        Debug.LogError("[KingdomBattleDailyRewardPopup] SetData, _kingdomDailyRewardTableData.kingdomPointRewardLinkList count is 0.");

        ClosePopup();

        return;
    }

    // Only the first link and the first count are used; any further entries are ignored.
    int shopItemTableNo = _kingdomDailyRewardTableData.kingdomPointRewardLinkList[0];
    _shopItemTableData = TableShopItem.GetData(shopItemTableNo);
    if (_shopItemTableData == null)
    {
        Debug.LogError("[KingdomBattleDailyRewardPopup] SetData, _shopItemTableData is null.");

        ClosePopup();

        return;
    }
    if (_kingdomDailyRewardTableData.pointRewardCountList.Count <= 0)
    {
        Debug.LogError("[KingdomBattleDailyRewardPopup] SetData, _kingdomDailyRewardTableData.pointRewardCountList count is 0.");

        ClosePopup();

        return;
    }

    // 데이터 설정. //
    _itemCount = _kingdomDailyRewardTableData.pointRewardCountList[0];
    _currentRewardIndex = currentRewardIndex;
    _rewardTotalCount = rewardTotalCount;

    _isToolTipActive = false;

    SetUI();
}

private void SetUI()
{
    _dailyRewardInfoLabel.text = string.Empty;

    // Label rules: count 0 with index 2 and total 5 gives "2 / 5", count 1 gives the item name,
    // and count 3 gives the name followed by " x3".
    string rewardName = _currentRewardIndex + " / " + _rewardTotalCount;
    if (_itemCount > 1)
    {
        rewardName = _shopItemTableData.name + " x" + _itemCount;
    }
    else if (_itemCount > 0)
    {
        rewardName = _shopItemTableData.name;
    }
    _rewardNameLabel.text = rewardName;

    WealthType wealthType = _shopItemTableData.wealthType;
    // Every pack type is shown the same way as NormalPack.
    if (FENNODEXUtil.IsPack(wealthType)) // 리소스가 번들이므로 패키지 인 경우 일반 팩으로 치환. //
    {
        wealthType = WealthType.NormalPack;
    }

    // The switch reads the original type, so Gold and Candy become Gold; any type that is neither
    // a pack nor one of these shows no image at all.
    switch (_shopItemTableData.wealthType)
    {
    case WealthType.Gold: // 재화에 따른 아이템이 존재할 경우 Gold 로 치환. //
    case WealthType.Candy: // Gold 와 동일 하게 처리. //
        wealthType = WealthType.Gold;
        break;
    }

    if (wealthType == WealthType.Gold)
    {
        _wealthImageSprite.spriteName = _shopItemTableData.imageName;
    }
    else if (wealthType == WealthType.NormalPack)
    {
        string imagePath = _shopItemTableData.imageRoute + _shopItemTableData.imageName;
        _packUIComponent.SetPackImagePath(imagePath);
    }

    // At most one of the sprite and the pack image is active.
    _wealthImageSprite.gameObject.SetActive(wealthType == WealthType.Gold);
    _packUIComponent.gameObject.SetActive(wealthType == WealthType.NormalPack);

    SetToolTip();
}

private void SetToolTip()
{
    _toolTip.gameObject.SetActive(_isToolTipActive);
}

private void OpenButtonClick()
{
    // The popup closes before the callback runs; the callback is skipped while no shop item has
    // been loaded.
    ClosePopup();

    if (_openButtonClickAction != null && _shopItemTableData != null)
    {
        _openButtonClickAction(_shopItemTableData.no);
    }
}

private void InfoTooltipButtonClick()
{
    // The info button toggles the tooltip, while a click on the tooltip always hides it.
    _isToolTipActive = !_isToolTipActive;

    SetToolTip();
}

private void ToolTipButtonClick()
{
    _isToolTipActive = false;

    SetToolTip();
}
}
}
