/*
 * Collects the LogoUIBase children under this object and initializes each one, then asks
 * BGMController to play the logo track.
 */
using UnityEngine;
using System.Collections.Generic;

using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 로고UI 루트 클래스.
    /// </summary>
    public class LogoUIRoot : MonoBehaviour
    {
        Dictionary<int, LogoUIBase> _logoUIList;
        string LOGO_SOUND_NAME = "game_start_bgm";
        
        void Start()
        {
            Initialize();
            // Initialize runs first, so every collected view has finished its OnInitialize before
            // the music request.
            MonoSingleton<BGMController>.instance.SetBGM(LOGO_SOUND_NAME, false, 1f);
        }
        
        /// <summary>
        /// 초기화.
        /// </summary>
        public void Initialize()
        {
            this._logoUIList = TREE.GetChildList<LogoUIBase>(this.gameObject);
            foreach (LogoUIBase logoUI in _logoUIList.Values)
            {
                logoUI.Initialize();
            }
        }

    }
}
