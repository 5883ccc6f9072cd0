/*
 * Lets a caller poll, once per frame, whether the pointer was pressed or released, and which
 * GameObject lies under it. A pick casts a ray from the main camera through the input position,
 * shifted by a screen-space offset, and takes the GameObject of the first collider hit. A pick is
 * made on every press, and on release only when InitPicker enabled release picking. The returned
 * MouseState is kept in _mouseState until the next call.
 */
using UnityEngine;

namespace FENNODEX { 
public class ObjectPicker : MonoBehaviour
{

	GameObject _target;
	Vector3 _mousePos;
	int _layerMask;
	bool _whenTouchUp = false;
	MouseState _mouseState = MouseState.NONE;

	public ObjectPicker(){}

	/// <summary>
	/// Only release picking changes behaviour in the shown code; until this is called, picks happen
	/// on press only.
	/// </summary>
	public void InitPicker( int layerMask, bool whenTouchUp = false )
	{
		_layerMask = layerMask;
		_whenTouchUp = whenTouchUp;
	}

	/// <summary>
	/// The press check runs first, so a frame that reports both press and release is returned as
	/// DOWN. pickObj stays null on frames with no press or release.
	/// </summary>
	public MouseState UpdatePickerFrame( out GameObject pickObj, Vector3 posOffset)
	{
		pickObj = null;

		if(Util.GetInputDown())
		{
			pickObj = GetClickedObject(posOffset);

			_mouseState = MouseState.DOWN;
		}
		else if(Util.GetInputUp())
		{
			if(_whenTouchUp)
			{
				pickObj = GetClickedObject(posOffset);
			}
			_mouseState = MouseState.UP;
		}
		else
		{
			_mouseState = MouseState.NONE;
		}

		return _mouseState;
	}
	public MouseState UpdatePickerFrame( out GameObject pickObj, Vector3 posOffset, out Vector3 hitPoint)
	{
		pickObj = null;
		hitPoint = Vector3.zero;

		if(Util.GetInputDown())
		{
			pickObj = GetClickedObject(posOffset, out hitPoint);

			_mouseState = MouseState.DOWN;
		}
		else if(Util.GetInputUp())
		{
			if(_whenTouchUp)
			{
				pickObj = GetClickedObject(posOffset, out hitPoint);
			}
			_mouseState = MouseState.UP;
		}
		else
		{
			_mouseState = MouseState.NONE;
		}

		return _mouseState;
	}



	/// <summary>
	/// The offset is added in screen space before building the ray. For example, an offset of (0,
	/// 20, 0) picks the point 20 pixels above the pointer, since Unity screen y grows upward.
	/// Returns null when the ray hits no collider.
	/// </summary>
	GameObject GetClickedObject( Vector3 posOffset )
	{
		RaycastHit hit;
		GameObject target = null;
		Vector3 inputPos = Util.GetInputPosition();
		inputPos += posOffset;

		Ray ray = Camera.main.ScreenPointToRay(inputPos);

		if (Physics.Raycast(ray.origin, ray.direction * 10, out hit))
		{
			target = hit.collider.gameObject;
		}	

		Debug.DrawLine(ray.origin, hit.point, Color.red);
	

		return target ;
	}


	GameObject GetClickedObject( Vector3 posOffset , out Vector3 hitPoint)
	{
		RaycastHit hit;
		GameObject target = null;
		Vector3 inputPos = Util.GetInputPosition();
		inputPos += posOffset;

		Ray ray = Camera.main.ScreenPointToRay(inputPos);

		if (Physics.Raycast(ray.origin, ray.direction * 10, out hit))
		{
			target = hit.collider.gameObject;
		}	
		// hitPoint is only meaningful when a GameObject is returned, so callers should check
		// pickObj first.
		hitPoint = hit.point;
		Debug.DrawLine(ray.origin, hit.point, Color.red);


		return target ;
	}

} //ObjectPicker

} //namespace FENNODEX
