/*
 * Adds a countdown to the quest target row. Initialize binds the base parts, takes child 100 and
 * its own child 1 as the timer label, and adds a FENNODEXTimer component wired to two callbacks.
 * SetData rejects null input with a logged error and leaves the UI unchanged. Otherwise it runs
 * the base redraw and then decides whether to show and start the timer. Each timer tick writes the
 * formatted remaining time to the label. When the timer ends, it calls the callback stored by
 * SetTimeAndAction.
 */
using UnityEngine;

namespace FENNODEX
{
    public class EventPopupQuestTargetNormalBattleChallenge : EventPopupQuestTargetBase
    {
        private enum Parts
        {
            kNextTime = 100,
        }

        private enum NextTimeParts
        {
            kTimerLabel = 1,
        }

        private GameObject _timerObj = null;
        private UILabel _timerLabel = null;
        private FENNODEXTimer _timer = null;
        private System.Action _timeEndAction = null;

        /// <summary>
        /// Each call adds a new FENNODEXTimer component, so this relies on the base Initialize guard
        /// only for the base parts. It should be called once.
        /// </summary>
        public override void Initialize()
        {
            // Must come first, because the parts map is null until base Initialize fills it.
            base.Initialize();

            // Unlike the base ids, id 100 is read with the indexer, so the prefab must contain it
            // or a KeyNotFoundException is thrown.
            _timerObj = parts[(int)Parts.kNextTime];

            var childs_ = TREE.GetChildList<GameObject>(_timerObj);
            _timerLabel = childs_[(int)NextTimeParts.kTimerLabel].GetComponent<UILabel>();

            _timer = gameObject.AddComponent<FENNODEXTimer>();
			_timer.SetTimerAction(TimerAction);

			// The timer calls back into this instance, which reads _timeEndAction when the timer
			// ends. So SetTimeAndAction may be called before or after Initialize.
			var action_ = new System.Action(TimeEndAction);
			_timer.SetTimeEndAction(action_);
        }

        public override void SetData(QUADABEX.TableQuestDetailData questDetailTableData_, AchievementData progressQuestData_)
        {
			// Both checks run before base.SetData because the base redraw dereferences both
			// objects.
			if(questDetailTableData_ == null)
			{
				QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetNormalBattleChallenge] SetData, questDetailTableData is null...", null);
				return;
			}

			if(progressQuestData_ == null)
			{
                QUADABEX.Debug.LogErrorWithAdditionalData("[EventPopupQuestTargetNormalBattleChallenge] SetData, progressQuestData is null...", null);
                return;
			}

            base.SetData(questDetailTableData_, progressQuestData_);

            if(progressQuestData.isComplete)
            {
                // Example: a completed quest with link 5 shows and starts the timer. With link -1
                // the timer is hidden. In that case the base shows the all-complete marker
                // instead, since -1 is negative.
                if(questDetailTableData.questLinkTableNo != -1)
                {
                    _timerObj.SetActive(true);
                    // nextRefreshTime is a Unix time. After conversion to a DateTime it becomes
                    // the timer's target.
                    _timer.StartTimer(Util.ConvertUnixTimeToDateTime(progressQuestData.nextRefreshTime), 0);
                }
                else
                {
                    _timerObj.SetActive(false);
                }
            }
            else
            {
                _timerObj.SetActive(false);
            }
        }

		public void SetTimeAndAction(System.Action action)
		{
			_timeEndAction = action;
		}

        private void TimerAction(System.TimeSpan timeSpan)
        {
            if(_timerLabel != null)
            {
                _timerLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
            }
        }

		private void TimeEndAction()
		{
			if(_timeEndAction != null)
			{
				_timeEndAction();
			}
		}
    }
}
