/*
 * Restarts every UITweener on this object, or on it and its children, each time the object is
 * enabled. It can also play them in reverse, or attach a callback to the Once-style tweener that
 * finishes last. The tweener list is collected on the first Initialize and never refreshed.
 */
using UnityEngine;

/// <summary>
/// 활성화 시에 안의 있는 모든 tween 재생
/// </summary>
public class PlayTweenWhenEnable : MonoBehaviour
{
	//특정 UITweener에 대한 On Finished 액션 타입
	public enum TweenFinishedActionType
	{
		kNone = 1,
		kOnce = 2,
	}

	private UITweener[] _tweeners;

	private bool _isInitialize;

	[SerializeField]
	private bool _isApplyToChild;
	
	/// <summary>
	/// 초기화
	/// </summary>
	public void Initialize()
	{
		if (_isInitialize)
		{
			return;
		}

		// GetComponentsInChildren without true skips inactive children, and the list is fixed at
		// the first call, so tweeners added or activated later are not played.
		if (!_isApplyToChild)
		{
			_tweeners = GetComponents<UITweener>();
		}
		else
		{
			_tweeners = GetComponentsInChildren<UITweener>();
		}

		_isInitialize = true;
	}

	/// <summary>
	/// 활성화시에 콜됩니다.
	/// </summary>
	private void OnEnable()
	{
		if (!_isInitialize)
		{
			Initialize();
		}

		PlayForward();
	}

	/// <summary>
	/// 정방향 재생입니다.
	/// </summary>
	public void PlayForward()
	{
		if (_tweeners == null)
		{
			Debug.LogError("[PlayTweenWhenEnable] PlayForward, _tweeners is null");
			return;
		}

		for (int i = 0; i < _tweeners.Length; i++)
		{
			// The first PlayForward sets the direction to forward, so ResetToBeginning rewinds to
			// the start rather than the end; the second call then plays from there.
			_tweeners[i].PlayForward();
			_tweeners[i].ResetToBeginning();
			_tweeners[i].PlayForward();
		}
	}

	/// <summary>
	/// 역방향 재생입니다.
	/// </summary>
	public void PlayReverse()
	{
		if (_tweeners == null)
		{
			Debug.LogError("[PlayTweenWhenEnable] PlayReverse, _tweeners is null");
			return;
		}

		for (int i = 0; i < _tweeners.Length; i++)
		{
			_tweeners[i].PlayReverse();
		}
	}

	/// <summary>
	/// Picks, among Once-style tweeners, the one with the largest delay plus duration, and ties
	/// keep the earlier one. Example: (delay 0, duration 1) and (delay 0.5, duration 0.8) give 1
	/// and 1.3, so the second tweener gets the action. Looping and ping-pong tweeners are ignored,
	/// and if none is Once the method logs and adds nothing.
	/// </summary>
	public void SetTweenFinishedAction(System.Action action, TweenFinishedActionType tweenFinishedActionType)
	{
		// The list exists only after Initialize or OnEnable has run.
		if (_tweeners == null)
		{
			Debug.LogError("[PlayTweenWhenEnable] SetTweenFinishedAction, _tweeners is null");
			return;
		}

		UITweener tempLastTweener = null;
		float tempLastFinishedValue = 0.0f;

		UITweener tempTweener = null;

		for(int i=0; i<_tweeners.Length; i++)
		{
			tempTweener = _tweeners[i];

			if(tempTweener.style != UITweener.Style.Once)
			{
				continue;
			}

			float tempFinishedValue = tempTweener.delay + tempTweener.duration;

			if(tempLastTweener == null)
			{
				tempLastTweener = tempTweener;
				tempLastFinishedValue = tempFinishedValue;
			}
			else if(tempLastFinishedValue < tempFinishedValue)
			{
				tempLastTweener = tempTweener;
				tempLastFinishedValue = tempFinishedValue;
			}
		}

		if(tempLastTweener == null)
		{
			Debug.LogError("[PlayTweenWhenEnable] SetTweenFinishedAction, lastTweener is null");
			return;
		}

		EventDelegate tempEventDelegate = new EventDelegate(action.Invoke);

		// kOnce makes the delegate one-shot, so it is removed after it first fires; kNone leaves
		// it firing on every finish.
		switch(tweenFinishedActionType)
		{
			case TweenFinishedActionType.kOnce:
				tempEventDelegate.oneShot = true;
				break;
		}

		tempLastTweener.AddOnFinished(tempEventDelegate);
	}
}
