/*
 * Runs one delayed action on a target object, which defaults to this object. The action either
 * destroys the target or hides it at Awake and shows it again after _timer seconds. The delay is
 * scheduled once in Awake with Invoke.
 */
using UnityEngine;

/// <summary>
/// 일정 시간 후 GameObject에게 원하는 작업을 수행하는 Class.
/// </summary>
public class TimerEndAction : MonoBehaviour
{
    private enum EndAction
    {
        kNone,
        kDestoryObject,
        kHideAndDelayActive
    }

    [SerializeField]
    private GameObject _targetObject;

    [SerializeField]
    private EndAction _endAction;

    /// <summary>
    /// Delay in seconds before EndActionFunction runs.
    /// </summary>
    [SerializeField]
    private float _timer = 1.0f;

    private void Awake()
    {
        if(_targetObject == null)
        {
            _targetObject = gameObject;
        }

        switch(_endAction)
        {
            case EndAction.kHideAndDelayActive:
                {
                    if(_targetObject.Equals(gameObject) == true)
                    {
                        Debug.LogError("[TimerEndAction] Awake, EndAction.kHideAndDelayActive can't apply to this.gameObject.");
                        // Returning here also skips the Invoke below, so no delayed action is
                        // scheduled.
                        return;
                    }

                    _targetObject.SetActive(false);
                }
                break;
        }

        // kNone still schedules the call, which then only logs.
        Invoke("EndActionFunction", _timer);
    }

    private void EndActionFunction()
    {
        Debug.Log("[TimerEndAction] EndActionFunction, Action = " + _endAction.ToString());
        switch (_endAction)
        {
            case EndAction.kDestoryObject:
                Destroy(_targetObject);
                break;
            case EndAction.kHideAndDelayActive:
                _targetObject.SetActive(true);
                break;
        }
    }
}
