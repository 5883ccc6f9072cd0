/*
 * Shows an amount, optionally as "amount/max", with a plus button whose click runs an assigned
 * action. SetData sets the displayed value without animation. UpdateDataWithDirection stores a new
 * target and runs GainEffect, which counts the label from the last settled value to the target
 * over _directionTime and pulses the bar on increases. StopDirection, also called on disable,
 * cancels the count and any iTween, restores the scale and shows the target.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using FENNODEX;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class WealthInfoBar : MonoBehaviour
    {
        /// <summary>
        /// Indexes into the child list for the label and the plus button.
        /// </summary>
        private enum Parts
        {
            kValueLabel = 2,
            kPlusButton = 5
        }

        private const float DIRECTION_TIME = 0.75f;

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
        public ulong currentValue
        {
            get
            {
                return this._currentValue;
            }
        }

        private UIWidget _uiWidget;
        private UILabel _gaugeValueLabel;
        private UIButton _plusButton;
        private float _directionTime;
        private ulong _currentValue;
        /// <summary>
        /// The last settled value; GainEffect updates it only after its count finishes.
        /// </summary>
        private ulong _prevValue;
        /// <summary>
        /// A value of 0 means no maximum suffix is shown.
        /// </summary>
        private ulong _displayMaxValue;
        private Action _plusButtonClickAction;
        private bool _isInitialize                  = false;

        private void Initialize()
        {
            if(this._isInitialize == true)
                return;

            this._uiWidget      = this.GetComponent<UIWidget>();
            var tempObjectList  = TREE.GetChildList<GameObject>(this.gameObject);
            this._gaugeValueLabel= tempObjectList[(int)Parts.kValueLabel].GetComponent<UILabel>();
            this._plusButton    = tempObjectList[(int)Parts.kPlusButton].GetComponent<UIButton>();
            EventDelegate.Add(this._plusButton.onClick, this.PlusButtonClick);
            this._isInitialize  = true;
        }

        private void OnDisable()
        {
            // Skipped before Initialize, because StopDirection writes to the label.
            if(this._isInitialize == false)
                return;

            this.StopDirection();
        }

        public void SetPlusButtonAction(Action plusButtonAction)
        {
            this._plusButtonClickAction = plusButtonAction;
        }

        public void SetData(ulong currentQuantity, ulong displayMaxValue = 0u)
        {
            this.Initialize();
            this.transform.localScale   = Vector3.one;
            this._directionTime         = WealthInfoBar.DIRECTION_TIME;

            this._currentValue          = currentQuantity;
            this._prevValue             = this._currentValue;
            this._displayMaxValue       = displayMaxValue;

            this.SetUI(this._currentValue);
        }

        public void SetDirectionTime(float directionTime)
        {
            this._directionTime = directionTime;
        }

        public void UpdateDataWithDirection(ulong currentValue, float startDelay = 0f)
        {
            // An unchanged value does nothing and leaves any running count alone.
            if(this._currentValue == currentValue)
                return;

            // Snaps the label to the old target before the new one is stored. The new count starts
            // from _prevValue, which an interrupted count has not advanced.
            this.StopDirection();

            this._currentValue = currentValue;
            this.transform.localScale = Vector3.one;
            // A coroutine cannot run on an inactive object, so the label jumps to the new value
            // instead.
            if(this.gameObject.activeInHierarchy == true)
            {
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
            // Also stops the pulse tweens, so the bar is not left squashed.
            iTween.Stop(this.gameObject);
            this.transform.localScale   = Vector3.one;
            this.SetUI(this._currentValue);
        }

        public void SetPlusButtonActive(bool isActive)
        {
            this.Initialize();
            this._plusButton.gameObject.SetActive(isActive);
        }
        
        private void SetUI(ulong currentQuantity)
        {
            // With a display max of 500 and an amount of 120, the label reads the formatted 120, a
            // slash, then the formatted 500.
            string valueString = Util.GetPriceStringFromValue(currentQuantity);
            if(this._displayMaxValue != 0u)
            {
                valueString            += "/" + Util.GetPriceStringFromValue(this._displayMaxValue);
            }
            this._gaugeValueLabel.text = valueString;
        }

        private void SetGainTweenEffect()
        {
            // Skips while the bar is already stretched past 1.08, so a pulse does not restart on
            // every frame of a count.
            if(this.transform.localScale.x > 1.08f)
                return;

            Vector3 targetScale = Vector3.one;
            targetScale.x       = 1.1f;
            targetScale.y       = 0.8f;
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
        }

        IEnumerator GainEffect(float startDelay)
        {
            if(this._prevValue != this._currentValue)
            {
                float t = 0f;
                ulong previousDisplayValue = 0u;
                ulong currentDisplayValue  = 0u;
                int tempValue           = 0;

                // The start delay is waited only inside this branch, so equal values finish at
                // once.
                yield return new WaitForSeconds(startDelay);
                //방향성 체크
                bool isMinusDirection   = this._prevValue > this._currentValue;
                // Subtracts the smaller value from the larger so the unsigned difference stays
                // positive; the count then adds the stepped amount to _prevValue or subtracts it.
                int directionValue      = 0;
                if(isMinusDirection == true)
                    directionValue = (int)(this._prevValue - this._currentValue);
                else
                    directionValue = (int)(this._currentValue - this._prevValue);
                while(t < 1f)
                {
                    t = Mathf.Clamp01(t + Time.deltaTime / this._directionTime);

                    // For example, going from 1000 to 1500 with the default 0.75 s, a t of 0.4
                    // gives 200 and the label shows 1200.
                    tempValue = (int)Mathf.Lerp(0, directionValue, t);
                    if(isMinusDirection == true)
                        currentDisplayValue = (ulong)((long)this._prevValue - tempValue);
                    else
                        currentDisplayValue = (ulong)((long)this._prevValue + tempValue);

                    // previousDisplayValue starts at 0, so the first non-zero value is always
                    // drawn; later frames redraw only when the value changes.
                    if(previousDisplayValue != currentDisplayValue)
                    {
                        previousDisplayValue    = currentDisplayValue;
                        this.SetUI(previousDisplayValue);
                        // The pulse plays only for increases.
                        if(this._prevValue < this._currentValue)
                            this.SetGainTweenEffect();
                    }
                    yield return null;
                }
                this._prevValue = this._currentValue;
            }
            // The final write shows the exact target.
            this.SetUI(this._currentValue);
        }

        #region button_event
        private void PlusButtonClick()
        {
            if(this._plusButtonClickAction != null)
                this._plusButtonClickAction();
        }
        #endregion //button_event
    }
}
