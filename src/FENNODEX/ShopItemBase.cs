/*
 * Base for shop offers. SetItemData stores the table row, category and price, and subclasses set
 * the sold-out and can't-buy flags through SetSoldOutFlag and SetItemToCantBuy. SetUI shows
 * whatever state holds at the moment it runs, so those flags should be set before calling it. A
 * timer component added in OnInitialize drives two callbacks: each tick writes the remaining time
 * to the timer label, and the end calls TimerEnd. By default TimerEnd runs the action set with
 * SetTimerEndAction. isDisable compares against the stored user level each time it is read.
 */
using System;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 상점 아이템 기본 클래스.
    /// One shop offer showing a TableShopItemPackData row. It is sold out once the stored buy count
    /// reaches the row's repeat count (-1 = no limit), disabled below the row's level limit, and an
    /// offer with an end time counts down and runs the timer end action when it runs out.
    /// </summary>
    public class ShopItemBase : SlotItemBase
    {
        /// <summary>
        /// Part keys of the base; item types number theirs from 100.
        /// </summary>
        public enum BaseParts
        {
            kSoldOut = 1,
            kCantBuy = 2,
            kNameLabel = 3,
            kWealthValueLabel = 4,
            kWealthTypeSprite = 5,
            kImage = 6,
            kDescription = 7,
            kTimerLabel = 8,
        }

        /// <summary>
        /// Null until SetItemData; SetUI, isDisable and SetSoldOutFlag all read it, so SetItemData
        /// must come first.
        /// </summary>
        protected TableShopItemPackData _shopItemPackTableData = null;

        /// <summary>
        /// Starts as the row's wealthValue; because it is protected, a subclass may replace it, and
        /// SetUI and wealthValue then show the new value.
        /// </summary>
        protected int _wealthValue = 0;

        private ShopView.ShopCategory _currentItemCategory = ShopView.ShopCategory.kNone;

        /// <summary>
        /// Recomputed on every SetSoldOutFlag call.
        /// </summary>
        private bool _isSoldOut = false;

        /// <summary>
        /// Set only through SetItemToCantBuy; SetUI hides the can't-buy part whenever the offer is
        /// sold out.
        /// </summary>
        private bool _isCantBuy = false;

        private FENNODEXTimer _timer = null;

        private Action _timerEndAction = null;

        public static new ShopItemBase current
        {
            get { return _current as ShopItemBase; }
        }

        public TableShopItemPackData shopItemPackTableData
        {
            get { return _shopItemPackTableData; }
        }

        public int wealthValue
        {
            get { return _wealthValue; }
        }

        public ShopView.ShopCategory currentItemCategory
        {
            get { return _currentItemCategory; }
        }

        public bool isSoldOut
        {
            get { return _isSoldOut; }
        }

        public bool isCantBuy
        {
            get { return _isCantBuy; }
        }

        public bool isDisable
        {
            // Evaluated on every read; for example, user level 5 with limitLV 10 gives true.
            get { return GSingleton<StorageUser>.instance.userData.level < _shopItemPackTableData.limitLV; }
        }

        protected override void OnInitialize()
        {
            // Added in OnInitialize, which the base runs only once, so there is one timer per slot
            // and later SetSoldOutFlag calls reuse it.
            _timer = gameObject.AddComponent<FENNODEXTimer>();
            _timer.SetTimerAction(TimerAction);
            _timer.SetTimeEndAction(TimerEnd);
        }

        public virtual void SetItemData(TableShopItemPackData shopItemPackTableData, ShopView.ShopCategory category)
        {
            _shopItemPackTableData = shopItemPackTableData;
            _currentItemCategory = category;
            _wealthValue = shopItemPackTableData.wealthValue;
        }

        /// <summary>
        /// Parts an item type does not have are skipped.
        /// </summary>
        public virtual void SetUI()
        {
            UILabel label = GetPart<UILabel>(BaseParts.kNameLabel);
            if (label != null)
            {
                label.text = _shopItemPackTableData.packageName;
            }

            label = GetPart<UILabel>(BaseParts.kWealthValueLabel);
            if (label != null)
            {
                label.text = Util.GetPriceStringFromValue(_wealthValue);
            }

            UISprite wealthTypeSprite = GetPart<UISprite>(BaseParts.kWealthTypeSprite);
            // A wealth type with no sprite name here leaves the sprite unchanged.
            if (wealthTypeSprite != null && PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME.ContainsKey(_shopItemPackTableData.wealthType))
            {
                wealthTypeSprite.spriteName = PJConst.WEALTH_TYPE_SPRITE_IMAGE_NAME[_shopItemPackTableData.wealthType];
            }

            SetPartActive(BaseParts.kSoldOut, _isSoldOut);
            // Sold out takes priority: when both flags are true, only the sold-out part shows.
            SetPartActive(BaseParts.kCantBuy, _isSoldOut == false && _isCantBuy);
            // Reads the timer's state at call time, so SetUI should follow SetSoldOutFlag if the
            // timer part is to match the offer.
            SetPartActive(BaseParts.kTimerLabel, _timer.isPlayTimer);
        }

        public void SetTimerEndAction(Action timerEndAction)
        {
            _timerEndAction = timerEndAction;
        }

        public Vector3 GetImageWorldPosition()
        {
            GameObject image = GetPart<GameObject>(BaseParts.kImage);
            // Falls back to the slot's own position when there is no image part.
            return image != null ? image.transform.position : transform.position;
        }

        public T GetPart<T>(Enum partNo) where T : class
        {
            // The enum is converted to int, so both BaseParts and a subclass's own parts enum can
            // be passed.
            return ContentsUIBase.FindPart<T>(parts, Convert.ToInt32(partNo));
        }

        protected void SetItemToCantBuy(bool isCantBuy)
        {
            _isCantBuy = isCantBuy;
        }

        /// <summary>
        /// Also starts the countdown of an offer that has an end time.
        /// </summary>
        protected void SetSoldOutFlag(ShopItemPackData shopItemPackData)
        {
            // For example, repeatCount 3 with buyCount 3 is sold out, buyCount 2 is not,
            // repeatCount -1 never sells out, and null data counts as not sold out.
            _isSoldOut = shopItemPackData != null
                && _shopItemPackTableData.repeatCount != -1
                && shopItemPackData.buyCount >= _shopItemPackTableData.repeatCount;

            // Stopped first so that an offer without an end time does not keep the countdown of
            // earlier data.
            _timer.StopTimer();
            if (shopItemPackData != null && string.IsNullOrEmpty(shopItemPackData.endExposeTime) == false)
            {
                // The end time is a Unix time string, converted to a DateTime before the countdown
                // starts.
                _timer.StartTimer(Util.ConvertUnixTimeToDateTime(shopItemPackData.endExposeTime));
            }
        }

        protected void SetItemDescriptionActive(bool isActive)
        {
            SetPartActive(BaseParts.kDescription, isActive);
        }

        /// <summary>
        /// An override that does not call base skips the owner's timer end action.
        /// </summary>
        protected virtual void TimerEnd()
        {
            if (_timerEndAction != null)
            {
                _timerEndAction();
            }
        }

        /// <summary>
        /// Called by the timer on each tick with the time left.
        /// </summary>
        private void TimerAction(TimeSpan remainingTime)
        {
            UILabel timerLabel = GetPart<UILabel>(BaseParts.kTimerLabel);
            if (timerLabel != null)
            {
                timerLabel.text = FENNODEXUtil.GetDisplayTimeString(remainingTime);
            }
        }

        private void SetPartActive(BaseParts partNo, bool isActive)
        {
            // Missing parts are skipped, so item types that lack a part still work.
            GameObject part = GetPart<GameObject>(partNo);
            if (part != null)
            {
                part.SetActive(isActive);
            }
        }
    }
}
