using System.Collections;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// 툴팁.
    /// Shows a text in its label for a while. Opening another text replaces the one shown; with
    /// no label under it, the text is logged.
    /// </summary>
    public class Tooltip : MonoSingleton<Tooltip>
    {
        private const float SHOW_TIME = 2f;

        private UILabel _label = null;

        protected override void OnInitialize()
        {
            _label = GetComponentInChildren<UILabel>(true);
            if (_label != null)
            {
                _label.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The text shows after the delay.
        /// </summary>
        public void OpenTooltip(string text, float delay = 0f)
        {
            if (_label == null)
            {
                Debug.Log("[Tooltip] " + text);
                return;
            }

            StopCoroutine("ShowTooltip");
            _label.gameObject.SetActive(false);
            _label.text = text;
            StartCoroutine("ShowTooltip", delay);
        }

        private IEnumerator ShowTooltip(float delay)
        {
            yield return new WaitForSeconds(delay);
            _label.gameObject.SetActive(true);

            yield return new WaitForSeconds(SHOW_TIME);
            _label.gameObject.SetActive(false);
        }
    }
}
