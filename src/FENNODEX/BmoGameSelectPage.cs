/*
 * Selection page that binds an image, a title, a remaining-time label and two arrow buttons from
 * its child list. It then adds a timer component: the timer's tick callback writes the formatted
 * remaining time into the label, and its end callback hides that label. SetData only stores the
 * chosen game index and refreshes nothing.
 */
using System;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Game selection page with arrows and a countdown label driven by an FENNODEXTimer.
    /// </summary>
    public class BmoGameSelectPage : MonoBehaviour
    {
        /// <summary>
        /// Indexes into the child list; the arrow buttons at 11 and 12 need at least 13 children.
        /// </summary>
        private enum Parts
        {
            Image                       = 1,
            Title                       = 2,

			RemaningTimer				= 3,
            
            LeftArrowBtn                = 11,
            RightArrowBtn               = 12
            
        }
        

		private UISprite _image;

		private UILabel _title;

        private UILabel _remaningTime;

		private UIButton _leftArrowBtn;

		private UIButton _rightArrowBtn;

		private FENNODEXTimer _timer;

        private int _curGameIdx = -1;

		private List<ContentsData> _gameList;

		private TableBmoGameData _gameTableData;

        private bool _isInitialize;
        
        /// <summary>
        /// Runs without an initialize guard; each call adds another FENNODEXTimer and more click
        /// handlers.
        /// </summary>
        private void OnInitialize()
        {
			var _childList		= TREE.GetChildList<GameObject>(this.gameObject);

			_image				= _childList[(int)Parts.Image].GetComponent<UISprite>();

			_title				= _childList[(int)Parts.Title].GetComponent<UILabel>();

			_remaningTime		= _childList[(int)Parts.RemaningTimer].GetComponent<UILabel>();



			_leftArrowBtn		= _childList[(int)Parts.LeftArrowBtn].GetComponent<UIButton>();

			EventDelegate.Add(_leftArrowBtn.onClick, LeftArrowBtnAction);



			_rightArrowBtn		= _childList[(int)Parts.RightArrowBtn].GetComponent<UIButton>();

			EventDelegate.Add(_rightArrowBtn.onClick, RightArrowBtnAction);
            

			// The timer exists only after OnInitialize runs, and its two callbacks are registered
			// right after it is added.
			_timer = this.gameObject.AddComponent<FENNODEXTimer>();
			
			_timer.SetTimerAction(TimerAction);

			_timer.SetTimeEndAction(TimeEndAction);
        }

		public void SetData(int curGameIdx)
		{
			_curGameIdx = curGameIdx;
		}

		private void SetUI()
		{
        }

		private void LeftArrowBtnAction()
		{
		}

		private void RightArrowBtnAction()
		{
		}

		private void TimerAction(TimeSpan timeSpan)
		{
			if (_remaningTime != null)
				_remaningTime.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
		}

		private void TimeEndAction()
		{
			// Unlike TimerAction this does not check for null, so OnInitialize must have assigned
			// _remaningTime before the timer ends.
			_remaningTime.gameObject.SetActive(false);
		}

    }
}
