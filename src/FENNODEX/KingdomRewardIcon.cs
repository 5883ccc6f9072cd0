/*
 * Shows one reward as a loaded texture and an "x"-prefixed quantity, and opens a tooltip with the
 * stored description when tapped. Child lookup and click binding happen once, lazily, on the first
 * SetData.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class KingdomRewardIcon : MonoBehaviour
    {
        private enum Parts
        {
            kIcon = 1,
            kLabel = 2,
        }

        private UITexture _iconImage = null;
        private UILabel _label = null;

        private string _description = string.Empty;

        private bool _isInitialize = false;

        /// <summary>
        /// Runs once, so the onClick of this object's own UIButton is bound a single time.
        /// </summary>
        private void Initialize()
        {
            if (this._isInitialize)
            {
                return;
            }

            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(this.gameObject);

            this._iconImage = childList[(int)Parts.kIcon].GetComponent<UITexture>();
            this._label = childList[(int)Parts.kLabel].GetComponent<UILabel>();

            UIButton button = base.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, IconClickAction);
            this._isInitialize = true;
        }

        /// <summary>
        /// Example: quantity 3 gives "x" followed by the formatted 3. An empty description makes
        /// taps do nothing.
        /// </summary>
        public void SetData(string iamge, int quantity, string description = "")
        {
            if (!this._isInitialize)
            {
                this.Initialize();
            }

            this._iconImage.mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(iamge, false);
            this._label.text = "x" + Util.GetPriceStringFromValue(quantity);
            this._description = description;
        }

        private void IconClickAction()
        {
            if (string.IsNullOrEmpty(this._description))
            {
                return;
            }

            QUADABEX.MonoSingleton<QUADABEX.Tooltip>.instance.OpenTooltip(this._description, 0.0f);
        }
    }
}
