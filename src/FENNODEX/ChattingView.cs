/*
 * Drives a slide-in chat panel with a toggle button. It keeps one ChatUIPart per message target in
 * a dictionary, and button clicks in those parts call back into this view's handlers through
 * injected Actions. Initialize must run first: it finds children by index through
 * TREE.GetChildList, wires the buttons, creates the donation wait timer, and ends in the locked,
 * closed state. While the view is enabled, two coroutines poll. One tracks the individual donation
 * cooldown and shows donated-card popups or top notifications; the other compares stored chat
 * sequences with each part's last seen sequence to flag new messages. The flags _isChattingOpen,
 * _disableChattingUI and _isChattingLock together decide whether the GameObject is active.
 */
using System;
using UnityEngine;
using QUADABEX;
using Ionic.Zlib;
using System.Collections;
using System.Collections.Generic;
using Deprecated;

namespace FENNODEX
{
    public class ChattingView : MonoSingleton<ChattingView>
    {
		#region Parts

		// Directing Tween 타입의 Button Texture Name
		private const string TAP_OPEN = "chat_tap_icon";
		/// <summary>
		/// OpenChattingView assigns this name to _activateToggleSprite and CloseChattingView
		/// assigns TAP_OPEN, so the sprite follows _isChattingOpen.
		/// </summary>
		private const string TAP_CLOSE = "chat_tap_close_icon";

		// 공용 Parts.
		private enum DirectingParentParts { kActivateToggle = 50, kDirectingParent = 100 }
		private enum ActivateTweenParts { kActivateButtonTween = 1, }
		/// <summary>
		/// Keys into the child dictionary of _activateToggleSprite's GameObject; Initialize reads
		/// the background sprite at 1 and the donation-ready badge at 10.
		/// </summary>
		private enum ChatActivateButtonParts
		{
			kBackground = 1,
			kKingdomIndividualDonationReady = 10,
		}
		/// <summary>
		/// Keys into the child dictionary of the directing parent; members without a value follow
		/// the previous one, so kInputBox is 1, kKingdomChatting is 4 and kAlert is 5.
		/// </summary>
		private enum Parts
		{
			kBlackBackground = 0,
			kInputBox,
			kWorldChatting = 3,
			kKingdomChatting,
			kAlert,
			kFixedChatButton = 10,
			kFixedChatPopup = 20,
			kAlertNewChatButton = 30,
		}
		/// <summary>
		/// Filled in Initialize from the directing parent's children and keyed by Parts values; a
		/// missing key throws KeyNotFoundException during Initialize.
		/// </summary>
		private Dictionary<int, GameObject> _parts;

		private UILabel _alertMessage;

        // Activate Button.
        private UIButton _activateToggleButton;
		private UISprite _activateToggleSprite;
		private UISprite _activateToggleBackground;
		private GameObject _activateToggleKingdomIndividualDonationReadyObject;
		private PlayTweenWhenEnable _activateToggleKingdomIndividualDonationReadyObjectTween;
		
		// Open Change Transition Tween.
		private TweenPosition _activateToggleTweenPos;
		
        // Chatting UI Tween Properties.
        private TweenPosition _chattingUITween;
        /// <summary>
        /// Every UITweener on the black background object; they play forward on open and in reverse
        /// on close, together with the panel tween.
        /// </summary>
        private UITweener[] _chattingBlackBackgroundTweeners;

		// Chat Input.
		private UIInput _chatInput;
		private UIButton _fixedChatButton;
		private FixedChatPopup _fixedChatPopup;
		private GameObject _alertNewChatObject;

		// Properties.
		private Dictionary<MessageProtocol.Target, ChatUIPart> _chatUIPartDictionary = new Dictionary<MessageProtocol.Target, ChatUIPart>();
		/// <summary>
		/// All UITweeners under the toggle's second child. PlayChangedChatDirection enables and
		/// plays them to flag unseen chat while the panel is closed, and resets and disables them
		/// otherwise.
		/// </summary>
		private UITweener[] _activateToggleChangedDirection;

		/// <summary>
		/// Added as a component in Initialize; it counts down to _nextDonationTime, passing a
		/// TimeSpan to DonationTimerAction and calling DonationTimeEndAction when it ends.
		/// </summary>
		private FENNODEXTimer _nextDonationWaitTimer;
		/// <summary>
		/// Null until a kingdom refresh computes it; CheckDonationData, ResponseDonationRequest and
		/// OnApplicationPause skip their donation work while it is null.
		/// </summary>
		private DateTime? _nextDonationTime;
		private bool _isPlayActivateChangedDirection;
		/// <summary>
		/// True between OpenChattingView and CloseChattingView; toggle clicks use it to choose
		/// between opening and closing.
		/// </summary>
		private bool _isChattingOpen;
		/// <summary>
		/// Set by SetChattingUIActive when the UI should hide; while the panel is still open, the
		/// hide waits for ChattingUITweenFinished.
		/// </summary>
		private bool _disableChattingUI;
		/// <summary>
		/// Stays true until the first CheckDonationData pass after joining the channel ends. Only
		/// data found on that pass opens a DonatedCardPopup; later data goes to top notifications.
		/// </summary>
		private bool _isShowDonatedPopup = true;
		/// <summary>
		/// While true, SetChattingLock keeps the GameObject inactive and SetChattingUIActive
		/// changes only _disableChattingUI.
		/// </summary>
		private bool _isChattingLock;

		/// <summary>
		/// Set by the fixed chat popup's cheat action; with PJConfigHandler cheats on,
		/// RefreshChatView then shows the text input.
		/// </summary>
		private bool _isCheatEnterActive;
		/// <summary>
		/// Blocks RequestKingdomFriendshipBattle for three seconds after each request; the
		/// ActivateRequestBattle Invoke clears it.
		/// </summary>
		private bool _isRequestBattle;
		/// <summary>
		/// Key into _chatUIPartDictionary for the part that the handlers act on; RefreshChatView
		/// reassigns it.
		/// </summary>
		private MessageProtocol.Target _currentChatTarget = MessageProtocol.Target.KINGDOM;
		#endregion

		#region ChatUIPart

		/// <summary>
		/// Wraps one chat panel root. It finds the ChattingListViewer at child index 100,
		/// initializes it hidden, and remembers the last chat sequence UpdateChangedChat saw for
		/// that panel.
		/// </summary>
		private class ChatUIPart
		{
			private enum Parts
			{
				kChatListViewer = 100,
			}

			private GameObject _rootObject;
			private Dictionary<int, GameObject> _parts;

