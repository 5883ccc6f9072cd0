/*
 * Shows a text toast: after a delay it becomes visible and plays its tweeners, holds for 0.6 s,
 * then fades the panel alpha to zero over the given time and deactivates itself. SetMessage
 * ignores empty text, can run before Awake and restarts any fade already running.
 */
namespace FENNODEX
{
	using UnityEngine;
	using System.Collections;

	public class ToastMessagePrefab : MonoBehaviour 
	{
		private UIPanel _uiPanel = null;
		private UILabel _messageLabel = null;
		private UITweener[] _tweeners = null;
		private IEnumerator _alphaEffectRoutine = null;

		private bool _isInitialize = false;

		private void Awake()
		{
			Initialize();
		}

		private void Initialize()
		{
			if(_isInitialize)
			{
				return;
			}

			_uiPanel = GetComponent<UIPanel>();
			_messageLabel = GetComponentInChildren<UILabel>(true);
			_tweeners = GetComponents<UITweener>();

			_isInitialize = true;
		}

		public void SetMessage(string message, float time, float delay)
		{
			if(string.IsNullOrEmpty(message))
			{
				return;
			}

			// The _isInitialize flag makes repeat calls return early, so this also covers an
			// object whose Awake has not run yet.
			Initialize();
			
			_messageLabel.text = message;
			// Keeps the toast invisible while it waits out the delay.
			_uiPanel.alpha = 0f;

			for(int i = 0, ii = _tweeners.Length; i < ii; i++)
			{
				_tweeners[i].ResetToBeginning();
				_tweeners[i].enabled = false;
			}

			gameObject.SetActive(true);

			if(_alphaEffectRoutine != null)
			{
				// Stops the old routine so two fades never drive the same panel.
				StopCoroutine(_alphaEffectRoutine);
			}
			_alphaEffectRoutine = AlphaEffect(time, delay);
			StartCoroutine(_alphaEffectRoutine);
		}

		private IEnumerator AlphaEffect(float durationTime, float delay)
		{
			yield return new WaitForSeconds(delay);

			_uiPanel.alpha = 1f;

			for(int i = 0, ii = _tweeners.Length; i < ii; i++)
			{
				_tweeners[i].ResetToBeginning();
				_tweeners[i].PlayForward();
			}

			yield return new WaitForSeconds(0.6f);

			float t = 0f;
			while(t < 1f)
			{
				// Example: durationTime 0.5 at 60 fps adds about 0.033 per frame, so the fade
				// takes about 30 frames.
				t = Mathf.Clamp01(t + (Time.deltaTime / durationTime));
				_uiPanel.alpha = 1f - t;

				yield return null;
			}

			_uiPanel.alpha = 0f;
			gameObject.SetActive(false);
		}
	}
}
