/*
 * Fills a grid of reward slots after a pack is opened. Initialize collects, once, the slot
 * components already placed under the grid. SetData first activates as many slots as there are
 * results and repositions the grid so the layout fits the final count. It then starts a coroutine
 * that waits one frame, hides every slot, and reveals the slots one by one with their data, 0.05
 * seconds apart. SetData reads the slot list and grid, so Initialize has to run before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;
using BW;

namespace FENNODEX {
	public class PackOpenResult : MonoBehaviour {
		private enum Parts {
			kAcquiredListItemGrid = 1,
		}

		private const float ACTIVE_NEXT_LIST_ITEM_GAP = 0.05f;

		private UIGrid _acquiredListItemGrid = null;
		private List<PackOpenResultAcquireListItem> _packOpenResultAcquireListItemList = null;
		private bool _isInitialize = false;

		/// <summary>
		/// Cached so every reveal step reuses one wait object instead of creating a new one each
		/// time.
		/// </summary>
		private WaitForSeconds _activeNextListItemGap = new WaitForSeconds(ACTIVE_NEXT_LIST_ITEM_GAP);

		#region Initialize, SetData
		public void Initialize() {
			if (_isInitialize) {
				return;
			}

			Dictionary<int, GameObject> partObjectList = this.GetChildList<GameObject>();
			_acquiredListItemGrid = partObjectList[(int)Parts.kAcquiredListItemGrid].GetComponent<UIGrid>();
			PackOpenResultAcquireListItem[] itemArray = _acquiredListItemGrid.GetComponentsInChildren<PackOpenResultAcquireListItem>();
			_packOpenResultAcquireListItemList = new List<PackOpenResultAcquireListItem>(itemArray);

			_isInitialize = true;
		}

		private void OnDisable() {
			// Stopped by name because SetData starts the coroutine by name.
			this.StopCoroutine("SetPackOpenResultAcquireListItem");
		}

		public void SetData(List<PackDirectionData> packOpenPackDirectionDataList) {
			bool active = false;
			for(int i = 0; i < _packOpenResultAcquireListItemList.Count; ++i) {
				// Example: with 6 slots and 4 results, slots 0 to 3 are active and slots 4 and 5
				// are hidden while the grid repositions.
				active = i < packOpenPackDirectionDataList.Count;
				_packOpenResultAcquireListItemList[i].gameObject.SetActive(active);
			}
			_acquiredListItemGrid.Reposition();

			// Stopping first means a second SetData call restarts the reveal instead of running
			// two reveals at once.
			this.StopCoroutine("SetPackOpenResultAcquireListItem");
			this.StartCoroutine("SetPackOpenResultAcquireListItem", packOpenPackDirectionDataList);
		}

		private IEnumerator SetPackOpenResultAcquireListItem(List<PackDirectionData> packOpenPackDirectionDataList) {
			//한프레임 지난후에, 다비활성화 시킴.
			yield return null;
			for(int i = 0; i < _packOpenResultAcquireListItemList.Count; ++i) {
				_packOpenResultAcquireListItemList[i].gameObject.SetActive(false);
			}
			//SetPackOpenResultAcquireListItem, 다음 프레임부터 동작.
			PackDirectionData tempPackDirectionData = null;
			for(int i = 0; i < packOpenPackDirectionDataList.Count; ++i) {
				// Results beyond the slot count are never shown; the coroutine ends once every
				// slot is filled.
				if(i >= _packOpenResultAcquireListItemList.Count) {
					yield break;
				}
				tempPackDirectionData = packOpenPackDirectionDataList[i];
				_packOpenResultAcquireListItemList[i].SetData(tempPackDirectionData);
				_packOpenResultAcquireListItemList[i].gameObject.SetActive(true);

				yield return _activeNextListItemGap;
			}
		}
		#endregion
	}
}
