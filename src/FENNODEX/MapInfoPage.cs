/*
 * Drives a lobby page that steps through ladder tiers, showing each tier's world name, trophy
 * requirement, diorama image and cards. It also offers buttons for card info, the tier's story and
 * saving the tier as the map. Initialize must run once before anything else; it binds child
 * objects by index, creates a card per grid slot and reads the saved tier. OpenPage and ClosePage
 * only animate the page and the lobby camera, while SetUI rebuilds the contents for
 * _currentInfoTier. The previous and next buttons change that tier and call the refresh callback
 * instead of SetUI.
 */
namespace FENNODEX
{
    using QUADABEX;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Debug = QUADABEX.Debug;

    public class MapInfoPage : MonoBehaviour
    {
        /// <summary>
        /// 10,000,000 ticks of 100 ns each make one second between tier changes.
        /// </summary>
        private const long MAP_INFO_CHANGE_GAP = 10000000L;
        /// <summary>
        /// Sprite names for the save button when the viewed tier is or is not the saved one.
        /// </summary>
        private const string SAVE_MAP_BUTTON_SELECTED = "world_leader_icon_select";
        private const string SAVE_MAP_BUTTON = "world_leader_icon";

        private UIPlayTween _openCardPlayTween;

        private UIButton _leftInfoButton;
        private UIButton _rightInfoButton;
        private UILabel _worldNameLabel;
        private TrophyUIComponent _trophyUIComponent;
        private UISprite _logoSprite;
        private UITexture _mapDioramaTexture;
        private UIGrid _openCardListGrid;
        /// <summary>
        /// One hidden card per child of the card grid, keyed by the child number read in
        /// Initialize.
        /// </summary>
        private Dictionary<int, InGameCard> _openCardDictionary = new Dictionary<int, InGameCard>();
        private UILabel _maxTrophyLabel;
        private UILabel _maxTrophyEntryInfoLabel;

        private UIButton _mapInformationPopupOpenButton;
        private UIButton _watchingStoryButton;
        private UIWidget[] _watchingStoryButtonWidgetArray;
        private UIButton _saveMapButton;

        /// <summary>
        /// UTC tick time before which previous and next presses are ignored.
        /// </summary>
        private long _mapInfoChangePossibleTimeTicks = 0;
        /// <summary>
        /// Highest tier reachable by stepping; stepping past it wraps to Prologue.
        /// </summary>
        private LadderTier _limitTier;
        /// <summary>
        /// Tier being viewed, starting from the saved map tier or else the user's current tier.
        /// </summary>
        private LadderTier _currentInfoTier;

        private Action _refreshLobbyDataAction;
        private Action _closeAction;

        public LadderTier currentInfoTier
        {
            get { return _currentInfoTier; }
        }

        /// <summary>
        /// Values are indices into the page's child list, so the child order must match.
        /// </summary>
        private enum Parts : int
        {
            kLeftInfoButton = 1,
            kRightInfoButton = 2,

            kWorldNameLabel = 10,
            kTrophyUIComponent = 11,
            kLogoSprite = 12,
            kMapDioramaTexture = 13,

            kOpenCardListParent = 20,
            kMaxTrophyLabel = 21,
            kMaxTrophyEntryInfoLabel = 22,
            
            kMapInformationPopupButton = 30,
            kWatchingStoryButton = 31,

            kSaveMapButton = 90,

            kCloseButton = 98,
            kCloseBackground = 99
        }

        private bool _isOpen = false;
        public bool isOpen
        {
            get { return _isOpen; }
        }

