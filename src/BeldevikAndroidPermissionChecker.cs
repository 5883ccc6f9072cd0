using System;
using UnityEngine;

/// <summary>
/// 안드 로이드 Permission 체크.
/// </summary>
public class BeldevikAndroidPermissionChecker : MonoBehaviour 
{
	// 퍼미션 체커 객체.
	private AndroidJavaObject _permissionCheck;

	/// <summary>
	/// 허용 시 호출 됨.
	/// </summary>
	private Action _allowAction;
	/// <summary>
	/// 거절 시 호출 됨.
	/// </summary>
	private Action _denyAction;

	/// <summary>
	/// 거절 하면서 다시 묻지 않기 시 호출 됨.
	/// </summary>
	private Action _denyAndNeverAskAgainAction;

	// 초기화 유무.
	private bool _isInitialize = false;



	#region Functions.


	/// <summary>
	/// 초기화.
	/// </summary>
	public void Initialize()
	{
		// Repeat calls return early, so the Java object is created only once.
		if( _isInitialize == true )
		{
			return;
		}

		// Instance PermissionChecker
		_permissionCheck = new AndroidJavaObject("com.beldevik.permission.PermissionChecker");

		// 인식가능하도록 Initialize실행, Unity에서 실행할 GameObject 전달 setupUnity(String name) 함수를 호출할 GameObject 이름을 넘겨줘야 함
		_permissionCheck.Call("Initialize", name);

		// The GameObject name is passed to Java. Renaming the object afterwards changes what that
		// name refers to.
		QUADABEX.Debug.Log("[BeldevikAndroidPermissionChecker] Initialize, name= " + name);
		QUADABEX.Debug.Log("[BeldevikAndroidPermissionChecker] Initialize, Call");

		_isInitialize = true;
	}


	/// <summary>
	/// Permission 윈도우 탭에 반응을 하도록 하는 리스너.
	/// </summary>
	public void SetAction( Action allowAction, Action denyAction, Action denyAndNeverAskAgainAction )
	{
		// Each action may be null, and the callbacks check before invoking. A later call replaces
		// all three.
		_allowAction = allowAction;
		_denyAction = denyAction;
		_denyAndNeverAskAgainAction = denyAndNeverAskAgainAction;
	}


	/// <summary>
	/// 해당 Permission을 갖고 있는지 확인.
	/// </summary>
	/// <param name="permission">체크할 Permission</param>
	public bool IsPermitted( AndroidPermission permission )
	{
		// Before Initialize this reports false instead of throwing, so false can also mean the
		// checker is not set up.
		if(_isInitialize == false)
		{
			// This class is outside QUADABEX, so Debug here is UnityEngine.Debug and logs even in
			// live builds.
			Debug.LogError("[BeldevikAndroidPermissionChecker] IsPermitted, Need to initialize");
			return false;
		}

		// Java쪽 함수 true/false 값 반환
		return _permissionCheck.Call<bool>("HasPermission", GetPermissionString(permission));
	}


	/// <summary>
	/// Permission Request, Java 호출.
	/// </summary>
	/// <param name="permission">Permission</param>
	public void RequestPermission( AndroidPermission permission )
	{
		if(_isInitialize == false)
		{
			Debug.LogError("[BeldevikAndroidPermissionChecker] RequestPermission, Need to initialize");
			return;
		}

		_permissionCheck.Call ("RequestPermission", GetPermissionString(permission));
	}


	/// <summary>
	/// 참조하는 Permission에 대한 Permission (String)을 반환.
	/// </summary>
	/// <param name="permission">참조하는 Permission</param>
	private string GetPermissionString( AndroidPermission permission )
	{
		// An enum member named X becomes "android.permission.X", so member names must match the
		// Android constant names exactly.
		return "android.permission." + permission.ToString();
	}

	#endregion Functions.


	#region ActionFunctions.

	/// <summary>
	/// 허용 시 호출.
	/// </summary>
	private void OnAllow()
	{
		// These have no C# callers here. Renaming them or the GameObject may break callbacks
		// reached by name.
		if( _allowAction != null )
		{
			_allowAction();
		}
	}

	/// <summary>
	/// 거절 시 호출.
	/// </summary>
	private void OnDeny()
	{
		if( _denyAction != null )
		{
			_denyAction();
		}
	}

	/// <summary>
	/// 거절하며 다시 묻지 않기 선택 시 호출.
	/// </summary>
	private void OnDenyAndNeverAskAgain()
	{
		if( _denyAndNeverAskAgainAction != null )
		{
			_denyAndNeverAskAgainAction();
		}
	}

	#endregion ActionFunctions.
}
