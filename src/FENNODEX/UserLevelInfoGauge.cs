/*
 * Shows the user's level, an experience bar and an "exp/needed" label, and animates gains. SetData
 * sets both the displayed (_prev*) and target (_current*) values without animation.
 * UpdateDataWithDirection changes only the targets and runs GainEffect, which counts the displayed
 * values up to them. A level-up first fills the bar to the old level's need, then opens the
 * level-up popup and counts from zero in the new level. UI input is blocked during a level-up;
 * StopDirection or disabling the object releases the block and jumps to the final values.
 */
using System.Collections;
using System.Collections.Generic;
using FENNODEX;
using QUADABEX;

using UnityEngine;

namespace FENNODEX
{
    public class UserLevelInfoGauge : MonoBehaviour
    {
        private enum Parts
        {
            kSlider = 1,
            kValueLabel = 2,
            kLevel = 10
        }

        /// <summary>
        /// The key this gauge passes with each block and release call to the global event blocker.
        /// </summary>
        private const int BLOCK_KEY                 = 193785;
        private const string EXP_GAUGE              = "exp_progress";
        private const string MAX_EXP_GAUGE          = "max_exp_progress";
        /// <summary>
        /// Default seconds for a count; SetData restores it, overriding any earlier
        /// SetDirectionTime.
        /// </summary>
        private const float DIRECTION_TIME          = 0.75f;

        public UIWidget uiWidget
        {
            get
            {
                return this._uiWidget;
            }
        }
        public float directionTime
        {
            get
            {
                return this._directionTime;
            }
        }
        public int currentExp
        {
            get
            {
                return this._currentExp;
            }
        }
        public int currentLevel
        {
            get
            {
                return this._currentLevel;
            }
        }
         
        private UIWidget _uiWidget;
        private UISlider _gaugeSlider;
        private UISprite _gaugeSprite;
        private UILabel _gaugeValueLabel;
        private UILabel _userLevel;
        private float _directionTime;
        private int _currentExp;
        /// <summary>
        /// The _prev* fields hold what the gauge currently shows during an animation; the _current*
        /// fields hold the targets.
        /// </summary>
        private int _prevExp;
        /// <summary>
        /// This is -1 when the level is at or above the cap, where no next-level need is looked up.
        /// </summary>
        private int _currentMaxExp;
        private int _prevMaxExp;
        private int _currentLevel;
        private int _prevLevel;
        private int _userMaxLevel;
        private bool _isInitialize                  = false;
        /// <summary>
        /// True only while this gauge holds the event blocker, so ReleaseBlocker turns the block
        /// off at most once per block.
        /// </summary>
        private bool _isBlocking                    = false;

        private void Initialize()
        {
            if(this._isInitialize == true)
                return;

            this._uiWidget = this.GetComponent<UIWidget>();
            var tempObjectList  = TREE.GetChildList<GameObject>(this.gameObject);
            // The slider's own sprite is the one swapped between the normal and max gauge images.
            this._gaugeSlider   = tempObjectList[(int)Parts.kSlider].GetComponent<UISlider>();
            this._gaugeSprite   = this._gaugeSlider.GetComponent<UISprite>();
            this._gaugeValueLabel= tempObjectList[(int)Parts.kValueLabel].GetComponent<UILabel>();
            this._userLevel     = tempObjectList[(int)Parts.kLevel].GetComponent<UILabel>();
            // The level cap is read once and cached for every later level check.
            this._userMaxLevel  = TableInitTable.GetUserMaxLvLimit(1);
            this._isInitialize  = true;
        }

        public void SetData(int currentExp_, int currentLevel_)
        {
            this.Initialize();
            this._directionTime = UserLevelInfoGauge.DIRECTION_TIME;

            this._currentExp        = currentExp_;
            this._prevExp           = this._currentExp;
            this._currentMaxExp     = -1;
            // The need is looked up only below the cap; at level 7, for example, it is
            // GetNeedExp(8).
            if(currentLevel_ < this._userMaxLevel)
                this._currentMaxExp = TableUserLevel.GetNeedExp(currentLevel_ + 1);
            this._prevMaxExp        = this._currentMaxExp;
            this._currentLevel      = currentLevel_;
            this._prevLevel         = this._currentLevel;

            this.SetUI(this._currentExp, this._currentMaxExp, this._currentLevel);
        }

