/*
 * Pages through tutorial building images with left and right buttons. Initialize runs once and
 * collects each page object with its textures, in the order the child lookups enumerate them, and
 * wires both buttons. SetUI shows only the page at _currentPageIndex, loads that page's textures,
 * and shows each arrow only when a neighbouring page exists. The click handlers move the index by
 * one and call SetUI again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// 튜토리얼 건물 정보
    /// </summary>
    public class TutorialBuildingInfo : MonoBehaviour
    {
        enum Parts
        {
            kPageParent = 1,
            kButtonsParent,
        }

        enum ButtonsParts
        {
            kLeftButton = 1,
            kRightButton,
        }

        /// <summary>
        /// Page index, an underscore and texture index are appended; see SetPageUI.
        /// </summary>
        const string TUTORIAL_TEXTURE_PATH_PREFIX = "texturetutorial/tutorial_building_";

        List<GameObject> _pageParentList = new List<GameObject>();
        /// <summary>
        /// One texture list per page, at the same index as _pageParentList, so both counts are
        /// equal.
        /// </summary>
        List<List<UITexture>> _pageTextureList = new List<List<UITexture>>();

        UIButton _leftButton;
        UIButton _rightButton;

        /// <summary>
        /// Zero-based and starts on the first page; kept within 0 to page count minus 1 by the
        /// click guards.
        /// </summary>
        int _currentPageIndex = 0;

        bool _isInitialize = false;

        void Awake()
        {
            Initialize();
            SetUI();
        }

        #region Initialize

        void Initialize()
        {
            if (_isInitialize == true)
            {
                return;
            }

            // At least one page is required, since SetPageUI indexes _pageTextureList at
            // _currentPageIndex.
            Dictionary<int, GameObject> children = TREE.GetChildList<GameObject>( this.gameObject );

            Dictionary<int, GameObject> pageParentChildren = TREE.GetChildList<GameObject>( children[(int)Parts.kPageParent] );
            IDictionaryEnumerator pageParentEnumerator = pageParentChildren.GetEnumerator();

            GameObject pageParent = null;
            List<UITexture> pageTextureList = null;
            Dictionary<int, UITexture> pageTextureDictionary = null;

            while (pageParentEnumerator.MoveNext())
            {
                pageParent = pageParentEnumerator.Value as GameObject;

                _pageParentList.Add( pageParent );

                pageTextureList = new List<UITexture>();
                pageTextureDictionary = TREE.GetChildList<UITexture>( pageParent );

                IDictionaryEnumerator pageTextureEnumerator = pageTextureDictionary.GetEnumerator();
                UITexture pageTexture = null;
                while (pageTextureEnumerator.MoveNext())
                {
                    pageTexture = pageTextureEnumerator.Value as UITexture;
                    pageTextureList.Add( pageTexture );
                }

                _pageTextureList.Add( pageTextureList );
            }

            Dictionary<int, GameObject> buttonsChildren = TREE.GetChildList<GameObject>( children[(int)Parts.kButtonsParent] );

            _leftButton = buttonsChildren[(int)ButtonsParts.kLeftButton].GetComponent<UIButton>();
            // Listeners are added only once because of the initialization guard.
            EventDelegate.Add( _leftButton.onClick, LeftButtonClick );

            _rightButton = buttonsChildren[(int)ButtonsParts.kRightButton].GetComponent<UIButton>();
            EventDelegate.Add( _rightButton.onClick, RightButtonClick );

            _isInitialize = true;
        }

        #endregion

        #region SetUI

        void SetUI()
        {
            SetPageUI();
            SetButtonsUI();
        }

        void SetPageUI()
        {
            // Only the current page stays active; all others are hidden.
            for (int i = 0; i < _pageParentList.Count; i++)
            {
                _pageParentList[i].SetActive( i == _currentPageIndex );
            }

            List<UITexture> currentPageTextureList = _pageTextureList[_currentPageIndex];

            // Example: page 1, texture 2 loads "texturetutorial/tutorial_building_1_2". Textures
            // are reloaded on every page change.
            string path = TUTORIAL_TEXTURE_PATH_PREFIX + _currentPageIndex.ToString() + "_";

            for (int i = 0; i < currentPageTextureList.Count; i++)
            {
                currentPageTextureList[i].mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>( path + i.ToString(), true );
            }
        }

        void SetButtonsUI()
        {
            // With 3 pages, index 0 shows only the right arrow, 1 shows both, and 2 shows only the
            // left.
            _leftButton.gameObject.SetActive( _currentPageIndex > 0 );
            _rightButton.gameObject.SetActive( _currentPageIndex < _pageTextureList.Count - 1 );
        }

        #endregion

        #region ButtonClick

        void LeftButtonClick()
        {
            // Repeats the arrow visibility rule so a click at the edge cannot move the index out
            // of range.
            if (_currentPageIndex <= 0)
            {
                return;
            }

            --_currentPageIndex;

            SetUI();
        }

        void RightButtonClick()
        {
            if (_currentPageIndex >= (_pageTextureList.Count - 1))
            {
                return;
            }

            ++_currentPageIndex;

            SetUI();
        }

        #endregion
    }
}
