/*
 * Pools in-game unit objects per key. A request reuses the first object in that key's list that is
 * inactive in the hierarchy; otherwise it creates one from the given prefab path and appends it.
 * Callers give an object back by deactivating it.
 */
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class ObjectPoolingManager : GSingleton<ObjectPoolingManager>
    {
        private Dictionary<string, List<GameObject>> _ingameUnitObjectList = new Dictionary<string, List<GameObject>>();

        /// <summary>
        /// 인게임 유닛을 생성합니다. (풀링 작업 수행)
        /// </summary>
        public GameObject GetIngameUnitObject(string key, string path)
        {
            GameObject go = null;

            // The path is only used when a new object is created, so objects already pooled under
            // a key are reused even if a different path is passed.
            if (!_ingameUnitObjectList.ContainsKey(key))
            {
                _ingameUnitObjectList.Add(key, new List<GameObject>());
            }

            for (int i = 0; i < _ingameUnitObjectList[key].Count; i++)
            {
                //사용하지 않는 객체가 있을 경우에.
                if(_ingameUnitObjectList[key][i].activeInHierarchy == false)
                {
                    go = _ingameUnitObjectList[key][i];
                    break;
                }
            }

            if(go == null)
            {
                go = ResourceLoader.CreatePrefab(path, Vector3.zero, true);
                _ingameUnitObjectList[key].Add(go);
            }

            return go;
        }

        /// <summary>
        /// 인게임 유닛 풀링 리스트 초기화.
        /// </summary>
        public void ResetIngameUnitObjectList()
        {
            // Only forgets the pooled objects; it does not destroy or deactivate them.
            _ingameUnitObjectList.Clear();
        }
    }
}
