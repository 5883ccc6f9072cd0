/*
 * Single-play in-game UI root; its Initialize override only calls the NormalInGameUIRoot setup.
 */
using UnityEngine;

namespace FENNODEX
{
    //====================================================================
    // 싱글 인게임 전체 UI
    //====================================================================
    public class SingleInGameUIRoot : NormalInGameUIRoot
	{
        protected override void Initialize()
        {
            base.Initialize();
        }
    }
}
