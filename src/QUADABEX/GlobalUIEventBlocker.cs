/*
 * Shows or hides a shared full-screen blocker with optional loading and poor-network images. The
 * blocker is found by name, or created from a prefab under UI Root, on first use. Blocking is
 * keyed: each non-negative key passed with true is recorded, and a false call hides the blocker
 * only once no recorded keys remain. A positive blockTime schedules CloseBlocker, which is an
 * unkeyed release.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADABEX
{
    public class GlobalUIEventBlocker : MonoSingleton<GlobalUIEventBlocker>
    {
        private enum Parts { Blocker = 1, Loading = 2, PoorNetwork = 3};

        private bool _isActive = false;
        private GameObject _blocker;
        private GameObject _loading;
        private GameObject _poorNetworkImg;
        private readonly List<int> _blockKeyList=new List<int>();

        /// <summary>
        /// Reuses an existing EventBlocker object. Only when it has to create one does it clear the
        /// key list and the active flag. The children are looked up by the Parts numbers 1 to 3 in
        /// the dictionary GetChildList returns.
        /// </summary>
        private void InitializeBlocker()
        {
            GameObject blocker = GameObject.Find("EventBlocker");
            if(blocker==null)
            {
                Debug.LogWarning("Create Blocker");
                blocker = QUADABEX.ResourceLoader.CreatePrefab("UIPrefab/GlobalUIBlocker", GameObject.Find("UI Root").transform);
                blocker.name="EventBlocker";

                _blockKeyList.Clear();
                _isActive=false;
            }
            
            Dictionary<int,GameObject> list = FENNODEX.TREE.GetChildList<GameObject>(blocker);
            _blocker=list[(int)Parts.Blocker];
            _loading=list[(int)Parts.Loading];
            _poorNetworkImg=list[(int)Parts.PoorNetwork];
            _poorNetworkImg.SetActive(false);
        }
        public bool isBlocked { get { return _isActive; } }

        public void SetEventBlocker(bool value, EventBlockType blockerType = EventBlockType.None, int blockKey = -1, float blockTime = -1.0f)
        {
            SetEventBlocker(value, blockerType, blockKey);
            // Invoke calls CloseBlocker by name after blockTime seconds. Because it passes key -1,
            // it hides the blocker only if no keys are still recorded.
            if(blockTime>0.0f)
                Invoke("CloseBlocker", blockTime);
        }

        void CloseBlocker()
        {
            SetEventBlocker(false, EventBlockType.None, -1, -1.0f);
        }
        
        public void SetEventBlocker(bool value, int blockKey)
        {
            SetEventBlocker(value, EventBlockType.None, blockKey);
        }

        public void SetEventBlocker(bool value, EventBlockType blockerType, int blockKey)
        {
            if (value == true)
            {
                // The list allows duplicates, so a key added twice needs two false calls. For
                // example, with keys 5 and 7 held, releasing 5 keeps the blocker up and releasing
                // 7 then hides it.
                if (blockKey > -1)
                    _blockKeyList.Add(blockKey);
            }
            else
            {
                if (_blockKeyList.Contains(blockKey))
                    _blockKeyList.Remove(blockKey);

                if (_blockKeyList.Count > 0)
                    return;
            }
            
            // Set-up runs on the first call that gets past the key checks, and again if the
            // blocker objects were destroyed.
            if( (_blocker==null || _loading==null) )
            {
                InitializeBlocker();
            }

            // Hiding forces None, so both the loading and poor-network images turn off with the
            // blocker.
            if (value == false)
                blockerType = EventBlockType.None;          

            _loading.SetActive(blockerType == EventBlockType.Loading);
            _poorNetworkImg.SetActive(blockerType == EventBlockType.PoorNetwork);
                
            _isActive=value;
            _blocker.SetActive(value);
        }
    }
}
