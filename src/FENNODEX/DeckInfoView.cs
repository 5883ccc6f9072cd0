/*
 * Runs the lobby deck screen: it lists the cards of the selected deck, the owned cards outside it,
 * and two groups of unowned placeholder cards, and lets the player switch decks, rename a deck,
 * view or upgrade a card, and place a card into a deck slot. OnInitialize wires the UI tree once;
 * OpenView then rebuilds the card data with SetData and draws it through RefreshView, SetUI and
 * SetCardListUI. Placing a card enters a deck setting mode, in which a floating copy of the card
 * is dragged and dropped onto a deck slot. Every server-confirmed change calls SetData and then
 * RefreshView again, so the data lists always come before the UI that reads them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
	/// <summary>
	/// Screen controller built on ContentsUIBase, which supplies GetPart, the _isInitialize flag
	/// and the open and close hooks overridden here.
	/// </summary>
	public class DeckInfoView : QUADABEX.ContentsUIBase
	{
		/// <summary>
		/// The enums below hold the integer keys used to index the dictionaries that
		/// TREE.GetChildList returns for each level of the UI hierarchy.
		/// </summary>
		private enum DirectingParts
		{
			kDirectingParent = 100,
		}
		
		private enum Parts
		{
			kDragPanel = 1,
			kLoopBackground,
			kBackButton = 10,
			kBackboardButton = 99,
		}

		/// <summary>
		/// Keys of the scroll view's children; OnInitialize also reuses the kAttackMotionButton
		/// child as the widget that grows to fill extra screen height.
		/// </summary>
		private enum DragPanelParts
		{
			kUserDeckUI = 1,
			kDeckCardList = 2,
			kOwnedCardList = 3,
			kPrearrangedCardList = 4,
			kFindableCardList = 5,
			kSelectCardParent = 6,
			kAttackMotionButton = 7,
			kEndOfLine = 10,
		}
		
		private enum UserDeckUIParts
		{
			kDeckSelectTab = 1,
			kDeckNameInputLabel,
			kDeckNameButton,
			kDeckManaAverageValue = 5,
			kCardCollectionInfo,
			kSortCardDataButton,
			/// <summary>
			/// Arrow buttons that step through the deck tabs and wrap at either end.
			/// </summary>
			kDeckChangeLeft = 21,
			kDeckChangeRight,
		}
		
		private enum DeckSelectTabButton
		{
			kDeckButton1 = 1,
			kDeckButton2,
			kDeckButton3,
		}
		
		private enum DeckSelectButtonParts
		{
			kSelectObject = 1,
			kDeckIndexLabel,
		}
		
		private enum DeckNameButtons
		{
			kEditButton = 1,
			kSettingButton,
		}
		
		private enum CardListParts
		{
			kGrid = 1,
		}
		
		private enum CardSortButtonParts
		{
			kSortingTypeLabel = 1,
		}
		
		
		private const string DECK_INFO_PREFAB_PATH = "ListItem/DeckCardInfo";
		private const string DECK_NAME_PREFIX = "Deck";
		private const float CARD_BUTTON_SIZE = 100f;
		private const float NORMAL_ASPECT = 16f / 9f;

		/// <summary>
		/// Ratio of 16:9 to the current width/height ratio; it is only used to stretch the scroll
		/// panel when the screen is no wider than 16:9.
		/// </summary>
		private float _adjustAspect;
		/// <summary>
		/// NGUI pixel size adjustment; the drag coroutine multiplies screen-space input deltas by
		/// it to move the floating card in UI units.
		/// </summary>
		private float _adjustPixelSize;

		private GameObject _directionObject;

		private UIPanel _scrollViewPanel;
		private UIScrollView _scrollView;
		/// <summary>
		/// Handle of the running deck reveal animation, kept so a new refresh can stop it before
		/// starting another.
		/// </summary>
		private Coroutine _setCardListCoroutine;
		private SpringPanel _scrollViewSpringPanel;
		private UIWidget _scrollTopWidget;

		private GameObject _loopBackgroundParent;
		private LoopBackground _loopBackground;
		
		/// <summary>
		/// Deck tab number mapped to that tab's child widgets, which hold the highlight object and
		/// the index label; its Count also sets the wrap range for Prev and Next.
		/// </summary>
		private Dictionary<int, Dictionary<int, UIWidget>> _deckSelectTabDictionary = new Dictionary<int, Dictionary<int, UIWidget>>();
		private UIButton _prevDeckButton;
		private UIButton _nextDeckButton;
		
		private GameObject _deckSelectTabParent;
		
		private UIInput _deckNameInputLabel;
		private Collider _deckNameInputCollider;
		private Dictionary<int, GameObject> _deckNameButtonDictionary;
		
		private UILabel _deckManaAverageValue;
		
		private UILabel _cardCollectionInfo;
		
		private SortCardDataButton _sortCardDataButton;

		private GameObject _deckCardListParent;
		private UIGrid _deckCardListGrid;
		private List<CardData> _deckCardDataList = new List<CardData>();
		private List<DeckInfoItem> _deckCardList = new List<DeckInfoItem>();

		private GameObject _ownedCardListParent;
		private UIGrid _ownedCardListGrid;
		private List<CardData> _ownedCardDataList = new List<CardData>();
		private List<DeckInfoItem> _ownedCardList = new List<DeckInfoItem>();

		private GameObject _prearrangedCardListParent;
		private UIGrid _prearrangedCardListGrid;
		private List<CardData> _prearrangedCardDataList = new List<CardData>();
		private List<DeckInfoItem> _prearrangedCardList = new List<DeckInfoItem>();

		private GameObject _findableCardListParent;
		private UIGrid _findableCardListGrid;
		private List<CardData> _findableCardDataList = new List<CardData>();
		private List<DeckInfoItem> _findableCardList = new List<DeckInfoItem>();
		
		private Transform _endOfLine;

		private Transform _selectCardParent;
		/// <summary>
		/// Floating card shown only in deck setting mode; it carries the card being placed and is
		/// the only drag source that DeckCardItemDropAction accepts.
		/// </summary>
		private DeckInfoItem _selectCardInfoItem;
		private Collider _selectCardDeckInfoItemCollider;
		
		/// <summary>
		/// Highlighted card, or null; SelectSlot(true/false) on it has to be kept in step with this
		/// field, which DeselectCurrentItem does.
		/// </summary>
		private DeckInfoItem _currentSelectItem;

		/// <summary>
		/// 1-based deck number; Prev and Next reload it from the stored selected deck before
		/// stepping.
		/// </summary>
		private int _currentDeckIndex = 1;
		private float _currentDeckManaAverage;
		
		/// <summary>
		/// Number of collectible tier entries counted in SetData, shown against
		/// _currentCollectCardCount as the collection progress.
		/// </summary>
		private int _maxCardCount;
		private int _currentCollectCardCount;

		private bool _isDeckSettingMode;

		private int _deckNameMinLength;
		private int _deckNameMaxLength;

		private bool _isDeckNameEditMode;

		/// <summary>
		/// Camera Y derived from the screen shape in OnInitialize and passed, less a further 70, to
		/// the lobby camera on open.
		/// </summary>
		private float _lobbyCameraY;
		
		/// <summary>
		/// False while the view is open; CloseView sets it true after moving the camera back, so
		/// the camera reset runs once per open.
		/// </summary>
		private bool _isDirection;

		/// <summary>
		/// Scroll panel Y after the aspect stretch; it stays 0 when the screen is wider than 16:9,
		/// because only that branch assigns it.
		/// </summary>
		private float _firstLinePosY;

		private Vector3 _dragStartPosition = Vector3.zero;
		
		protected override void OnInitialize()
		{
			// Screen width over height. For example 1500x1000 gives 1.5, so _adjustAspect becomes
			// 1.778 / 1.5 ≈ 1.185.
			float screenAspect = (float)Screen.width / (float)Screen.height;
			_adjustAspect = NORMAL_ASPECT / screenAspect;
			_adjustPixelSize = UIRoot.GetPixelSizeAdjustment(gameObject);

			GameObject prefabObject;
			Dictionary<int, GameObject> firstTierChild;
			Dictionary<int, GameObject> secondTierChild;
			Dictionary<int, GameObject> thirdTierChild;
			UIButton tempButton;
			
			_directionObject = GetPart<GameObject>(DirectingParts.kDirectingParent);
			// The lookups below run in a fixed order: child dictionaries come first, because every
			// later lookup indexes into them.
			firstTierChild = TREE.GetChildList<GameObject>(_directionObject);
			
			_scrollViewPanel = firstTierChild[(int)Parts.kDragPanel].GetComponent<UIPanel>();
			_scrollView = _scrollViewPanel.GetComponent<UIScrollView>();
			_scrollView.onDragFinished = ScrollFinish;
			thirdTierChild = TREE.GetChildList<GameObject>(_scrollView.gameObject);
			
			#region UI Initialize

			if(NORMAL_ASPECT >= screenAspect)
			{
				// Extra height the panel needs to fill the screen; with _adjustAspect 1.185 a
				// panel 1000 high gains about 185.
				float topYPlus = _scrollViewPanel.height * _adjustAspect - _scrollViewPanel.height;

				_scrollTopWidget = thirdTierChild[(int)DragPanelParts.kAttackMotionButton].GetComponent<UIWidget>();
				_scrollTopWidget.height += (int)topYPlus;
				
				// The panel rect and the clip region are enlarged by the same amount, and the clip
				// centre is shifted down so the added space appears at the top.
				_scrollViewPanel.SetRect(0f, 0f, _scrollViewPanel.width, _scrollViewPanel.height + topYPlus);
				_scrollViewPanel.baseClipRegion = new Vector4(0f, -_scrollViewPanel.height * 0.5f + topYPlus, _scrollViewPanel.width, _scrollViewPanel.height);

				_firstLinePosY = _scrollViewPanel.transform.localPosition.y;
			}

			_loopBackgroundParent = firstTierChild[(int)Parts.kLoopBackground];
			_loopBackground = _loopBackgroundParent.GetComponent<LoopBackground>();
			_loopBackground.SetUp(_scrollView, 495f);
			
			// The spring is added if it is missing, because OpenView and the selection code drive
			// scrolling only through this component.
			_scrollViewSpringPanel = _scrollView.GetComponent<SpringPanel>();
			if(_scrollViewSpringPanel == null)
			{
				_scrollViewSpringPanel = _scrollView.gameObject.AddComponent<SpringPanel>();
			}
			
			tempButton = firstTierChild[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
			EventDelegate.Add(tempButton.onClick, BackButtonClick);

			tempButton = firstTierChild[(int)Parts.kBackboardButton].GetComponent<UIButton>();
			EventDelegate.Add(tempButton.onClick, BackboardButtonClick);

			secondTierChild = TREE.GetChildList<GameObject>(thirdTierChild[(int)DragPanelParts.kUserDeckUI]);
			
			_deckManaAverageValue = secondTierChild[(int)UserDeckUIParts.kDeckManaAverageValue].GetComponent<UILabel>();
			_cardCollectionInfo = secondTierChild[(int)UserDeckUIParts.kCardCollectionInfo].GetComponent<UILabel>();
			
			_sortCardDataButton = secondTierChild[(int)UserDeckUIParts.kSortCardDataButton].GetComponent<SortCardDataButton>();
			_sortCardDataButton.Initialize(SortCardDataButton.SortCardDataButtonType.kNormal);
			_sortCardDataButton.SetSortButtonClickAction(SortCardDataButtonClick);
			
			prefabObject = secondTierChild[(int)UserDeckUIParts.kDeckNameInputLabel];
			_deckNameInputLabel = prefabObject.GetComponent<UIInput>();
			_deckNameInputCollider = prefabObject.GetComponent<Collider>();
			
			_deckNameButtonDictionary = TREE.GetChildList<GameObject>(secondTierChild[(int)UserDeckUIParts.kDeckNameButton]);
			tempButton = _deckNameButtonDictionary[(int)DeckNameButtons.kEditButton].GetComponent<UIButton>();
			EventDelegate.Add(tempButton.onClick, DeckNameEditButtonClick);
			
			tempButton = _deckNameButtonDictionary[(int)DeckNameButtons.kSettingButton].GetComponent<UIButton>();
			EventDelegate.Add(tempButton.onClick, DeckNameSettingButtonClick);

			_prevDeckButton = secondTierChild[(int)UserDeckUIParts.kDeckChangeLeft].GetComponent<UIButton>();
			EventDelegate.Add(_prevDeckButton.onClick, PrevDeckChange);
			_nextDeckButton = secondTierChild[(int)UserDeckUIParts.kDeckChangeRight].GetComponent<UIButton>();
			EventDelegate.Add(_nextDeckButton.onClick, NextDeckChange);
			
			_deckSelectTabParent = secondTierChild[(int)UserDeckUIParts.kDeckSelectTab];
			secondTierChild = TREE.GetChildList<GameObject>(_deckSelectTabParent);
			// Each tab child becomes a select button whose handler is bound by method name, with
			// the tab key as its one parameter, so a click calls DeckSelectButtonClick(key).
			System.Collections.IDictionaryEnumerator deckSelectTabDicEnumerator = (System.Collections.IDictionaryEnumerator)secondTierChild.GetEnumerator();
			
			int deckKey = 0;
			while(deckSelectTabDicEnumerator.MoveNext())
			{
				deckKey = (int)deckSelectTabDicEnumerator.Key;
				prefabObject = deckSelectTabDicEnumerator.Value as GameObject;
				
				_deckSelectTabDictionary.Add(deckKey, TREE.GetChildList<UIWidget>(prefabObject));
				
				tempButton = prefabObject.GetComponent<UIButton>();
				
				EventDelegate selectButton = new EventDelegate(this, "DeckSelectButtonClick");
				EventDelegate.Parameter selectDeckNo = new EventDelegate.Parameter();
				selectDeckNo.value = deckKey;
				selectButton.parameters[0] = selectDeckNo;
				
				EventDelegate.Add(tempButton.onClick, selectButton);
			}

			tempButton = thirdTierChild[(int)DragPanelParts.kAttackMotionButton].GetComponent<UIButton>();
			EventDelegate.Add(tempButton.onClick, AttackMotionButtonClick);
			
			_deckCardListParent = thirdTierChild[(int)DragPanelParts.kDeckCardList];
			secondTierChild = TREE.GetChildList<GameObject>(_deckCardListParent);
			_deckCardListGrid = secondTierChild[(int)CardListParts.kGrid].GetComponent<UIGrid>();
			
			_ownedCardListParent = thirdTierChild[(int)DragPanelParts.kOwnedCardList];
			secondTierChild = TREE.GetChildList<GameObject>(_ownedCardListParent);
			_ownedCardListGrid = secondTierChild[(int)CardListParts.kGrid].GetComponent<UIGrid>();
			
			_prearrangedCardListParent = thirdTierChild[(int)DragPanelParts.kPrearrangedCardList];
			secondTierChild = TREE.GetChildList<GameObject>(_prearrangedCardListParent);
			_prearrangedCardListGrid = secondTierChild[(int)CardListParts.kGrid].GetComponent<UIGrid>();
			
			_findableCardListParent = thirdTierChild[(int)DragPanelParts.kFindableCardList];
			secondTierChild = TREE.GetChildList<GameObject>(_findableCardListParent);
			_findableCardListGrid = secondTierChild[(int)CardListParts.kGrid].GetComponent<UIGrid>();
			
			// One floating card is created here and reused for every placement; deck setting mode
			// only shows it, hides it and moves it.
			_selectCardParent = thirdTierChild[(int)DragPanelParts.kSelectCardParent].transform;
			_selectCardInfoItem = CreateDeckInfoItem(_selectCardParent);
			_selectCardDeckInfoItemCollider = _selectCardInfoItem.GetComponent<Collider>();
			
			_endOfLine = thirdTierChild[(int)DragPanelParts.kEndOfLine].transform;
			#endregion
			
			// 로비 카메라 y 위치 조정
			{
				const float DESIGN_ASPECT = 9f / 16f;
				float aspect = ((float)Screen.height / (float)Screen.width);
				// Offset from the 9:16 height/width design ratio. For a 2340x1080 screen the ratio
				// is about 0.4615, the gap is 0.101, and the result is -70 - 747 × 0.101 × 0.3 ≈
				// -92.6.
				_lobbyCameraY = -70f - 747f * Mathf.Abs(DESIGN_ASPECT - aspect) * 0.3f;
			}
			
			_selectCardInfoItem.SetPressAction(SelectCardItemPressAction);

			// Min and max deck name lengths come from row 1 of the init table;
			// DeckNameSettingButtonClick checks input against them.
			var deckManaAverageTableData = QUADABEX.TableInitTable.GetData(1);
			_deckNameMinLength = deckManaAverageTableData.deckNameLimitMin;
			_deckNameMaxLength = deckManaAverageTableData.deckNameLimitMax;
		}
		
		public override void OpenView()
		{
			// SetData has to run before RefreshView, because SetUI and SetCardListUI read the
			// lists and counts that SetData fills.
			base.OpenView();
			
			SetData();
			
			RefreshView();
			
			// 스프링 초기화
			_scrollViewSpringPanel.target = Vector3.up * _firstLinePosY;
			// The very high strength makes the spring snap to the first line almost at once; the
			// second setup further down then animates from there to its own target.
			_scrollViewSpringPanel.strength = 100000f;
			_scrollViewSpringPanel.enabled = true;
			
			QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyCameraPosition(new Vector3(0f, _lobbyCameraY - 70f, 0f), 1f);
			QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyCameraOrthographicSize(330f, 1f);

			float springYPos = 280f;
			// The two tutorial section start numbers mark a range; the current tutorial step is
			// checked against it to decide whether to start a step on open.
			int tableNoSection6 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section6);
			int tableNoSection7 = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section7);
			
			// 튜토리얼
			if(QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(tableNoSection7, tableNoSection6))
			{
				springYPos = 300f;
				
				int tableNo = QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;

				// 결과 확인에서 튜토리얼을 스킵. 뒤로가기를 막기 위해서 다시 뎁 생성 튜토리얼로 돌린다.
				if(tableNo == 617)
				{
					tableNo = QUADABEX.TableTutorial.GetNextTutorialLink(tableNo);
				}
				
				// ProcessTutorialAddtionalAction runs the on-screen side of each step this
				// tutorial reaches.
				QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(tableNo, ProcessTutorialAddtionalAction, null);
			}

			// 스프링 초기화
			_scrollViewSpringPanel.target = Vector3.up * springYPos;
			_scrollViewSpringPanel.strength = 15f;
			_scrollViewSpringPanel.enabled = true;
			
			// Cleared so that the next CloseView resets the lobby camera again.
			_isDirection = false;
		}

		/// <summary>
		/// Both tutorial helpers use index 0 of their list, so they assume at least one owned card
		/// or deck card is present.
		/// </summary>
		private void SelectTutorialCard()
		{
			_currentSelectItem = _ownedCardList[0];
			_currentSelectItem.SelectSlot(true);
			SetScrollPositionByCurrentSelectItem();
		}

		private void SelectUpgradeTutorialCard()
		{
			_currentSelectItem = _deckCardList[0];
			_currentSelectItem.SelectSlot(true);
			SetScrollPositionByCurrentSelectItem();
		}

		/// <summary>
		/// Tutorial step callback that performs each step's on-screen action. It reports isFinish =
		/// true through processFinishAction unless a case returns early; step numbers not listed
		/// only report finish.
		/// </summary>
		private void ProcessTutorialAddtionalAction(int tableNo, Action<bool> blockerSettingAction, Action<bool> processFinishAction)
		{
			bool isFinish = true;
			
			switch(tableNo)
			{
				// 카드를 덱에 추가하는 Y 표시 튜토리얼
				case 604:
					{
						SelectTutorialCard();
						_scrollViewSpringPanel.target = Vector3.up * 470f;
						_scrollViewSpringPanel.strength = 15f;
						_scrollViewSpringPanel.enabled = true;
					}
					break;
				
				// 카드를 덱에 추가하는 튜토리얼
				case 607:
					{
						SelectTutorialCard();
						
						_scrollViewSpringPanel.target = Vector3.up * 470f;
						_scrollViewSpringPanel.strength = 15f;
						_scrollViewSpringPanel.enabled = true;
						
						// Enters deck setting mode with the selected owned card as the card being
						// placed.
						DeckSettingButtonClickAction(_currentSelectItem.cardData);
					}
					break;
				
				// 덱에 있는 카드 정보에서 덱으로 올려놓는 튜토리얼
				case 608:
					{
						SelectTutorialCard();
						
						_scrollViewSpringPanel.target = Vector3.up * 470f;
						_scrollViewSpringPanel.strength = 15f;
						_scrollViewSpringPanel.enabled = true;
						
						DeckSettingButtonClickAction(_currentSelectItem.cardData);

						// Places the card held by the floating item into deck slot 1, the first
						// deck item, through the same server request a drop uses.
						DeckInfoItem targetCardData = _deckCardList[0];
						ChangeDeck(targetCardData);
					}
					break;
				
				// 성장 튜토리얼
				case 611:
					{
						SelectUpgradeTutorialCard();
					}
					break;
				
				// 카드 정보 튜토리얼
				case 613:
					{
						SelectUpgradeTutorialCard();
						OpenCardInfoPopup(_currentSelectItem.cardData, _currentSelectItem.currentItemType);
					}
					break;
				
				// 카드 성장 튜토리얼
				case 616:
					{
						SelectUpgradeTutorialCard();
						UpgradeCardButtonClick(_currentSelectItem.cardData);
					}
					break;
				
				// 카드 레벨업 팝업을 강제로 닫는다
				case 617:
					{
						CardLevelUpPopup popup = QUADABEX.PopupBase.GetPopup<CardLevelUpPopup>(QUADABEX.UIPopupNo.kCardLevelUpPopup);
						if(popup.isOpen)
						{
							popup.ClosePopup();
						}
					}
					break;
				
				case 620:
					{
						UserCardInfoPopup popup = QUADABEX.PopupBase.GetPopup<UserCardInfoPopup>(QUADABEX.UIPopupNo.kUserCardInfoPopup);
						if(popup.isOpen)
						{
							popup.ClosePopup();
						}
					}
					break;
				
				case 621:
					{
						// Finish is reported as false before the back button runs, and the return
						// keeps the common report below from running a second time.
						processFinishAction(false);
						QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.RunBackButton();
						return;
					}
			}
			
			processFinishAction(isFinish);
		}
		
		/// <summary>
		/// Leaves name edit mode and clears the selection before the base close, so the next open
		/// starts with nothing highlighted.
		/// </summary>
		public override void CloseView()
		{
			_isDeckNameEditMode = false;
			DeselectCurrentItem();
			
			_scrollView.ResetPosition();
			
			base.CloseView();
			
			QUADABEX.Debug.LogWarning("\t\t\t_isDirection : " + _isDirection);

			if(!_isDirection)
			{
				QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyCameraPositionToOrigin(1f);
				QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyCameraOrthographicSizeToOrigin(1f);
				
				_isDirection = true;
			}
		}

		/// <summary>
		/// Does nothing until the base class has initialised. Otherwise it leaves deck setting
		/// mode, rebuilds the UI, and then restores the highlight on the selected item, since
		/// rebuilding rewrites the item data.
		/// </summary>
		public void RefreshView(bool isSetCardListEffect = true)
		{
			if(!_isInitialize)
			{
				return;
			}
			
			DeckSettingMode(false);
			
			SetUI(isSetCardListEffect);

			if(_currentSelectItem != null)
			{
				_currentSelectItem.SelectSlot(true);
			}
		}
		
		private void DeselectCurrentItem()
		{
			if(_currentSelectItem == null)
			{
				return;
			}
			
			_currentSelectItem.SelectSlot(false);
			_currentSelectItem = null;
		}

		/// <summary>
		/// Shows or hides the floating card, resetting its position and scale on every call. Only
		/// when the mode actually changes does it swap the deck slot click handlers, attach drop
		/// handlers while setting, and lock scrolling during setting.
		/// </summary>
		private void DeckSettingMode(bool isSettingMode)
		{
			bool isPrevMode = _isDeckSettingMode;
			
			_isDeckSettingMode = isSettingMode;

			_selectCardInfoItem.gameObject.SetActive(_isDeckSettingMode);
			_selectCardDeckInfoItemCollider.enabled = _isDeckSettingMode;
			
			_selectCardInfoItem.transform.localPosition = Vector3.zero;
			_selectCardInfoItem.transform.localScale = Vector3.one;

			if(isPrevMode != _isDeckSettingMode)
			{
				EventDelegate eventDelegate = null;
				
				if(!isSettingMode)
				{
					eventDelegate = new EventDelegate(SelectCardItem);
				}
				else
				{
					eventDelegate = new EventDelegate(SelectCardItemForChangeDeck);
				}
				
				for(int i = 0; i < _deckCardList.Count; ++i)
				{
					// Both handlers are cleared before the new click handler is set, so a slot
					// never keeps the handler from the other mode.
					_deckCardList[i].SetSlotEventDelegate(null);
					_deckCardList[i].SetDropAction(null);
					
					_deckCardList[i].SetSlotEventDelegate(eventDelegate);

					if(isSettingMode)
					{
						_deckCardList[i].SetDropAction(DeckCardItemDropAction);
					}

					_deckCardList[i].SetDeckSettingDirection(_isDeckSettingMode);
				}

				_scrollView.enabled = !_isDeckSettingMode;
			}
		}

		/// <summary>
		/// Rebuilds every card list from stored user data and the ladder tier table, then
		/// recomputes the collection counts and the mana average. The sort button receives the
		/// three non-deck lists by reference and sorts them in place; the deck list is left in slot
		/// order.
		/// </summary>
		private void SetData()
		{
			_deckCardDataList.Clear();
			_ownedCardDataList.Clear();
			_prearrangedCardDataList.Clear();
			_findableCardDataList.Clear();

			_maxCardCount = 0;
			_currentCollectCardCount = 0;
			
			OutGameDeckData userDeckData = GSingleton<StorageUser>.instance.userData.privateUserData.currentDeckData;

			List<int> totalDataList = new List<int>();

			System.Collections.IDictionaryEnumerator totalCardDataEnumerator = null;
			ulong unitNo = 0;
			CardData currentCardData = null;

			// Deck cards keep slot order: the entry at index i is the card in slot i+1.
			_deckCardDataList = new List<CardData>(userDeckData.cardUnitNoList.Count);
			for(int i = 0; i < userDeckData.cardUnitNoList.Count; ++i)
			{
				unitNo = userDeckData.cardUnitNoList[i];
				_deckCardDataList.Add(GSingleton<StorageUser>.instance.GetCardData(unitNo));
			}

			totalCardDataEnumerator = GSingleton<StorageUser>.instance.GetAllCardListEnumerator();
			while(totalCardDataEnumerator.MoveNext())
			{
				unitNo = (ulong)totalCardDataEnumerator.Key;
				currentCardData = totalCardDataEnumerator.Value as CardData;

				// Owned cards that are not in the current deck go to the owned list, but every
				// owned card's origin table number is recorded for the tier check below.
				if(!userDeckData.IsContainUnitNo(unitNo))
				{
					_ownedCardDataList.Add(currentCardData);
				}

				totalDataList.Add(currentCardData.originTableNo);
			}

			_currentCollectCardCount = totalDataList.Count;

			System.Collections.IDictionaryEnumerator rewardSheetListDataEnumerator = (System.Collections.IDictionaryEnumerator)QUADABEX.TableLadderTier.GetSheet().GetEnumerator();
			QUADABEX.TableLadderTierData rewardSheetData = null;

			int cardTableNo = 0;
			bool isCard = false;
			
			// Walks the appear list of every ladder tier. Owned entries, and unowned entries that
			// pass the filters, add to _maxCardCount; an entry listed under several tiers adds
			// each time.
			while(rewardSheetListDataEnumerator.MoveNext())
			{
				rewardSheetData = rewardSheetListDataEnumerator.Value as QUADABEX.TableLadderTierData;
				
				for(int i = 0; i < rewardSheetData.appearUnitList.Count; ++i)
				{
					cardTableNo = rewardSheetData.appearUnitList[i];

					isCard = false;

					if(cardTableNo == 0)
					{
						continue;
					}
					
					// Linear search over the owned table numbers, so this check costs owned cards
					// × tier entries.
					for(int j = 0; j < totalDataList.Count; ++j)
					{
						if(totalDataList[j] == cardTableNo)
						{
							isCard = true;
							break;
						}
					}

					if(!isCard)
					{
						QUADABEX.TableCardData tableCardData = QUADABEX.TableCard.GetData(cardTableNo);
						if(tableCardData == null)
						{
							continue;
						}
						
						QUADABEX.CardPublicType cardPublicType = tableCardData.cardPublicType;

						if(cardPublicType == QUADABEX.CardPublicType.Close || cardPublicType == QUADABEX.CardPublicType.NONE)
						{
							continue;
						}

						// Placeholder CardData with card number 0 for a card the user does not
						// have, filed by public type; public types other than Open and Prearranged
						// still count but join no list.
						CardData targetCardData = new CardData(0ul, cardTableNo,1, 0, 0);

						if(cardPublicType == QUADABEX.CardPublicType.Open)
						{
							_findableCardDataList.Add(targetCardData);
						}
						else if(cardPublicType == QUADABEX.CardPublicType.Prearranged)
						{
							_prearrangedCardDataList.Add(targetCardData);
						}
					}
					
					++_maxCardCount;
				}
			}
			
			// 평균 코스트
			float summonCost = 0f;
			for(int i = 0; i < _deckCardDataList.Count; ++i)
			{
				summonCost += QUADABEX.TableCard.GetData(_deckCardDataList[i].tableNo).summonCost;
			}
			// Mean summon cost of the deck cards, e.g. costs 2, 3 and 4 average to 3.0.
			_currentDeckManaAverage = summonCost / _deckCardDataList.Count;
			
			// 카드 리스트 정렬을 각 카드데이터리스트들로 초기화
			_sortCardDataButton.ClearAllCardDataList();
			_sortCardDataButton.AddCardDataList(ref _ownedCardDataList);
			_sortCardDataButton.AddCardDataList(ref _prearrangedCardDataList);
			_sortCardDataButton.AddCardDataList(ref _findableCardDataList);
			
			// 마지막에 리스트 정렬
			_sortCardDataButton.SortAllCardDataList();
		}
		
		/// <summary>
		/// Creates one list card from the prefab under the given parent and wires its info, deck
		/// setting and slot click handlers; slot clicks go to normal selection until
		/// DeckSettingMode swaps them.
		/// </summary>
		private DeckInfoItem CreateDeckInfoItem(Transform parent)
		{
			GameObject prefabObject = QUADABEX.ResourceLoader.CreatePrefab(DECK_INFO_PREFAB_PATH, parent, false);
			DeckInfoItem itemInstance = prefabObject.GetComponent<DeckInfoItem>();
			
			itemInstance.Initialize();
			itemInstance.SetInfoButtonClickAction(CardInfoPopupOpenAction);
			itemInstance.SetDeckSettingButtonClickAction(DeckSettingButtonClickAction);
			itemInstance.SetSlotEventDelegate(new EventDelegate(SelectCardItem));
			
			return itemInstance;
		}
		
		/// <summary>
		/// Height of a grid holding dataCount cells, found by rounding up to whole lines. For
		/// example 9 cards at 4 per line give (9-1)/4 + 1 = 3 lines, times the cell height and the
		/// grid's Y scale.
		/// </summary>
		private float GetCardListHeight(UIGrid grid, int dataCount)
		{
			if(dataCount == 0)
			{
				return 0;
			}
			
			int lineCount = (dataCount - 1) / grid.maxPerLine;
			lineCount++;
			return lineCount * grid.cellHeight * grid.transform.localScale.y;
		}
		
		/// <summary>
		/// Makes the pool of card objects as large as the data list, reusing existing objects. With
		/// 5 data and 3 objects it keeps 3 active and creates 2; with 2 data and 5 objects it keeps
		/// 2 active and deactivates indices 2 to 4.
		/// </summary>
		private void SetCardObjectList(List<CardData> dataList, List<DeckInfoItem> cardObjectList, Transform parent)
		{
			int cardCountDifference = dataList.Count - cardObjectList.Count;
			
			int activeCount = cardCountDifference >= 0 ? cardObjectList.Count : dataList.Count;
			
			for(int i = 0; i < activeCount; ++i)
			{
				cardObjectList[i].gameObject.SetActive(true);
			}

			if(cardCountDifference == 0)
			{
				return;
			}
			
			if(cardCountDifference > 0) // 데이터가 부족해서 오브젝트 생성
			{
				for(int i = 0; i < cardCountDifference; ++i)
				{
					cardObjectList.Add(CreateDeckInfoItem(parent));
				}
			}
			else // 오브젝트가 많아 비활성화
			{
				for(int i = dataList.Count; i < cardObjectList.Count; ++i)
				{
					cardObjectList[i].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Draws the tabs, card lists and labels. The owned, prearranged and findable blocks are
		/// stacked downward by their computed heights, so SetCardListUI has to finish first.
		/// </summary>
		private void SetUI(bool isSetCardListEffect = true)
		{
			int currentDeckIndex = GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo;

			System.Collections.IDictionaryEnumerator dicEnumerator = (System.Collections.IDictionaryEnumerator)_deckSelectTabDictionary.GetEnumerator();

			int key = 0;
			bool isCurrentDeck = false;
			Dictionary<int, UIWidget> partsDic = null;
			GameObject background = null;
			UILabel deckNumberLabel = null;

			Transform backgroundParent = null;

			while(dicEnumerator.MoveNext())
			{
				key = (int)dicEnumerator.Key;
				// Only the tab whose key equals the stored selected deck number shows its
				// highlight object.
				isCurrentDeck = key == currentDeckIndex;

				partsDic = dicEnumerator.Value as Dictionary<int, UIWidget>;
				background = partsDic[(int)DeckSelectButtonParts.kSelectObject].gameObject;
				background.SetActive(isCurrentDeck);

				deckNumberLabel = partsDic[(int)DeckSelectButtonParts.kDeckIndexLabel] as UILabel;

				if(isCurrentDeck)
				{
					backgroundParent = background.transform.parent;
				}
			}
			
			SetCardListUI(isSetCardListEffect);

			Vector3 currentPosition = Vector3.zero;
			// Stacking example: owned parent at -400 with 3 lines of 150 puts the prearranged
			// block at -850; the findable block then also drops by its own height plus one
			// CARD_BUTTON_SIZE gap.
			float yPos = _ownedCardListParent.transform.localPosition.y; 
			yPos -= this.GetCardListHeight(_ownedCardListGrid, _ownedCardDataList.Count);
			
			currentPosition = _prearrangedCardListParent.transform.localPosition;
			currentPosition.y = yPos;
			_prearrangedCardListParent.transform.localPosition = currentPosition;
			yPos -= this.GetCardListHeight(_prearrangedCardListGrid, _prearrangedCardDataList.Count);
			yPos -= CARD_BUTTON_SIZE;
			
			currentPosition = _findableCardListParent.transform.localPosition;
			currentPosition.y = yPos;
			_findableCardListParent.transform.localPosition = currentPosition;
			yPos -= this.GetCardListHeight(_findableCardListGrid, _findableCardDataList.Count);
			
			// The end marker goes below the last block, which gives the scroll view the full
			// content length.
			currentPosition = _endOfLine.localPosition;
			currentPosition.y = yPos;
			_endOfLine.localPosition = currentPosition;
			
			// The "#.0" format drops a leading zero, so 0.5 shows as ".5".
			_deckManaAverageValue.text = _currentDeckManaAverage.ToString("#.0");

			string cardCollectionInfoString = QUADABEX.TableUIString.GetUIString(118);
			// UI string 118 is a format string that receives the collected count and the max
			// count, in that order.
			_cardCollectionInfo.text = string.Format(cardCollectionInfoString, _currentCollectCardCount.ToString(), _maxCardCount.ToString());

			_isDeckNameEditMode = false;
			SetDeckNameUI();
		}

		/// <summary>
		/// Hides every pooled item, then shows the first dataList.Count items one every 0.05 s with
		/// their appear effect; 8 deck cards take about 0.4 s.
		/// </summary>
		private IEnumerator SetCardListWithTweeners(List<DeckInfoItem> deckInfoItemList, List<CardData> dataList)
		{
			for(int i = 0; i < deckInfoItemList.Count; ++i)
			{
				deckInfoItemList[i].gameObject.SetActive(false);
			}
			
			for(int i = 0; i < dataList.Count; ++i)
			{
				deckInfoItemList[i].gameObject.SetActive(true);
				deckInfoItemList[i].SetAppearDirectionActive(true);

				yield return new WaitForSeconds(0.05f);
			}

			yield return null;
		}
		
		/// <summary>
		/// Fills the four lists, giving each item its data and list type. Deck items also get their
		/// 1-based slot number, which ChangeDeck later sends. A list with no data hides its whole
		/// parent block.
		/// </summary>
		private void SetCardListUI(bool isSetCardListEffect = true)
		{
			DeckInfoItem infoObjectInstance = null;
			
			// 덱 카드 리스트
			SetCardObjectList(_deckCardDataList, _deckCardList, _deckCardListGrid.transform);
			for(int i = 0; i < _deckCardDataList.Count; ++i)
			{
				infoObjectInstance = _deckCardList[i];
				infoObjectInstance.SetData(_deckCardDataList[i], DeckInfoItem.CardInfoItemType.kDeck, i + 1);
			}
			
			_deckCardListGrid.Reposition();
			_deckCardListParent.SetActive(_deckCardDataList.Count != 0);

			// Any reveal still running is stopped first so that two coroutines never toggle the
			// same deck items.
			if (_setCardListCoroutine != null)
				this.StopCoroutine(_setCardListCoroutine);
			if(isSetCardListEffect)
			{
				_setCardListCoroutine = this.StartCoroutine(SetCardListWithTweeners(_deckCardList, _deckCardDataList));
			}

			// 보유 카드 리스트
			SetCardObjectList(_ownedCardDataList, _ownedCardList, _ownedCardListGrid.transform);
			for(int i = 0; i < _ownedCardDataList.Count; ++i)
			{
				infoObjectInstance = _ownedCardList[i];
				infoObjectInstance.SetData(_ownedCardDataList[i], DeckInfoItem.CardInfoItemType.kOwned);
			}
			
			_ownedCardListGrid.Reposition();
			_ownedCardListParent.SetActive(_ownedCardDataList.Count != 0);

			// 프리어라인지 리스트
			SetCardObjectList(_prearrangedCardDataList, _prearrangedCardList, _prearrangedCardListGrid.transform);
			for(int i = 0; i < _prearrangedCardDataList.Count; ++i)
			{
				infoObjectInstance = _prearrangedCardList[i];
				infoObjectInstance.SetData(_prearrangedCardDataList[i], DeckInfoItem.CardInfoItemType.kPrearranged);
			}
			
			_prearrangedCardListGrid.Reposition();
			_prearrangedCardListParent.SetActive(_prearrangedCardDataList.Count != 0);
			
			// 미획득 카드 리스트
			SetCardObjectList(_findableCardDataList, _findableCardList, _findableCardListGrid.transform);
			for(int i = 0; i < _findableCardDataList.Count; ++i)
			{
				infoObjectInstance = _findableCardList[i];
				infoObjectInstance.SetData(_findableCardDataList[i], DeckInfoItem.CardInfoItemType.kFindable);
			}
			
			_findableCardListGrid.Reposition();
			_findableCardListParent.SetActive(_findableCardDataList.Count != 0);
		}

		private void SetDeckNameUI()
		{
			// Deck names are stored locally under "Deck" plus the deck number; when none is saved,
			// UI string 741 is formatted with the deck number.
			string selectedDeckNameKey = DECK_NAME_PREFIX + GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo.ToString();
			string selectedDeckName = EncryptedPlayerPrefs.GetString(selectedDeckNameKey);

			if (string.IsNullOrEmpty(selectedDeckName))
			{
				selectedDeckName = string.Format(QUADABEX.TableUIString.GetUIString(741), GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo);
			}
			
			_deckNameInputLabel.label.text = selectedDeckName;
			// The input collider is enabled only in edit mode, so the name field can be focused
			// only after the edit button is pressed; the edit and confirm buttons swap with it.
			_deckNameInputCollider.enabled = _isDeckNameEditMode;
			
			_deckNameButtonDictionary[(int)DeckNameButtons.kEditButton].SetActive(!_isDeckNameEditMode);
			_deckNameButtonDictionary[(int)DeckNameButtons.kSettingButton].SetActive(_isDeckNameEditMode);
		}
		
		private void ScrollStarted()
		{
			if (Input.touchCount > 0)
			{
				_dragStartPosition = Input.GetTouch(0).position;
			}
		}

		/// <summary>
		/// Any drag of the scroll view clears the current selection.
		/// </summary>
		private void ScrollFinish()
		{
			DeselectCurrentItem();
		}
		
		/// <summary>
		/// A tap on the backboard cancels deck setting mode without animating the list again.
		/// </summary>
		private void BackboardButtonClick()
		{
			if(_isDeckSettingMode)
			{
				DeckSettingMode(false);
				RefreshView(false);
			}
		}

		/// <summary>
		/// Asks the server to switch the selected deck and reloads everything in the callback;
		/// tapping the deck already selected sends nothing.
		/// </summary>
		private void DeckSelectButtonClick(int deckIndex)
		{
			if(GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo == deckIndex)
			{
				return;
			}

			GSingleton<GameInfoNetManager>.instance.RequestSelectdeck(deckIndex, delegate(int deckIdx)
			                                                    	         {
																					// The index is updated only after the server
																					// confirms. Prev and Next step from the stored
																					// selected deck number.
																					_currentDeckIndex = deckIdx;
																					DeselectCurrentItem();
																					SetData();
																					RefreshView();
																					
																					QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyUnit(0);
																				}
			                                                  	);
		}
		
		private void PrevDeckChange()
		{
			// Steps back from the stored deck number and wraps from 1 to the last tab, e.g. with 3
			// tabs deck 1 goes to 3.
			_currentDeckIndex = GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo;
			_currentDeckIndex--;

			if(_currentDeckIndex < 1)
			{
				_currentDeckIndex = _deckSelectTabDictionary.Count;
			}
			
			DeckSelectButtonClick(_currentDeckIndex);
		}
		
		private void NextDeckChange()
		{
			// Steps forward and wraps past the last tab to 1, e.g. with 3 tabs deck 3 goes to 1.
			_currentDeckIndex = GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo;
			_currentDeckIndex++;
			
			if(_currentDeckIndex > _deckSelectTabDictionary.Count)
			{
				_currentDeckIndex = 1;
			}
			
			DeckSelectButtonClick(_currentDeckIndex);
		}

		private void DeckNameEditButtonClick()
		{
			_isDeckNameEditMode = true;
			SetDeckNameUI();
			// The input is focused right after its collider is enabled by SetDeckNameUI.
			_deckNameInputLabel.isSelected = true;
		}

		private void DeckNameSettingButtonClick()
		{
			string inputDeckName = _deckNameInputLabel.value;
			
			// The bounds are inclusive: with min 2 and max 10, names of 1 or 11 characters are
			// rejected with a toast and the view stays in edit mode.
			if(inputDeckName.Length < _deckNameMinLength || inputDeckName.Length > _deckNameMaxLength)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(QUADABEX.TableUIString.GetUIString(728), _deckNameMinLength, _deckNameMaxLength), "Sound/Se/", "failure_sound");
				return;
			}

			_isDeckNameEditMode = false;
			
			string selectedDeckNameKey = DECK_NAME_PREFIX + GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo.ToString();
			
			EncryptedPlayerPrefs.SetString(selectedDeckNameKey, _deckNameInputLabel.value);
			
			SetDeckNameUI();
		}
		
		private void SortCardDataButtonClick()
		{
			DeselectCurrentItem();
			RefreshView(false);
		}
		
		private void AttackMotionButtonClick()
		{

			QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyUnitState(UnitState.Attack);
			// The pending return to the move state is cancelled first, so repeated taps restart
			// the timer instead of stacking calls.
			this.CancelInvoke("SetCurrentUnitsToMove");
			this.Invoke("SetCurrentUnitsToMove", QUADABEX.MonoSingleton<LobbyMain>.instance.GetAttackAnimationTime());
		}
		
		private void SetCurrentUnitsToMove()
		{
			QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyUnitState(UnitState.Move);
		}
		
		private void BackButtonClick()
		{
			QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.RunBackButton();
		}

		/// <summary>
		/// Click handler for list items in normal mode; DeckInfoItem.current is the item that
		/// raised the click. Whichever branch runs, the clicked item ends up selected and
		/// highlighted.
		/// </summary>
		private void SelectCardItem()
		{
			DeckInfoItem currentItem = DeckInfoItem.current;
			
			if(_currentSelectItem == null)
			{
				_currentSelectItem = currentItem;

				_currentSelectItem.SelectSlot(true);
			}
			else
			{
				DeselectCurrentItem();
				
				if(_currentSelectItem != currentItem)
				{
					DeselectCurrentItem();

					_currentSelectItem = currentItem;
					_currentSelectItem.SelectSlot(true);
				}
			}
			
			// 클릭한 카드의 정보를 3D 로비에 표시
			if(_currentSelectItem.currentItemType != DeckInfoItem.CardInfoItemType.kFindable
			   && _currentSelectItem.currentItemType != DeckInfoItem.CardInfoItemType.kPrearranged)
			{
                QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyUnit(_currentSelectItem.cardData.cardTableData.no);
				
				AttackMotionButtonClick();
			}
			
			SetScrollPositionByCurrentSelectItem();
		}

		/// <summary>
		/// Scrolls so the selected card is visible. Its Y is the list block Y plus the grid Y plus
		/// its own scaled Y, and the owned grid's cell height and scale stand in for every list.
		/// </summary>
		private void SetScrollPositionByCurrentSelectItem()
		{
			if(_currentSelectItem == null)
			{
				QUADABEX.Debug.LogError("[DeckInfoView] SetScrollPositionByCurrentSelectItem, _currentSelectItem is null.");
				return;
			}
			
			float scrollMaxYPos = _scrollViewPanel.transform.localPosition.y - _firstLinePosY;
			float cardHeight = _ownedCardListGrid.cellHeight * _ownedCardListGrid.transform.localScale.y;
			float maxScrollDistance = 0f;

			maxScrollDistance += _currentSelectItem.transform.parent.parent.localPosition.y;
			maxScrollDistance += _currentSelectItem.transform.parent.localPosition.y;
			maxScrollDistance += _currentSelectItem.transform.localPosition.y * _ownedCardListGrid.transform.localScale.y;
			
			// This is the case where the card lies past the bottom of the view; the spring moves
			// it up to the bottom edge, minus one button size. Deck cards are exempt and keep the
			// current scroll.
			if(scrollMaxYPos + _scrollViewPanel.GetViewSize().y - cardHeight < -maxScrollDistance)
			{
				// 스크롤할 필요 없음.
				if(_deckCardList.Contains(_currentSelectItem))
				{
					return;
				}
				
				_scrollViewSpringPanel.target = Vector3.down * (maxScrollDistance - _firstLinePosY + _scrollViewPanel.GetViewSize().y - cardHeight - CARD_BUTTON_SIZE);
				_scrollViewSpringPanel.strength = 15f;
				_scrollViewSpringPanel.enabled = true;
			}
			else if(scrollMaxYPos + cardHeight > -maxScrollDistance)
			{
				_scrollViewSpringPanel.target = Vector3.down * (maxScrollDistance - _firstLinePosY + cardHeight);
				_scrollViewSpringPanel.strength = 15f;
				_scrollViewSpringPanel.enabled = true;
			}
		}
		
		/// <summary>
		/// Slot click handler during deck setting mode: tapping a deck slot places the floating
		/// card there.
		/// </summary>
		private void SelectCardItemForChangeDeck()
		{
			DeckInfoItem currentItem = DeckInfoItem.current;
			
			ChangeDeck(currentItem);
		}
		
		private void DeckCardItemDropAction(GameObject dragObject, GameObject dropObject)
		{
			// Only a drop of the floating card counts; drops of other draggable items are ignored.
			if(dragObject.gameObject.GetInstanceID() != _selectCardInfoItem.gameObject.GetInstanceID())
			{
				return;
			}
			
			DeckInfoItem deckInfoItem = dropObject.GetComponent<DeckInfoItem>();

			if(deckInfoItem == null)
			{
				return;
			}
			
			// The release had scheduled a refresh by name; stopping it keeps the floating card in
			// place until the server answers and ChangeDeck refreshes.
			this.StopCoroutine("WaitForRefreshView");
			
			ChangeDeck(deckInfoItem);
		}

		/// <summary>
		/// Sends the card held by the floating item for the target slot. The slot index is 1-based
		/// on the wire and is converted to 0-based for the local deck data in the callback, which
		/// then reloads and redraws.
		/// </summary>
		private void ChangeDeck(DeckInfoItem item)
		{
			int deckIndex = item.slotIndex;
			
			CardData cardData = _selectCardInfoItem.cardData;
			
			GSingleton<GameInfoNetManager>.instance.RequestSetCardInDeck(GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo, deckIndex, cardData.cardNo, 
			                                        delegate(int deckidx, int slotIndex, ulong cardNo)
													{
														OutGameDeckData userDeckData = GSingleton<StorageUser>.instance.GetDeckData(deckidx);
														userDeckData.SetCardUnitNoInDeck(slotIndex - 1, cardNo);
														
														DeselectCurrentItem();
														SetData();
														RefreshView(false);
													}
			                                       );
		}
		
		/// <summary>
		/// Pressing starts the drag loop. Releasing stops it and schedules a refresh at the end of
		/// the frame, which a drop in the same frame can cancel.
		/// </summary>
		private void SelectCardItemPressAction(bool isPress)
		{
			if(isPress)
			{
				this.StartCoroutine("SelectItemDragCoroutine");
			}
			else
			{
				this.StopCoroutine("SelectItemDragCoroutine");
				this.StartCoroutine("WaitForRefreshView");
			}
		}

		/// <summary>
		/// Runs every frame until SelectCardItemPressAction stops it by name. The floating card
		/// follows the pointer by input delta, and whatever item UpdatePressed reports as under it
		/// is scaled to 1.2, with the previous one reset to 1.
		/// </summary>
		private IEnumerator SelectItemDragCoroutine()
		{
			iTween.ScaleTo(_selectCardDeckInfoItemCollider.gameObject, iTween.Hash("scale", Vector3.one * 1.05f, "islocal", true, "time", 0.1f, "easetype", iTween.EaseType.easeOutBack));
			
			// The collider stays off for the rest of the drag; the next DeckSettingMode call turns
			// it back on.
			_selectCardDeckInfoItemCollider.enabled = false;
			
			Vector3 currentMousePosition = Util.GetInputPosition();
			Vector3 prevMousePosition = currentMousePosition;
			Vector3 deltaMousePosition = Vector3.zero;
			
			Vector3 tempPosition = Vector3.zero;
			
			DeckInfoItem preCardInfoItem = null;
			DeckInfoItem curCardInfoItem = null;

			while(true)
			{
				currentMousePosition = Util.GetInputPosition();
				deltaMousePosition = currentMousePosition - prevMousePosition;
				prevMousePosition = currentMousePosition;
				
				tempPosition = _selectCardInfoItem.transform.localPosition + deltaMousePosition * _adjustPixelSize;
				
				_selectCardInfoItem.transform.localPosition = tempPosition;
				
				curCardInfoItem = _selectCardInfoItem.UpdatePressed() as DeckInfoItem;

				if(preCardInfoItem != null)
				{
					preCardInfoItem.transform.localScale = Vector3.one;
				}
				
				if(curCardInfoItem != null)
				{
					curCardInfoItem.transform.localScale = Vector3.one * 1.2f;
				}
				
				preCardInfoItem = curCardInfoItem;
				
				yield return null;
			}
		}
		
		private IEnumerator WaitForRefreshView()
		{
			// Waiting to the end of the frame leaves room for a drop handler in the same frame to
			// stop this coroutine first.
			yield return new WaitForEndOfFrame();
			
			DeselectCurrentItem();
			RefreshView(false);
			
			yield return null;
		}

		/// <summary>
		/// The info button opens either the normal card popup or, for the special variant, the
		/// special info popup.
		/// </summary>
		private void CardInfoPopupOpenAction(CardData cardData, DeckInfoItem.CardInfoItemType cardInfoItemType, bool isSpecialOpen)
		{
			if(!isSpecialOpen)
			{
				OpenCardInfoPopup(cardData, cardInfoItemType);
			}
			else
			{
                SpecialButtonClickAction(cardData);
			}
		}

		private void OpenCardInfoPopup(CardData cardData, DeckInfoItem.CardInfoItemType cardInfoItemType)
		{
			// Opening a card's info removes it from this user's new card list.
			QUADABEX.PJPlayerPrefs.RemoveList(QUADABEX.PJConst.NEW_CARD_LIST + GSingleton<StorageUser>.instance.userNo.ToString(), cardData.cardNo);

			// Findable placeholders open a separate popup variant; every other type opens the
			// normal card info popup.
			QUADABEX.UIPopupNo popupType = cardInfoItemType == DeckInfoItem.CardInfoItemType.kFindable ? QUADABEX.UIPopupNo.kUserCardInfoFindablePopup : QUADABEX.UIPopupNo.kUserCardInfoPopup;
			
			UserCardInfoPopup popup = QUADABEX.PopupBase.GetPopup<UserCardInfoPopup>(popupType);
			
			popup.OpenDefaultPopup();
			
			popup.SetData(cardData, cardInfoItemType);
			// The popup's buttons route back into deck setting, upgrade and special handling here.
			popup.SetAction(DeckSettingButtonClickAction, UpgradeCardButtonClick, SpecialButtonClickAction);
		}
		
		/// <summary>
		/// Loads the card into the floating item with no list type and slot 0, enters setting mode,
		/// and hides the three non-deck lists so only deck slots remain as targets.
		/// </summary>
		private void DeckSettingButtonClickAction(CardData cardData)
		{
			_selectCardInfoItem.SetData(cardData, DeckInfoItem.CardInfoItemType.kNone, 0);
			
			DeckSettingMode(true);
			
			_ownedCardListParent.SetActive(false);
			_prearrangedCardListParent.SetActive(false);
			_findableCardListParent.SetActive(false);
			
			_scrollViewSpringPanel.target = Vector3.up * 300f;			
			_scrollViewSpringPanel.strength = 15f;
			_scrollViewSpringPanel.enabled = true;
		}
		
		private void UpgradeCardButtonClick(CardData cardData)
		{
			if(cardData == null)
			{
				return;
			}
			
			// Cards at max level stop here with a toast; no request is sent.
			if(cardData.level >= cardData.maxLevel)
			{
				// [일반] 더 이상 레벨업 및 성장이 불가능하다.
				QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(QUADABEX.TableUIString.GetUIString(411), 0.75f);
				return;
			}
			
			// When the player's level and experience are over the check in FENNODEXUtil, a yes/no
			// popup asks first and the level up runs only on yes.
			if(FENNODEXUtil.IsUserMaxLevelExpOverLimit(GSingleton<StorageUser>.instance.userData.level, GSingleton<StorageUser>.instance.exp))
			{
				GSingleton<QUADABEX.GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.YesNo, QUADABEX.TableUIString.GetUIString(570), QUADABEX.TableUIString.GetUIString(764), string.Empty, delegate()
				                                                      {
																			  RequestCardLevelUp(cardData);
																		  }, string.Empty, null
				 );
			}
			else
			{
				RequestCardLevelUp(cardData);
			}
		}

		private void RequestCardLevelUp(CardData cardData)
		{
			// The pre-upgrade state is kept as a new CardData so the level up popup can compare it
			// with the server result.
			CardData beforeCardData = new CardData(cardData);
			GSingleton<GameInfoNetManager>.instance.RequestCardLevelUp(cardData.cardNo, delegate(CardData responseCardData)
			{
				UserCardInfoPopup infoPopup = QUADABEX.PopupBase.GetPopup<UserCardInfoPopup>(QUADABEX.UIPopupNo.kUserCardInfoPopup);

				if(infoPopup != null)
				{
					// The open info popup is updated with the new card data before the list
					// refreshes.
					infoPopup.Refresh(responseCardData);
				}
				
				RefreshView();
				
				CardLevelUpPopup popup = QUADABEX.PopupBase.GetPopup<CardLevelUpPopup>(QUADABEX.UIPopupNo.kCardLevelUpPopup);
				
				popup.OpenSeparatePopup();
				
				popup.SetData(beforeCardData, responseCardData);
				
				// Once the level up popup closes, the fixed header UI is updated; the level update
				// is sent from the info popup's exp icon when that popup exists.
				popup.SetCloseAfterFunc(delegate()
				                        {
											if(infoPopup != null)
											{
												QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kUserLevel, infoPopup.expIconTransform.position);
												QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUISingleData(FixedUI.InfoType.kGold);
											}
											else
											{
												QUADABEX.MonoSingleton<FixedUI>.instance.UpdateUIData();
											}
				                        }
				);
			});
		}

		private void SpecialButtonClickAction(CardData cardData)
		{
			// Opening a card's special info removes it from this user's new special list.
			QUADABEX.PJPlayerPrefs.RemoveList(QUADABEX.PJConst.NEW_SPECIAL_LIST + GSingleton<StorageUser>.instance.userNo.ToString(), cardData.cardNo);

			UserCardSpecialInfoPopup popup = QUADABEX.PopupBase.GetPopup<UserCardSpecialInfoPopup>(QUADABEX.UIPopupNo.kUserCardSpecialInfoPopup);
			popup.OpenDefaultPopup();
			
			popup.SetData(cardData);
			// On close, the lobby unit is set from the card's table number and the list is
			// redrawn.
			popup.SetCloseAfterFunc(delegate()
			{
				QUADABEX.MonoSingleton<LobbyMain>.instance.SetLobbyUnit(cardData.tableNo);
				RefreshView();
			});
            	
		}
    }
}
