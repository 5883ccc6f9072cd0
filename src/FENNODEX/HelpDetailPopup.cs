/*
 * Shows one help page, with a list of menu buttons built from a help control table row and a label
 * that shows the explanation of the selected entry. OnInitialize caches the parts and makes sure
 * both scroll parents carry a SpringPanel. SetPopup grows a pool of prefab buttons, fills or hides
 * them, selects an entry and springs both panels back to their starting positions. Callers in this
 * document call OpenPopup first and SetPopup after it. The back button reopens HelpPopup, and
 * OpenPopup may resume a tutorial whose steps are handled by ProcessTutorialAddtionalAction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TABLE;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
public class HelpDetailPopup : PopupBase
{
/// <summary>
/// Part numbers passed to GetPart in OnInitialize.
/// </summary>
private enum Parts
{
    kName = 2,
    kHelpList = 3,
    kDetailsContentParent = 4,
    kBackKey = 5,
}

private readonly string HELP_DETAIL_MENU_PREFAB = "SimpleInfo/HelpDetailButton";

/// <summary>
/// Keys into the child map that TREE.GetChildList builds for each spawned menu button.
/// </summary>
private enum DetailItemChildParts
{
    kSelectObj = 1,
    kMenuName = 2,
}

private UILabel _pageName = null;

private UIGrid _helpListParentGrid = null;
/// <summary>
/// One pooled menu button; tableNo stays -1 until SetPopup assigns a help table row to it.
/// </summary>
private class HelpDetailItem
{
public UIButton button = null;
public GameObject selectObject = null;
public UILabel name = null;
public int tableNo = -1;
}

private List<HelpDetailItem> _helpDetailItemList = new List<HelpDetailItem>();

private UILabel _detailText = null;

private UIButton _backButton = null;

/// <summary>
/// Local positions captured at initialization; SetPopup and SelectMenu spring the panels back to
/// them, which undoes any scrolling.
/// </summary>
private Vector3 _helpListOriginPosition =  Vector3.zero;
private Vector3 _detailOriginPosition = Vector3.zero;

private SpringPanel _helpListSpringPanel = null;
private SpringPanel _detailSpringPanel = null;

/// <summary>
/// Number of menu rows for the current help control entry; SelectMenu only updates this many items,
/// so pooled items beyond it keep their last look.
/// </summary>
private int _currentMenuCount = 0;

protected override void OnInitialize()
{
    _pageName = GetPart<UILabel> (Parts.kName);

    GameObject helpListParent = GetPart<GameObject> (Parts.kHelpList);
    _helpListParentGrid = helpListParent.GetComponentInChildren<UIGrid>();

    // 접근 툴 문제상 파트번호를 분리하여 4번에서 직접 얻어오도록 한다. //
    GameObject detailTextParent = GetPart<GameObject> (Parts.kDetailsContentParent);
    _detailText = detailTextParent.GetComponentInChildren<UILabel>();

    _backButton = GetPart<UIButton> (Parts.kBackKey);
    EventDelegate.Add (_backButton.onClick, OpenHelpPopup);

    _helpListOriginPosition = helpListParent.transform.localPosition;
    _detailOriginPosition = detailTextParent.transform.localPosition;
    // A SpringPanel is added when missing, so the later target and strength assignments always
    // have a component to act on.
    _helpListSpringPanel = helpListParent.GetComponent<SpringPanel>();
    if (_helpListSpringPanel == null)
    {
        _helpListSpringPanel = helpListParent.AddComponent<SpringPanel>();
    }

    _detailSpringPanel = detailTextParent.GetComponent<SpringPanel>();
    if (_detailSpringPanel == null)
    {
        _detailSpringPanel = detailTextParent.AddComponent<SpringPanel>();
    }
}

public override void OpenPopup (bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
{
    base.OpenPopup (isIndependent, isFadeDirecting, isScaleDirecitng);

    // 튜토리알 체크.
    int tutorialHelpDetailStartNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section19);
    int tutorialHelpDetailEndNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section20);

    // When IsInclusiveValue returns true for these two numbers, steps below 2203 return here and
    // the rest resume the tutorial with this popup's handler; HelpPopup uses the opposite test, so
    // each step is taken by only one of the two popups.
    if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(tutorialHelpDetailEndNo, tutorialHelpDetailStartNo) == true) // 튜토리알 시작.
    {
        if (MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo < 2203)
        {
            return;
        }

        // 튜토리알 시작.
        MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo, ProcessTutorialAddtionalAction, null);
    }
}

/// <summary>
/// Tutorial step callback: step 2204 reports false to stop the sequence, closes this popup and
/// shows the main view tutorial; every other step reports true.
/// </summary>
private void ProcessTutorialAddtionalAction(int tableNo, Action<bool> blockerSettingAction, Action<bool> processFinishAction)
{
    bool isFinishAllProcess = true;

    switch(tableNo)
    {
    case 2204:     // 모험가 모을때의 튜토리얼과 관련하여 도움말 팝업을 닫고 다음 팝업으로 넘기는 순서.
        {
            // 튜토리알 진행 정도를 더 이상 이어가지 않는다. // 
            processFinishAction(false);

            ClosePopup();

            ContentsMainView contentsMainView = ContentsUIBase.GetView<ContentsMainView>(UIViewNo.kContentsMainView);
            contentsMainView.ShowTutorialMainView(0);
        }
        break;

    default:
        {
            processFinishAction(isFinishAllProcess);
        }
        break;
    }    
}

public void SetPopup(int helpControlTableNo, int order = 0, bool isBackbuttonActive = true)
{
    _currentMenuCount = TableHelpControl.GetListValue(helpControlTableNo);

    int detailStartTableNo = TableHelpControl.GetDetailDataBeginNo (helpControlTableNo);

    _pageName.text = TableHelpControl.GetHelpListName (helpControlTableNo);

    Debug.LogWarning("--------------------------------------menuCount : " + _currentMenuCount);

    // The pool only grows: if an earlier call built 5 items and this one needs 3, nothing is
    // created; if it needs 7, two more prefabs are made under the grid.
    for (int i = _helpDetailItemList.Count; i < _currentMenuCount; i++) 
    {
        HelpDetailItem item = new HelpDetailItem();

        GameObject helpDetailObject = ResourceLoader.CreatePrefab(HELP_DETAIL_MENU_PREFAB, _helpListParentGrid.transform);
        Debug.LogWarning("helpDetailObject : " + helpDetailObject);
        item.button = helpDetailObject.GetComponent<UIButton>();

        // Indexing throws KeyNotFoundException if the prefab lacks child part 1 or 2.
        Dictionary<int, GameObject> partsMap= TREE.GetChildList<GameObject>(helpDetailObject);
        item.selectObject = partsMap[(int)DetailItemChildParts.kSelectObj];
        item.name = partsMap[(int)DetailItemChildParts.kMenuName].GetComponent<UILabel>();

        _helpDetailItemList.Add(item);
    }


    for (int i = 0; i < _currentMenuCount; i++) 
    {
        // Detail rows are consecutive: with a begin number of 500 and a count of 3, rows 500, 501
        // and 502 are read.
        int dataNo = detailStartTableNo + i;

        // Rows with a list order of 0 or less get a hidden button, and their tableNo is not
        // updated.
        if (TableHelp.GetListOrder (dataNo) > 0)
        {
            _helpDetailItemList[i].tableNo = dataNo;

            _helpDetailItemList [i].name.text = TableHelp.GetListName (dataNo);

            // Builds a delegate that targets SelectMenu by name, with the item index i as its
            // argument.
            EventDelegate ob = UI.MakeEventDelegate (this, "SelectMenu", i);
            EventDelegate.Add (_helpDetailItemList [i].button.onClick, ob);

            _helpDetailItemList [i].button.gameObject.SetActive (true);
        } 
        else
        {
            _helpDetailItemList [i].button.gameObject.SetActive (false);
        }
    }

    // Hides pooled items left over from an earlier, longer list.
    for (int i = _currentMenuCount; i < _helpDetailItemList.Count; i++) 
    {
        _helpDetailItemList [i].button.gameObject.SetActive (false);
    }

    // The first entry is selected before the grid is repositioned; a later order then overrides
    // it, and an order of -1 leaves the first entry selected.
    if (_helpDetailItemList.Count > 0) 
    {
        SelectMenu (0);
    }

    _helpListParentGrid.Reposition ();

    if (order > -1) 
    {
        SelectMenu (order);
    }

    _backButton.gameObject.SetActive (isBackbuttonActive);

    // Strength 20 gives a slow spring back to the origin; SelectMenu uses 30000 so that changing
    // the text snaps the detail panel to the top almost at once.
    _helpListSpringPanel.target = _helpListOriginPosition;
    _helpListSpringPanel.strength = 20;
    _helpListSpringPanel.enabled = true;

    _detailSpringPanel.target = _detailOriginPosition;
    _detailSpringPanel.strength = 20;
    _detailSpringPanel.enabled = true;
}

private void SelectMenu(int order)
{
    // order must be below the pool size, or the list index throws.
    _detailText.text = TableHelp.GetExplanationString (_helpDetailItemList [order].tableNo);

    _detailSpringPanel.target = _detailOriginPosition;
    _detailSpringPanel.strength = 30000;
    _detailSpringPanel.enabled = true;

    // The selected entry shows its select object and an orange outline; the others hide it and use
    // a dark blue outline.
    for (int i = 0; i < _currentMenuCount; i++) 
    {
        if (order == i) 
        {
            _helpDetailItemList [i].selectObject.SetActive (true);
            _helpDetailItemList [i].name.effectColor = new Color32 (226, 133, 0, 255);
        } 
        else 
        {
            _helpDetailItemList [i].selectObject.SetActive (false);
            _helpDetailItemList [i].name.effectColor = new Color32 (8, 62, 137, 255);
        }
    }
}

/// <summary>
/// Back button handler; it opens HelpPopup without fade or scale effects and does not close this
/// popup itself.
/// </summary>
private void OpenHelpPopup()
{
    //이전 팝업 오픈
    HelpPopup popup = GetPopup<HelpPopup>(UIPopupNo.kHelpPopup);
    popup.OpenPopup (false, false, false);
}

public override void ClosePopup ()
{
    base.ClosePopup ();
}
}
}
