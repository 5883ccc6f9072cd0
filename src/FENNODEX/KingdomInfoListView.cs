/*
 * Shows one kingdom's profile and its member list, and turns the viewer's taps into kingdom server
 * requests. OpenViewWithSetData fetches the kingdom from the server, then OpenView runs SetData
 * and then SetUI, and every server callback that changes the kingdom repeats that same pair.
 * SetData caches the level-cap flag and the next-level experience figure, and the experience bar,
 * the button visibility and the upgrade checks all read those two values. Button visibility
 * depends on tutorial progress, on whether the viewer belongs to any kingdom, on whether it is
 * this kingdom, and on the viewer's member rank. Taps re-check these conditions before sending a
 * request.
 */
using UnityEngine;
using System.Collections;
using QUADABEX;
using System.Collections.Generic;

namespace FENNODEX
{
	public class KingdomInfoListView : ListViewerBase
	{
		#region Parts
		/// <summary>
		/// Numeric keys into the inherited parts collection. The gaps, such as 10, 20, 31, 90 and
		/// 99, let each key match the number the prefab gives its child, so changing a value breaks
		/// the lookup in OnInitialize.
		/// </summary>
		enum Parts
		{
			kKingdomMarkItemParent = 1,
			kKingdomName,
			kKingdomLv,
			kKingdomExpGauge,
			kKingdomDescription,
			kKingdomButtons,
			kKingdomTag,
			kKingdomTagCopyButton,
			kKingdomStats = 10,
			kKingdomInfoToolTipButton = 20,
			kKingdomSettingButton,
			kKingdomUpgradeButton,
			kKingdomDetailInfoButton = 31,
			kKingdomToolTip = 90,

			kBackButton = 99,
		}

		/// <summary>
		/// Child numbers under the kKingdomButtons part. Join and RequestJoin share one handler,
		/// and the server reply decides whether the join is immediate or waits for approval.
		/// </summary>
		enum KingdomButtons
		{
			kJoin = 1,
			kRequestJoin,
			kLeave,
			kDisband,
		}

		/// <summary>
		/// Child numbers under the kKingdomStats part. OnInitialize keys the stat labels by these
		/// numbers, so each value must match the prefab's child number.
		/// </summary>
		enum KingdomStats
		{
			kKingdomScore = 1,
			kKingdomBattleVictoryCount,
			kMember,
			kType,
			kLocation,
			kRequiredLv,
			kRequiredShow,
		}

		enum KingdomStatsParts
		{
			kValueLabel = 1,
		}

		enum ExpGaugeParts
		{
			kSlider = 1,
			kValue,
			kUpgradeFX,
		}
		#endregion //Parts

		#region Constant
		/// <summary>
		/// Sprite names for the experience bar: full and ready to level up, still filling, and at
		/// the level cap.
		/// </summary>
		const string UPGRADE_ACTIVATE_SLIDER = "kingdom_exp_in_gauge_full";
		const string UPGRADE_DEACTIVATE_SLIDER = "kingdom_exp_in_gauge";
		const string MAX_LEVEL_SLIDER = "kingdom_exp_in_gauge_max";
		#endregion //Constant

		#region Variable
		/// <summary>
		/// Filled once in OnInitialize from the prefab and reused on every refresh.
		/// </summary>
		protected KingdomMarkItem _kingdomMarkItem = null;
		protected UILabel _kingdomNameLabel = null;
		protected UILabel _kingdomLvLabel = null;
		protected UILabel _kingdomDescriptionLabel = null;

		// KingdomButtons
		protected Dictionary<int, GameObject> _kingdomButtonsObjectDictionary = null;
		protected UILabel _kingdomTagLabel = null;
		protected UIButton _kingdomInfoToolTipButton = null;
		protected UIButton _kingdomSettingButton = null;
		protected UIButton _kingdomUpgradeButton = null;
		protected UIButton _kingdomDetailInfoButton = null;
		protected UIMultiPurposeObject _kingdomToolTip = null;
		protected UIButton _kingdomRequestJoinButton = null;

		// kingdomExpGauge
		protected UISlider _kingdomExpSlider = null;
		protected UISprite _kingdomExpSliderSprite = null;
		protected UILabel _kingdomExpValueLabel = null;
		protected GameObject _kingdomExpUpgradeFX = null;

		// kingdomStats
		protected Dictionary<int, UILabel> _kingdomStatsDictionary = new Dictionary<int, UILabel>();

		// Data
		protected TableKingdomData _kingdomTableData = null;
		/// <summary>
		/// Set by OpenViewWithSetData or by a join reply. SetData falls back to the viewer's own
		/// kingdom only while this is still null, and CloseView does not clear it.
		/// </summary>
		protected KingdomData _kingdomData = null;
		/// <summary>
		/// Kingdom number of the last join request that is still waiting for approval. SetUI
		/// disables the request button whenever the shown kingdom matches this number.
		/// </summary>
		protected ulong _applyKingdomNo = 0;

