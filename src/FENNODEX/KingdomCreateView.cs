/*
 * Screen for creating a kingdom. OnInitialize binds widgets by the integer keys of their parts and
 * children, wires every button, and loads one filter table row per option. OpenView opens the
 * screen only if the user passes the level, tier and rejoin-cooldown checks from the kingdom table
 * row; otherwise it shows a toast and returns. When it does open, it resets the mark choices,
 * location, option indices and text inputs, then runs SetData and SetUI in that order. The mark
 * and location popups send their choices back through callbacks. The create button validates the
 * input, then sends one create request whose callback switches to the kingdom main view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX {
	/// <summary>
	/// The inherited parts collection is indexed by the integer values of Parts, so those values
	/// must match the keys under which the parts are registered.
	/// </summary>
	public class KingdomCreateView : QUADABEX.ContentsUIBase {
		//===================================
		// enum 정의
		//===================================
		private struct OptionButtonPart {
			public UIButton leftButton;
			public UIButton rightButton;
			public UILabel label;
		}
		private enum Parts {
			kKingdomMark = 1,
			kKingdomMarkSettingButton = 2,
			kKingdomLocation = 3,
			kKingdomLocationBrowerButton = 4,
			
			/// <summary>
			/// Each child of this parent is one option row. The row's child key becomes the option
			/// key passed to OptionButtonClick, so it must equal an OptionButtons value for a click
			/// to have any effect.
			/// </summary>
			kOptionButtonsParent = 10,

			kKingdomNameInput = 21,
			kKingdomDescriptionInput = 22,

			kCreateButton = 31,

			kBackButton = 99,
		}
		/// <summary>
		/// Keys 1 to 4 are shared by the UI, filter and index dictionaries. kCount is the exclusive
		/// upper bound of the loops in SetData and SetAllOptionUI, so a new option also needs
		/// kCount raised.
		/// </summary>
		private enum OptionButtons {
			kJoinType = 1,
			kRequiredLv = 2,
			kRequiredShow = 3,
			kMaxMembers = 4,

			kCount = 5,
		}
		private enum OptionButtonParts {
			kLeftButton = 1,
			kRightButton = 2,
			kLabel = 10,
		}
		/// <summary>
		/// Keys of the create button's own children, which show the creation cost.
		/// </summary>
		private enum CreateButtonParts {
			kWealthValue = 1,
			kWealthType = 2,
		}
		
		//===================================
		// 변수 영역
		//===================================
		private const int KINGDOM_MARK_DEFAULT_TABLE_NO = 1;
		/// <summary>
		/// OpenView resets the selected location to this value on every open. Unlike popup
		/// selections, it is not checked against the country code sheet.
		/// </summary>
		private const int LOCATION_DEFAULT_TABLE_NO = 0;
		private const string ACTIVATE_BUTTON = "search_activate_btn";

		private KingdomMarkItem						_kingdomMarkItem;
		/// <summary>
		/// Keyed by the child key of each option row, as returned by TREE.GetChildList.
		/// </summary>
		private Dictionary<int, OptionButtonPart>	_kingdomOptionUIDictionary = new Dictionary<int, OptionButtonPart>();
		private UILabel _kingdomLocationLabel;

		private UIInput _kingdomNameInput;
		private UIInput _kingdomDescriptionInput;

		private UILabel _kingdomCreateWealthValue;
		private UISprite _kingdomCreateWealthType;

		/// <summary>
		/// Filled once in OnInitialize with one filter row per option key. Each row supplies the
		/// starting index (filterBaseValue), the entry count (filterValueList) and the display
		/// strings (kingdomFilterStringList).
		/// </summary>
		private Dictionary<int, QUADABEX.TableKingdomFilterData> _kingdomFilterTableDataDictionary = new Dictionary<int, QUADABEX.TableKingdomFilterData>();

		/// <summary>
		/// Current entry index per option. These indices, not the values they point to, are what
		/// the create request sends.
		/// </summary>
		private Dictionary<int, int> _kingdomOptionIdxDictionary = new Dictionary<int, int>();
		/// <summary>
		/// Current table number per logo type. Both the mark item and the mark setting popup read
		/// this same dictionary.
		/// </summary>
		private Dictionary<QUADABEX.LogoType, int>	_kingdomMarkTableNoDictionary = new Dictionary<QUADABEX.LogoType, int>();

		/// <summary>
		/// Copied from the table row's requiredGold in SetData, then used for the price label and
		/// the gold check.
		/// </summary>
		private int _kingdomCreateCost;
		private int _selectedLocationTableNo;

		/// <summary>
		/// Loaded lazily from table number 1 on the first OpenView and kept for every later open.
		/// </summary>
		private QUADABEX.TableKingdomData _kingdomTableData;

		//===================================
		// 함수 영역
		//===================================
		protected override void OnInitialize() {
			Dictionary<int, GameObject> childList = null;
			GameObject childGameObject = null;
			UIButton button = null;

			_kingdomMarkItem = this.parts[(int)Parts.kKingdomMark].GetComponentInChildren<KingdomMarkItem>();

			button = this.parts[(int)Parts.kKingdomMarkSettingButton].GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.KingdomMarkSettingButtonClick));

			_kingdomLocationLabel = this.parts[(int)Parts.kKingdomLocation].GetComponent<UILabel>();

			button = this.parts[(int)Parts.kKingdomLocationBrowerButton].GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.KingdomLocationBrowserButtonClick));

			childList = TREE.GetChildList<GameObject>(this.parts[(int)Parts.kOptionButtonsParent]);

			// The cast lets the loop use the struct enumerator directly.
			Dictionary<int, GameObject>.Enumerator enumerator = (Dictionary<int, GameObject>.Enumerator)childList.GetEnumerator();
			int key = 0;
			while (enumerator.MoveNext()) {
				key = enumerator.Current.Key;
				childGameObject = enumerator.Current.Value;
				
				Dictionary<int, GameObject> optionChildList = TREE.GetChildList<GameObject>(childGameObject);

				// OptionButtonPart is a struct, so the dictionary stores a copy. Its fields are
				// component references, so later reads reach the same widgets.
				OptionButtonPart buttonPart = new OptionButtonPart();
				buttonPart.leftButton = optionChildList[(int)OptionButtonParts.kLeftButton].GetComponent<UIButton>();
				buttonPart.rightButton = optionChildList[(int)OptionButtonParts.kRightButton].GetComponent<UIButton>();
				buttonPart.label = optionChildList[(int)OptionButtonParts.kLabel].GetComponent<UILabel>();

				this._kingdomOptionUIDictionary.Add(key, buttonPart);


				EventDelegate buttonClickDelegate = null;
				EventDelegate.Parameter key_parameter = null, value_parameter = null;

				// NGUI binds this delegate by method name, so OptionButtonClick must keep its name
				// and its (int, int) signature. Parameter 0 is the option key and parameter 1 is
				// the step: -1 for the left button, +1 for the right.
				buttonClickDelegate = new EventDelegate(this, "OptionButtonClick");
				key_parameter = new EventDelegate.Parameter();
				key_parameter.value = (int)key;
				buttonClickDelegate.parameters[0] = key_parameter;
				value_parameter = new EventDelegate.Parameter();
				value_parameter.value = -1;
				buttonClickDelegate.parameters[1] = value_parameter;
				EventDelegate.Add(buttonPart.leftButton.onClick, buttonClickDelegate);

				buttonClickDelegate = new EventDelegate(this, "OptionButtonClick");
				key_parameter = new EventDelegate.Parameter();
				key_parameter.value = (int)key;
				buttonClickDelegate.parameters[0] = key_parameter;
				value_parameter = new EventDelegate.Parameter();
				value_parameter.value = 1;
				buttonClickDelegate.parameters[1] = value_parameter;
				EventDelegate.Add(buttonPart.rightButton.onClick, buttonClickDelegate);
			}

			_kingdomNameInput = this.parts[(int)Parts.kKingdomNameInput].GetComponent<UIInput>();
			_kingdomDescriptionInput = this.parts[(int)Parts.kKingdomDescriptionInput].GetComponent<UIInput>();

			childGameObject = this.parts[(int)Parts.kCreateButton];

			button = childGameObject.GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.KingdomCreateButtonClick));

			childList = TREE.GetChildList<GameObject>(childGameObject);
			_kingdomCreateWealthType = childList[(int)CreateButtonParts.kWealthType].GetComponent<UISprite>();
			_kingdomCreateWealthValue = childList[(int)CreateButtonParts.kWealthValue].GetComponent<UILabel>();

			// 뒤로 버튼
			childGameObject = this.parts[(int)Parts.kBackButton];

			button = childGameObject.GetComponentInChildren<UIButton>();
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.BackButtonClick));

			// One filter row per option type, keyed so that SetData, SetOptionData and SetOptionUI
			// can find it by option key.
			QUADABEX.TableKingdomFilterData kingdomFilter = null;

			kingdomFilter = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.SettingType);
			this._kingdomFilterTableDataDictionary.Add((int)OptionButtons.kJoinType, kingdomFilter);

			kingdomFilter = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.SettingLV);
			this._kingdomFilterTableDataDictionary.Add((int)OptionButtons.kRequiredLv, kingdomFilter);

			kingdomFilter = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.SettingShow);
			this._kingdomFilterTableDataDictionary.Add((int)OptionButtons.kRequiredShow, kingdomFilter);

			kingdomFilter = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.SettingMembers);
			this._kingdomFilterTableDataDictionary.Add((int)OptionButtons.kMaxMembers, kingdomFilter);
		}

		public override void OpenView() {
			// Table number 1 is read here and also reused as the default mark table number.
			if (this._kingdomTableData == null) {
				this._kingdomTableData = QUADABEX.TableKingdom.GetData(KINGDOM_MARK_DEFAULT_TABLE_NO);
			}

			int userLevel = GSingleton<StorageUser>.instance.userData.level;
			// Level gate. A user below requiredLV gets toast 425 with the required level, and the
			// view stays closed.
			if (userLevel < this._kingdomTableData.requiredLV) {
				string lvosString = string.Format(QUADABEX.TableUIString.GetUIString(425), this._kingdomTableData.requiredLV);
				QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(lvosString, 0.75f, 0.0f);

				return;
			}

			int rank = (int)GSingleton<StorageUser>.instance.userData.tier;
			// The user's tier is cast to int and compared numerically with requiredRank, so a
			// higher tier is assumed to have a larger value.
			if (rank < this._kingdomTableData.requiredRank) {
				string rankosString = string.Format(QUADABEX.TableUIString.GetUIString(426), FENNODEXUtil.GetTierName((QUADABEX.LadderTier)this._kingdomTableData.requiredRank));
				QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(rankosString, 0.75f, 0.0f);

				return;
			}

			// 탈퇴시간을 저장해놨으면 재가입을 체크해야 된다
			string kingdomWithdrawTime = GSingleton<StorageUser>.instance.userData.privateUserData.kingdomWithdrawTime;
			// The allowed rejoin moment is the withdrawal time plus waitTimeForRejoin seconds plus
			// one second. For example, with a wait of 3600 the view opens only once lobby server
			// time passes withdrawal + 3601 s.
			if(!string.IsNullOrEmpty(kingdomWithdrawTime) == true) {
				// 딜레이 타임은 서버 시간차를 보정하는 거다
				DateTime delayTime = Util.ConvertUnixTimeToDateTime(kingdomWithdrawTime).AddSeconds(this._kingdomTableData.waitTimeForRejoin).AddMilliseconds(1000);
				
				bool isOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, delayTime);
				if (isOver == false) {
					// The remaining wait is allowed moment minus current lobby server time,
					// formatted for toast 786.
					string restTimeOsString = FENNODEXUtil.GetDisplayTimeString(delayTime - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));

					string rejoinOsString = string.Format(QUADABEX.TableUIString.GetUIString(786), restTimeOsString);
					QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(rejoinOsString, 0.75f, 0.0f);

					return;
				}
			}

			// The base view opens only after every gate has passed, so a rejected open leaves no
			// view shown.
			base.OpenView();

			// Resets all five logo types to table number 1 on each open, so mark choices do not
			// carry over between openings. The loop relies on Pattern through Border being
			// contiguous enum values.
			for (QUADABEX.LogoType logoType = QUADABEX.LogoType.Pattern; logoType <= QUADABEX.LogoType.Border; ++logoType) {
				if(this._kingdomMarkTableNoDictionary.ContainsKey(logoType) == false) {
					this._kingdomMarkTableNoDictionary.Add(logoType, KingdomCreateView.KINGDOM_MARK_DEFAULT_TABLE_NO);
				} else {
					this._kingdomMarkTableNoDictionary[logoType] = KingdomCreateView.KINGDOM_MARK_DEFAULT_TABLE_NO;
				}
			}

			this._selectedLocationTableNo = KingdomCreateView.LOCATION_DEFAULT_TABLE_NO;

			// SetData must run before SetUI, because SetUI reads the option indices and the cost
			// that SetData fills.
			this.SetData();
			this.SetUI();
		}

		public override void CloseView() {
			base.CloseView();
		}

		private void SetData() {
			for(int optionKey = (int)OptionButtons.kJoinType; optionKey < (int)OptionButtons.kCount; ++optionKey) {
				if (this._kingdomOptionIdxDictionary.ContainsKey(optionKey) == false) {
					this._kingdomOptionIdxDictionary.Add(optionKey, 0);
				}

				// filterBaseValue is stored directly as an index. If it falls outside the list,
				// SetOptionUI shows entry 0 or the last entry, but the stored index is left as it
				// is.
				this._kingdomOptionIdxDictionary[optionKey] = this._kingdomFilterTableDataDictionary[optionKey].filterBaseValue;
			}

			this._kingdomNameInput.value = string.Empty;
			this._kingdomDescriptionInput.value = string.Empty;

			this._kingdomMarkItem.SetData(this._kingdomMarkTableNoDictionary);

			// The cost always comes from the table row and does not depend on the chosen options.
			this._kingdomCreateCost = this._kingdomTableData.requiredGold;
		}

		/// <summary>
		/// Steps an option index with wrap-around. For example, with 3 entries, index 0 and step -1
		/// gives 2, and index 2 and step +1 gives 0. Any result below zero goes to the last entry
		/// and any at or above the count goes to 0, so only steps of ±1 give a true cycle.
		/// </summary>
		private void SetOptionData(int optionKey, int addingIdx) {
			int optionIndex = this._kingdomOptionIdxDictionary[optionKey];

			int calculatedIdx = optionIndex + addingIdx;
			int totalCount = this._kingdomFilterTableDataDictionary[optionKey].filterValueList.Count;
			if(calculatedIdx < 0) {
				optionIndex = totalCount - 1;
			} else if(calculatedIdx >= totalCount) {
				optionIndex = 0;
			} else {
				optionIndex = calculatedIdx;
			}

			this._kingdomOptionIdxDictionary[optionKey] = optionIndex;
		}

		private void SetUI() {
			this.SetAllOptionUI();
			this.SetLocationLabelUI();

			this._kingdomCreateWealthValue.text = Util.GetPriceStringFromValue(this._kingdomCreateCost);
			// Gold is compared as ulong. The price turns red when the user holds less gold than
			// the cost.
			this._kingdomCreateWealthValue.color = GSingleton<StorageUser>.instance.gold >= (ulong)this._kingdomCreateCost ? Color.white : Color.red;
		}

		private void SetAllOptionUI() {
			for(int optionKey = (int)OptionButtons.kJoinType; optionKey < (int)OptionButtons.kCount; ++optionKey) {
				this.SetOptionUI(optionKey);
			}
		}

		/// <summary>
		/// Returns quietly for keys that have no option row. It clamps only a local copy of the
		/// index. It reads kingdomFilterStringList at an index bounded by filterValueList.Count, so
		/// both lists must be the same length.
		/// </summary>
		private void SetOptionUI(int optionKey) {
			if (this._kingdomOptionUIDictionary.ContainsKey(optionKey) == false) {
				return;
			}

			OptionButtonPart buttonPart = this._kingdomOptionUIDictionary[optionKey];

			int optionIndex = this._kingdomOptionIdxDictionary[optionKey];
			int totalCount = this._kingdomFilterTableDataDictionary[optionKey].filterValueList.Count;

			if(optionIndex < 0) {
				optionIndex = totalCount - 1;
			}

			if(optionIndex > (totalCount - 1)) {
				optionIndex = 0;
			}

			string optionValue = this._kingdomFilterTableDataDictionary[optionKey].kingdomFilterStringList[optionIndex];
			buttonPart.label.text = optionValue;
		}

		private void SetLocationLabelUI() {
			// Turns the selected location table number into display text.
			string locationValue = QUADABEX.TableCounntyCodeString.GetLocationString(this._selectedLocationTableNo);

			this._kingdomLocationLabel.text = locationValue;
		}

		//===================================
		// 이벤트 처리 영역
		//===================================
		private void KingdomMarkSettingButtonClick() {
			// The popup gets the same dictionary instance this view holds, together with a
			// callback that writes the chosen numbers back.
			KingdomMarkSettingPopup kingdomMarkSettingPopup = QUADABEX.PopupBase.GetPopup<KingdomMarkSettingPopup>(QUADABEX.UIPopupNo.kKingdomMarkSettingPopup);
			kingdomMarkSettingPopup.OpenDefaultPopup();

			kingdomMarkSettingPopup.SetData(this._kingdomMarkTableNoDictionary);
			kingdomMarkSettingPopup.SetMarkTableNoDataAction(this.SetKingdomMarkTableNoData);
		}

		/// <summary>
		/// Copies only the logo types present in the popup's result. A missing type is logged and
		/// keeps its current number, and the mark preview is refreshed afterwards.
		/// </summary>
		private void SetKingdomMarkTableNoData(Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoData) {
			for(QUADABEX.LogoType logoType = QUADABEX.LogoType.Pattern; logoType <= QUADABEX.LogoType.Border; ++logoType) {
				if (kingdomMarkTableNoData.ContainsKey(logoType) == false) {
					QUADABEX.Debug.LogErrorOnLocal("[KingdomCreateView] SetKingdomMarkTableNoData, No data. logoType= " + logoType.ToString());

					continue;
				}

				this._kingdomMarkTableNoDictionary[logoType] = kingdomMarkTableNoData[logoType];
			}

			this._kingdomMarkItem.SetData(this._kingdomMarkTableNoDictionary);
		}

		private void KingdomLocationBrowserButtonClick() {
			LocationSelectPopup locationSelectPopup = QUADABEX.PopupBase.GetPopup<LocationSelectPopup>(QUADABEX.UIPopupNo.kLocationSelectPopup);
			locationSelectPopup.OpenDefaultPopup();
			// The callback is set before the current selection is passed in, so the popup knows
			// both where to report and what to highlight.
			locationSelectPopup.SetLocationSelectAction(this.SetLocationSelectTableNo);
			locationSelectPopup.SetSelected(this._selectedLocationTableNo);
		}

		private void SetLocationSelectTableNo(int tableNo) {
			// Ignores table numbers not present in the country code sheet, which keeps the
			// previous location and label.
			if (QUADABEX.TableCounntyCodeString.GetSheet().ContainsKey(tableNo) == false) {
				return;
			}

			this._selectedLocationTableNo = tableNo;
			this.SetLocationLabelUI();
		}

		private void OptionButtonClick(int key, int value) {
			// Clicks whose key has no stored index are ignored. That index is created for keys 1
			// to 4 in SetData.
			if (this._kingdomOptionIdxDictionary.ContainsKey(key) == false) {
				return;
			}

			this.SetOptionData(key, value);
			this.SetOptionUI(key);
		}

		/// <summary>
		/// Checks run in this order: name not empty, name length within [min, max] inclusive,
		/// description not empty, description length within its limit, and enough gold. The first
		/// failure shows a toast with the failure sound and returns. For example, with min 2 and
		/// max 10, a one-letter name fails with string 429.
		/// </summary>
		private void KingdomCreateButtonClick() {
			string kingdomName = this._kingdomNameInput.value;
			string kingdomDesc = this._kingdomDescriptionInput.value;

			if(string.IsNullOrEmpty(kingdomName) == true) {
				FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(428), "Sound/Se/", "failure_sound");
				return;
			}

			if(kingdomName.Length < this._kingdomTableData.kingdomNameLimitMin
				|| kingdomName.Length > this._kingdomTableData.kingdomNameLimitMax) {
				string lengthString = string.Format(QUADABEX.TableUIString.GetUIString(429), this._kingdomTableData.kingdomNameLimitMin, this._kingdomTableData.kingdomNameLimitMax);
				FENNODEXUtil.OnToastMessageAndEffectSound(lengthString, "Sound/Se/", "failure_sound");
				return;
			}

			if(string.IsNullOrEmpty(kingdomDesc) == true) {
				FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(430), "Sound/Se/", "failure_sound");
				return;
			}

			if(kingdomDesc.Length > this._kingdomTableData.kingdomExplanationLimitString) {
				string lengthString = string.Format(QUADABEX.TableUIString.GetUIString(431), this._kingdomTableData.kingdomExplanationLimitString);
				FENNODEXUtil.OnToastMessageAndEffectSound(lengthString, "Sound/Se/", "failure_sound");
				return;
			}

			if((ulong)this._kingdomCreateCost > GSingleton<StorageUser>.instance.gold) {
				string lackMessage = string.Format(QUADABEX.TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(QUADABEX.WealthType.Gold));
				FENNODEXUtil.OnToastMessageAndEffectSound(lackMessage, "Sound/Se/", "failure_sound");
				return;
			}

			// Indexing all five logo types is safe only because OpenView fills every type from
			// Pattern to Border.
			int kingdomMarkPatternTableNo = this._kingdomMarkTableNoDictionary[QUADABEX.LogoType.Pattern];
			int kingdomMarkPatternColorTableNo = this._kingdomMarkTableNoDictionary[QUADABEX.LogoType.PatternColor];
			int kingdomMarkSymbolTableNo = this._kingdomMarkTableNoDictionary[QUADABEX.LogoType.Symbol];
			int kingdomMarkSymbolColorTableNo = this._kingdomMarkTableNoDictionary[QUADABEX.LogoType.SymbolColor];
			int kingdomMarkBorderTableNo = this._kingdomMarkTableNoDictionary[QUADABEX.LogoType.Border];

			int joinTypeIndex = this._kingdomOptionIdxDictionary[(int)OptionButtons.kJoinType];
			int requiredLevelIndex = this._kingdomOptionIdxDictionary[(int)OptionButtons.kRequiredLv];
			int requiredShowIndex = this._kingdomOptionIdxDictionary[(int)OptionButtons.kRequiredShow];
			int maxMemberCountIndex = this._kingdomOptionIdxDictionary[(int)OptionButtons.kMaxMembers];

			// On success the callback opens the main view with the returned kingdom data, then
			// removes the kingdom view and this create view from the back-button stack.
			GSingleton<GameInfoNetManager>.instance.RequestCreateKingdom(kingdomName, 
				kingdomMarkPatternTableNo, kingdomMarkPatternColorTableNo, kingdomMarkSymbolTableNo, kingdomMarkSymbolColorTableNo, kingdomMarkBorderTableNo, 
				joinTypeIndex, requiredLevelIndex, requiredShowIndex, maxMemberCountIndex, 
				kingdomDesc, this._selectedLocationTableNo, (KingdomData kingdomData) => { 
					QUADABEX.ContentsUIBase.GetView<KingdomMainView>(QUADABEX.UIViewNo.kKingdomMainView).OpenViewWithSetData(kingdomData);
					this.RemoveKingdomCreateBaseView();

					QUADABEX.Debug.LogWarning("kingdomData.kingdomNo : " + kingdomData.kingdomNo);
				});
		}

		private void RemoveKingdomCreateBaseView() {
			QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.RemoveView(QUADABEX.UIViewNo.kKingdomView, QUADABEX.UIViewNo.kKingdomCreateView);
		}

		/// <summary>
		/// Delegates to the global back-button handler instead of closing this view directly.
		/// </summary>
		private void BackButtonClick() {
			QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.RunBackButton();
		}
	}
}
