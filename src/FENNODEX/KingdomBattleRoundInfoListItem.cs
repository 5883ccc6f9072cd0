/*
 * Shows one kingdom-battle round row, with its name, timer, rank and score labels and an optional
 * starts-in countdown. SetData converts the schedule's Unix times and classifies the round as
 * waiting, playing or ended against lobby server time. It then fills the labels and, for the
 * current round only, starts one of two timer components. When the start timer finishes, the row
 * moves to playing and the end timer starts. When the end timer finishes, the row is marked ended.
 * The per-tick actions write the TimeSpan they receive into the labels.
 */
using QUADABEX;
using System;
using System.Collections.Generic;
using Protocol;
using UnityEngine;

namespace FENNODEX
{
    public class KingdomBattleRoundInfoListItem : MonoBehaviour
    {
        private enum Parts
        {
            kRoundName = 1,
            kTimer,
            kRank,
            kScore,
            /// <summary>
            /// Not every prefab has child 12, so Initialize checks for it and the label may stay
            /// null.
            /// </summary>
            kStartsIn = 12
        }

        public enum RoundProgressingState
        {
            kWaitingStart = 0,
            kPlaying,
            kEnd
        }

        private UILabel _roundNameLabel;
        private UILabel _roundTimerLabel;
        private UILabel _roundRankLabel;
        private UILabel _roundScoreLabel;
        private UILabel _roundStartsDateLabel;
        
        private KingdomScheduleData _kingdomScheduleData;
        private DateTime _kingdomBattleRoundStartTime;
        private DateTime _kingdomBattleRoundEndTime;
        
        private FENNODEXTimer _kingdomBattleRoundStartTimer;
        private FENNODEXTimer _kingdomBattleRoundEndTimer;
        
        private KingdomRankingInfoData _kingdomRoundRankingInfoData;

        private int _roundIndex;
        
        private bool _isInitialize;
        private RoundType _roundType = RoundType.kCurRound;
        /// <summary>
        /// A row starts as ended until SetData classifies it.
        /// </summary>
        private RoundProgressingState _progressingState = RoundProgressingState.kEnd;
        


        /// <summary>
        /// Initialize runs only once and adds the two timer components to this GameObject. SetData
        /// calls it, so callers need not.
        /// </summary>
        public void Initialize()
        {
            if (_isInitialize == true)
                return;

            Dictionary<int, GameObject> obj = TREE.GetChildList<GameObject>(gameObject);
            _roundNameLabel = obj[(int)Parts.kRoundName].GetComponent<UILabel>();
            _roundTimerLabel = obj[(int)Parts.kTimer].GetComponent<UILabel>();
            _roundRankLabel = obj[(int)Parts.kRank].GetComponent<UILabel>();
            _roundScoreLabel = obj[(int)Parts.kScore].GetComponent<UILabel>();

            if (obj.ContainsKey((int)Parts.kStartsIn))
            {
                _roundStartsDateLabel = obj[(int)Parts.kStartsIn].GetComponent<UILabel>();
            }

            _kingdomBattleRoundStartTimer = gameObject.AddComponent<FENNODEXTimer>();
            _kingdomBattleRoundStartTimer.SetTimerAction(RoundStartTimerActions);
            _kingdomBattleRoundStartTimer.SetTimeEndAction(RoundStartTimerComplete);
            
            _kingdomBattleRoundEndTimer = gameObject.AddComponent<FENNODEXTimer>();
            _kingdomBattleRoundEndTimer.SetTimerAction(RoundEndTimerActions);
            _kingdomBattleRoundEndTimer.SetTimeEndAction(RoundEndTimerComplete);

            _isInitialize = true;
        }

        public void SetData(KingdomScheduleData kingdomScheduleData, KingdomRankingInfoData kingdomRankingInfoData, int roundIndex, RoundType roundType)
        {
            Initialize();
            // With a null schedule the row logs an error and keeps its previous state and labels.
            if (kingdomScheduleData == null)
            {
                QUADABEX.Debug.LogError("[KingdomBattleRoundInfoListItem] SetData, kingdomScheduleData is null");
                return;
            }
            
            _kingdomScheduleData = kingdomScheduleData;
            _kingdomBattleRoundStartTime = Util.ConvertUnixTimeToDateTime(_kingdomScheduleData.startTime);
            _kingdomBattleRoundEndTime = Util.ConvertUnixTimeToDateTime(_kingdomScheduleData.endTime);

            bool isStart = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _kingdomBattleRoundStartTime);
            bool isEnd = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _kingdomBattleRoundEndTime);

