/*
 * Shows tutorial battle wins as a slider and a "current / max" label, and hides itself once the
 * goal is reached. Initialize is called from Awake or by other code. It looks up the slider and
 * label once and then calls SetData. SetData reads the win limit from the tutorial table row where
 * the Section14 skip type starts and the current count from TutorialProcessInfo.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    public class TutorialBattleWinCountUI : MonoBehaviour
    {
        public void Initialize()
        {
            if (_isInitialize == true)
            {
                return;
            }

            Dictionary<int, GameObject> _childList = new Dictionary<int, GameObject>(TREE.GetChildList<GameObject>(gameObject));

            _slider = _childList[(int)Parts.kSlider].GetComponent<UISlider>();
            _label = _childList[(int)Parts.kLabel].GetComponent<UILabel>();

            _isInitialize = true;

            // SetData runs only on the first Initialize; later refreshes need a direct SetData
            // call.
            SetData();
        }
        private void Awake()
        {
            Initialize();
        }

        public void SetData()
        {
            int tutorialStartTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section14);
            QUADABEX.TableTutorialData tutorialData = QUADABEX.TableTutorial.GetData(tutorialStartTableNo);

            // A missing table row shows an empty slider with a dash and logs the table number.
            if (tutorialData == null)
            {
                SetSlider(0, 0);
                QUADABEX.Debug.LogErrorWithAdditionalData("[TUtorialBattleWinCountUI] SetData, tutorialData is null. tableNo= ", tutorialStartTableNo);
                return;
            }

            int currentValue = QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.tutorialBattleWinCount;
            int maxValue = tutorialData.limitTutorialBattleWin;

            // Reaching or passing the limit hides the whole object; a limit of 0 always lands
            // here.
            if (currentValue >= maxValue)
            {
                this.gameObject.SetActive(false);
                return;
            }

            SetSlider(currentValue, maxValue);
        }

        private void SetSlider(int currentValue, int maxValue)
        {
            // The 0/0 pair only comes from the missing-row path and shows a dash instead of
            // dividing by zero.
            if (currentValue == 0 && maxValue == 0)
            {
                _slider.value = 0f;
                _label.text = "-";

                return;
            }

            // Example: 2 wins of 5 gives a value of 0.4 and the text "2 / 5".
            _slider.value = (float)currentValue / (float)maxValue;
            _label.text = currentValue.ToString() + " / " + maxValue.ToString();
        }

        #region Field
        enum Parts
        {
            kSlider = 1,

            kLabel = 2
        }

        private UISlider _slider = null;
        private UILabel _label = null;

        private bool _isInitialize = false;
        #endregion
    }
}
