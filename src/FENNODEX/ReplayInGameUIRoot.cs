/*
 * Sets up the replay UI: after the base setup it opens the start view, hides the result view and
 * registers OpenResultView as the replay battle manager's result callback. When the callback
 * fires, the victory BGM starts and a coroutine waits for the end-of-battle direction to finish
 * before filling and showing the result view.
 */
using UnityEngine;
using System.Collections;

namespace FENNODEX
{
    //====================================================================
    // 리플레이인게임 전체 UI
    //====================================================================
    public class ReplayInGameUIRoot : InGameUIRootBase
    {
        protected override void Initialize()
        {
            base.Initialize();
            OpenBattleStartView();

            _inGameUIList[(int)InGameUIType.BattleResult].gameObject.SetActive(false);

            // The `as` cast yields null if the active battle manager is not a ReplayBattleManager,
            // and the next line would then throw.
            ReplayBattleManager replayBattleManager = QUADABEX.MonoSingleton<BattleController>.instance.battleManager as ReplayBattleManager;
            replayBattleManager.replayGameResultCallBack = OpenResultView;
        }

        void OpenResultView(QUADABEX.GameResult result, int alliesScore, int enemiesScore, int alliesCampCheckCount, int enemiesCampCheckCount)
        {
            // The victory track is set whatever the result value is.
            QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.VICTORY, true);
            StartCoroutine(DelayOpenInResultView(result, alliesScore, enemiesScore, alliesCampCheckCount, enemiesCampCheckCount));
        }

        IEnumerator DelayOpenInResultView(QUADABEX.GameResult result, int alliesScore, int enemiesScore, int alliesCampCheckCount, int enemiesCampCheckCount)
        {
            // Polls every 0.1 s and checks only after the first wait; it keeps waiting for as long
            // as isEndDirection stays false.
            while(true)
            {
                yield return new WaitForSeconds(0.1f);
                if(GSingleton<StorageBattle>.instance.isEndDirection)
                {
                    break;
                }
            }

            ReplayInGameUIBattleResult view = (ReplayInGameUIBattleResult)_inGameUIList[(int)InGameUIType.BattleResult];
            view.OpenView();
            // Only the first user from each side's list is shown.
            view.SetResultView(result, GSingleton<StorageBattle>.instance.GetAlliesUserList()[0], GSingleton<StorageBattle>.instance.GetEnemiesList()[0],
                alliesScore, enemiesScore, alliesCampCheckCount, enemiesCampCheckCount);
        }
    }
}
