/*
 * Runs the shop screen, which lists purchasable item packs in stacked category sections inside one
 * scroll view. OnInitialize must run first: it caches every section, label, button and timer that
 * the other methods index into. Opening the view calls SetData, which rebuilds the per-category
 * lists of pack table rows from shop storage, the user's ladder tier row and owned buff items, and
 * then calls SetUI. SetUI reuses or creates item slots, restarts three countdowns and restacks the
 * visible sections. Category buttons scroll a SpringPanel to a section, item clicks open purchase
 * popups, and every successful purchase, timer expiry or server refresh ends in SetData again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using QUADABEX;
using Debug = QUADABEX.Debug;
namespace FENNODEX
{
  public class ShopView : ContentsUIBase
  {
    /// <summary>
    /// The integer values double as dictionary keys for both the section children under the scroll
    /// object and the category buttons, so prefab child keys must match them. kBegin and
    /// kSpecialOffer share the value 1, and every category loop runs from kBegin up to but
    /// excluding kCount, which covers values 1 to 6.
    /// </summary>
    public enum ShopCategory
    {
      kNone = 0,
      kBegin,
      kSpecialOffer = kBegin,
      kCard,
      kBoosterPack,
      kGold,
      kCandy,
      kBuff,
      kCount,
    }

    /// <summary>
    /// Carries a pack table row together with the price the popup reports for it. IsAbleToBuyItem
    /// compares wealthValue with the user's holdings for gold and candy.
    /// </summary>
    public struct ShopBuyItemData
    {
      public ShopBuyItemData(TableShopItemPackData shopItemPackData, int wealthValue)
      {
        _shopItemPackData = shopItemPackData;
        _wealthValue = wealthValue;
      }

      public TableShopItemPackData shopItemPackData { get { return _shopItemPackData; } }
      public int wealthValue { get { return _wealthValue; } }

      private TableShopItemPackData _shopItemPackData;
      private int _wealthValue;
    }

    /// <summary>
    /// Key passed to GetPart to fetch the root object whose children are looked up with Parts.
    /// </summary>
    enum DirectingParts
    {
      kDirectingParent = 100,
    }

    /// <summary>
    /// Child keys under the directing parent that OnInitialize reads.
    /// </summary>
    enum Parts
    {
      kLoopBackground = 1,
      kScrollShop = 2,
      kShopCategory = 10,
      kBackButton = 99,
    }

    /// <summary>
    /// Child key, under each category button, of the object shown while that category is selected.
    /// </summary>
    enum ShopCategoryButtonParts
    {
      kSelect = 1,
    }

    /// <summary>
    /// Child keys inside the card section; the reset-ad parent holds the children listed in
    /// ShopCardResetAdParts.
    /// </summary>
    enum ShopCardCategoryParts
    {
      kNewCardTimer = 2,
      kShopCardResetAdParent = 10,
    }

    enum ShopCardResetAdParts
    {
      kTotalAdResetCountLabel = 1,
      kShopAdLockButton = 2,
      kNextShopAdTimerLabel = 3,
    }

    enum ShopBoosterCategoryParts
    {
      kSeason = 2,
    }

    enum ShopBuffCategoryParts
    {
      kBuffTimer = 2,
      kTimerTween = 3,
      kTermsButton = 5,
    }

    /// <summary>
    /// Child keys shared by every section root; the list parent is required by ShopCategoryPart,
    /// while the title child is optional.
    /// </summary>
    enum ShopCategoryBaseParts
    {
      kListParent = 0,
      kTilte = 1,
    }

    /// <summary>
    /// Vertical step that SetUI takes for a section whose grid holds one row;
    /// GetShopCategoryPlusHeight adds the height of any extra rows.
    /// </summary>
    private const float SHOP_SCROLL_BASE_HEIGHT = 610f;

    /// <summary>
    /// Caches the children of one category section root, the grid that receives item slots, and the
    /// optional title bar. The constructor logs and returns on a null root, which leaves every
    /// field null. Otherwise the Dictionary indexer throws if the list-parent child is missing,
    /// while a missing title child just leaves titleBar null. itemList is the slot pool for the
    /// section: this class only adds to it, and SetShopCategoryItemList hides extra slots instead
    /// of removing them.
    /// </summary>
    private class ShopCategoryPart
    {
      public ShopCategoryPart(GameObject rootGameObject)
      {
        if (rootGameObject == null)
        {
          Debug.LogError("[ShopCategoryPart] ShopCategoryPart, rootGameObject is null");
          return;
        }
        _rootGameObject = rootGameObject;
        _parts = TREE.GetChildList<GameObject>(_rootGameObject);
        _parentGrid = _parts[(int)ShopCategoryBaseParts.kListParent].GetComponent<UIGrid>();
        if (_parts.ContainsKey((int)ShopCategoryBaseParts.kTilte))
        {
          _titleBar = _parts[(int)ShopCategoryBaseParts.kTilte];
        }
      }
      public GameObject rootGameObject { get { return _rootGameObject; } }
      public Dictionary<int, GameObject> parts { get { return _parts; } }
      public UIGrid parentGrid { get { return _parentGrid; } }
      public GameObject titleBar { get { return _titleBar; } }
      public List<ShopItemBase> itemList { get { return _itemList; } }

      private GameObject _rootGameObject = null;
      private Dictionary<int, GameObject> _parts = null;
      private UIGrid _parentGrid = null;
      private GameObject _titleBar = null;

      private List<ShopItemBase> _itemList = new List<ShopItemBase>();
    }

    /// <summary>
    /// Prefab loaded by CreateShopItemBase for each category; gold and candy share one prefab. A
    /// category without an entry here would make the lookup throw when its first slot is created.
    /// </summary>
    private readonly Dictionary<ShopCategory, string> SHOP_PREFAB_PATH = new Dictionary<ShopCategory, string>()
    {
      {ShopCategory.kBegin, "ListItem/ShopSpecialItem"},
      {ShopCategory.kCard, "ListItem/ShopCardItem"},
      {ShopCategory.kBoosterPack, "ListItem/ShopBoosterPackItem"},
      {ShopCategory.kGold, "ListItem/ShopWealthItem"},
      {ShopCategory.kCandy, "ListItem/ShopWealthItem"},
      {ShopCategory.kBuff, "ListItem/ShopBuffItem"},
    };

    /// <summary>
    /// Sound played when a special-offer, gold or candy item is clicked. ShopItemBaseClick indexes
    /// this dictionary only for those three categories, and the special-offer entry is an empty
    /// name.
    /// </summary>
    private readonly Dictionary<ShopCategory, string> SHOP_CATEGORY_SOUND_NAME = new Dictionary<ShopCategory, string>()
    {
      {ShopCategory.kGold, "gold_normal_sound"},
      {ShopCategory.kCandy, "candy_normal_sound"},
      {ShopCategory.kBegin, string.Empty},
    };

    private ProductDirectingComponent _productDirectingComponent = null;

    private GameObject _loopBackgroundParent = null;
    private GameObject _scrollShopParent = null;
    private GameObject _shopCategoryButtonParent = null;

    private LoopBackground _loopBackground = null;
    private UIScrollView _shopScrollView = null;
    private SpringPanel _shopScrollViewSpringPanel = null;

    private UILabel _shopCardCategoryNewCardAppearTimer = null;
    private FENNODEXTimer _newCardAppearTimer = null;

    private UILabel _cardResetTotalCountLabel = null;
    private UIButton _cardResetAdLockButton = null;
    private UILabel _cardResetNextAdTimerLabel = null;
    private FENNODEXTimer _cardResetTimer = null;

    private UILabel _shopBoosterCategorySeasonTitle = null;

    private UILabel _shopBuffCategoryBuffAvailableTimer = null;
    private UITweener _shopBuffCategoryTimerTween = null;
    private FENNODEXTimer _buffAvailableTimer = null;

    /// <summary>
    /// Category buttons keyed by their child key, which CategoryButtonClick and ChangeCategory
    /// treat as a ShopCategory value.
    /// </summary>
    private Dictionary<int, UIButton> _shopCategoryButtonDictionary = null;
    private Dictionary<int, GameObject> _shopCategoryButtonSelectObjectDictionary = new Dictionary<int, GameObject>();

    /// <summary>
    /// Both dictionaries are keyed by (int)ShopCategory. The item-data lists are cleared and
    /// refilled by SetData but kept in place, so their entries persist across refreshes.
    /// </summary>
    private Dictionary<int, ShopCategoryPart> _shopCategoryPartsDictionary = new Dictionary<int, ShopCategoryPart>();
    private Dictionary<int, List<TableShopItemPackData>> _shopCategoryItemDataDictionary = new Dictionary<int, List<TableShopItemPackData>>();
    /// <summary>
    /// Per-slot increase values for the booster pack section, paired with slots by index in SetUI;
    /// stays null until a tier row supplies a non-empty list.
    /// </summary>
    private List<int> _shopBoosterPackCategoryItemIncreaseWealthValue = null;

    /// <summary>
    /// Section positions as authored in the prefab, read once in OnInitialize before SetUI moves
    /// the sections.
    /// </summary>
    private Vector3 _shopSpecialOfferStartPosition = Vector3.zero;
    private Vector3 _shopNormalStartPosition = Vector3.zero;

    /// <summary>
    /// The scroll start is the special-offer start when a special offer exists, otherwise the
    /// normal start. The adjust value is their difference, which ChangeCategory adds so that
    /// scrolling targets stay consistent in either layout.
    /// </summary>
    private Vector3 _shopScrollStartPosition = Vector3.zero;
    private Vector3 _shopScrollAdjustValue = Vector3.zero;

    /// <summary>
    /// Each flag tells SetUI whether SetData found a time worth counting down to; when false, the
    /// matching DateTime is left stale and must not be used.
    /// </summary>
    private DateTime _shopCardCategoryNewCardAppearTime;
    private bool _isNewCardAppearTimeSetting = false;

    private DateTime _shopBuffCategoryBuffAvailableTime;
    private bool _isBuffAvailableTimeSetting = false;

    private ShopCategory _startCategory;
    /// <summary>
    /// Set to kNone while the user drags, so that no button counts as selected and a click on any
    /// category is accepted.
    /// </summary>
    private ShopCategory _currentCategory;

    /// <summary>
    /// Wires the view once. It caches parts by child key, hooks scroll and spring events, builds
    /// one ShopCategoryPart per section under the scroll object, and records the authored positions
    /// of the special-offer and card sections. It then caches the card, booster and buff labels,
    /// adds three separate timer components to this object, and binds every category button and the
    /// back button. Any missing child key throws from the Dictionary indexer.
    /// </summary>
    protected override void OnInitialize()
    {
      _productDirectingComponent = base.gameObject.AddComponent<ProductDirectingComponent>();

      // parts 세팅.
      GameObject parent = GetPart<GameObject>(DirectingParts.kDirectingParent);
      Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(parent);

      _loopBackgroundParent = parts[(int)Parts.kLoopBackground];
      _scrollShopParent = parts[(int)Parts.kScrollShop];

      Dictionary<int, GameObject> shopCatgeoryPartsList = null;
      IDictionaryEnumerator itor = null;
      GameObject gameObject = null;
      int key = 0;

      _shopScrollView = _scrollShopParent.GetComponent<UIScrollView>();
      _shopScrollView.onDragStarted += ScrollDragStarted;
      _shopScrollView.onDragFinished += ScrollDragFinished;

      // SpringPanel drives every programmatic scroll in ChangeCategory and CloseView, so one is
      // added when the scroll view lacks it.
      _shopScrollViewSpringPanel = _shopScrollView.GetComponent<SpringPanel>();
      if (_shopScrollViewSpringPanel == null)
      {
        _shopScrollViewSpringPanel = _shopScrollView.gameObject.AddComponent<SpringPanel>();
      }
      _shopScrollViewSpringPanel.onFinished += ScrollMoveFinished;

      // Section keys come straight from child keys, so the sections must be keyed 1 to 6 to match
      // ShopCategory; the two start-position reads below throw otherwise.
      shopCatgeoryPartsList = TREE.GetChildList<GameObject>(_scrollShopParent);

      itor = shopCatgeoryPartsList.GetEnumerator() as IDictionaryEnumerator;

      while (itor.MoveNext())
      {
        key = (int)itor.Key;
        gameObject = itor.Value as GameObject;

        ShopCategoryPart shopCategoryPart = new ShopCategoryPart(gameObject);

        _shopCategoryPartsDictionary.Add(key, shopCategoryPart);
      }

      _shopSpecialOfferStartPosition = _shopCategoryPartsDictionary[(int)ShopCategory.kBegin].rootGameObject.transform.localPosition;
      _shopNormalStartPosition = _shopCategoryPartsDictionary[(int)ShopCategory.kCard].rootGameObject.transform.localPosition;

      // 카드 상점 파트.
      shopCatgeoryPartsList = _shopCategoryPartsDictionary[(int)ShopCategory.kCard].parts;

      _shopCardCategoryNewCardAppearTimer = shopCatgeoryPartsList[(int)ShopCardCategoryParts.kNewCardTimer].GetComponent<UILabel>();

      // Each timer reports ticks to a label-update action and expiry to an end action; SetUI
      // decides when each one starts.
      _newCardAppearTimer = base.gameObject.AddComponent<FENNODEXTimer>();
      _newCardAppearTimer.SetTimerAction(NewCardAppearTimerAction); 
      _newCardAppearTimer.SetTimeEndAction(NewCardAppearTimeEndAction);      

      gameObject = shopCatgeoryPartsList[(int)ShopCardCategoryParts.kShopCardResetAdParent];
      shopCatgeoryPartsList = TREE.GetChildList<GameObject>(gameObject);

      _cardResetTotalCountLabel = shopCatgeoryPartsList[(int)ShopCardResetAdParts.kTotalAdResetCountLabel].GetComponent<UILabel>();

      _cardResetAdLockButton = shopCatgeoryPartsList[(int)ShopCardResetAdParts.kShopAdLockButton].GetComponent<UIButton>();
      EventDelegate.Add(_cardResetAdLockButton.onClick, CardResetLockButtonClick);

      _cardResetNextAdTimerLabel = shopCatgeoryPartsList[(int)ShopCardResetAdParts.kNextShopAdTimerLabel].GetComponent<UILabel>();

      _cardResetTimer = base.gameObject.AddComponent<FENNODEXTimer>();
      _cardResetTimer.SetTimerAction(CardResetTimerAction); 
      _cardResetTimer.SetTimeEndAction(CardResetTimeEndAction);      

      // 부스터팩 상점 파트.
      shopCatgeoryPartsList = _shopCategoryPartsDictionary[(int)ShopCategory.kBoosterPack].parts;

      _shopBoosterCategorySeasonTitle = shopCatgeoryPartsList[(int)ShopBoosterCategoryParts.kSeason].GetComponent<UILabel>();

      // 버프 상점 파트.
      shopCatgeoryPartsList = _shopCategoryPartsDictionary[(int)ShopCategory.kBuff].parts;

      _shopBuffCategoryBuffAvailableTimer = shopCatgeoryPartsList[(int)ShopBuffCategoryParts.kBuffTimer].GetComponent<UILabel>();
      _shopBuffCategoryTimerTween = shopCatgeoryPartsList[(int)ShopBuffCategoryParts.kTimerTween].GetComponent<UITweener>();

      UIButton button = shopCatgeoryPartsList[(int)ShopBuffCategoryParts.kTermsButton].GetComponent<UIButton>();
      EventDelegate.Add(button.onClick, OpenShopTermsLink);

      _buffAvailableTimer = base.gameObject.AddComponent<FENNODEXTimer>();
      _buffAvailableTimer.SetTimerAction(BuffAvailableTimerAction); 
      _buffAvailableTimer.SetTimeEndAction(BuffAvailableTimeEndAction);      

      _loopBackground = _loopBackgroundParent.GetComponent<LoopBackground>();
      _loopBackground.SetUp(_shopScrollView, 199f);


      UIButton shopCategoryButton = null;

      gameObject = parts[(int)Parts.kShopCategory];
      shopCatgeoryPartsList = TREE.GetChildList<GameObject>(gameObject);
      // The buttons are the children of the child keyed 100 under the category holder, keyed by
      // category value.
      _shopCategoryButtonParent = shopCatgeoryPartsList[100];
      _shopCategoryButtonDictionary = TREE.GetChildList<UIButton>(_shopCategoryButtonParent);

      itor = _shopCategoryButtonDictionary.GetEnumerator() as IDictionaryEnumerator;

      while (itor.MoveNext())
      {
        shopCategoryButton = itor.Value as UIButton;

        // Binds by method name with one parameter slot, so NGUI invokes CategoryButtonClick with
        // the button's key; renaming that method breaks the binding without a compile error.
        EventDelegate eventDelegate = new EventDelegate(this, "CategoryButtonClick");
        EventDelegate.Parameter parameter = new EventDelegate.Parameter();
        parameter.value = (int)itor.Key;
        eventDelegate.parameters[0] = parameter;
        EventDelegate.Add(shopCategoryButton.onClick, eventDelegate);

        shopCatgeoryPartsList = TREE.GetChildList<GameObject>(shopCategoryButton.gameObject);
        // The select marker of each button is stored under the same key so that ChangeCategory can
        // show it.
        _shopCategoryButtonSelectObjectDictionary.Add((int)itor.Key, shopCatgeoryPartsList[(int)ShopCategoryButtonParts.kSelect]);
      }

      shopCategoryButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
      EventDelegate.Add(shopCategoryButton.onClick, BackButtonClick);
      // The same handler serves the on-screen back button and the view's back-button close action.
      SetBackButtonCloseViewAction(BackButtonClick);
    }

    /// <summary>
    /// When the view is already showing, this only scrolls. Otherwise OpenView scrolls to the start
    /// category first, the requested category then replaces it, and the spring strength is raised
    /// from ChangeCategory's 15 to 1000 so the panel moves there quickly instead of gliding.
    /// </summary>
    public void OpenViewWithSetCategory(ShopCategory shopCategory)
    {
      if (ContentsUIBase.currentView == this)
      {
        ChangeCategory(shopCategory);
      }
      else
      {
        OpenView();
        ChangeCategory(shopCategory);
        _shopScrollViewSpringPanel.strength = 1000f;
      }
    }

    /// <summary>
    /// Hides chat and rebuilds all data and UI, then scrolls to the start category. Afterwards it
    /// resumes the current tutorial step when IsInclusiveValue accepts the start table numbers of
    /// tutorial sections 13 and 14.
    /// </summary>
    public override void OpenView()
    {
      base.OpenView();
      MonoSingleton<ChattingView>.instance.SetChattingUIActive(false);

      SetData();

      ChangeCategory(_startCategory);

      int beginTutorialTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section13);
      int endTutorialTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section14);

      if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(endTutorialTableNo, beginTutorialTableNo))
      {
        MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo);
      }
    }

    /// <summary>
    /// Sends the panel back to the scroll start with a strong spring before closing, so the next
    /// open begins at the top of the list.
    /// </summary>
    public override void CloseView()
    {
      MonoSingleton<ChattingView>.instance.SetChattingUIActive(true);
      _shopScrollViewSpringPanel.target = _shopScrollStartPosition;
      _shopScrollViewSpringPanel.strength = 1000f;
      _shopScrollViewSpringPanel.enabled = true;
      base.CloseView();
    }

    /// <summary>
    /// The ad feature stays locked while the current tutorial table number is at or below the value
    /// returned by GetAdvertisementTutorialWinCount(1).
    /// </summary>
    public static bool IsAdLock()
    {
      bool isAdLock = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo <= TableInitTable.GetAdvertisementTutorialWinCount(1);

      return isAdLock;
    }

    /// <summary>
    /// Returns true only when AdManager allows the card-reset ad and the lobby server time has
    /// passed nextAbleTime. Both out values are passed back to SetUI, which forwards them to every
    /// card slot. The check always uses the card-reset ad table number.
    /// </summary>
    public static bool IsAbleUI(int adTableNo, out bool isAbleToShowAd, out DateTime nextAbleTime)
    {
      nextAbleTime = DateTime.UtcNow;
      isAbleToShowAd = AdManager.AbleToShowAd(PJConst.ADS_CARD_RESET_TABLE_NO, out nextAbleTime);

      bool isTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, nextAbleTime);

      return isAbleToShowAd && isTimeOver; ;
    }

    /// <summary>
    /// Rebuilds the shop model from storage and ends by calling SetUI, so every caller gets a
    /// refreshed screen. The lists are cleared in place rather than replaced, and the two timer
    /// flags are reset before they are searched again.
    /// </summary>
    private void SetData()
    {
      // 카테고리별 데이터 세팅.
      for (ShopCategory shopCategory = ShopCategory.kBegin; shopCategory < ShopCategory.kCount; ++shopCategory)
      {
        // 카테고리별 상품리스트 인덱스.
        if (_shopCategoryItemDataDictionary.ContainsKey((int)shopCategory))
        {
          _shopCategoryItemDataDictionary[(int)shopCategory].Clear();
        }
      }

      if (_shopBoosterPackCategoryItemIncreaseWealthValue != null)
      {
        _shopBoosterPackCategoryItemIncreaseWealthValue.Clear();
      }

      _isNewCardAppearTimeSetting = false;
      _isBuffAvailableTimeSetting = false;

      // 연관 테이블 정보 세팅.
      TableLadderTierData tableLadderTierData = TableLadderTier.GetData((int)GSingleton<StorageUser>.instance.userData.tier);

      // 카드 카테고리 데이터.
      List<int> shopCardTableNoList = new List<int>();
      // For the card section, entries with a card table number of 0 are skipped. The rest
      // contribute their shop table number and their refresh time, and the smallest refresh time
      // wins: refresh times of 500 and 300 give a countdown target of 300. double.MaxValue is only
      // a starting value and is discarded when no card is kept, because the flag then stays false.
      List<ShopCardData> shopCardDataList = GSingleton<StorageShop>.instance.GetSortedShopCardDataListByIndex();
      ShopCardData shopCardData = null;
      double nextRefreshTime = double.MaxValue;
      double tempRefreshTime = 0;

      for (int i = 0; i < shopCardDataList.Count; ++i)
      {
        shopCardData = shopCardDataList[i];

        if (shopCardData.cardTableNo == 0)
        {
          continue;
        }

        tempRefreshTime = Convert.ToDouble(shopCardData.nextRefreshTime);

        nextRefreshTime = tempRefreshTime < nextRefreshTime ? tempRefreshTime : nextRefreshTime;

        _isNewCardAppearTimeSetting = true;

        shopCardTableNoList.Add(shopCardData.tableNo);
      }

      if (_isNewCardAppearTimeSetting)
      {
        _shopCardCategoryNewCardAppearTime = Util.ConvertUnixTimeToDateTime(nextRefreshTime);
      }

      // 스페셜 오퍼 카테고리 데이터.
      List<int> shopSpecialOfferTableNoList = new List<int>();
      // At most one special-offer pack is listed, and a null result leaves the section empty.
      ShopItemPackData shopItemPackData = GSingleton<StorageShop>.instance.GetCurrentDisplaySpecialItemPack();
      if (shopItemPackData != null)
      {
        shopSpecialOfferTableNoList.Add(shopItemPackData.tableNo);
      }

      // 데이터 리스트업.
      SetShopCategoryItemData(ShopCategory.kBegin, shopSpecialOfferTableNoList);
      SetShopCategoryItemData(ShopCategory.kCard, shopCardTableNoList);
      SetShopCategoryItemData(ShopCategory.kBoosterPack, tableLadderTierData.shopBoosterFixedDataList);
      SetShopCategoryItemData(ShopCategory.kGold, tableLadderTierData.shopGoldFixedDataList);
      SetShopCategoryItemData(ShopCategory.kCandy, tableLadderTierData.shopCandyFixedDataList);
      SetShopCategoryItemData(ShopCategory.kBuff, tableLadderTierData.shopBuffFixedDataList);

      // A null or empty increase list from the tier row leaves the previous list, already cleared
      // above, as it is.
      if (tableLadderTierData.fixedDataIncreaseList != null && tableLadderTierData.fixedDataIncreaseList.Count > 0)
      {
        _shopBoosterPackCategoryItemIncreaseWealthValue = new List<int>(tableLadderTierData.fixedDataIncreaseList);
      }

      // 버프 구매 남은 시간 세팅.      
      IEnumerator itor = GSingleton<StorageUser>.instance.GetItemDataListEnumerator();

      ItemData itemData = null;
      TableShopItemData tableShopItemData = null;

      while (itor.MoveNext())
      {
        itemData = (ItemData)itor.Current;
        tableShopItemData = TableShopItem.GetData(itemData.tableNo);

        if (tableShopItemData.wealthType != WealthType.Buff)
        {
          continue;
        }

        DateTime expireTime = Util.ConvertUnixTimeToDateTime(itemData.expireTime);

        bool isHasItem = itemData.quantity > 0;
        bool isAvailableTime = !GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, expireTime);

        if (isHasItem && isAvailableTime)
        {
          _shopBuffCategoryBuffAvailableTime = expireTime;
          _isBuffAvailableTimeSetting = true;
          break;
        }
      }

      // 스크롤 시작 지점 카테고리 정리.
      _startCategory = ((shopSpecialOfferTableNoList.Count > 0) ? ShopCategory.kBegin : ShopCategory.kCard);

      _shopScrollStartPosition = _startCategory == ShopCategory.kBegin ? _shopSpecialOfferStartPosition : _shopNormalStartPosition;
      _shopScrollAdjustValue = _shopNormalStartPosition - _shopScrollStartPosition;

      SetUI();
    }

    /// <summary>
    /// Appends the pack table row for each number in the given order, creating the category's list
    /// on first use. It does not clear the list, which SetData handles.
    /// </summary>
    private void SetShopCategoryItemData(ShopCategory category, List<int> shopItemPackTableNoList)
    {
      int categoryInt = (int)category;

      if (!_shopCategoryItemDataDictionary.ContainsKey(categoryInt))
      {
        _shopCategoryItemDataDictionary.Add(categoryInt, new List<TableShopItemPackData>());
      }

      TableShopItemPackData tableShopItemData = null;

      for (int i = 0; i < shopItemPackTableNoList.Count; ++i)
      {
        tableShopItemData = TableShopItemPack.GetData(shopItemPackTableNoList[i]);

        _shopCategoryItemDataDictionary[categoryInt].Add(tableShopItemData);
      }
    }

    /// <summary>
    /// Applies the model built by SetData. It fills slots for each category, restarts the new-card,
    /// card-reset-ad and buff countdowns, and sets the season title and the card and booster slot
    /// extras. It then refreshes slot visuals and stacks the active sections downward from the
    /// scroll start. Sections must be filled before they are stacked, because stacking skips
    /// inactive roots.
    /// </summary>
    private void SetUI()
    {
      // 카테고리 리스트 세팅.
      for (ShopCategory shopCategory = ShopCategory.kBegin; shopCategory < ShopCategory.kCount; ++shopCategory)
      {
        SetShopCategoryItemListBase(shopCategory);
      }

      // 카드 카테고리 새 카드 출현.
      _newCardAppearTimer.StopTimer();

      if (_isNewCardAppearTimeSetting)
      {
        // When the earliest card refresh time has already passed, the shop is re-fetched from the
        // server at once instead of counting down. UpdateShop then runs SetData and this method
        // again.
        if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _shopCardCategoryNewCardAppearTime))
        {
          UpdateShop();
        }
        else
        {
          _newCardAppearTimer.StartTimer(_shopCardCategoryNewCardAppearTime);
        }
      }
      else
      {
        _shopCardCategoryNewCardAppearTimer.text = "-";
      }

      // 카드 카테고리 재출현.
      _cardResetTimer.StopTimer();
      bool isAdLock = IsAdLock();
      // The lock button is shown only while ads are locked, and both ad labels are hidden in that
      // case.
      _cardResetAdLockButton.gameObject.SetActive(isAdLock);

      // These defaults are what the card slots receive while ads are locked.
      DateTime nextRefreshTime = DateTime.UtcNow;
      bool isAdsShow = false;

      if (!isAdLock)
      {
        bool isAbleUI = IsAbleUI(PJConst.ADS_CARD_RESET_TABLE_NO, out isAdsShow, out nextRefreshTime);

        if (isAbleUI)
        {
          ShopItemLimitData shopItemLimitData = GSingleton<StorageUser>.instance.GetShopItemLimitData(PJConst.ADS_CARD_RESET_TABLE_NO);
          int count = shopItemLimitData.count;

          TableShopItemData tableShopItemData = TableShopItem.GetData(PJConst.ADS_CARD_RESET_TABLE_NO);

          if(tableShopItemData == null)
          {
            Debug.LogError("[ShopView] SetUI, shopItemTableData is null");
            // Returning here skips the rest of this method, so the buff timer, season title, slot
            // visuals and section positions are not refreshed on this pass.
            return;
          }

          int ableToGainCount = tableShopItemData.ableToGainCount;
          // Shows remaining out of total: with ableToGainCount 5 and a stored count of 2, the
          // label reads "3 / 5".
          _cardResetTotalCountLabel.text = (ableToGainCount - count).ToString() + " / " + ableToGainCount.ToString();
        }

        // Either the remaining-count label or the countdown to the next allowed ad is shown, never
        // both; the countdown runs only when an ad is not yet allowed.
        _cardResetTotalCountLabel.gameObject.SetActive(isAbleUI);
        _cardResetNextAdTimerLabel.gameObject.SetActive(!isAbleUI);

        if (!isAbleUI)
        {
          _cardResetTimer.StartTimer(nextRefreshTime); 
        }
      }
      else
      {
        _cardResetTotalCountLabel.gameObject.SetActive(false);
        _cardResetNextAdTimerLabel.gameObject.SetActive(false);
      }

      // 버프 남은시간 및 이펙트 처리.
      _buffAvailableTimer.StopTimer();

      if (_isBuffAvailableTimeSetting)
      {
        _buffAvailableTimer.StartTimer(_shopBuffCategoryBuffAvailableTime);
      }
      else
      {
        // With no active buff the label shows a dash, and its tween is rewound and disabled.
        _shopBuffCategoryBuffAvailableTimer.text = "-";
        _shopBuffCategoryTimerTween.ResetToBeginning();
        _shopBuffCategoryTimerTween.enabled = false;
      }

      // 부스터팩 시즌명 세팅.
      _shopBoosterCategorySeasonTitle.text = FENNODEXUtil.GetTierName(GSingleton<StorageUser>.instance.userData.tier);

      // 카드 카테고리 카드리셋 이벤트 세팅.
      List<ShopItemBase> shopItemBaseList = null;

      // Every slot in the card section is cast to ShopCardItem, including hidden pooled slots, so
      // the card prefab must carry that component.
      shopItemBaseList = _shopCategoryPartsDictionary[(int)ShopCategory.kCard].itemList;

      ShopCardItem shopCardItem = null;

      for (int i = 0; i < shopItemBaseList.Count; ++i)
      {
        shopCardItem = (ShopCardItem)shopItemBaseList[i];
        shopCardItem.SetCardResetData(isAdLock, isAdsShow, nextRefreshTime, ShopCardResetButtonClick);
      }

      // 부스터팩 카테고리 증가 리스트 세팅.
      if (_shopBoosterPackCategoryItemIncreaseWealthValue != null && _shopBoosterPackCategoryItemIncreaseWealthValue.Count > 0)
      {
        shopItemBaseList = _shopCategoryPartsDictionary[(int)ShopCategory.kBoosterPack].itemList;

        ShopBoosterPackItem shopBoosterPackItem = null;

        for (int i = 0; i < shopItemBaseList.Count; ++i)
        {
          if (i >= _shopBoosterPackCategoryItemIncreaseWealthValue.Count)
          {
            break;
          }

          shopBoosterPackItem = (ShopBoosterPackItem)shopItemBaseList[i];
          shopBoosterPackItem.SetIncreaseValue(_shopBoosterPackCategoryItemIncreaseWealthValue[i]);
        }
      }

      // 카테고리 리스트 UI 세팅.      
      for (ShopCategory shopCategory = ShopCategory.kBegin; shopCategory < ShopCategory.kCount; ++shopCategory)
      {
        SetShopCategoryItemListUI(shopCategory);
      }

      // 카테고리 리스트 위치 정리.
      GameObject rootGameObject = null;

      // Sections are laid top-down from the scroll start, skipping inactive ones so they take no
      // space. For example, a first section at y 0 with 3 items in a grid of 2 per line and a cell
      // height of 300 adds one extra row, so the next section goes to y -(610 + 300) = -910.
      Vector3 linePosition = _shopScrollStartPosition;

      for (ShopCategory shopCategory = ShopCategory.kBegin; shopCategory < ShopCategory.kCount; ++shopCategory)
      {
        rootGameObject = _shopCategoryPartsDictionary[(int)shopCategory].rootGameObject;

        if (!rootGameObject.activeInHierarchy)
        {
          continue;
        }

        rootGameObject.transform.localPosition = linePosition;
        linePosition.y -= SHOP_SCROLL_BASE_HEIGHT + GetShopCategoryPlusHeight(shopCategory);
      }
    }

    // 카드 상점 출현 타임러 액션.
    private void NewCardAppearTimerAction(TimeSpan timeSpan)
    {
      _shopCardCategoryNewCardAppearTimer.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
    }

    // 카드 상점 출현 타이머 종료 액션.
    private void NewCardAppearTimeEndAction()
    {
      ShopBuyCardPopup shopBuyCardPopup = PopupBase.GetPopup<ShopBuyCardPopup>(UIPopupNo.kShopBuyCardPopup);

      if (shopBuyCardPopup.isOpen)
      {
        shopBuyCardPopup.ClosePopup();
      }

      MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(454));

      // 서버 데이터와 동기화 하기 위함.
      UpdateShop();
    }

    // 카드 리셋 타이머 액션.
    private void CardResetTimerAction(TimeSpan timeSpan)
    {
      _cardResetNextAdTimerLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
    }

    // 카드 리셋 타이머 종료 액션.
    private void CardResetTimeEndAction()
    {
      SetData();
    }

    // 버프 시간 종료 타이머 액션.
    private void BuffAvailableTimerAction(TimeSpan timeSpan)
    {
      _shopBuffCategoryBuffAvailableTimer.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
    }

    // 버프 시간 종료 타이머 종료 액션.
    private void BuffAvailableTimeEndAction()
    {
      MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(455));

      // 서버 데이터와 동기화 하기 위함.
      UpdateShop();
    }

    /// <summary>
    /// Slides every section title bar horizontally with iTween, to x -500 over 0.7 seconds when
    /// appearing or to x -1200 over 0.1 seconds when hiding. The booster section's season label
    /// moves to 175 or -550 with the same timing. Any running tween on an object is stopped first
    /// so the moves do not fight.
    /// </summary>
    private void TitleBarAppearEffectActive(bool isAppear = true)
    {
      int key = 0;
      GameObject titleBar = null;
      GameObject parentGrid = null;

      Vector3 appearPosition;

      for (ShopCategory shopCategory = ShopCategory.kBegin; shopCategory < ShopCategory.kCount; ++shopCategory)
      {
        key = (int)shopCategory;

        if (_shopCategoryPartsDictionary[key].titleBar == null)
        {
          continue;
        }

        titleBar = _shopCategoryPartsDictionary[key].titleBar;

        appearPosition = titleBar.transform.localPosition;

        iTween.Stop(titleBar);

        appearPosition.x = isAppear ? -500f : -1200f;

        iTween.MoveTo(titleBar, iTween.Hash("position", appearPosition, "islocal", true, "time", isAppear ? 0.7f : 0.1f, "easetype", iTween.EaseType.easeInOutCubic));

        if (shopCategory == ShopCategory.kBoosterPack)
        {
          parentGrid = _shopCategoryPartsDictionary[key].parts[(int)ShopBoosterCategoryParts.kSeason];

          appearPosition = parentGrid.transform.localPosition;

          iTween.Stop(parentGrid);

          appearPosition.x = isAppear ? 175f : -550f;

          iTween.MoveTo(parentGrid, iTween.Hash("position", appearPosition, "islocal", true, "time", isAppear ? 0.7f : 0.1f, "easetype", iTween.EaseType.easeInOutCubic));
        }
      }
    }

    // Shop Category Button.ToOrigin.
    private void SetShopCategoryButtonSelectObjectToOrigin()
    {
      IDictionaryEnumerator itor = _shopCategoryButtonSelectObjectDictionary.GetEnumerator() as IDictionaryEnumerator;

      GameObject buttonGo = null;

      while (itor.MoveNext())
      {
        buttonGo = itor.Value as GameObject;
        buttonGo.SetActive(false);
      }

      if (_currentCategory != ShopCategory.kNone && _currentCategory != ShopCategory.kCount)
      {
        buttonGo = _shopCategoryButtonDictionary[(int)_currentCategory].gameObject;
        iTween.ScaleTo(buttonGo, iTween.Hash("scale", Vector3.one, "islocal", true, "time", 0.1f, "easetype", iTween.EaseType.easeOutBack));
      }
    }

    /// <summary>
    /// Scrolls so the chosen section sits at the list top: the target is the scroll start minus the
    /// section's y, plus the adjust value. For example, with a normal start at y 0 (adjust 0) and a
    /// section at y -910, the target y is 910. The scroll runs even for the current category, but
    /// the button highlight changes only when the category differs. The section positions must
    /// already have been set by SetUI.
    /// </summary>
    private void ChangeCategory(ShopCategory category)
    {
      Vector3 toTarget = _shopScrollStartPosition;
      toTarget.y -= _shopCategoryPartsDictionary[(int)category].rootGameObject.transform.localPosition.y;
      toTarget += _shopScrollAdjustValue;

      _shopScrollViewSpringPanel.target = toTarget;
      _shopScrollViewSpringPanel.strength = 15f;
      _shopScrollViewSpringPanel.enabled = true;

      // 현재 버튼과 같은 버튼이 누르면 리턴.
      if (_currentCategory == category)
      {
        return;
      }

      SetShopCategoryButtonSelectObjectToOrigin();

      // Move Shop.            
      GameObject buttonGo = null;

      if (category != ShopCategory.kNone && category != ShopCategory.kCount)
      {
        buttonGo = _shopCategoryButtonDictionary[(int)category].gameObject;
        iTween.ScaleTo(buttonGo, iTween.Hash("scale", Vector3.one * 1.1f, "islocal", true, "time", 0.1f, "easetype", iTween.EaseType.easeOutBack));
      }

      _shopCategoryButtonSelectObjectDictionary[(int)category].SetActive(true);
      _currentCategory = category;
    }

    // Scroll Move Action.
    private void ScrollDragStarted()
    {
      SetShopCategoryButtonSelectObjectToOrigin();
      _currentCategory = ShopCategory.kNone;
    }

    // Scroll Move Action.
    private void ScrollMoveFinished()
    {
    }


    // Scroll Move Action.
    private void ScrollDragFinished()
    {
    }

    /// <summary>
    /// Instantiates the category's prefab under its section grid and initializes it. Clicks are
    /// routed to ShopItemBaseClick and the slot's own timer expiry to UpdateShop.
    /// </summary>
    private ShopItemBase CreateShopItemBase(ShopCategory category)
    {
      string itemSourcePath = SHOP_PREFAB_PATH[category];
      Transform parentTr = _shopCategoryPartsDictionary[(int)category].parentGrid.transform;
      GameObject innerGameObject = ResourceLoader.CreatePrefab(itemSourcePath, parentTr, false);

      ShopItemBase shopItemBase = innerGameObject.GetComponent<ShopItemBase>();
      shopItemBase.Initialize();
      shopItemBase.SetSlotEventDelegate(new EventDelegate(ShopItemBaseClick));
      shopItemBase.SetTimerEndAction(UpdateShop);

      return shopItemBase;
    }

    // 카테고리 아이템 리스트 세팅.
    private void SetShopCategoryItemList(ShopCategory category)
    {
      int keyValue = (int)category;

      List<ShopItemBase> currentListItem = _shopCategoryPartsDictionary[keyValue].itemList;

      List<TableShopItemPackData> listItem = _shopCategoryItemDataDictionary[keyValue];
      int listItemDifferenceCount = listItem.Count - currentListItem.Count;

      int actionCount = (listItemDifferenceCount >= 0) ? currentListItem.Count : listItem.Count;

      for (int i = 0; i < actionCount; ++i)
      {
        currentListItem[i].gameObject.SetActive(true);
      }

      if (listItemDifferenceCount == 0)
      {
        return;
      }

      if (listItemDifferenceCount > 0)
      {
        for (int i = 0; i < listItemDifferenceCount; ++i)
        {
          currentListItem.Add(CreateShopItemBase(category));
        }
      }
      else
      {
        for (int i = listItem.Count; i < currentListItem.Count; ++i)
        {
          currentListItem[i].gameObject.SetActive(false);
        }
      }
    }

    // 카테고리 데이터에 따른 이벤트 핸들링.
    private void SetShopCategoryItemListBase(ShopCategory category)
    {
      int keyValue = (int)category;

      List<ShopItemBase> currentListItem = _shopCategoryPartsDictionary[keyValue].itemList;

      List<TableShopItemPackData> listItem = _shopCategoryItemDataDictionary[keyValue];

      bool isActive = listItem.Count > 0;

      _shopCategoryPartsDictionary[keyValue].rootGameObject.SetActive(isActive);

      _shopCategoryButtonDictionary[keyValue].gameObject.SetActive(isActive);

      if (!isActive)
      {
        return;
      }

      ShopItemBase shopItem = null;

      // 카테고리 아이템 리스트 세팅.
      SetShopCategoryItemList(category);

      // 카테고리 아이템 리스트 카운트 만큼 반복.
      for (int i = 0; i < listItem.Count; ++i)
      {
        shopItem = currentListItem[i];
        shopItem.SetItemData(listItem[i], category);
      }

      _shopCategoryPartsDictionary[keyValue].parentGrid.Reposition();
    }

    /// <summary>
    /// Refreshes visuals only for slots that are active in the hierarchy, so hidden pooled slots
    /// keep stale content.
    /// </summary>
    private void SetShopCategoryItemListUI(ShopCategory category)
    {
      int keyValue = (int)category;
      List<ShopItemBase> currentListItem = _shopCategoryPartsDictionary[keyValue].itemList;

      ShopItemBase shopItem = null;

      for (int i = 0; i < currentListItem.Count; ++i)
      {
        shopItem = currentListItem[i];

        if (!shopItem.gameObject.activeInHierarchy)
        {
          continue;
        }

        shopItem.SetUI();
      }
    }


    /// <summary>
    /// Extra height beyond the first grid row, based on the data count rather than the slot count.
    /// Because of integer division, 7 items at 3 per line give (7 - 1) / 3 = 2 extra rows, or 2 ×
    /// cellHeight, and 1 item gives 0. The grid's maxPerLine must be above zero.
    /// </summary>
    private float GetShopCategoryPlusHeight(ShopCategory category)
    {
      int keyValue = (int)category;

      int childCount = _shopCategoryItemDataDictionary[keyValue].Count;
      UIGrid grid = _shopCategoryPartsDictionary[keyValue].parentGrid;

      if (childCount == 0)
      {
        return 0;
      }

      int lineCount = (childCount - 1) / grid.maxPerLine;

      return (lineCount) * grid.cellHeight;
    }


    /// <summary>
    /// Receives the button key bound in OnInitialize and ignores a click on the category that is
    /// already selected.
    /// </summary>
    private void CategoryButtonClick(int category)
    {
      if ((int)_currentCategory == category)
      {
        return;
      }

      ChangeCategory((ShopCategory)category);
    }

    /// <summary>
    /// Closes every open view and returns to the main contents view.
    /// </summary>
    private void BackButtonClick()
    {
      MonoSingleton<BackButton>.instance.CloseAllOpenView();
      GetView(UIViewNo.kContentsMainView).OpenView();
    }

    /// <summary>
    /// Explains the ad lock with a toast naming the Show1 tier, plus a failure sound.
    /// </summary>
    private void CardResetLockButtonClick()
    {
      FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(807), FENNODEXUtil.GetTierName(LadderTier.Show1)), "Sound/Se/", "failure_sound");
    }

    /// <summary>
    /// Walks the card-reset gates in order: the lock, ad permission, the server time passing the
    /// next ad time, and the remaining count. Each failing gate shows its own toast and stops.
    /// After a yes in the confirm popup, the server is told the ad is starting for this card's
    /// index, UI input is blocked, and the rewarded ad plays. Both ad callbacks unblock input.
    /// </summary>
    private void ShopCardResetButtonClick(ShopCardItem shopCardItem)
    {
      // 잠금.
      if (shopCardItem.isCardResetLock)
      {
        MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(TableUIString.GetUIString(807), FENNODEXUtil.GetTierName(LadderTier.Show1)));
        return;
      }

      // 광고 보여줄 수 있는지.
      if (!shopCardItem.isAbleToShowAd)
      {
        FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(813), "Sound/Se/", "failure_sound");
        return;
      }

      bool isTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, shopCardItem.nextAdTime);

      // 광고 보여줄 수 있는 시간인지.
      bool isAbleAdsPopup = shopCardItem.isAbleToShowAd && isTimeOver;

      if (!isAbleAdsPopup)
      {
        FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(815), "Sound/Se/", "failure_sound");
        return;
      }

      int currentCount = 0;

      if (shopCardItem.adShopItemLimitData != null)
      {
        currentCount = shopCardItem.adShopItemLimitData.count;
      }

      int ableToGainCount = 0;

      if (shopCardItem.adShopItemTableData != null)
      {
        ableToGainCount = shopCardItem.adShopItemTableData.ableToGainCount;
      }

      // Missing limit or table data count as 0, so a missing table row makes this limit toast
      // appear every time; with 2 used of 5, the confirm message instead gets 3 and 5.
      if (currentCount >= ableToGainCount)
      {
        FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(814), "Sound/Se/", "failure_sound");
        return;
      }

      string message = string.Format(TableUIString.GetUIString(812), ableToGainCount-currentCount, ableToGainCount);

      GSingleton<GlobalMessagePopup>.instance.OpenDescriptionPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(570),
                                                      TableUIString.GetUIString(496), message, string.Empty, () =>
                                                      {
                                                        GSingleton<GameInfoNetManager>.instance.RequestAdsStart(PJConst.ADS_CARD_RESET_TABLE_NO, () =>
                                                        {
                                                          // 광고 보사 무조건 보여 준다고 가정하고 광고보기 세팅.
                                                          MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true);
                                                          AdManager.ShowRewardedAd(CallbackWathchingSlotAds, CallbackNoMoreAds);
                                                        }, shopCardItem.shopCardData.idx);
                                                      }, string.Empty);
    }

    /// <summary>
    /// Claims the reward from the server; input stays blocked until that response arrives, and then
    /// the screen is rebuilt.
    /// </summary>
    private void CallbackWathchingSlotAds()
    {
      GSingleton<GameInfoNetManager>.instance.RequestAdsReward(PJConst.ADS_CARD_RESET_TABLE_NO, ()=>
      {
        SetData();
        MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false);
        ResourceLoader.PlayEffectSound("Sound/Se/", "shop_item_refresh_sound");
      });
    }

    /// <summary>
    /// Lifts the input block that was set before the ad was shown, and logs that no ad was
    /// available.
    /// </summary>
    private void CallbackNoMoreAds()
    {
      MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false);
      Debug.LogError("[ShopView] CallbackNoMoreAds, No More Ads");
    }

    /// <summary>
    /// Finds the clicked slot through ShopItemBase.current. Sold-out, can't-buy and disabled slots
    /// each get a category-specific toast and stop. Otherwise the category's popup opens. Each
    /// popup is given its buy action on every open, so its buy button calls back into the handler
    /// that matches this category.
    /// </summary>
    private void ShopItemBaseClick()
    {
      ShopItemBase shopItemBase = ShopItemBase.current;
      ShopCategory shopItemCategory = shopItemBase.currentItemCategory;

      // 품절 체크.
      if (shopItemBase.isSoldOut)
      {
        switch(shopItemCategory)
        {
          case ShopCategory.kBuff:
          FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(403), "Sound/Se/", "failure_sound");
          break;
          default:
          FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(456), "Sound/Se/", "failure_sound");
          break;
        }
        
        return;
      }

      // 구매할 수 있는지 체크 (이윤 불필요).
      if (shopItemBase.isCantBuy)
      {
        switch (shopItemCategory)
        {
          case ShopCategory.kCard:
          FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(760), "Sound/Se/", "failure_sound");
          break;
          case ShopCategory.kGold:
          FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(747), "Sound/Se/", "failure_sound");
          break;
          case ShopCategory.kCandy:
          FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(748), "Sound/Se/", "failure_sound");
          break;
          case ShopCategory.kBegin:
          FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(749), "Sound/Se/", "failure_sound");
          break;
          case ShopCategory.kBuff:
          FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(745), "Sound/Se/", "failure_sound");
          break;
          default:
          FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(456), "Sound/Se/", "failure_sound");
          break;
        }

        return;
      }

      // 비활성화 체크.
      if (shopItemBase.isDisable)
      {
        FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(937), "Sound/Se/", "failure_sound");
        return;
      }

      switch (shopItemCategory)
      {
        // 카드 상점 아이템을 구매할 수 있는가 체크 (턴플관련 이슈).
        case ShopCategory.kCard:

        // Card slots are cast to ShopCardItem, and a card that cannot be bought is stopped here
        // before the popup opens.
        ShopCardItem shopCardItem = (ShopCardItem)shopItemBase;

        if (!shopCardItem.ableToBuyCard)
        {
          FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(108), "Sound/Se/", "failure_sound");
          return;
        }

        // 카드 구매 팝업 세팅.
        ShopBuyCardPopup shopBuyCardPopup = PopupBase.GetPopup<ShopBuyCardPopup>(UIPopupNo.kShopBuyCardPopup);
        shopBuyCardPopup.OpenPopupWithSetData(shopCardItem.shopCardData, shopCardItem.cardData);
        // 폴더 열 때마다 버튼 액션을 바꿈 끝날때 클리어.
        shopBuyCardPopup.SetAction(ShopBuyCardPopupBuyButtonAction);
        break;

        case ShopCategory.kBoosterPack:

        // 부스터팩 구매 팝업.
        ShopBuyBoosterPackPopup shopBuyBoosterPackPopup = PopupBase.GetPopup<ShopBuyBoosterPackPopup>(UIPopupNo.kShopBuyBoosterPackPopup);
        shopBuyBoosterPackPopup.OpenDefaultPopup();
        shopBuyBoosterPackPopup.SetData(shopItemBase.shopItemPackTableData, shopItemBase.wealthValue);
        // 폴더 열 때마다 버튼 액션을 바꿈 끝날때 클리어.
        shopBuyBoosterPackPopup.SetAction(ShopBuyBoosterPopupBuyButtonAction);
        break;

        case ShopCategory.kBegin:
        case ShopCategory.kGold:
        case ShopCategory.kCandy:

        // 특별/골드/캔디 패키지 패키지이므로 사운드 연출 추가.
        ResourceLoader.PlayEffectSound("Sound/Se/", SHOP_CATEGORY_SOUND_NAME[shopItemCategory]);

        // 패키지 팝업 세팅. (SpecialOffer, Gold, Candy)
        ShopBuyPackagePopup shopBuyPackagePopup = PopupBase.GetPopup<ShopBuyPackagePopup>(UIPopupNo.kShopBuyPackagePopup);
        shopBuyPackagePopup.OpenDefaultPopup();
        // The special-package flag is true only for the special offer and is passed on to
        // ShopBuyPackagePopupBuyButtonAction.
        shopBuyPackagePopup.SetData(shopItemBase.shopItemPackTableData, shopItemCategory == ShopCategory.kBegin);
        shopBuyPackagePopup.SetAction(ShopBuyPackagePopupBuyButtonAction);
        break;

        case ShopCategory.kBuff:
        // 패키지 팝업 세팅. (Buff)
        shopBuyPackagePopup = PopupBase.GetPopup<ShopBuyPackagePopup>(UIPopupNo.kShopBuyPackagePopup);
        shopBuyPackagePopup.OpenDefaultPopup();
        // Buff packs use the package popup with the flag false but a separate buy action.
        shopBuyPackagePopup.SetData(shopItemBase.shopItemPackTableData, false);
        // 폴더 열 때마다 버튼 액션을 바꿈 끝날때 클리어.
        shopBuyPackagePopup.SetAction(ShopBuyBuffAction);
        break;
      }
    }

    /// <summary>
    /// Serves as the disable callback for server purchases and IAP. It marks the pack disabled in
    /// shop storage, then opens a message popup with SetData as its callback to rebuild the lists.
    /// </summary>
    private void SetShopDisableItem(int shopItemPackTableNo)
    {
      GSingleton<StorageShop>.instance.SetShopDisableItem(shopItemPackTableNo);

      GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
                                                               TableUIString.GetUIString(405),
                                                               TableUIString.GetUIString(937),
                                                               string.Empty, SetData);
    }

    /// <summary>
    /// Returns true, so that the caller sends its own server purchase, for gold or candy the user
    /// can afford, for any other wealth type, and for cash when the IAP module is off. Gold or
    /// candy over budget shows a toast and returns false: a price of 500 against 300 held fails.
    /// Cash with IAP on and initialized starts a store purchase and also returns false, and its
    /// result then arrives through IAPManagerShopGetItemPackDirection.
    /// </summary>
    private bool IsAbleToBuyItem(ShopBuyItemData shopBuyItemData)
    {
      WealthType wealthType = shopBuyItemData.shopItemPackData.wealthType;
      ulong wealthValue = (ulong)shopBuyItemData.wealthValue;

      switch (wealthType)
      {
        case WealthType.Gold:
        case WealthType.Candy:
        {
          if (wealthValue > GSingleton<StorageUser>.instance.GetUserWealthQuantity(wealthType))
          {
            string message = (string.Format(TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(wealthType)));

            FENNODEXUtil.OnToastMessageAndEffectSound(message, "Sound/Se/", "failure_sound");
            return false;
          }
          break;
        }
        case WealthType.Cash:
        {
          if (!GSingleton<PJConfigHandler>.instance.IsIAPModuleOn())
          {
            break;
          }
          
          if (!MonoSingleton<IAPManager>.instance.isInitialize)
          {
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes,
                                                               TableUIString.GetUIString(405),
                                                               TableContentsClientError.GetMessage(27));
            return false;
          }

          MonoSingleton<IAPManager>.instance.SetShopGetItemPackDirectionAction(IAPManagerShopGetItemPackDirection);
          MonoSingleton<IAPManager>.instance.SetShopDisableItemAction(SetShopDisableItem);
          MonoSingleton<IAPManager>.instance.BuyProduct(shopBuyItemData.shopItemPackData.no, 1);

          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Buys a card through the server using the shop card's table number, the buy count and the
    /// card's origin table number. On success it rebuilds the screen and the fixed UI and names the
    /// card in a toast. An open card popup is updated with the result.
    /// </summary>
    private void ShopBuyCardPopupBuyButtonAction(ShopBuyItemData shopBuyItemData, ShopCardData shopCardData, CardData cardData, int buyCount)
    {
      if (!IsAbleToBuyItem(shopBuyItemData))
      {
        return;
      }

      GSingleton<GameInfoNetManager>.instance.RequestShopBuy(shopCardData.tableNo, SetShopDisableItem, (productDataList, productDataListFromPack) =>
      {
        SetData();
        MonoSingleton<FixedUI>.instance.UpdateUIData();

        CardData updateCardData = cardData;

        // 지금 카드 정보가 넘어옴. 근데 기존에 카드가 없던 카드였다면 새로 받아와줘야 함.
        if (updateCardData.cardNo == 0)
        {
          updateCardData = GSingleton<StorageUser>.instance.GetCardDataByOriginTableNo(cardData.originTableNo);
        }
        MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(TableUIString.GetUIString(457), updateCardData.cardTableData.name));

        // 상점팝업 새로 고치기.
        ShopBuyCardPopup shopBuyCardPopup = PopupBase.GetPopup<ShopBuyCardPopup>(UIPopupNo.kShopBuyCardPopup);

        if (shopBuyCardPopup.isOpen)
        {
          shopBuyCardPopup.CardBuySuccess(shopCardData, updateCardData, buyCount);  
        }

        ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound");      
      }, buyCount, cardData.originTableNo);  
    }


    /// <summary>
    /// Buys a booster pack through the server. On success it rebuilds the screen, shows a toast and
    /// plays the product effect from the image of ShopItemBase.current at response time, refreshing
    /// the fixed UI before and after the effect.
    /// </summary>
    private void ShopBuyBoosterPopupBuyButtonAction(ShopBuyItemData shopBuyItemData, List<int> shopItemTableNoList)
    {
      if (!IsAbleToBuyItem(shopBuyItemData))
      {
        return;
      }

      int shopItemPackTableNo = shopBuyItemData.shopItemPackData.no;

      GSingleton<GameInfoNetManager>.instance.RequestShopBuy(shopItemPackTableNo, SetShopDisableItem, (productDataList, productDataListFromPack) =>
      {
        SetData();
        MonoSingleton<FixedUI>.instance.UpdateUIData();

        MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(TableUIString.GetUIString(459), shopBuyItemData.shopItemPackData.packageName));
        _productDirectingComponent.StartDirecting(shopItemPackTableNo, productDataList, productDataListFromPack, ShopItemBase.current.GetImageWorldPosition(), () =>
        {
          MonoSingleton<FixedUI>.instance.UpdateUIData();
        });   
      });
    }

    /// <summary>
    /// Buys a special, gold or candy package through the server. On success it rebuilds the screen
    /// and plays the product effect; the fixed UI refreshes only after the effect. Special packages
    /// also clear their two pending special-deal push alarms and play the success sound here.
    /// </summary>
    private void ShopBuyPackagePopupBuyButtonAction(ShopBuyItemData shopBuyItemData, bool isSpecialPackage)
    {
      if (!IsAbleToBuyItem(shopBuyItemData))
      {
        return;
      }

      int shopItemPackTableNo = shopBuyItemData.shopItemPackData.no;

      GSingleton<GameInfoNetManager>.instance.RequestShopBuy(shopItemPackTableNo, SetShopDisableItem, (productDataList, productDataListFromPack) =>
      {
        SetData();

        MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(TableUIString.GetUIString(459), shopBuyItemData.shopItemPackData.packageName));
        _productDirectingComponent.StartDirecting(shopItemPackTableNo, productDataList, productDataListFromPack, ShopItemBase.current.GetImageWorldPosition(), () =>
        {
          MonoSingleton<FixedUI>.instance.UpdateUIData();
        });   

        //'special deal'에서 기본 구매 결과 팝업은 호출되지 않았으므로 이쪽에서 예외처리.
        if (isSpecialPackage)
        {
          MonoSingleton<LocalPushManager>.instance.RemovePushAlarmData((int)LocalPushType.SpecialDealNotyetAlarm);
          MonoSingleton<LocalPushManager>.instance.RemovePushAlarmData((int)LocalPushType.SpecialDealAlreadAlarm);
          ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound");
        }

      });
    }

    /// <summary>
    /// Buys a buff pack through the server. On success it rebuilds the screen, which also restarts
    /// the buff countdown, plays the product effect and the success sound.
    /// </summary>
    private void ShopBuyBuffAction(ShopBuyItemData shopBuyItemData, bool isSpecialPackage)
    {
      if (!IsAbleToBuyItem(shopBuyItemData))
      {
        return;
      }

      int shopItemPackTableNo = shopBuyItemData.shopItemPackData.no;

      GSingleton<GameInfoNetManager>.instance.RequestShopBuy(shopItemPackTableNo, SetShopDisableItem, (productDataList, productDataListFromPack) =>
      {
        SetData();

        MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(TableUIString.GetUIString(459), shopBuyItemData.shopItemPackData.packageName));
        _productDirectingComponent.StartDirecting(shopItemPackTableNo, productDataList, productDataListFromPack, ShopItemBase.current.GetImageWorldPosition(), () =>
        {
          MonoSingleton<FixedUI>.instance.UpdateUIData();
        });   
        ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound");  
      });
    }

    /// <summary>
    /// Completion path for cash purchases made through IAPManager: it rebuilds the screen and plays
    /// the product effect from the current slot's image.
    /// </summary>
    private void IAPManagerShopGetItemPackDirection(int shopItemPackTableNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack)
    {
      SetData();
      _productDirectingComponent.StartDirecting(shopItemPackTableNo, productDataList, productDataListFromPack, ShopItemBase.current.GetImageWorldPosition(), () =>
      {
        MonoSingleton<FixedUI>.instance.UpdateUIData();
      });   
    }

    /// <summary>
    /// Re-fetches shop data from the server and then rebuilds and scrolls back to the start
    /// category. Countdown expiries, slot timer ends and an already-passed card refresh time in
    /// SetUI all come here.
    /// </summary>
    public void UpdateShop()
    {
      Debug.Log("[ShopView] UpdateShop.");

      GSingleton<GameInfoNetManager>.instance.RequestShopInfo(()=>
      {
        MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(460));

        SetData();

        ChangeCategory(_startCategory);
      });
    }

    private void OpenShopTermsLink()
    {
      // The shopping terms link ends with the lowercase locale string; Application.OpenURL opens
      // it outside the app.
      string shopTermsLink = PJConst.SHOPPING_TERMS_URL + FENNODEXUtil.GetCurrentLocalizingNationLowerString();

      Application.OpenURL(shopTermsLink);     
    }
  }
}
