using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// 뒤로가기 버튼.
    /// Keeps the lobby views in the order they were opened (each OpenView adds its view on top), so
    /// going back closes the top view and opens the one under it.
    /// </summary>
    public class BackButton : MonoSingleton<BackButton>
    {
        private List<UIViewNo> _viewList = new List<UIViewNo>();

        /// <summary>
        /// A view already in the list moves to the top.
        /// </summary>
        public void AddView(UIViewNo viewNo)
        {
            _viewList.Remove(viewNo);
            _viewList.Add(viewNo);
        }

        /// <summary>
        /// Drops views from the list without closing them, so going back skips them.
        /// </summary>
        public void RemoveView(params UIViewNo[] viewNoList)
        {
            for (int i = 0; i < viewNoList.Length; ++i)
            {
                _viewList.Remove(viewNoList[i]);
            }
        }

        /// <summary>
        /// A top view with a back button action runs it instead. The bottom view stays open, as
        /// there is nothing under it to go back to.
        /// </summary>
        public void RunBackButton()
        {
            if (_viewList.Count == 0)
            {
                return;
            }

            ContentsUIBase topView = ContentsUIBase.GetView(_viewList[_viewList.Count - 1]);
            if (topView != null && topView.backButtonCloseViewAction != null)
            {
                topView.backButtonCloseViewAction();
                return;
            }

            if (_viewList.Count == 1)
            {
                return;
            }

            _viewList.RemoveAt(_viewList.Count - 1);
            if (topView != null)
            {
                topView.CloseView();
            }

            ContentsUIBase.GetView(_viewList[_viewList.Count - 1]).OpenView();
        }

        /// <summary>
        /// Closes the open view and empties the list; the next OpenView starts it again.
        /// </summary>
        public void CloseAllOpenView()
        {
            _viewList.Clear();

            if (ContentsUIBase.currentView != null)
            {
                ContentsUIBase.currentView.CloseView();
            }
        }
    }
}
