/*
 * Drives the quest target widget for a quest that is completed by reaching a ladder tier. It shows
 * the player's tier name, colored by whether the required tier is reached, and controls the
 * receive button. SetData works out the condition and whether the reward can be claimed, then
 * redraws. ReceiveButtonClick blocks the claim with a failure toast until both hold.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class EventPopupQuestTargetAchieveRanking : EventPopupQuestTargetBase
    {

        #region Define
        /// <summary>
        /// Keys into the base class's parts map, and into the sub-maps found under WorldInfo and
        /// under the receive button.
        /// </summary>
        private enum Parts
        {
            WorldInfo = 100,
        }

        private enum WorldInfoParts
        {
            WorldLabel = 1,
        }

        private enum ReceiveBtnParts
        {
            BtnLock = 1,
        }
        #endregion

        #region Vars

        private UILabel _worldLabel;

        private GameObject _receiveBtnLock;


        

        private bool _isConditionSatisfied;
        private bool _isReceivePossible;

        #endregion




        /// <summary>
        /// base.Initialize comes first because the lines below read parts and _receiveButton.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            GameObject worldInfo = parts[(int)Parts.WorldInfo];
            Dictionary<int, GameObject> worldInfoParts = TREE.GetChildList<GameObject>(worldInfo);

            _worldLabel = worldInfoParts[(int)WorldInfoParts.WorldLabel].GetComponent<UILabel>();


            worldInfoParts = TREE.GetChildList<GameObject>(_receiveButton.gameObject);

            _receiveBtnLock = worldInfoParts[(int)ReceiveBtnParts.BtnLock];

            




        }

        public override void SetData(TableQuestDetailData questDetailTableData_, AchievementData progressQuestData_)
        {

            if (questDetailTableData_ == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetNormalBattleChallenge] SetData, questDetailTableData is null...");
                return;
            }

            if (progressQuestData_ == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetNormalBattleChallenge] SetData, progressQuestData is null...");
                return;
            }


            base.SetData(questDetailTableData_, progressQuestData_);

            // The tier's integer value must reach questCount + 1; for example, a questCount of 3
            // needs a tier value of at least 4.
            _isConditionSatisfied = (int)GSingleton<StorageUser>.instance.userData.tier >= questDetailTableData.questCount + 1;
            // The reward can be claimed only while the condition holds and it has not already been
            // taken.
            _isReceivePossible = _isConditionSatisfied && !progressQuestData.isComplete;
            
            this.SetUI();


        }

        private void SetUI()
        {
            if (_worldLabel != null)
            {
                // One of two NGUI color tags is put in front of the tier name, depending on
                // whether the condition is met.
                _worldLabel.text = (_isConditionSatisfied ? "[FFFFFF]" : "[FE683A]") + FENNODEXUtil.GetTierName(GSingleton<StorageUser>.instance.userData.tier);
                _worldLabel.gameObject.SetActive(true);
            }

            if (_receiveButton != null)
            {
                // After the claim, the button, its lock and the tier label are all hidden. Before
                // that, the lock covers the button while the reward cannot be claimed.
                if (progressQuestData.isComplete)
                {
                    _receiveButton.gameObject.SetActive(false);
                    _receiveBtnLock.SetActive(false);

                    if (_worldLabel != null)
                    {
                        _worldLabel.gameObject.SetActive(false);
                    }
                }
                else
                {
                    _receiveButton.gameObject.SetActive(true);

                    if (_receiveBtnLock != null)
                    {
                        _receiveBtnLock.SetActive(!_isReceivePossible);
                    }
                }
            }

        }

        protected override void ReceiveButtonClick()
        {
            // A blocked claim shows a toast with the failure sound instead of reaching the base
            // handler.
            if (!_isReceivePossible)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(953), "Sound/Se/", "failure_sound");
                return;
            }

            base.ReceiveButtonClick();

        }

    }
}
