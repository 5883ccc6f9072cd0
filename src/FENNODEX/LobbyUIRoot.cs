using UnityEngine;

using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 로비UI 루트 클래스.
    /// </summary>
    public class LobbyUIRoot : MonoBehaviour
    {
        ContentsUIBase[] _viewList;
        PopupBase[] _popupList;

        void Start()
        {
            Initialize();

            // Every view and popup is registered before the main view opens, so the main view can
            // reach any of them by number.
            ContentsUIBase mainView = ContentsUIBase.GetView(UIViewNo.kContentsMainView);
            if (mainView == null)
            {
                QUADABEX.Debug.LogError("[LobbyUIRoot] Start, no main view in the lobby.");
                return;
            }
            mainView.OpenView();
        }

        /// <summary>
        /// 초기화.
        /// </summary>
        public void Initialize()
        {
            // Views and popups sit anywhere under the root, mostly inactive, and each registers
            // under its own number as it initializes.
            this._viewList = this.GetComponentsInChildren<ContentsUIBase>(true);
            foreach (ContentsUIBase view in _viewList)
            {
                view.Initialize();
            }

            this._popupList = this.GetComponentsInChildren<PopupBase>(true);
            foreach (PopupBase popup in _popupList)
            {
                popup.Initialize();
            }
            PopupBase._popupView = this.gameObject;

            // The chat view sits under the root too; it wires its parts, buttons and fixed-phrase
            // popup here, before the main view opens and unlocks it.
            ChattingView chattingView = this.GetComponentInChildren<ChattingView>(true);
            if (chattingView != null)
            {
                chattingView.Initialize();
            }
        }
    }
}
