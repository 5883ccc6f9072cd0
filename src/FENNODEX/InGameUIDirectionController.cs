/*
 * Plays a short ally alert on the battle UI by showing one child object for 0.7 seconds, ignoring
 * new requests while one is showing. Requests in replay mode or with isAlly false do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
namespace FENNODEX
{
	public class InGameUIDirectionController : MonoSingleton<InGameUIDirectionController>
	{
		private enum Parts
		{
			AllertParent = 1,
		}

		private enum AlertParts
		{
			AlliesAlert = 1,
		}

		private bool _isInitialize;

		private void Awake()
		{
			Initialize ();
		}

		private Dictionary<int, GameObject> _parts;
		private GameObject _alliesAlert;
		private float _directionCoolTime;
		private bool _isDirectionPlay;

		private void Initialize()
		{
			_parts = TREE.GetChildList<GameObject>(gameObject);
			_parts[(int)Parts.AllertParent].SetActive(true);

			var alertParts = TREE.GetChildList<GameObject> (_parts [(int)Parts.AllertParent]);

			_alliesAlert = alertParts [(int)AlertParts.AlliesAlert];

			_directionCoolTime = 0.7f;
			_alliesAlert.SetActive(false);
			_isDirectionPlay = false;

			_isInitialize = true;
		}

		/// <summary>
		/// Initializes on demand in case Awake has not run yet, so _alliesAlert is set before the
		/// coroutine uses it.
		/// </summary>
		public void EnableAlert(bool isAlly)
		{
			// 리플레이모드는 출력하지 않음
			if (GSingleton<StorageBattle>.instance.playMode == PlayMode.REPLAY)
				return;

			if (_isInitialize == false)
				Initialize();

			if (isAlly)
			{
				if (_isDirectionPlay == false)
					StartCoroutine ("AliiesAlertDirection");
			}
		}

		/// <summary>
		/// _isDirectionPlay stays true for the whole 0.7 s display, so alerts requested during it
		/// are dropped rather than queued or restarted.
		/// </summary>
		private IEnumerator AliiesAlertDirection()
		{
			_isDirectionPlay = true;

			_alliesAlert.SetActive (true);

			yield return YieldUtil.GetWaitForSeconds(_directionCoolTime);

			_isDirectionPlay = false;

			_alliesAlert.SetActive (false);
		}
	}
}
