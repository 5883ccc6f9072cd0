/*
 * Runs the lobby screen: OnInitialize finds UI objects in the part hierarchy by integer child
 * keys, wires click handlers and wraps battle mode entries in BattleButton objects. OpenView
 * reloads the daily gold limit record. OpenViewWithSetUI then applies tutorial gating, new marks,
 * the booster animation and any world-open popups, and leaves the battle page closed through the
 * BattlePageOpen toggle. A static per-user InGameWealthData map outlives each instance: a normal
 * battle start stores gold and tile points, the next OnInitialize compares them, and UpdateFixedUI
 * animates the gains. Speech bubbles run as a self-restarting coroutine over a list rebuilt
 * whenever bubbles are switched on.
 */
namespace FENNODEX {
	public class ContentsMainView : QUADABEX.ContentsUIBase {
		/// <summary>
		/// Static, so entries outlive any one view instance. It is keyed by user number, so each
		/// signed-in user keeps a separate gold and tile snapshot. Entries are added only by
		/// SetUserInGameWealthDataDictionary when a normal battle starts, and OnInitialize compares
		/// against them later.
		/// </summary>
		private static System.Collections.Generic.Dictionary<ulong, ContentsMainView.InGameWealthData> _userInGameWealthDataDictionary = new System.Collections.Generic.Dictionary<ulong, ContentsMainView.InGameWealthData>();

		/// <summary>
		/// Table number of the bubble that SpecificSpeechBubbleSequence shows; -1 means none, and
		/// that coroutine sets it back to -1 when it finishes.
		/// </summary>
		private int _specificSpeechDataNo = (int)-1;

		/// <summary>
		/// Position in _waitSpeechBubbleList of the next bubble to play. SetWaitSpeechBubble resets
		/// it to 0, and both bubble sequences wrap it to 0 after the last entry.
		/// </summary>
		private int _waitSpeechDataIdx = (int)-1;

		/// <summary>
		/// OnInitialize fills this with the new-mark objects of the watch game, ranking, social and
		/// event quest buttons only. SetTopRightMenuNewIcon indexes it directly, so passing
		/// kHelpButton or kOptionButton there would throw KeyNotFoundException.
		/// </summary>
		private System.Collections.Generic.Dictionary<ContentsMainView.TopRight, UnityEngine.GameObject> _topRightMenuNewMarkObjectDictionary = new System.Collections.Generic.Dictionary<ContentsMainView.TopRight, UnityEngine.GameObject>();

		/// <summary>
		/// OnInitialize fills this with one new-mark object per Bottom value. SetBottomMenuNewIcon
		/// looks entries up by key, so every key it is given must be present.
		/// </summary>
		private System.Collections.Generic.Dictionary<ContentsMainView.Bottom, UnityEngine.GameObject> _bottomMenuNewMarkObjectDictionary = new System.Collections.Generic.Dictionary<ContentsMainView.Bottom, UnityEngine.GameObject>();

		private const string BOOSTER_PACK_PREFAB_PATH = "ListItem/BoosterPackItem";

		/// <summary>
		/// Index 0 of each per-speaker list in TableContentsExplanationData drives _finnSpeech and
		/// index 1 drives _jakeSpeech. These two values name those positions, though the sequences
		/// below index with literal 0 and 1.
		/// </summary>
		private const int FINN_SPEECH = 0;

		private const int JAKE_SPEECH = 1;

		/// <summary>
		/// Full threshold for booster packs. CheckForStartBattle adds the open ad slots to it,
		/// while the LobbyWaitingBoosterFull bubble compares the plain pack count against this
		/// value alone.
		/// </summary>
		private const int MAX_BOOSTER_PACK_SLOT = 4;

		/// <summary>
		/// Seconds, used by SetBoosterPackState. The battle-get part shows for this long, then the
		/// get-complete part shows for BOOSTER_PACK_GET_COMPLETE_ACTION_TIME, 0.8 seconds in all.
		/// </summary>
		private const float BOOSTER_PACK_BATTLE_GET_ACTION_TIME = 0.4f;

		private const float BOOSTER_PACK_ATTENDANCE_GET_ACTION_TIME = 0.4f;

		private const float BOOSTER_PACK_GET_COMPLETE_ACTION_TIME = 0.4f;

		private const string MAP_CHANGE_SOUND = "map_change_sound";

		/// <summary>
		/// Name given to the wealth directing pool in OnInitialize, together with the two counts
		/// below.
		/// </summary>
		private const string DIRECTING_OBJECT_NAME = "TileGainWealthUIDirectingObject";

		private const int DEFAULT_CREATE_UI_DIRECTING_OBJECT = 27;

		private const int DEFAULT_CREATE_UI_DELTA_VALUE_DIRECTING_OBJECT = 1;

		/// <summary>
		/// Hidden at initialize and turned on again through Activate each time the view opens.
		/// </summary>
		private DailyRewardBuff _dailyRewardBuff;

		private UnityEngine.GameObject _lobbyBlurBG;

		private UIButton _lobbyCharacterAttackMotionButton;

		private UIButton _battleUIOpenBtn;

		private UIPanel _battleCommon;

		private UIButton _revisionModeBtn;

		private UnityEngine.GameObject _revisionModeCheck;

		private UIButton _kingdomButton;

		private UIButton _deckSettingButton;

		private UIButton _achievementMenuButton;

		private UIButton _helpButton;

		private UIButton _watchGameButton;

		private UIButton _rankingMenuButton;

		private UIButton _socialButton;

		private UIButton _optionButton;

		private UIButton _eventQuestBtn;

		private UnityEngine.GameObject _eventQuestNewMark;

		private UnityEngine.GameObject _watchGameNewMark;

		private UnityEngine.GameObject _rankingNewMark;

		private UnityEngine.GameObject _achievementNewMark;

		private UnityEngine.GameObject _shopNewMark;

		private UnityEngine.GameObject _socialNewMark;

		private UnityEngine.GameObject _battleNewMark;

		private UnityEngine.GameObject _deckNewMark;

		private UnityEngine.GameObject _kingdomNewMark;

		private System.Collections.Generic.Dictionary<ContentsMainView.BoosterPackBtnActionPart, UnityEngine.GameObject> _boosterPackActionObtList;

		private UIButton _shopButton;

		private UILabel _finnSpeech;

		private UILabel _jakeSpeech;

		private System.Collections.Generic.List<QUADABEX.TableContentsExplanationData> _waitSpeechBubbleList;

		/// <summary>
		/// True while the battle mode panel is shown. BattlePageOpen flips it. SetWaitSpeechBubble,
		/// the tutorial cases and CloseBattlePage read it to pick bubbles or to decide whether a
		/// toggle opens or closes the panel.
		/// </summary>
		private bool _isOpenBattleMode;

		private UnityEngine.GameObject _battleModeParent;

		private PlayTweenWhenEnable _battleModeParentPlayTweenWhenEnable;

		private ContentsMainView.BattleButton _normalBattleButton;

		private ContentsMainView.BattleButton _plunderBattleButton;

		private ContentsMainView.BattleButton _practiceBattleButton;

		private ContentsMainView.BattleButton _teamBattleButton;

		private ContentsMainView.BattleButton _storyBattleButton;

		private UISprite _battleModeIpLogo;

		private UILabel _worldText;

		private TrophyUIComponent _trophyUIComponent;

		private UIButton _battleModeTransCloseButton;

		private UIButton _boosterPackPageOpenButton;

		private BoosterPackPage _boosterPackPage;

		private UIButton _mapInfoOpenButton;

		private MapInfoPage _mapInfoPage;

		private UIButton _miniGameButton;

		/// <summary>
		/// Child objects of the mini game button, keyed by their integer child key.
		/// ActiveMiniGameButton and MiniGameButtonClick treat these keys as card table numbers.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, UnityEngine.GameObject> _miniGameButtonDictionary;

		private UnityEngine.Transform _tileDirectingDestinationTransform;

		private GainWealthUIDirectingPoolComponent _gainWealthUIDirectingPoolComponent;

		/// <summary>
		/// Current plunder event, read once in OnInitialize. When it is null, BattlePageOpen locks
		/// the plunder button and SetBattleNewIcon leaves the battle mark off.
		/// </summary>
		private EventData _plunderData;

		private QUADABEX.TableStageControlData _plunderBattleData;

		/// <summary>
		/// Holds Ladder until BattlePageOpen first runs; after that it holds the event's plunder
		/// mode or NONE. PlunderBattleLockButtonClick reads Ladder as PlunderNormal for its tier
		/// lookup.
		/// </summary>
		private QUADABEX.BattleModeType _plunderBattleMode = QUADABEX.BattleModeType.Ladder;

		/// <summary>
		/// Refreshed on each OpenView. Null means there is no daily gold record, and
		/// CheckForStartBattle then skips the daily gold warning.
		/// </summary>
		private ShopItemLimitData _shopItemLimitData;

		/// <summary>
		/// Read once at initialize from the shop table; CheckForStartBattle compares the record's
		/// count against it.
		/// </summary>
		private int _dailyGoldLimitCount;

		/// <summary>
		/// Assigned only when _shopItemLimitData is not null. Until the server time passes it, a
		/// reached daily gold limit still triggers the warning.
		/// </summary>
		private System.DateTime _dailyGoldResetTime;

		/// <summary>
		/// Set in OnInitialize when the stored snapshot differs from the current gold or tile
		/// points. UpdateFixedUI consumes it once and clears it.
		/// </summary>
		private bool _isShowInGameWealthDirection;
		public ContentsMainView( )
		{
		}

