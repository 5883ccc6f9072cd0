/*
 * Shows one saved replay row from a RecordSimpleData. OnInitialize finds the parts and wires the
 * three buttons once. OnSetSimpleInfo fills the labels and splits the record's users into ally and
 * enemy, keeping the enemy for a later profile request. The enemy menu is a toggle, and setting
 * data or pressing the profile button hides it again. The watch button only forwards the row's
 * data to the action the owner set with SetWatchButtonClickAction.
 */
using System;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One saved replay in the record room: the result, the two players and the scores. The
    /// enemy's name opens a menu whose profile button shows the enemy's profile, and the watch
    /// button hands the replay to the record room.
    /// </summary>
    public class RecordSimpleInfo : SimpleInfoBase
    {
        /// <summary>
        /// Values are part keys and need not be consecutive; 10, 20 and 21 are looked up exactly as
        /// written.
        /// </summary>
        private enum Parts
        {
            kResultLabel = 1,
            kRecordTimeLabel = 2,
            kAcquiredPointLabel = 3,
            kAlliesNameLabel = 4,
            kEnemiesNameButton = 5,
            kScoreLabel = 6,
            kWatchButton = 10,
            kEnemyMenu = 20,
            kEnemyProfileButton = 21,
        }

        private UILabel _resultLabel = null;
        private UILabel _recordTimeLabel = null;
        private UILabel _acquiredPointLabel = null;
        private UILabel _alliesNameLabel = null;
        private UILabel _enemiesNameLabel = null;
        private UILabel _scoreLabel = null;
        private UnityEngine.GameObject _enemyMenu = null;

        private RecordSimpleData _recordSimpleData = null;
        /// <summary>
        /// Kept so the profile button knows whose profile to request; it is null when no user other
        /// than the owner is in the record.
        /// </summary>
        private ReplayUserData _enemyUserData = null;

        /// <summary>
        /// Null until the owner sets it, and in that case the watch button does nothing.
        /// </summary>
        private Action<RecordSimpleData> _watchButtonClickAction = null;

        protected override void OnInitialize()
        {
            _resultLabel = GetPart<UILabel>(Parts.kResultLabel);
            _recordTimeLabel = GetPart<UILabel>(Parts.kRecordTimeLabel);
            _acquiredPointLabel = GetPart<UILabel>(Parts.kAcquiredPointLabel);
            _alliesNameLabel = GetPart<UILabel>(Parts.kAlliesNameLabel);
            // The enemy name is a label inside the enemy-name button, so part 5 is used twice:
            // here for that label and below for the button itself.
            _enemiesNameLabel = composition[(int)Parts.kEnemiesNameButton].GetComponentInChildren<UILabel>();
            _scoreLabel = GetPart<UILabel>(Parts.kScoreLabel);
            _enemyMenu = GetPart<UnityEngine.GameObject>(Parts.kEnemyMenu);

            EventDelegate.Add(GetPart<UIButton>(Parts.kEnemiesNameButton).onClick, EnemyNameButtonClick);
            EventDelegate.Add(GetPart<UIButton>(Parts.kEnemyProfileButton).onClick, EnemyProfileButtonClick);
            EventDelegate.Add(GetPart<UIButton>(Parts.kWatchButton).onClick, WatchButtonClick);
        }

        /// <summary>
        /// The owner is the ally; any other user in the record is the enemy.
        /// </summary>
        protected override void OnSetSimpleInfo(DataStructBase data)
        {
            // The as cast yields null for other data types, so callers must pass RecordSimpleData.
            _recordSimpleData = data as RecordSimpleData;
            RecordData recordData = _recordSimpleData.replayData.recordData;

            ReplayUserData alliesUserData = null;
            // Reset first so that a reused row never keeps the enemy from its previous record.
            _enemyUserData = null;
            // With the owner and one other user, the owner becomes the ally and the other becomes
            // the enemy; if several users differ from the owner, the one enumerated last is kept.
            foreach (ReplayUserData userData in recordData.userList.Values)
            {
                if (userData.userNo == recordData.owner)
                {
                    alliesUserData = userData;
                }
                else
                {
                    _enemyUserData = userData;
                }
            }

            _resultLabel.text = recordData.result.ToString();
            _recordTimeLabel.text = recordData.recordTime;
            _acquiredPointLabel.text = recordData.acquiredPoint.ToString();
            _alliesNameLabel.text = alliesUserData != null ? alliesUserData.nick : string.Empty;
            _enemiesNameLabel.text = _enemyUserData != null ? _enemyUserData.nick : string.Empty;
            // Ally tile score comes first; for example, scores 12 and 9 show as "12 : 9".
            _scoreLabel.text = string.Format("{0} : {1}", recordData.alliesTileScore, recordData.enemiesTileScore);

            // A row that is reused for new data starts with its enemy menu hidden.
            DeactiveEnemyMenu();
        }

        public void DeactiveEnemyMenu()
        {
            _enemyMenu.SetActive(false);
        }

        public void SetWatchButtonClickAction(Action<RecordSimpleData> action)
        {
            _watchButtonClickAction = action;
        }

        private void EnemyNameButtonClick()
        {
            // Each click flips the menu between shown and hidden.
            _enemyMenu.SetActive(!_enemyMenu.activeSelf);
        }

        private void EnemyProfileButtonClick()
        {
            // The menu is hidden even when there is no enemy to show.
            DeactiveEnemyMenu();
            if (_enemyUserData == null)
            {
                return;
            }

            // The popup is opened inside the callback with the returned profile, so nothing opens
            // until the reply arrives.
            GSingleton<GameInfoNetManager>.instance.RequestAnotherUserInfo(_enemyUserData.userNo, delegate(ProfileData profileData)
            {
                ProfilePopup profilePopup = PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);
                profilePopup.OpenDefaultPopup();
                profilePopup.SetData(profileData);
            });
        }

        private void WatchButtonClick()
        {
            if (_watchButtonClickAction != null)
            {
                // Passes the whole row data, so the action can reach the replay through
                // replayData.
                _watchButtonClickAction(_recordSimpleData);
            }
        }
    }
}