		// KingdomInfoLevelUp
		protected bool _isKingdomMaxLevel = false;
		/// <summary>
		/// Experience needed for the next level, read from TableKingdomInfo at level + 1. The
		/// gauge, the upgrade button and the upgrade tap all compare kingdomExp against it.
		/// </summary>
		protected int _currentKingdomMaxExp = 0;

		// KingdomInfoToolTip
		protected bool _isKingdomToolTipActive = false;
		#endregion //Variable

		/// <summary>
		/// Looks up every widget once and wires each click handler. Each key must exist in the
		/// prefab, or the dictionary lookups throw.
		/// </summary>
		protected override void OnInitialize()
		{
			base.OnInitialize();

			Dictionary<int, GameObject> gameObjectDictionary = null;
			GameObject childGameObject = null;
			UIButton childButton = null;

			// KingdomMark
			_kingdomMarkItem = parts[(int)Parts.kKingdomMarkItemParent].GetComponentInChildren<KingdomMarkItem>();

			// KingdomNameLv
			_kingdomNameLabel = parts[(int)Parts.kKingdomName].GetComponent<UILabel>();
			_kingdomLvLabel = parts[(int)Parts.kKingdomLv].GetComponent<UILabel>();

			// Kingdom ExpGauge
			gameObjectDictionary = TREE.GetChildList<GameObject>(parts[(int)Parts.kKingdomExpGauge]);
			// The slider child holds both the UISlider and the UISprite, so fill amount and sprite
			// swaps act on one object.
			childGameObject = gameObjectDictionary[(int)ExpGaugeParts.kSlider];
			_kingdomExpSlider = childGameObject.GetComponent<UISlider>();
			_kingdomExpSliderSprite = childGameObject.GetComponent<UISprite>();
			_kingdomExpValueLabel = gameObjectDictionary[(int)ExpGaugeParts.kValue].GetComponent<UILabel>();
			_kingdomExpUpgradeFX = gameObjectDictionary[(int)ExpGaugeParts.kUpgradeFX];

			// Description
			_kingdomDescriptionLabel = parts[(int)Parts.kKingdomDescription].GetComponent<UILabel>();

			// KingdomButtons
			_kingdomButtonsObjectDictionary = TREE.GetChildList<GameObject>(parts[(int)Parts.kKingdomButtons]);
			// The plain join and the request-join buttons both call JoinButtonClick. Only the
			// request-join button is kept in a field, so its enabled state can change later.
			childButton = _kingdomButtonsObjectDictionary[(int)KingdomButtons.kJoin].GetComponent<UIButton>();
			EventDelegate.Add(childButton.onClick, JoinButtonClick);
			_kingdomRequestJoinButton = _kingdomButtonsObjectDictionary[(int)KingdomButtons.kRequestJoin].GetComponent<UIButton>();
			EventDelegate.Add(_kingdomRequestJoinButton.onClick, JoinButtonClick);
			childButton = _kingdomButtonsObjectDictionary[(int)KingdomButtons.kLeave].GetComponent<UIButton>();
			EventDelegate.Add(childButton.onClick, LeaveButtonClick);
			childButton = _kingdomButtonsObjectDictionary[(int)KingdomButtons.kDisband].GetComponent<UIButton>();
			EventDelegate.Add(childButton.onClick, DisbandButtonClick);

			// KingdomTag
			_kingdomTagLabel = parts[(int)Parts.kKingdomTag].GetComponent<UILabel>();
			childButton = parts[(int)Parts.kKingdomTagCopyButton].GetComponent<UIButton>();
			EventDelegate.Add(childButton.onClick, KingdomTagCopyButtonClick);

			// KingdomStats
			gameObjectDictionary = TREE.GetChildList<GameObject>(parts[(int)Parts.kKingdomStats]);
			// Every child of the stats parent is keyed by its own number, and its kValueLabel
			// grandchild supplies the label. SetKingdomStatUI then reads the labels by
			// KingdomStats value.
			foreach (KeyValuePair<int, GameObject> pair in gameObjectDictionary)
			{
				int key = pair.Key;
				childGameObject = pair.Value;
				GameObject valueLabelGameObject = TREE.GetChildList<GameObject>(childGameObject)[(int)KingdomStatsParts.kValueLabel];
				_kingdomStatsDictionary.Add(key, valueLabelGameObject.GetComponent<UILabel>());
			}

			// KingdomInfoToolTip
			_kingdomInfoToolTipButton = parts[(int)Parts.kKingdomInfoToolTipButton].GetComponent<UIButton>();
			EventDelegate.Add(_kingdomInfoToolTipButton.onClick, KingdomInfoToolTipButtonClick);

			// KingdomSetting
			_kingdomSettingButton = parts[(int)Parts.kKingdomSettingButton].GetComponent<UIButton>();
			EventDelegate.Add(_kingdomSettingButton.onClick, KingdomSettingButtonClick);

			// KingdomLevelUp
			_kingdomUpgradeButton = parts[(int)Parts.kKingdomUpgradeButton].GetComponent<UIButton>();
			EventDelegate.Add(_kingdomUpgradeButton.onClick, KingdomUpgradeButtonClick);

			// KingdomDetail
			_kingdomDetailInfoButton = parts[(int)Parts.kKingdomDetailInfoButton].GetComponentInChildren<UIButton>();
			EventDelegate.Add(_kingdomDetailInfoButton.onClick, KingdomDetailButtonClick);

			//ToolTip
			childButton = parts[(int)Parts.kKingdomToolTip].GetComponent<UIButton>();
			EventDelegate.Add(childButton.onClick, KingdomToolTipButtonClick);
			_kingdomToolTip = parts[(int)Parts.kKingdomToolTip].GetComponent<UIMultiPurposeObject>();
			_kingdomToolTip.Initialize();

			// backButton
			childButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
			EventDelegate.Add(childButton.onClick, BackButtonClick);

			// Sets up the base list that shows members: 105 spacing, laid out vertically, with
			// KingdomUserListItemClick as the tap handler.
			SetSimpleInfoGap(105, LineUpType.Vertical, 1);
			SetSimpleInfoFunc(KingdomUserListItemClick);

			// Row 1 of the kingdom table holds the global settings used later: kingdomMaxLV for
			// the level cap and waitTimeForRejoin for the join cooldown.
			_kingdomTableData = TableKingdom.GetData(1);
		}

