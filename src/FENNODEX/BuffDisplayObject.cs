/*
 * Shows one applied buff as an icon with a live remaining-time label, plus a description popup
 * that opens when the icon is clicked and closes with its own close button. Initialize must be
 * called before SetData. It wires both buttons, hides the description and attaches a
 * FENNODEXTimer; the timer's ticks rewrite the time label and its end hides the object. SetData
 * loads the icon and starts the countdown to the buff's expiry. The click handler builds the
 * description text from that same expiry, measured against lobby server time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace FENNODEX
{
    public class BuffDisplayObject : MonoBehaviour {
        private enum Parts
		{
			kIconTexture = 1,
			klRemainingTimeLabel = 2,
            kDescriptionLabel = 3
		}

        private enum DescriptionLabelParts
        {
            kCloseButton = 1,
        }

        private UITexture _iconTexture = null;
        private UILabel _remainingTimeLabel = null;
        private UILabel _descriptionLabel = null;

        private FENNODEXTimer _remainingTimer = null;

        private BuffData _buffData = null;
        private DateTime _buffExpireTime;

        private bool _isInitialize = false;
		

        /// <summary>
        /// Public because the pooling parent calls it right after creating the prefab; the guard
        /// stops a repeat call from adding a second set of click handlers and another timer.
        /// </summary>
        public void Initialize()
		{
			if (_isInitialize) 
            {
				return;
			}

            UIButton uiButton = GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, ButtonClick);

            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(gameObject);

            _iconTexture = childList[(int)Parts.kIconTexture].GetComponent<UITexture>();
            _remainingTimeLabel = childList[(int)Parts.klRemainingTimeLabel].GetComponent<UILabel>();
            _descriptionLabel = childList[(int)Parts.kDescriptionLabel].GetComponent<UILabel>();

            // The description starts hidden; only ButtonClick shows it.
            _descriptionLabel.gameObject.SetActive(false);

            // The close button is a child of the description label, so it is hidden and shown
            // together with it.
            Dictionary<int, GameObject> descriptionChildList = TREE.GetChildList<GameObject>(_descriptionLabel.gameObject);
            uiButton = descriptionChildList[(int)DescriptionLabelParts.kCloseButton].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, DescriptionCloseButtonClick);

            _remainingTimer = gameObject.AddComponent<FENNODEXTimer>();
            _remainingTimer.SetTimerAction(TimerAction);
            _remainingTimer.SetTimeEndAction(TimeEndAction);

			_isInitialize = true;
		}

        /// <summary>
        /// If Initialize has not run, this logs an error and returns without changing visibility.
        /// Null data, or data without table data, hides the object, which lets the parent pool
        /// reuse it.
        /// </summary>
        public void SetData(BuffData buffData)
        {
            if (!_isInitialize)
            {
                QUADABEX.Debug.LogError("[BuffDisplayObject] SetData, need to initialize.");
                return;
            }

            _buffData = buffData;

            if (_buffData == null) 
            {
                QUADABEX.Debug.LogError("[BuffDisplayObject] SetData, _buffData is null");
                gameObject.SetActive(false);
                return;
            }

            QUADABEX.TableBuffData buffTableData = buffData.buffTableData;

            if (buffTableData == null)
            {
                QUADABEX.Debug.LogError("[BuffDisplayObject] SetData, buffTableData is null");
                gameObject.SetActive(false);
                return;
            }

            string iconSpritePath = buffTableData.buffUIRoute + buffTableData.buffIconName;
            _iconTexture.mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(iconSpritePath, true);
            // Kept so ButtonClick measures remaining time against the same expiry the timer counts
            // toward.
            _buffExpireTime = Util.ConvertUnixTimeToDateTime(buffData.expireTime);
            _remainingTimer.StartTimer(_buffExpireTime);
        }

        private void TimerAction(TimeSpan timeSpan)
        {
            _remainingTimeLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);    
        }

        private void TimeEndAction()
        {
            gameObject.SetActive(false);
        }

        private void ButtonClick()
        {
            if (_buffData == null) {
                return;
            }

            QUADABEX.TableBuffData buffTableData = _buffData.buffTableData;

            // Computed once per click from lobby server time, so the text does not update while
            // the popup stays open.
            TimeSpan remainingTime = _buffExpireTime - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);

            int continueImmediatelyValue = 0;

            // NONE passes the raw value truncated to an int. Percentage scales a fraction to a
            // whole percent, so 0.25 becomes 25. Any other type leaves the value at 0.
            switch(buffTableData.calculateType)
            {
                case QUADABEX.RankCalculateType.NONE :
                    continueImmediatelyValue = (int)buffTableData.buffContinueImmediatelyValue;
                    break;
                case QUADABEX.RankCalculateType.Percentage:
                    continueImmediatelyValue = (int)(buffTableData.buffContinueImmediatelyValue * 100);
                    break;
            }
            // The arguments are days, then the hour and minute components (not totals), then the
            // two buff values. For example, 1 day 3 hours 20 minutes remaining gives 1, 3 and 20.
            string displayText = string.Format(buffTableData.buffApplyTooltipString, remainingTime.Days, remainingTime.Hours, remainingTime.Minutes, continueImmediatelyValue, buffTableData.immediatelyEffectValue);

            _descriptionLabel.text = displayText;
            _descriptionLabel.gameObject.SetActive(true);
        }

        private void DescriptionCloseButtonClick()
        {
            _descriptionLabel.gameObject.SetActive(false);
        }
    }
}
