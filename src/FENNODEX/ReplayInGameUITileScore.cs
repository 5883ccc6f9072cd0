/*
 * Replay score display that adds camp-destroy check marks and user levels for both sides on top of
 * the base tile score UI. InitUI hides every check mark, writes each side's first user's level and
 * zeroes the cached counts. Each UpdateUI then compares the battle manager's destroy counts with
 * those caches, and only on a change does it redraw that side's marks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    //====================================================================
    // 리플레이인게임 기지 점령 상황
    //====================================================================
    public class ReplayInGameUITileScore : InGameUITileScoreBase
	{
        /// <summary>
        /// Keys start at 1001 inside the children of _directingParent.
        /// </summary>
        private enum AddParts
        {
            AlliesCampCheckParent = 1001,
            EnemiesCampCheckParent,
            AlliesUserLv,
            EnemiesUserLv
        };

        Dictionary<int, GameObject> _alliesCampCheckList;
        Dictionary<int, GameObject> _enemiesCampCheckList;
        UILabel _alliesUserLv;
        UILabel _enemiesUserLv;

        /// <summary>
        /// Cached counts let UpdateUI skip the mark loop when nothing changed.
        /// </summary>
        int _alliesCampCheckCount;
        int _enemiesCampCheckCount;

        protected override void InitUI()
        {
            base.InitUI();

            Dictionary<int, GameObject> parts = TREE.GetChildList(_directingParent);

            _alliesCampCheckList = TREE.GetChildList(parts[(int)AddParts.AlliesCampCheckParent]);
            _enemiesCampCheckList = TREE.GetChildList(parts[(int)AddParts.EnemiesCampCheckParent]);
            
            foreach (var item in _alliesCampCheckList)
            {
                item.Value.SetActive(false);
            }

            foreach (var item in _enemiesCampCheckList)
            {
                item.Value.SetActive(false);
            }


            _alliesUserLv = parts[(int)AddParts.AlliesUserLv].GetComponent<UILabel>();
            _enemiesUserLv = parts[(int)AddParts.EnemiesUserLv].GetComponent<UILabel>();
            _alliesUserLv.text = GSingleton<StorageBattle>.instance.GetAlliesUserList()[0].level.ToString();
            _enemiesUserLv.text = GSingleton<StorageBattle>.instance.GetEnemiesList()[0].level.ToString();

            _alliesCampCheckCount = 0;
            _enemiesCampCheckCount = 0;
        }

        protected override void UpdateUI()
        {
            base.UpdateUI();

            int alliesCampCount = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.alliesCampDestroyCount;
            int enemiesCampCount = QUADABEX.MonoSingleton<BattleController>.instance.battleManager.enemiesCampDestroyCount;

            if (alliesCampCount != _alliesCampCheckCount)
            {
                _alliesCampCheckCount = alliesCampCount;
                // Mark keys must run from 1 to Count or the indexer throws. For example, a count
                // of 2 with three marks turns on marks 1 and 2 and turns off mark 3, and a count
                // above the number of marks turns them all on.
                for (int i = 1; i <= _alliesCampCheckList.Count; i++)
                {
                    _alliesCampCheckList[i].SetActive(i <= _alliesCampCheckCount);
                }
            }
            if (enemiesCampCount != _enemiesCampCheckCount)
            {
                _enemiesCampCheckCount = enemiesCampCount;
                for (int i = 1; i <= _enemiesCampCheckList.Count;i++)
                {
                    _enemiesCampCheckList[i].SetActive(i <= _enemiesCampCheckCount);
                }
            }
        }
    }
}