			private ChattingListViewer _chattingListViewer;
			/// <summary>
			/// Zero until UpdateChangedChat first stores a sequence; that coroutine treats zero as
			/// not yet seen and raises no alert for it.
			/// </summary>
			private ulong _chatLastSequence;

			/// <summary>
			/// Injected by ChattingView.Initialize; subclass buttons call it with the target to
			/// switch to and skip it when it is null.
			/// </summary>
			private Action<MessageProtocol.Target> _changeChannelAction;

			public ChatUIPart(GameObject rootObject_)
			{
				_rootObject = rootObject_;

				// Logs and returns early, leaving _parts and _chattingListViewer null.
				if(_rootObject == null)
				{
					QUADABEX.Debug.LogError("[ChatUIPart] ChatUIPart, _rootObject is null");
					return;
				}

				_parts = TREE.GetChildList<GameObject>(_rootObject);
				// Throws KeyNotFoundException if the root has no child at index 100.
				_chattingListViewer = _parts[(int)Parts.kChatListViewer].GetComponent<ChattingListViewer>();
				_chattingListViewer.Initialize();
				// Starts hidden; RefreshChatView activates only the current target's viewer and
				// hides the previous one.
				_chattingListViewer.SetListViewerActivation(false);
			}

			protected GameObject rootObject { get { return _rootObject; } }
			protected Dictionary<int, GameObject> parts { get { return _parts; } }

			public ChattingListViewer chattingListViewer { get { return _chattingListViewer; } }
			public ulong chatLastSequence { get { return _chatLastSequence; } }

			protected Action<MessageProtocol.Target> changeChannelAction { get { return _changeChannelAction; } }

			public void SetChangeChannelAction(Action<MessageProtocol.Target> changeChannelAction_)
			{
				_changeChannelAction = changeChannelAction_;
			}

			public void SetChatLastSequence(ulong lastSequence)
			{
				_chatLastSequence = lastSequence;
			}
		}
		/// <summary>
		/// World panel; it adds one button at child index 1 that asks ChattingView, through
		/// changeChannelAction, to switch to the KINGDOM target.
		/// </summary>
		private class WorldChatUIPart : ChatUIPart
		{
			private enum WorldChatUIParts { kKingdomChat = 1, }

			private UIButton _kingdomChattingOpenButton;

			public WorldChatUIPart(GameObject rootObject_) : base(rootObject_)
			{
				_kingdomChattingOpenButton = parts[(int)WorldChatUIParts.kKingdomChat].GetComponent<UIButton>();
				EventDelegate.Add(_kingdomChattingOpenButton.onClick, this.KingdomChattingOpenButtonClick);
			}

			/// <summary>
			/// OpenChattingView calls this with the result of a tutorial progress check when the
			/// current target is CHANNEL.
			/// </summary>
			public void SetKingdomChattingOpenButtonActive(bool isActive)
			{
				_kingdomChattingOpenButton.gameObject.SetActive(isActive);
			}

			private void KingdomChattingOpenButtonClick()
			{
				if(changeChannelAction != null)
				{
					changeChannelAction(MessageProtocol.Target.KINGDOM);
				}
			}
		}
		/// <summary>
		/// Kingdom panel. Depending on membership it shows either the kingdom and friendship battle
		/// buttons or a join button. It also shows one of three donation states: the request
		/// button, the not-ready button, or the wait button with its countdown label.
		/// </summary>
		private class KingdomChatUIPart : ChatUIPart
		{
			private enum KingdomChatUIParts
			{
				kWorldChat = 1,
				kKingdomButton = 10,
				kFriendlyButton = 11,
				kDonationButton = 12,
				kDonationNotReadyButton = 13,
				kJoinKingdom = 21,
				kWaitRequestObject = 50,
				kWaitRequestTimer = 51,
			}

			private UIButton _worldChattingOpenButton;

			private UIButton _openKingdomButton;
			private UIButton _friendshipBattleButton;
			private UIButton _donationButton;
			private UIButton _donationNotReadyButton;

			private UIButton _joinKingdomButton;

			private UIButton _waitRequestButton;
			private UILabel _waitRequestTimer;

			private Action _kingdomButtonClickAction;
			private Action _kingdomFriendshipBattleButtonClickAction;
			private Action _donationPopupOpenButton;

			/// <summary>
			/// True when the user has a kingdom and the cooldown is over; UpdateRequestDonationAble
			/// does nothing while it is false.
			/// </summary>
			private bool _isDonationActive;
			/// <summary>
			/// Cached result of the Unique-rarity card check. It starts true and is reset to true
			/// whenever the buttons are rebuilt, because the request button is shown at that point;
			/// the next UpdateRequestDonationAble call compares against it.
			/// </summary>
			private bool _isRequestDonationAble = true;

			public bool isRequestDonationAble { get { return _isRequestDonationAble; } }

			public KingdomChatUIPart(GameObject rootObject_) : base (rootObject_)
			{
				_worldChattingOpenButton = parts[(int)KingdomChatUIParts.kWorldChat].GetComponent<UIButton>();
				EventDelegate.Add(_worldChattingOpenButton.onClick, this.WorldChattingOpenButtonClick);

				_openKingdomButton = parts[(int)KingdomChatUIParts.kKingdomButton].GetComponent<UIButton>();
				EventDelegate.Add(_openKingdomButton.onClick, this.KingdomButtonClick);

				_friendshipBattleButton = parts[(int)KingdomChatUIParts.kFriendlyButton].GetComponent<UIButton>();
				EventDelegate.Add(_friendshipBattleButton.onClick, this.KingdomFriendshipBattleButtonClick);

				_donationButton = parts[(int)KingdomChatUIParts.kDonationButton].GetComponent<UIButton>();
				EventDelegate.Add(_donationButton.onClick, this.DonationPopupOpenButtonClick);

				_donationNotReadyButton = parts[(int)KingdomChatUIParts.kDonationNotReadyButton].GetComponent<UIButton>();
				EventDelegate.Add(_donationNotReadyButton.onClick, this.DonationNotReadyButtonClick);

				_joinKingdomButton = parts[(int)KingdomChatUIParts.kJoinKingdom].GetComponent<UIButton>();
				// The join button shares KingdomButtonClick with the open-kingdom button;
				// ChattingView.KingdomButtonClick picks the view to open from the user's kingdom
				// number.
				EventDelegate.Add(_joinKingdomButton.onClick, this.KingdomButtonClick);

				_waitRequestButton = parts[(int)KingdomChatUIParts.kWaitRequestObject].GetComponent<UIButton>();
				EventDelegate.Add(_waitRequestButton.onClick, this.WaitRequestButtonClick);

				_waitRequestTimer = parts[(int)KingdomChatUIParts.kWaitRequestTimer].GetComponent<UILabel>();
			}

