/*
 * Help page that looks up an image sprite, a description label, the NotInfoObj object and left and
 * right buttons from its child list. It hooks the buttons' clicks to LeftButtonClick and
 * RightButtonClick. OnInitialize returns early when _isInitialize is true, and _curPage starts at
 * -1.
 */
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    public class BmoGameHelpPage : MonoBehaviour
    {
        /// <summary>
        /// Each value is cast to int and used as an index into the child list, so LeftBtn and
        /// RightBtn at 11 and 12 require at least 13 children.
        /// </summary>
        private enum Parts
        {          
            Image               = 1,
            Desc                = 2,
            NotInfoObj          = 3,
            
            LeftBtn             = 11,
            RightBtn            = 12,
        }
        
		private int _curPage = -1;
        
        private UISprite _image;
        private UILabel _desc;

		private TableBmoGameData _gameTableData;

        private GameObject _notInfoObj;

        private UIButton _leftBtn;
        private UIButton _rightBtn;

        private bool _isInitialize;
        
        private void OnInitialize()
        {
			if (_isInitialize == true)
				return;

            var _childList      = TREE.GetChildList<GameObject>(this.gameObject);

            _image              = _childList[(int)Parts.Image].GetComponent<UISprite>();
            _desc               = _childList[(int)Parts.Desc].GetComponent<UILabel>();

            _notInfoObj         = _childList[(int)Parts.NotInfoObj];
			
            _leftBtn			= _childList[(int)Parts.LeftBtn].GetComponent<UIButton>();

			EventDelegate.Add(_leftBtn.onClick, LeftButtonClick);


			_rightBtn			= _childList[(int)Parts.RightBtn].GetComponent<UIButton>();

			EventDelegate.Add(_rightBtn.onClick, RightButtonClick);
        }

		public void SetData()
        {
        }

        private void LeftButtonClick()
        {
        }

        private void RightButtonClick()
        {
        }
        
    }
}
