/*
 * Shows a kingdom reward list in a fixed pool of KingdomRewardObject children under a grid.
 * SetData hides the whole pool and fills it in order: two shop item rewards first, then item box
 * rewards paired with their counts. Only item box rewards get an open button. Clicking it plays a
 * pack opening effect through ProductDirectingComponent, using the per-box lists from the
 * dictionaries passed to SetData. It then removes that box's entries, so the same box cannot be
 * opened twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using TABLE;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
public class KingdomBattleKingdomRewardPopup : PopupBase 
{
private enum Parts
{
    kRewardGrid = 1,
}

/// <summary>
/// Added at initialization and used only to play the pack opening effect.
/// </summary>
private ProductDirectingComponent _productDirectingComponent = null;

private UIGrid _rewardGrid = null;
/// <summary>
/// Collected once; GetComponentsInChildren without includeInactive skips inactive objects, so only
/// objects active at initialization join the pool.
/// </summary>
private List<KingdomRewardObject> _kingdomRewardObjectList = null;

/// <summary>
/// The three dictionaries are keyed by item box table number and lose a key once that box is
/// opened.
/// </summary>
private Dictionary<int, List<int>> _shopItemTableNoListDictionary = null;
private Dictionary<int, List<ProductData>> _productDataListDictionary = null;
private Dictionary<int, List<ProductData>> _productDataListFromPackDictionary = null;

protected override void OnInitialize()
{
    _productDirectingComponent = base.gameObject.AddComponent<ProductDirectingComponent>();

    _rewardGrid = GetPart<UIGrid>(Parts.kRewardGrid);

    _kingdomRewardObjectList = new List<KingdomRewardObject>(_rewardGrid.GetComponentsInChildren<KingdomRewardObject>());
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
/// Returns the first inactive pooled object; because SetData deactivates all of them first, rewards
/// fill the list in order, and null means the pool is full.
/// </summary>
private KingdomRewardObject GetKingdomRewardObject()
{
    KingdomRewardObject kingdomRewardObject = null;

    for (int i = 0; i < _kingdomRewardObjectList.Count; i++)
    {
        kingdomRewardObject = _kingdomRewardObjectList[i];
        if (kingdomRewardObject.gameObject.activeInHierarchy == false)
        {
            return kingdomRewardObject;
        }
    }

    return null;
}

private void SetRewardObjectTo801Table(int table801No)
{
    TableShopItemData shopItemTableData = TableShopItem.GetData(table801No);
    if (shopItemTableData == null)
    {
        Debug.LogErrorWithAdditionalData("[KingdomBattleKingdomRewardPopup] SetRewardObjecTo801Table, shopItemTableData is null. tableNo= ", table801No);

        return;
    }

    Texture iconImage = FENNODEXUtil.GetShopItemTexture(table801No);
    // The label is the item name followed by " x" and the formatted wealth value.
    string labelText = shopItemTableData.name + " x" + Util.GetPriceStringFromValue(shopItemTableData.wealthValue);

    // Shop item rewards get no open button, table number 0 and no action.
    SetRewardObject(iconImage, labelText, string.Empty, false);
}

private void SetRewardObjectTo806Table(int table806No, int table806ItemCount)
{
    TableItemBoxData itemBoxTableData = TableItemBox.GetData(table806No);
    if (itemBoxTableData == null)
    {
        Debug.LogErrorWithAdditionalData("[KingdomBattleKingdomRewardPopup] SetRewardObjectTo806Table, itemBoxTableData is null. tableNo= ", table806No);

        return;
    }

    string imagePath = itemBoxTableData.itemBoxRoute + itemBoxTableData.itemBoxImageName;
    Texture iconImage = ResourceLoader.LoadResource<Texture>(imagePath);
    string labelText = FENNODEXUtil.ConvertItemBoxToString(table806No, table806ItemCount);
    string itemBoxDescription = itemBoxTableData.itemBoxDatailsString;
    if (FENNODEXUtil.HasStringValue(itemBoxDescription) == false)
    {
        itemBoxDescription = string.Empty;
    }

    // Only item box rewards carry their table number and the open handler.
    SetRewardObject(iconImage, labelText, itemBoxDescription, true, table806No, OpenButtonClick);
}

private void SetRewardObject(Texture iconImage, string labelText, string itemBoxDescription, bool isOpenButtonActive = true, int tableNo = 0, Action<KingdomRewardObject> openButtonAction = null)
{
    // Rewards beyond the pool size are logged and dropped.
    KingdomRewardObject kingdomRewardObject = GetKingdomRewardObject();
    if (kingdomRewardObject == null)
    {
        Debug.LogError("[KingdomBattleKingdomRewardPopup] SetRewardObject, kingdomRewardObject is null.");

        return;
    }

    kingdomRewardObject.SetData(iconImage, labelText, itemBoxDescription, tableNo);
    kingdomRewardObject.SetOpenButtonActive(isOpenButtonActive);
    kingdomRewardObject.SetOpenButtonAction(openButtonAction);

    kingdomRewardObject.gameObject.SetActive(true);
}

public void SetData(int kingdomExp801TableNo, int kingdomPoint801TableNo, List<int> table806LinkList, List<int> table806ItemCountList, Dictionary<int, List<int>> shopItemTableNoListDictionary, Dictionary<int, List<ProductData>> productDataListDictionary, Dictionary<int, List<ProductData>> productDataListFromPackDictionary)
{
    for (int i = 0; i < _kingdomRewardObjectList.Count; i++)
    {
        _kingdomRewardObjectList[i].gameObject.SetActive(false);
    }

    SetRewardObjectTo801Table(kingdomExp801TableNo);
    SetRewardObjectTo801Table(kingdomPoint801TableNo);

    // Uses the shorter of the two lists: 3 links and 2 counts produce 2 item box rewards.
    int indexCount = table806LinkList.Count < table806ItemCountList.Count ? table806LinkList.Count : table806ItemCountList.Count;
    for (int i = 0; i < indexCount; i++)
    {
        SetRewardObjectTo806Table(table806LinkList[i], table806ItemCountList[i]);
    }

    // The dictionaries are stored as references, so the removals in OpenButtonClick also change
    // the caller's dictionaries.
    _shopItemTableNoListDictionary = shopItemTableNoListDictionary;
    _productDataListDictionary = productDataListDictionary;
    _productDataListFromPackDictionary = productDataListFromPackDictionary;
}

/// <summary>
/// All three dictionaries must contain the box number; otherwise the click is logged and the open
/// button stays active.
/// </summary>
private void OpenButtonClick(KingdomRewardObject kingdomRewardObject)
{
    int tableNo = kingdomRewardObject.tableNo;

    if (_shopItemTableNoListDictionary.ContainsKey(tableNo) == false)
    {
        Debug.LogErrorWithAdditionalData("[KingdomBattleKingdomRewardPopup] OpenButtonClick, _shopItemTableNoListDictionary not contain tableNo. tableNo= ", tableNo);

        return;
    }

    if (_productDataListDictionary.ContainsKey(tableNo) == false)
    {
        Debug.LogErrorWithAdditionalData("[KingdomBattleKingdomRewardPopup] OpenButtonClick, _productDataListDictionary not contain tableNo. tableNo= ", tableNo);

        return;
    }

    if (_productDataListFromPackDictionary.ContainsKey(tableNo) == false)
    {
        Debug.LogErrorWithAdditionalData("[KingdomBattleKingdomRewardPopup] OpenButtonClick, _productDataListFromPackDictionary not contain tableNo. tableNo= ", tableNo);

        return;
    }

    // Disables the button so that the box cannot be opened again.
    kingdomRewardObject.SetOpenButtonActive(false);

    // Collects the pack data of every other box still unopened: with boxes 10, 11 and 12 left and
    // 11 clicked, the lists of 10 and 12 are appended.
    List<ProductData> appendProductDataListFromPack = new List<ProductData>();
    IDictionaryEnumerator enumerator = (IDictionaryEnumerator) _productDataListFromPackDictionary.GetEnumerator();
    int addtionalTableNo = 0;
    List<ProductData> productDataListFromPack = null;

    while (enumerator.MoveNext())
    {
        addtionalTableNo = (int) enumerator.Key;
        if (addtionalTableNo == tableNo)
        {
            continue;
        }

        productDataListFromPack = enumerator.Value as List<ProductData>;
        appendProductDataListFromPack.AddRange(productDataListFromPack);
    }

    List<int> itemBoxPackTableNoList = _shopItemTableNoListDictionary[tableNo];
    List<ProductData> productDataList = _productDataListDictionary[tableNo];
    List<ProductData> productDataListFromPackClone = _productDataListFromPackDictionary[tableNo];

    TableItemBoxData itemBoxTableData = TableItemBox.GetData(kingdomRewardObject.tableNo);
    ProductDirectingComponent.PackDirectingAdditionalData packDirectingAdditionalData = new ProductDirectingComponent.PackDirectingAdditionalData(itemBoxTableData.itemBoxPackImageName, itemBoxTableData.itemBoxPackSoundName, true, false, itemBoxPackTableNoList, appendProductDataListFromPack);
    
    // Plays the effect with this box's own product lists and the pack data built above.
    _productDirectingComponent.StartDirecting(0, productDataList, productDataListFromPackClone, Vector3.zero, null, packDirectingAdditionalData);

    // Removing the box makes any later click fail the key checks, and keeps its data out of the
    // appended lists for boxes opened later.
    _shopItemTableNoListDictionary.Remove(tableNo);
    _productDataListDictionary.Remove(tableNo);
    _productDataListFromPackDictionary.Remove(tableNo);
}
}
}