			/// <summary>
			/// Resets the panel for membership: with a kingdom the request button shows, without
			/// one only the join button shows. The wait UI stays hidden in both cases until
			/// SetDonationButtonActive runs.
			/// </summary>
			public void SetBaseChatUI(bool hasKingdom)
			{
				_openKingdomButton.gameObject.SetActive(hasKingdom);
				_friendshipBattleButton.gameObject.SetActive(hasKingdom);

				_joinKingdomButton.gameObject.SetActive(!hasKingdom);

				_donationButton.gameObject.SetActive(hasKingdom);
				_donationNotReadyButton.gameObject.SetActive(false);

				_waitRequestButton.gameObject.SetActive(false);
				_waitRequestTimer.gameObject.SetActive(false);

				_isDonationActive = hasKingdom;
				_isRequestDonationAble = true;
			}

			public void SetWaitRequestTimerLabel(string text)
			{
				_waitRequestTimer.text = text;
			}

			public void SetKingdomButtonClick(Action action)
			{
				_kingdomButtonClickAction = action;
			}

			public void SetKingdomFriendShipBattleButtonClickAction(Action action)
			{
				_kingdomFriendshipBattleButtonClickAction = action;
			}

			public void SetDonationOpenPopupButton(Action action)
			{
				_donationPopupOpenButton = action;
			}
			
			private void WorldChattingOpenButtonClick()
			{
				if(changeChannelAction != null)
				{
					changeChannelAction(MessageProtocol.Target.CHANNEL);
				}
			}

			private void KingdomButtonClick()
			{
				if(_kingdomButtonClickAction != null)
				{
					_kingdomButtonClickAction();
				}
			}

			private void KingdomFriendshipBattleButtonClick()
			{
				if (_kingdomFriendshipBattleButtonClickAction != null)
				{
					_kingdomFriendshipBattleButtonClickAction();
				}
			}

			private void DonationPopupOpenButtonClick()
			{
				if (_donationPopupOpenButton != null)
				{
					_donationPopupOpenButton();
				}
			}

			/// <summary>
			/// Reachable only after UpdateRequestDonationAble has swapped this button in; it shows
			/// UI string 1002 as a toast with a failure sound.
			/// </summary>
			private void DonationNotReadyButtonClick()
			{
				string message = TableUIString.GetUIString(1002);
				FENNODEXUtil.OnToastMessageAndEffectSound(message, "Sound/Se/", "failure_sound");
			}
			
			/// <summary>
			/// With false, the cooldown is still running, so the wait button and timer label
			/// replace the request button. With true, the request button shows, and
			/// UpdateRequestDonationAble may then swap it for the not-ready button.
			/// </summary>
			public void SetDonationButtonActive(bool isActive)
			{
				_isDonationActive = isActive;
				_isRequestDonationAble = true;

				_donationButton.gameObject.SetActive(isActive);
				_donationNotReadyButton.gameObject.SetActive(false);

				_waitRequestButton.gameObject.SetActive(!isActive);
				_waitRequestTimer.gameObject.SetActive(!isActive);
              
				// Re-evaluation is only meaningful in the active state, since
				// UpdateRequestDonationAble returns early otherwise.
				if (_isDonationActive)
				{
					UpdateRequestDonationAble();
				}
			}

			/// <summary>
			/// CheckDonationData polls this once a second while the panel is open. It asks
			/// FENNODEXUtil.GetRequestDonationAbleCardList about Unique rarity and touches the
			/// buttons only when the answer differs from the cached flag. For example, if the cache
			/// is true and the check now returns false, the request button hides and the not-ready
			/// button shows.
			/// </summary>
			public void UpdateRequestDonationAble()
			{
				if (!_isDonationActive)
				{
					return;
				}

				bool isRequestDonationAble = FENNODEXUtil.GetRequestDonationAbleCardList(CardRarity.Unique, null);

				// Returning on an unchanged result keeps the poll from toggling GameObjects every
				// second.
				if (_isRequestDonationAble == isRequestDonationAble)
				{
					return;
				}

				_isRequestDonationAble = isRequestDonationAble;
				_donationButton.gameObject.SetActive(_isRequestDonationAble);
				_donationNotReadyButton.gameObject.SetActive(!_isRequestDonationAble);
			}
			
