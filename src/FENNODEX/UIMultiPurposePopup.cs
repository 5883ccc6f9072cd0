using QUADABEX;
using System;

namespace FENNODEX
{
    /// <summary>
    /// 
    /// [UIMultiPurposePopup] 
    /// Object는 UIMultiPurposePopup class에서 구동
    /// 해당 class는 PopupBase를 상속받았음으로 UIMultiPurposePopup class 구동을 위해서는
    /// OpenPopup, ClosePopup함수를 정해진 위치에서 호출해 주어야 한다.이때 typename은 UIMultiPurposePopup로 작성하면 된다.
    /// 우선 UIMultiPurposePopup의 OpenPopup을 호출하여 popup 생성 하고 이후 UI값 세팅에 필요한 함수를 호출한다.
    /// ex) SetOkButtonAction, SetTexts, SetSpriteNames, SetTexturePaths 
    /// 이에 대한 함수가 준비 되었지만 필요하다면 보충할 수 있음.
    /// /// 최종적으로 UI값 세팅이 완료된다면 SetUI를 호출해 주어야 한다.
    /// UIMultiPurposePopup 함수는 UIMultiPurposeObject의 함수를 mapping만 하듯 구성.
    /// 즉 UIMultiPurposeObject의 생성후 Popup으로 만들어진 것
    /// 해당 함수 구성은 몇중의 혼합 객체 구성시 하나의 객체에서 구조체 처럼 다수의 객체를 조정하게 해줌.
    /// 객체지향의 상속을 보다 Part별 소분화 처리 부분의 원리를 유지하면서 쉽게 한줄에서 구동 가능하도록 함.
    /// 
    /// [Sample]
    /// 우선 해당 factory의 UIPopupNo에 생성하려는 UIPopup명칭으로 등록시켜야함.
    /// 등록 후 UIMultiPurposePopup을 spawn하고 싶으면 PopupBase.GetPopup 함수를 호출하여 pool생성.
    /// </summary>
    public class UIMultiPurposePopup : PopupBase
    {
        //UI Parts
        enum Parts
        {
            /// <summary>
            /// Part keys are looked up through GetPart, so these numbers must match the part
            /// indices set on the popup prefab.
            /// </summary>
            kUIMultiPurposeObject = 1,

            kOkButton = 98,
        }

        private UIMultiPurposeObject _uiMultiPurposeObject;
        Action _okButtonClickAction; //OK버튼시 호출될 함수->delegate

        public UIMultiPurposePopup()
        {
        }

        protected override void OnInitialize()
        {
            this._uiMultiPurposeObject = GetPart<UIMultiPurposeObject>(Parts.kUIMultiPurposeObject);
            this._uiMultiPurposeObject.Initialize();

            UIButton okButton = GetPart<UIButton>(Parts.kOkButton);
            EventDelegate.Add(okButton.onClick, OkButtonClick);
        }

        /// <summary>
        /// Each open clears the shared object's data and the previous OK action, so a pooled popup
        /// never shows or runs what an earlier caller set. Callers must set texts, sprites and
        /// action after OpenPopup and finish with SetUI.
        /// </summary>
        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            this._uiMultiPurposeObject.ClearData();
            _okButtonClickAction = null;
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        /// <summary>
        /// Only one action is kept; a second call replaces the first. Passing null leaves the OK
        /// button doing nothing.
        /// </summary>
        public void SetOkButtonAction(Action action)
        {
            _okButtonClickAction = action;
        }

        public void SetTexts(params string[] texts)
        {
            this._uiMultiPurposeObject.SetTexts(texts);
        }

        public void SetSpriteNames(params string[] spriteNames)
        {
            this._uiMultiPurposeObject.SetSpriteNames(spriteNames);
        }

        public void SetTexturePaths(params string[] texturePaths)
        {
            this._uiMultiPurposeObject.SetTexutrePaths(texturePaths);
        }

        public void SetUI()
        {
            this._uiMultiPurposeObject.SetUI();
        }

        /// <summary>
        /// The popup is not closed here; closing, if wanted, is up to the action or the close
        /// button.
        /// </summary>
        private void OkButtonClick()
        {
            if (_okButtonClickAction != null)
                _okButtonClickAction();
        }
    }
}