        /// <summary>
        /// Overrides the count duration for later animations until SetData resets it.
        /// </summary>
        public void SetDirectionTime(float directionTime)
        {
            this._directionTime = directionTime;
        }

        public void UpdateDataWithDirection(int currentExp_, int currentLevel_, float startDelay = 0f)
        {
            // The displayed _prev* values are left untouched so GainEffect can count from them to
            // these targets.
            this._currentExp    = currentExp_;
            this._currentMaxExp = -1;
            if(currentLevel_ < this._userMaxLevel)
                this._currentMaxExp = TableUserLevel.GetNeedExp(currentLevel_ + 1);
            this._currentLevel  = currentLevel_;

            // Resets scale so a level-up bounce cut off midway does not leave the gauge enlarged.
            this.transform.localScale = Vector3.one;
            // A coroutine cannot start on an inactive object, so the gauge jumps to the final
            // values instead. The _prev* fields keep their old values, so a later animation starts
            // from them.
            if(this.gameObject.activeInHierarchy == true)
            {
                // Restarting by name drops any count in progress; the new count resumes from
                // whatever _prev* values the old one reached.
                this.StopCoroutine("GainEffect");
                this.StartCoroutine("GainEffect", startDelay);
            }
            else
            {
                this.StopDirection();
            }
        }

        public void StopDirection()
        {
            this.StopCoroutine("GainEffect");
            this.ReleaseBlocker();
            // Only the display jumps. _prevLevel is not advanced, so after a stop during a
            // level-up the next GainEffect still treats it as a level-up.
            this.SetUI(this._currentExp, this._currentMaxExp, this._currentLevel);
        }

        private void OnDisable()
        {
            // Disabling stops the coroutine, so a block it may hold is released here.
            this.ReleaseBlocker();
        }

        private void ReleaseBlocker()
        {
            if(this._isBlocking == false)
                return;
            this._isBlocking = false;
            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, UserLevelInfoGauge.BLOCK_KEY);
        }

        private void SetUI(int currentExp, int currentMaxExp, int currentLevel_)
        {
            // The max-level branch is chosen from the _currentLevel field, while the level label
            // uses the currentLevel_ argument.
            bool isMaxLevel = (this._currentLevel == this._userMaxLevel);
            if(isMaxLevel == true)
            {
                this._gaugeSlider.value         = 1f;
                this._gaugeSprite.spriteName    = UserLevelInfoGauge.MAX_EXP_GAUGE;
                // At the cap the bar stays full, and the label shows only the experience through
                // UI string 407.
                this._gaugeValueLabel.text      = string.Format(TableUIString.GetUIString(407), currentExp);
                this._userLevel.text            = currentLevel_.ToString();
            }
            else
            {
                // Fill is exp divided by need: 30 of 120 gives 0.25 and the label "30/120".
                this._gaugeSlider.value         = (float)currentExp / (float)currentMaxExp;
                this._gaugeSprite.spriteName    = UserLevelInfoGauge.EXP_GAUGE;
                this._gaugeValueLabel.text      = Util.StringFormat(currentExp.ToString(),
                                                                    "/",
                                                                    currentMaxExp.ToString());
                this._userLevel.text            = currentLevel_.ToString();
            }
        }

        IEnumerator GainEffect(float startDelay)
        {
            // Blocks UI input during a level-up until the popup opens; a stop in the middle releases
            // the blocker.
            if(this._prevLevel != this._currentLevel)
            {
                // The block starts before the start delay, so input is held for the whole level-up
                // sequence.
                this._isBlocking = true;
                MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true, UserLevelInfoGauge.BLOCK_KEY);
            }

            yield return new WaitForSeconds(startDelay);