		/// <summary>
		/// Must run before OpenView, because every field that later methods dereference is looked
		/// up here. Child dictionaries from TREE.GetChildList are indexed with fixed integer keys,
		/// so a prefab missing a key throws KeyNotFoundException here rather than later.
		/// </summary>
		protected override void OnInitialize( )
		{
			// 200, 300, 400 and 450 are the values of Parts.kTopRight, kBottomLeft, kBottomRight
			// and kBottom. childList5 and childList6 are reused below for nested lookups.
			System.Collections.Generic.Dictionary<int,UnityEngine.GameObject> childList = TREE.GetChildList<UnityEngine.GameObject>(this.parts[200]);
			System.Collections.Generic.Dictionary<int,UnityEngine.GameObject> childList2 = TREE.GetChildList<UnityEngine.GameObject>(this.parts[300]);
			System.Collections.Generic.Dictionary<int,UnityEngine.GameObject> childList3 = TREE.GetChildList<UnityEngine.GameObject>(this.parts[400]);
			System.Collections.Generic.Dictionary<int,UnityEngine.GameObject> childList4 = TREE.GetChildList<UnityEngine.GameObject>(this.parts[450]);
			System.Collections.Generic.Dictionary<int,UnityEngine.GameObject> childList5 = null;
			System.Collections.Generic.Dictionary<int,UnityEngine.GameObject> childList6 = null;
			this._dailyRewardBuff = this.GetPart<DailyRewardBuff>(ContentsMainView.Parts.kDailyRewardBuff);
			this._dailyRewardBuff.gameObject.SetActive(false);
			// Adds the pool component at runtime to parts[3000], which is
			// Parts.kTileDirectingObjectPool, and moves its object to the layer named Popup
			// through SetLayerComponent.
			this._gainWealthUIDirectingPoolComponent = this.parts[3000].AddComponent<GainWealthUIDirectingPoolComponent>();
			this._gainWealthUIDirectingPoolComponent.Initialize(ContentsMainView.DIRECTING_OBJECT_NAME, ContentsMainView.DEFAULT_CREATE_UI_DIRECTING_OBJECT, ContentsMainView.DEFAULT_CREATE_UI_DELTA_VALUE_DIRECTING_OBJECT);
			SetLayerComponent setLayerComponent = this._gainWealthUIDirectingPoolComponent.gameObject.AddComponent<SetLayerComponent>();
			setLayerComponent.SetLayer("Popup");
			// parts[9999] is Parts.kLobbyBlurMode; the blur background and the blur camera both
			// start switched off.
			this._lobbyBlurBG = this.parts[9999];
			this._lobbyBlurBG.SetActive(false);
			QUADABEX.MonoSingleton<LobbyMain>.instance.SetActiveBlurCamera(false);
			this._lobbyCharacterAttackMotionButton = this.parts[1].GetComponent<UIButton>();
			EventDelegate.Add(this._lobbyCharacterAttackMotionButton.onClick, new EventDelegate.Callback(this.AttackMotionButtonClick));
			// childList3[1] is BottomRight.kCommonObj. Its children 2, 3, 11 and 12 follow
			// BattleModeInfoParts: open button, battle new mark, revision button and revision
			// check.
			this._battleCommon = childList3[1].GetComponent<UIPanel>();
			childList5 = TREE.GetChildList<UnityEngine.GameObject>(this._battleCommon.gameObject);
			this._battleUIOpenBtn = childList5[2].GetComponent<UIButton>();
			EventDelegate.Add(this._battleUIOpenBtn.onClick, new EventDelegate.Callback(this.BattlePageOpen));
			this._battleNewMark = childList5[3];
			this._revisionModeBtn = childList5[11].GetComponent<UIButton>();
			EventDelegate.Add(this._revisionModeBtn.onClick, new EventDelegate.Callback(this.RevisionModeBtnClick));
			this._revisionModeCheck = childList5[12];
			// parts[20] is Parts.kBattleModeTrans. Its tween is initialized and its child list is
			// read before it is deactivated, so the panel starts hidden and BattlePageOpen shows
			// it later.
			this._battleModeParent = this.parts[20];
			this._battleModeParentPlayTweenWhenEnable = this._battleModeParent.GetComponent<PlayTweenWhenEnable>();
			this._battleModeParentPlayTweenWhenEnable.Initialize();
			System.Collections.Generic.Dictionary<int,UnityEngine.GameObject> childList7 = TREE.GetChildList<UnityEngine.GameObject>(this._battleModeParent);
			this._battleModeParent.SetActive(false);
			// Child keys follow BattleModeTransParts: 21 normal, 22 practice, 23 plunder, 24 team,
			// 25 story. The normal button gets no lock action, so a click on its lock child does
			// nothing.
			this._normalBattleButton = new ContentsMainView.BattleButton(childList7[21]);
			this._normalBattleButton.SetButtonAction(new System.Action(this.BattleStartButtonClick));
			this._plunderBattleButton = new ContentsMainView.BattleButton(childList7[23]);
			this._plunderBattleButton.SetButtonAction(new System.Action(this.PlunderBattleStartButtonClick));
			this._plunderBattleButton.SetLockButtonAction(new System.Action(this.PlunderBattleLockButtonClick));
			this._practiceBattleButton = new ContentsMainView.BattleButton(childList7[22]);
			this._practiceBattleButton.SetButtonAction(new System.Action(this.PracticeBattleStartButtonClick));
			this._practiceBattleButton.SetLockButtonAction(new System.Action(this.PracticeBattleLockButtonClick));
			this._teamBattleButton = new ContentsMainView.BattleButton(childList7[24]);
			this._teamBattleButton.SetButtonAction(new System.Action(this.TeamBattleStartButtonClick));
			// Team and story start locked with the same label, and both their start and lock
			// handlers only show a toast.
			this._teamBattleButton.SetLock(true);
			this._teamBattleButton.SetLockButtonLabel(QUADABEX.TableUIString.GetUIString(527));
			this._teamBattleButton.SetLockButtonAction(new System.Action(this.TeamBattleLockButtonClick));
			this._storyBattleButton = new ContentsMainView.BattleButton(childList7[25]);
			this._storyBattleButton.SetButtonAction(new System.Action(this.StoryBattleStartButtonClick));
			this._storyBattleButton.SetLock(true);
			this._storyBattleButton.SetLockButtonLabel(QUADABEX.TableUIString.GetUIString(527));
			this._storyBattleButton.SetLockButtonAction(new System.Action(this.StoryBattleLockButtonClick));
			// childList5 is reused for the info block under key 31; its children 1 to 3 follow
			// BattleModePageInfoTransParts.
			childList5 = TREE.GetChildList<UnityEngine.GameObject>(childList7[31]);
			this._battleModeIpLogo = childList5[1].GetComponent<UISprite>();
			this._worldText = childList5[2].GetComponent<UILabel>();
			this._trophyUIComponent = childList5[3].GetComponent<TrophyUIComponent>();
			this._trophyUIComponent.Initialize();
			this._battleModeTransCloseButton = childList7[99].GetComponentInChildren<UIButton>();
			EventDelegate.Add(this._battleModeTransCloseButton.onClick, new EventDelegate.Callback(this.CloseBattlePage));
			// Bottom bar children 1 to 4 follow the Bottom enum. Each of these buttons needs a
			// child named NewMark; otherwise Transform.Find returns null and the .gameObject
			// access throws.
			this._deckSettingButton = childList4[1].GetComponent<UIButton>();
			this._kingdomButton = childList4[2].GetComponent<UIButton>();
			this._achievementMenuButton = childList4[3].GetComponent<UIButton>();
			this._shopButton = childList4[4].GetComponent<UIButton>();
			this._deckNewMark = this._deckSettingButton.transform.Find("NewMark").gameObject;
			this._kingdomNewMark = this._kingdomButton.transform.Find("NewMark").gameObject;
			this._achievementNewMark = this._achievementMenuButton.transform.Find("NewMark").gameObject;
			this._shopNewMark = this._shopButton.transform.Find("NewMark").gameObject;
			this._bottomMenuNewMarkObjectDictionary.Add(ContentsMainView.Bottom.kDeckSettingButton, this._deckNewMark);
			this._bottomMenuNewMarkObjectDictionary.Add(ContentsMainView.Bottom.kKingdomButton, this._kingdomNewMark);
			// The achievement menu's mark is stored under Bottom.kQuestButton, which
			// CheckBottomMenuNewIcon tests with achievement quests.
			this._bottomMenuNewMarkObjectDictionary.Add(ContentsMainView.Bottom.kQuestButton, this._achievementNewMark);
			this._bottomMenuNewMarkObjectDictionary.Add(ContentsMainView.Bottom.kShopButton, this._shopNewMark);
			// Top-right children 0 to 5 follow the TopRight enum order; the help and option
			// buttons get no new mark entry.
			this._helpButton = childList[0].GetComponent<UIButton>();
			this._watchGameButton = childList[1].GetComponent<UIButton>();
			this._rankingMenuButton = childList[2].GetComponent<UIButton>();
			this._socialButton = childList[3].GetComponent<UIButton>();
			this._optionButton = childList[4].GetComponent<UIButton>();
			this._eventQuestBtn = childList[5].GetComponent<UIButton>();
			this._eventQuestNewMark = this._eventQuestBtn.transform.Find("NewMark").gameObject;
			this._watchGameNewMark = this._watchGameButton.transform.Find("NewMark").gameObject;
			this._rankingNewMark = this._rankingMenuButton.transform.Find("NewMark").gameObject;
			this._socialNewMark = this._socialButton.transform.Find("NewMark").gameObject;
			this._topRightMenuNewMarkObjectDictionary.Add(ContentsMainView.TopRight.kWatchGameButton, this._watchGameNewMark);
			this._topRightMenuNewMarkObjectDictionary.Add(ContentsMainView.TopRight.kRainkingInfoButton, this._rankingNewMark);
			this._topRightMenuNewMarkObjectDictionary.Add(ContentsMainView.TopRight.kSocialButton, this._socialNewMark);
			this._topRightMenuNewMarkObjectDictionary.Add(ContentsMainView.TopRight.kEventQuestButton, this._eventQuestNewMark);
			this._finnSpeech = this.GetPart<UILabel>(ContentsMainView.Parts.kFinnSpeechBubble);
			this._jakeSpeech = this.GetPart<UILabel>(ContentsMainView.Parts.kJakeSpeechBubble);
			this._finnSpeech.gameObject.SetActive(false);
			this._jakeSpeech.gameObject.SetActive(false);
			this._waitSpeechBubbleList = new System.Collections.Generic.List<QUADABEX.TableContentsExplanationData>();
			EventDelegate eventDelegate = null;
			EventDelegate.Add(this._kingdomButton.onClick, new EventDelegate.Callback(this.KingdomButtonClick));

			eventDelegate = UI.MakeEventDelegate(this, "OpenContentsView", new string[] {
				System.Convert.ToString( QUADABEX.UIViewNo.kDeckView )
			});

			EventDelegate.Add(this._deckSettingButton.onClick, eventDelegate);
			EventDelegate.Add(this._optionButton.onClick, new EventDelegate.Callback(this.OpenOptionPopup));
			EventDelegate.Add(this._eventQuestBtn.onClick, new EventDelegate.Callback(this.OpenEventPopup));

			eventDelegate = UI.MakeEventDelegate(this, "OpenPopup", new string[] {
				System.Convert.ToString( QUADABEX.UIPopupNo.kHelpPopup )
			});

			EventDelegate.Add(this._helpButton.onClick, eventDelegate);
			EventDelegate.Add(this._watchGameButton.onClick, new EventDelegate.Callback(this.OpenRecordRoom));
			EventDelegate.Add(this._rankingMenuButton.onClick, new EventDelegate.Callback(this.RankingButtonClick));

			eventDelegate = UI.MakeEventDelegate(this, "OpenContentsView", new string[] {
				System.Convert.ToString( QUADABEX.UIViewNo.kAchievementsView )
			});

			EventDelegate.Add(this._achievementMenuButton.onClick, eventDelegate);

			eventDelegate = UI.MakeEventDelegate(this, "OpenPopup", new string[] {
				System.Convert.ToString( QUADABEX.UIPopupNo.kSocialPopup )
			});

			EventDelegate.Add(this._socialButton.onClick, eventDelegate);
			EventDelegate.Add(this._shopButton.onClick, new EventDelegate.Callback(this.ShopButtonClick));
			// Bottom-left children 5 and 6 follow BottomLeft: the booster page button, and the
			// object whose position is the tile animation target. The booster button's own
			// children 1 to 5 map to BoosterPackBtnActionPart in order.
			this._boosterPackPageOpenButton = childList2[5].GetComponent<UIButton>();
			EventDelegate.Add(this._boosterPackPageOpenButton.onClick, new EventDelegate.Callback(this.OpenBoosterPage));
			childList6 = TREE.GetChildList<UnityEngine.GameObject>(this._boosterPackPageOpenButton.gameObject);
			this._boosterPackActionObtList = new System.Collections.Generic.Dictionary<ContentsMainView.BoosterPackBtnActionPart,UnityEngine.GameObject>();
			this._boosterPackActionObtList.Add(ContentsMainView.BoosterPackBtnActionPart.Empty, childList6[1]);
			this._boosterPackActionObtList.Add(ContentsMainView.BoosterPackBtnActionPart.GetCompleteAction, childList6[2]);
			this._boosterPackActionObtList.Add(ContentsMainView.BoosterPackBtnActionPart.HasOpenAction, childList6[3]);
			this._boosterPackActionObtList.Add(ContentsMainView.BoosterPackBtnActionPart.BattleGetAction, childList6[4]);
			this._boosterPackActionObtList.Add(ContentsMainView.BoosterPackBtnActionPart.AttendanceGetAction, childList6[5]);
			this._boosterPackPage = this.parts[7].GetComponent<BoosterPackPage>();
			this._mapInfoOpenButton = this.parts[51].GetComponent<UIButton>();
			EventDelegate.Add(this._mapInfoOpenButton.onClick, new EventDelegate.Callback(this.OpenMapInfoPage));
			this._mapInfoPage = this.parts[500].GetComponent<MapInfoPage>();
			// MapInfoPage receives RefreshLobbyData and MapInfoCloseAction as its two callbacks.
			this._mapInfoPage.Initialize(new System.Action(this.RefreshLobbyData), new System.Action(this.MapInfoCloseAction));
			this._miniGameButton = this.GetPart<UIButton>(ContentsMainView.Parts.kMiniGameButton);
			EventDelegate.Add(this._miniGameButton.onClick, new EventDelegate.Callback(this.MiniGameButtonClick));
			// The keys of this child list must equal card table numbers, since
			// ActiveMiniGameButton matches them against the lobby's current card.
			this._miniGameButtonDictionary = TREE.GetChildList<UnityEngine.GameObject>(this._miniGameButton.gameObject);
			this._tileDirectingDestinationTransform = childList2[6].transform;
			// The plunder event and the daily gold limit are read once here, not on each OpenView.
			this._plunderData = GSingleton<StorageEvent>.instance.plunderContents.GetCurrentPlunderBattleMode();
			this._dailyGoldLimitCount = QUADABEX.TableShopItem.GetAbleToGainCount(QUADABEX.PJConst.DAILY_GOLD_REWARD_DATA);
			ulong userNo = GSingleton<StorageUser>.instance.userNo;
			ulong gold = GSingleton<StorageUser>.instance.gold;
			int tilePoint = GSingleton<StorageUser>.instance.tilePoint;
			// A snapshot exists only if this user started a normal battle earlier. UpdateData
			// moves the stored values into the previous slots and reports any change. For example,
			// a snapshot of 1000 gold and 5 tiles against current values of 1250 and 8 returns
			// true, and UpdateFixedUI later shows gains of 250 and 3.
			if (ContentsMainView._userInGameWealthDataDictionary.ContainsKey(userNo)) {
				ContentsMainView.InGameWealthData inGameWealthData = ContentsMainView._userInGameWealthDataDictionary[userNo];
				this._isShowInGameWealthDirection = inGameWealthData.UpdateData( gold, tilePoint );
			}
		}

		/// <summary>
		/// Loads the daily gold limit record before the UI setup so that CheckForStartBattle sees
		/// current data. The reset time arrives as a Unix time and is stored as a DateTime.
		/// </summary>
		public override void OpenView( )
		{
			this.UpdateLobbyBGM();
			this._shopItemLimitData = GSingleton<StorageUser>.instance.GetShopItemLimitData(QUADABEX.PJConst.DAILY_GOLD_REWARD_DATA);
			if (this._shopItemLimitData != null) {
				this._dailyGoldResetTime = Util.ConvertUnixTimeToDateTime( this._shopItemLimitData.resetTime );
			}
			this.OpenViewWithSetUI();
		}

		/// <summary>
		/// StopAllCoroutines ends the speech bubble loop, which restarts itself, and the booster
		/// animation, which is restarted by name.
		/// </summary>
		public override void CloseView( )
		{
			base.CloseView();
			base.StopAllCoroutines();
		}

