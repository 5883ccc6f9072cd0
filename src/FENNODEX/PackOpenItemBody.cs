/*
 * Shows one pack model in the pack-opening scene. SetData looks up the parent transform once,
 * creates the prefab at the given path under it, replacing any earlier instance, and plays that
 * prefab's open animation. StartDirecting later switches the same animator to the play animation.
 * It does something only after SetData has found an animator on the created prefab.
 */
using System.Collections.Generic;
using UnityEngine;
using BW;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX {
    public class PackOpenItemBody : MonoBehaviour {
		private enum Parts {
			kPackObjectParent = 1,
		}

		private enum PackObjectParts {
			kAnimatorParent = 0,
		}

		private const string PACK_OPEN_ANIMATION_KEY = "open";
		private const string PACK_PLAY_ANIMATION_KEY = "play";

		private Transform			_packObjectParent   = null;
		private string				_packObjectPath		= string.Empty;
		private GameObject			_currentPackObject = null;
		private Animator			_currentPackObjectAnimator = null;
		private bool				_isInitialize = false;

		#region Public, Protected, Private Method
		/// <summary>
		/// Runs only once. The part map must hold an entry for kPackObjectParent, or the dictionary
		/// lookup throws.
		/// </summary>
		private void Initialize() {
			if (_isInitialize) {
				return;
			}
			Dictionary<int, GameObject> partObjectList = gameObject.GetChildList<GameObject>();
			GameObject packObjectParent = partObjectList[(int)Parts.kPackObjectParent];
			_packObjectParent = packObjectParent.transform;

			_isInitialize = true;
		}

		#endregion

		#region Public, Protected, Private Method
		public void SetData(string packObjectPath) {
			Initialize();
			_packObjectPath = packObjectPath;

			SetUI();
		}

		private void SetUI() {
			// The old instance is destroyed first, so repeated SetData calls keep a single pack
			// object under the parent.
			if (_currentPackObject != null) {
				Destroy(_currentPackObject);
			}
			_currentPackObject = ResourceLoader.CreatePrefab(_packObjectPath, _packObjectParent, true);

			Dictionary<int, GameObject> partObjectList = _currentPackObject.GetChildList<GameObject>();

            // If the prefab has no animator part, the animator becomes null, and StartDirecting
            // then returns without playing anything.
            if (partObjectList.ContainsKey((int)PackObjectParts.kAnimatorParent)) {
				_currentPackObjectAnimator = partObjectList[(int)PackObjectParts.kAnimatorParent].GetComponent<Animator>();
				_currentPackObjectAnimator.Play(PACK_OPEN_ANIMATION_KEY);
            }
            else {
				_currentPackObjectAnimator = null;
				Debug.LogError("[PackOpenItemBody] SetUI, _currentPackObject not contain PackObjectParts.kAnimatorParent");
			}
			
		}

		#endregion

		#region Call from other Scripts
		public void StartDirecting()
		{
			if (_currentPackObjectAnimator == null) {
				return;
			}
			_currentPackObjectAnimator.Play(PACK_PLAY_ANIMATION_KEY);
		}
		#endregion
	}
}
