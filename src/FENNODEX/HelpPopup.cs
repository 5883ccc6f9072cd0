/*
 * Lists the top level help categories and opens HelpDetailPopup for the one clicked. OnInitialize
 * collects one button per child under part 1. OpenPopup calls RefreshData, which pairs help
 * control sheet rows with those buttons by position, and then may resume the tutorial. A click
 * passes the row number to HelpDetailPopup.SetPopup right after opening that popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using TABLE;
using QUADABEX;

namespace FENNODEX
{
public class HelpPopup : PopupBase
{
private enum Parts
{
    kHelpListParent = 1,
}

private enum ButtonParts
{
    name = 1,
    icon = 2,
}

/// <summary>
/// One category button; tableNo is the help control row it opens.
/// </summary>
private class HelpButton
{
public UIButton button = null;
public UILabel name = null;
public UISprite icon = null;
public int tableNo = 0;
}

private List<HelpButton> _helpButtonList = new List<HelpButton>();

protected override void OnInitialize()
{
    // Uses the parts array directly, unlike the GetPart calls elsewhere.
    Dictionary<int, GameObject> helpListParentMap = TREE.GetChildList<GameObject>(parts[(int)Parts.kHelpListParent]);

    // Buttons are added in this map's enumeration order, and RefreshData pairs sheet rows with
    // them in that same order.
    IDictionaryEnumerator buttonStore = (IDictionaryEnumerator) helpListParentMap.GetEnumerator();

    while(buttonStore.MoveNext())
    {
        GameObject currentHelpMenu = (GameObject)buttonStore.Value;

        Dictionary<int, GameObject> partsMap= TREE.GetChildList<GameObject>(currentHelpMenu);

        HelpButton button = new HelpButton();

        button.button = currentHelpMenu.GetComponent<UIButton>();
        // Indexing throws KeyNotFoundException if a menu child lacks part 1 or 2.
        button.name = partsMap[(int)ButtonParts.name].GetComponent<UILabel>();
        button.icon = partsMap[(int)ButtonParts.icon].GetComponent<UISprite>();

        _helpButtonList.Add(button);
    }
}

private void RefreshData()
{
    Dictionary<int, TableHelpControlData> sheetData = TableHelpControl.GetSheet ();

    IDictionaryEnumerator helpControl = (IDictionaryEnumerator)sheetData.GetEnumerator ();

    // Starts at -1 so that the first increment yields index 0.
    int order = -1;

    while (helpControl.MoveNext ()) 
    {
        order++;

        // Rows beyond the button count are ignored: with 6 rows and 4 buttons, rows 5 and 6 are
        // skipped. Buttons beyond the row count are left untouched.
        if (_helpButtonList.Count <= order) 
        {
            break;
        }

        TableHelpControlData content = (TableHelpControlData)helpControl.Value;

        if (content.helpLinkType == HelpType.NONE) 
        {
            _helpButtonList[order].button.gameObject.SetActive (false);
        } 
        else 
        {
            _helpButtonList [order].icon.spriteName = content.listImage;
            _helpButtonList [order].name.text = content.helpListName;

            _helpButtonList [order].tableNo = content.no;
            // Clearing before Add means each reopen leaves exactly one click handler per button.
            _helpButtonList [order].button.onClick.Clear ();

            EventDelegate ob = UI.MakeEventDelegate (this, "OpenDetailPopup", content.no);
            EventDelegate.Add (_helpButtonList [order].button.onClick, ob);
        }
    }
}

private void OpenDetailPopup(int tableNo)
{
    HelpDetailPopup popup = GetPopup<HelpDetailPopup>(UIPopupNo.kHelpDetailPopup);
    popup.OpenPopup (false, false, false);

    popup.SetPopup (tableNo);
}

public override void OpenPopup (bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
{
    base.OpenPopup (isIndependent, isFadeDirecting, isScaleDirecitng);

    RefreshData();

    // 튜토리알 체크.
    int tutorialHelpStartTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section19);
    int tutorialHelpEndTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section20);

    // Opposite split to HelpDetailPopup: steps at 2203 or above return here, and lower steps
    // resume the tutorial with this popup's handler.
    if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(tutorialHelpEndTableNo, tutorialHelpStartTableNo) == true) // 튜토리알 시작.
    {
        if (MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo >= 2203)
        {
            return;
        }

        // 튜토리알 시작.
        MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo, ProcessTutorialAddtionalAction, null);
    }
}

/// <summary>
/// Tutorial step callback: step 2202 reports false to stop the sequence and opens the detail popup
/// for help control row 1, leaving this popup open; every other step reports true.
/// </summary>
private void ProcessTutorialAddtionalAction(int tableNo, Action<bool> blockerSettingAction, Action<bool> processFinishAction)
{
    bool isFinishAllProcess = true;

    switch(tableNo)
    {
    case 2202:     // 모험가 모을때의 튜토리얼과 관련하여 도움말 팝업을 키고 다음 팝업으로 넘기는 순서.
        {
            // 튜토리알 진행 정도를 더 이상 이어가지 않는다. // 
            processFinishAction(false);

            HelpDetailPopup helpDetailPopup = GetPopup<HelpDetailPopup>(UIPopupNo.kHelpDetailPopup);
            helpDetailPopup.OpenPopup(false, false, false);
            helpDetailPopup.SetPopup(1);
        }
        break;

    default:
        {
            processFinishAction(isFinishAllProcess);
        }
        break;
    }    
}

public override void ClosePopup ()
{
    base.ClosePopup ();
}
}
}