            if(this._prevLevel != this._currentLevel)
            {
                float t = 0f;
                float lerpValue = 0f;
                int adjustLerpValue = 0;
                int startValue = this._prevExp;
                while(t < 1f)
                {
                    // The fill to the old need runs three times faster, taking a third of
                    // _directionTime, which is 0.25 s at the default 0.75 s.
                    t = Mathf.Clamp01(t + Time.deltaTime * 3f / this._directionTime);

                    //1씩 변경되도록
                    lerpValue           = Mathf.Lerp(startValue, this._prevMaxExp, t);
                    // Adding 0.5 before truncating rounds to the nearest integer. The UI and label
                    // bounce refresh only when the rounded value changes, so each number is shown
                    // once.
                    adjustLerpValue     = (int)(lerpValue + 0.5f);
                    if(this._prevExp != adjustLerpValue)
                    {
                        this._prevExp   = adjustLerpValue;
                        this.SetUI(this._prevExp, this._prevMaxExp, this._prevLevel);
                        this.SetGainTweenEffect();
                    }
                    yield return null;
                }

                // The new level counts from zero, and the need and level move to the targets. Only
                // one level step is animated, even if several levels were gained.
                this._prevExp       = 0;
                this._prevMaxExp    = this._currentMaxExp;
                this._prevLevel     = this._currentLevel;
                Vector3 targetScale = Vector3.one * 1.2f;
                // A quick 1.2x bounce of the whole gauge: it scales up in 0.05 s and returns after
                // 0.06 s.
                iTween.ScaleTo(this.gameObject, iTween.Hash(
                                                            "scale", targetScale,
                                                            "islocal", true,
                                                            "time", 0.05f,
                                                            "easetype", iTween.EaseType.linear));
                iTween.ScaleTo(this.gameObject, iTween.Hash(
                                                            "scale", Vector3.one,
                                                            "islocal", true,
                                                            "time", 0.05f,
                                                            "delay", 0.06f,
                                                            "easetype", iTween.EaseType.linear));

                var userLevelUpPopup = PopupBase.GetPopup<UserLevelUpPopup>(UIPopupNo.kUserLevelUpPopup);

                userLevelUpPopup.OpenPopup(true);
                // The popup receives the previous level, computed as current minus one, the new
                // level and the user's tier.
                userLevelUpPopup.SetData(this._currentLevel - 1,
                                         this._currentLevel,
                                         GSingleton<StorageUser>.instance.userData.tier);

                // The block is released only after the popup is open.
                this.ReleaseBlocker();
            }

            // The second phase counts from the displayed exp, which is 0 after a level-up, to the
            // target within the current level.
            if(this._prevExp != this._currentExp)
            {
                float t = 0f;
                float lerpValue = 0f;
                int adjustLerpValue = 0;
                int startValue = this._prevExp;

                while(t < 1f)
                {
                    t = Mathf.Clamp01(t + Time.deltaTime / this._directionTime);

                    //1씩 변경되도록
                    lerpValue           = Mathf.Lerp(startValue, this._currentExp, t);
                    adjustLerpValue     = (int)(lerpValue + 0.5f);
                    if(this._prevExp != adjustLerpValue)
                    {
                        this._prevExp   = adjustLerpValue;
                        this.SetUI(this._prevExp, this._currentMaxExp, this._currentLevel);
                        this.SetGainTweenEffect();
                    }
                    // Ends as soon as the rounded value reaches the target, instead of waiting for
                    // t to reach 1.
                    if(this._prevExp == this._currentExp)
                        break;
                    yield return null;
                }
                
                this._prevExp       = this._currentExp;
            }

            // The final write shows the exact targets even when neither phase ran.
            this.SetUI(this._currentExp, this._currentMaxExp, this._currentLevel);
        }

        /// <summary>
        /// 숫자 변경 시 애니메이션효과
        /// </summary>
        private void SetGainTweenEffect()
        {
            // Skips while the gauge itself is scaled above 1.08, as during the 1.2x level-up
            // bounce, so the label pulse does not run then.
            if(this.transform.localScale.x > 1.08f)
                return;

            Vector3 targetScale = Vector3.one;
            // Squash shape: 10% wider and 20% shorter for 0.05 s, then back to normal after 0.06
            // s.
            targetScale.x       = 1.1f;
            targetScale.y       = 0.8f;
            iTween.ScaleTo(this._gaugeValueLabel.gameObject, iTween.Hash(
                                                                        "scale", targetScale,
                                                                        "islocal", true,
                                                                        "time", 0.05f,
                                                                        "easetype", iTween.EaseType.linear));
            iTween.ScaleTo(this._gaugeValueLabel.gameObject, iTween.Hash(
                                                                        "scale", Vector3.one,
                                                                        "islocal", true,
                                                                        "time", 0.05f,
                                                                        "delay", 0.06f,
                                                                        "easetype", iTween.EaseType.linear));
        }
    }
}