            // If neither time has passed, the round is waiting. If the start has passed but the
            // end has not, it is playing. Every other case counts as ended, including an end that
            // has passed while the start has not.
            if (isStart == false && isEnd == false)
            {
                _progressingState = RoundProgressingState.kWaitingStart;
            }
            else if(isStart == true && isEnd == false)
            {
                _progressingState = RoundProgressingState.kPlaying;
            }
            else
            {
                _progressingState = RoundProgressingState.kEnd;
            }
            
            _kingdomRoundRankingInfoData = kingdomRankingInfoData;
            // A null ranking returns after the progress state is already updated, but before the
            // labels or timers change.
            if (_kingdomRoundRankingInfoData == null)
            {
                QUADABEX.Debug.LogError("[KingdomBattleRoundInfoListItem] SetData, _kingdomRoundRankingInfoData is null");
                return;
            }

            _roundIndex = roundIndex;
            _roundType = roundType;
            
            SetUI();
            // Only the current round gets live countdowns, and an ended round starts no timer.
            if (_roundType == RoundType.kCurRound)
            {
                switch (_progressingState)
                {
                    case RoundProgressingState.kPlaying:
                        _kingdomBattleRoundEndTimer.StartTimer(_kingdomBattleRoundEndTime);
                        break;
                    case RoundProgressingState.kWaitingStart:
                        _kingdomBattleRoundStartTimer.StartTimer(_kingdomBattleRoundStartTime);
                        break;
                }
            }
        }

        private void SetUI()
        {
            // UI string 388 is a format string that takes the round index.
            _roundNameLabel.text = string.Format(TableUIString.GetUIString(388), _roundIndex);

            // While the round is waiting, the timer, rank and score labels are hidden and the
            // starts-in label is shown. In the other states this is reversed.
            bool isProgressingObjectsActive = _progressingState != RoundProgressingState.kWaitingStart;
            _roundTimerLabel.gameObject.SetActive(isProgressingObjectsActive);
            _roundRankLabel.gameObject.SetActive(isProgressingObjectsActive);
            _roundScoreLabel.gameObject.SetActive(isProgressingObjectsActive);
            if (_roundStartsDateLabel != null)
            {
                _roundStartsDateLabel.gameObject.SetActive(isProgressingObjectsActive == false);
            }
            
            // An ended round shows string 282. A playing round stays blank until the end timer's
            // first tick.
            _roundTimerLabel.text = _progressingState == RoundProgressingState.kEnd ? TableUIString.GetUIString(282) : string.Empty;
            // The comparison uses the enum's underlying order. Types below kLastRound show rank
            // and score, and kLastRound and above show "-".
            _roundRankLabel.text = _roundType < RoundType.kLastRound ? _kingdomRoundRankingInfoData.rank.ToString() : "-";
            _roundScoreLabel.text = _roundType < RoundType.kLastRound ? _kingdomRoundRankingInfoData.score.ToString() : "-";
        }

        /// <summary>
        /// Updates only when the optional starts-in label exists, putting UI string 283 before the
        /// formatted TimeSpan.
        /// </summary>
        private void RoundStartTimerActions(TimeSpan timeSpan)
        {
            if (_roundStartsDateLabel != null)
            {
                _roundStartsDateLabel.text = TableUIString.GetUIString(283) + " " + FENNODEXUtil.GetDisplayTimeString(timeSpan);
            }
        }

        private void RoundStartTimerComplete()
        {
            // When the start countdown runs out, the row moves to playing and the end timer
            // starts.
            _progressingState = RoundProgressingState.kPlaying;
            SetUI();
            _kingdomBattleRoundEndTimer.StartTimer(_kingdomBattleRoundEndTime);
        }

        private void RoundEndTimerActions(TimeSpan timeSpan)
        {
            // The timer label shows UI string 284 and the formatted TimeSpan from the end timer.
            _roundTimerLabel.text = TableUIString.GetUIString(284) + " " + FENNODEXUtil.GetDisplayTimeString(timeSpan);
        }
        
        /// <summary>
        /// SetUI then puts string 282 into the timer label and leaves rank and score as they are.
        /// </summary>
        private void RoundEndTimerComplete()
        {
            _progressingState = RoundProgressingState.kEnd;
            SetUI();
        }
    }
}