		/// <summary>
		/// The view opens only inside the server callback, so SetData always sees the fetched data
		/// rather than stale data.
		/// </summary>
		public void OpenViewWithSetData(ulong kingdomNo)
		{
			// 킹덤 검색시에는, 킹덤 버튼이 있지만, 내 킹덤에서 킹덤 인포를 요청할 때는 킹덤버튼이 없다.
			GameInfoNetManager.instance.RequestKingdomInfo(kingdomNo, (KingdomData kingdomData, bool isBanishedUser)=>{
				// 내가 킹덤에서 추방 당한 경우, 킹덤 메인뷰로 가 준다. 클라이언트가 켜져 있는 중, 추방 처리를 위해서.
				if (isBanishedUser)
				{
					// A banished viewer is sent back through the contents main view to the kingdom
					// view with a toast, and the info view is never opened.
					MonoSingleton<BackButton>.instance.CloseAllOpenView();
					MonoSingleton<BackButton>.instance.AddView(UIViewNo.kContentsMainView);
					ContentsUIBase.GetView(UIViewNo.kKingdomView).OpenView();
					MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(412), 0.75f, 0.0f);
				}
				else
				{
					_kingdomData = kingdomData;
					OpenView();
				}
			}, false);
		}

		/// <summary>
		/// SetData must run before SetUI, because SetUI reads the level-cap flag and the next-level
		/// experience that SetData computes.
		/// </summary>
		public override void OpenView()
		{
			base.OpenView();

			SetData();
			SetUI();

			{
				int kingdomJoinSectionWarningTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section25);
				int endTutorialTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.EndPoint);
				// If the tutorial position passes the inclusive check between the Section25 and
				// EndPoint start numbers, the current tutorial step is restarted so it keeps going
				// over this view.
				if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(endTutorialTableNo, kingdomJoinSectionWarningTableNo))
				{
					// 킹덤 불참 경고 튜토리얼 계속 진행.
					MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo, null, null);
				}
			}
		}

		public override void CloseView()
		{
			base.CloseView();
		}

		/// <summary>
		/// Rebuilds the member list and the derived level values from _kingdomData. It runs again
		/// after every successful level-up, rank change or banish.
		/// </summary>
		protected void SetData()
		{
			if (_kingdomData == null)
			{
				// 내 킹덤을 팠을 경우엔 null 상태.
				ulong kingdomNo = StorageUser.instance.userData.GetUserKingdomNo();
				_kingdomData = KingdomDataPoolManager.instance.GetKingdomData(kingdomNo);
			}

			Dictionary<LogoType, int> markCurrentTableNoDictionary = _kingdomData.GetKingdomCurrentMarkTableNoDictionary();
			_kingdomMarkItem.SetData(markCurrentTableNoDictionary);

			SetSimpleInfoList();

			int currentKingdomLevel = _kingdomData.kingdomLevel;
			// The kingdom counts as at the cap when its level reaches either the table's
			// kingdomMaxLV or the number of rows in TableKingdomInfo, whichever comes first.
			if (currentKingdomLevel >= _kingdomTableData.kingdomMaxLV || currentKingdomLevel >= TableKingdomInfo.GetTableCount())
			{
				_isKingdomMaxLevel = true;
			}
			else
			{
				_isKingdomMaxLevel = false;
			}
			// This is computed even at the cap. Callers that show or act on it check
			// _isKingdomMaxLevel first.
			_currentKingdomMaxExp = TableKingdomInfo.GetKingdomExp(currentKingdomLevel + 1);
		}

		/// <summary>
		/// Turns each member user number into a KingdomUserSimpleInfoData, using the user pool's
		/// cached UserData, and hands the whole list to the base list with refresh on.
		/// </summary>
		void SetSimpleInfoList()
		{
			List<KingdomUserSimpleInfoData> kingdomUserSimpleInfoDataList = new List<KingdomUserSimpleInfoData>();
			System.Collections.IEnumerator enumerator = _kingdomData.kingdomMembersUserNoList.GetEnumerator();
			ulong userNo = 0;
			UserData userData = null;
			while (enumerator.MoveNext())
			{
				// The list is walked through the non-generic enumerator, so each entry is unboxed
				// to ulong here.
				userNo = (ulong)enumerator.Current;
				userData = UserDataPoolManager.instance.GetUserData(userNo);

				kingdomUserSimpleInfoDataList.Add(new KingdomUserSimpleInfoData(userData));
			}

			SetDataListWithRefresh<KingdomUserSimpleInfoData>(ResponsePacketType.KingdomUserSimpleInfo, kingdomUserSimpleInfoDataList, true);
		}

		/// <summary>
		/// Labels come straight from _kingdomData. The helpers below need SetData to have run
		/// first.
		/// </summary>
		protected void SetUI()
		{
			_kingdomNameLabel.text = _kingdomData.kingdomName;
			_kingdomLvLabel.text = string.Format(TableUIString.GetUIString(432), _kingdomData.kingdomLevel);
			_kingdomDescriptionLabel.text = _kingdomData.kingdomDescription;
			_kingdomTagLabel.text = _kingdomData.kingdomId;
			SetKingdomExpUI();
			SetKingdomButtonsActive();
			SetKingdomStatUI();
			SetKingdomToolTipUI();

			// Keeps the request button disabled while a request to this same kingdom is pending,
			// even if the view was closed and opened again.
			if (_applyKingdomNo == _kingdomData.kingdomNo)
			{
				_kingdomRequestJoinButton.isEnabled = false;
			}
			else
			{
				_kingdomRequestJoinButton.isEnabled = true;
			}
		}

		/// <summary>
		/// At the cap the bar is full and shows total experience. Otherwise it shows a fraction.
		/// For example, 150 exp with a requirement of 200 gives a value of 0.75, the label
		/// "150/200", the plain sprite and no effect. At 200 or more it switches to the full sprite
		/// and turns the effect on.
		/// </summary>
		protected void SetKingdomExpUI()
		{
			int currentExp = _kingdomData.kingdomExp;
			if (_isKingdomMaxLevel)
			{
				_kingdomExpSliderSprite.spriteName = MAX_LEVEL_SLIDER;
				_kingdomExpSlider.value = 1.0f;
				_kingdomExpValueLabel.text = string.Format(TableUIString.GetUIString(433), currentExp);
				_kingdomExpUpgradeFX.SetActive(false);
			}
			else
			{
				bool activeUpgrade = currentExp >= _currentKingdomMaxExp;
				_kingdomExpSliderSprite.spriteName = activeUpgrade ? UPGRADE_ACTIVATE_SLIDER : UPGRADE_DEACTIVATE_SLIDER;
				_kingdomExpSlider.value = (float)currentExp / _currentKingdomMaxExp;
				_kingdomExpValueLabel.text = Util.StringFormat(currentExp.ToString(), "/", _currentKingdomMaxExp.ToString());
				_kingdomExpUpgradeFX.SetActive(activeUpgrade);
			}
		}

		/// <summary>
		/// Examples of the result. A viewer in no kingdom, looking at an Open kingdom, sees only
		/// Join. A King of this kingdom sees disband, settings, tooltip and detail, plus upgrade
		/// when the experience is enough and the kingdom is below the cap. A non-King member sees
		/// leave, tooltip and detail. A viewer who belongs to another kingdom sees none of these
		/// buttons.
		/// </summary>
		protected void SetKingdomButtonsActive()
		{
			// 1. 모든 버튼 비활성.
			// 킹덤에 가입, 탈퇴를 하기 전까지 튜토리얼 비활성.
			int tutorialTableNo = MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;
			// Until the current tutorial table number reaches 2600, every flag below stays false,
			// so all kingdom buttons are hidden.
			bool isKingdomSectionEnded  = tutorialTableNo >= 2600;
			bool isActiveButtonsInTutorial = isKingdomSectionEnded;

			// 내가 가입한 킹덤인가. 즉, 킹덤 번호가 유효한가
			// 탈퇴 비활성, 가입 활성화.
			// 킹덤 가입 타입에 따른 비활성, 활성화.
			bool activeJoinButton = false;
			bool activeRequestJoinButton = false;

			// 가입한 킹덤의 소속인 경우, 타입에 따른 비활성, 활성화.
			bool activeLeaveButton = false;
			bool activeKingButton = false;
			bool activeKingUpgradeButton = false;
			bool activeMemberButton = false;
			if (isActiveButtonsInTutorial)
			{
				// 내가 가입한 킹?
				ulong userKingdomNo = StorageUser.instance.userData.GetUserKingdomNo();

				// 안가입했으면
				if (userKingdomNo == 0UL)
				{
					// 킹덤타입(오픈, 승인, 클로즈)에 따라 참가버튼, 가입 신청버튼 활성화/비활성화
					activeJoinButton = _kingdomData.kingdomJoinType == KingdomJoinType.Open;
					// A Closed kingdom turns on neither join button.
					activeRequestJoinButton = _kingdomData.kingdomJoinType == KingdomJoinType.Approval;
				}

				// 내 킹덤이야?
				if (userKingdomNo == _kingdomData.kingdomNo)
				{
					// 킹 또는 기사 활성?
					KingdomMemberType kingdomMemberType = StorageUser.instance.userData.kingdomUserData.memberType;

					// 킹버튼은 킹만 보이지롱.
					if (kingdomMemberType == KingdomMemberType.King)
					{
						activeKingButton = true;

						// 레벨 업 활성화 처리.
						if (_kingdomData.kingdomExp >= _currentKingdomMaxExp && _isKingdomMaxLevel == false)
						{
							activeKingUpgradeButton = true;
						}
					}
					else
					{
						// 탈퇴버튼은 킹을 제외한 사람만 보이지롱.
						activeLeaveButton = true;
					}

					activeMemberButton = true;
				}
			}

			_kingdomButtonsObjectDictionary[(int)KingdomButtons.kJoin].SetActive(activeJoinButton);
			_kingdomButtonsObjectDictionary[(int)KingdomButtons.kRequestJoin].SetActive(activeRequestJoinButton);
			_kingdomButtonsObjectDictionary[(int)KingdomButtons.kLeave].SetActive(activeLeaveButton);

			_kingdomButtonsObjectDictionary[(int)KingdomButtons.kDisband].SetActive(activeKingButton);
			_kingdomSettingButton.gameObject.SetActive(activeKingButton);

			_kingdomInfoToolTipButton.gameObject.SetActive(activeMemberButton);
			_kingdomUpgradeButton.gameObject.SetActive(activeKingUpgradeButton);
			_kingdomDetailInfoButton.gameObject.SetActive(activeMemberButton);
		}

		protected void SetKingdomStatUI()
		{
			_kingdomStatsDictionary[(int)KingdomStats.kKingdomScore].text = _kingdomData.kingdomSeasonScore.ToString();
			_kingdomStatsDictionary[(int)KingdomStats.kKingdomBattleVictoryCount].text = "0";
			_kingdomStatsDictionary[(int)KingdomStats.kMember].text = _kingdomData.kingdomMemberCount.ToString() + "/" + _kingdomData.kingdomMaxMemberCount.ToString();
			// The join type value is shifted down by one to give the order index in the filter
			// table. For example, a join type of 1 reads order 0 of the SettingType strings.
			_kingdomStatsDictionary[(int)KingdomStats.kType].text = TableKingdomFilter.GetKingdomFilterStringByOrder((int)KingdomFilterType.SettingType, (int)_kingdomData.kingdomJoinType - 1);
			_kingdomStatsDictionary[(int)KingdomStats.kLocation].text = _kingdomData.kingdomLocation;
			_kingdomStatsDictionary[(int)KingdomStats.kRequiredLv].text = _kingdomData.kingdomJoinConditionLv.ToString();
			_kingdomStatsDictionary[(int)KingdomStats.kRequiredShow].text = FENNODEXUtil.GetTierName(_kingdomData.kingdomJoinConditionTier);
		}

		/// <summary>
		/// Shows or hides the tooltip to match _isKingdomToolTipActive. Its texts are rebuilt each
		/// time it is shown, so they reflect the latest data.
		/// </summary>
		protected void SetKingdomToolTipUI()
		{
			if (_kingdomData == null)
			{
				QUADABEX.Debug.LogError("[KingdomInfoListView] SetKingdomToolTipUI, _kingdomData is null");
				_kingdomToolTip.gameObject.SetActive(false);
				return;
			}

			_kingdomToolTip.gameObject.SetActive(_isKingdomToolTipActive);
			if (_isKingdomToolTipActive)
			{
				// 킹덤 레벨
				string kingdomLevel = string.Format(TableUIString.GetUIString(432), _kingdomData.kingdomLevel);

				// 킹덤 이름.
				string kingdomName = _kingdomData.kingdomName;

				// 남수비대
				KingdomNonUnitCardData kingdomNonUnitCardData = null;
				// String 434 is the fallback when the kingdom has no card for that summon type.
				// Otherwise string 420 is filled with the unit level.
				string manGuardLevel = TableUIString.GetUIString(434);
				kingdomNonUnitCardData = _kingdomData.GetKingdomNonUnitCardData(UnitSummonType.Camp);
				if (kingdomNonUnitCardData != null)
				{
					manGuardLevel = string.Format(TableUIString.GetUIString(420), kingdomNonUnitCardData.unitLevel);
				}

				// 여수비대
				string womanGuardLevel = TableUIString.GetUIString(434);
				kingdomNonUnitCardData = _kingdomData.GetKingdomNonUnitCardData(UnitSummonType.Guardian);
				if (kingdomNonUnitCardData != null)
				{
					womanGuardLevel = string.Format(TableUIString.GetUIString(420), kingdomNonUnitCardData.unitLevel);
				}

				// The order is level, name, Camp guard level, then Guardian guard level, which is
				// the text order passed to the multi-purpose object.
				_kingdomToolTip.SetTexts(new string[] { kingdomLevel, kingdomName, manGuardLevel, womanGuardLevel });
				_kingdomToolTip.SetUI();
			}
		}

		/// <summary>
		/// Returns true only when the viewer belongs to a kingdom (a non-zero number), data is
		/// loaded, and the two kingdom numbers match. The handlers use it to guard leader and
		/// member actions.
		/// </summary>
		bool IsUserKingdom()
		{
			ulong userKingdomNo = StorageUser.instance.userData.GetUserKingdomNo();
			if (userKingdomNo == 0)
			{
				return false;
			}
			if (_kingdomData == null)
			{
				return false;
			}
			if (userKingdomNo != _kingdomData.kingdomNo)
			{
				return false;
			}

			return true;
		}

		#region Callback
		/// <summary>
		/// Repeats the button-visibility conditions, then checks capacity and the rejoin cooldown
		/// before asking the server, and shows a toast for the capacity and cooldown cases.
		/// </summary>
		protected void JoinButtonClick()
		{
			// 내가 이미 가입되어 있는 경우 리턴.
			if (StorageUser.instance.userData.GetUserKingdomNo() != 0)
			{
				return;
			}

			// 가입방식이 잠김인 경우 리턴.
			if (_kingdomData.kingdomJoinType == KingdomJoinType.Closed)
			{
				return;
			}

			// 정원 초과인 경우 리턴.
			if (_kingdomData.kingdomMemberCount >= _kingdomData.kingdomMaxMemberCount)
			{
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(435), 0.75f, 0.0f);
				return;
			}

			// 누적시간, 킹덤 탈퇴 시간.
			string accTimeString = StorageUser.instance.userData.privateUserData.kingdomWithdrawTime;
			if (string.IsNullOrEmpty(accTimeString) == false)
			{
				// The cooldown ends waitTimeForRejoin seconds plus one extra second after the
				// stored withdrawal time. With a wait of 3600, joining is allowed 3601 seconds
				// after leaving, measured in lobby server time.
				System.DateTime accDayTime = Util.ConvertUnixTimeToDateTime(accTimeString);

				System.DateTime eventResetTime = accDayTime.AddSeconds(_kingdomTableData.waitTimeForRejoin);
				eventResetTime = eventResetTime.AddMilliseconds(1000.0);

				// 시간이 끝났나? 재가입 대기시간?
				bool bTimeOver = ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, eventResetTime);
				if (!bTimeOver)
				{
					// The toast shows the time still left until that end point, formatted by
					// GetDisplayTimeString.
					string strRemainTime = FENNODEXUtil.GetDisplayTimeString(eventResetTime - ServerTimeManager.instance.GetServerTime(ServerType.kLobby));
					MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(TableUIString.GetUIString(436), strRemainTime), 0.75f, 0.0f);
					return;
				}
			}

			// 킹덤 가입 요청.
			GameInfoNetManager.instance.RequestJoinKingdom(_kingdomData.kingdomNo, (bool isWaitAccpet, KingdomData kingdomData)=>{
				// A pending approval records the kingdom number and disables the request button. A
				// direct join instead replaces the data, opens the kingdom main view, and removes
				// the kingdom, search and info views from the back-button stack.
				if (isWaitAccpet)
				{
					MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(TableUIString.GetUIString(859), _kingdomData.kingdomName), 1.5f, 0.0f);
					_applyKingdomNo = _kingdomData.kingdomNo;
					_kingdomRequestJoinButton.isEnabled = false;
				}
				else
				{
					_kingdomData = kingdomData;
					MonoSingleton<ToastMessage>.instance.SetMessage(string.Format(TableUIString.GetUIString(437), _kingdomData.kingdomName), 0.75f, 0.0f);
					QUADABEX.ContentsUIBase.GetView<KingdomMainView>(UIViewNo.kKingdomMainView).OpenViewWithSetData(_kingdomData);
					MonoSingleton<BackButton>.instance.RemoveView(UIViewNo.kKingdomView, UIViewNo.kKingdomSearchView, UIViewNo.kKingdomInfoView);
				}

				return;
			});
		}

		/// <summary>
		/// Asks for confirmation first. The leave request goes out only when the popup's yes action
		/// runs.
		/// </summary>
		protected void LeaveButtonClick()
		{
			if (IsUserKingdom() == false)
			{
				return;
			}

			GlobalMessagePopup.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo
				, TableUIString.GetUIString(570)
				, TableUIString.GetUIString(438)
				, TableUIString.GetUIString(311)
				, () => { RequestLeaveKingdom(); }
				, string.Empty
				, null);
		}

		void RequestLeaveKingdom()
		{
			// After leaving, every open view is closed and the contents main view is reopened,
			// because this view now shows a kingdom the viewer is no longer in.
			GameInfoNetManager.instance.RequestLeaveKingdom(()=> {
				MonoSingleton<BackButton>.instance.CloseAllOpenView();
				ContentsUIBase.GetView(UIViewNo.kContentsMainView).OpenView();

				return;
			});
		}

		/// <summary>
		/// The King check repeats the button visibility, so a non-King who reaches this handler
		/// gets string 418 as a toast instead of a request.
		/// </summary>
		protected void DisbandButtonClick()
		{
			if (IsUserKingdom() == false)
			{
				return;
			}

			if (StorageUser.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
			{
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(418), 0.75f, 0.0f);
				return;
			}

			GlobalMessagePopup.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo
				, TableUIString.GetUIString(570)
				, TableUIString.GetUIString(439)
				, TableUIString.GetUIString(311)
				, () => { RequestDisbandKingdom(); }
				, string.Empty
				, null);
		}

		void RequestDisbandKingdom()
		{
			GameInfoNetManager.instance.RequestDisbandKingdom(()=> {
				MonoSingleton<BackButton>.instance.CloseAllOpenView();
				ContentsUIBase.GetView(UIViewNo.kContentsMainView).OpenView();

				return;
			});
		}

		/// <summary>
		/// Copies the label's current text, which SetUI fills with the kingdom id.
		/// </summary>
		void KingdomTagCopyButtonClick()
		{
			MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(793), 0.75f, 0.0f);
			PlatformBridge.CopyToClipboard(_kingdomTagLabel.text);
		}

		/// <summary>
		/// The info button toggles the tooltip on and off, while tapping the tooltip itself only
		/// closes it.
		/// </summary>
		protected void KingdomInfoToolTipButtonClick()
		{
			_isKingdomToolTipActive = !_isKingdomToolTipActive;
			SetKingdomToolTipUI();
		}

		protected void KingdomSettingButtonClick()
		{
			KingdomSettingView kingdomSettingView = QUADABEX.ContentsUIBase.GetView<KingdomSettingView>(UIViewNo.kKingdomSettingView);
			kingdomSettingView.SetDataWithOpen(_kingdomData);
		}

		/// <summary>
		/// The checks run in order: membership, King rank, then experience. A shortfall plays a
		/// failure sound with a toast naming the kingdom experience resource. Only after all three
		/// checks does a confirmation popup offer the level-up.
		/// </summary>
		protected void KingdomUpgradeButtonClick()
		{
			if (IsUserKingdom() == false)
			{
				return;
			}

			if (StorageUser.instance.userData.kingdomUserData.memberType != KingdomMemberType.King)
			{
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(418), 0.75f, 0.0f);
				return;
			}

			if (_kingdomData.kingdomExp < _currentKingdomMaxExp)
			{
				FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(702)
					, FENNODEXUtil.GetWealthName(WealthType.KingdomExp))
					, "Sound/Se/"
					, "failure_sound");
				return;
			}

			UIMultiPurposePopup popup = PopupBase.GetPopup<UIMultiPurposePopup>(UIPopupNo.kKingdomMessagePopup);
			popup.OpenDefaultPopup();
			popup.SetTexts(new string[] { TableUIString.GetUIString(634) });
			popup.SetOkButtonAction(() => { RequestKingdomLevelUp(); });
			popup.SetUI();
		}

		/// <summary>
		/// After the server confirms the level-up, SetData recomputes the cap flag and the next
		/// requirement before SetUI redraws the gauge and buttons.
		/// </summary>
		void RequestKingdomLevelUp()
		{
			// 킹덤 레벨업 요청
			GameInfoNetManager.instance.RequestKingdomLevelUp(_kingdomData.kingdomNo, ()=> {
				MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(441), 0.75f, 0.0f);
				SetData();
				SetUI();

				return;
			});
		}

		protected void KingdomDetailButtonClick()
		{
			if (IsUserKingdom() == false)
			{
				return;
			}

			KingdomDetailInfoListView kingdomDetailInfoListView = QUADABEX.ContentsUIBase.GetView<KingdomDetailInfoListView>(UIViewNo.kKingdomDetailInfoView);
			kingdomDetailInfoListView.OpenView();
		}

		protected void KingdomToolTipButtonClick()
		{
			_isKingdomToolTipActive = false;
			SetKingdomToolTipUI();
		}

		// Parts.kBackButton
		protected void BackButtonClick()
		{
			MonoSingleton<BackButton>.instance.RunBackButton();
		}

		/// <summary>
		/// Whether the viewer is King is worked out before the profile request, and only a King
		/// gets the rank-change and banish actions attached to the popup.
		/// </summary>
		protected void KingdomUserListItemClick()
		{
			KingdomUserSimpleInfo cuurentInfo = KingdomUserSimpleInfo.current;

			bool isKing = false;
			if (IsUserKingdom())
			{
				isKing = StorageUser.instance.userData.kingdomUserData.memberType == KingdomMemberType.King;
			}

			ulong userNo = cuurentInfo.kingdomUserSimpleData.userNo;
			GameInfoNetManager.instance.RequestAnotherUserInfo(userNo, (FENNODEX.ProfileData profileData)=> { 
				ProfilePopup profileViewPopup = QUADABEX.PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);
				profileViewPopup.OpenDefaultPopup();
				profileViewPopup.SetData(profileData, true, isKing);
				if (isKing)
				{
					profileViewPopup.SetKingdomLeaderAction(KingdomMemberSetTypeAction, KingdomMemberBanishAction);
				}
			});
		}

		/// <summary>
		/// Rank change given by the profile popup's leader action. It checks that the viewer is in
		/// this kingdom and that the target is a known member before range-checking the rank.
		/// </summary>
		void KingdomMemberSetTypeAction(ulong userNo, int memberType)
		{
			if (IsUserKingdom() == false)
			{
				return;
			}

			UserData userData = _kingdomData.GetKingdomUserData(userNo);
			if (userData == null)
			{
				QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomInfoListView] KingdomMemberElevateButtonClick, kingdomUserData is null. userNo= ", userNo);
				return;
			}

			// Only member types from 1 through King are sent; 0 (None) and
			// anything above the max are dropped without a request.
			if (memberType > (int)KingdomMemberType.King)	// 6
			{
				return;
			}

			if (memberType <= (int)KingdomMemberType.NONE)		// 0
			{
				return;
			}

			// On success the view is redrawn, and the profile popup is told the new rank and
			// whether the viewer is still King after the change.
			GameInfoNetManager.instance.RequestKingdomMemberSetType(_kingdomData.kingdomNo, userNo, memberType, (int changeMemberType)=>{
				SetData();
				SetUI();

				bool isKing = false;
				if (IsUserKingdom())
				{
					isKing = StorageUser.instance.userData.kingdomUserData.memberType == KingdomMemberType.King;
				}
				ProfilePopup profileViewPopup = QUADABEX.PopupBase.GetPopup<ProfilePopup>(UIPopupNo.kProfilePopup);
				profileViewPopup.UpdateUserMemberType(userNo, changeMemberType, isKing);
			});
		}

		/// <summary>
		/// Banish given by the profile popup's leader action. It uses the same membership and
		/// known-member checks as a rank change, then redraws the view once the server confirms.
		/// </summary>
		void KingdomMemberBanishAction(ulong userNo)
		{
			if (IsUserKingdom() == false)
			{
				return;
			}

			UserData userData = _kingdomData.GetKingdomUserData(userNo);
			if (userData == null)
			{
				QUADABEX.Debug.LogErrorWithAdditionalData("[KingdomInfoListView] KingdomMemberBanishButtonClick, kingdomUserData is null. userNo= ", userNo);
				return;
			}

			GameInfoNetManager.instance.RequestKingdomMemberBanish(_kingdomData.kingdomNo, userNo, ()=>{
				SetData();
				SetUI();
			});
		}
		#endregion //Callback
	}
}
