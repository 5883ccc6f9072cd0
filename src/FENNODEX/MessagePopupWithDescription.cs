using System;
using UnityEngine;
using QUADABEX;

namespace FENNODEX {
    /// <summary>
    /// 팝업 메시지창 - 텍스트렌더링 2단계 구조
    /// 
    /// 영문 최대 5줄
    /// 
    /// 한글 최대 3줄
    /// </summary>
    public class MessagePopupWithDescription : MessagePopup {
        #region PRIVATE_VARIABLE
        private UILabel _descriptionLabel;
        #endregion // PRIVATE_VARIABLE
        #region PRIVATE_ENUM

        private enum Parts {
            kDescription = 10,
        }
        #endregion // PRIVATE_ENUM

        #region PROTECTED_METHOD

        protected override bool Initialize() {
            if (!base.Initialize()) {
                return false;
            }

            // Description must be child id 10; the base parts dictionary is reused, so this id
            // must not collide with the base ids 1, 2 and 100.
            _descriptionLabel = _parts[(int)Parts.kDescription].GetComponent<UILabel>();

            return true;
        }

        /// <summary>
        /// popupType과 okButtonString, cancelButtonString에 따라
        /// 팝업내부 Ok버튼, Cancel버튼의 텍스트가 변경된다.
        /// 
        /// 또한 PopupType에 따라 버튼의 노출여부도 달라진다.
        /// </summary>
        /// <param name="type"> 팝업 타입(어떤 것을 사용할것인지) </param>
        /// <param name="title"> 제목 </param>
        /// <param name="message"> 본문 </param>
        /// <param name="description"> 본문 2depth </param>
        /// <param name="okCallback"> OK버튼 누를 때 콜백 </param>
        /// <param name="cancelCallback"> CANCEL버튼 누를 때 콜백 </param>
        /// <param name="okButtonString"> OK버튼의 텍스트(empty일 경우 "확인" 으로 처리) </param>
        /// <param name="cancelButtonString"> Cancel버튼의 텍스트(empty일 경우 "취소" 으로 처리) </param>
        public void SetData(GlobalMessagePopup.PopupType type, string title, string message, string description,
                            string okButtonString = "", Action okCallback = null, 
                            string cancelButtonString = "", Action cancelCallback = null) {
            // The base SetData runs first so that the one-time initialisation is done before
            // _descriptionLabel is used. Description text may use the same "[FONT_SIZE:n]" header.
            SetData(type, title, message, okButtonString, okCallback, cancelButtonString, cancelCallback);

            SetLabelText(_descriptionLabel, description);
        }

        #endregion // PROTECTED_METHOD
    }
}