        private bool _isInitialize = false;
        public void Initialize(Action refreshLobbyDataAction, Action closeAction)
        {
            // Repeated calls return at once, so the callbacks from the first call stay in place.
            if (_isInitialize)
            {
                return;
            }

            _openCardPlayTween = gameObject.GetComponent<UIPlayTween>();

            var childList = TREE.GetChildList<GameObject>(gameObject);

            var button = childList[(int)Parts.kLeftInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, ChangeToPrevInfo);

            button = childList[(int)Parts.kRightInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, ChangeToNextInfo);

            _worldNameLabel = childList[(int)Parts.kWorldNameLabel].GetComponent<UILabel>();
            _trophyUIComponent = childList[(int)Parts.kTrophyUIComponent].GetComponent<TrophyUIComponent>();
            _trophyUIComponent.Initialize();

            _logoSprite = childList[(int)Parts.kLogoSprite].GetComponent<UISprite>();
            _mapDioramaTexture = childList[(int)Parts.kMapDioramaTexture].GetComponent<UITexture>();

            _openCardListGrid = childList[(int)Parts.kOpenCardListParent].GetComponent<UIGrid>();
            var openCardChildList = TREE.GetChildList<GameObject>(_openCardListGrid.gameObject);
            // Enumerating as IDictionaryEnumerator gives each child's number as Key and its object
            // as Value.
            var openCardChildEnumerator = (IDictionaryEnumerator)openCardChildList.GetEnumerator();
            var openCardChildChildNo = 0;
            GameObject openCardChild = null;
            while (openCardChildEnumerator.MoveNext())
            {
                openCardChildChildNo = (int)openCardChildEnumerator.Key;
                openCardChild = openCardChildEnumerator.Value as GameObject;
                // Each slot gets its own card instance, hidden until SetUI has a card for it.
                var card = ResourceLoader.CreatePrefab("UIUnitCard/SummonCard", openCardChild.transform, false).GetComponent<InGameCard>();
                card.gameObject.SetActive(false);
                _openCardDictionary.Add(openCardChildChildNo, card);
            }

            _maxTrophyLabel = childList[(int)Parts.kMaxTrophyLabel].GetComponent<UILabel>();
            _maxTrophyEntryInfoLabel = childList[(int)Parts.kMaxTrophyEntryInfoLabel].GetComponent<UILabel>();
            _maxTrophyEntryInfoLabel.text = TableInitTable.GetMaxLadderPoint(1).ToString();

            _mapInformationPopupOpenButton = childList[(int)Parts.kMapInformationPopupButton].GetComponent<UIButton>();
            EventDelegate.Add(_mapInformationPopupOpenButton.onClick, OpenMapInformationPopup);

            _watchingStoryButton = childList[(int)Parts.kWatchingStoryButton].GetComponent<UIButton>();
            _watchingStoryButtonWidgetArray = _watchingStoryButton.GetComponentsInChildren<UIWidget>();
            EventDelegate.Add(_watchingStoryButton.onClick, OpenWatchingStoryMessagePopup);

            _saveMapButton = childList[(int)Parts.kSaveMapButton].GetComponent<UIButton>();
            EventDelegate.Add(_saveMapButton.onClick, SaveMapButtonClick);
            
            button = childList[(int)Parts.kCloseButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, ClosePage);

            button = childList[(int)Parts.kCloseBackground].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, ClosePage);

            _limitTier = TableInitTable.GetLadderTierLimit(1);
            // With no saved tier under this user number, the user's current tier is viewed first.
            _currentInfoTier = (LadderTier)PJPlayerPrefs.GetInt(PJConst.SAVE_MAP_TIER + GSingleton<StorageUser>.instance.userNo, (int)GSingleton<StorageUser>.instance.userData.tier);

            _refreshLobbyDataAction = refreshLobbyDataAction;
            _closeAction = closeAction;

            // The page starts hidden until OpenPage shows it.
            gameObject.SetActive(false);
            _isInitialize = true;
        }