		/// <summary>
		/// Order matters here. Tutorial gating, new marks and bubble setup run first. A pending
		/// world-open popup defers UpdateFixedUI until it closes. The final toggle leaves the
		/// battle page closed.
		/// </summary>
		private void OpenViewWithSetUI( )
		{
			base.OpenView();
			QUADABEX.MonoSingleton<FixedUI>.instance.SetDisplayMode(FixedUI.FixedUIDisplayMode.kNormal);
			this._dailyRewardBuff.Activate();
			// The revision check mirrors the stored flag, which RevisionModeBtnClick toggles and
			// BattlePageOpen clears when a plunder event is set up.
			this._revisionModeCheck.SetActive(GSingleton<StorageBattle>.instance.isRevisionMode);
			this.SetWaitSpeechBubble();
			this.ShowTutorialMainView(0);
			// Rebuilds the lobby scenery when the map info page's tier differs from the tier
			// LobbyMain shows. RefreshLobbyData below makes the same comparison and also plays the
			// map change sound.
			QUADABEX.LadderTier currentInfoTier = this._mapInfoPage.currentInfoTier;
			if (currentInfoTier != QUADABEX.MonoSingleton<LobbyMain>.instance.curTier) {
				QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyPrefab(currentInfoTier);
			}
			this.SetTopRightMenuNewIcon(ContentsMainView.TopRight.kWatchGameButton, ContentsMainView.TopRight.kEventQuestButton);
			this.SetBottomMenuNewIcon(ContentsMainView.Bottom.kDeckSettingButton, ContentsMainView.Bottom.kKingdomButton, ContentsMainView.Bottom.kQuestButton, ContentsMainView.Bottom.kShopButton);
			this.SetBattleNewIcon();
			// Stopping by name first keeps a single copy of the booster animation running, because
			// StopCoroutine(string) stops only coroutines started with the same string.
			base.StopCoroutine("SetBoosterPackState");
			base.StartCoroutine("SetBoosterPackState");
			// The max-tier flag is marked complete first so the popups show once. If the new tier
			// has a scenario prefab, the synopsis popup plays first and the world-open popup
			// follows when it closes; otherwise the world-open popup opens directly. Either way,
			// WorldOpenPopupCloseAction runs UpdateFixedUI afterwards, so the wealth animation
			// waits for the popups.
			if (GSingleton<StorageUser>.instance.userData.isChangeMaxTier) {
				GSingleton<StorageUser>.instance.userData.SetChangedMaxTierComplete();
				QUADABEX.LadderTier maxTier = GSingleton<StorageUser>.instance.userData.maxTier;
				string synopsisPrefabName = string.Empty;
				QUADABEX.TableLadderTierData data = QUADABEX.TableLadderTier.GetData( System.Convert.ToInt32( maxTier ) );
				if (data != null && FENNODEXUtil.HasStringValue( data.scenarioPrefab )) {
					synopsisPrefabName = data.scenarioPrefab;
				}
				if (!string.IsNullOrEmpty( synopsisPrefabName )) {
					SynopsisPlayPopup synopsisPlayPopup = QUADABEX.PopupBase.GetPopup<SynopsisPlayPopup>( QUADABEX.UIPopupNo.kSynopsisPlayPopup );
					synopsisPlayPopup.SetDataWithOpenPopup( maxTier );
					synopsisPlayPopup.SetCloseAfterFunc(delegate {
						WorldOpenPopup worldOpenPopup = QUADABEX.PopupBase.GetPopup<WorldOpenPopup>( QUADABEX.UIPopupNo.kWorldOpenPopup );
						worldOpenPopup.OpenDefaultPopup();
						worldOpenPopup.SetCloseAfterFunc( new EventDelegate.Callback( this.WorldOpenPopupCloseAction ) );
					});
				} else {
					WorldOpenPopup worldOpenPopup = QUADABEX.PopupBase.GetPopup<WorldOpenPopup>( QUADABEX.UIPopupNo.kWorldOpenPopup );
					worldOpenPopup.OpenDefaultPopup();
					worldOpenPopup.SetCloseAfterFunc( new EventDelegate.Callback( this.WorldOpenPopupCloseAction ) );
				}
			} else {
				this.UpdateFixedUI();
			}
			// Runs in both branches, so the lobby unit and map info page are set up even while a
			// popup is pending.
			this.RefreshLobbyData();
			this.ActiveMiniGameButton();
			// Forcing the flag to true and then toggling always ends with the battle page closed.
			// The flag becomes false, the panel is hidden through the reverse tween if it is
			// active, chat UI is shown and the bubbles are rebuilt.
			this._isOpenBattleMode = true;
			this.BattlePageOpen();
		}

		public void UpdateLobbyBGM( )
		{
			QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(FENNODEXUtil.GetLobbyBGMName(), true, 1f);
		}

		/// <summary>
		/// When the flag is set, plays gain animations instead of calling UpdateUIData. The flag is
		/// cleared even if this user has no snapshot.
		/// </summary>
		private void UpdateFixedUI( )
		{
			ulong userNo;
			ContentsMainView.InGameWealthData inGameWealthData;
			ulong goldGainDeltaValue = 0;
			if (this._isShowInGameWealthDirection) {
				userNo = GSingleton<StorageUser>.instance.userNo;
				if (ContentsMainView._userInGameWealthDataDictionary.ContainsKey( userNo )) {
					inGameWealthData = ContentsMainView._userInGameWealthDataDictionary[userNo];
					goldGainDeltaValue = inGameWealthData.GetGoldGainDeltaValue();
					if (goldGainDeltaValue > 0) {
						// Gold flies from Vector3.zero to the gold info bar's world position over
						// 0.7 seconds.
						QUADABEX.MonoSingleton<FixedUI>.instance.StartForceDirection(FixedUI.InfoType.kGold, QUADABEX.WealthType.Gold, goldGainDeltaValue, 0.7f, UnityEngine.Vector3.zero, QUADABEX.MonoSingleton<FixedUI>.instance.GetInfoBarWorldPosition(FixedUI.InfoType.kGold));
					}
					int tileGainDeltaValue = inGameWealthData.GetTileGainDeltaValue();
					if (tileGainDeltaValue > 0) {
						// Tile gains use the local pool, with 0.5 seconds of animation and 0.5
						// seconds spread across the pieces.
						this.SetTileDirecting(tileGainDeltaValue, 0.5f, 0.5f);
					}
				}
				this._isShowInGameWealthDirection = false;
			} else {
				QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUIData();
			}
		}

