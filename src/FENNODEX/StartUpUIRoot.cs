/*
 * Collects the StartUpUIBase children under this object when the scene starts and calls Initialize
 * on each one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// 시작UI 루트 클래스.
    /// </summary>
    public class StartUpUIRoot : MonoBehaviour
    {
        Dictionary<int, StartUpUIBase> _startUpUIList;
        
        void Start()
        {
            Initialize();
        }

        /// <summary>
        /// 초기화.
        /// </summary>
        public void Initialize()
        {
            // The dictionary is kept in a field, but only this loop uses it here.
            this._startUpUIList = TREE.GetChildList<StartUpUIBase>(this.gameObject);
            foreach (StartUpUIBase sturtUpUIBase in _startUpUIList.Values)
            {
                sturtUpUIBase.Initialize();
            }
        }
    }
}