			/// <summary>
			/// Pressed while the cooldown runs; it only shows UI string 97 as a toast with a
			/// failure sound.
			/// </summary>
			private void WaitRequestButtonClick()
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(97), "Sound/Se/", "failure_sound");
			}
		}

		#endregion

		#region Initialize

		/// <summary>
		/// Resolves every part by child index and wires the callbacks. It ends in the locked,
		/// closed state, so SetChattingLock(false) is needed before the view appears.
		/// </summary>
		public void Initialize()
        {
            Dictionary<int, GameObject> rootParts = TREE.GetChildList<GameObject>(gameObject);

            GameObject chattingDirectingParent = rootParts[(int)DirectingParentParts.kDirectingParent];
            _chattingUITween = chattingDirectingParent.GetComponent<TweenPosition>();
            _chattingUITween.AddOnFinished(ChattingUITweenFinished);

            _activateToggleButton = rootParts[(int)DirectingParentParts.kActivateToggle].GetComponent<UIButton>();
			EventDelegate.Add(_activateToggleButton.onClick, this.ActivateButtonClickAction);

			_activateToggleTweenPos = _activateToggleButton.GetComponent<TweenPosition>();
			// Child index 1 of the toggle button holds the sprite and the new-chat tweeners.
			GameObject activateToggleParent = TREE.GetChildList<GameObject>(_activateToggleButton.gameObject)[1];

			// GetComponentsInChildren also returns tweeners on activateToggleParent itself.
			_activateToggleChangedDirection = activateToggleParent.GetComponentsInChildren<UITweener>();
			_activateToggleSprite = activateToggleParent.GetComponent<UISprite>();

			Dictionary<int, GameObject> activateToggleSpritePart =
				TREE.GetChildList<GameObject>(_activateToggleSprite.gameObject);
			_activateToggleBackground = activateToggleSpritePart[(int)ChatActivateButtonParts.kBackground].GetComponent<UISprite>();
			_activateToggleKingdomIndividualDonationReadyObject =
				activateToggleSpritePart[(int)ChatActivateButtonParts.kKingdomIndividualDonationReady];
			// The donation-ready badge starts hidden; CheckDonationData and DonationTimeEndAction
			// show it later.
			_activateToggleKingdomIndividualDonationReadyObject.SetActive(false);
			_activateToggleKingdomIndividualDonationReadyObjectTween =
				_activateToggleKingdomIndividualDonationReadyObject.GetComponent<PlayTweenWhenEnable>();

			_parts = TREE.GetChildList<GameObject>(chattingDirectingParent);

			// Both parts receive RefreshChatView as their channel-change action; the world part is
			// stored under CHANNEL and the kingdom part under KINGDOM.
			WorldChatUIPart worldChatUIPart = new WorldChatUIPart(_parts[(int)Parts.kWorldChatting]);
			worldChatUIPart.SetChangeChannelAction(RefreshChatView);
			_chatUIPartDictionary.Add(MessageProtocol.Target.CHANNEL, worldChatUIPart);

			KingdomChatUIPart kingdomChatUIPart = new KingdomChatUIPart(_parts[(int)Parts.kKingdomChatting]);
			kingdomChatUIPart.SetChangeChannelAction(RefreshChatView);
			kingdomChatUIPart.SetKingdomButtonClick(KingdomButtonClick);
			kingdomChatUIPart.SetKingdomFriendShipBattleButtonClickAction(RequestKingdomFriendshipBattle);
			kingdomChatUIPart.SetDonationOpenPopupButton(OpenDonationPopup);
			_chatUIPartDictionary.Add(MessageProtocol.Target.KINGDOM, kingdomChatUIPart);
			
			_alertMessage = _parts[(int)Parts.kAlert].GetComponent<UILabel>();

			_chattingBlackBackgroundTweeners = _parts[(int) Parts.kBlackBackground].GetComponents<UITweener>();

			_chatInput = _parts[(int) Parts.kInputBox].GetComponent<UIInput>();
			// The raw input stays hidden; RefreshChatView shows it only when cheats are on and the
			// cheat action has fired.
			_chatInput.gameObject.SetActive(false);
			EventDelegate.Add(_chatInput.onSubmit, this.ClickApplyChatButton);
			
			_fixedChatButton = _parts[(int)Parts.kFixedChatButton].GetComponent<UIButton>();
			EventDelegate.Add(_fixedChatButton.onClick, this.OpenFixedChatPopup);

			_fixedChatPopup = _parts[(int)Parts.kFixedChatPopup].GetComponent<FixedChatPopup>();
			_fixedChatPopup.Initialize();
			_fixedChatPopup.SetCheatActiveAction(SetCheatEnterActive);
			// Messages chosen in the fixed chat popup go through SendChat, which posts to the
			// current target.
			_fixedChatPopup.SetSendChatAction(SendChat);

			_alertNewChatObject = _parts[(int)Parts.kAlertNewChatButton];
			_alertNewChatObject.gameObject.SetActive(false);
			// The true argument finds the button even though _alertNewChatObject was just
			// deactivated.
			UIButton alertNewChatButton = _alertNewChatObject.GetComponentInChildren<UIButton>(true);
			EventDelegate.Add(alertNewChatButton.onClick, this.AlertNewChatButtonClick);
			
			// 후원 기다리는 타이머 초기화.
			_nextDonationWaitTimer = this.gameObject.AddComponent<FENNODEXTimer>();
			_nextDonationWaitTimer.SetTimerAction(DonationTimerAction);
			_nextDonationWaitTimer.SetTimeEndAction(DonationTimeEndAction);

			// Order matters: RefreshChatView needs the parts and timer created above,
			// SetChattingLock(true) deactivates the GameObject, and CloseChattingView then
			// reverses the tweens and sets the open sprite.
			_currentChatTarget = MessageProtocol.Target.KINGDOM;
			_isChattingOpen = false;

			RefreshChatView(_currentChatTarget);
			SetChattingLock(true);
			
			CloseChattingView();
		}

		#endregion
		
		#region Behaviour Hook

		/// <summary>
		/// Coroutines are started by name so that OnDisable can stop them with the same strings;
		/// deactivation through SetChattingLock or SetChattingUIActive therefore halts both polls.
		/// </summary>
		private void OnEnable()
        {
			StartCoroutine("CheckDonationData");
			StartCoroutine("UpdateChangedChat");
		}

		private void OnDisable()
		{
			StopCoroutine("CheckDonationData");
			StopCoroutine("UpdateChangedChat");
		}

		#endregion 

		#region OpenAndClose

		/// <summary>
		/// Stores the target first so the private overload refreshes with it; when the panel is
		/// already open, it only refreshes.
		/// </summary>
		public void OpenChattingView(MessageProtocol.Target target)
        {
			_currentChatTarget = target;

            if (!_isChattingOpen)
			{
				OpenChattingView();
			}
			else
			{
				RefreshChatView(target);
			}
		}

		/// <summary>
		/// Plays the panel, toggle and background tweens forward, refreshes the current part and
		/// binds its stored message list. It then stops the new-chat animation and hides the
		/// donation-ready badge, which CheckDonationData only shows again while the panel is
		/// closed.
		/// </summary>
		private void OpenChattingView()
		{
			_isChattingOpen = true;
			_chattingUITween.PlayForward();
			_activateToggleTweenPos.PlayForward();

			for (int i = 0; i < _chattingBlackBackgroundTweeners.Length; ++i)
			{
				_chattingBlackBackgroundTweeners[i].PlayForward();
			}

			RefreshChatView(_currentChatTarget);
			int userProgress = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;

			if (_currentChatTarget == MessageProtocol.Target.CHANNEL)
			{
				WorldChatUIPart part = GetChatUIPart(_currentChatTarget) as WorldChatUIPart;
				if (part != null)
				{
					// The world part's kingdom button shows only when the tutorial table number is
					// at least 2600.
					part.SetKingdomChattingOpenButtonActive(userProgress >= 2600);
				}
			}
			
			SetChattingListViewerData();

			this.PlayChangedChatDirection(false);

			_activateToggleSprite.spriteName = TAP_CLOSE;
			this.SetKingdomIndividualDonationReadyObjectActive(false);
		}

        /// <summary>
        /// Reverses every tween that OpenChattingView started and hides the current list viewer.
        /// The GameObject itself is deactivated later by ChattingUITweenFinished, and only if
        /// _disableChattingUI is set.
        /// </summary>
        private void CloseChattingView()
        {
            this.PlayChangedChatDirection(false);
            _isChattingOpen = false;

            this._chattingUITween.PlayReverse();
			this._activateToggleTweenPos.PlayReverse();

			for (int i = 0; i < _chattingBlackBackgroundTweeners.Length; ++i)
			{
				_chattingBlackBackgroundTweeners[i].PlayReverse();
			}

			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if(chatUIPart != null) { chatUIPart.chattingListViewer.SetListViewerActivation(false); }

			_activateToggleSprite.spriteName = TAP_OPEN;
        }

		/// <summary>
		/// Returns null instead of throwing for a target without a part; callers null-check the
		/// result.
		/// </summary>
		private ChatUIPart GetChatUIPart(MessageProtocol.Target channel)
		{
			if(!_chatUIPartDictionary.ContainsKey(channel))
			{
				return null;
			}

			return _chatUIPartDictionary[channel];
		}

		public void RefreshChatView()
		{
			RefreshChatView(_currentChatTarget);
		}

		/// <summary>
		/// Hides the outgoing viewer, makes the new part current and visible, and rebuilds its
		/// buttons. For the kingdom target, the wait UI and timer depend on whether
		/// _nextDonationTime has passed on the lobby server clock.
		/// </summary>
		private void RefreshChatView(MessageProtocol.Target channel)
		{
			channel = MessageProtocol.Target.KINGDOM;
			ChatUIPart targetChatUIPart = null;
			targetChatUIPart = GetChatUIPart(_currentChatTarget);
			// Deactivating the outgoing viewer before switching keeps only one list visible.
			if (targetChatUIPart != null) { targetChatUIPart.chattingListViewer.SetListViewerActivation(false); }

			_currentChatTarget = channel;

			targetChatUIPart = GetChatUIPart(_currentChatTarget);
			if (targetChatUIPart == null)
			{
				return;
			}

			targetChatUIPart.chattingListViewer.SetListViewerActivation(true);

			// 치트 사용 가능 상태일때 브로드 / 킹덤 채팅에서 치트 사용 가능.
			if (GSingleton<PJConfigHandler>.instance.IsCheatOn() && _isCheatEnterActive)
			{
				_chatInput.gameObject.SetActive(true);
			}

			switch (channel)
			{
				case MessageProtocol.Target.CHANNEL:
					_alertMessage.text = TableUIString.GetUIString(713);

					break;
				case MessageProtocol.Target.KINGDOM:
					_alertMessage.text = string.Empty;
					ulong playerKingdomNo = GSingleton<StorageUser>.instance.userData.GetUserKingdomNo();
					// A kingdom number of zero is treated as no kingdom, which decides the buttons
					// SetBaseChatUI shows.
					bool isValidNo = playerKingdomNo != 0;
					KingdomChatUIPart kingdomChatUIPart = targetChatUIPart as KingdomChatUIPart;
					kingdomChatUIPart.SetBaseChatUI(isValidNo);
				
					if (isValidNo)
					{
						_fixedChatButton.gameObject.SetActive(true);
						KingdomData kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(playerKingdomNo);
						KingdomUserData kingdomUserData = GSingleton<StorageUser>.instance.userData.kingdomUserData;
						KingdomPrivateUserData kingdomPvUserData = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData;
						
						// Donation timing is computed only when kingdomUserData exists; otherwise
						// _nextDonationTime keeps its previous value.
						if (kingdomUserData != null)
						{
							// The value is the cooldown in seconds for the user's tier, since it
							// is added to the last request time with AddSeconds.
							int tableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomDonationData>(TableCustomDataManager.TableCustomDataType.kKingdomDonationData)
												.GetNextDonationCoolTime(DonationType.Individual, GSingleton<StorageUser>.instance.userData.tier);
							int donationDelayTime = TableKingdom.GetNewMemberIndividualDonationLimitTime(1);
							DateTime donationDate = Util.ConvertUnixTimeToDateTime(kingdomPvUserData.kingdomLastDonationRequestTime)
								.AddSeconds(tableNo);
							DateTime joinDate = Util.ConvertUnixTimeToDateTime(kingdomUserData.kingdomJoinTime).AddSeconds(donationDelayTime);
							
							// The later of the two times is used. For example, a last request at
							// 10:00 with a 3600 s cooldown gives 11:00, and a join at 10:30 with a
							// 7200 s delay gives 12:30, so 12:30 is chosen.
							_nextDonationTime = donationDate > joinDate ? donationDate : joinDate;
							// Before that time, the wait UI shows and the timer starts;
							// DonationTimeEndAction later switches back to the request button.
							if (!GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, (DateTime)_nextDonationTime))
							{
								kingdomChatUIPart.SetDonationButtonActive(false);
								_nextDonationWaitTimer.StartTimer((DateTime)_nextDonationTime);
							}
							else
							{
								kingdomChatUIPart.SetDonationButtonActive(true);
							}
						}
					}
					else
					{
						_fixedChatButton.gameObject.SetActive(false);
						kingdomChatUIPart.chattingListViewer.Refresh();
					}

					break;
			}

			// Each refresh leaves the current list scrolled to its newest entry.
			targetChatUIPart.chattingListViewer.SetScrollToEnd();
        }
		
		/// <summary>
		/// Showing activates the GameObject at once. Hiding deactivates it only while the panel is
		/// closed; otherwise ChattingUITweenFinished does it after the close tween. Under the lock
		/// only the flag is stored, and SetChattingLock(false) applies it.
		/// </summary>
		public void SetChattingUIActive(bool isActive)
		{
			_disableChattingUI = !isActive;
			if (_isChattingLock)
			{
				return;
			}

			if (!_disableChattingUI)
			{
				gameObject.SetActive(true);
			}
			else if (!_isChattingOpen)
			{
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Enabling the badge also plays its PlayTweenWhenEnable tween forward.
		/// </summary>
		private void SetKingdomIndividualDonationReadyObjectActive(bool isActive)
		{
			_activateToggleKingdomIndividualDonationReadyObject.SetActive(isActive);

			if (isActive)
			{
				_activateToggleKingdomIndividualDonationReadyObjectTween.PlayForward();
			}
		}

		/// <summary>
		/// Hands the current viewer, by ref, the LinkedList that StorageChatMessage returns for the
		/// current target.
		/// </summary>
		private void SetChattingListViewerData()
		{
			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if (chatUIPart == null) { return; }

			LinkedList<ChatMessageData> chatMessageLinkedList = GSingleton<StorageChatMessage>.instance.GetChatMessageDataList(_currentChatTarget);
			chatUIPart.chattingListViewer.SetChatMessageDataListRefrence(ref chatMessageLinkedList);
		}
		#endregion

		#region Check Donation Data
		
		/// <summary>
		/// Runs once a second, and waits without working until MessageServerManager reports a
		/// joined channel. While the panel is closed, it shows the toggle's donation-ready badge
		/// when the cooldown is over and a card can be requested, and hides it once either
		/// condition fails. While the panel is open, it refreshes the kingdom part's request state.
		/// It then handles at most one pending donated-card entry per pass.
		/// </summary>
		private IEnumerator CheckDonationData()
		{
            while (true)
            {
                if (!MonoSingleton<MessageServerManager>.instance.isJoinedChannel)
                {
                    yield return YieldUtil.GetWaitForSeconds(1.0f);
                    continue;
                }
            
                if (_nextDonationTime != null)
                {
                    // The as cast yields null when the current part is not a kingdom part; the
                    // badge check then assumes a card can be requested.
                    KingdomChatUIPart kingdomChatUIPart = GetChatUIPart(_currentChatTarget) as KingdomChatUIPart;
                    if (!_isChattingOpen)
                    {
                        bool isAlreadyActivated = _activateToggleKingdomIndividualDonationReadyObject.activeInHierarchy;
                        bool isTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, (DateTime) _nextDonationTime);

                        bool isAlertAble = true;
                        if (kingdomChatUIPart != null)
                        {
                            isAlertAble = kingdomChatUIPart.isRequestDonationAble;
                        }
                    
                        // Example: badge hidden, time over and a requestable card shows the badge;
                        // a badge already shown is hidden once a new request moves the time
                        // forward or no card qualifies.
                        if (!isAlreadyActivated && isTimeOver && isAlertAble)
                        {
                            SetKingdomIndividualDonationReadyObjectActive(true);
                        }
                        else if (isAlreadyActivated)
                        {
                            if (!isTimeOver || !isAlertAble)
                            {
                                SetKingdomIndividualDonationReadyObjectActive(false);
                            }
                        }
                    }
                    else if (kingdomChatUIPart != null)
                    {
                        kingdomChatUIPart.UpdateRequestDonationAble();
                    }
                }

                if (MonoSingleton<MessageServerManager>.instance.HasDisplayDonationData())
                {
                    IDictionaryEnumerator iter = MonoSingleton<MessageServerManager>.instance.GetDisplayDonationDataDictionaryEnumerator();
                    CardData tempCardData = null;
                    Dictionary<ulong, MessageProtocol.DonationProgress> tempDictionary = null;
                    // The break statements mean each pass handles only the first entry whose card
                    // the user owns; entries for cards not found are skipped and not removed here.
                    while (iter.MoveNext())
                    {
                        tempCardData = GSingleton<StorageUser>.instance.GetCardData((ulong)iter.Key);
                        if (tempCardData == null) { continue; }
                        
                        tempDictionary = iter.Value as Dictionary<ulong, MessageProtocol.DonationProgress>;
                        if (_isShowDonatedPopup)
                        {
                            // Waits frame by frame until the popup view exists before fetching the
                            // popup.
                            while(QUADABEX.PopupBase._popupView == null)
                            {
                                yield return null;
                            }

                            DonatedCardPopup popup = QUADABEX.PopupBase.GetPopup<DonatedCardPopup>(QUADABEX.UIPopupNo.kDonatedCardPopup);
                            popup.OpenDefaultPopup();
                            popup.SetData(tempCardData, tempDictionary);
                            // The entry is removed and the loop breaks right after, so the
                            // enumerator is never advanced over the changed dictionary.
                            MonoSingleton<MessageServerManager>.instance.RemoveCardNoFromDisplayDonationData(tempCardData.cardNo);
                            
                            // One frame is yielded when the popup opened, and the pass then ends.
                            if (popup.isOpen)
                            {
                                yield return null;
                            }
                            break;
                        }
                        else
                        {
                            // Each donor in the entry's inner dictionary produces one top
                            // notification with their nickname, the card name and the quantity.
                            IDictionaryEnumerator tempDictionaryEnumerator = tempDictionary.GetEnumerator();
                            MessageProtocol.DonationProgress tempDonationProgress = null;
                            while (tempDictionaryEnumerator.MoveNext())
                            {
                                tempDonationProgress = tempDictionaryEnumerator.Value as MessageProtocol.DonationProgress;
                                string sendingDonationMessage = string.Format(TableUIString.GetUIString(998),
                                    tempDonationProgress.Nick, tempCardData.cardTableData.name, tempDonationProgress.Quantity);
                                
                                MonoSingleton<TopNotification>.instance.SetMessage(TableUIString.GetUIString(816), sendingDonationMessage);
                            }
                            
                            MonoSingleton<MessageServerManager>.instance.RemoveCardNoFromDisplayDonationData(tempCardData.cardNo);
                            break;
                        }
                    }
                }

                // Cleared after the first joined pass whether or not a popup was shown.
                _isShowDonatedPopup = false;
                yield return YieldUtil.GetWaitForSeconds(1.0f); 
            }
        }

		/// <summary>
		/// Timer callback that puts the TimeSpan, formatted by GetDisplayTimeString, into UI string
		/// 406 on the wait label. It does nothing when the current part is not a kingdom part.
		/// </summary>
		private void DonationTimerAction(TimeSpan timeSpan)
		{
			KingdomChatUIPart part = GetChatUIPart(_currentChatTarget) as KingdomChatUIPart;
			if (part == null) { return; }
			part.SetWaitRequestTimerLabel(string.Format(TableUIString.GetUIString(406), FENNODEXUtil.GetDisplayTimeString(timeSpan)));
		}

		/// <summary>
		/// When the cooldown ends, the request button comes back and the toggle badge is shown,
		/// whether or not the panel is open.
		/// </summary>
		private void DonationTimeEndAction()
		{
			KingdomChatUIPart part = GetChatUIPart(_currentChatTarget) as KingdomChatUIPart;
			if (part == null) { return; }
			part.SetDonationButtonActive(true);
			SetKingdomIndividualDonationReadyObjectActive(true);
		}
		#endregion

		#region New Chat Notice

		/// <summary>
		/// Every 0.25 s it compares StorageChatMessage's last sequence for the current target with
		/// what the part stored on the previous poll, then stores the new value. Example: previous
		/// 120, now 125, panel open and list not at the end shows the new-chat button. A rise while
		/// the panel is closed starts the toggle animation. No rise while the button shows and the
		/// list is at the end hides the button.
		/// </summary>
		private IEnumerator UpdateChangedChat()
		{
			while (true)
			{
				yield return YieldUtil.GetWaitForSeconds(.25f);
				ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
				if (chatUIPart == null) { continue; }

				ulong chatLastSequence = GSingleton<StorageChatMessage>.instance.GetChatLastSequence(_currentChatTarget);
				ulong chatUILastSequence = chatUIPart.chatLastSequence;
				chatUIPart.SetChatLastSequence(chatLastSequence);

				// Zero means no earlier sequence, so the first poll for a part only records a
				// value and never alerts.
				if (chatUILastSequence == 0) { continue; }
				bool isAlertNewChatButtonActive = _alertNewChatObject.activeInHierarchy;
				bool isScrollPlacedAtEnd = chatUIPart.chattingListViewer.IsScrollPlacedAtEnd(50);
				bool isUpdateChat = chatLastSequence > chatUILastSequence;

				if (isUpdateChat)
				{
					if (_isChattingOpen)
					{
						if (!isAlertNewChatButtonActive && !isScrollPlacedAtEnd)
						{
							_alertNewChatObject.SetActive(true);
						}
					}
					else
					{
						// The guard keeps the tweens from restarting on every poll while the
						// animation is already running.
						if (!_isPlayActivateChangedDirection)
						{
							this.PlayChangedChatDirection(true);
						}
					}
				}
				else
				{
					if (isAlertNewChatButtonActive && isScrollPlacedAtEnd)
					{
						_alertNewChatObject.SetActive(false);
					}
				}
            }
		}

		/// <summary>
		/// Records the state in _isPlayActivateChangedDirection. Playing enables and starts every
		/// toggle tweener and turns the background green; stopping resets and disables them and
		/// turns it white. Without tweeners only the flag changes.
		/// </summary>
		private void PlayChangedChatDirection(bool isPlay)
		{
			_isPlayActivateChangedDirection = isPlay;

			if (_activateToggleChangedDirection == null)
			{
				return;
			}

			if (isPlay)
			{
				for (int i = 0; i < _activateToggleChangedDirection.Length; ++i)
				{
					_activateToggleChangedDirection[i].enabled = true;
					_activateToggleChangedDirection[i].PlayForward();
				}

				_activateToggleBackground.color = Color.green;
			}
			else
			{
				for (int i = 0; i < _activateToggleChangedDirection.Length; ++i)
				{
					_activateToggleChangedDirection[i].ResetToBeginning();
					_activateToggleChangedDirection[i].enabled = false;
				}

				_activateToggleBackground.color = Color.white;
			}
		}
		#endregion

		#region Donation

		/// <summary>
		/// DonationSelectPopup calls this with the chosen card. It looks up the donation schedule
		/// number for the user's tier, shows toast 409 and stops if TableDonation has no such row,
		/// and otherwise posts a register request with the card as the callback parameter.
		/// </summary>
		private void DonationRequest(CardData cardData)
		{
			QUADABEX.Debug.LogWarning("[ChattingView] DonationRequest, Start Request Donation : " + GSingleton<StorageUser>.instance.userData.tier);
			int donationScheduleTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomDonationData>(TableCustomDataManager.TableCustomDataType.kKingdomDonationData)
												.GetDonationTableNo(DonationType.Individual, GSingleton<StorageUser>.instance.userData.tier);
			if(!TableDonation.GetSheet().ContainsKey(donationScheduleTableNo))
			{
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(409), 0.75f, 0);
				return;
			}

			HTTPRequest request = new HTTPRequest("kingdom/individual_donation/register");
			request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
			request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
			request.EncodeUInt64("cardNo", cardData.cardNo);
			request.EncodeInt("donationNo", donationScheduleTableNo);
			request.EncodeStr("message", "Requesting Card!");


			// cardData is passed as the callback parameter and reaches ResponseDonationRequest as
			// param[0].
			NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, ResponseDonationRequest, cardData);
			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if (chatUIPart == null) { return; }
			chatUIPart.chattingListViewer.SetScrollToEnd();
		}

		/// <summary>
		/// Stores the server's new last request time, then runs RefreshChatView(KINGDOM), which
		/// recomputes _nextDonationTime from it and shows the wait UI. A local push is then
		/// scheduled for the gap between that time and the lobby server time, and analytics logs
		/// the card's table number.
		/// </summary>
		private void ResponseDonationRequest(HTTPResponse res, object[] param)
		{
			KingdomPrivateUserData kingdomPrivateUserData = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData;
			if (kingdomPrivateUserData == null)
			{
				QUADABEX.Debug.LogError("[ChattingView] ResponseDonationRequest, kingdomPrivateUserData is null");
				return;
			}

			string timeStr = res.DecodeStr("lastDonationRequestTime");
			kingdomPrivateUserData.SetKingdomLastIndividualDonationRequestTime(timeStr);
			RefreshChatView(MessageProtocol.Target.KINGDOM);

			if (_nextDonationTime == null)  return;

			// Example: with _nextDonationTime at 12:30:00 and lobby server time at 12:00:00, the
			// delay is 1,800,000 ms.
			var delayTime = ((DateTime)_nextDonationTime - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));
			FENNODEXUtil.AddLocalPushData(8,
				(int)delayTime.TotalMilliseconds);

			// The parameter checks affect only the analytics log, because the refresh and push
			// have already run.
			if (param.Length <= 0)
			{
				QUADABEX.Debug.LogError("[ChattingView] ResponseDonationRequest, param.Length <= 0");
				return;
			}

			CardData cardData = param[0] as CardData;
			if (cardData == null)
			{
				QUADABEX.Debug.LogError("[ChattingView] ResponseDonationRequest, param[0] can't convert to CardData");
				return;
			}

			GSingleton<UnityAnalyticsManager>.instance.SendIndivisualCardDonationRequestLog(cardData.tableNo);
		}

		/// <summary>
		/// Closes the panel first. Without a kingdom it opens kKingdomView. With one, unless the
		/// kingdom main view is already current, it closes all open views, adds kContentsMainView
		/// to BackButton and opens the kingdom main view with its data.
		/// </summary>
		private void KingdomButtonClick()
		{
			CloseChattingView();
			if(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() == 0)
			{
				ContentsUIBase.GetView(UIViewNo.kKingdomView).OpenView();
			}
			else if(ContentsUIBase.currentView.viewNo != UIViewNo.kKingdomMainView)
			{
				MonoSingleton<QUADABEX.BackButton>.instance.CloseAllOpenView();
				MonoSingleton<QUADABEX.BackButton>.instance.AddView(UIViewNo.kContentsMainView);
				ContentsUIBase.GetView<KingdomMainView>(UIViewNo.kKingdomMainView).OpenViewWithSetData();
			}
		}

		/// <summary>
		/// Users whose kingdom number is zero are ignored; a second press within three seconds
		/// shows server error message 53003 as a toast instead of sending.
		/// </summary>
		private void RequestKingdomFriendshipBattle()
		{
			if(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() <= 0)
			{
				return;
			}

			if(_isRequestBattle)
			{
				string alert = TableMainServerError.GetMessage(53003);
				MonoSingleton<ToastMessage>.instance.SetMessage(alert, 0.75f, 0.0f);
				return;
			}

			long fixedRoomIndex = GSingleton<StorageChatMessage>.instance.GetChannelRoomIndex(MessageProtocol.Target.KINGDOM, StorageChatMessage.ChatServerType.kMatchmaking);

			MonoSingleton<MatchmakingServerManager>.instance.RequestCustomizeKingdomMatchOpen(BattleModeType.KingdomFriendshipBattle
																							 , MatchmakingProtocol.Target.KINGDOM
																							 , fixedRoomIndex
																							 , "730");
			// Invoke by method name clears _isRequestBattle after 3 seconds; the flag is set right
			// after the request is sent.
			Invoke("ActivateRequestBattle", 3.0f);
			_isRequestBattle = true;

			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if (chatUIPart == null) { return; }
			chatUIPart.chattingListViewer.SetScrollToEnd();
		}

		private void ActivateRequestBattle()
		{
			_isRequestBattle = false;
		}

		private void ResponseFriendShipBattle(HTTPResponse res, object[] param)
		{
		}

		/// <summary>
		/// Registers DonationRequest as the popup's action, so the chosen card flows into the
		/// register request.
		/// </summary>
		private void OpenDonationPopup()
		{
			DonationSelectPopup popup = PopupBase.GetPopup<DonationSelectPopup>(UIPopupNo.kDonationPopup);
			popup.SetDonationAction(DonationRequest);
			popup.OpenPopup(false, true, true);
		}

		#endregion

		#region FixedChat

		/// <summary>
		/// Delegates to FixedChatPopup, whose send and cheat actions were bound in Initialize.
		/// </summary>
		public void OpenFixedChatPopup()
		{
			_fixedChatPopup.OpenFixedChatTabs();
		}

		#endregion FixedChat

		/// <summary>
		/// Scrolls the current list to the end; UpdateChangedChat hides the new-chat button on a
		/// later poll once no newer sequence has arrived.
		/// </summary>
		private void AlertNewChatButtonClick()
		{
			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if(chatUIPart == null) { return; }
			chatUIPart.chattingListViewer.SetScrollToEnd();
		}

		#region Button click Event

		/// <summary>
		/// Logs and ignores the click when the panel tween is missing; otherwise it opens or closes
		/// based on _isChattingOpen.
		/// </summary>
		private void ActivateButtonClickAction()
        {
            if (_chattingUITween == null)
            {
                QUADABEX.Debug.LogError("[ChattingView] ActivateButtonClickAction, _chattingUITween is Null");
                return;
            }

            // Chatting Open, Close 상황에 따른 처리.
            if (!_isChattingOpen)
            {
                OpenChattingView();
            }
            else
            {
                CloseChattingView();
            }
        }

		/// <summary>
		/// Registered on the panel tween's finish. After a reverse play with the UI disabled, it
		/// deactivates the GameObject and so completes the hide that SetChattingUIActive deferred;
		/// after a forward play the open flag keeps it from acting.
		/// </summary>
		private void ChattingUITweenFinished()
		{
			if (!_isChattingOpen && _disableChattingUI)
			{
				gameObject.SetActive(false);
			}
		}

		private void ClickEnterChatButton()
        {
        }

		/// <summary>
		/// The input is cleared before validation, so the text is gone even when rejected. Empty
		/// input gets toast 446, and when cheats are on a recognised cheat code is run through
		/// CheatManager.
		/// </summary>
		private void ClickApplyChatButton()
        {
			string chattingMessage = _chatInput.value;
			_chatInput.value = string.Empty;

			if(string.IsNullOrEmpty(chattingMessage))
			{
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(446), 0.75f, 0.0f);
				return;
			}

			if (GSingleton<PJConfigHandler>.instance.IsCheatOn() && GSingleton<CheatManager>.instance.IsCheatCode(chattingMessage))
			{
				GSingleton<CheatManager>.instance.UseCheatCode(chattingMessage);
				return;
			}
		}
		#endregion Button Click Event

		#region Func

		/// <summary>
		/// Used by the fixed chat popup. It sends to the current target only if a part exists for
		/// it, then scrolls that part's list to the end.
		/// </summary>
		private void SendChat(string chatMessage)
		{
			// 채팅이 불가능한 상태에서는 보낼수 없다.
			ChatUIPart chatUIPart = GetChatUIPart(_currentChatTarget);
			if (chatUIPart == null) { return; }
			
			MonoSingleton<MessageServerManager>.instance.SendChat(_currentChatTarget, chatMessage);
			chatUIPart.chattingListViewer.SetScrollToEnd();
		}
		#endregion

		#region Chatting Lock

		/// <summary>
		/// Locking deactivates the GameObject; unlocking reactivates it only if SetChattingUIActive
		/// has not disabled the UI.
		/// </summary>
		public void SetChattingLock(bool isLock)
		{
			_isChattingLock = isLock;

			if(_isChattingLock)
			{
				gameObject.SetActive(false);
			}
			else if(!_disableChattingUI)
			{
				gameObject.SetActive(true);
			}
		}

		#endregion

		#region Cheat

		/// <summary>
		/// Called by the fixed chat popup; the refresh that follows shows the raw input when
		/// PJConfigHandler cheats are on.
		/// </summary>
		private void SetCheatEnterActive()
		{
			_isCheatEnterActive = true;
			RefreshChatView(_currentChatTarget);
			MonoSingleton<ToastMessage>.instance.SetMessage("[System] Activate cheat!", 0.75f, 0);
		}

		#endregion

		// Local Push Case
		private void OnApplicationPause(bool paused)
		{
			// Only the transition into pause matters; resuming returns at once.
			if (!paused)
			{
				return;
			}

			if (_nextDonationTime == null)  return;
			
			// While the cooldown is still running, local push 9 is removed; once it has passed,
			// push 9 is added.
			if (!GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, (DateTime) _nextDonationTime))
			{
				MonoSingleton<LocalPushManager>.instance.RemovePushAlarmData(9);
			}
			else
			{
				FENNODEXUtil.AddLocalPushData(9);
			}
		}
    }  
}
