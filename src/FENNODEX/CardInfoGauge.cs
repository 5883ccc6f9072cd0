/*
 * Shows a card's quantity gauge (a slider, a "current/max" label, an upgrade effect object and an
 * arrow sprite with tweeners) and animates changes to it. Initialize looks up the child parts
 * once. SetData or SetPlunderData then draws a baseline instantly and records it as _prevQuantity.
 * UpdateDataWithDirection and PlunderUpdateDataWithDirection set a new target and, while the
 * object is active, run a coroutine that counts the shown number from _prevQuantity up or down to
 * the target over _directionTime seconds, redrawing through SetUI or SetPlunderUI and popping the
 * scale at each whole-number step. The normal path can show a max-level look and an upgradeable
 * look; the plunder path shows only a win or a lose look.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EnumTypes;

namespace FENNODEX
{
    public class CardInfoGauge : MonoBehaviour 
    {
        /// <summary>
        /// These values are the integer keys looked up in the child dictionary built in Initialize:
        /// kSlider is 1 and the rest follow in order, so kArrow is 4. A missing key makes the
        /// Dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private enum Parts
        {
            kSlider = 1,
            kValueLabel,
            kUpgradeFX,
            kArrow
        }

        #region CONST

        private const string UPGRADE_ACTIVATE_SLIDER = "card_green_gauge_bg";
        private const string UPGRADE_DEACTIVATE_SLIDER = "card_blue_gauge_bg";
        private const string MAX_LEVEL_CARD_SLIDER = "card_gauge_max_bg";
        private const string PlUNDER_LOSE_SLIDER = "card_red_gauge_bg";
        private const string UPGRADE_ACTIVATE_ARROW = "battle_deck_card_lv_up_activation_icon";
        private const string UPGRADE_DEACTIVATE_ARROW = "battle_deck_card_lv_up_disabledn_icon";
        private const string MAX_LEVEL_IMAGE = "battle_deck_card_lv_up_max_icon";
        private const string PLUNDER_LOSE_ARROW = "battle_deck_card_lv_down_icon";

        /// <summary>
        /// Default count duration in seconds. SetData and SetPlunderData restore it, so a value
        /// given to SetDirectionTime lasts only until the next of those calls.
        /// </summary>
        private const float DIRECTION_TIME = 0.75f;

        #endregion

        #region MEMBER VARIABLE

        private UIWidget _uiWidget;
        private UISprite _gaugeSliderForeground;
        private UISlider _gaugeSlider;
        private UILabel _gaugeValueLabel;
        private GameObject _upgradeAbleFX;
        private UISprite _arrowSprite;
        private UITweener[] _arrowTweeners;
        private float _directionTime = 0f;
        private int _currentQuantity = 0;
        /// <summary>
        /// The number currently drawn during a count. The coroutines step it toward
        /// _currentQuantity and set it equal to the target when they finish.
        /// </summary>
        private int _prevQuantity = 0;
        private int _maxQuantity = 0;
        private bool _isMaxLevel = false;
        private bool _isUpgradeAbleFxActive = false;
        private bool _isUpgradeAbleTweenActive = false;
        /// <summary>
        /// Last enabled state applied to the arrow tweeners, so SetArrowTweenersEnable can ignore
        /// requests for the state they already have.
        /// </summary>
        private bool _isUpgradeAbleTweenActivate = false;
        private bool _isInitialize = false;

        #endregion

        #region PROPERTY

        public UIWidget uiWidget
        {
            get
            {
                return _uiWidget;
            }
        }

        public float directionTime
        {
            get
            {
                return _directionTime;
            }
        }

        #endregion

        #region PUBLIC METHOD

        public void Initialize()
        {
            // Only the first call looks up parts, which lets SetData and SetPlunderData call
            // Initialize on every use.
            if (true == _isInitialize)
            {
                return;
            }

            _uiWidget = GetComponent<UIWidget>();
            Dictionary<int, GameObject> foundObjectDic = TREE.GetChildList<GameObject>(gameObject);

            // slider
            _gaugeSliderForeground = foundObjectDic[(int)Parts.kSlider].GetComponent<UISprite>();
            _gaugeSlider = foundObjectDic[(int)Parts.kSlider].GetComponent<UISlider>();

            // value label
            _gaugeValueLabel = foundObjectDic[(int)Parts.kValueLabel].GetComponent<UILabel>();
            
            // fx
            _upgradeAbleFX = foundObjectDic[(int)Parts.kUpgradeFX];

            // arrow
            _arrowSprite = foundObjectDic[(int)Parts.kArrow].GetComponent<UISprite>();
            _arrowTweeners = foundObjectDic[(int)Parts.kArrow].GetComponents<UITweener>();
            // Set to true first so the following call gets past the state check in
            // SetArrowTweenersEnable and really rewinds and disables the tweeners; left at its
            // initial false, that call would return early.
            _isUpgradeAbleTweenActivate = true;
            SetArrowTweenersEnable(false);
            
            _isInitialize = true;
        }

        public void SetPlunderData(int currentQuantity, int maxQuantity, bool isWin)
        {
            Initialize();

            // Clears any scale left over from a pop that SetGainTweenEffect started and that was
            // interrupted.
            transform.localScale = Vector3.one;
            _directionTime = DIRECTION_TIME;
            _currentQuantity = currentQuantity;
            // Making both quantities equal means the next animated update starts counting from
            // this value.
            _prevQuantity = _currentQuantity;
            _maxQuantity = maxQuantity;
            _isMaxLevel = false;
            _isUpgradeAbleFxActive = false;
            _isUpgradeAbleTweenActive = false;

            SetPlunderUI(_currentQuantity, _maxQuantity, isWin);
        }

        public void SetData(int currentQuantity, int maxQuantity, bool isMaxLevel, bool isUpgradeAbleFxActive, bool isUpgradeAbleTweenActive)
        {
            Initialize();

            transform.localScale = Vector3.one;
            _directionTime = DIRECTION_TIME;
            _currentQuantity = currentQuantity;
            _prevQuantity = _currentQuantity;
            _maxQuantity = maxQuantity;
            _isMaxLevel = isMaxLevel;
            _isUpgradeAbleFxActive = isUpgradeAbleFxActive;
            _isUpgradeAbleTweenActive = isUpgradeAbleTweenActive;

            SetUI(_currentQuantity, _maxQuantity, _isMaxLevel, _isUpgradeAbleFxActive, _isUpgradeAbleTweenActive);
        }

        public void SetDirectionTime(float directionTime)
        {
            _directionTime = directionTime;
        }

        /// <summary>
        /// Sets a new plunder target and returns at once if the quantity is unchanged.
        /// StopAllCoroutines is used because PlunderEffect is started by reference and can't be
        /// stopped by name; it also stops a running GainEffect.
        /// </summary>
        public void PlunderUpdateDataWithDirection(int currentQuantity, bool isWin, float startDelay = 0f)
        {
            if (_currentQuantity == currentQuantity)
            {
                return;
            }

            _currentQuantity = currentQuantity;
            _isUpgradeAbleFxActive = false;
            _isUpgradeAbleTweenActive = false;

            transform.localScale = Vector3.one;

            // Unity can't run coroutines on an inactive object, so the final state is drawn
            // directly.
            if (true == gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
                StartCoroutine(PlunderEffect(isWin, startDelay));
            }
            else
            {
                SetPlunderUI(_currentQuantity, _maxQuantity, isWin);
            }
        }

        /// <summary>
        /// StopDirection runs first: it halts a running GainEffect and draws the old target.
        /// _prevQuantity keeps the last shown number, so the new count starts from there.
        /// </summary>
        public void UpdateDataWithDirection(int currentQuantity, bool isUpgradeAbleFxActive, bool isUpgradeAbleTweenActive, float startDelay = 0f)
        {
            if (_currentQuantity == currentQuantity)
            {
                return;
            }

            StopDirection();

            _currentQuantity = currentQuantity;
            _isUpgradeAbleFxActive = isUpgradeAbleFxActive;
            _isUpgradeAbleTweenActive = isUpgradeAbleTweenActive;

            transform.localScale = Vector3.one;

            if (true == gameObject.activeInHierarchy)
            {
                // Started by name so that StopCoroutine("GainEffect") in StopDirection can stop
                // it.
                StartCoroutine("GainEffect", startDelay);
            }
            else
            {
                // With the fields already updated, StopDirection draws the new target instantly.
                StopDirection();
            }
        }

        public void StopDirection()
        {
            StopCoroutine("GainEffect");

            SetUI(_currentQuantity, _maxQuantity, _isMaxLevel, _isUpgradeAbleFxActive, _isUpgradeAbleTweenActive);
        }

        #endregion

        #region PRIVATE METHOD

        /// <summary>
        /// The arrow sprite changes only on a win; on a loss it keeps its current sprite. The
        /// tweeners are always requested on.
        /// </summary>
        private void SetPlunderUI(int currentQuantity, int maxQuantity, bool isWin)
        {
            // slider
            // fore ground
            if (true == isWin)
            {
                _gaugeSliderForeground.spriteName = UPGRADE_DEACTIVATE_SLIDER;
            }
            else
            {
                _gaugeSliderForeground.spriteName = PlUNDER_LOSE_SLIDER;
            }

            // ratio
            _gaugeSlider.value = (float)(currentQuantity) / (float)(maxQuantity);

            // label
            _gaugeValueLabel.text = currentQuantity.ToString() + "/" + maxQuantity.ToString();
            if (true == isWin)
            {
                _gaugeValueLabel.effectColor = new Color32(0, 100, 144, 255);
            }
            else
            {
                _gaugeValueLabel.effectColor = new Color32(150, 0, 50, 255);
            }
            

            // fx
            _upgradeAbleFX.SetActive(false);

            // arrow
            if (true == isWin)
            {
                _arrowSprite.spriteName = UPGRADE_DEACTIVATE_ARROW;
            }
            SetArrowTweenersEnable(true);
        }

        /// <summary>
        /// The max-level branch returns early and shows a full slider whatever the counts are.
        /// Otherwise the gauge counts as upgradeable once currentQuantity reaches maxQuantity. That
        /// one test picks the foreground sprite, the label effect colour, the arrow sprite and
        /// whether the effect object and tweeners may run.
        /// </summary>
        private void SetUI(int currentQuantity, int maxQuantity, bool isMaxLevel, bool isUpgradeAbleFxActive, bool isUpgradeAbleTweenActive)
        {
            if (true == isMaxLevel)
            {
                // max level case

                // slider
                // fore ground
                _gaugeSliderForeground.spriteName = MAX_LEVEL_CARD_SLIDER;

                // ratio
                _gaugeSlider.value = 1f;

                // label
                _gaugeValueLabel.text = currentQuantity.ToString() + "/" + maxQuantity.ToString();
                _gaugeValueLabel.effectColor = new Color32(188, 81, 52, 255);

                // fx
                _upgradeAbleFX.SetActive(false);

                // arrow
                _arrowSprite.spriteName = MAX_LEVEL_IMAGE;
                SetArrowTweenersEnable(false);

                return;
            }

            // For example, 10 of 10 and 12 of 10 are both upgradeable; 9 of 10 is not.
            bool isUpgradeAble = (currentQuantity >= maxQuantity);

            // slider
            // fore ground
            if (true == isUpgradeAble)
            {
                _gaugeSliderForeground.spriteName = UPGRADE_ACTIVATE_SLIDER;
            }
            else
            {
                _gaugeSliderForeground.spriteName = UPGRADE_DEACTIVATE_SLIDER;
            }

            // ratio
            _gaugeSlider.value = (float)(currentQuantity) / (float)(maxQuantity);

            // label
            _gaugeValueLabel.text = currentQuantity.ToString() + "/" + maxQuantity.ToString();
            if (true == isUpgradeAble)
            {
                _gaugeValueLabel.effectColor = new Color32(36, 99, 26, 255);
            }
            else
            {
                _gaugeValueLabel.effectColor = new Color32(0, 100, 144, 255);
            }

            // fx
            _upgradeAbleFX.SetActive((true == isUpgradeAbleFxActive) && (true == isUpgradeAble));

            // arrow
            if (true == isUpgradeAble)
            {
                _arrowSprite.spriteName = UPGRADE_ACTIVATE_ARROW;
            }
            else
            {
                _arrowSprite.spriteName = UPGRADE_DEACTIVATE_ARROW;
            }
            SetArrowTweenersEnable((true == isUpgradeAbleTweenActive) && (true == isUpgradeAble));
        }

        private void SetGainTweenEffect()
        {
            // A new pop starts only when the x scale is at or below 1.08, so steps that arrive
            // while a pop is near its 1.1 peak don't stack more tweens.
            if (transform.localScale.x > 1.08f)
            {
                return;
            }

            Vector3 toScale = Vector3.one;
            toScale.x = 1.1f;
            toScale.y = 0.8f;

            // Squashes to 1.1 by 0.8 in 0.05 s, then a second tween starting 0.06 s later returns
            // the scale to one.
            iTween.ScaleTo(gameObject, iTween.Hash("scale", toScale, "islocal", true, "time", 0.05f, "easetype", iTween.EaseType.easeInOutCubic));
            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "islocal", true, "time", 0.05f, "delay", 0.06f, "easetype", iTween.EaseType.easeInOutCubic));
        }

        /// <summary>
        /// Counts the plunder gauge from _prevQuantity to _currentQuantity, using the same stepping
        /// as GainEffect, then redraws the exact final state.
        /// </summary>
        private IEnumerator PlunderEffect(bool isWin, float startDelay)
        {
            if (_prevQuantity != _currentQuantity)
            {
                float t = 0f;
                float lerpValue = 0f;
                int adjustLerpValue = 0;

                // start delay

                yield return new WaitForSeconds(startDelay);

                // update effect

                int startValue = _prevQuantity;

                while (t < 1f)
                {
                    // At 0.75 s and 60 frames per second, each frame adds about 0.022. A
                    // _directionTime of 0 makes the step infinite, and Clamp01 then finishes in
                    // one frame.
                    t = Mathf.Clamp01(t + (Time.deltaTime / _directionTime));
                    lerpValue = Mathf.Lerp(startValue, _currentQuantity, t);
                    // The ceiling picks the shown whole number. Counting 3 to 8, t = 0.1 gives
                    // 3.5, which shows 4. Counting down 8 to 3, 7.9 still shows 8.
                    adjustLerpValue = Mathf.CeilToInt(lerpValue);

                    if (_prevQuantity != adjustLerpValue)
                    {
                        _prevQuantity = adjustLerpValue;

                        SetPlunderUI(_prevQuantity, _maxQuantity, isWin);
                        SetGainTweenEffect();
                    }

                    // slider
                    _gaugeSlider.value = (lerpValue + 0.5f) / (float)(_maxQuantity);

                    // Counting up, the loop can end before t reaches 1: it ends as soon as the
                    // ceiling hits the target, so the target 8 is reached once the value passes 7.
                    if (_prevQuantity == _currentQuantity)
                    {
                        break;
                    }

                    yield return null;
                }

                _prevQuantity = _currentQuantity;
            }

            // This final redraw replaces the offset slider value with the exact ratio.
            SetPlunderUI(_currentQuantity, _maxQuantity, isWin);
        }

        /// <summary>
        /// Same stepping as PlunderEffect, but draws through SetUI, so max-level, upgrade effect
        /// and arrow rules apply at each step.
        /// </summary>
        private IEnumerator GainEffect(float startDelay)
        {
            if (_prevQuantity != _currentQuantity)
            {
                float t = 0f;
                float lerpValue = 0f;
                int adjustLerpValue = 0;

                // start delay

                yield return new WaitForSeconds(startDelay);

                // update effect

                int startValue = _prevQuantity;

                while (t < 1f)
                {
                    t = Mathf.Clamp01(t + (Time.deltaTime / _directionTime));
                    lerpValue = Mathf.Lerp(startValue, _currentQuantity, t);
                    adjustLerpValue = Mathf.CeilToInt(lerpValue);

                    if (_prevQuantity != adjustLerpValue)
                    {
                        _prevQuantity = adjustLerpValue;

                        SetUI(_prevQuantity, _maxQuantity, _isMaxLevel, _isUpgradeAbleFxActive, _isUpgradeAbleTweenActive);
                        SetGainTweenEffect();
                    }

                    // slider
                    _gaugeSlider.value = (lerpValue + 0.5f) / (float)(_maxQuantity);

                    if (_prevQuantity == _currentQuantity)
                    {
                        break;
                    }

                    yield return null;
                }

                _prevQuantity = _currentQuantity;
            }

            // Also runs when no count was needed, so every start ends with the exact target drawn.
            SetUI(_currentQuantity, _maxQuantity, _isMaxLevel, _isUpgradeAbleFxActive, _isUpgradeAbleTweenActive);
        }

        /// <summary>
        /// Returns when there are no tweeners or when the requested state is already applied, so
        /// active tweens aren't restarted on every redraw.
        /// </summary>
        private void SetArrowTweenersEnable(bool isEnable)
        {
            if (_arrowTweeners == null)
            {
                return;
            }

            if (_arrowTweeners.Length <= 0)
            {
                return;
            }

            if (_isUpgradeAbleTweenActivate == isEnable)
            {
                return;
            }

            _isUpgradeAbleTweenActivate = isEnable;

            for (int i = 0; i < _arrowTweeners.Length; ++i)
            {
                // PlayForward followed by ResetToBeginning rewinds each tweener to its start
                // before enabled changes, so a disabled arrow rests at its first pose.
                _arrowTweeners[i].PlayForward();
                _arrowTweeners[i].ResetToBeginning();
                _arrowTweeners[i].enabled = isEnable;
            }
        }

        #endregion
    }
}
