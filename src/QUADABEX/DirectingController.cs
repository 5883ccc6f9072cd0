using System.Collections;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// 유닛 연출 컨트롤러.
    /// Tints, fades, blinks and sorts every renderer under a unit. The add color is added to white,
    /// so black leaves a renderer as drawn; its alpha and the fade alpha multiply.
    /// </summary>
    public class DirectingController : MonoBehaviour
    {
        private const float BLINK_INTERVAL = 0.2f;

        private static readonly Color[] BLINK_COLOR = { Color.black, new Color(0.5f, 0f, 0f) };

        private Color _addColor = Color.black;

        private float _alpha = 1f;

        /// <summary>
        /// Sorting order per unit of height: lower units draw in front.
        /// </summary>
        private int _sortingPositionMultipleValue = 100;

        public void SetAddColor(Color addColor)
        {
            _addColor = addColor;
            ApplyColor();
        }

        public void SetLayerAllRenderer(int layer)
        {
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
            {
                renderer.gameObject.layer = layer;
            }
        }

        public void SetSortingPositionMultipleValue(int sortingPositionMultipleValue)
        {
            _sortingPositionMultipleValue = sortingPositionMultipleValue;
        }

        public void AdjustRenderSorting()
        {
            int sortingOrder = -(int)(transform.position.y * _sortingPositionMultipleValue);
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
            {
                renderer.sortingOrder = sortingOrder;
            }
        }

        public void PunchCamera(Vector3 amount, float time)
        {
            iTween.ShakePosition(Camera.main.gameObject, amount, time);
        }

        /// <summary>
        /// While on, the add color swaps between none and the blink color; off restores none.
        /// </summary>
        public void SetColorBlink(bool isOn, BlinkColorType blinkColorType)
        {
            StopCoroutine("ColorBlink");
            SetAddColor(Color.black);

            if (isOn && blinkColorType != BlinkColorType.None && gameObject.activeInHierarchy)
            {
                StartCoroutine("ColorBlink", blinkColorType);
            }
        }

        /// <summary>
        /// Drops the add color and fades from startAlpha to endAlpha.
        /// </summary>
        public void StartFadeIn(float startAlpha, float fadeTime, float endAlpha)
        {
            SetAddColor(Color.black);
            StartFade(startAlpha, endAlpha, fadeTime);
        }

        public void StartFadeOut(float fadeTime)
        {
            StartFade(_alpha, 0f, fadeTime);
        }

        private void StartFade(float startAlpha, float endAlpha, float fadeTime)
        {
            StopCoroutine("Fade");
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("Fade", new float[] { startAlpha, endAlpha, fadeTime });
            }
        }

        private IEnumerator Fade(float[] fadeValue)
        {
            for (float time = 0f; time < fadeValue[2]; time += Time.deltaTime)
            {
                _alpha = Mathf.Lerp(fadeValue[0], fadeValue[1], time / fadeValue[2]);
                ApplyColor();
                yield return null;
            }

            _alpha = fadeValue[1];
            ApplyColor();
        }

        private IEnumerator ColorBlink(BlinkColorType blinkColorType)
        {
            for (int blink = 1; ; blink = 1 - blink)
            {
                _addColor = blink == 1 ? BLINK_COLOR[(int)blinkColorType] : Color.black;
                ApplyColor();
                yield return new WaitForSeconds(BLINK_INTERVAL);
            }
        }

        private void ApplyColor()
        {
            Color color = new Color(1f + _addColor.r, 1f + _addColor.g, 1f + _addColor.b, _alpha * _addColor.a);
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>(true))
            {
                renderer.material.color = color;
            }
        }
    }
}
