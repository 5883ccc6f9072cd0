/*
 * Sets up a mini-game menu screen. Initialization finds each part by its enum index and wires the
 * direction, special, tutorial, OK, ranking, help, back and coin-plus buttons. The direction and
 * OK buttons only forward to replaceable Action fields, so what they do depends on what was last
 * set through SetMoveButtonEvent or the OK action field. Opening the view resets it to select mode
 * with the first game index and shows the select page with the coin display.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;
using System;
using UnityEngine.Networking;
using JsonFx.Json;


namespace FENNODEX
{
    public class BmoGameView : ContentsUIBase
    {
        /// <summary>
        /// Indices passed to GetPart to find child objects; the numeric groups separate the page,
        /// control button, top-bar button, header and popup objects.
        /// </summary>
        private enum Parts
        {
            SelectMenu = 0,
            BmoGameListParent = 1,
            MoveUpBtn = 101,
            MoveDownBtn = 102,
            MoveLeftBtn = 103,
            MoveRightBtn = 104,
            SpecialBtn = 105,
            TutorialOpenBtn = 106,
            OkBtn = 107,
            RankingBtn = 111,
            HelpBtn = 112,
            BackBtn = 113,
            Title = 151,
            CoinParent = 152,
            GameHelpMenu = 201,
            CoinAdsPopup = 202,
            ExitPopup = 203,
            TutoObj = 301,
            Backgound = 999
        }

        /// <summary>
        /// Child indices for the OK and cancel buttons inside a popup.
        /// </summary>
        private enum PopupParts
        {
            OkBtn = 1,
            CancelBtn = 2,
        }
        
        private UISprite _background;

        private BmoGameSelectPage _selectPage;

        private GameObject _bmoGameListParent;

        private UIButton _moveUpBtn;
        private UIButton _moveDownBtn;
        private UIButton _moveLeftBtn;
        private UIButton _moveRightBtn;
        private UIButton _specialBtn;
        private UIButton _tutorialOpenBtn;
        private UIButton _okBtn;

        private UIButton _rankingBtn;
        private UIButton _helpBtn;
        private UIButton _backBtn;

        private UILabel _title;

        private GameObject _coinParent;
        private UISprite _coinIcon;
        private UILabel _coinValue;
        private UIButton _coinPlusBtn;

        private BmoGameHelpPage _helpPage;

        private GameObject _coinAdsPopup;

        private GameObject _exitPopup;

        private GameObject _tutorialObj;

        /// <summary>
        /// Menu objects keyed by page menu type.
        /// </summary>
        private Dictionary<BmoGamePageMenu, GameObject> _bmoGameViewManuObjList;
        /// <summary>
        /// Page currently shown; OpenView sets it to the select mode.
        /// </summary>
        private BmoGamePageMenu _currentMenu;

        /// <summary>
        /// Handlers that the move buttons forward to; each may be null, in which case the button
        /// does nothing.
        /// </summary>
        private Action _moveUpAction;
        private Action _moveDownAction;
        private Action _moveLeftAction;
        private Action _moveRightAction;
        private Action _okAction;

        /// <summary>
        /// Selected game index: -1 before the first open, reset to 0 by every OpenView.
        /// </summary>
        private int _currentGameIdx = -1;

        protected override void OnInitialize()
        {
            Dictionary<int, GameObject> childObjDic = null;
            _background = GetPart<UISprite>(Parts.Backgound);
            _selectPage = GetPart<BmoGameSelectPage>(Parts.SelectMenu);
            _bmoGameListParent = GetPart<GameObject>(Parts.BmoGameListParent);

            _moveUpBtn = GetPart<UIButton>(Parts.MoveUpBtn);
            EventDelegate.Add(_moveUpBtn.onClick, MoveUpAction);

            _moveDownBtn = GetPart<UIButton>(Parts.MoveDownBtn);
            EventDelegate.Add(_moveDownBtn.onClick, MoveDownAction);

            _moveLeftBtn = GetPart<UIButton>(Parts.MoveLeftBtn);
            EventDelegate.Add(_moveLeftBtn.onClick, MoveLeftAction);

            _moveRightBtn = GetPart<UIButton>(Parts.MoveRightBtn);
            EventDelegate.Add(_moveRightBtn.onClick, MoveRightAction);

            _specialBtn = GetPart<UIButton>(Parts.SpecialBtn);
            EventDelegate.Add(_specialBtn.onClick, SpecialAction);

            _tutorialOpenBtn = GetPart<UIButton>(Parts.TutorialOpenBtn);
            EventDelegate.Add(_tutorialOpenBtn.onClick, OpenTutorial);

            _okBtn = GetPart<UIButton>(Parts.OkBtn);
            EventDelegate.Add(_okBtn.onClick, OkAction);

            _rankingBtn = GetPart<UIButton>(Parts.RankingBtn);
            EventDelegate.Add(_rankingBtn.onClick, RankingBtnClick);

            _helpBtn = GetPart<UIButton>(Parts.HelpBtn);
            EventDelegate.Add(_helpBtn.onClick, HelpBtnClick);

            _backBtn = GetPart<UIButton>(Parts.BackBtn);
            EventDelegate.Add(_backBtn.onClick, BackBtnClick);

            _title = GetPart<UILabel>(Parts.Title);

            _coinParent = GetPart<GameObject>(Parts.CoinParent);
            // The coin area's children are taken by index: 1 is the icon, 2 the amount label and 3
            // the plus button.
            childObjDic = TREE.GetChildList<GameObject>(_coinParent);
            _coinIcon = childObjDic[1].GetComponent<UISprite>();
            _coinValue = childObjDic[2].GetComponent<UILabel>();
            _coinPlusBtn = childObjDic[3].GetComponent<UIButton>();
            EventDelegate.Add(_coinPlusBtn.onClick, CoinAddBtnClick);

            _helpPage = GetPart<BmoGameHelpPage>(Parts.GameHelpMenu);

            _coinAdsPopup = GetPart<GameObject>(Parts.CoinAdsPopup);

            _exitPopup = GetPart<GameObject>(Parts.ExitPopup);

            _tutorialObj = GetPart<GameObject>(Parts.TutoObj);
        }

        public override void OpenView()
        {
            base.OpenView();
            _currentMenu = BmoGamePageMenu.SelectMode;
            _currentGameIdx = 0;
            // Showing the select menu relies on _currentGameIdx having just been reset, so the
            // page always opens on the first game.
            SetSelectMenu();
        }

        public override void CloseView()
        {
            base.CloseView();
        }

        private void SetBackground()
        {

        }

        /// <summary>
        /// Hides the help page, both popups, the title and the game list, shows the select page and
        /// the coins, then gives the select page the current game index.
        /// </summary>
        private void SetSelectMenu()
        {
            _helpPage.gameObject.SetActive(false);
            _exitPopup.SetActive(false);
            _coinAdsPopup.SetActive(false);
            _title.gameObject.SetActive(false);
            _bmoGameListParent.SetActive(false);
            _selectPage.gameObject.SetActive(true);
            _coinParent.SetActive(true);
            _selectPage.SetData(_currentGameIdx);
        }

        private void SelectPageOkButtonAction()
        {

        }

        private void SetAdventureTimePang()
        {
            
        }

        private void HelpBtnClick()
        {

        }

        private void OpenHelpMenu()
        {

        }

        private void RankingBtnClick()
        {

        }

        private void OpenRankingMenu()
        {

        }

        private void BackBtnClick()
        {

        }

        private void OpenTutorial()
        {

        }

        private void CloseTutorial()
        {

        }

        /// <summary>
        /// Replaces all four direction handlers at once; passing null for one disables that button.
        /// </summary>
        private void SetMoveButtonEvent(Action upEvent, Action downEvent, Action leftEvent, Action rightEvent)
        {
            _moveUpAction = upEvent;
            _moveDownAction = downEvent;
            _moveLeftAction = leftEvent;
            _moveRightAction = rightEvent;
        }

        private void MoveUpAction()
        {
            if(_moveUpAction != null)
            {
                _moveUpAction();
            }
        }
        private void MoveDownAction()
        {
            if(_moveDownAction != null)
            {
                _moveDownAction();
            }
        }

        private void MoveLeftAction()
        {
            if(_moveLeftAction != null)
            {
                _moveLeftAction();
            }
        }

        private void MoveRightAction()
        {
            if(_moveRightAction != null)
            {
                _moveRightAction();
            }
        }

        private void SpecialAction()
        {
            
        }

        /// <summary>
        /// Runs the OK handler if one is set; the button does nothing while it is null.
        /// </summary>
        private void OkAction()
        {
            if(_okAction != null)
            {
                _okAction();
            }
        }

        private void CoinAddBtnClick()
        {
            
        }
    }
}
