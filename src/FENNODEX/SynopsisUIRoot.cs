/*
 * Collects the SynopsisUIBase children under this object when the scene starts and calls
 * Initialize on each one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// 시놉시스UI 루트 클래스.
    /// </summary>
    public class SynopsisUIRoot : MonoBehaviour
    {
        Dictionary<int, SynopsisUIBase> _synopsisUIList;
        
        void Start()
        {
            Initialize();
        }

        /// <summary>
        /// 초기화.
        /// </summary>
        public void Initialize()
        {
            // The view's OnInitialize starts playing the first synopsis scene, so playback begins
            // from this call.
            this._synopsisUIList = TREE.GetChildList<SynopsisUIBase>(this.gameObject);
            foreach (SynopsisUIBase synopsisUIBase in _synopsisUIList.Values)
            {
                synopsisUIBase.Initialize();
            }
        }
    }
}
