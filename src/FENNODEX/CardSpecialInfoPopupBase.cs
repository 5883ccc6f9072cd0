/*
 * Shows a card's special info popup. SetData looks up the card's special data in the custom table,
 * picks its first category and the addon whose key matches that category's special type. SetUI
 * then loads the card row, spawns or reuses a preview unit, plays its attack animation and builds
 * one tab per category. Addons call back into SetUI, SetSpecialInfo, ApplySpecial, ExtendSlot and
 * the info-button action, and subclasses supply those through the abstract members. OnInitialize
 * must run before SetData, because the custom table and the addon dictionary are set there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    public abstract class CardSpecialInfoPopupBase : PopupBase
    {
        /// <summary>
        /// Values are indexes into the inherited parts collection, so changing one makes a field
        /// read a different object.
        /// </summary>
        private enum Parts
        {
            kSpecialInfoParent      = 1,
            kSpecialCategoryParent  = 2,
            kSpecialTypeParent      = 10,
        }

        /// <summary>
        /// Keys into the child dictionary that TREE.GetChildList returns for the special info
        /// parent.
        /// </summary>
        private enum SpecialInfoParts
        {
            kBackground             = 0,
            kInGameUnitParent       = 1,
            kSpecialName            = 2,
            kIPTypeIcon             = 3,
        }

        private GameObject _specialInfoParent;                              // 스펙셜 정보 최상위 패렌트
        private UIGrid _specialCategoryParentGrid;                          // 스펙셜 카테고리들 패렌트 그리드
        private GameObject _specialTypeParent;                              // 스펙셜 종류별 패렌트

        // 스펙셜 정보부 컴포넌트
        private UIButton _specialBackgroundButton = null;                     // 백그라운드 버튼 
        private GameObject _specialInGameUnitParent = null;                 // 인게임 유닛 패렌트 오브젝트
        private UILabel _specialName = null;                                // 스펙셜 이름 라벨
        private UISprite _specialIPTypeIconSprite = null;                   // IP 종류 아이콘
        /// <summary>
        /// Filled once in OnInitialize from the category grid's children, in child order. SetUI
        /// hands these out as tabs in that same order.
        /// </summary>
        private List<CardSpecialInfoPopupCategoryButton> _cardSpecialInfoPopupCategoryButtonList = new List<CardSpecialInfoPopupCategoryButton>();
        /// <summary>
        /// Keyed by the int TREE.GetChildList gives each addon under the special type parent.
        /// SetCategoryAddon looks entries up by the detail's specialType cast to int, so an addon's
        /// key must equal the special type it serves.
        /// </summary>
        private Dictionary<int, CardSpecialInfoPopupAddonBase> _cardSpecialInfoPopupAddonDictionary = null;
        private const string SPECIAL_BACKGROUND_PREFIX = "special_background_";

        /// <summary>
        /// The addon for the selected category. It stays null until SetCategoryAddon first
        /// succeeds, which GetCurrentSelectedSpecialListItemBase checks for.
        /// </summary>
        private CardSpecialInfoPopupAddonBase _currentCardSpecialInfoPopupAddonBase = null;
        private TableCustomDataManager.CardSpecialData _cardSpecialCustomTableData = null;

        private TableCustomDataManager.CardSpecialData.SpecialData _cardSpecialData = null;                                                  // 스펙셜 데이터

        protected TableCustomDataManager.CardSpecialData.SpecialData cardSpecialData
        {
            get
            {
                return _cardSpecialData;
            }
        }

        private TableCustomDataManager.CardSpecialData.DetailSpecialData _detailSpecialData = null;                                               // 스펙셜 종류별 데이터

        protected TableCustomDataManager.CardSpecialData.DetailSpecialData detailSpecialData
        {
            get
            {
                return _detailSpecialData;
            }
        }

        private CardData _cardData = null;                                                                // 카드 데이터 

        protected CardData cardData
        {
            get
            {
                return _cardData;
            }
        }

        /// <summary>
        /// The card row currently shown. SetUI compares its no with the requested number and only
        /// replays the attack on a match, so setting this to null forces a full rebuild.
        /// </summary>
        private QUADABEX.TableCardData _currentCardTableData = null;                                                      // 카드 테이블 객체
        private FennodexUnitController _currentUnitController = null;                                                   // 연출을 위한 유닛 컨트롤러
        /// <summary>
        /// Preview units cached by unit table no, so moving between cards reuses instances. They
        /// are destroyed only in ClosePopup.
        /// </summary>
        private Dictionary<int, FennodexUnitController> _specialInGameUnitDictionary = new Dictionary<int, FennodexUnitController>();     // 인게임 유닛 딕셔너리

        protected FennodexUnitController currentUnitController
        {
            get
            {
                return _currentUnitController;
            }
        }

        /// <summary>
        /// Category key into the card's detail data. SetData starts it at the first category,
        /// SelectSpecialCategory changes it, and SetUI marks the tab with this key as selected.
        /// </summary>
        private int _currentSpecialCategoryIndex = 0;                                                               // 현재 선택된 스펙셜 카테고리 index

        // 초기화
        override protected void OnInitialize()
        {
            Dictionary<int, GameObject> _cachingPartDictionary = null;

            // 스펙셜 정보부 컴포넌트 로딩

            _specialInfoParent = parts[(int)Parts.kSpecialInfoParent];
            _cachingPartDictionary = TREE.GetChildList<GameObject>(_specialInfoParent);

            _specialBackgroundButton = _cachingPartDictionary[(int)SpecialInfoParts.kBackground].GetComponent<UIButton>();

            // Tapping the background replays the preview unit's attack animation.
            EventDelegate.Add(_specialBackgroundButton.onClick, SpecialInfoBackgroundClick);

            _specialInGameUnitParent = _cachingPartDictionary[(int)SpecialInfoParts.kInGameUnitParent];

            _specialName = _cachingPartDictionary[(int)SpecialInfoParts.kSpecialName].GetComponent<UILabel>();

            _specialIPTypeIconSprite = _cachingPartDictionary[(int)SpecialInfoParts.kIPTypeIcon].GetComponent<UISprite>();

            _specialCategoryParentGrid = parts[(int)Parts.kSpecialCategoryParent].GetComponent<UIGrid>();

            // Children without a CardSpecialInfoPopupCategoryButton are skipped, so the list can
            // be shorter than the child count; its length caps how many category tabs can appear.
            for (int i = 0; i < _specialCategoryParentGrid.transform.childCount; ++i)
            {
                Transform child = _specialCategoryParentGrid.transform.GetChild(i);
                CardSpecialInfoPopupCategoryButton characterSpecialInfoPopupCategoryButton = child.GetComponent<CardSpecialInfoPopupCategoryButton>();

                //캐릭터 스페셜 카테고리의 갯수가 모자랄 경우입니다.
                if (characterSpecialInfoPopupCategoryButton == null)
                {
                    continue;
                }

                _cardSpecialInfoPopupCategoryButtonList.Add(characterSpecialInfoPopupCategoryButton);
            }

            _specialTypeParent = parts[(int)Parts.kSpecialTypeParent];
            // 스펙셜 종류에 따른 팝업을 가져옵니다.
            _cardSpecialInfoPopupAddonDictionary = TREE.GetChildList<CardSpecialInfoPopupAddonBase>(_specialTypeParent);
            // Each addon is wired to this popup's callbacks once, here, and then hidden. SetUI
            // later shows only the chosen one.
            IDictionaryEnumerator addonIte = _cardSpecialInfoPopupAddonDictionary.GetEnumerator();
            CardSpecialInfoPopupAddonBase cardSpecialInfoPopupAddonBase = null;
            while (addonIte.MoveNext() == true)
            {
                cardSpecialInfoPopupAddonBase = addonIte.Value as CardSpecialInfoPopupAddonBase;

                cardSpecialInfoPopupAddonBase.Initailize();
                cardSpecialInfoPopupAddonBase.SetChangeCharacterAction(SetUI);
                cardSpecialInfoPopupAddonBase.SetSpecialInfoDelegate(SetSpecialInfo);
                cardSpecialInfoPopupAddonBase.SetApplySpecialAction(ApplySpecial);
                cardSpecialInfoPopupAddonBase.SetExtendSlotAction(ExtendSlot);
                cardSpecialInfoPopupAddonBase.SetInfoButtonClickAction(SpecialListItemInfoButtonAction);
                cardSpecialInfoPopupAddonBase.gameObject.SetActive(false);
            }

            // 스펙셜 커스텀 테이블
            _cardSpecialCustomTableData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>(TableCustomDataManager.TableCustomDataType.kCardSpecialData);

        }

        // 팝업 오픈
        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            // ClosePopup turns EventCamera off again. SpecialListItemInfoButtonAction also turns
            // it off while a child popup is open.
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            // 팝업에서 연출 하기 때문에 항상 true입니다.

            EventCamera.instance.SetActive(true);
        }

        // 팝업 닫기
        override public void ClosePopup()
        {
            // 팝업에서 연출 하기 때문에 항상 다시 켜줍니다.
            EventCamera.instance.SetActive(false);

            // 딕셔너리 안에 것들도 모두 지워줍니다.
            IDictionaryEnumerator ite = _specialInGameUnitDictionary.GetEnumerator();
            // Every cached preview unit is destroyed before the dictionary is cleared, so
            // reopening loads fresh prefabs.
            FennodexUnitController unitController = null;
            while (ite.MoveNext() == true)
            {
                unitController = ite.Value as FennodexUnitController;
                GameObject.Destroy(unitController.gameObject);
            }

            // 만약 사용하지 않던 유닛이 있을 경우를 대비하여 한번 클리어 해줍니다.
            _specialInGameUnitDictionary.Clear();

            // Stops an idle switch scheduled by SetCurrentUnitToAttack so it does not run after
            // close. Clearing the card row below also makes the next SetUI reload the card instead
            // of replaying the attack on a destroyed unit.
            CancelInvoke("SetCurrentUnitToIdle");

            // 유닛 컨트롤러 클리어.
            _currentUnitController = null;

            // 현재 table 데이터를 날려 줍니다.
            _currentCardTableData = null;

            // 부모의 함수를 실행합니다.
            base.ClosePopup();
        }

        // 렌더링 카메라 보이기
        protected void RenderCameraOn()
        {
            // Given to a child popup as its close callback in SpecialListItemInfoButtonAction, to
            // turn the camera back on.
            EventCamera.instance.SetActive(true);
        }

        // 유닛 컨트롤러의 연출 재생 시간을 받아옵니다.
        // 유닛 개체가 하나 일 경우 유닛컨트롤러의 애니메이션 재생 시간을 가져오고
        // 여러개일 경우 가장 긴 애니메이션 시간을 가져옵니다.
        public float GetAttackAnimationTime()
        {
            // With no card row loaded, the idle switch is scheduled for zero seconds.
            if (_currentCardTableData == null)
            {
                return 0;
            }

            var tableCardData = _currentCardTableData;

            // 가장 큰 공속 시간을 구하기 위해서 초기화
            float attackAnimationTime = 0;
            float currentAniTime = 0;

            // 팝업에서 보여줘야 하는 유닛이 총 몇 개인 지 확인합니다.
            int listSize = tableCardData.unitLinkList.Count;
            QUADABEX.TableUnitData tableData = null;

            // Takes the largest attackSpeed among all linked units as the delay. For attackSpeed
            // values 1.2 and 0.8 the result is 1.2, and a card with no linked units returns 0.
            for (int i = 0; i < listSize; i++)
            {
                tableData = QUADABEX.TableUnit.GetData(tableCardData.unitLinkList[i]);
                currentAniTime = tableData.attackSpeed;

                if (attackAnimationTime < currentAniTime)
                {
                    attackAnimationTime = currentAniTime;
                }
            }

            return attackAnimationTime;
        }

        // 유닛에게 attack 애니메이션을 시키고 각 유닛의 attack 시간 후 idle 애니메이션을 시킵니다.
        // 팝업 리뉴얼 후 미리 보여주고자 하는 캐릭터는 하나가 되어서 이렇게 코드가 바뀌었습니다.
        private void SetCurrentUnitToAttack()
        {
            // Does nothing until SetUI has assigned a unit controller, and again after ClosePopup
            // clears it.
            if (_currentUnitController == null)
            {
                return;
            }

            _currentUnitController.OnAnimation(UnitState.Attack);

            // Cancelling first restarts the timer on repeated taps instead of stacking idle calls.
            // Invoke finds the method by its name string, so renaming SetCurrentUnitToIdle breaks
            // this.
            CancelInvoke("SetCurrentUnitToIdle");
            Invoke("SetCurrentUnitToIdle", GetAttackAnimationTime());
        }

        // 유닛에게 idle 애니메이션을 시킵니다.
        private void SetCurrentUnitToIdle()
        {
            if (_currentUnitController == null)
            {
                return;
            }

            _currentUnitController.OnAnimation(UnitState.Idle);

        }

        // 데이터 셋팅하기
        public void SetData(CardData cardData)
        {
            // The card is stored before any early return, so cardData reflects the latest call
            // even when no special data is found.
            _cardData = cardData;

            // table115Link is the key into the special custom table. A null result returns and
            // leaves the rest of the popup as it was.
            int table115Link = TableCard.GetTable115Link(cardData.originTableNo);
            _cardSpecialData = _cardSpecialCustomTableData.GetSpecialData(table115Link);

            if (_cardSpecialData == null)
            {
                return;
            }

            // A negative index means there is no category to show, so nothing further is set.
            _currentSpecialCategoryIndex = _cardSpecialData.GetFirstCategoryIndex();

            if(_currentSpecialCategoryIndex < 0)
            {
                return;
            }

            if (SetCategoryAddon() == false)
            {
                return;
            }

            // Zero tells SetUI to use _cardData.tableNo, which is this popup's own card.
            int unitTableNo = 0;

            // 보여줘야 하는 유닛의 tableNo를 인자로 호출합니다.
            SetUI(unitTableNo);
        }

        // Fills the addon of the current category's special type for the popup's own card. A
        // special type with no matching addon child under kSpecialTypeParent is logged, and the
        // popup is not filled in.
        private bool SetCategoryAddon()
        {
            // SetSpecialDataList runs before GetSpecialSettingAble, and the addon receives the
            // setting flag before its SetData call.
            _detailSpecialData = _cardSpecialData.GetDetailSpecialData(_currentSpecialCategoryIndex);

            // _detailSpecialData is already updated at this point. A missing key returns false and
            // keeps the previously chosen addon in place.
            if (_cardSpecialInfoPopupAddonDictionary.ContainsKey((int)_detailSpecialData.specialType) == false)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[CardSpecialInfoPopupBase] SetCategoryAddon, _specialTypeAddonDictionary not contain key. key= ", _detailSpecialData.specialType);
                return false;
            }

            _currentCardSpecialInfoPopupAddonBase = _cardSpecialInfoPopupAddonDictionary[(int)_detailSpecialData.specialType];

            SetSpecialDataList();
            bool specialSettingAble = GetSpecialSettingAble();

            _currentCardSpecialInfoPopupAddonBase.SetSpecialSettingAble(specialSettingAble);

            _currentCardSpecialInfoPopupAddonBase.SetData(_cardSpecialData, _detailSpecialData, _cardData);
            return true;
        }

        // 인자의 불린값으로 모든 인게임 유닛 오브젝트들을 켜거나 끕니다.
        private void SetActiveAllInGameUnit(bool isActive)
        {
            IDictionaryEnumerator ite = _specialInGameUnitDictionary.GetEnumerator();
            FennodexUnitController unitController = null;
            while (ite.MoveNext() == true)
            {
                unitController = ite.Value as FennodexUnitController;
                unitController.gameObject.SetActive(isActive);
            }
        }

        // 인자의 불린값으로 모든 스펙셜의 종류별 팝업들을 켜거나 끕니다.
        private void SetActiveAllCardSpecialPopupAddon(bool isActive)
        {
            IDictionaryEnumerator ite = _cardSpecialInfoPopupAddonDictionary.GetEnumerator();
            CardSpecialInfoPopupAddonBase popupAddon = null;

            while (ite.MoveNext() == true)
            {
                popupAddon = ite.Value as CardSpecialInfoPopupAddonBase;
                popupAddon.gameObject.SetActive(isActive);
            }
        }

        // 유닛 컨트롤러를 가져옵니다.
        // 단, 인자로 들어온 유닛 테이블 데이터가 유닛 컨트롤러 딕셔너리 안에 없는 경우 프리팹을 로딩하여
        // 딕셔너리에 담아준 후 리턴합니다.
        private FennodexUnitController GetUnitController(QUADABEX.TableUnitData unitTableData, bool isOwn)
        {
            QUADABEX.DirectingController directingController = null;
            FennodexUnitController fennodexUnitController = null;

            // 딕셔너리 안에 키 값이 없으면 프리팹을 로딩하여 생성 후 추가해줍니다.
            if (_specialInGameUnitDictionary.ContainsKey(unitTableData.no) == false)
            {
                string charResourcePath = "ingameunit/" + unitTableData.resourceName;
                GameObject unitPrefab = QUADABEX.ResourceLoader.CreatePrefab(charResourcePath, _specialInGameUnitParent.transform, true);

                fennodexUnitController = unitPrefab.GetComponent<FennodexUnitController>();
                _specialInGameUnitDictionary.Add(unitTableData.no, fennodexUnitController);

                // 레이어 조정
                directingController = unitPrefab.GetComponent<QUADABEX.DirectingController>();

                // All renderers of the new unit are moved to the InGameUnit layer.
                directingController.SetLayerAllRenderer(LayerMask.NameToLayer("InGameUnit"));
            }

            // 해당 키 값의 unitController를 넣어줍니다.
            fennodexUnitController = _specialInGameUnitDictionary[unitTableData.no];

            // directingController is set above only for a newly created unit, so a cached unit
            // fetches its component here.
            if (directingController == null)
            {
                directingController = fennodexUnitController.GetComponent<QUADABEX.DirectingController>();
            }

            // Owned specials pass black, others pass -0.5 on each channel. This runs on every
            // call, so a reused unit follows the latest ownership.
            directingController.SetAddColor(isOwn == true ? Color.black : new Color(-0.5f, -0.5f, -0.5f));

            return fennodexUnitController;
        }

        // 데이터를 읽고 카리스마 스펙셜 정보를 표시합니다.
        virtual protected void SetUI(int tableNo = 0)
        {
            // 0 means the popup's own card. Addons can pass another card number through the
            // change-character callback to preview that card.
            int tempTableNo = tableNo;

            if(tempTableNo == 0)
            {
                tempTableNo = _cardData.tableNo;
            }
            
            // When the same card is already shown, only the attack animation replays and the tabs
            // and addon stay untouched.
            if(_currentCardTableData != null && _currentCardTableData.no == tempTableNo)
            {
                SetCurrentUnitToAttack();
                return;
            }

            _currentCardTableData = TableCard.GetData(tempTableNo);

            if (_currentCardTableData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[CardSpecialInfoPopupBase] SetUI, _currentCardTableData is null. unitTableNo= ", tempTableNo);

                // 카드 테이블이 비어 있는 것이므로 인게임 유닛 활성화 모두 꺼줍니다.
                SetActiveAllInGameUnit(false);
                return;
            }

            // The subclass reports through isOwnedSpecial whether the shown card is an owned
            // special, and that decides the unit's tint below.
            bool isOwnedSpecial = false;
            int specialSlotIndex = -1;
            //본인이 소유한 스페셜... 내부 특정 기능에서...
            SetSpecialInfo(tempTableNo, out isOwnedSpecial, out specialSlotIndex);

            _specialBackgroundButton.normalSprite = GetIPTypeBackgroundSpriteName(_currentCardTableData.iPType);

            // All cached units are hidden first, so only the current card's unit ends up visible.
            SetActiveAllInGameUnit(false);

            // 카드의 유닛 관련 정보를 바꿔줍니다.
            QUADABEX.TableUnitData unitTableData = QUADABEX.TableUnit.GetData(_currentCardTableData.unitLinkList[0]);
            // Only the first linked unit is previewed, while GetAttackAnimationTime times all
            // linked units.
            _currentUnitController = GetUnitController(unitTableData, isOwnedSpecial);
            // resourceSizeControl scales evenly on all axes: 1.5 gives a local scale of (1.5, 1.5,
            // 1.5).
            _currentUnitController.transform.localScale = Vector3.one * unitTableData.resourceSizeControl;
            // 인게임 유닛을 활성화 해줍니다.
            _currentUnitController.gameObject.SetActive(true);

            // 유닛 소리는 팝업 열리자 마자 나면 안되기에 카드의 유닛 소리를 가져옵니다.
            QUADABEX.ResourceLoader.PlayEffectSound("Sound/Unit/", _currentCardTableData.startUnitSound, false);

            // Each newly shown card starts in attack and falls back to idle after
            // GetAttackAnimationTime seconds.
            SetCurrentUnitToAttack();

            // 스펙셜 이름 셋팅
            _specialName.text = _currentCardTableData.name;

            //IP타입 아이콘 셋팅
            _specialIPTypeIconSprite.spriteName = FENNODEXUtil.GetIPTypeLogoSpriteName(_currentCardTableData.iPType);

            // 카테고리 버튼 셋팅
            SetActiveAllCardSpecialInfoPopupCategoryButton(false);

            // Tabs are rebuilt from scratch: every button is hidden, then one is reactivated per
            // category in dictionary order. With three categories and two buttons, the third gets
            // no tab and an error is logged.
            var ite = _cardSpecialData.GetDetailSpecialDataDictionaryEnumerator();
            int cateoryIndex = 0;
            TableCustomDataManager.CardSpecialData.DetailSpecialData detailSpecialData = null;
            CardSpecialInfoPopupCategoryButton popupButton = null;

            while (ite.MoveNext() == true)
            {
                cateoryIndex = (int)ite.Key;
                detailSpecialData = ite.Value as TableCustomDataManager.CardSpecialData.DetailSpecialData;

                popupButton = GetCardSpecialInfoPopupCategoryButton();

                if (popupButton == null)
                {
                    continue;
                }

                popupButton.SetData(cateoryIndex, detailSpecialData.specialTypeName, SelectSpecialCategory);
                popupButton.SetSelected(cateoryIndex == _currentSpecialCategoryIndex);
            }

            // Lays the grid out again after the set of active buttons changed.
            _specialCategoryParentGrid.Reposition();

            // 스페셜 팝업 애드온을 켜줍니다.
            SetActiveAllCardSpecialPopupAddon(false);
            // Only the addon chosen by the last successful SetCategoryAddon stays visible.
            _currentCardSpecialInfoPopupAddonBase.gameObject.SetActive(true);
        }

        private string GetIPTypeBackgroundSpriteName(QUADABEX.IPType ipType)
        {
            // An IPType whose name is Foo yields special_background_foo.
            return SPECIAL_BACKGROUND_PREFIX + ipType.ToString().ToLower();
        }

        private void SetActiveAllCardSpecialInfoPopupCategoryButton(bool isActive)
        {
            CardSpecialInfoPopupCategoryButton popupButton = null;

            for(int i = 0; i < _cardSpecialInfoPopupCategoryButtonList.Count; ++i)
            {
                popupButton = _cardSpecialInfoPopupCategoryButtonList[i];
                popupButton.gameObject.SetActive(isActive);
            }
        }

        private CardSpecialInfoPopupCategoryButton GetCardSpecialInfoPopupCategoryButton()
        {
            CardSpecialInfoPopupCategoryButton popupButton = null;

            for (int i = 0; i < _cardSpecialInfoPopupCategoryButtonList.Count; ++i)
            {
                popupButton = _cardSpecialInfoPopupCategoryButtonList[i];

                // An inactive button counts as free, and activating it marks it taken, so
                // successive calls return the next one in list order.
                if(popupButton.gameObject.activeInHierarchy == false)
                {
                    popupButton.gameObject.SetActive(true);
                    return popupButton;
                }
            }

            QUADABEX.Debug.LogError("[CardSpecialInfoPopupBase] GetCardSpecialInfoPopupCategoryButton, Not enough CardSpecialinfoPopupCategoryButton");

            return null;
        }

        private void SpecialInfoBackgroundClick()
        {
            SetCurrentUnitToAttack();
        }

        private void SelectSpecialCategory(int categoryIndex)
        {
            // Tapping the tab that is already selected does nothing.
            if(_currentSpecialCategoryIndex == categoryIndex)
            {
                return;
            }

            // The index is updated before SetCategoryAddon reads it.
            _currentSpecialCategoryIndex = categoryIndex;

            if (SetCategoryAddon() == false)
            {
                return;
            }

            // Clearing the loaded card makes SetUI rebuild the tabs and the addon for the new category.
            _currentCardTableData = null;

            SetUI(0);
        }

        private void SpecialListItemInfoButtonAction(CardData cardData)
        {
            // The subclass opens the detail popup. When it closes, RenderCameraOn restores the
            // camera turned off below.
            PopupBase popup = OpenSpecialCardInfoPopup(cardData);

            if(popup == null)
            {
                QUADABEX.Debug.LogError("[CardSpecialInfoPopup] SpecialListItemInfoButtonAction, popup is null.");
                return;
            }
            
            popup.SetCloseAfterFunc(RenderCameraOn);
            EventCamera.instance.SetActive(false);
        }

        protected SpecialListItemBase GetCurrentSelectedSpecialListItemBase()
        {
            // Null until a category addon has been chosen.
            if(_currentCardSpecialInfoPopupAddonBase == null)
            {
                return null;
            }

            return _currentCardSpecialInfoPopupAddonBase.currentSelectedListItem;
        }

        // 스페셜 리스트 데이터를 초기화 합니다.
        protected abstract void SetSpecialDataList();

        // 스펙셜 정보를 가져옵니다.
        protected abstract void SetSpecialInfo(int cardTableNo, out bool isOwnedSpecial, out int specialSlotIndex);

        // 스펙셜 부여를 요청 합니다.
        protected abstract void ApplySpecial(int specialCardTableNo, int specialSlotIndex);

        /// <summary>
        /// Remaining hooks for subclasses: addons call ExtendSlot, the info-button path calls
        /// OpenSpecialCardInfoPopup, and SetCategoryAddon hands GetSpecialSettingAble's result to
        /// the addon.
        /// </summary>
        protected abstract void ExtendSlot();
        protected abstract PopupBase OpenSpecialCardInfoPopup(CardData cardData);
        protected abstract bool GetSpecialSettingAble();
    }
}