        public void OpenPage()
        {
            if (_isOpen)
            {
                return;
            }

            // The flag is set before the tween, so repeated opens during the animation are
            // ignored.
            _isOpen = true;
            gameObject.SetActive(true);
            iTween.Stop(gameObject);
            // After stopping any running close tween, the page grows from 1% to full size over 0.5
            // s.
            transform.localScale = Vector3.one * 0.01f;
            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine));

            // The lobby camera pans and zooms over the same 0.5 s.
            MonoSingleton<LobbyMain>.instance.OnGuideCharacterSound(_currentInfoTier);
            MonoSingleton<LobbyMain>.instance.SetLobbyCameraPosition(new Vector3(450f, -40f, 0f), 0.5f);
            MonoSingleton<LobbyMain>.instance.SetLobbyCameraOrthographicSize(200f, 0.5f);
        }

        public void ClosePage()
        {
            if (!_isOpen)
                return;

            _isOpen = false;
            iTween.Stop(gameObject);
            transform.localScale = Vector3.one;
            // Shrinks to 1% over 0.25 s; iTween then calls SetActiveFalse by name, so renaming
            // that method would leave the page active.
            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 0.01f, "islocal", true, "time", 0.25f, "easetype", iTween.EaseType.easeOutSine, "onCompleteTarget", gameObject, "onComplete", "SetActiveFalse"));

            MonoSingleton<LobbyMain>.instance.SetLobbyCameraPositionToOrigin(0.5f);
            MonoSingleton<LobbyMain>.instance.SetLobbyCameraOrthographicSizeToOrigin(0.5f);

            // The close callback runs right away, not when the shrink finishes.
            if (_closeAction != null)
            {
                _closeAction.Invoke();
            }
        }

        private void SetActiveFalse()
        {
            gameObject.SetActive(false);
        }

        public void SetUI()
        {
            var userLadderTier = GSingleton<StorageUser>.instance.userData.tier;
            var ladderTierTableData = TableLadderTier.GetData((int)_currentInfoTier);
            if (ladderTierTableData == null)
            {
                // A tier with no table row closes the page instead of showing partial data.
                Debug.LogErrorWithAdditionalData("[MapInfoPage] SetUI, ladderTierTableData is null. tableNo= ", (int)_currentInfoTier);
                ClosePage();
                return;
            }

            _worldNameLabel.text = FENNODEXUtil.GetTierName(_currentInfoTier);
            _trophyUIComponent.SetData(ladderTierTableData.needLadderPoint, "+");
            // The trophy requirement is hidden for Prologue and any lower tier.
            _trophyUIComponent.gameObject.SetActive(_currentInfoTier > LadderTier.Prologue);
            _logoSprite.spriteName = ladderTierTableData.lobbyResourceIPIcon;
            var txPath = ladderTierTableData.dioramaMapResourceRoute + ladderTierTableData.dioramaMapResourceName;
            Debug.LogWarning("texturePath : " + txPath);
            _mapDioramaTexture.mainTexture = ResourceLoader.LoadResource<Texture>(txPath);
            // Tiers above the user's own are grayed out.
            _mapDioramaTexture.color = userLadderTier < _currentInfoTier ? Color.gray : Color.white;

            var dioramaCardList = ladderTierTableData.dioramaCardListList;
            // Slots are walked in dictionary order and take card numbers in list order; slots left
            // over when the list runs out stay hidden.
            var dioramaCardListIndex = 0;
            var dictionaryChildEnumerator = (IDictionaryEnumerator)_openCardDictionary.GetEnumerator();
            InGameCard dioramaCard = null;
            var cardNo = 0;
            TableCardData tempTableData = null;
            while (dictionaryChildEnumerator.MoveNext())
            {
                dioramaCard = dictionaryChildEnumerator.Value as InGameCard;
                dioramaCard.gameObject.SetActive(false);
                if (dioramaCardListIndex >= dioramaCardList.Count)
                {
                    continue;
                }

                cardNo = dioramaCardList[dioramaCardListIndex];
                tempTableData = TableCard.GetData(cardNo);
                // The index moves on before the checks, so a missing or Close card uses up its
                // list entry and leaves its slot empty. For example, with cards A, closed B and C
                // over three slots, the second slot is hidden and C goes to the third.
                dioramaCardListIndex++;

                if (tempTableData == null)
                {
                    continue;
                }

                if (tempTableData.cardPublicType == CardPublicType.Close)
                {
                    continue;
                }

                // Passes the already advanced index, so the first listed card gets 1.
                dioramaCard.SetDataForTableNo((ulong)dioramaCardListIndex, cardNo, 1, OpenCardInfoPopup);
                dioramaCard.gameObject.SetActive(true);
                // True for a tier above the user's or a Prearranged card; the cost is then hidden
                // and the progress parent shown instead.
                var isEnoughLadderTier = userLadderTier < _currentInfoTier || tempTableData.cardPublicType == CardPublicType.Prearranged;
                dioramaCard.SetCostActive(!isEnoughLadderTier);
                dioramaCard.SetProgressParentActive(isEnoughLadderTier);
            }
            _openCardListGrid.Reposition();
            _openCardPlayTween.Play(true);

            // Read after _trophyUIComponent.SetData above, which sets whether the requirement
            // counts as the maximum.
            var isMaxTrophy = _trophyUIComponent.isMaxTrophy;
            _maxTrophyLabel.gameObject.SetActive(isMaxTrophy);
            _maxTrophyEntryInfoLabel.gameObject.SetActive(isMaxTrophy);

            // The information button depends on the user's own tier, not on the viewed one.
            _mapInformationPopupOpenButton.gameObject.SetActive(userLadderTier >= LadderTier.Show1);

            var hasWatchingStoryMessage = false;
            // Prologue always offers its story; other tiers only when their row names a scenario
            // prefab.
            if (_currentInfoTier == LadderTier.Prologue)
            {
                hasWatchingStoryMessage = true;
            }
            else
            {
                hasWatchingStoryMessage = FENNODEXUtil.HasStringValue(ladderTierTableData.scenarioPrefab);
            }

            if (hasWatchingStoryMessage)
            {
                var changeColor = userLadderTier < _currentInfoTier ? Color.gray : Color.white;
                for (int i = 0; i < _watchingStoryButtonWidgetArray.Length; i++)
                {
                    _watchingStoryButtonWidgetArray[i].color = changeColor;
                }
                // Button state colors get the same tint so hover and press do not undo the gray.
                _watchingStoryButton.defaultColor = _watchingStoryButton.hover = _watchingStoryButton.pressed = changeColor;
            }
            _watchingStoryButton.gameObject.SetActive(hasWatchingStoryMessage);

            // Saving is offered only for tiers up to the user's highest reached tier.
            var isAbleSaveMap = _currentInfoTier <= GSingleton<StorageUser>.instance.userData.maxTier;
            if (isAbleSaveMap)
            {
                // Defaults to 0 when nothing is saved, so only a tier whose value is 0 then shows
                // as selected.
                var currentSaveMapInfo = PJPlayerPrefs.GetInt(PJConst.SAVE_MAP_TIER + GSingleton<StorageUser>.instance.userNo, 0);
                _saveMapButton.normalSprite = currentSaveMapInfo == (int)_currentInfoTier ? SAVE_MAP_BUTTON_SELECTED : SAVE_MAP_BUTTON;
            }
            _saveMapButton.gameObject.SetActive(isAbleSaveMap);
        }

        private void ChangeToPrevInfo()
        {
            // Ignored until a second has passed since the last tier change.
            var currentTime = DateTime.UtcNow.Ticks;
            if (currentTime < _mapInfoChangePossibleTimeTicks)
            {
                return;
            }

            _mapInfoChangePossibleTimeTicks = (currentTime + MAP_INFO_CHANGE_GAP);
            _currentInfoTier = (LadderTier)((int)_currentInfoTier - 1);
            // Stepping back from Prologue wraps to _limitTier.
            if ((int)_currentInfoTier < (int)LadderTier.Prologue)
            {
                _currentInfoTier = _limitTier;
            }

            // Changing the tier does not redraw the page by itself; the refresh callback is relied
            // on for that.
            if (_refreshLobbyDataAction != null)
            {
                _refreshLobbyDataAction.Invoke();
            }
        }

        private void ChangeToNextInfo()
        {
            var currentTime = DateTime.UtcNow.Ticks;
            if (currentTime < _mapInfoChangePossibleTimeTicks)
            {
                return;
            }

            _mapInfoChangePossibleTimeTicks = (currentTime + MAP_INFO_CHANGE_GAP);
            _currentInfoTier = (LadderTier)((int)_currentInfoTier + 1);
            // Stepping past _limitTier wraps back to Prologue.
            if ((int)_currentInfoTier > (int)_limitTier)
            {
                _currentInfoTier = LadderTier.Prologue;
            }

            if (_refreshLobbyDataAction != null)
            {
                _refreshLobbyDataAction.Invoke();
            }
        }

        private void OpenMapInformationPopup()
        {
            var popup = PopupBase.GetPopup<MapInfomationPopup>(UIPopupNo.kMapInfomation);
            popup.OpenPopup(false, true, true);
            popup.SetPopup(_currentInfoTier);
        }

        private void OpenCardInfoPopup()
        {
            var userTier = GSingleton<StorageUser>.instance.userData.tier;
            // Cards of a tier above the user's only show a toast naming that tier.
            if (userTier < _currentInfoTier)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(400), FENNODEXUtil.GetTierName(_currentInfoTier)), "Sound/Se/", "failure_sound");
                return;
            }

            // The pressed button identifies which card was tapped.
            var inGameCard = UIButton.current.GetComponent<InGameCard>();
            if (inGameCard == null)
            {
                Debug.LogError("[ContensMainView] OpenCardInfoPopup, inGameCard is null");
                return;
            }

            // Close cards are ignored without a message, while Prearranged ones get a toast.
            if (inGameCard.cardData.cardTableData.cardPublicType == CardPublicType.Close)
            {
                return;
            }

            if (inGameCard.cardData.cardTableData.cardPublicType == CardPublicType.Prearranged)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(401), "Sound/Se/", "failure_sound");
                return;
            }

            var popup = PopupBase.GetPopup<UserCardInfoPopup>(UIPopupNo.kUserCardInfoPopupWithoutButton);
            // The popup is opened first, then given the tapped card's data in info mode.
            popup.OpenPopup(false, true, true);
            popup.SetData(inGameCard.cardData, DeckInfoItem.CardInfoItemType.kInfo);
        }

        private void SaveMapButtonClick()
        {
            var saveMapInfo = PJPlayerPrefs.GetInt(PJConst.SAVE_MAP_TIER + GSingleton<StorageUser>.instance.userNo, 0);
            var currentMapInfo = (int)_currentInfoTier;
            // Saving the tier that is already saved only shows a failure toast.
            if (saveMapInfo == currentMapInfo)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(941), "Sound/Se/", "failure_sound");
                return;
            }
            
            var monsterTableData = TableLadderTier.GetData(currentMapInfo);
            // The toast names the tier and its lobby resource name, and the choice is saved only
            // after that toast is shown.
            var toastMessage = string.Format(TableUIString.GetUIString(939), FENNODEXUtil.GetTierName(_currentInfoTier), monsterTableData.lobbyResourceName);
            FENNODEXUtil.OnToastMessageAndEffectSound(toastMessage, "Sound/Se/", "success_sound");

            PJPlayerPrefs.SetInt(PJConst.SAVE_MAP_TIER + GSingleton<StorageUser>.instance.userNo, currentMapInfo);
            // Redraws so the save button switches to the selected sprite.
            SetUI();
        }

        private void OpenWatchingStoryMessagePopup()
        {
            // Locked tiers show a toast instead of the confirmation.
            if (GSingleton<StorageUser>.instance.userData.tier < _currentInfoTier)
            {
                var toastMessage = string.Format(TableUIString.GetUIString(932), FENNODEXUtil.GetTierName(_currentInfoTier));
                FENNODEXUtil.OnToastMessageAndEffectSound(toastMessage, "Sound/Se/", "failure_sound");
                return;
            }

            var popupMessage = string.Format(TableUIString.GetUIString(906), FENNODEXUtil.GetTierName(_currentInfoTier));
            // Yes runs WatchingStory; No passes no action.
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo,
                TableUIString.GetUIString(404),
                popupMessage,
                TableUIString.GetUIString(311),
                WatchingStory,
                TableUIString.GetUIString(312),
                null);
        }

        private void WatchingStory()
        {
            // Prologue's story is its own scene that returns to the lobby afterwards; other tiers
            // play theirs in a popup.
            if (_currentInfoTier == LadderTier.Prologue)
            {
                SynopsisView.SetNextScene(SceneList.Lobby);
                SceneChanger.ChangeScene(SceneList.Synopsis);
            }
            else
            {
                var synopsisPlayPopup = PopupBase.GetPopup<SynopsisPlayPopup>(UIPopupNo.kSynopsisPlayPopup);
                synopsisPlayPopup.SetDataWithOpenPopup(_currentInfoTier);
            }
        }
    }
}
