/*
 * Lists the currently applied buffs in a grid, reusing BuffDisplayObject instances instead of
 * destroying them. Awake caches the grid before OnEnable runs. Each time the panel becomes active,
 * SetData hides all pooled objects, takes one object per applied buff from the pool, fills it and
 * repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    public class BuffDisplayParent : MonoBehaviour {
        private enum Parts
		{
			kGrid = 1,
		}

        private const string BUFF_DISPLAY_OBJECT_PATH = "UIPrefab/BuffDisplayObject";

        private UIGrid _uiGrid = null;
        private List<BuffDisplayObject> _buffDisplayObjectList = new List<BuffDisplayObject>();

        private bool _isInitialize = false;
		
        private void Awake()
		{
            Initialize();
		}

        void OnEnable()
        {
            SetData();
        }

        private void Initialize()
		{
			if (_isInitialize) 
            {
				return;
			}

            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(gameObject);
            _uiGrid = childList[(int)Parts.kGrid].GetComponent<UIGrid>();

			_isInitialize = true;
		}

        /// <summary>
        /// Returns the first pooled object that is inactive in the hierarchy. If there is none, it
        /// creates one from the prefab under the grid, names it, initializes it and adds it to the
        /// pool, so the pool only grows. The returned object is activated before the caller sets
        /// its data.
        /// </summary>
        private BuffDisplayObject GetBuffDisplayObject()
        {
            BuffDisplayObject buffDisplayObject = null;
            BuffDisplayObject tempObject = null;
            for (int index = 0; index < _buffDisplayObjectList.Count; index++) 
            {
                tempObject = _buffDisplayObjectList[index];
                if (!tempObject.gameObject.activeInHierarchy) 
                {
                    buffDisplayObject = tempObject;
                    break;
                }
            }

            if (buffDisplayObject == null) {
                GameObject gameObject = QUADABEX.ResourceLoader.CreatePrefab(BUFF_DISPLAY_OBJECT_PATH, _uiGrid.transform, false);
                // Named by pool size; for example, the third object created is named Buff_3.
                gameObject.name = "Buff_" + (_buffDisplayObjectList.Count + 1);
                
                buffDisplayObject = gameObject.GetComponent<BuffDisplayObject>();
                buffDisplayObject.Initialize();
                _buffDisplayObjectList.Add(buffDisplayObject);
            }

            buffDisplayObject.gameObject.SetActive(true);
            return buffDisplayObject;
        }

        public void SetData()
        {
            // Hides everything first so every pooled object counts as free; objects not needed
            // this time stay hidden.
            DeactiveAllBuff();
            List<BuffData> buffDataList = GSingleton<BuffDataManager>.instance.GetAppliedBuffDataList();

            BuffData buffData = null;
            BuffDisplayObject buffDisplayObject = null;
            for (int index = 0; index < buffDataList.Count; index++) {
                buffData = buffDataList[index];

                buffDisplayObject = GetBuffDisplayObject();
                buffDisplayObject.SetData(buffData);
            }

            // Repositioned once, after every applied buff has been placed in the grid.
            _uiGrid.Reposition();
        }

        private void DeactiveAllBuff()
        {
            for (int index = 0; index < _buffDisplayObjectList.Count; index++) 
            {
                _buffDisplayObjectList[index].gameObject.SetActive(false);
            }
        }
    }
}
