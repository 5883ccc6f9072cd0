/*
 * Presents a reward with an icon, a label and an optional info button, and reports taps on its
 * open button to a registered callback. Initialize finds the children and binds both buttons once,
 * on the first SetData. The info button appears only when SetData received tooltip text, and
 * tapping it opens that text. Tapping open passes this object itself, so the receiver can read
 * tableNo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class KingdomRewardObject : MonoBehaviour
    {
        private enum Parts
        {
            kIcon = 1,
            kLabel = 2,
            kOpenButton = 3,
            kInfoButton = 4,
        }

        private UITexture _iconImage = null;
        private UILabel _label = null;
        private UIButton _openButton = null;
        private UIButton _infoButton = null;
        /// <summary>
        /// Set by SetData; it is 0 when no table number is given.
        /// </summary>
        private int _tableNo = 0;

        private string _rewardToolTip = string.Empty;

        public int tableNo
        {
            get
            {
                return this._tableNo;
            }
        }

        private Action<KingdomRewardObject> _openButtonAction = null;

        private bool _isInitialize = false;

        private void Initialize()
        {
            if (this._isInitialize)
            {
                return;
            }

            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(this.gameObject);
            this._iconImage = childList[(int)Parts.kIcon].GetComponent<UITexture>();
            this._label = childList[(int)Parts.kLabel].GetComponent<UILabel>();

            this._openButton = childList[(int)Parts.kOpenButton].GetComponent<UIButton>();
            EventDelegate.Add(this._openButton.onClick, OpenButtonClick);

            this._infoButton = childList[(int)Parts.kInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(this._infoButton.onClick, InfoButtonClick);

            this._isInitialize = true;
        }

        /// <summary>
        /// Replaces all four values on each call, so an omitted tooltip hides the info button and
        /// an omitted table number resets to 0.
        /// </summary>
        public void SetData(Texture iconImage_, string labelText_, string rewardToolTip_ = "", int tableNo_ = 0)
        {
            if (!this._isInitialize)
            {
                this.Initialize();
            }

            this._iconImage.mainTexture = iconImage_;
            this._label.text = labelText_;

            this._rewardToolTip = rewardToolTip_;
            this._tableNo = tableNo_;

            bool hasRewardToolTip = !(string.IsNullOrEmpty(rewardToolTip_));            
            this._infoButton.gameObject.SetActive(hasRewardToolTip);
        }

        /// <summary>
        /// Uses _openButton, which Initialize sets, so SetData has to be called first.
        /// </summary>
        public void SetOpenButtonActive(bool isActive)
        {
            this._openButton.gameObject.SetActive(isActive);
        }

        public void SetOpenButtonAction(Action<KingdomRewardObject> action)
        {
            this._openButtonAction = action;
        }

        private void OpenButtonClick()
        {
            if (this._openButtonAction != null)
            {
                this._openButtonAction(this);
            }
        }

        private void InfoButtonClick()
        {
            if (string.IsNullOrEmpty(this._rewardToolTip))
            {
                return;
            }

            QUADABEX.MonoSingleton<QUADABEX.Tooltip>.instance.OpenTooltip(this._rewardToolTip, 0.0f);
        }
    }
}