		/// <summary>
		/// Queues one delta item and gainTileValue tile pieces in the pool, each heading to
		/// _tileDirectingDestinationTransform. The only caller passes a positive value. totalTime
		/// is directingTime plus durationTime, and attachTime splits durationTime evenly across the
		/// pieces.
		/// </summary>
		private void SetTileDirecting(int gainTileValue, float directingTime, float durationTime)
		{
			// The vector named up is Vector3.left scaled by 0.35. The same vector is passed to the
			// delta item and to every piece.
			UnityEngine.Vector3 up = UnityEngine.Vector3.left * 0.35f;
			float totalTime = directingTime + durationTime;
			// The third argument grows with the gain: 2.5 for a gain of 5.
			this._gainWealthUIDirectingPoolComponent.SetUIDeltaDirectingData((ulong)gainTileValue, up, (float)gainTileValue * 0.5f, totalTime, 0f);
			// Each piece starts attachTime after the one before it. For a gain of 5 with 0.5 and
			// 0.5, the total is 1.0 and attachTime is 0.1, so pieces 0 to 4 get times 1.0, 0.9,
			// 0.8, 0.7 and 0.6.
			float attachTime = durationTime / (float)gainTileValue;
			UnityEngine.Vector3 Zero = UnityEngine.Vector3.zero;
			for (int i = 0; i < gainTileValue; i++) {
				Zero = UnityEngine.Vector3.zero;
				// The random offset is Vector3.up rotated by a random angle around Z, scaled by an
				// integer from Random.Range(-gain, gain). The upper bound is exclusive, and larger
				// gains scatter wider.
				Zero = UnityEngine.Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0f, 360f)) * UnityEngine.Vector3.up * (float)UnityEngine.Random.Range(-gainTileValue, gainTileValue);
				this._gainWealthUIDirectingPoolComponent.SetUIDirectingData("blueteam_tile", up, this._tileDirectingDestinationTransform.position, Zero, totalTime - attachTime * (float)i, attachTime);
			}
		}

		/// <summary>
		/// Called when the view opens, after the world-open popup closes, and by MapInfoPage. The
		/// lobby unit comes from PlayerPrefs under SAVE_UNIT plus the user number, and is 0 when
		/// nothing is saved.
		/// </summary>
		private void RefreshLobbyData( )
		{
			QUADABEX.LadderTier currentInfoTier = this._mapInfoPage.currentInfoTier;
			if (currentInfoTier != QUADABEX.MonoSingleton<LobbyMain>.instance.curTier) {
				QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyPrefab(currentInfoTier);
				QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", ContentsMainView.MAP_CHANGE_SOUND, false, 0f, 0, 1f);
			}
			int lobbyUnitNo = QUADABEX.PJPlayerPrefs.GetInt(QUADABEX.PJConst.SAVE_UNIT + GSingleton<StorageUser>.instance.userNo, 0);
			QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyUnit(lobbyUnitNo);
			this._mapInfoPage.SetUI();
		}

		/// <summary>
		/// Shows the root button only when LobbyMain's current card number is a key of
		/// _miniGameButtonDictionary, and then activates just the child with that key. With keys 10
		/// and 20 and card 20, child 20 turns on and child 10 off. For card 30 the root is hidden
		/// and the children keep their previous state.
		/// </summary>
		private void ActiveMiniGameButton( )
		{
			QUADABEX.TableCardData lobbyCurrentCardTableData = QUADABEX.MonoSingleton<LobbyMain>.instance.lobbyCurrentCardTableData;
			bool isActive = false;
			if (lobbyCurrentCardTableData != null) {
				int no = lobbyCurrentCardTableData.no;
				if (this._miniGameButtonDictionary.ContainsKey( no )) {
					isActive = true;
					System.Collections.IDictionaryEnumerator enumerator = this._miniGameButtonDictionary.GetEnumerator();
					int key;
					UnityEngine.GameObject gameObject;
					while (enumerator.MoveNext()) {
						key = System.Convert.ToInt32( enumerator.Key );
						gameObject = ( enumerator.Value as UnityEngine.GameObject );
						gameObject.SetActive( key == no );
					}
				}
			}
			this._miniGameButton.gameObject.SetActive( isActive );
		}

		/// <summary>
		/// Thresholds rise with tutorial progress, and each button appears once the table number
		/// reaches its value. At 2100, the achievement, shop, social and ranking buttons show.
		/// Help, event quest, watch game and kingdom stay hidden. Chat stays locked below 2600, and
		/// the info bar plus button shows from 1500.
		/// </summary>
		private void SetTutorialUI(int tutorialTableNo)
		{
			this._achievementMenuButton.gameObject.SetActive(tutorialTableNo >= 800);
			this._shopButton.gameObject.SetActive(tutorialTableNo >= 1500);
			this._socialButton.gameObject.SetActive(tutorialTableNo >= 2000);
			this._rankingMenuButton.gameObject.SetActive(tutorialTableNo >= 2100);
			this._helpButton.gameObject.SetActive(tutorialTableNo >= 2200);
			this._eventQuestBtn.gameObject.SetActive(tutorialTableNo >= 2220);
			this._watchGameButton.gameObject.SetActive(tutorialTableNo >= 2280);
			this._kingdomButton.gameObject.SetActive(tutorialTableNo >= 2600);
			QUADABEX.MonoSingleton<ChattingView>.instance.SetChattingLock(tutorialTableNo < 2600);
			QUADABEX.MonoSingleton<LobbyMain>.instance.SetTutorialUI(tutorialTableNo);
			QUADABEX.MonoSingleton<FixedUI>.instance.SetInfoBarPlusButtonActive(tutorialTableNo >= 1500);
		}

		/// <summary>
		/// Entry and re-entry point for the lobby tutorial. Returns at once while a tutorial is
		/// already playing, and 0 means use the current tutorial number. Three progress ranges
		/// redirect to the booster page, the deck view or the kingdom main view without starting
		/// anything here. Otherwise StartTutorial runs with this method as the section end action,
		/// so finishing a section calls back here with the next section's number.
		/// </summary>
		public void ShowTutorialMainView(int nextSectionTutorialTableNo = 0)
		{
			if (QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial) {
				return;
			}
			int tutorialTableNo = nextSectionTutorialTableNo;
			if (tutorialTableNo == 0) {
				tutorialTableNo = QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;
			}
			// SetTutorialUI runs before the redirects, so button visibility is updated on every
			// path past the early return.
			this.SetTutorialUI(tutorialTableNo);
			TableCustomDataManager.TutorialSectionTableNoData tableCustomData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
			int section5StartTableNo = tableCustomData.GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section5);
			TableCustomDataManager.TutorialSectionTableNoData tableCustomData2 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
			int section6StartTableNo = tableCustomData2.GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section6);
			// IsInclusiveValue is given the start numbers of sections 6 and 5; when it returns
			// true, the booster page opens instead of a tutorial starting.
			if (QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue( section6StartTableNo, section5StartTableNo )) {
				if (!this._boosterPackPage.isOpen) {
					this.OpenBoosterPage();
				}
				return;
			}
			if (QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue( 621, 609 )) {
				QUADABEX.ContentsUIBase.GetView(QUADABEX.UIViewNo.kDeckView).OpenView();
				return;
			}
			TableCustomDataManager.TutorialSectionTableNoData tableCustomData3 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
			int section27StartTableNo = tableCustomData3.GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section27);
			TableCustomDataManager.TutorialSectionTableNoData tableCustomData4 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
			int endPointTableNo = tableCustomData4.GetTutorialStartTableNo(QUADABEX.TutorialSkipType.EndPoint);
			if (QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue( endPointTableNo, section27StartTableNo )) {
				QUADABEX.ContentsUIBase.GetView<KingdomMainView>(QUADABEX.UIViewNo.kKingdomMainView).OpenViewWithSetData();
				return;
			}
			QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(tutorialTableNo, new TutorialProcessInfo.ProcessTutorialAddtionalAction(this.ProcessTutorialAddtionalAction), new TutorialProcessInfo.TutorialSectionEndAction(this.ShowTutorialMainView));
		}

		/// <summary>
		/// Per-step hook called by TutorialProcessInfo. Cases that call processFinishAction(false)
		/// and return hand control to another view or popup. Cases that break, and any table number
		/// not listed, fall through to processFinishAction(true) at the end.
		/// </summary>
		private void ProcessTutorialAddtionalAction(int tableNo, System.Action<bool> blockerSettingAction, System.Action<bool> processFinishAction)
		{
			switch (tableNo) {
			case 400: {
				processFinishAction(false);
				if (!this._boosterPackPage.isOpen) {
					this.OpenBoosterPage();
					return;
				}
				return;
			}
			case 600: {
				processFinishAction(false);
				QUADABEX.ContentsUIBase.GetView(QUADABEX.UIViewNo.kDeckView).OpenView();
				return;
			}
			case 623: {
				if (!this._isOpenBattleMode) {
					this.BattlePageOpen();
				}
				break;
			}
			case 624: {
				processFinishAction(false);
				this.BattleStartButtonClick();
				return;
			}
			case 800: {
				processFinishAction(false);
				QUADABEX.ContentsUIBase.GetView(QUADABEX.UIViewNo.kAchievementsView).OpenView();
				return;
			}
			case 1500: {
				processFinishAction(false);
				QUADABEX.ContentsUIBase.GetView(QUADABEX.UIViewNo.kShopView).OpenView();
				return;
			}
			case 1800: {
				processFinishAction(false);
				// The tutorial is re-entered only after the shop info request calls back.
				GSingleton<GameInfoNetManager>.instance.RequestShopInfo(delegate {
					this.ShowTutorialMainView( 0 );
				});
				return;
			}
			case 1850: {
				// Marks the max-tier change complete so OpenViewWithSetUI does not open the
				// world-open popup again for it.
				GSingleton<StorageUser>.instance.userData.SetChangedMaxTierComplete();
				WorldOpenPopup popup = QUADABEX.PopupBase.GetPopup<WorldOpenPopup>(QUADABEX.UIPopupNo.kWorldOpenPopup);
				popup.OpenPopup(false, true, true);
				break;
			}
			case 1852: {
				WorldOpenPopup worldOpenPopup = QUADABEX.PopupBase.GetPopup<WorldOpenPopup>(QUADABEX.UIPopupNo.kWorldOpenPopup);
				if (worldOpenPopup.isOpen) {
					worldOpenPopup.ClosePopup();
				}
				break;
			}
			case 1900: {
				if (!this._mapInfoPage.isOpen) {
					this.OpenMapInfoPage();
				}
				break;
			}
			// OpenMapInfoPage toggles, so calling it while the page is open closes it.
			case 1902: {
				if (this._mapInfoPage.isOpen) {
					this.OpenMapInfoPage();
				}
				break;
			}
			case 2000: {
				processFinishAction(false);
				SocialPopup socialPopup = QUADABEX.PopupBase.GetPopup<SocialPopup>(QUADABEX.UIPopupNo.kSocialPopup);
				socialPopup.OpenDefaultPopup();
				socialPopup.SetCloseAfterFunc(delegate {
					this.ShowTutorialMainView( 0 );
				});
				return;
			}
			case 2100: {
				processFinishAction(false);
				QUADABEX.ContentsUIBase.GetView<PlayerRankingInfoListView>(QUADABEX.UIViewNo.kPlayerRankingInfoListView).OpenViewWithSetData((System.Action)null);
				return;
			}
			case 2200: {
				processFinishAction(false);
				HelpPopup helpPopup = QUADABEX.PopupBase.GetPopup<HelpPopup>(QUADABEX.UIPopupNo.kHelpPopup);
				helpPopup.OpenDefaultPopup();
				// The tutorial resumes only if the help detail popup is open when the help popup
				// closes; the detail popup's close then calls back.
				helpPopup.SetCloseAfterFunc(delegate {
					HelpDetailPopup helpDetailPopup = QUADABEX.PopupBase.GetPopup<HelpDetailPopup>(QUADABEX.UIPopupNo.kHelpDetailPopup);
					if (helpDetailPopup.isOpen) {
						helpDetailPopup.SetCloseAfterFunc(delegate {
							this.ShowTutorialMainView( 0 );
						});
					}
				});
				return;
			}
			case 2220: {
				QUADABEX.PopupBase.GetPopup<EventPopup>(QUADABEX.UIPopupNo.kEventQuestPopup).OpenDefaultPopup();
				break;
			}
			case 2280: {
				processFinishAction(false);
				QUADABEX.ContentsUIBase.GetView(QUADABEX.UIViewNo.kRecordRoomView).OpenView();
				return;
			}
			case 2400: {
				if (!this._isOpenBattleMode) {
					this.BattlePageOpen();
				}
				break;
			}
			// BattlePageOpen toggles, so this case and the next one close an open battle page.
			case 2404: {
				if (this._isOpenBattleMode) {
					this.BattlePageOpen();
				}
				break;
			}
			case 2500: {
				if (this._isOpenBattleMode) {
					this.BattlePageOpen();
				}
				break;
			}
			case 2600: {
				processFinishAction(false);
				QUADABEX.ContentsUIBase.GetView(QUADABEX.UIViewNo.kKingdomView).OpenView();
				return;
			}}
			processFinishAction(true);
		}

		/// <summary>
		/// Toggles the map info page once the tier reaches Show1; below that, the button does
		/// nothing. Bubbles and the mini game button are hidden while the page is open and restored
		/// when it closes.
		/// </summary>
		private void OpenMapInfoPage( )
		{
			if (GSingleton<StorageUser>.instance.userData.tier < QUADABEX.LadderTier.Show1) {
				return;
			}
			if (this._mapInfoPage.isOpen) {
				this._mapInfoPage.ClosePage();
			} else {
				this._mapInfoPage.OpenPage();
			}
			this.SpeechBubbleOnOff( !this._mapInfoPage.isOpen );
			if (!this._mapInfoPage.isOpen) {
				this.ActiveMiniGameButton();
			} else {
				this._miniGameButton.gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// Close callback given to MapInfoPage, so bubbles and the mini game button come back
		/// however the page is closed.
		/// </summary>
		private void MapInfoCloseAction( )
		{
			this.SpeechBubbleOnOff( !this._mapInfoPage.isOpen );
			this.ActiveMiniGameButton();
		}

		/// <summary>
		/// Filled by DisplayProfilePicFriends from the Graph API response texture.
		/// </summary>
		public UnityEngine.Sprite _facebookFriendProfilePic
		{ get; set; }

		private void AuthCallback(Facebook.Unity.ILoginResult result)
		{
			if (!Facebook.Unity.FB.IsLoggedIn) {
				QUADABEX.Debug.Log("[FacebookLoginPlatform] AythCallback, User cancelled login");
			}
		}

		/// <summary>
		/// Cuts a 128 by 128 sprite from the texture's lower-left corner, with its pivot at (0,0).
		/// No sprite is made when the response carries no texture.
		/// </summary>
		private void DisplayProfilePicFriends(Facebook.Unity.IGraphResult result)
		{
			QUADABEX.Debug.LogWarning("Facebook Result Display");
			if (result.Texture != null) {
				this._facebookFriendProfilePic = UnityEngine.Sprite.Create(result.Texture, new UnityEngine.Rect( 0f, 0f, 128f, 128f ), default(UnityEngine.Vector2));
			}
		}

		/// <summary>
		/// Returns early for an empty link or for one whose query has no request_ids. new Uri
		/// throws UriFormatException for a malformed link.
		/// </summary>
		private void DeepLinkCallback(Facebook.Unity.IAppLinkResult result)
		{
			if (string.IsNullOrEmpty( result.Url )) {
				return;
			}
			System.Uri uri = new System.Uri(result.Url);
			int requestIdsIndex = uri.Query.IndexOf( "request_ids" );
			if (requestIdsIndex == -1) {
				return;
			}
		}

		/// <summary>
		/// Close button handler. It toggles only when the page is open, so it never opens it.
		/// </summary>
		private void CloseBattlePage( )
		{
			if (this._isOpenBattleMode) {
				this.BattlePageOpen();
			}
		}

		private void OpenOptionPopup( )
		{
			QUADABEX.PopupBase.GetPopup( GameOptionSettingPopup.currentOptionPopup ).OpenPopup( false, true, false );
		}

		/// <summary>
		/// The event quest mark is recomputed after the popup closes.
		/// </summary>
		private void OpenEventPopup( )
		{
			EventPopup eventPopup = QUADABEX.PopupBase.GetPopup<EventPopup>( QUADABEX.UIPopupNo.kEventQuestPopup );
			eventPopup.OpenDefaultPopup();
			eventPopup.SetCloseAfterFunc(delegate {
				this.SetTopRightMenuNewIcon( ContentsMainView.TopRight.kEventQuestButton );
			});
		}

		private void RankingButtonClick( )
		{
			QUADABEX.ContentsUIBase.GetView<PlayerRankingInfoListView>( QUADABEX.UIViewNo.kPlayerRankingInfoListView ).OpenViewWithSetData( (System.Action)null );
		}

		/// <summary>
		/// Opening the record room clears the new record flag and hides its mark at once.
		/// </summary>
		private void OpenRecordRoom( )
		{
			QUADABEX.ContentsUIBase.GetView( QUADABEX.UIViewNo.kRecordRoomView ).OpenView();
			GSingleton<StorageReplay>.instance.isNewRecord = false;
			this._watchGameNewMark.SetActive( false );
		}

		/// <summary>
		/// Clears the special pack flag and stores the server day under SHOP_ENTRANCE_DAY plus the
		/// user number. Only the day of the month is kept, so CheckBottomMenuNewIcon shows the shop
		/// mark again on any day whose number differs.
		/// </summary>
		private void ShopButtonClick( )
		{
			GSingleton<StorageShop>.instance.isNewSpecialItemPackExposed = false;
			QUADABEX.PJPlayerPrefs.SetInt(QUADABEX.PJConst.SHOP_ENTRANCE_DAY + GSingleton<StorageUser>.instance.userNo.ToString(), GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby).Day );
			QUADABEX.ContentsUIBase.GetView( QUADABEX.UIViewNo.kShopView ).OpenView();
		}

		/// <summary>
		/// Starts a login with read permissions when the user is not logged in, then sends the
		/// Graph request and the app link request right away without waiting for AuthCallback. The
		/// query asks for the user's own fields and up to 1000 friends and invitable friends, with
		/// names, ids and pictures.
		/// </summary>
		public void OpenSocialPage( )
		{
			if (!Facebook.Unity.FB.IsLoggedIn) {
				QUADABEX.Debug.LogWarning("OpenSocalPage");
				System.Collections.Generic.List<string> Permissions = new System.Collections.Generic.List<string>() {
					"public_profile",
					"email",
					"user_friends"
				};
				Facebook.Unity.FB.LogInWithReadPermissions(Permissions, new Facebook.Unity.FacebookDelegate<Facebook.Unity.ILoginResult>(this.AuthCallback));
			}
			string query = "/me?fields=id,email,first_name,last_name,picture,friends.limit(1000).fields(first_name,last_name,id,picture),invitable_friends.limit(1000).fields(first_name,last_name,id,picture)";
			Facebook.Unity.FB.API(query, Facebook.Unity.HttpMethod.GET, new Facebook.Unity.FacebookDelegate<Facebook.Unity.IGraphResult>(this.DisplayProfilePicFriends), null);
			Facebook.Unity.FB.GetAppLink(new Facebook.Unity.FacebookDelegate<Facebook.Unity.IAppLinkResult>(this.DeepLinkCallback));
		}

		/// <summary>
		/// Close callback of the world-open popup. BGM, lobby data and the deferred wealth
		/// animation all run only after the popup closes.
		/// </summary>
		private void WorldOpenPopupCloseAction( )
		{
			this.UpdateLobbyBGM();
			this.RefreshLobbyData();
			this.UpdateFixedUI();
		}

		/// <summary>
		/// Receives the enum name that OnInitialize produced with Convert.ToString. Empty input is
		/// ignored. Enum.Parse throws ArgumentException for a name that is not a UIViewNo value,
		/// and a null view is skipped.
		/// </summary>
		private void OpenContentsView(string viewNoString)
		{
			if (string.IsNullOrEmpty( viewNoString )) {
				return;
			}
			QUADABEX.UIViewNo viewNo = (QUADABEX.UIViewNo)System.Enum.Parse(typeof(QUADABEX.UIViewNo), viewNoString);
			QUADABEX.ContentsUIBase view = QUADABEX.ContentsUIBase.GetView( viewNo );
			if (view != null) {
				view.OpenView();
			}
		}

		/// <summary>
		/// Parses UIPopupNo the same way OpenContentsView parses UIViewNo. Bubbles are switched off
		/// while the popup is open and rebuilt in its close callback.
		/// </summary>
		private void OpenPopup(string popupNoString)
		{
			if (string.IsNullOrEmpty( popupNoString )) {
				return;
			}
			QUADABEX.UIPopupNo popupNo = (QUADABEX.UIPopupNo)System.Enum.Parse(typeof(QUADABEX.UIPopupNo), popupNoString);
			QUADABEX.PopupBase popup = QUADABEX.PopupBase.GetPopup( popupNo );
			if (popup != null) {
				this.SpeechBubbleOnOff( false );
				popup.OpenDefaultPopup();
				popup.SetCloseAfterFunc(delegate {
					this.SpeechBubbleOnOff( true );
				});
			}
		}

		/// <summary>
		/// Toggles the stored revision flag. BattlePageOpen forces it off whenever a plunder event
		/// is set up.
		/// </summary>
		private void RevisionModeBtnClick( )
		{
			GSingleton<StorageBattle>.instance.isRevisionMode = !GSingleton<StorageBattle>.instance.isRevisionMode;
			this._revisionModeCheck.SetActive( GSingleton<StorageBattle>.instance.isRevisionMode );
		}

		/// <summary>
		/// CancelInvoke runs first, so repeated taps restart the wait instead of queuing several
		/// returns to Move. The delay is the attack animation time from LobbyMain.
		/// </summary>
		private void AttackMotionButtonClick( )
		{
			QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyUnitState( UnitState.Attack );
			base.CancelInvoke( "SetCurrentUnitsToMove" );
			base.Invoke( "SetCurrentUnitsToMove", QUADABEX.MonoSingleton<LobbyMain>.instance.GetAttackAnimationTime() );
		}

		private void SetCurrentUnitsToMove( )
		{
			QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyUnitState( UnitState.Move );
		}

		/// <summary>
		/// A kingdom number of 0 opens the kingdom view; any other number opens the kingdom main
		/// view with its data.
		/// </summary>
		private void KingdomButtonClick( )
		{
			if (GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() == 0) {
				QUADABEX.ContentsUIBase.GetView( QUADABEX.UIViewNo.kKingdomView ).OpenView();
				return;
			}
			QUADABEX.ContentsUIBase.GetView<KingdomMainView>( QUADABEX.UIViewNo.kKingdomMainView ).OpenViewWithSetData();
		}

		/// <summary>
		/// Returns silently when there is no current card, and logs an error when the card has no
		/// matching child. Otherwise it shows toast string 16 with the failure sound.
		/// </summary>
		private void MiniGameButtonClick( )
		{
			QUADABEX.TableCardData lobbyCurrentCardTableData = QUADABEX.MonoSingleton<LobbyMain>.instance.lobbyCurrentCardTableData;
			if (lobbyCurrentCardTableData == null) {
				return;
			}
			int no = lobbyCurrentCardTableData.no;
			if (!this._miniGameButtonDictionary.ContainsKey( no )) {
				QUADABEX.Debug.LogErrorWithAdditionalData("[ContentsMainView] MiniGameButtonClick, _miniGameButtonDictionary not contain cardTableNo. tableNo= ", no);
				return;
			}
			FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
		}

		/// <summary>
		/// Stores gold and tile points before a normal battle. The first call for a user adds a
		/// snapshot. Later calls run UpdateData, which shifts the stored values into the previous
		/// slots, so the next OnInitialize compares against the values taken here.
		/// </summary>
		private void SetUserInGameWealthDataDictionary( )
		{
			ulong userNo = GSingleton<StorageUser>.instance.userNo;
			ulong gold = GSingleton<StorageUser>.instance.gold;
			int tilePoint = GSingleton<StorageUser>.instance.tilePoint;
			if (!ContentsMainView._userInGameWealthDataDictionary.ContainsKey( userNo )) {
				ContentsMainView.InGameWealthData inGameWealthData = new ContentsMainView.InGameWealthData( gold, tilePoint );
				ContentsMainView._userInGameWealthDataDictionary.Add( userNo, inGameWealthData );
			} else {
				ContentsMainView._userInGameWealthDataDictionary[userNo].UpdateData( gold, tilePoint );
			}
		}

		/// <summary>
		/// Below the Ladder tier limit, the player goes straight to the single in-game scene. At or
		/// above it, a Ladder match is requested with the player's own user number. The snapshot is
		/// taken inside the delegate, so it happens only when the battle action actually runs.
		/// </summary>
		private void BattleStartButtonClick( )
		{
			QUADABEX.LadderTier battleModeTierLimit = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData).GetBattleModeTierLimit(QUADABEX.BattleModeType.Ladder);
			if (GSingleton<StorageUser>.instance.userData.tier < battleModeTierLimit) {
				this.CheckForStartBattle(delegate {
					this.SetUserInGameWealthDataDictionary();
					QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.SingleInGame, true);
				});
				return;
			}
			this.CheckForStartBattle(delegate {
				this.SetUserInGameWealthDataDictionary();
				QUADABEX.MonoSingleton<MatchmakingServerManager>.instance.RequestMatching(string.Empty, QUADABEX.BattleModeType.Ladder, new ulong[] {
					GSingleton<StorageUser>.instance.userData.userNo
				});
			});
		}

		/// <summary>
		/// Ladder, the initial value before BattlePageOpen runs, is looked up as PlunderNormal.
		/// Below the tier limit, the toast names the required tier through string 807; otherwise
		/// string 854 is shown.
		/// </summary>
		private void PlunderBattleLockButtonClick( )
		{
			QUADABEX.BattleModeType battleModeType = this._plunderBattleMode;
			if (this._plunderBattleMode == QUADABEX.BattleModeType.Ladder) {
				battleModeType = QUADABEX.BattleModeType.PlunderNormal;
			}
			QUADABEX.LadderTier tier = GSingleton<StorageUser>.instance.userData.tier;
			QUADABEX.LadderTier battleModeTierLimit = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData).GetBattleModeTierLimit(battleModeType);
			if (tier < battleModeTierLimit) {
				FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(QUADABEX.TableUIString.GetUIString(807), FENNODEXUtil.GetTierName(battleModeTierLimit)), "Sound/Se/", "failure_sound");
			} else {
				FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(854), "Sound/Se/", "failure_sound");
			}
		}

		/// <summary>
		/// On failure, plays the failure sound and explains why. Below the tier limit, a one-button
		/// popup names the required tier. Otherwise, a two-button popup shows the stage's
		/// plunderExplanation, and its confirm action opens the deck view. On success, goes through
		/// CheckForStartBattle to a match in the current plunder mode. Unlike a normal battle, it
		/// stores no wealth snapshot.
		/// </summary>
		private void PlunderBattleStartButtonClick( )
		{
			if (!this.PlunderBattlePossibleCheck()) {
				QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", "failure_sound", false, 0f, 0, 1f);
				QUADABEX.LadderTier battleModeTierLimit = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData).GetBattleModeTierLimit(this._plunderBattleMode);
				string message = string.Empty;
				if (GSingleton<StorageUser>.instance.userData.tier < battleModeTierLimit) {
					message = string.Format(QUADABEX.TableUIString.GetUIString(746), FENNODEXUtil.GetTierName(battleModeTierLimit));
					GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(570), message, string.Empty, null, string.Empty, null);
				} else {
					QUADABEX.Debug.LogWarning("Debug StorageUser.instance.userData.tier : " + GSingleton<StorageUser>.instance.userData.tier);
					int plunderNormalSetting = QUADABEX.TableStage.GetPlunderNormalSetting((int)GSingleton<StorageUser>.instance.userData.tier);
					QUADABEX.Debug.LogWarning("Debug tempValue: " + plunderNormalSetting);
					message = Util.StringFormat(new string[] {
						QUADABEX.TableUIString.GetUIString(14),
						"\n\n",
						this._plunderBattleData.plunderExplanation,
						"\n\n",
						QUADABEX.TableUIString.GetUIString(15)
					});
					GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.YesNo, QUADABEX.TableUIString.GetUIString(404), message, QUADABEX.TableUIString.GetUIString(311), new System.Action(QUADABEX.ContentsUIBase.GetView( QUADABEX.UIViewNo.kDeckView ).OpenView), string.Empty, null);
				}
			} else {
				this.CheckForStartBattle(delegate {
					QUADABEX.MonoSingleton<MatchmakingServerManager>.instance.RequestMatching(string.Empty, this._plunderBattleMode, new ulong[] {
						GSingleton<StorageUser>.instance.userData.userNo
					});
				});
			}
		}

		private void PracticeBattleLockButtonClick( )
		{
			QUADABEX.LadderTier battleModeTierLimit = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData).GetBattleModeTierLimit(QUADABEX.BattleModeType.Training);
			FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(QUADABEX.TableUIString.GetUIString(807), FENNODEXUtil.GetTierName(battleModeTierLimit)), "Sound/Se/", "failure_sound");
		}

		/// <summary>
		/// Goes straight to the single in-game scene without CheckForStartBattle's warnings.
		/// </summary>
		private void PracticeBattleStartButtonClick( )
		{
			QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.SingleInGame, true);
		}

		private void TeamBattleLockButtonClick( )
		{
			FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
		}

		private void TeamBattleStartButtonClick( )
		{
			FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
		}

		private void StoryBattleLockButtonClick( )
		{
			FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
		}

		private void StoryBattleStartButtonClick( )
		{
			FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(16), "Sound/Se/", "failure_sound");
		}

		/// <summary>
		/// Checks two warnings in order. The first that applies opens a Yes/No popup with
		/// battleAction as its action and returns; if none applies, battleAction runs at once. The
		/// daily gold warning applies when the record's count has reached _dailyGoldLimitCount and
		/// the reset time has not passed. For example, with limit 10, count 10 and the reset still
		/// ahead, string 106 appears; once the reset time passes, the check is skipped.
		/// </summary>
		private void CheckForStartBattle(System.Action battleAction)
		{
			if (this._shopItemLimitData != null) {
				int count = this._shopItemLimitData.count;
				if (count >= this._dailyGoldLimitCount && !GSingleton<ServerTimeManager>.instance.IsTimeOver( ServerType.kLobby, this._dailyGoldResetTime )) {
					GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.YesNo, QUADABEX.TableUIString.GetUIString(404), QUADABEX.TableUIString.GetUIString(106), QUADABEX.TableUIString.GetUIString(311), battleAction, string.Empty, null);
					return;
				}
			}
			int packCount = GSingleton<StorageUser>.instance.GetBoosterPackCount();
			// The base slot count is MAX_BOOSTER_PACK_SLOT (4). Open ad slots add to it. For
			// example, 3 packs plus 1 ad pack against 4 + 0 slots counts as full.
			int totalPackCount = packCount + GSingleton<StorageUser>.instance.GetAdsSlotBoosterPackCount();
			int slotCount = MAX_BOOSTER_PACK_SLOT + GSingleton<StorageUser>.instance.GetOpenAdPackSlotCount();
			if (totalPackCount >= slotCount) {
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.YesNo, QUADABEX.TableUIString.GetUIString(404), QUADABEX.TableUIString.GetUIString(105), QUADABEX.TableUIString.GetUIString(311), battleAction, string.Empty, null);
				return;
			}
			battleAction();
		}

		/// <summary>
		/// True only when the tier reaches the current plunder mode's limit, stage data exists, and
		/// the deck meets every card requirement. cardTypeMinLimitList and cardMinLimitList are
		/// read at the same index, so they must be the same length. For rarities [X, NONE, Y] and
		/// minimums [5, 0, 2], the deck needs an X card with quantity of at least 5 and a Y card
		/// with quantity of at least 2; the NONE slot is skipped.
		/// </summary>
		private bool PlunderBattlePossibleCheck( )
		{
			TableCustomDataManager.BattleModeStageData tableCustomData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData);
			QUADABEX.LadderTier battleModeTierLimit = tableCustomData.GetBattleModeTierLimit(this._plunderBattleMode);
			if (GSingleton<StorageUser>.instance.userData.tier < battleModeTierLimit) {
				return false;
			}
			if (this._plunderBattleData == null) {
				return false;
			}
			OutGameDeckData currentDeckData = GSingleton<StorageUser>.instance.userData.privateUserData.currentDeckData;
			System.Collections.Generic.List<CardData> list = new System.Collections.Generic.List<CardData>(currentDeckData.cardUnitNoList.Count);
			ulong cardNo = 0;
			int i;
			for (i = 0; i < currentDeckData.cardUnitNoList.Count; i++) {
				cardNo = currentDeckData.cardUnitNoList[i];
				list.Add( GSingleton<StorageUser>.instance.GetCardData( cardNo ) );
			}
			for (i = 0; i < this._plunderBattleData.cardTypeMinLimitList.Count; i++) {
				if (this._plunderBattleData.cardTypeMinLimitList[i] == QUADABEX.CardRarity.NONE) {
					continue;
				}
				// The lambda reads the loop variable i. FindIndex calls it at once, so it sees
				// this iteration's value.
				int index = list.FindIndex(delegate(CardData cardData) {
					return cardData.cardTableData.rarity == this._plunderBattleData.cardTypeMinLimitList[i] && cardData.quantity >= this._plunderBattleData.cardMinLimitList[i];
				});
				if (index == -1) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Bubbles stay off while the booster page is open. Its close callback restarts the booster
		/// animation, so the button reflects packs opened in the meantime.
		/// </summary>
		private void OpenBoosterPage( )
		{
			this.SpeechBubbleOnOff( false );
			this._boosterPackPage.OpenPage();
			this._boosterPackPage.SetCloseAfterFunc(delegate {
				this.SpeechBubbleOnOff( true );
				base.StopCoroutine("SetBoosterPackState");
				base.StartCoroutine("SetBoosterPackState");
			});
		}

		/// <summary>
		/// Showing is immediate. Hiding plays the panel's tween in reverse with a global event
		/// blocker on, then deactivates the panel once when the tween finishes. If the panel is
		/// already inactive in the hierarchy, nothing happens.
		/// </summary>
		private void BattleModeParentSetActive(bool isActive)
		{
			if (isActive) {
				this._battleModeParent.SetActive( true );
			} else if (!isActive && this._battleModeParent.activeInHierarchy) {
				this._battleModeParentPlayTweenWhenEnable.SetTweenFinishedAction(delegate {
					QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false, QUADABEX.EventBlockType.None, -1, -1f);
					this._battleModeParent.SetActive( false );
				}, PlayTweenWhenEnable.TweenFinishedActionType.kOnce);
				QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(true, QUADABEX.EventBlockType.None, -1, -1f);
				this._battleModeParentPlayTweenWhenEnable.PlayReverse();
			}
		}

		/// <summary>
		/// Toggles the battle panel; chat UI and speech bubbles show only while it is closed. On
		/// opening, it fills the header from the tier and ladder points. It then decides whether a
		/// plunder event is playable and sets the active, lock, label, timer and difficulty state
		/// of the plunder and practice buttons.
		/// </summary>
		private void BattlePageOpen( )
		{
			this._isOpenBattleMode = !this._isOpenBattleMode;
			QUADABEX.MonoSingleton<ChattingView>.instance.SetChattingUIActive( !this._isOpenBattleMode );
			this.BattleModeParentSetActive( this._isOpenBattleMode );
			this.SpeechBubbleOnOff( !this._isOpenBattleMode );
			if (this._isOpenBattleMode) {
				QUADABEX.LadderTier tier = GSingleton<StorageUser>.instance.userData.tier;
				QUADABEX.BattleModeType battleModeType = QUADABEX.BattleModeType.PlunderNormal;
				this._battleModeIpLogo.spriteName = QUADABEX.TableLadderTier.GetLobbyResourceIPIcon( System.Convert.ToInt32( tier ) );
				this._worldText.text = QUADABEX.TableLadderTier.GetTierNameString( System.Convert.ToInt32( tier ) );
				this._trophyUIComponent.SetData( GSingleton<StorageUser>.instance.userData.ladderPoint, string.Empty );
				bool isPlunderEvent = false;
				// A plunder event counts only when event data exists and the tier has positive
				// normal, hard and hell stage settings. The mode then comes from the event type,
				// revision mode is switched off, and the event start time is saved for
				// SetBattleNewIcon.
				if (this._plunderData != null && QUADABEX.TableStage.GetPlunderNormalSetting((int)GSingleton<StorageUser>.instance.userData.tier) > 0 && QUADABEX.TableStage.GetPlunderHardSetting((int)GSingleton<StorageUser>.instance.userData.tier) > 0 && QUADABEX.TableStage.GetPlunderHellSetting((int)GSingleton<StorageUser>.instance.userData.tier) > 0) {
					isPlunderEvent = true;
					this._plunderBattleMode = GSingleton<StorageEvent>.instance.GetPlunderBattleModeType( this._plunderData.eventType );
					GSingleton<StorageBattle>.instance.isRevisionMode = false;
					QUADABEX.PJPlayerPrefs.SetString(QUADABEX.PJConst.PLUNDER_BATTLE_START_TIME + GSingleton<StorageUser>.instance.userNo.ToString(), System.Convert.ToString( this._plunderData.startTime ) );
					// Stage control data comes from the tier's setting for the chosen difficulty.
					switch (this._plunderBattleMode) {
					case QUADABEX.BattleModeType.PlunderNormal: {
						this._plunderBattleData = QUADABEX.TableStageControl.GetData(QUADABEX.TableStage.GetPlunderNormalSetting((int)GSingleton<StorageUser>.instance.userData.tier));
						break;
					}
					case QUADABEX.BattleModeType.PlunderHard: {
						this._plunderBattleData = QUADABEX.TableStageControl.GetData(QUADABEX.TableStage.GetPlunderHardSetting((int)GSingleton<StorageUser>.instance.userData.tier));
						break;
					}
					case QUADABEX.BattleModeType.PlunderHell: {
						this._plunderBattleData = QUADABEX.TableStageControl.GetData(QUADABEX.TableStage.GetPlunderHellSetting((int)GSingleton<StorageUser>.instance.userData.tier));
						break;
					}}
					battleModeType = this._plunderBattleMode;
					this._plunderBattleButton.SetEventData( this._plunderData, this._plunderBattleData );
				} else {
					isPlunderEvent = false;
					this._plunderBattleMode = QUADABEX.BattleModeType.NONE;
					this._plunderBattleData = null;
				}
				// Without an event, battleModeType stays PlunderNormal, so the tier lock uses
				// PlunderNormal's limit.
				TableCustomDataManager.BattleModeStageData tableCustomData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData);
				QUADABEX.LadderTier battleModeTierLimit = tableCustomData.GetBattleModeTierLimit(battleModeType);
				bool isTierLocked = tier < battleModeTierLimit;
				QUADABEX.LadderTier trainingTierLimit = tableCustomData.GetBattleModeTierLimit(QUADABEX.BattleModeType.Training);
				bool isTrainingTierLocked = tier < trainingTierLimit;
				int currentTutorialTableNo = QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;
				TableCustomDataManager.TutorialSectionTableNoData tableCustomData2 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
				int tutorialStartTableNo = tableCustomData2.GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section15);
				// Before the Section15 tutorial start, both buttons are greyed out and the plunder
				// mode is cleared. The mode switch in SetWaitSpeechBubble then adds no plunder
				// bubble.
				if (currentTutorialTableNo < tutorialStartTableNo) {
					this._plunderBattleButton.SetActive( false, false );
					this._practiceBattleButton.SetActive( false, false );
					this._plunderBattleMode = QUADABEX.BattleModeType.NONE;
				} else {
					this._plunderBattleButton.SetActive( (isPlunderEvent && !isTierLocked), false );
					this._practiceBattleButton.SetActive( !isTrainingTierLocked, false );
				}
				this._battleNewMark.SetActive( false );
				this._plunderBattleButton.SetLock( (isTierLocked || !isPlunderEvent) );
				string lockLabel = string.Empty;
				// The tier lock takes priority and uses string 738 naming the required tier. A
				// missing event alone uses string 853, and an unlocked button gets an empty label.
				// Timer and difficulty parts show only when neither lock applies.
				if (isTierLocked) {
					lockLabel = string.Format(QUADABEX.TableUIString.GetUIString(738), FENNODEXUtil.GetTierName(battleModeTierLimit));
				} else if (!isPlunderEvent) {
					lockLabel = QUADABEX.TableUIString.GetUIString(853);
				}
				this._plunderBattleButton.SetLockButtonLabel( lockLabel );
				this._plunderBattleButton.SetTimerUIActive( (!isTierLocked && isPlunderEvent) );
				this._plunderBattleButton.SetDifficultyUIActive( (!isTierLocked && isPlunderEvent) );
				this._practiceBattleButton.SetLock( isTrainingTierLocked );
				// The practice lock label is just the required tier's name.
				this._practiceBattleButton.SetLockButtonLabel( FENNODEXUtil.GetTierName(trainingTierLimit) );
			}
		}

		/// <summary>
		/// Resets every action part. When StorageUser reports a pack earned in battle, it plays the
		/// battle-get part and then the get-complete part for 0.4 seconds each. Finally it shows
		/// HasOpenAction when a pack can be opened, and Empty otherwise. It does not clear the
		/// battle-get flag.
		/// </summary>
		private System.Collections.IEnumerator SetBoosterPackState( )
		{
			System.Collections.Generic.Dictionary<ContentsMainView.BoosterPackBtnActionPart, UnityEngine.GameObject>.Enumerator itr = this._boosterPackActionObtList.GetEnumerator();
			while (itr.MoveNext())
			{
				itr.Current.Value.SetActive(false);
			}
			if (GSingleton<StorageUser>.instance.isBoosterPackBattleGet) {
				this._boosterPackActionObtList[ContentsMainView.BoosterPackBtnActionPart.BattleGetAction].SetActive(true);
				yield return new UnityEngine.WaitForSeconds(ContentsMainView.BOOSTER_PACK_BATTLE_GET_ACTION_TIME);
				this._boosterPackActionObtList[ContentsMainView.BoosterPackBtnActionPart.BattleGetAction].SetActive(false);
				this._boosterPackActionObtList[ContentsMainView.BoosterPackBtnActionPart.GetCompleteAction].SetActive(true);
				yield return new UnityEngine.WaitForSeconds(ContentsMainView.BOOSTER_PACK_GET_COMPLETE_ACTION_TIME);
				this._boosterPackActionObtList[ContentsMainView.BoosterPackBtnActionPart.GetCompleteAction].SetActive(false);
			}
			bool hasBoosterPackOpen = this.HasBoosterPackOpenCheck();
			this._boosterPackActionObtList[ContentsMainView.BoosterPackBtnActionPart.Empty].SetActive(!hasBoosterPackOpen);
			this._boosterPackActionObtList[ContentsMainView.BoosterPackBtnActionPart.HasOpenAction].SetActive(hasBoosterPackOpen);
		}

		/// <summary>
		/// Returns true as soon as any check passes, in this order. The final line also returns
		/// true when no booster pack is unlocked.
		/// </summary>
		private bool HasBoosterPackOpenCheck( )
		{
			if (GSingleton<StorageUser>.instance.HasOpenFreeBoosterPack()) {
				return true;
			}
			if (GSingleton<StorageUser>.instance.HasOpenFreeHugeBoosterPack()) {
				return true;
			}
			if (GSingleton<StorageUser>.instance.HasOpenTileBoosterPack()) {
				return true;
			}
			if (GSingleton<StorageUser>.instance.HasAbleToShowAd()) {
				return true;
			}
			if (GSingleton<StorageUser>.instance.HasOpenAdsBoosterPack()) {
				return true;
			}
			if (GSingleton<StorageUser>.instance.HasOpenBoosterPack()) {
				return true;
			}
			return !GSingleton<StorageUser>.instance.HasUnlockedBoosterPack();
		}

		/// <summary>
		/// Each value passed must be a key of _topRightMenuNewMarkObjectDictionary.
		/// </summary>
		private void SetTopRightMenuNewIcon(params ContentsMainView.TopRight[] param)
		{
			for (int i = 0; i < param.Length; i++) {
				this._topRightMenuNewMarkObjectDictionary[param[i]].SetActive( this.CheckTopRightMenuNewIcon( param[i] ) );
			}
		}

		/// <summary>
		/// Only watch game and event quest have rules, and every other menu reports false. Event
		/// quest is new when any event quest, event daily or event achievement reward can be
		/// received.
		/// </summary>
		private bool CheckTopRightMenuNewIcon(ContentsMainView.TopRight menu)
		{
			bool result = false;
			switch (menu) {
			case ContentsMainView.TopRight.kWatchGameButton: {
				result = GSingleton<StorageReplay>.instance.isNewRecord;
				break;
			}
			case ContentsMainView.TopRight.kEventQuestButton: {
				result = (GSingleton<StorageUser>.instance.HasGetReceiveAbleAchievementByQuestType( QUADABEX.QuestType.EventQuest ) || GSingleton<StorageUser>.instance.HasGetReceiveAbleAchievementByQuestType( QUADABEX.QuestType.EventDaily ) || GSingleton<StorageUser>.instance.HasGetReceiveAbleAchievementByQuestType( QUADABEX.QuestType.EventAchievement ));
				break;
			}}
			return result;
		}

		private void SetBottomMenuNewIcon(params ContentsMainView.Bottom[] param)
		{
			for (int i = 0; i < param.Length; i++) {
				this._bottomMenuNewMarkObjectDictionary[param[i]].SetActive( this.CheckBottomMenuNewIcon( param[i] ) );
			}
		}

		/// <summary>
		/// Deck is new with an upgradable card or a non-empty saved new card or new special list.
		/// Kingdom is new only for a user in a kingdom, when the season differs or a battle reward
		/// is receivable. Quest is new with a receivable achievement. Shop is new with an available
		/// ad card reset unless ads are locked, a newly exposed special pack, or a server day that
		/// differs from the saved entrance day.
		/// </summary>
		private bool CheckBottomMenuNewIcon(ContentsMainView.Bottom menu)
		{
			bool isNew = false;
			switch (menu) {
			case ContentsMainView.Bottom.kDeckSettingButton: {
				isNew = GSingleton<StorageUser>.instance.HasUpgradePossibleCard();
				if (!isNew) {
					isNew = (QUADABEX.PJPlayerPrefs.GetList(QUADABEX.PJConst.NEW_CARD_LIST + GSingleton<StorageUser>.instance.userNo.ToString()).Count > 0);
				}
				if (!isNew) {
					isNew = (QUADABEX.PJPlayerPrefs.GetList(QUADABEX.PJConst.NEW_SPECIAL_LIST + GSingleton<StorageUser>.instance.userNo.ToString()).Count > 0);
				}
				break;
			}
			case ContentsMainView.Bottom.kKingdomButton: {
				if (GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() > 0) {
					// With no saved value, the string "0" converts to 0, so whenever season data
					// exists, any nonzero season number marks the button new.
					ulong savedSeasonNo = System.Convert.ToUInt64( QUADABEX.PJPlayerPrefs.GetString(QUADABEX.PJConst.KINGDOM_SEASON + GSingleton<StorageUser>.instance.userNo.ToString(), "0") );
					KingdomScheduleData kingdomScheduleData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomScheduleData( QUADABEX.KingdomBattleScheduleType.Season );
					if (kingdomScheduleData != null) {
						isNew = ( savedSeasonNo != kingdomScheduleData.no );
					}
					if (!isNew) {
						KingdomData kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData( GSingleton<StorageUser>.instance.userData.GetUserKingdomNo() );
						isNew = GSingleton<KingdomDataPoolManager>.instance.IsReceivAbleKingdomBattleReward( kingdomData.kingdomNo, GSingleton<StorageUser>.instance.userNo, kingdomData.kingdomCreatedTime );
					}
				}
				break;
			}
			case ContentsMainView.Bottom.kQuestButton: {
				isNew = GSingleton<StorageUser>.instance.HasGetReceiveAbleAchievementByQuestType( QUADABEX.QuestType.Achievement );
				break;
			}
			case ContentsMainView.Bottom.kShopButton: {
				bool isAbleUI = false;
				if (!ShopView.IsAdLock()) {
					System.DateTime nextRefreshTime = System.DateTime.UtcNow;
					bool isAdsShow = false;
					isAbleUI = ShopView.IsAbleUI(QUADABEX.PJConst.ADS_CARD_RESET_TABLE_NO, out isAdsShow, out nextRefreshTime);
				}
				isNew = (isAbleUI || GSingleton<StorageShop>.instance.isNewSpecialItemPackExposed);
				if (!isNew) {
					int shopEntranceDay = QUADABEX.PJPlayerPrefs.GetInt(QUADABEX.PJConst.SHOP_ENTRANCE_DAY + GSingleton<StorageUser>.instance.userNo.ToString(), 0);
					isNew = (GSingleton<ServerTimeManager>.instance.GetServerTime( ServerType.kLobby ).Day != shopEntranceDay);
				}
				break;
			}}
			return isNew;
		}

		/// <summary>
		/// The battle mark shows when a plunder event exists, its tier limit is met, and the start
		/// time saved by BattlePageOpen differs from the event's. Opening the battle page saves
		/// that time, so the mark stays off until a new event starts.
		/// </summary>
		private void SetBattleNewIcon( )
		{
			bool isNew = false;
			if (this._plunderData != null) {
				TableCustomDataManager.BattleModeStageData tableCustomData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.BattleModeStageData>(TableCustomDataManager.TableCustomDataType.kBattleModeStageData);
				QUADABEX.BattleModeType plunderBattleModeType = GSingleton<StorageEvent>.instance.GetPlunderBattleModeType( this._plunderData.eventType );
				QUADABEX.LadderTier battleModeTierLimit = tableCustomData.GetBattleModeTierLimit( plunderBattleModeType );
				bool isTierLocked = GSingleton<StorageUser>.instance.userData.tier < battleModeTierLimit;
				if (!isTierLocked) {
					double savedStartTime = System.Convert.ToDouble( QUADABEX.PJPlayerPrefs.GetString(QUADABEX.PJConst.PLUNDER_BATTLE_START_TIME + GSingleton<StorageUser>.instance.userNo.ToString(), "0") );
					isNew = ( savedStartTime != this._plunderData.startTime );
				}
			}
			this._battleNewMark.SetActive( isNew );
		}

		/// <summary>
		/// Off stops both bubble coroutines and hides both labels. On rebuilds the list and
		/// restarts from its first entry.
		/// </summary>
		private void SpeechBubbleOnOff(bool isOn)
		{
			if (!isOn) {
				base.StopCoroutine("WaitSpeechBubbleSequence");
				base.StopCoroutine("SpecificSpeechBubbleSequence");
				this._jakeSpeech.gameObject.SetActive(false);
				this._finnSpeech.gameObject.SetActive(false);
			} else {
				this.SetWaitSpeechBubble();
			}
		}

		/// <summary>
		/// Entries whose tier limit is above the player's tier are dropped.
		/// </summary>
		private void AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanationData tableData)
		{
			if (GSingleton<StorageUser>.instance.userData.tier < tableData.speechBubbleTierLimit) {
				return;
			}
			this._waitSpeechBubbleList.Add(tableData);
		}

		/// <summary>
		/// Rebuilds the bubble queue from scratch. With the battle panel open, it adds table
		/// entries 1 and 2. Otherwise it adds one plunder entry chosen by mode and by
		/// PlunderBattlePossibleCheck, and none for other modes. Every Wait-type entry is then
		/// added, the list is sorted by speechBubbleImgFlow, and playback starts at index 0 when
		/// the list is not empty.
		/// </summary>
		private void SetWaitSpeechBubble()
		{
			base.StopCoroutine("WaitSpeechBubbleSequence");
			base.StopCoroutine("SpecificSpeechBubbleSequence");
			this._waitSpeechBubbleList.Clear();
			if (this._isOpenBattleMode) {
				this.AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData(1));
				this.AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData(2));
			} else {
				bool isPlunderPossible = this.PlunderBattlePossibleCheck();
				switch (this._plunderBattleMode) {
				case QUADABEX.BattleModeType.PlunderNormal: {
					if (isPlunderPossible) {
						this.AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData(14));
					} else {
						this.AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData(21));
					}
					break;
				}
				case QUADABEX.BattleModeType.PlunderHard: {
					if (isPlunderPossible) {
						this.AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData(16));
					} else {
						this.AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData(22));
					}
					break;
				}
				case QUADABEX.BattleModeType.PlunderHell: {
					if (isPlunderPossible) {
						this.AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData(18));
					} else {
						this.AddWaitSpeechBubbleList(QUADABEX.TableContentsExplanation.GetData(23));
					}
					break;
				}}
			}
			System.Collections.Generic.Dictionary<int,QUADABEX.TableContentsExplanationData>.Enumerator enumerator = QUADABEX.TableContentsExplanation.GetSheet().GetEnumerator();
			while (enumerator.MoveNext()) {
				if (enumerator.Current.Value.speechBubbleOnType == QUADABEX.SpeechBubbleImgOnType.Wait) {
					this.AddWaitSpeechBubbleList(enumerator.Current.Value);
				}
			}
			// List.Sort is not stable, so entries with equal flow values can come out in any
			// order.
			this._waitSpeechBubbleList.Sort(delegate(QUADABEX.TableContentsExplanationData a, QUADABEX.TableContentsExplanationData b) {
				return a.speechBubbleImgFlow.CompareTo( b.speechBubbleImgFlow );
			});
			this._waitSpeechDataIdx = 0;
			if (this._waitSpeechBubbleList.Count > 0) {
				base.StartCoroutine("WaitSpeechBubbleSequence");
			}
		}

		/// <summary>
		/// Plays one entry, then restarts itself by name so that StopCoroutine with the same name
		/// can end the loop. A skipped entry yields nothing, so the restarted copy runs the next
		/// entry in the same frame. Only the wrap back to index 0 waits, for the re-exposure time.
		/// </summary>
		private System.Collections.IEnumerator WaitSpeechBubbleSequence( )
		{
			this._finnSpeech.gameObject.SetActive(false);
			this._jakeSpeech.gameObject.SetActive(false);
			QUADABEX.TableContentsExplanationData speechData = this._waitSpeechBubbleList[this._waitSpeechDataIdx];
			bool isNext = false;
			string additionalData = string.Empty;
			// isNext skips the entry. Both achievement conditions are always skipped. A special
			// offer needs a buyable special pack, and booster full needs at least
			// MAX_BOOSTER_PACK_SLOT packs. Plunder start entries need the event in READY and put
			// the time left to start into additionalData; progress entries need PROGRESS and use
			// the time left to end. Any other condition always plays.
			switch (speechData.speechBubbleImgCondition)
			{
			case QUADABEX.SpeechBubbleImgConditionType.LobbyWaitingSpecialOffer:
				{
					if (!GSingleton<StorageShop>.instance.HasCanBuySpecialItemPack())
					{
						isNext = true;
					}
					break;
				}
			case QUADABEX.SpeechBubbleImgConditionType.LobbyWaitingAchievement:
				{
					isNext = true;
					break;
				}
			case QUADABEX.SpeechBubbleImgConditionType.LobbyWaitingBoosterFull:
				{
					if (GSingleton<StorageUser>.instance.GetBoosterPackCount() < MAX_BOOSTER_PACK_SLOT)
					{
						isNext = true;
					}
					break;
				}
			case QUADABEX.SpeechBubbleImgConditionType.LobbyWaitingAchievementNotReward:
				{
					isNext = true;
					break;
				}
			case QUADABEX.SpeechBubbleImgConditionType.PlunderModeNormalStart:
			case QUADABEX.SpeechBubbleImgConditionType.PlunderModeHardStart:
			case QUADABEX.SpeechBubbleImgConditionType.PlunderModeHellStart:
				{
					double currentServerUnixTime = Util.ConvertDateTimeToUnixTime(GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));
					if (this._plunderData.CurrentEventState(currentServerUnixTime) == EventState.READY)
					{
						System.TimeSpan timeSpan = Util.ConvertUnixTimeToDateTime(this._plunderData.startTime) - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
						additionalData = FENNODEXUtil.GetDisplayTimeString(timeSpan);
					}
					else
					{
						isNext = true;
					}
					break;
				}
			case QUADABEX.SpeechBubbleImgConditionType.PlunderModeNormalProgress:
			case QUADABEX.SpeechBubbleImgConditionType.PlunderModeHardProgress:
			case QUADABEX.SpeechBubbleImgConditionType.PlunderModeHellProgress:
				{
					double currentServerUnixTime = Util.ConvertDateTimeToUnixTime(GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));
					if (this._plunderData.CurrentEventState(currentServerUnixTime) == EventState.PROGRESS)
					{
						System.TimeSpan timeSpan = Util.ConvertUnixTimeToDateTime(this._plunderData.endTime) - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
						additionalData = FENNODEXUtil.GetDisplayTimeString(timeSpan);
					}
					else
					{
						isNext = true;
					}
					break;
				}
			}
			if (!isNext) {
				// Each speaker's time is its start offset plus its exposure, and the loop runs for
				// the longer one in 0.1-second ticks. Each speaker shows once playTime reaches its
				// offset and stays up until the loop ends. For example, offsets 0.5 and 1 with
				// exposures 2 and 3 give 2.5 and 4. The first label shows at about 0.5 s, the
				// second at 1 s, and both hide at 4 s.
				float finnPlayTime = speechData.speechBubbleImgPlayTimeList[0] + speechData.speechBubbleImgExposureList[0];
				float jakePlayTime = speechData.speechBubbleImgPlayTimeList[1] + speechData.speechBubbleImgExposureList[1];
				float totalPlayTime = (finnPlayTime <= jakePlayTime) ? jakePlayTime : finnPlayTime;
				float playTime = 0f;
				float updateTick = 0.1f;
				bool finnIsOn = false;
				bool jakeIsOn = false;
				while (totalPlayTime > playTime) {
					if (speechData.speechBubbleImgTypeList[0] == QUADABEX.SpeechBubbleImgType.SpeechBubbleImg && playTime >= speechData.speechBubbleImgPlayTimeList[0] && !finnIsOn) {
						string finnText = speechData.speechBubbleImgStringList[0];
						// When a time string was produced, additionalData fills the {0}
						// placeholder of the table text.
						if (!string.IsNullOrEmpty( additionalData )) {
							this._finnSpeech.text = string.Format(finnText, additionalData);
						} else {
							this._finnSpeech.text = finnText;
						}
						this._finnSpeech.transform.localPosition = new UnityEngine.Vector3( speechData.speechBubbleImgXLocationList[0], speechData.speechBubbleImgYLocationList[0], 0f );
						this._finnSpeech.gameObject.SetActive( true );
						finnIsOn = true;
					}
					if (speechData.speechBubbleImgTypeList[1] == QUADABEX.SpeechBubbleImgType.SpeechBubbleImg && playTime >= speechData.speechBubbleImgPlayTimeList[1] && !jakeIsOn) {
						string jakeText = speechData.speechBubbleImgStringList[1];
						if (!string.IsNullOrEmpty( additionalData )) {
							this._jakeSpeech.text = string.Format(jakeText, additionalData);
						} else {
							this._jakeSpeech.text = jakeText;
						}
						this._jakeSpeech.transform.localPosition = new UnityEngine.Vector3( speechData.speechBubbleImgXLocationList[1], speechData.speechBubbleImgYLocationList[1], 0f );
						this._jakeSpeech.gameObject.SetActive( true );
						jakeIsOn = true;
					}
					playTime += updateTick;
					yield return new UnityEngine.WaitForSeconds( updateTick );
				}
			}
			this._finnSpeech.gameObject.SetActive(false);
			this._jakeSpeech.gameObject.SetActive(false);
			this._waitSpeechDataIdx++;
			if (this._waitSpeechDataIdx >= this._waitSpeechBubbleList.Count) {
				this._waitSpeechDataIdx = 0;
				// After the last entry, the index wraps to 0 and the loop pauses for the
				// re-exposure time before starting over.
				yield return new UnityEngine.WaitForSeconds( QUADABEX.TableInitTable.GetSpeechBubbleImgReExposure( 1 ) );
			}
			base.StartCoroutine( "WaitSpeechBubbleSequence" );
			yield break;
		}

		/// <summary>
		/// Plays the entry numbered _specificSpeechDataNo with the same timing as the wait
		/// sequence, but with no condition check, text formatting or position change. It then
		/// clears the number, advances the wait index and hands back to WaitSpeechBubbleSequence.
		/// </summary>
		private System.Collections.IEnumerator SpecificSpeechBubbleSequence( )
		{
			this._finnSpeech.gameObject.SetActive(false);
			this._jakeSpeech.gameObject.SetActive(false);
			QUADABEX.TableContentsExplanationData speechData = QUADABEX.TableContentsExplanation.GetData( this._specificSpeechDataNo );
			float finnPlayTime = speechData.speechBubbleImgPlayTimeList[0] + speechData.speechBubbleImgExposureList[0];
			float jakePlayTime = speechData.speechBubbleImgPlayTimeList[1] + speechData.speechBubbleImgExposureList[1];
			float totalPlayTime = (finnPlayTime <= jakePlayTime) ? jakePlayTime : finnPlayTime;
			float playTime = 0f;
			float updateTick = 0.1f;
			bool finnIsOn = false;
			bool jakeIsOn = false;
			while (totalPlayTime > playTime) {
				if (speechData.speechBubbleImgTypeList[0] == QUADABEX.SpeechBubbleImgType.SpeechBubbleImg && playTime >= speechData.speechBubbleImgPlayTimeList[0] && !finnIsOn) {
					this._finnSpeech.text = speechData.speechBubbleImgStringList[0];
					this._finnSpeech.gameObject.SetActive( true );
					finnIsOn = true;
				}
				if (speechData.speechBubbleImgTypeList[1] == QUADABEX.SpeechBubbleImgType.SpeechBubbleImg && playTime >= speechData.speechBubbleImgPlayTimeList[1] && !jakeIsOn) {
					this._jakeSpeech.text = speechData.speechBubbleImgStringList[1];
					this._jakeSpeech.gameObject.SetActive( true );
					jakeIsOn = true;
				}
				playTime += updateTick;
				yield return new UnityEngine.WaitForSeconds( updateTick );
			}
			this._specificSpeechDataNo = -1;
			this._finnSpeech.gameObject.SetActive(false);
			this._jakeSpeech.gameObject.SetActive(false);
			this._waitSpeechDataIdx++;
			if (this._waitSpeechDataIdx >= this._waitSpeechBubbleList.Count) {
				this._waitSpeechDataIdx = 0;
				yield return new UnityEngine.WaitForSeconds( QUADABEX.TableInitTable.GetSpeechBubbleImgReExposure( 1 ) );
			}
			base.StartCoroutine( "WaitSpeechBubbleSequence" );
			yield break;
		}

		/// <summary>
		/// Gold and tile snapshot for one user. UpdateData shifts the current values into the
		/// previous slots, and the delta getters report only increases.
		/// </summary>
		private class InGameWealthData {
			private ulong _previousGoldValue;

			private int _previousTileValue;

			private ulong _goldValue;

			private int _tileValue;
			public InGameWealthData(ulong goldValue_, int tileValue_)
			{
				this._goldValue = goldValue_;
				this._tileValue = tileValue_;
			}

			/// <summary>
			/// Returns whether either value changed. It is called by
			/// SetUserInGameWealthDataDictionary at a normal battle start and by OnInitialize.
			/// After that pair of calls, the previous slots hold the battle start values.
			/// </summary>
			public bool UpdateData(ulong goldValue_, int tileValue_)
			{
				bool result = this._goldValue != goldValue_ || this._tileValue != tileValue_;
				this._previousGoldValue = this._goldValue;
				this._previousTileValue = this._tileValue;
				this._goldValue = goldValue_;
				this._tileValue = tileValue_;
				return result;
			}

			/// <summary>
			/// A drop returns 0 instead of wrapping the unsigned subtraction: 1300 to 900 gives 0,
			/// and 1000 to 1250 gives 250.
			/// </summary>
			public ulong GetGoldGainDeltaValue()
			{
				if (this._previousGoldValue > this._goldValue) {
					return 0;
				}
				return this._goldValue - this._previousGoldValue;
			}

			/// <summary>
			/// Same clamp for tiles: 8 to 5 gives 0, and 5 to 8 gives 3.
			/// </summary>
			public int GetTileGainDeltaValue()
			{
				if (this._previousTileValue > this._tileValue) {
					return 0;
				}
				return this._tileValue - this._previousTileValue;
			}
		}

		/// <summary>
		/// Wraps one battle mode entry: its root button, optional timer, difficulty and lock
		/// children found by integer child key, and a FENNODEXTimer added to the root. Clicks reach
		/// _buttonAction only while the button is unlocked and active; the lock child has its own
		/// action.
		/// </summary>
		private class BattleButton {
			/// <summary>
			/// Values match the child keys the constructor checks: 10, 11, 12, 13 and 30.
			/// </summary>
			private enum BattleButtonParts {
				kLabel = 1,

				kTimerIcon = 10,

				kTimerText,

				kDifficultyIcon,

				kDifficultyText,

				kLock = 30
			}

			private enum LockButtonParts {
				kLabel = 1
			}

			private UnityEngine.GameObject _rootObejct;

			private UIButton _rootButton;

			private UITweener _timerTweener;

			private UnityEngine.GameObject _timerIcon;

			private UILabel _timerLabel;

			private UISprite _difficultyIcon;

			private UILabel _difficultyText;

			private UIButton _lockButton;

			private UILabel _lockButtonLabel;

			private QUADABEX.TableStageControlData _battleData;

			private EventData _eventData;

			private FENNODEXTimer _timer;

			private System.Action _buttonAction;

			private System.Action _lockButtonAction;

			private System.Action _timeEndAction;

			/// <summary>
			/// SetColor recolours these widgets together: the root, each object in the root's child
			/// list that has a UIWidget, and the timer icon's children.
			/// </summary>
			private System.Collections.Generic.List<UIWidget> _widgetList = new System.Collections.Generic.List<UIWidget>();

			private string _timerLabelText = string.Empty;

			/// <summary>
			/// A new button starts active and unlocked until SetActive and SetLock say otherwise.
			/// </summary>
			private bool _isButtonActive = true;

			private bool _isLock;
			/// <summary>
			/// Missing optional children leave their fields null, and every setter below checks for
			/// that before use.
			/// </summary>
			public BattleButton(UnityEngine.GameObject rootObject)
			{
				this._rootObejct = rootObject;
				this._timer = this._rootObejct.AddComponent<FENNODEXTimer>();
				this._timer.SetTimerAction(new System.Action<System.TimeSpan>(this.TimerAction));
				this._timer.SetTimeEndAction(delegate {
					this.TimeEndAction();
				});
				this._rootButton = this._rootObejct.GetComponent<UIButton>();
				EventDelegate.Add(this._rootButton.onClick, new EventDelegate.Callback(this.ButtonClick));
				this._widgetList.Add( this._rootButton.GetComponent<UIWidget>() );
				System.Collections.Generic.Dictionary<int,UnityEngine.GameObject> childList = TREE.GetChildList<UnityEngine.GameObject>( this._rootObejct );
				System.Collections.IDictionaryEnumerator enumerator = childList.GetEnumerator();
				UnityEngine.GameObject gameObject;
				UIWidget component;
				while (enumerator.MoveNext()) {
					gameObject = ( enumerator.Value as UnityEngine.GameObject );
					component = gameObject.GetComponent<UIWidget>();
					if (component != null) {
						this._widgetList.Add( component );
					}
				}
				if (childList.ContainsKey( 10 )) {
					this._timerIcon = childList[10];
					this._timerTweener = this._timerIcon.GetComponentInChildren<UITweener>();
					for (int i = 0; i < this._timerIcon.transform.childCount; i++) {
						component = this._timerIcon.transform.GetChild( i ).GetComponent<UIWidget>();
						if (component != null) {
							this._widgetList.Add( component );
						}
					}
				}
				if (childList.ContainsKey( 11 )) {
					this._timerLabel = childList[11].GetComponent<UILabel>();
					// The timer label shows "-" until a timer tick writes it.
					this._timerLabel.text = "-";
				}
				if (childList.ContainsKey( 12 )) {
					this._difficultyIcon = childList[12].GetComponent<UISprite>();
				}
				if (childList.ContainsKey( 13 )) {
					this._difficultyText = childList[13].GetComponent<UILabel>();
				}
				if (childList.ContainsKey( 30 )) {
					this._lockButton = childList[30].GetComponent<UIButton>();
					EventDelegate.Add(this._lockButton.onClick, new EventDelegate.Callback(this.LockButtonClick));
					System.Collections.Generic.Dictionary<int,UnityEngine.GameObject> childList2 = TREE.GetChildList<UnityEngine.GameObject>(this._lockButton.gameObject);
					if (childList2.ContainsKey( 1 )) {
						this._lockButtonLabel = childList2[1].GetComponent<UILabel>();
						this._lockButtonLabel.text = string.Empty;
					}
				}
			}

			public void SetButtonAction(System.Action action)
			{
				this._buttonAction = action;
			}

			public void SetLockButtonAction(System.Action action)
			{
				this._lockButtonAction = action;
			}

			public void SetTimeEndAction(System.Action action)
			{
				this._timeEndAction = action;
			}

			public void SetEventData(EventData eventData, QUADABEX.TableStageControlData battleData)
			{
				this._eventData = eventData;
				this._battleData = battleData;
				this.CheckEventData();
			}

			/// <summary>
			/// While READY, starts a countdown to the event start with string 283 as the prefix;
			/// while PROGRESS, counts down to the end with string 284. Any other state leaves the
			/// prefix "-" and starts no timer. The difficulty parts are reset, then filled from the
			/// stage data when it exists, with the icon name looked up by battle mode type.
			/// </summary>
			private void CheckEventData()
			{
				System.DateTime dateTime = new System.DateTime(1970, 1, 1);
				double currentServerUnixTime = (double)((GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby).Ticks - dateTime.Ticks) / 10000L);
				EventState eventState = this._eventData.CurrentEventState( currentServerUnixTime );
				this._timerLabelText = "-";
				switch (eventState) {
				case EventState.READY: {
					this._timerLabelText = QUADABEX.TableUIString.GetUIString(283);
					this._timer.StartTimer(Util.ConvertUnixTimeToDateTime(this._eventData.startTime), 0);
					break;
				}
				case EventState.PROGRESS: {
					this._timerLabelText = QUADABEX.TableUIString.GetUIString(284);
					this._timer.StartTimer(Util.ConvertUnixTimeToDateTime(this._eventData.endTime), 0);
					break;
				}}
				if (this._difficultyIcon != null) {
					this._difficultyIcon.gameObject.SetActive( false );
				}
				if (this._difficultyText != null) {
					this._difficultyText.text = string.Empty;
				}
				if (this._battleData != null) {
					if (this._difficultyIcon != null) {
						this._difficultyIcon.gameObject.SetActive( true );
						this._difficultyIcon.spriteName = QUADABEX.PJConst.BATTLE_MODE_DIFFICULTY_ICON[this._battleData.battleModeType];
					}
					if (this._difficultyText != null) {
						this._difficultyText.text = this._battleData.name;
					}
				}
			}

			/// <summary>
			/// With isDeactiveType true, the whole root is shown or hidden. With false, the root
			/// stays visible and its widgets and timer label are tinted white or grey. The timer
			/// tween is reset and runs only while active, and an active request also re-enables an
			/// inactive root.
			/// </summary>
			public void SetActive(bool isActive, bool isDeactiveType = false)
			{
				this._isButtonActive = isActive;
				this._rootButton.enabled = this._isButtonActive;
				if (isDeactiveType) {
					this._rootObejct.SetActive( this._isButtonActive );
				} else {
					UnityEngine.Color color = (this._isButtonActive) ? UnityEngine.Color.white : UnityEngine.Color.gray;
					this.SetColor( color );
					if (this._timerLabel != null) {
						this._timerLabel.color = color;
					}
				}
				if (this._timerTweener != null) {
					this._timerTweener.ResetToBeginning();
					this._timerTweener.enabled = this._isButtonActive;
				}
				if (this._isButtonActive && !this._rootObejct.activeInHierarchy) {
					this._rootObejct.SetActive( true );
				}
			}

			public void SetTimerUIActive(bool isActive)
			{
				if (this._timerIcon != null) {
					this._timerIcon.SetActive( isActive );
				}
				if (this._timerLabel != null) {
					this._timerLabel.gameObject.SetActive( isActive );
				}
			}

			public void SetDifficultyUIActive(bool isActive)
			{
				if (this._difficultyIcon != null) {
					this._difficultyIcon.gameObject.SetActive( isActive );
				}
				if (this._difficultyText != null) {
					this._difficultyText.gameObject.SetActive( isActive );
				}
			}

			private void SetColor(UnityEngine.Color color)
			{
				for (int i = 0; i < this._widgetList.Count; i++) {
					this._widgetList[i].color = color;
				}
			}

			public void SetLock(bool isLock)
			{
				this._isLock = isLock;
				if (this._lockButton != null) {
					this._lockButton.gameObject.SetActive( this._isLock );
				}
			}

			public void SetLockButtonLabel(string text)
			{
				if (this._lockButtonLabel != null) {
					this._lockButtonLabel.text = text;
				}
			}

			/// <summary>
			/// A locked button ignores clicks even when active; clicks on its lock child go to
			/// _lockButtonAction.
			/// </summary>
			private void ButtonClick()
			{
				if (this._isLock) {
					return;
				}
				if (this._isButtonActive) {
					if (this._buttonAction != null) {
						this._buttonAction();
					}
				}
			}

			private void LockButtonClick()
			{
				if (this._lockButtonAction != null) {
					this._lockButtonAction();
				}
			}

			/// <summary>
			/// Each timer tick writes the READY or PROGRESS prefix followed by the remaining time.
			/// </summary>
			private void TimerAction(System.TimeSpan timeSpan)
			{
				if (this._timerLabel != null) {
					this._timerLabel.text = this._timerLabelText + FENNODEXUtil.GetDisplayTimeString(timeSpan);
				}
			}

			/// <summary>
			/// When the countdown ends, the button is greyed out but kept visible, and the optional
			/// end action runs.
			/// </summary>
			private void TimeEndAction()
			{
				this.SetActive(false, false);
				if (this._timeEndAction != null) {
					this._timeEndAction();
				}
			}
		}

		/// <summary>
		/// Child keys under BottomRight.kCommonObj, matching the indexes OnInitialize reads.
		/// </summary>
		private enum BattleModeInfoParts {
			kBattlePageOpen = 2,

			kBattleNewMark,

			kRevisionModeButton = 11,

			kRevisionModeCheck
		}

		private enum BattleModePageInfoTransParts {
			IPLogo = 1,

			WorldText,

			Trophy
		}

		/// <summary>
		/// Child keys of the battle mode panel; OnInitialize reads 21 to 25, 31 and 99.
		/// </summary>
		private enum BattleModeTransParts {
			kBackground = 1,

			kNormalBattle = 21,

			kPracticeBattle,

			kPlunderBattle,

			kTeamBattle,

			kStoryBattle,

			kInfoTrans = 31,

			kCloseBtn = 99
		}

		/// <summary>
		/// Child keys of the booster page button, whose parts SetBoosterPackState switches on and
		/// off.
		/// </summary>
		private enum BoosterPackBtnActionPart {
			Empty = 1,

			GetCompleteAction,

			HasOpenAction,

			BattleGetAction,

			AttendanceGetAction
		}

		private enum BoosterPackParts {
			kPointValue = 1,

			kTimer = 3,

			kReady
		}

		/// <summary>
		/// Values 1 to 4 are the bottom bar child keys and the keys of
		/// _bottomMenuNewMarkObjectDictionary.
		/// </summary>
		private enum Bottom {
			kDeckSettingButton = 1,

			kKingdomButton,

			kQuestButton,

			kShopButton
		}

		private enum BottomLeft {
			kBoosterPackPageBtn = 5,

			kTileDirectingDestinationParent = 6
		}

		private enum BottomRight {
			kCommonObj = 1
		}

		/// <summary>
		/// Indexes into parts or GetPart; kMapInfoOpenButton is 51 and sits out of numeric order.
		/// </summary>
		private enum Parts {
			kLobbyCharacterAttackMotionButton = 1,

			kBoosterPackPage = 7,

			kBattleModeTrans = 20,

			kCloseCollider = 99,

			kFinnSpeechBubble = 101,

			kJakeSpeechBubble = 102,

			kTopRight = 200,

			kBottomLeft = 300,

			kBottomRight = 400,

			kBottom = 450,

			kMapInfoOpenButton = 51,

			kMapInfoPackPage = 500,

			kBoosterPackCheatObject = 999,

			kMiniGameButton = 1000,

			kShowImage = 1003,

			kDailyRewardBuff = 2001,

			kTileDirectingObjectPool = 3000,

			kLobbyBlurMode = 9999
		}

		/// <summary>
		/// The order doubles as the top-right child keys 0 to 5 read in OnInitialize. Only watch
		/// game, ranking, social and event quest have new marks.
		/// </summary>
		public enum TopRight {
			kHelpButton,

			kWatchGameButton,

			kRainkingInfoButton,

			kSocialButton,

			kOptionButton,

			kEventQuestButton
		}
	}
}
