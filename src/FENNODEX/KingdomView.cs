/*
 * Wires the kingdom screen's create, search and back buttons to their handlers. On opening, it
 * switches the background music to the kingdom track and may resume a tutorial. Create and search
 * each open another registered view through ContentsUIBase.GetView, while back defers to the
 * shared BackButton singleton.
 */
namespace FENNODEX
{
    public class KingdomView : QUADABEX.ContentsUIBase
    {
        private enum Parts
        {
            kCreateButton = 1,
            kSearchButton = 2,
            kBackButton   = 99,
        }

        #region Widget변수
        UILabel _speechBubble;
        #endregion

        #region UIContentsBase 상속함수

        /// <summary>
        /// Buttons are looked up in the inherited parts collection by the numeric values of Parts,
        /// so those numbers must match the keys the base class builds. The back button is found
        /// among the children of its part rather than on the part itself.
        /// </summary>
        protected override void OnInitialize()
        {
            // 기능 버튼들
            UIButton button;

            UnityEngine.GameObject tempObject;

            Parts tempPart;

            // 기능 버튼들
            tempPart = Parts.kCreateButton;
            button = parts[(int)tempPart].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, CreateButtonClick);

            tempPart = Parts.kSearchButton;
            button = parts[(int)tempPart].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, SearchButtonClick);

            // 백버튼
            tempPart = Parts.kBackButton;
            tempObject = parts[(int)tempPart];
            button = tempObject.GetComponentInChildren<UIButton>();
            EventDelegate.Add(button.onClick, BackButtonClick);
        }

        public override void OpenView()
        {
            base.OpenView();
            QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.KINGDOM, true, 1.0f);
            // The Section25 and Section26 start table numbers are read from the tutorial section
            // custom data. IsInclusiveValue receives the Section26 number first and Section25
            // second, and when it holds, the tutorial resumes at the tutorial process's current
            // table number with no extra callbacks.
            int sectionTutorialTableNo25 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                                 .GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section25);

            int sectionTutorialTableNo26 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
                                                                 .GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section26);

            if (QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(sectionTutorialTableNo26 , sectionTutorialTableNo25))
            {
                QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo, null, null);
            }
        }

        public override void CloseView()
        {
            base.CloseView();
        }
        #endregion

        #region 버튼 클릭시 CallBack함수
        void CreateButtonClick()
        {
            QUADABEX.ContentsUIBase.GetView(QUADABEX.UIViewNo.kKingdomCreateView).OpenView();
        }

        void SearchButtonClick()
        {
            QUADABEX.ContentsUIBase.GetView(QUADABEX.UIViewNo.kKingdomSearchView).OpenView();
        }

        void BackButtonClick()
        {
            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.RunBackButton();
        }
        #endregion
    }
}
