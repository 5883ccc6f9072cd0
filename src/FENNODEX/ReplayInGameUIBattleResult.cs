/*
 * Result panel shown at the end of a replay, with a mirrored info block for each side.
 * OnInitialize looks up both blocks with the same ResultInfoParts keys, because the allies and
 * enemies subtrees share one layout, and it hooks up the two buttons. OpenView only activates the
 * object, and SetResultView fills the win, lose and draw markers, levels, nicknames, trophies and
 * kingdom info. Replay reloads the replay scene and keeps the stored replay data, while OK clears
 * the replay data and play mode and then returns to the lobby.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    //====================================================================
    // 리플레이 전투 결과
    //====================================================================
    public class ReplayInGameUIBattleResult : InGameUIBase
    {
        /// <summary>
        /// Keys start at 1 and match the child keys returned by TREE.GetChildList for this object.
        /// </summary>
        private enum Parts
        {
            AlliesTrans = 0x1,
            EnemiesTrans,
            ReplayBtn,
            OkBtn,
            DrawObj
        }

        private enum ResultParts
        {
            InfoTrans = 0x1
        }

        /// <summary>
        /// TrophyUIComponent is 5 and KingdomMark is set to 7, so there is no key 6 in this
        /// mapping.
        /// </summary>
        private enum ResultInfoParts
        {
            WinIcon = 0x1,
            LoseIcon,
            UserLv,
            UserNick,
            TrophyUIComponent,
            KingdomMark = 0x7,
            KingdomName
        }

        private GameObject _alliesWinIcon;
        private GameObject _enemiesWinIcon;
        private GameObject _alliesLoseIcon;
        private GameObject _enemiesLoseIcon;
        private UILabel _alliesUserLv;
        private UILabel _enemiesUserLv;
        private UILabel _alliesUserNick;
        private UILabel _enemiesUserNick;
        private TrophyUIComponent _alliesTrophyUIComponent;
        private TrophyUIComponent _enemiesTrophyUIComponent;
        private KingdomMarkItem _alliesKingdomMark;
        private KingdomMarkItem _enemiesKingdomMark;
        private UILabel _alliesKingdomName;
        private UILabel _enemiesKingdomName;
        private UIButton _replayBtn;
        private UIButton _okBtn;
        private GameObject _drawObj;

        protected override void OnInitialize()
        {
            // Every lookup below indexes a dictionary, so if the prefab lacks a child with one of
            // these keys, that line throws KeyNotFoundException.
            Dictionary<int, GameObject> parts = TREE.GetChildList(base.gameObject);
            Dictionary<int, GameObject> resultTransList = TREE.GetChildList(parts[(int)Parts.AlliesTrans]);
            
            var effectPart = TREE.GetChildList(resultTransList[(int)ResultParts.InfoTrans]);
            _alliesWinIcon = effectPart[(int)ResultInfoParts.WinIcon];
            _alliesLoseIcon = effectPart[(int)ResultInfoParts.LoseIcon];
            _alliesUserLv = effectPart[(int)ResultInfoParts.UserLv].GetComponent<UILabel>();
            _alliesUserNick = effectPart[(int)ResultInfoParts.UserNick].GetComponent<UILabel>();
            _alliesTrophyUIComponent = effectPart[(int)ResultInfoParts.TrophyUIComponent].GetComponent<TrophyUIComponent>();
            // The trophy component is initialized here, before SetResultView calls its SetData.
            _alliesTrophyUIComponent.Initialize();
            // GetComponentInChildren is used here because the mark component may sit below the
            // keyed object.
            _alliesKingdomMark = effectPart[(int)ResultInfoParts.KingdomMark].GetComponentInChildren<KingdomMarkItem>();
            _alliesKingdomName = effectPart[(int)ResultInfoParts.KingdomName].GetComponent<UILabel>();            

            // The same local variables are reused for the enemies subtree with identical keys.
            resultTransList = TREE.GetChildList(parts[(int)Parts.EnemiesTrans]);
            effectPart = TREE.GetChildList(resultTransList[(int)ResultParts.InfoTrans]);            
            _enemiesWinIcon = effectPart[(int)ResultInfoParts.WinIcon];
            _enemiesLoseIcon = effectPart[(int)ResultInfoParts.LoseIcon];
            _enemiesUserLv = effectPart[(int)ResultInfoParts.UserLv].GetComponent<UILabel>();
            _enemiesUserNick = effectPart[(int)ResultInfoParts.UserNick].GetComponent<UILabel>();
            _enemiesTrophyUIComponent = effectPart[(int)ResultInfoParts.TrophyUIComponent].GetComponent<TrophyUIComponent>();
            _enemiesTrophyUIComponent.Initialize();
            _enemiesKingdomMark = effectPart[(int)ResultInfoParts.KingdomMark].GetComponentInChildren<KingdomMarkItem>();
            _enemiesKingdomName = effectPart[(int)ResultInfoParts.KingdomName].GetComponent<UILabel>();

            _replayBtn = parts[(int)Parts.ReplayBtn].GetComponent<UIButton>();
            EventDelegate.Add(_replayBtn.onClick, ReplayBtnClick);

            _okBtn = parts[(int)Parts.OkBtn].GetComponent<UIButton>();
            EventDelegate.Add(_okBtn.onClick, OKBtnClick);

            _drawObj = parts[(int)Parts.DrawObj];
        }

        public void OpenView()
        {
            base.gameObject.SetActive(true);
        }

        public void SetResultView(QUADABEX.GameResult result, UserData allies, UserData enemies, int alliesScore, int enemiesScore, int alliesCampCheckCount, int enemiesCampCheckCount)
        {
            // The result is read from the allies' side: Win marks allies as winners and enemies as
            // losers, Lose does the reverse, and Draw hides all four icons and shows the draw
            // object. Any other value leaves the icons as they were.
            switch (result)
            {
                case QUADABEX.GameResult.Win:
                    _drawObj.SetActive(false);
                    _alliesWinIcon.SetActive(true);
                    _alliesLoseIcon.SetActive(false);
                    _enemiesWinIcon.SetActive(false);
                    _enemiesLoseIcon.SetActive(true);
                    break;

                case QUADABEX.GameResult.Lose:
                    _drawObj.SetActive(false);
                    _alliesWinIcon.SetActive(false);
                    _alliesLoseIcon.SetActive(true);
                    _enemiesWinIcon.SetActive(true);
                    _enemiesLoseIcon.SetActive(false);
                    break;

                case QUADABEX.GameResult.Draw:
                    _drawObj.SetActive(true);
                    _alliesWinIcon.SetActive(false);
                    _alliesLoseIcon.SetActive(false);
                    _enemiesWinIcon.SetActive(false);
                    _enemiesLoseIcon.SetActive(false);
                    break;
            }

            _alliesUserLv.text = allies.level.ToString();
            _enemiesUserLv.text = enemies.level.ToString();
            _alliesUserNick.text = allies.nickName;
            _enemiesUserNick.text = enemies.nickName;

            string hyphen = string.Empty;
            _alliesTrophyUIComponent.SetData(allies.ladderPoint, hyphen);
            _enemiesTrophyUIComponent.SetData(enemies.ladderPoint, hyphen);

            // Looked up once and shared by both sides when a user has no kingdom.
            string noKingdomString = QUADABEX.TableUIString.GetUIString(102);
            // A kingdom number above zero means the user's kingdom data is read for the mark and
            // name; otherwise the mark shows its no-kingdom state.
            if (allies.GetUserKingdomNo() > 0)
            {
                _alliesKingdomMark.SetData(allies.kingdomBaseData.kingdomMarkTableNoDictionary);
                _alliesKingdomName.text = allies.kingdomBaseData.kingdomName;
            }
            else
            {
                _alliesKingdomMark.SetNoKingdomMarkObjectActive();
                _alliesKingdomName.text = noKingdomString;
            }
           
            if(enemies.GetUserKingdomNo() > 0)
            {
                _enemiesKingdomMark.SetData(enemies.kingdomBaseData.kingdomMarkTableNoDictionary);
                _enemiesKingdomName.text = enemies.kingdomBaseData.kingdomName;
            }
            else
            {
                _enemiesKingdomMark.SetNoKingdomMarkObjectActive();
                _enemiesKingdomName.text = noKingdomString;
            }
        }

        /// <summary>
        /// Clears the pooled in-game units and reinitializes the battle manager before reloading
        /// the replay scene. Unlike OKBtnClick, it does not reset the stored replay data.
        /// </summary>
        private void ReplayBtnClick()
        {            
            GSingleton<ObjectPoolingManager>.instance.ResetIngameUnitObjectList();
            QUADABEX.MonoSingleton<BattleController>.instance.battleManager.InitializeBattleManager();
            QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.ReplayInGame, true);
        }

        /// <summary>
        /// Clears the replay data and pooled units and sets play mode to NONE before returning to
        /// the lobby.
        /// </summary>
        private void OKBtnClick()
        {            
            GSingleton<StorageReplay>.instance.ResetPlayBattleReplayData();
            GSingleton<ObjectPoolingManager>.instance.ResetIngameUnitObjectList();
            GSingleton<StorageBattle>.instance.playMode = PlayMode.NONE;
            QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.Lobby, true);        
        }
    }
}
