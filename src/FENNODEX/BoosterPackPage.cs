/*
 * Drives a booster pack page: four regular booster slots, three timed free packs (free, huge free
 * and tile), an ad-watch entry that grants a pack and an ad-watch entry that opens an extra slot.
 * Initialize looks up child objects by integer keys from TREE.GetChildList and wires buttons and
 * timers, and OpenPage runs it lazily once before refreshing everything from StorageUser and
 * starting the countdowns. The Update*Data methods fill the pack data and activation time fields
 * that the Update*UI methods, the timers and the click checks then read, so data must be refreshed
 * before UI and timers on every path. Clicks pass through time, point and wealth-limit checks
 * before a GameInfoNetManager request, and each success callback shows PackOpenPopup and then
 * refreshes the affected state. During part of the tutorial, ProcessTutorialAddtionalAction
 * replays these same click paths and delays tutorial progress until the pack popup closes.
 */
using QUADABEX;
using PJ.TableStructEnum;
using System;
using System.Collections;
using System.Collections.Generic;
using UIHelper;
using UnityEngine;
using UnityEngine.Advertisements;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    /// <summary>
    /// A MonoBehaviour that adds its three countdown timers as extra components on its own
    /// gameObject; the ad entries' timers are added on their own root objects instead.
    /// </summary>
    public class BoosterPackPage : MonoBehaviour
    {
        /// <summary>
        /// Keys into the child dictionary of the page root. Keys 1 to 4 are not named here;
        /// Initialize uses them directly as the parents of the four booster slots, and key 0
        /// supplies the background tweeners.
        /// </summary>
        private enum Parts
        {
            kBackCollider = 0,

            kWatchAdsBooster = 5,
            kWatchAdsSlot = 6,

            kFreeBoosterButton = 8,
            kTileBoosterButton = 9,
            kHugeFreeBoosterButton = 10,

            kBuffDetailIconParent = 80,
            kClose = 99,
        }

        /// <summary>
        /// Keys into the child dictionary of each timed pack button; kPointValue is looked up only
        /// on the tile button.
        /// </summary>
        private enum BoosterPackParts
        {
            kPointValue = 1,
            kTimerIcon = 2,
            kTimer = 3,
            kReady = 4,
        }

        private enum PackOpenBtnState
        {
            kNone = 0,
            kEmpty,
            kProgressing, // 타이머
            kComplete,
            kCount,
        }

        /// <summary>
        /// Wraps one ad entry's child objects and its own FENNODEXTimer. The owner injects click
        /// and timer-end callbacks through setters, SetLock switches between the locked and
        /// unlocked layouts, and subclasses override TimeEndAction to re-evaluate readiness when a
        /// countdown finishes.
        /// </summary>
        private class BaseAdObjectParts
        {
            /// <summary>
            /// Keys into the entry root's child dictionary; AdSlotParts reads its extra keys 20 and
            /// 21 from the same dictionary, so they must not collide with these.
            /// </summary>
            private enum Parts
            {
                kLabel = 1,
                kTimerIcon = 2,
                kTimer = 3,
                kLockIcon = 4,
                kDisableImage = 5,

                kAdsButton = 10, 
            }

            private GameObject _rootGameObject;

            /// <summary>
            /// Protected so subclasses can look up their own extra children from the same lookup
            /// result.
            /// </summary>
            protected Dictionary<int, GameObject> _parts;
            protected UILabel _label;
            protected GameObject _timerIcon;
            protected UILabel _timerLabel;
            protected UIButton _lockButton;
            protected GameObject _disableImage;
            protected UIButton _adButton;

            protected FENNODEXTimer _timer;

            /// <summary>
            /// Set only by SetLock; while true, both Refresh methods return at once so the locked
            /// layout is not overwritten.
            /// </summary>
            protected bool _isLock;

            private System.Action _lockButtonAction;
            private System.Action _adButtonAction;
            private System.Action _timerEndAction;

            public BaseAdObjectParts(GameObject rootGameObject_)
            {
                _rootGameObject = rootGameObject_;
                // Every lookup below uses the Dictionary indexer, so a root missing any of these
                // keys throws KeyNotFoundException during construction.
                _parts = TREE.GetChildList<GameObject>(_rootGameObject);

                _label = _parts[(int)Parts.kLabel].GetComponent<UILabel>();
                _timerIcon = _parts[(int)Parts.kTimerIcon];

                // The timer icon is clickable while the entry is waiting and reports the remaining
                // minutes in a toast.
                UIButton timerIconButton = _timerIcon.GetComponent<UIButton>();
                EventDelegate.Add(timerIconButton.onClick, AdLockButtonClick);

                _timerLabel = _parts[(int)Parts.kTimer].GetComponent<UILabel>();
                _lockButton = _parts[(int)Parts.kLockIcon].GetComponent<UIButton>();
                EventDelegate.Add(_lockButton.onClick, LockButtonClick);
                _disableImage = _parts[(int)Parts.kDisableImage];

                _adButton = _parts[(int)Parts.kAdsButton].GetComponent<UIButton>();
                EventDelegate.Add(_adButton.onClick, AdButtonClick);

                // A new timer component is added per construction; its tick updates the label and
                // its end runs the virtual TimeEndAction.
                _timer = _rootGameObject.AddComponent<FENNODEXTimer>();
                _timer.SetTimerAction(TimerAction);
                _timer.SetTimeEndAction(TimeEndAction);
            }

            public GameObject rootGameObject
            {
                get
                {
                    return _rootGameObject;
                }
            }

            public void SetLockButtonClickAction(System.Action action)
            {
                _lockButtonAction = action;
            }

            public void SetAdButtonClickAction(System.Action action)
            {
                _adButtonAction = action;
            }

            public void SetTimerEndAction(System.Action action)
            {
                _timerEndAction = action;
            }

            /// <summary>
            /// Locked shows the label, lock button and disable image and hides the timer and ad
            /// button; unlocked is the exact inverse. Subclass Refresh methods then adjust the
            /// unlocked layout further.
            /// </summary>
            public virtual void SetLock(bool isLock)
            {
                _isLock = isLock;

                _label.gameObject.SetActive(_isLock);
                _timerIcon.SetActive(!_isLock);
                _timerLabel.gameObject.SetActive(!_isLock);
                _lockButton.gameObject.SetActive(_isLock);
                _disableImage.SetActive(_isLock);
                _adButton.gameObject.SetActive(!_isLock);

                // The timer is stopped in both states, so after unlocking the caller must call the
                // subclass Refresh method to start a countdown again, as OpenPage does.
                _timer.StopTimer();
            }

            /// <summary>
            /// Null-checked so a click before SetLockButtonClickAction runs simply does nothing.
            /// </summary>
            private void LockButtonClick()
            {
                if (_lockButtonAction != null)
                {
                    _lockButtonAction.Invoke();
                }
            }

            /// <summary>
            /// Same null guard for the ad button callback.
            /// </summary>
            private void AdButtonClick()
            {
                if (_adButtonAction != null)
                {
                    _adButtonAction.Invoke();
                }
            }

            /// <summary>
            /// The remaining time is truncated to whole minutes by the int cast, so 4 minutes 50
            /// seconds shows as 4.
            /// </summary>
            private void AdLockButtonClick()
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(1000), (int)_timer.GetRemaningTime().TotalMinutes),
                 "Sound/Se/", "failure_sound");
            }

            private void TimerAction(TimeSpan timeSpan)
            {
                _timerLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
            }

            /// <summary>
            /// Virtual so that each subclass runs the owner callback first and then refreshes its
            /// own state.
            /// </summary>
            protected virtual void TimeEndAction()
            {
                if (_timerEndAction != null)
                {
                    _timerEndAction.Invoke();
                }
            }
        }
        
        /// <summary>
        /// Ad entry that grants a pack; its limit table number is what AdManager.AbleToShowAd is
        /// asked about.
        /// </summary>
        private class AdPackParts : BaseAdObjectParts
        {
            private int _adPackShopItemLimitTableNo;

            public AdPackParts(GameObject rootGameObject_, int adPackShopItemLimitTableNo_) : base(rootGameObject_)
            {
                _adPackShopItemLimitTableNo = adPackShopItemLimitTableNo_;
            }

            public override void SetLock(bool isLock)
            {
                base.SetLock(isLock);
            }

            /// <summary>
            /// After the owner callback, readiness is recomputed; if the ad is still not available,
            /// RefreshAdPackState starts a new countdown to the new open time.
            /// </summary>
            protected override void TimeEndAction()
            {
                base.TimeEndAction();

                RefreshAdPackState();
            }

            /// <summary>
            /// Ready means AdManager allows the ad and the lobby server time is past openAbleTime.
            /// For example, isAble true with openAbleTime ten minutes ahead gives not ready: the
            /// timer icon, timer label and disable image show, the ad button hides and the
            /// countdown starts toward that time.
            /// </summary>
            public void RefreshAdPackState()
            {
                if (_isLock)
                {
                    return;
                }

                // Stopped first so the only countdown running afterwards is the one this call
                // starts below.
                _timer.StopTimer();

                DateTime openAbleTime;
                bool isAble = AdManager.AbleToShowAd(_adPackShopItemLimitTableNo, out openAbleTime);
                // Evaluated even when isAble is false; only the combination of both flags decides
                // the layout.
                bool isTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, openAbleTime) ;

                bool isReady = isAble && isTimeOver;

                _label.gameObject.SetActive(isReady);
                _timerIcon.gameObject.SetActive(!isReady);
                _timerLabel.gameObject.SetActive(!isReady);
                _disableImage.SetActive(!isReady);
                _adButton.gameObject.SetActive(isReady);

                // A ready entry leaves the timer stopped, so no end action fires until the next
                // refresh.
                if (!isReady)
                {
                    _timer.StartTimer(openAbleTime);
                }
            }
        }

        /// <summary>
        /// Ad entry that opens an extra booster slot. It owns a BoosterPackItem instance under its
        /// own parent, wired to the same three pack callbacks as the page's regular slots.
        /// </summary>
        private class AdSlotParts : BaseAdObjectParts
        {
            private enum Parts
            {
                kAdSlotPackParent = 20,
                kInfoButton = 21,
            }

            private Transform _adSlotPackParent;
            private UIButton _infoButton;
            private BoosterPackItem _adPackItem;

            private int _adSlotShopItemLimitTableNo;
            private int _adSlotIndex;

            /// <summary>
            /// The base constructor resolves the shared children first; the extra children come
            /// from the same _parts dictionary. The pack item starts empty through SetData(null)
            /// until UpdatePackItemUI loads the stored data.
            /// </summary>
            public AdSlotParts(GameObject rootGameObject_, int adSlotShopItemLimitTableNo_, int adSlotIndex_, System.Action<BoosterData> packUnlockAction_, System.Action<BoosterData> packInfoPopupOpenAction_, System.Action<BoosterData> packOpenAction_) 
                : base(rootGameObject_)
            {
                _adSlotPackParent = _parts[(int)Parts.kAdSlotPackParent].transform;
                _infoButton = _parts[(int)Parts.kInfoButton].GetComponent<UIButton>();
                EventDelegate.Add(_infoButton.onClick, InfoButtonClick);

                GameObject boosterPackObject = ResourceLoader.CreatePrefab(PJConst.BOOSTER_PACK_PREFAB_PATH, _adSlotPackParent);
                _adPackItem = boosterPackObject.GetComponent<BoosterPackItem>();
                _adPackItem.Initialize(packUnlockAction_, packInfoPopupOpenAction_, packOpenAction_);
                _adPackItem.SetData(null);

                _adSlotShopItemLimitTableNo = adSlotShopItemLimitTableNo_;
                _adSlotIndex = adSlotIndex_;
            }

            /// <summary>
            /// The info button is hidden in both lock states; RefreshAdSlotState alone decides when
            /// it appears.
            /// </summary>
            public override void SetLock(bool isLock)
            {
                base.SetLock(isLock);
                _infoButton.gameObject.SetActive(false);
            }

            /// <summary>
            /// Same pattern as AdPackParts: owner callback, then re-evaluation of the slot.
            /// </summary>
            protected override void TimeEndAction()
            {
                base.TimeEndAction();
                RefreshAdSlotState();
            }

            /// <summary>
            /// Reads the ad slot pack stored for _adSlotIndex; a null result shows the item as
            /// empty.
            /// </summary>
            public void UpdatePackItemUI()
            {
                BoosterData boosterData = GSingleton<StorageUser>.instance.GeAdsSlotBoosterPackData(_adSlotIndex);
                _adPackItem.SetData(boosterData);
            }

            /// <summary>
            /// Two layouts. If StorageUser reports the slot open, every ad control hides and only
            /// the pack item area remains, with the info button shown when the slot holds no pack.
            /// If it is closed, the same readiness test as AdPackParts applies, except that the
            /// disable image stays on.
            /// </summary>
            public void RefreshAdSlotState()
            {
                if (_isLock)
                {
                    return;
                }

                _timer.StopTimer();

                // The open check queries StorageUser with slot index 1.
                bool isOpenSlot = GSingleton<StorageUser>.instance.IsOpenAdsSlotByIdx(1);
                // Reads the item's current data, so UpdatePackItemUI must run before this for the
                // info button to match storage; OpenPage gets this order by calling
                // UpdateBoosterPackListUI first.
                bool havePack = _adPackItem.boosterData != null;

                _infoButton.gameObject.SetActive(isOpenSlot && !havePack);

                if (isOpenSlot)
                {
                    _label.gameObject.SetActive(false);
                    _timerIcon.gameObject.SetActive(false);
                    _timerLabel.gameObject.SetActive(false);
                    _disableImage.SetActive(false);
                    _adButton.gameObject.SetActive(false);
                }
                else
                {
                    DateTime openAbleTime;
                    bool isAble = AdManager.AbleToShowAd(_adSlotShopItemLimitTableNo, out openAbleTime);
                    bool isTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, openAbleTime);

                    bool isReady = isAble && isTimeOver;

                    _label.gameObject.SetActive(isReady);
                    _timerIcon.gameObject.SetActive(!isReady);
                    _timerLabel.gameObject.SetActive(!isReady);
                    // Unlike AdPackParts, a closed slot keeps the disable image on even when the
                    // ad is ready.
                    _disableImage.SetActive(true);
                    _adButton.gameObject.SetActive(isReady);

                    if (!isReady)
                    {
                        _timer.StartTimer(openAbleTime);
                    }
                }
            }

            /// <summary>
            /// The Tooltip singleton is null-checked, so without one a click does nothing.
            /// </summary>
            private void InfoButtonClick()
            {
                Tooltip tooltip = MonoSingleton<Tooltip>.instance;
                if (tooltip != null)
                {
                    tooltip.OpenTooltip(TableUIString.GetUIString(794));
                }
            }
        }

        /// <summary>
        /// Keys 1 to 4, filled once in Initialize; each key is also the slot number passed to
        /// StorageUser.GetBoosterPackData.
        /// </summary>
        private Dictionary<int, BoosterPackItem> _boosterPackObjectDictionary = new Dictionary<int, BoosterPackItem>();

        private AdPackParts _adPackParts;
        private AdSlotParts _adSlotParts;

        private UIButton _freePackButton;
        private UISprite _freePackStateIcon;
        private GameObject _freePackTimerIcon;
        private UILabel _freePackTimer;
        private GameObject _freePackReadyObject;

        private UIButton _freeHugePackButton;
        private UISprite _freeHugePackStateIcon;
        private GameObject _freeHugePackTimerIcon;
        private UILabel _freeHugePackTimer;
        private GameObject _freeHugePackReadyObject;

        private UIButton _tilePackButton;
        private UILabel _tilePackPoint;
        private GameObject _tilePackTimerIcon;
        private UILabel _tilePackTimer;
        private GameObject _tilePackReadyObject;

        /// <summary>
        /// One countdown per timed pack; each tick writes its label and each end refreshes that
        /// pack's UI.
        /// </summary>
        private FENNODEXTimer _freePackWaitTimer;
        private FENNODEXTimer _tilePackWaitTimer;
        private FENNODEXTimer _freeHugePackWaitTimer;

        private BuffDetailIconParent _buffDetailIconParent;

        private UIButton _boosterPageClose;

        private TweenPosition _boosterPageTween;

        /// <summary>
        /// Effect colors for the timed pack labels, chosen by each pack's isOpenTimeReduced flag in
        /// the Update*UI methods.
        /// </summary>
        [SerializeField]
        private Color _openTimeLabelNormalEffectColor = Color.white;
        [SerializeField]
        private Color _openTimeLabelBuffAppliedEffectColor = Color.white;

        /// <summary>
        /// Set only by the Update*Data methods. If a storage dictionary is empty, the field keeps
        /// its earlier value, or the default DateTime before any success, and the UI, timers and
        /// click checks still read it.
        /// </summary>
        private DateTime FREE_BOOSTER_ACTIVATE_TIME;
        private FreeBoosterData _freePackData = null;

        private DateTime TILE_BOOSTER_ACTIVATE_TIME;
        private FreeBoosterData _tilePackData = null;

        private DateTime FREE_HUGE_BOOSTER_ACTIVATE_TIME;
        private FreeBoosterData _freeHugePackData = null;

        /// <summary>
        /// Tutorial table number threshold; OpenPage locks both ad entries while the current
        /// tutorial table number is less than or equal to it.
        /// </summary>
        private int _adUnlockTutorialTableNo;

        private UITweener[] _chattingBlackBackgroundTweeners;

        private bool _isOpen = false;
        public bool isOpen
        {
            get
            {
                return _isOpen;
            }
        }

        /// <summary>
        /// One-shot callback; ClosePage clears it before invoking it.
        /// </summary>
        private EventDelegate.Callback _closeAfterFunc = null;

        public void SetCloseAfterFunc(EventDelegate.Callback func)
        {
            _closeAfterFunc = func;
        }

        /// <summary>
        /// Lets OpenPage run Initialize lazily; Initialize must run only once because it adds timer
        /// components and uses Dictionary.Add, which throws ArgumentException on a duplicate key.
        /// </summary>
        private bool _isInitialize = false;

        /// <summary>
        /// Creates the timers first so they exist before OpenPage starts them, then resolves
        /// children by Parts keys and each button's children by BoosterPackParts keys. A missing
        /// key anywhere throws, and then _isInitialize stays false.
        /// </summary>
        public void Initialize()
        {
            _freePackWaitTimer = gameObject.AddComponent<FENNODEXTimer>();
            _freePackWaitTimer.SetTimerAction(FreePackTimerAction);
            _freePackWaitTimer.SetTimeEndAction(FreePackTimeEndAction);

            _freeHugePackWaitTimer = gameObject.AddComponent<FENNODEXTimer>();
            _freeHugePackWaitTimer.SetTimerAction(FreeHugePackTimerAction);
            _freeHugePackWaitTimer.SetTimeEndAction(FreeHugePackTimeEndAction);

            _tilePackWaitTimer = gameObject.AddComponent<FENNODEXTimer>();
            _tilePackWaitTimer.SetTimerAction(TilePackTimerAction);
            _tilePackWaitTimer.SetTimeEndAction(TilePackTimeEndAction);

            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(gameObject);

            _boosterPageTween = gameObject.GetComponent<TweenPosition>();

            Dictionary<int, GameObject> buttonChildList = null;

            // These tweeners play forward and in reverse together with the page tween in OpenPage
            // and ClosePage.
            _chattingBlackBackgroundTweeners = childList[0].GetComponents<UITweener>();

            // i runs 1 through 4, creating four slot items whose keys match StorageUser slot
            // numbers.
            for (int i = 1; i < 5; ++i)
            {
                GameObject boosterPackObject = ResourceLoader.CreatePrefab(PJConst.BOOSTER_PACK_PREFAB_PATH, childList[i].transform);
                BoosterPackItem boosterPackItem = boosterPackObject.GetComponent<BoosterPackItem>();
                boosterPackItem.Initialize(BoosterPackUnlockAction, BoosterPackInfoPopupOpenAction, BoosterPackOpenAction);
                boosterPackItem.SetData(null);
                _boosterPackObjectDictionary.Add(i, boosterPackItem);
            }

            // Both entry constructors read their children from the given roots at once, so those
            // roots need their keyed children to be present here.
            _adPackParts = new AdPackParts(childList[(int)Parts.kWatchAdsBooster], PJConst.ADS_PACK_OPEN_TABLE_NO);
            _adPackParts.SetAdButtonClickAction(WatchingBoosterAds);
            _adPackParts.SetLockButtonClickAction(LockPackClick);

            _adSlotParts = new AdSlotParts(childList[(int)Parts.kWatchAdsSlot], PJConst.ADS_SLOT_OPEN_TABLE_NO, PJConst.FIXED_ADS_SLOT_IDX, BoosterPackUnlockAction, BoosterPackInfoPopupOpenAction, BoosterPackOpenAction);
            _adSlotParts.SetAdButtonClickAction(WatchingSlotAds);
            _adSlotParts.SetLockButtonClickAction(LockSlotClick);

            _freePackButton = childList[(int)Parts.kFreeBoosterButton].GetComponent<UIButton>();
            EventDelegate.Add(_freePackButton.onClick, FreeBoosterButtonClick);

            _freeHugePackButton = childList[(int)Parts.kHugeFreeBoosterButton].GetComponent<UIButton>();
            EventDelegate.Add(_freeHugePackButton.onClick, FreeHugeBoosterButtonClick);

            _tilePackButton = childList[(int)Parts.kTileBoosterButton].GetComponent<UIButton>();
            EventDelegate.Add(_tilePackButton.onClick, TileBoosterButtonClick);

            _boosterPageClose = childList[(int)Parts.kClose].GetComponent<UIButton>();
            EventDelegate.Add(_boosterPageClose.onClick, ClosePage);

            buttonChildList = TREE.GetChildList<GameObject>(_freePackButton.gameObject);
            _freePackTimerIcon = buttonChildList[(int)BoosterPackParts.kTimerIcon];
            _freePackTimer = buttonChildList[(int)BoosterPackParts.kTimer].GetComponent<UILabel>();
            _freePackReadyObject = buttonChildList[(int)BoosterPackParts.kReady];
            // Ready markers start hidden; the Update*UI calls in OpenPage set their real state.
            _freePackReadyObject.SetActive(false);

            buttonChildList = TREE.GetChildList<GameObject>(_tilePackButton.gameObject);
            _tilePackPoint = buttonChildList[(int)BoosterPackParts.kPointValue].GetComponent<UILabel>();
            _tilePackTimerIcon = buttonChildList[(int)BoosterPackParts.kTimerIcon];
            _tilePackTimer = buttonChildList[(int)BoosterPackParts.kTimer].GetComponent<UILabel>();
            _tilePackReadyObject = buttonChildList[(int)BoosterPackParts.kReady];
            _tilePackReadyObject.SetActive(false);

            buttonChildList = TREE.GetChildList<GameObject>(_freeHugePackButton.gameObject);
            _freeHugePackTimerIcon = buttonChildList[(int)BoosterPackParts.kTimerIcon];
            _freeHugePackTimer = buttonChildList[(int)BoosterPackParts.kTimer].GetComponent<UILabel>();
            _freeHugePackReadyObject = buttonChildList[(int)BoosterPackParts.kReady];
            _freeHugePackReadyObject.SetActive(false);

            _buffDetailIconParent = childList[(int)Parts.kBuffDetailIconParent].GetComponent<BuffDetailIconParent>();

            // The result is compared against the current tutorial table number on every OpenPage.
            _adUnlockTutorialTableNo = TableInitTable.GetAdvertisementTutorialWinCount(1);
            _isInitialize = true;
        }

        /// <summary>
        /// Initializes on first use, ignores a repeat open, then plays the tweens and refreshes the
        /// slots, ad entries, the three timed packs, the buff icon and, in a tutorial range, starts
        /// the tutorial step handler.
        /// </summary>
        public void OpenPage()
        {
            if (_isInitialize == false)
            {
                Initialize();
            }

            if (_isOpen)
            {
                return;
            }

            _isOpen = true;
            _boosterPageTween.PlayForward();

            for (int i = 0; i < _chattingBlackBackgroundTweeners.Length; ++i)
            {
                _chattingBlackBackgroundTweeners[i].PlayForward();
            }

            // Runs before RefreshAdSlotState so the ad slot's pack item already holds current data
            // when havePack is read.
            UpdateBoosterPackListUI();

            // With a threshold of 300, a current table number of 300 locks both entries and 301
            // unlocks them, because the test is less than or equal.
            bool isLockPack = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo <= _adUnlockTutorialTableNo;

            _adPackParts.SetLock(isLockPack);
            _adSlotParts.SetLock(isLockPack);

            // The Refresh methods would return early while locked anyway; this guard just skips
            // the calls.
            if (isLockPack == false)
            {
                _adPackParts.RefreshAdPackState();
                _adSlotParts.RefreshAdSlotState();
            }

            // Data, then UI, then timer: the UI and the timer both read
            // FREE_BOOSTER_ACTIVATE_TIME, which the data step sets.
            UpdateFreePackData();
            UpdateFreePackUI();
            _freePackWaitTimer.StartTimer(FREE_BOOSTER_ACTIVATE_TIME);

            UpdateFreeHugePackData();
            UpdateFreeHugePackUI();
            _freeHugePackWaitTimer.StartTimer(FREE_HUGE_BOOSTER_ACTIVATE_TIME);

            UpdateTilePackData();
            UpdateTilePackUI();
            _tilePackWaitTimer.StartTimer(TILE_BOOSTER_ACTIVATE_TIME);

            // One lookup covers the four pack-related wealth types; a found buff passes its table
            // number and its expiry, converted from unix time, to the icon parent, otherwise the
            // parent is hidden.
            BuffData buffData = GSingleton<BuffDataManager>.instance.GetAppliedBuffDataByAppliedType(WealthType.FreePack, WealthType.FreeHugePack, WealthType.TilePack, WealthType.SlotOpenPack);
            if (buffData != null)
            {
                DateTime exirePirior = Util.ConvertUnixTimeToDateTime(buffData.expireTime);
                _buffDetailIconParent.SetData(buffData.buffTableData.no, exirePirior);
            }
            else
            {
                _buffDetailIconParent.gameObject.SetActive(false);
            }

            // The start table numbers of tutorial sections 5 and 6 bound the range passed to
            // IsInclusiveValue below.
            int freePackTutorialTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section5);
            int endTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section6);

            if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(endTableNo, freePackTutorialTableNo) == true)
            {
                // When slot 1 is empty, a locally built BoosterData is put on the slot item so the
                // tutorial has a pack to open; it is not written to StorageUser here.
                if (_boosterPackObjectDictionary[1].boosterData == null)
                {
                    DateTime epocStart = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    // The open time is one year before now, as milliseconds since the unix epoch
                    // in string form, so the pack's open time is already past.
                    string openTime = (DateTime.UtcNow.AddYears(-1) - epocStart).TotalMilliseconds.ToString();

                    BoosterData boosterData = new BoosterData(1ul, 1,
                        103, 1, true, false, openTime, false);

                    _boosterPackObjectDictionary[1].SetData(boosterData);
                }

                // Restarts the current tutorial step with ProcessTutorialAddtionalAction as its
                // per-step handler.
                MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo, ProcessTutorialAddtionalAction);
            }
        }

        /// <summary>
        /// Ignores a repeat close, reverses the tweens, stops this component's coroutines and runs
        /// any pending close callback.
        /// </summary>
        public void ClosePage()
        {
            if (_isOpen == false)
            {
                return;
            }

            _isOpen = false;
            _boosterPageTween.PlayReverse();

            for (int i = 0; i < _chattingBlackBackgroundTweeners.Length; ++i)
            {
                _chattingBlackBackgroundTweeners[i].PlayReverse();
            }

            StopAllCoroutines();

            if (_closeAfterFunc != null)
            {
                // Copied and cleared before the call, so each registration fires at most once and
                // a callback that registers a new one is not wiped after it runs.
                EventDelegate.Callback tempCallback = _closeAfterFunc;
                _closeAfterFunc = null;
                tempCallback();
            }
        }

        /// <summary>
        /// Picks the stored free pack with the smallest activateTime, parsed as a double. With
        /// entries "1700" and "1500" it picks 1500, and on a tie the strict comparison keeps the
        /// first one enumerated. An empty dictionary logs and returns, leaving the earlier fields
        /// unchanged.
        /// </summary>
        private void UpdateFreePackData()
        {
            FreeBoosterData freeBoosterData = null;

            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)GSingleton<StorageUser>.instance.freePackDictionary.GetEnumerator();

            FreeBoosterData freeBoosterDataTemp = null;
            double tempTimeNumber;
            double returnTimeNumber = double.MaxValue;
            while (enumerator.MoveNext())
            {
                freeBoosterDataTemp = enumerator.Value as FreeBoosterData;
                tempTimeNumber = Convert.ToDouble(freeBoosterDataTemp.activateTime);

                if (returnTimeNumber > tempTimeNumber)
                {
                    returnTimeNumber = tempTimeNumber;
                    freeBoosterData = freeBoosterDataTemp;
                }
            }

            if (freeBoosterData == null)
            {
                Debug.LogError("[ContentsMainView] SetFreeBoosterData, freeBoosterData is Null");
                return;
            }

            _freePackData = freeBoosterData;

            FREE_BOOSTER_ACTIVATE_TIME = Util.ConvertUnixTimeToDateTime(_freePackData.activateTime);

            TimeSpan remainTime = FREE_BOOSTER_ACTIVATE_TIME - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
            // Schedules local push id 1 for the remaining milliseconds; if the activation time has
            // already passed, the value is negative.
            FENNODEXUtil.AddLocalPushData(1, (int)remainTime.TotalMilliseconds);
        }

        /// <summary>
        /// Same selection as UpdateFreePackData over the huge free pack dictionary, scheduling
        /// local push id 2.
        /// </summary>
        private void UpdateFreeHugePackData()
        {
            FreeBoosterData freeBoosterData = null;

            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)GSingleton<StorageUser>.instance.freeHugePackDictionary.GetEnumerator();

            FreeBoosterData freeBoosterDataTemp = null;
            double tempTimeNumber;
            double returnTimeNumber = double.MaxValue;
            while (enumerator.MoveNext())
            {
                freeBoosterDataTemp = enumerator.Value as FreeBoosterData;
                tempTimeNumber = Convert.ToDouble(freeBoosterDataTemp.activateTime);

                if (returnTimeNumber > tempTimeNumber)
                {
                    returnTimeNumber = tempTimeNumber;
                    freeBoosterData = freeBoosterDataTemp;
                }
            }

            if (freeBoosterData == null)
            {
                Debug.LogError("[ContentsMainView] SetFreeBoosterData, freeBoosterData is Null");
                return;
            }

            _freeHugePackData = freeBoosterData;

            FREE_HUGE_BOOSTER_ACTIVATE_TIME = Util.ConvertUnixTimeToDateTime(_freeHugePackData.activateTime);

            TimeSpan remainTime = FREE_HUGE_BOOSTER_ACTIVATE_TIME - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
            FENNODEXUtil.AddLocalPushData(2, (int)remainTime.TotalMilliseconds);
        }

        /// <summary>
        /// Same selection over the tile pack dictionary, scheduling local push id 3.
        /// </summary>
        private void UpdateTilePackData()
        {
            FreeBoosterData freeBoosterData = null;

            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)GSingleton<StorageUser>.instance.tileBoosterPackDictionary.GetEnumerator();

            FreeBoosterData freeBoosterDataTemp = null;
            double tempTimeNumber;
            double returnTimeNumber = double.MaxValue;
            while (enumerator.MoveNext())
            {
                freeBoosterDataTemp = enumerator.Value as FreeBoosterData;
                tempTimeNumber = Convert.ToDouble(freeBoosterDataTemp.activateTime);

                if (returnTimeNumber > tempTimeNumber)
                {
                    returnTimeNumber = tempTimeNumber;
                    freeBoosterData = freeBoosterDataTemp;
                }
            }

            if (freeBoosterData == null)
            {
                Debug.LogError("[ContentsMainView] SetTileBoosterData, tileBoosterData is Null");
                return;
            }

            _tilePackData = freeBoosterData;

            TILE_BOOSTER_ACTIVATE_TIME = Util.ConvertUnixTimeToDateTime(_tilePackData.activateTime);

            TimeSpan remainTime = TILE_BOOSTER_ACTIVATE_TIME - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
            FENNODEXUtil.AddLocalPushData(3, (int)remainTime.TotalMilliseconds);
        }

        /// <summary>
        /// Reloads each regular slot by its key; a null result from storage shows that slot as
        /// empty. The dictionary's values are only changed in their own state, not added or
        /// removed, so enumerating it here is unaffected.
        /// </summary>
        private void UpdateBoosterPackListUI()
        {
            IDictionaryEnumerator enumerator = (IDictionaryEnumerator)_boosterPackObjectDictionary.GetEnumerator();

            BoosterData boosterData = null;

            int slotNo = -1;

            while (enumerator.MoveNext())
            {
                slotNo = (int)enumerator.Key;

                boosterData = GSingleton<StorageUser>.instance.GetBoosterPackData(slotNo);

                _boosterPackObjectDictionary[slotNo].SetData(boosterData);
            }

            // The ad slot's item is refreshed on every call too, so every caller also updates the
            // extra slot.
            _adSlotParts.UpdatePackItemUI();
        }

        /// <summary>
        /// isForcedTimeOver shows the ready state regardless of server time. The label color
        /// changes only when pack data has been loaded.
        /// </summary>
        private void UpdateFreePackUI(bool isForcedTimeOver = false)
        {
            bool isTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, FREE_BOOSTER_ACTIVATE_TIME);

            if (isForcedTimeOver == true)
            {
                isTimeOver = true;
            }

            _freePackTimer.gameObject.SetActive(!isTimeOver);
            _freePackTimerIcon.SetActive(!isTimeOver);
            _freePackReadyObject.SetActive(isTimeOver);

            if (_freePackData != null)
            {
                if (_freePackData.isOpenTimeReduced)
                {
                    _freePackTimer.effectColor = _openTimeLabelBuffAppliedEffectColor;
                }
                else
                {
                    _freePackTimer.effectColor = _openTimeLabelNormalEffectColor;
                }
            }
        }

        private void UpdateFreeHugePackUI(bool isForcedTimeOver = false)
        {
            bool isTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, FREE_HUGE_BOOSTER_ACTIVATE_TIME);

            if (isForcedTimeOver == true)
            {
                isTimeOver = true;
            }

            _freeHugePackTimer.gameObject.SetActive(!isTimeOver);
            _freeHugePackTimerIcon.SetActive(!isTimeOver);
            _freeHugePackReadyObject.SetActive(isTimeOver);

            if (_freeHugePackData != null)
            {
                if (_freeHugePackData.isOpenTimeReduced)
                {
                    _freeHugePackTimer.effectColor = _openTimeLabelBuffAppliedEffectColor;
                }
                else
                {
                    _freeHugePackTimer.effectColor = _openTimeLabelNormalEffectColor;
                }
            }
        }

        /// <summary>
        /// isComplete stays true unless time is over and points fall short. Time over with 30 of 50
        /// points shows the "30/50" point label and hides the ready marker; time over with 60 of 50
        /// hides the label and shows ready; before time over, the timer shows and both the point
        /// label and the ready marker hide.
        /// </summary>
        private void UpdateTilePackUI(bool isForcedTimeOver = false)
        {
            bool isTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, TILE_BOOSTER_ACTIVATE_TIME);

            if (isForcedTimeOver == true)
            {
                isTimeOver = true;
            }

            int myFilePoint = GSingleton<StorageUser>.instance.tilePoint;
            int needFilePoint = TableLadderTier.GetNeedTilePointForReward((int)GSingleton<StorageUser>.instance.userData.tier);

            bool isComplete = true;

            if (isTimeOver == true)
            {
                if (myFilePoint < needFilePoint)
                {
                    isComplete = false;
                }
            }

            _tilePackTimer.gameObject.SetActive(!isTimeOver);
            _tilePackTimerIcon.SetActive(!isTimeOver);

            _tilePackPoint.gameObject.SetActive(!isComplete);

            _tilePackReadyObject.SetActive(isComplete && isTimeOver);

            // The point text is only rewritten once time is over, which is the only state that
            // shows it.
            if (isTimeOver == true)
            {
                _tilePackPoint.text = string.Format("{0}/{1}", myFilePoint, needFilePoint);
            }

            if (_tilePackData != null)
            {
                if (_tilePackData.isOpenTimeReduced)
                {
                    _tilePackTimer.effectColor = _openTimeLabelBuffAppliedEffectColor;
                }
                else
                {
                    _tilePackTimer.effectColor = _openTimeLabelNormalEffectColor;
                }
            }
        }

        /// <summary>
        /// Called on each timer tick with the remaining time.
        /// </summary>
        private void FreePackTimerAction(TimeSpan timeSpan)
        {
            _freePackTimer.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
        }

        /// <summary>
        /// Runs when the countdown ends; the UI refresh then sees the time as over and shows the
        /// ready marker.
        /// </summary>
        private void FreePackTimeEndAction()
        {
            UpdateFreePackUI();
        }

        private void FreeHugePackTimerAction(TimeSpan timeSpan)
        {
            _freeHugePackTimer.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
        }

        private void FreeHugePackTimeEndAction()
        {
            UpdateFreeHugePackUI();
        }

        private void TilePackTimerAction(TimeSpan timeSpan)
        {
            _tilePackTimer.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
        }

        private void TilePackTimeEndAction()
        {
            UpdateTilePackUI();
        }

        /// <summary>
        /// Button path: no tutorial continuation is attached.
        /// </summary>
        private void FreeBoosterButtonClick()
        {
            FreeBoosterClick();
        }

        /// <summary>
        /// Rejects with a toast before the activation time. Otherwise a gold amount over its limit
        /// asks for confirmation first; candy is checked only when gold is not over, so at most one
        /// popup appears. Choosing no on the popup sends no request.
        /// </summary>
        private void FreeBoosterClick(System.Action tutorialProcessAction = null)
        {
            bool isTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, FREE_BOOSTER_ACTIVATE_TIME);

            if (isTimeOver == false)
            {
                string message = TableContentsClientError.GetMessage((int)ContentsClientError.FreeBoosterError);
                FENNODEXUtil.OnToastMessageAndEffectSound(message, "Sound/Se/", "failure_sound");
                return;
            }

            if (FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Gold, GSingleton<StorageUser>.instance.GetUserWealthQuantity(WealthType.Gold)) == true)
            {
                GlobalMessagePopup globalMessagePopup = GSingleton<GlobalMessagePopup>.instance;
                globalMessagePopup.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                                                TableUIString.GetUIString(570),
                                                TableUIString.GetUIString(751),
                                                string.Empty,
                                                new Action(()=> { RequestFreeBoosterPackOpen(tutorialProcessAction); }),
                                                string.Empty,
                                                null);
            }
            else if (FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Candy, GSingleton<StorageUser>.instance.GetUserWealthQuantity(WealthType.Candy)) == true)
            {
                GlobalMessagePopup globalMessagePopup = GSingleton<GlobalMessagePopup>.instance;
                globalMessagePopup.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                                                TableUIString.GetUIString(570),
                                                TableUIString.GetUIString(752),
                                                string.Empty,
                                                new Action(() => { RequestFreeBoosterPackOpen(tutorialProcessAction); }),
                                                string.Empty,
                                                null);
            }
            else
            {
                RequestFreeBoosterPackOpen(tutorialProcessAction);
            }
        }

        /// <summary>
        /// The request uses the boosterNo of the pack chosen by UpdateFreePackData. On success the
        /// popup shows the pack contents and only the first applied buff, and the tutorial
        /// continuation runs when the popup closes. The data is then reloaded and the timer
        /// restarted toward the next activation time.
        /// </summary>
        private void RequestFreeBoosterPackOpen(System.Action tutorialProcessAction)
        {
            GSingleton<GameInfoNetManager>.instance.RequestFreeBoosterPackOpen(_freePackData.boosterNo, (int packShopItemTableNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack, List<int> appliedBuffDataList) =>
            {
                PackOpenPopup packOpenPopup = PopupBase.GetPopup<PackOpenPopup>(UIPopupNo.kBoosterPackOpenPopup);
                packOpenPopup.OpenSeparatePopup();
                packOpenPopup.SetInfo(packShopItemTableNo, productDataListFromPack, null, false, true);

                if (tutorialProcessAction != null)
                {
                    packOpenPopup.SetCloseAfterFunc(tutorialProcessAction.Invoke);
                }

                if (appliedBuffDataList.Count > 0)
                {
                    packOpenPopup.SetBuffDescription(appliedBuffDataList[0]);
                }

                UpdateFreePackData();
                UpdateFreePackUI();
                // Stopped before restarting so the old countdown is replaced by one toward the new
                // time.
                _freePackWaitTimer.StopTimer();
                _freePackWaitTimer.StartTimer(FREE_BOOSTER_ACTIVATE_TIME);
            });
        }

        /// <summary>
        /// Tutorial step handler keyed by tutorial table number. Steps 503 to 505 unblock input and
        /// run the matching pack click with processFinishAction deferred until the pack popup
        /// closes; 506 opens the tutorial pack locally; 509 ends the sequence; any other step
        /// continues at once.
        /// </summary>
        private void ProcessTutorialAddtionalAction(int tableNo, System.Action<bool> blockerSettingAction, System.Action<bool> processFinishAction)
        {
            bool isContinue = true;

            switch (tableNo)
            {
                case 503:
                    {
                        blockerSettingAction(false);

                        FreeBoosterClick(() => { processFinishAction(isContinue); });
                    }
                    break;

                case 504:
                    {
                        blockerSettingAction(false);

                        FreeHugeBoosterClick(() => { processFinishAction(isContinue); });
                    }
                    break;

                case 505:
                    {
                        blockerSettingAction(false);

                        TileBoosterClick(() => { processFinishAction(isContinue); });
                    }
                    break;

                case 506:
                    {
                        blockerSettingAction(false);

                        // 튜토리얼에서 받은 보물상자 일단 오픈
                        BoosterData boosterData = _boosterPackObjectDictionary[1].boosterData;
                        
                        List<ProductData> productList = new List<ProductData>();

                        int tutorialGiveItem = TableInitTable.GetTutorialGiveItem(1);

                        TableShopItemPackData packData = TableShopItemPack.GetData(tutorialGiveItem);
                        TableShopItemData tableShopItemData = null;

                        ProductData productData = null;

                        // Stops at the shorter of the link and count lists, because a link without
                        // a count breaks out of the loop.
                        for (int i = 0; i < packData.shopItemLinkList.Count; ++i)
                        {
                            tableShopItemData = TableShopItem.GetData(packData.shopItemLinkList[i]);

                            if (i >= packData.shopItemCountList.Count)
                            {
                                break;
                            }

                            int count = packData.shopItemCountList[i];
                            int wealthValue = tableShopItemData.wealthValue;
                            WealthType wealthType = tableShopItemData.wealthType;

                            switch (wealthType)
                            {
                                // Only Card items are converted, using the card number of the
                                // user's card with that origin table number.
                                case WealthType.Card:
                                    {
                                        ulong cardNo = GSingleton<StorageUser>.instance.GetCardDataByOriginTableNo(wealthValue).cardNo;
                                        productData = new ProductData(cardNo, 3, 0, (ulong)wealthValue, count);
                                    }
                                    break;

                                default:
                                    Debug.LogErrorWithAdditionalData("[ContetnsMainView] ProcessTutorialAddtionalAction, Can't process. shopItemTableNo= ", tableShopItemData.no);
                                    // Inside the switch, continue moves on to the next loop item,
                                    // so unsupported items are logged and left out of the list.
                                    continue;
                            }

                            productList.Add(productData);
                        }

                        PackOpenPopup packOpenPopup = PopupBase.GetPopup<PackOpenPopup>(UIPopupNo.kBoosterPackOpenPopup);
                        packOpenPopup.OpenSeparatePopup();
                        // The popup title comes from the slot 1 pack's table number, the one
                        // OpenPage may have set.
                        packOpenPopup.SetInfo(boosterData.tableNo, productList, null, false, true);

                        packOpenPopup.SetCloseAfterFunc(() => 
                        {
                            processFinishAction(isContinue);
                        });

                        // Clears only the slot item's data; StorageUser is not changed here.
                        _boosterPackObjectDictionary[1].SetData(null);
                    }
                    break;

                case 509:
                    {
                        // Finishes the step with false before closing the page and handing the
                        // tutorial to the main view.
                        processFinishAction(false);

                        if (_isOpen)
                        {
                            ClosePage();
                        }

                        ContentsMainView contentsMainView = ContentsUIBase.GetView<ContentsMainView>(UIViewNo.kContentsMainView);
                        contentsMainView.ShowTutorialMainView(0);
                    }
                    break;

                default:
                    processFinishAction(isContinue);
                    break;
            }

        }

        /// <summary>
        /// Button path for the huge free pack, with no tutorial continuation.
        /// </summary>
        private void FreeHugeBoosterButtonClick()
        {
            FreeHugeBoosterClick();
        }

        /// <summary>
        /// Same checks and confirmations as FreeBoosterClick, against the huge pack's activation
        /// time and error message.
        /// </summary>
        private void FreeHugeBoosterClick(System.Action tutorialProcessAction = null)
        {
            bool isTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, FREE_HUGE_BOOSTER_ACTIVATE_TIME);

            if (isTimeOver == false)
            {
                string message = TableContentsClientError.GetMessage((int)ContentsClientError.FreeBoosterHugeError);
                FENNODEXUtil.OnToastMessageAndEffectSound(message, "Sound/Se/", "failure_sound");
                return;
            }

            if (FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Gold, GSingleton<StorageUser>.instance.GetUserWealthQuantity(WealthType.Gold)) == true)
            {
                GlobalMessagePopup globalMessagePopup = GSingleton<GlobalMessagePopup>.instance;
                globalMessagePopup.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                                                TableUIString.GetUIString(570),
                                                TableUIString.GetUIString(751),
                                                string.Empty,
                                                new Action(() => { RequestFreeHugeBoosterPackOpen(tutorialProcessAction); }),
                                                string.Empty,
                                                null);
            }
            else if (FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Candy, GSingleton<StorageUser>.instance.GetUserWealthQuantity(WealthType.Candy)) == true)
            {
                GlobalMessagePopup globalMessagePopup = GSingleton<GlobalMessagePopup>.instance;
                globalMessagePopup.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                                                TableUIString.GetUIString(570),
                                                TableUIString.GetUIString(752),
                                                string.Empty,
                                                new Action(() => { RequestFreeHugeBoosterPackOpen(tutorialProcessAction); }),
                                                string.Empty,
                                                null);
            }
            else
            {
                RequestFreeHugeBoosterPackOpen(tutorialProcessAction);
            }
        }

        /// <summary>
        /// Mirrors RequestFreeBoosterPackOpen for the huge pack: popup, optional tutorial
        /// continuation, first buff only, then data, UI and timer refresh.
        /// </summary>
        private void RequestFreeHugeBoosterPackOpen(System.Action tutorialProcessAction)
        {
            GSingleton<GameInfoNetManager>.instance.RequestFreeHugeBoosterPackOpen(_freeHugePackData.boosterNo, (int packShopItemTableNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack, List<int> appliedBuffDataList) =>
            {
                PackOpenPopup packOpenPopup = PopupBase.GetPopup<PackOpenPopup>(UIPopupNo.kBoosterPackOpenPopup);
                packOpenPopup.OpenSeparatePopup();
                packOpenPopup.SetInfo(packShopItemTableNo, productDataListFromPack, null, false, true);

                if (tutorialProcessAction != null)
                {
                    packOpenPopup.SetCloseAfterFunc(tutorialProcessAction.Invoke);
                }

                if (appliedBuffDataList.Count > 0)
                {
                    packOpenPopup.SetBuffDescription(appliedBuffDataList[0]);
                }
                UpdateFreeHugePackData();
                UpdateFreeHugePackUI();
                _freeHugePackWaitTimer.StopTimer();
                _freeHugePackWaitTimer.StartTimer(FREE_HUGE_BOOSTER_ACTIVATE_TIME);
            });
        }

        /// <summary>
        /// Confirmation popup; choosing yes starts RequestWatchingPackAd.
        /// </summary>
        private void WatchingBoosterAds()
        {
            string title = TableUIString.GetUIString(570);

            string description = TableUIString.GetUIString(496);
            string subDescription = TableUIString.GetUIString(497);

            GlobalMessagePopup globalMessagePopup = GSingleton<GlobalMessagePopup>.instance;
            globalMessagePopup.OpenPopup(GlobalMessagePopup.PopupType.YesNo, 
                                            title,
                                            description,
                                            subDescription,
                                            RequestWatchingPackAd,
                                            TableUIString.GetUIString(498),
                                            null);
        }

        /// <summary>
        /// The server start call comes first; only in its callback is input blocked and the
        /// rewarded ad shown. The blocker stays on until CallbackWathchingBoosterAds or
        /// CallbackNoMoreAds turns it off.
        /// </summary>
        private void RequestWatchingPackAd()
        {
            GSingleton<GameInfoNetManager>.instance.RequestAdsStart(PJConst.ADS_PACK_OPEN_TABLE_NO, () =>
            {
                GlobalUIEventBlocker globalUIEventBlocker = MonoSingleton<GlobalUIEventBlocker>.instance;
                if (globalUIEventBlocker != null)
                {
                    globalUIEventBlocker.SetEventBlocker(true);
                }
                
                Debug.LogWarning("Ads Request Callback");
                AdManager.ShowRewardedAd(CallbackWathchingBoosterAds, CallbackNoMoreAds);
            });
        }

        /// <summary>
        /// Shared by both ad flows. It unblocks input and rebuilds the page by closing and
        /// reopening it; the close also runs any pending close callback.
        /// </summary>
        private void CallbackNoMoreAds()
        {
            GlobalUIEventBlocker globalUIEventBlocker = MonoSingleton<GlobalUIEventBlocker>.instance;
            if (globalUIEventBlocker != null)
            {
                globalUIEventBlocker.SetEventBlocker(false);
            }

            Debug.LogError("[BoosterPackPage] CallbackNoMoreAds, No More Ads");
            ClosePage();
            OpenPage();
        }

        /// <summary>
        /// Sends the reward request directly with the user number, key and ad table number. The
        /// reply's products and pack products are both stored, quests and shop item limits are
        /// applied only when present, and the popup shows the pack products.
        /// </summary>
        private void CallbackWathchingBoosterAds()
        {
            HTTPRequest request = new HTTPRequest("ads/reward");
            request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            request.EncodeInt("adsTableNo", PJConst.ADS_PACK_OPEN_TABLE_NO);
            
            Debug.LogWarning("[BoosterPackPage] CallbackWatchingBoosterAds, Callback BoosterAds Booster Ads");
            
            NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, (HTTPResponse res, object[] param) => 
            {
                bool isSkipped = res.DecodeBool("isSkipped");
                
                Dictionary<string, HTTPResponse> jsonDictionary = res.DecodeDic();
                HTTPResponse[] jsonArray = null;
                HTTPResponse jsonNode = null;

                int shopItemTableNo = res.DecodeInt("tableNo");

                List<ProductData> productDataList = new List<ProductData>();

                jsonArray = res.DecodeArr("products");
                for (int i = 0; i < jsonArray.Length; ++i)
                {
                    jsonNode = jsonArray[i];
                    productDataList.Add(ProductData.ConvertToData(jsonNode));
                }

                GSingleton<StorageUser>.instance.SetProductDataList(productDataList);

                jsonArray = res.DecodeArr("productsFromPack");

                List<ProductData> productDataListFromPack = new List<ProductData>();
                for (int i = 0; i < jsonArray.Length; ++i)
                {
                    jsonNode = jsonArray[i];
                    productDataListFromPack.Add(ProductData.ConvertToData(jsonNode));
                }

                GSingleton<StorageUser>.instance.SetProductDataList(productDataListFromPack);

                if (jsonDictionary.ContainsKey("quests"))
                {
                    jsonArray = res.DecodeArr("quests");

                    int tableNo = 0;
                    int detailTableNo = 0;
                    int count = 0;
                    bool isComplete = false;
                    double nextRefreshTime = 0;

                    for (int i = 0; i < jsonArray.Length; ++i)
                    {
                        jsonNode = jsonArray[i];

                        tableNo = jsonNode.DecodeInt("tableNo");
                        detailTableNo = jsonNode.DecodeInt("detailTableNo");
                        count = jsonNode.DecodeInt("count");
                        isComplete = jsonNode.DecodeBool("isComplete");
                        // nextRefreshTime arrives as a string and is converted to a double.
                        nextRefreshTime = Convert.ToDouble(jsonNode.DecodeStr("nextRefreshTime"));

                        AchievementData achievementData = new AchievementData(tableNo, detailTableNo, count, isComplete, nextRefreshTime);

                        GSingleton<StorageUser>.instance.SetQuestData(achievementData.tableNo, achievementData);
                    }
                }

                // The slot list is refreshed before the popup opens, so the page shows any pack
                // change behind it.
                UpdateBoosterPackListUI();

                PackOpenPopup packOpenPopup = PopupBase.GetPopup<PackOpenPopup>(UIPopupNo.kBoosterPackOpenPopup);
                packOpenPopup.OpenSeparatePopup();
                packOpenPopup.SetInfo(shopItemTableNo, productDataListFromPack, null, false, true);

                if (jsonDictionary.ContainsKey("shopItemLimits"))
                {
                    jsonArray = res.DecodeArr("shopItemLimits");
                    GSingleton<StorageUser>.instance.SetShopItemLimitDataList(jsonArray);
                }

                // Runs after any new shop item limits are stored, so the refresh works with the
                // updated data.
                _adPackParts.RefreshAdPackState();

                GlobalUIEventBlocker globalUIEventBlocker = MonoSingleton<GlobalUIEventBlocker>.instance;
                if (globalUIEventBlocker != null)
                {
                    globalUIEventBlocker.SetEventBlocker(false);
                }
            });
        }

        /// <summary>
        /// Like WatchingBoosterAds but uses the description popup with an extra confirm line; yes
        /// starts RequestWatchingSlotAd.
        /// </summary>
        private void WatchingSlotAds()
        {
            string title = TableUIString.GetUIString(570);

            string description = TableUIString.GetUIString(496);

            string subDescription = TableUIString.GetUIString(499);
            string subDescriptionConfirm = TableUIString.GetUIString(497);

            GlobalMessagePopup globalMessagePopup = GSingleton<GlobalMessagePopup>.instance;
            globalMessagePopup.OpenDescriptionPopup(GlobalMessagePopup.PopupType.YesNo,
                                            title,
                                            description,
                                            subDescription,
                                            subDescriptionConfirm,
                                            RequestWatchingSlotAd,
                                            TableUIString.GetUIString(498),
                                            null);
        }

        /// <summary>
        /// Same order as RequestWatchingPackAd: server start, block input, then show the ad with
        /// the slot reward callback.
        /// </summary>
        private void RequestWatchingSlotAd()
        {
            GSingleton<GameInfoNetManager>.instance.RequestAdsStart(PJConst.ADS_SLOT_OPEN_TABLE_NO, () =>
            {
                GlobalUIEventBlocker globalUIEventBlocker = MonoSingleton<GlobalUIEventBlocker>.instance;
                if (globalUIEventBlocker != null)
                {
                    globalUIEventBlocker.SetEventBlocker(true);
                }

                AdManager.ShowRewardedAd(CallbackWathchingSlotAds, CallbackNoMoreAds);
            });
        }

        /// <summary>
        /// The slot reward goes through GameInfoNetManager; once it returns, the slot layout is
        /// recomputed and input is unblocked.
        /// </summary>
        private void CallbackWathchingSlotAds()
        {
            GSingleton<GameInfoNetManager>.instance.RequestAdsReward(PJConst.ADS_SLOT_OPEN_TABLE_NO, () =>
            {
                _adSlotParts.RefreshAdSlotState();

                GlobalUIEventBlocker globalUIEventBlocker = MonoSingleton<GlobalUIEventBlocker>.instance;
                if (globalUIEventBlocker != null)
                {
                    globalUIEventBlocker.SetEventBlocker(false);
                }
            });
        }

        /// <summary>
        /// Locked ad pack click: a toast naming the tier from LadderTier.Show1.
        /// </summary>
        private void LockPackClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(807), FENNODEXUtil.GetTierName(LadderTier.Show1)),
                "Sound/Se/", "failure_sound");
        }

        /// <summary>
        /// Same toast for the locked ad slot.
        /// </summary>
        private void LockSlotClick()
        {
            FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(807), FENNODEXUtil.GetTierName(LadderTier.Show1)),
               "Sound/Se/", "failure_sound");
        }

        /// <summary>
        /// Button path for the tile pack, with no tutorial continuation.
        /// </summary>
        private void TileBoosterButtonClick()
        {
            TileBoosterClick();
        }

        /// <summary>
        /// Adds a tile point check between the time check and the wealth checks, using the same
        /// numbers as UpdateTilePackUI, so a click with 30 of 50 points is rejected with a toast.
        /// </summary>
        private void TileBoosterClick(System.Action tutorialProcessAction = null)
        {
            bool isTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, TILE_BOOSTER_ACTIVATE_TIME);

            if (isTimeOver == false)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(410), "Sound/Se/", "failure_sound");
                return;
            }

            int myFilePoint = GSingleton<StorageUser>.instance.tilePoint;
            int needFilePoint = TableLadderTier.GetNeedTilePointForReward((int)GSingleton<StorageUser>.instance.userData.tier);

            bool isNotEnought = (myFilePoint < needFilePoint);

            if (isNotEnought == true)
            {
                string message = TableContentsClientError.GetMessage((int)ContentsClientError.TileBoosterError);
                FENNODEXUtil.OnToastMessageAndEffectSound(message, "Sound/Se/", "failure_sound");
                return;
            }

            if (FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Gold, GSingleton<StorageUser>.instance.GetUserWealthQuantity(WealthType.Gold)) == true)
            {
                GlobalMessagePopup globalMessagePopup = GSingleton<GlobalMessagePopup>.instance;
                globalMessagePopup.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                                                TableUIString.GetUIString(570),
                                                TableUIString.GetUIString(751),
                                                string.Empty,
                                                new Action(() =>{ RequestTileBoosterPackOpen(tutorialProcessAction); }),
                                                string.Empty,
                                                null);
            }
            else if (FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Candy, GSingleton<StorageUser>.instance.GetUserWealthQuantity(WealthType.Candy)) == true)
            {
                GlobalMessagePopup globalMessagePopup = GSingleton<GlobalMessagePopup>.instance;
                globalMessagePopup.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                                                TableUIString.GetUIString(570),
                                                TableUIString.GetUIString(752),
                                                string.Empty,
                                                new Action(() => { RequestTileBoosterPackOpen(tutorialProcessAction); }),
                                                string.Empty,
                                                null);
            }
            else
            {
                RequestTileBoosterPackOpen(tutorialProcessAction);
            }
        }

        /// <summary>
        /// Mirrors the free pack request for the tile pack, reloading tile data and restarting its
        /// timer on success.
        /// </summary>
        private void RequestTileBoosterPackOpen(System.Action tutorialProcessAction)
        {
            GSingleton<GameInfoNetManager>.instance.RequestTileBoosterPackOpen(_tilePackData.boosterNo, (int packShopItemTableNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack, List<int> appliedBuffDataList) =>
            {
                PackOpenPopup packOpenPopup = PopupBase.GetPopup<PackOpenPopup>(UIPopupNo.kBoosterPackOpenPopup);
                packOpenPopup.OpenSeparatePopup();
                packOpenPopup.SetInfo(packShopItemTableNo, productDataListFromPack, null, false, true);

                if (tutorialProcessAction != null)
                {
                    packOpenPopup.SetCloseAfterFunc(tutorialProcessAction.Invoke);
                }

                if (appliedBuffDataList.Count > 0)
                {
                    packOpenPopup.SetBuffDescription(appliedBuffDataList[0]);
                }

                UpdateTilePackData();
                UpdateTilePackUI();
                _tilePackWaitTimer.StopTimer();
                _tilePackWaitTimer.StartTimer(TILE_BOOSTER_ACTIVATE_TIME);
            });
        }

        /// <summary>
        /// Info popup whose two buttons lead to BoosterPackUnlock and BoosterPackOpenNowAction.
        /// </summary>
        private void OpenBoosterPackInfoPopup(BoosterData boosterData)
        {
            BoosterPackInfoPopup infoPopup = PopupBase.GetPopup<BoosterPackInfoPopup>(UIPopupNo.kBoosterPackInfoPopup);
            infoPopup.OpenDefaultPopup();
            infoPopup.SetData(boosterData);
            infoPopup.SetButtonAction(BoosterPackUnlock, BoosterPackOpenNowAction);
        }

        /// <summary>
        /// Unlike the timed packs, only the gold limit is checked here before the request.
        /// </summary>
        private void BoosterPackOpen(BoosterData boosterData, bool isUseCandy)
        {
            if (FENNODEXUtil.IsCurrentWealthOverLimit(WealthType.Gold, GSingleton<StorageUser>.instance.GetUserWealthQuantity(WealthType.Gold)) == true)
            {
                GlobalMessagePopup globalMessagePopup = GSingleton<GlobalMessagePopup>.instance;
                globalMessagePopup.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                                                TableUIString.GetUIString(570),
                                                TableUIString.GetUIString(751),
                                                string.Empty,
                                                new Action(() => { RequestBoosterPackOpen(boosterData, isUseCandy); }),
                                                string.Empty,
                                                null);
            }
            else
            {
                RequestBoosterPackOpen(boosterData, isUseCandy);
            }
        }

        /// <summary>
        /// Branches on isAdsSlot. Both success paths remove the pack from its storage list, update
        /// the candy display when candy was spent, reload the slots and show the popup titled by
        /// the pack's own tableNo. The regular branch then removes push alarm 4, and the ad slot
        /// branch closes the slot and removes push alarm 5.
        /// </summary>
        private void RequestBoosterPackOpen(BoosterData boosterData, bool isUseCandy)
        {
            if (boosterData.isAdsSlot == false)
            {
                GSingleton<GameInfoNetManager>.instance.RequestBoosterPackOpen(boosterData.boosterNo, isUseCandy, (int packNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack, List<int> appliedBuffDataList) =>
                {
                    GSingleton<StorageUser>.instance.RemoveBoosterPack(boosterData.slotNo);

                    if (isUseCandy)
                    {
                        FixedUI fixedUI = MonoSingleton<FixedUI>.instance;
                        fixedUI.UpdateUISingleData(FixedUI.InfoType.kCandy, 0);
                    }

                    UpdateBoosterPackListUI();

                    PackOpenPopup packOpenPopup = PopupBase.GetPopup<PackOpenPopup>(UIPopupNo.kBoosterPackOpenPopup);
                    packOpenPopup.OpenSeparatePopup();
                    packOpenPopup.SetInfo(boosterData.tableNo, productDataListFromPack, null, false, true);

                    if (appliedBuffDataList.Count > 0)
                    {
                        packOpenPopup.SetBuffDescription(appliedBuffDataList[0]);
                    }
                    MonoSingleton<LocalPushManager>.instance.RemovePushAlarmData(4);
                });
            }
            else
            {
                GSingleton<GameInfoNetManager>.instance.RequestAdsSlotBoosterPackOpen(boosterData.boosterNo, isUseCandy, (int packNo, List<ProductData> productDataList, List<ProductData> productDataListFromPack, List<int> appliedBuffDataList) =>
                {
                    GSingleton<StorageUser>.instance.RemoveAdsSlotBoosterPack(boosterData.slotNo);

                    if (isUseCandy == true)
                    {
                        FixedUI fixedUI = MonoSingleton<FixedUI>.instance;
                        fixedUI.UpdateUISingleData(FixedUI.InfoType.kCandy, 0);
                    }

                    UpdateBoosterPackListUI();

                    PackOpenPopup packOpenPopup = PopupBase.GetPopup<PackOpenPopup>(UIPopupNo.kBoosterPackOpenPopup);
                    packOpenPopup.OpenSeparatePopup();
                    packOpenPopup.SetInfo(boosterData.tableNo, productDataListFromPack, null, false, true);

                    if (appliedBuffDataList.Count > 0)
                    {
                        packOpenPopup.SetBuffDescription(appliedBuffDataList[0]);
                    }

                    // Marks the ad slot closed in storage before the refresh, so the entry goes
                    // back to its closed layout.
                    GSingleton<StorageUser>.instance.SetAdsSlotState(boosterData.slotNo, false);
                    _adSlotParts.RefreshAdSlotState();
                    MonoSingleton<LocalPushManager>.instance.RemovePushAlarmData(5);
                });
            }
        }

        /// <summary>
        /// Stores the unlocked pack returned by the server, updates its item and schedules a push
        /// for the milliseconds left until its open time: id 4 for regular slots, id 5 for the ad
        /// slot, only when the shop item table has an entry.
        /// </summary>
        private void BoosterPackUnlock(BoosterData boosterData)
        {
            if (boosterData.isAdsSlot == false)
            {
                GSingleton<GameInfoNetManager>.instance.RequestBoosterPackUnlock(boosterData.boosterNo, (BoosterData data) =>
                {
                    GSingleton<StorageUser>.instance.SetBoosterPackData(data);

                    // The server's slotNo selects the item, so it must be one of keys 1 to 4 or
                    // the indexer throws.
                    _boosterPackObjectDictionary[data.slotNo].SetData(data);

                    TimeSpan remainTime = Util.ConvertUnixTimeToDateTime(data.openTime) - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);

                    TableShopItemData tableShopItemData = TableShopItem.GetData(data.tableNo);

                    if (tableShopItemData != null)
                    {
                        FENNODEXUtil.AddLocalPushData(4, (int)remainTime.TotalMilliseconds, tableShopItemData.name);
                    }
                });
            }
            else
            {
                GSingleton<GameInfoNetManager>.instance.RequestAdsSlotBoosterPackUnlock(boosterData.boosterNo, (BoosterData data) =>
                {
                    GSingleton<StorageUser>.instance.SetAdsSlotBoosterPack(data);

                    _adSlotParts.UpdatePackItemUI();

                    TimeSpan remainTime = Util.ConvertUnixTimeToDateTime(data.openTime) - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);

                    TableShopItemData tableShopItemData = TableShopItem.GetData(data.tableNo);

                    if (tableShopItemData != null)
                    {
                        FENNODEXUtil.AddLocalPushData(5, (int)remainTime.TotalMilliseconds, tableShopItemData.name);
                    }
                });
            }
        }

        /// <summary>
        /// Both the unlock and the info callbacks from slot items lead to the same info popup.
        /// </summary>
        private void BoosterPackUnlockAction(BoosterData boosterData)
        {
            OpenBoosterPackInfoPopup(boosterData);
        }

        private void BoosterPackInfoPopupOpenAction(BoosterData boosterData)
        {
            OpenBoosterPackInfoPopup(boosterData);
        }

        /// <summary>
        /// A direct open from a slot item never spends candy.
        /// </summary>
        private void BoosterPackOpenAction(BoosterData boosterData)
        {
            BoosterPackOpen(boosterData, false);
        }

        /// <summary>
        /// The info popup's open-now button passes its own candy choice through.
        /// </summary>
        private void BoosterPackOpenNowAction(BoosterData boosterData, bool isUseCandy)
        {
            BoosterPackOpen(boosterData, isUseCandy);
        }
    }
}
