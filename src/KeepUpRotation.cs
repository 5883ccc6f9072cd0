using UnityEngine;

/// <summary>
/// 회전 방향을 항상 고정시킵니다.
/// </summary>
public class KeepUpRotation : MonoBehaviour
{
	private Quaternion _originQuaternion;

	private void Awake()
	{
		// Captures world rotation at Awake and reapplies it every frame, cancelling any rotation
		// inherited from parents.
		_originQuaternion = transform.rotation;
	}

	private void Update()
	{
		transform.rotation = _originQuaternion;
	}
}
