/*
 * Drives one quest target row in an event popup from a quest detail table row and the player's
 * achievement progress. Initialize binds whichever optional child widgets the prefab has, looking
 * each one up in the int-keyed map from TREE.GetChildList. It must run before SetData, because
 * SetUI only updates widgets found there. SetData stores both data objects and redraws title,
 * progress bar, count label, receive button and all-complete marker. A receive click calls the
 * callback set through SetReceiveClickAction. Subclasses extend the row through the virtual
 * Initialize, SetData and ReceiveButtonClick and the protected parts map.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    public abstract class EventPopupQuestTargetBase : MonoBehaviour
    {
        /// <summary>
        /// Int keys looked up in the child map. Each id is checked with ContainsKey, so a prefab
        /// may leave out any of them.
        /// </summary>
        private enum Parts
        {
            QuestDetailTitleLabel = 1,
            ProgressBar = 2,
            ProgressLabel = 3,
            ReceiveButton = 4,

            AllCompleteObj = 5,
        }

        /// <summary>
        /// Exposes the whole child map so subclasses can fetch their own ids, such as 100 in the
        /// battle challenge row. It is null until Initialize has run.
        /// </summary>
        protected Dictionary<int, GameObject> parts
        {
            get{ return _parts; }
        }
        protected QUADABEX.TableQuestDetailData questDetailTableData
        {
            get{ return _questDetailTableData; }
        }

        public AchievementData progressQuestData
        {
            get{ return _progressQuestData; }
        }

        private Dictionary<int, GameObject> _parts = null;

        private UILabel _questDetailTitleLabel = null;
        private UISlider _progressBarSlider = null;
        private UILabel _progressLabel = null;
		protected UIButton _receiveButton = null;
        protected GameObject _allCompleteObj = null;

        private QUADABEX.TableQuestDetailData _questDetailTableData = null;
        private AchievementData _progressQuestData = null;
        private System.Action _receiveClickAction = null;

        /// <summary>
        /// Limits the child lookup and the onClick registration to the first Initialize call.
        /// </summary>
        private bool _isInitialize = false;


        public virtual void Initialize()
        {
            if(_isInitialize)
            {
                return;
            }

            _parts = TREE.GetChildList<GameObject>(gameObject);

            if(_parts.ContainsKey((int)Parts.QuestDetailTitleLabel))
            {
                _questDetailTitleLabel = _parts[(int)Parts.QuestDetailTitleLabel].GetComponent<UILabel>();
            }

            if(_parts.ContainsKey((int)Parts.ProgressBar))
            {
                _progressBarSlider = _parts[(int)Parts.ProgressBar].GetComponent<UISlider>();
            }

            if(_parts.ContainsKey((int)Parts.ProgressLabel))
            {
                _progressLabel = _parts[(int)Parts.ProgressLabel].GetComponent<UILabel>();
            }

            if(_parts.ContainsKey((int)Parts.ReceiveButton))
            {
                _receiveButton = _parts[(int)Parts.ReceiveButton].GetComponent<UIButton>();
                // The button always calls ReceiveButtonClick, which looks up _receiveClickAction
                // at click time, so the callback can be set before or after Initialize.
                EventDelegate.Add(_receiveButton.onClick, ReceiveButtonClick);
            }

            if(_parts.ContainsKey((int)Parts.AllCompleteObj))
            {
                _allCompleteObj = _parts[(int)Parts.AllCompleteObj];
            }

            _isInitialize = true;
        }

        /// <summary>
        /// SetUI reads both objects whenever a widget was bound, so callers must pass non-null
        /// data. The battle challenge subclass checks this before calling here.
        /// </summary>
        public virtual void SetData(QUADABEX.TableQuestDetailData questDetailTableData_, AchievementData progressQuestData_)
        {
            _questDetailTableData = questDetailTableData_;
            _progressQuestData = progressQuestData_;

            SetUI();
        }

        /// <summary>
        /// Example with questCount 10 and an incomplete quest. At count 4 the title shows, the bar
        /// is at 0.4, the label reads "4/10" and the button is hidden. At count 10 the bar and
        /// label hide and the button shows. Once isComplete is true, the title, bar, label and
        /// button are all hidden.
        /// </summary>
        private void SetUI()
        {
            if(_questDetailTitleLabel != null)
            {
                _questDetailTitleLabel.gameObject.SetActive(_progressQuestData.isComplete == false);
                _questDetailTitleLabel.text = _questDetailTableData.questTitle;
            }

            if(_progressBarSlider != null)
            {
                if(_progressQuestData.isComplete)
                {
                    _progressBarSlider.gameObject.SetActive(false);
                }
                else
                {
                    // The bar hides as soon as count reaches questCount, even before isComplete is
                    // set. The receive button takes its place.
                    _progressBarSlider.gameObject.SetActive(_progressQuestData.count < _questDetailTableData.questCount);

                    // The float casts avoid integer division. Otherwise 4/10 would give 0 instead
                    // of 0.4.
                    float progress_ = (float)_progressQuestData.count / (float)_questDetailTableData.questCount;
                    _progressBarSlider.value = progress_;
                }
            }

            if(_progressLabel != null)
            {
                if(_progressQuestData.isComplete)
                {
                    _progressLabel.gameObject.SetActive(false);
                }
                else
                {
                    _progressLabel.gameObject.SetActive(_progressQuestData.count < _questDetailTableData.questCount);
                    _progressLabel.text = _progressQuestData.count.ToString() + "/" + _questDetailTableData.questCount.ToString();
                }
            }

            if(_receiveButton != null)
            {
                if(_progressQuestData.isComplete)
                {
                    _receiveButton.gameObject.SetActive(false);
                }
                else
                {
                    _receiveButton.gameObject.SetActive(_progressQuestData.count >= _questDetailTableData.questCount);
                }
            }

            if(_allCompleteObj != null)
            {
                // The marker can show only for rows whose questLinkTableNo is negative, and then
                // only when the quest is complete. For any other link value it is forced off.
                if(_questDetailTableData.questLinkTableNo < 0)
                {
                    _allCompleteObj.SetActive(_progressQuestData.isComplete);
                }
                else
                {
                    _allCompleteObj.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Lets a caller hide the marker after SetUI has turned it on.
        /// </summary>
        public void SetAllCompletObjectDeactive()
        {
            if(_allCompleteObj != null)
            {
                _allCompleteObj.SetActive(false);
            }
        }

		public void SetReceiveClickAction(System.Action receiveAction)
		{
			_receiveClickAction = receiveAction;
		}

        /// <summary>
        /// With no callback registered, the click is ignored. Subclasses may override this to add
        /// behaviour.
        /// </summary>
        protected virtual void ReceiveButtonClick()
        {
            if(_receiveClickAction != null)
            {
                _receiveClickAction();
            }
        }
    }
}
