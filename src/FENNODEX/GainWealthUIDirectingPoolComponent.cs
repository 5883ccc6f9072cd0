/*
 * Pools two kinds of wealth-gain effect objects under this transform: icon objects loaded from
 * "Directing/" plus a name given to Initialize, and delta-value objects from a fixed prefab path.
 * Initialize pre-creates the requested counts once. Each SetUI...Data call takes the first object
 * of its kind that is inactive in the hierarchy, or creates and appends a new one when none is
 * free. It then activates that object and passes the data to it. An object counts as free again
 * once it is inactive.
 */
using QUADABEX;

using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	/// <summary>
	/// 재화 획득 UI 연출 오브젝트 풀 입니다.
	/// </summary>
	public class GainWealthUIDirectingPoolComponent : MonoBehaviour
	{
		private const string GAIN_WEALTH_UI_DIRECTING_OBJECT_PREFIX = "Directing/";
		private const string GAIN_WEALTH_UI_DELTA_VALUE_DIRECTING_OBJECT = "Directing/GainWealthUIDeltaValueDirectingObject";

		private bool _isInitialize;

		/// <summary>
		/// Empty until Initialize sets it, so icon requests depend on Initialize having run first.
		/// </summary>
		private string _gainWealthUIDirectingObjectPath = string.Empty;

		private List<GainWealthUIDirectingObject> _directionObjectList = new List<GainWealthUIDirectingObject>();
		private List<GainWealthUIDeltaValueDirectingObject> _deltaValueDirectionObjectList = new List<GainWealthUIDeltaValueDirectingObject>();

		/// <summary>
		/// 초기화 입니다.
		/// </summary>
		/// <param name="directingObjectName">연출 오브젝트 이름</param>
		/// <param name="gainDirectiongObjectCount">미리 생성할 연출 오브젝트 수</param>
		/// <param name="gainDeltaDirectingObjectCount">미리 생성할 변화량 연출 오브젝트 수</param>
		public void Initialize(string directingObjectName, int gainDirectiongObjectCount, int gainDeltaDirectingObjectCount)
		{
			// Later calls do nothing, even with a different name or different counts. Example:
			// Initialize("Gold", 3, 2) loads "Directing/Gold", creates three icon objects and two
			// delta objects, and fixes that path for this pool.
			if (_isInitialize)
			{
				return;
			}

			_gainWealthUIDirectingObjectPath = GAIN_WEALTH_UI_DIRECTING_OBJECT_PREFIX + directingObjectName;

			for (int i = 0; i < gainDirectiongObjectCount; i++)
			{
				_directionObjectList.Add(CreateUIDirectingObject());
			}

			for (int i = 0; i < gainDeltaDirectingObjectCount; i++)
			{
				_deltaValueDirectionObjectList.Add(CreateUIDeltaDirectingObject());
			}

			_isInitialize = true;
		}

		private GainWealthUIDirectingObject CreateUIDirectingObject()
		{
			GameObject tempObject = ResourceLoader.CreatePrefab(_gainWealthUIDirectingObjectPath, transform, false);

			// New objects start inactive, so the free-object search treats them as available.
			tempObject.SetActive(false);

			return tempObject.GetComponent<GainWealthUIDirectingObject>();
		}

		private GainWealthUIDirectingObject GetUIDirectingObject()
		{
			GainWealthUIDirectingObject tempDirectingObject = null;

			for (int i = 0; i < _directionObjectList.Count; i++)
			{
				// The first inactive entry in list order is reused.
				if (!_directionObjectList[i].gameObject.activeInHierarchy)
				{
					tempDirectingObject = _directionObjectList[i];
					break;
				}
			}

			// The pool has no upper bound: when every entry is active, a new one is created and
			// kept for later reuse.
			if (tempDirectingObject == null)
			{
				tempDirectingObject = CreateUIDirectingObject();
				_directionObjectList.Add(tempDirectingObject);
			}

			// Activating the object before SetData marks it as taken, so a second request in the
			// same frame gets a different object.
			tempDirectingObject.gameObject.SetActive(true);

			return tempDirectingObject;
		}

		public void SetUIDirectingData(string iconName, Vector3 startPosition, Vector3 endPosition, Vector3 randomAdditionalPosition, float durationTime, float delayTime)
		{
			GainWealthUIDirectingObject tempDirectingObject = GetUIDirectingObject();

			tempDirectingObject.SetData(iconName, startPosition, endPosition, randomAdditionalPosition, durationTime, delayTime);
		}

		private GainWealthUIDeltaValueDirectingObject CreateUIDeltaDirectingObject()
		{
			GameObject tempObject = ResourceLoader.CreatePrefab(GAIN_WEALTH_UI_DELTA_VALUE_DIRECTING_OBJECT, transform, false);

			tempObject.SetActive(false);

			return tempObject.GetComponent<GainWealthUIDeltaValueDirectingObject>();
		}

		private GainWealthUIDeltaValueDirectingObject GetUIDeltaDirectingObject()
		{
			GainWealthUIDeltaValueDirectingObject tempDirectingObject = null;

			for (int i = 0; i < _deltaValueDirectionObjectList.Count; i++)
			{
				// The same first-free search and growth rule as the icon pool, applied to the
				// delta-value list.
				if (!_deltaValueDirectionObjectList[i].gameObject.activeInHierarchy)
				{
					tempDirectingObject = _deltaValueDirectionObjectList[i];
					break;
				}
			}

			if (tempDirectingObject == null)
			{
				tempDirectingObject = CreateUIDeltaDirectingObject();
				_deltaValueDirectionObjectList.Add(tempDirectingObject);
			}

			tempDirectingObject.gameObject.SetActive(true);

			return tempDirectingObject;
		}

		public void SetUIDeltaDirectingData(ulong deltaValue, Vector3 startPosition, float moveUpPower, float durationTime, float delayTime)
		{
			GainWealthUIDeltaValueDirectingObject tempDirectingObject = GetUIDeltaDirectingObject();

			tempDirectingObject.SetData(deltaValue, startPosition, moveUpPower, durationTime, delayTime);
		}
	}
}
