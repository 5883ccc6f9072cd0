/*
 * Shows the settings tab of the game options and applies each change as the player makes it. Two
 * nested helpers drive the controls. SliderButtonOption keeps a value between a minimum and a
 * maximum, shares it between a slider and minus/plus step buttons, and reports it to a callback.
 * OptionToggleButton is one choice in a group and reports its fixed int value when clicked. Volume
 * and FPS go to GameOptionController, the BGM choice and power saving go to PJPlayerPrefs, and the
 * language goes to Unity PlayerPrefs followed by a restart from the Logo scene. Push notifications
 * go to the server first. The static currentOptionPopup, shared with GameOptionAccountPopup,
 * records which of the two tabs was opened last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
	//==================================================
	// 게임 옵션 Setting Popup
	//==================================================
	public class GameOptionSettingPopup : QUADABEX.PopupBase
	{
		//----------------------------------------------
		// Define
		//----------------------------------------------
		private enum Parts
		{
			/// <summary>
			/// These are indices into parts used by OnInitialize, and they must match the popup's
			/// part layout.
			/// </summary>
			kBgmControl = 1,
			kSfxControl = 2,
			kFrameControl = 3,
			kChangeLanguageButton = 5,
			kChangeNickNameButton = 6,
			kChangeSoundButton = 7,
			kPushNotificationButton = 21,
			kPowerSavingButton = 22,
			kAccountTab = 101,
		}

		//----------------------------------------------
		private enum ButtonParts
		{
			/// <summary>
			/// Child indices inside the language and sound button objects, looked up through
			/// TREE.GetChildList.
			/// </summary>
			kLabel = 1,
			kOffImage = 2,
		}

		//----------------------------------------------
		// Static variable
		//----------------------------------------------
		public static QUADABEX.UIPopupNo currentOptionPopup = QUADABEX.UIPopupNo.kGameSettingOptionPopup;

		/// <summary>
		/// The language choice is stored under this key in Unity's PlayerPrefs, not in
		/// PJPlayerPrefs like the other settings here.
		/// </summary>
		private const string LANGUAGE_KEY = "LANGUAGE";

		//----------------------------------------------
		private class OptionToggleButton
		{
			//----------------------------------------------
			enum Parts
			{
				/// <summary>
				/// Keys into the child dictionary that TREE.GetChildList returns for the button
				/// object.
				/// </summary>
				kValueLabel = 1,
				kTogle = 2,
			}

			//----------------------------------------------
			private UILabel _valueLabel;
			private GameObject _togleObject;

			/// <summary>
			/// The fixed value this button reports on click. FPSFlagSettingAction compares it with
			/// the chosen value to decide which toggle is lit.
			/// </summary>
			private int _buttonValue;
			public int buttonValue
			{
				get
				{
					return _buttonValue;
				}
			}
			private bool _isActive;

			private System.Action<int> _buttonClickAction;

			private string _displayText = string.Empty;

			//----------------------------------------------
			public OptionToggleButton()
			{
			}

			//----------------------------------------------
			public void Initialize(GameObject gameObject_, string displayText_, int buttonValue_, bool isActive_)
			{
				// The click handler is attached before any action is set, so a click before
				// SetButtonAction does nothing.
				UIButton tButton = gameObject_.GetComponent<UIButton>();
				EventDelegate.Add(tButton.onClick, ButtonClickAction);

				Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(gameObject_);

				_valueLabel = childList[(int)Parts.kValueLabel].GetComponent<UILabel>();
				_togleObject = childList[(int)Parts.kTogle];



				_displayText = displayText_;
				_buttonValue = buttonValue_;
				_isActive = isActive_;

				// The label text is fixed at initialization; only the toggle object's active state
				// changes later, through SetValue.
				SetUI();
			}

			//----------------------------------------------
			public void SetButtonAction(System.Action<int> action)
			{
				_buttonClickAction = action;
			}

			//----------------------------------------------
			public void SetValue(bool isActive)
			{
				_isActive = isActive;
				SetUI();
			}

			//----------------------------------------------
			private void SetUI()
			{
				_valueLabel.text = _displayText;
				_togleObject.SetActive(_isActive);
			}

			//----------------------------------------------
			private void ButtonClickAction()
			{
				if (_buttonClickAction != null)
				{
					_buttonClickAction(_buttonValue);
				}
			}
		}

		//----------------------------------------------
		private class SliderButtonOption
		{
			//----------------------------------------------
			enum Parts
			{
				kSlider = 1,
				kMiusButton = 2,
				kPlusButton = 3,
			}
			//----------------------------------------------
			private UISlider _slider;
			private UIButton _minusButton;
			private UIButton _pluButton;

			private System.Action<float> _valueChangeAction;

			private float _minValue;
			private float _maxValue;
			private float _currentValue;
			/// <summary>
			/// _range is max minus min, and _buttonChangeUnitValue is one step of the minus/plus
			/// buttons.
			/// </summary>
			private float _range;
			private float _buttonChangeUnitValue;

			//----------------------------------------------
			public SliderButtonOption()
			{
			}

			//----------------------------------------------
			public void Initialize(GameObject gameObject_, float minValue_, float maxValue_, float currentValue_, int sliderCount_ = 5)
			{
				// Handlers are attached before the first slider value is set, while the value
				// change action is still null, so any onChange raised by that set reaches
				// ValueChangeAction and is ignored. The step is the range divided by sliderCount_:
				// with 0 to 1 and the default of 5, each button click moves 0.2.
				Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(gameObject_);

				_slider = childList[(int)Parts.kSlider].GetComponent<UISlider>();
				EventDelegate.Add(_slider.onChange, SliderValueChange);

				_minusButton = childList[(int)Parts.kMiusButton].GetComponent<UIButton>();
				EventDelegate.Add(_minusButton.onClick, MinusButtonClick);

				_pluButton = childList[(int)Parts.kPlusButton].GetComponent<UIButton>();
				EventDelegate.Add(_pluButton.onClick, PlusButtonClick);

				_minValue = minValue_;
				_maxValue = maxValue_;
				_currentValue = currentValue_;

				_range = _maxValue - _minValue;
				_buttonChangeUnitValue = _range / sliderCount_;

				SetSliderValue();
			}

			//----------------------------------------------
			public void SetValueChangeAction(System.Action<float> action)
			{
				_valueChangeAction = action;
			}

			//----------------------------------------------
			private void SetSliderValue()
			{
				// Maps the stored value to the slider's 0 to 1 scale by dividing by the range.
				// With the 0 to 1 ranges used here, a value of 0.6 sets the slider to 0.6.
				float sliderValue = _currentValue / _range;
				_slider.value = sliderValue;
			}

			//----------------------------------------------
			private void MinusButtonClick()
			{
				// Steps down one unit and clamps at the minimum: 0.1 minus 0.2 gives -0.1, which
				// becomes 0. The slider is moved before the callback runs.
				_currentValue -= _buttonChangeUnitValue;

				if (_currentValue < _minValue)
				{
					_currentValue = _minValue;
				}

				SetSliderValue();

				ValueChangeAction();
			}

			//----------------------------------------------
			private void PlusButtonClick()
			{
				// Steps up one unit and clamps at the maximum: 0.9 plus 0.2 gives 1.1, which is
				// stored as 1.
				_currentValue += _buttonChangeUnitValue;

				if (_currentValue > _maxValue)
				{
					_currentValue = _maxValue;
				}

				SetSliderValue();

				ValueChangeAction();
			}

			//----------------------------------------------
			private void SliderValueChange()
			{
				// Dragging converts the slider position back by multiplying by the range, so 0.35
				// with a range of 1 gives 0.35, which is then reported.
				float sliderValue = _slider.value;
				_currentValue = _range * sliderValue;

				ValueChangeAction();
			}

			//----------------------------------------------
			private void ValueChangeAction()
			{
				// Reports the value only if a callback was set; with no callback, changes stay
				// inside the helper.
				if (_valueChangeAction != null)
				{
					_valueChangeAction(_currentValue);
				}
			}
		}

		//----------------------------------------------
		// Member Variable
		//----------------------------------------------
		private SliderButtonOption _bgmController;
		private SliderButtonOption _sfxController;

		private UIGrid _frameToggleButtonGrid;
		private List<OptionToggleButton> _frameToggleButtonList = new List<OptionToggleButton>();

		private UILabel _languageLabel;
		private UILabel _bgmLabel;

		private OptionButton _allowPush = new OptionButton();

		private OptionButton _powerSaving = new OptionButton();
		private bool _isAbleSleep;

		/// <summary>
		/// Defaults to BGM index 1, the same default SetUI uses when no per-user value is stored.
		/// </summary>
		private int _curBgm = 1;

		//----------------------------------------------
		// Function
		//----------------------------------------------
		//System
		//----------------------------------------------
		protected override void OnInitialize()
		{
			Dictionary<int, GameObject> childList = null;

			_bgmController = new SliderButtonOption();
			// Both sliders run from 0 to 1 and start from the volume GameOptionController holds.
			// Their changes are saved back through the two value change actions.
			float bgmValue = GameOptionController.instance.GetSettingValue(GameOptionController.OptionFlag.BGM_SOUND, 0.0f);
			_bgmController.Initialize(parts[(int)Parts.kBgmControl], 0.0f, 1.0f, bgmValue);
			_bgmController.SetValueChangeAction(BGMValueChangeAction);

			_sfxController = new SliderButtonOption();
			float sfxValue = GameOptionController.instance.GetSettingValue(GameOptionController.OptionFlag.EFFECT_SOUND, 0.0f);
			_sfxController.Initialize(parts[(int)Parts.kSfxControl], 0.0f, 1.0f, sfxValue);
			_sfxController.SetValueChangeAction(SFXValueChangeAction);




			_frameToggleButtonGrid = parts[(int)Parts.kFrameControl].GetComponentInChildren<UIGrid>();

			// Two frame options, keys 0 and 1, are offered. Each key is the value stored in the
			// FPS flag, and the option whose key equals the current flag starts lit.
			Dictionary<int, string> frameTable = new Dictionary<int, string>();
			frameTable.Add(0, QUADABEX.TableUIString.GetUIString(344));
			frameTable.Add(1, QUADABEX.TableUIString.GetUIString(345));

			int currentFrameValue = GameOptionController.instance.GetSettingFlag(GameOptionController.OptionFlag.FPS);

			// The dictionary's enumerator is used through the non-generic IDictionaryEnumerator,
			// so Key and Value come back as object and must be cast.
			IDictionaryEnumerator etrFrameOption = (IDictionaryEnumerator)frameTable.GetEnumerator();

			int createCount = 0;
			int valueKey = 0;
			string displayText = string.Empty;

			while (etrFrameOption.MoveNext())
			{
				valueKey = (int)etrFrameOption.Key;
				displayText = etrFrameOption.Value as string;

				// Options are placed on the grid's children in order. If the grid has fewer
				// children than options, an error is logged and the remaining options are skipped.
				if (createCount >= _frameToggleButtonGrid.transform.childCount)
				{
					QUADABEX.Debug.LogError("[GameOptionSettingPopup] OnIntialize, Not enough _frameToggleButton.");
					break;
				}

				GameObject optionButtonObject = _frameToggleButtonGrid.GetChild(createCount).gameObject;

				OptionToggleButton frameOptionButton = new OptionToggleButton();
				frameOptionButton.Initialize(optionButtonObject, displayText, valueKey, (currentFrameValue == valueKey));
				frameOptionButton.SetButtonAction(FPSFlagSettingAction);

				_frameToggleButtonList.Add(frameOptionButton);

				++createCount;
			}

			// The language and sound buttons each carry a label child at ButtonParts.kLabel, which
			// SetUI and SoundSelectAction write to.
			childList = TREE.GetChildList<GameObject>(parts[(int)Parts.kChangeLanguageButton]);
			_languageLabel = childList[(int)ButtonParts.kLabel].GetComponent<UILabel>();

			childList = TREE.GetChildList<GameObject>(parts[(int)Parts.kChangeSoundButton]);
			_bgmLabel = childList[(int)ButtonParts.kLabel].GetComponent<UILabel>();

			UIButton tButton = null;
			// 언어 선택
			tButton = GetPart<UIButton>(Parts.kChangeLanguageButton);
			EventDelegate.Add(tButton.onClick, ChangeLanguageButtonClick);

			// 닉네임 변경
			tButton = GetPart<UIButton>(Parts.kChangeNickNameButton);
			EventDelegate.Add(tButton.onClick, ChangeNickNameButtonClick);

			// BGM 선택
			tButton = GetPart<UIButton>(Parts.kChangeSoundButton);
			EventDelegate.Add(tButton.onClick, ChangeSoundButtonClick);

			tButton = GetPart<UIButton>(Parts.kPushNotificationButton);
			// Both option buttons store the inverse of their setting: _allowPush is true when push
			// is off, and _powerSaving is true when sleep is not allowed. The click handlers keep
			// this inversion.
			_allowPush.Initialize(tButton.gameObject, string.Empty, string.Empty, !GameOptionController.instance.isPushNotificationEnable);
			_allowPush.SetButtonClickAction(PushNotificationButtonClick);

			// The saved power-saving flag is read here with false as its default. The screen sleep
			// timeout itself changes only in PowerSavingButtonClick.
			_isAbleSleep = QUADABEX.PJPlayerPrefs.GetBool(QUADABEX.PJConst.POWER_SAVING, false);
			tButton = GetPart<UIButton>(Parts.kPowerSavingButton);
			_powerSaving.Initialize(tButton.gameObject, string.Empty, string.Empty, !_isAbleSleep);
			_powerSaving.SetButtonClickAction(PowerSavingButtonClick);

			tButton = GetPart<UIButton>(Parts.kAccountTab);
			EventDelegate.Add(tButton.onClick, OpenAccountPopup);
		}

		//----------------------------------------------
		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			// The language and BGM labels are refreshed on every open, after the base open.
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

			SetUI();
		}

		//----------------------------------------------
		// Logical
		//----------------------------------------------
		private void SetUI()
		{
			_languageLabel.text = FENNODEXUtil.GetLocalizeNationName(TableSingleton<QUADABEX.StringTableLoader>.instance.localizing);

			// The BGM choice is stored per user under BGM_SAVE followed by userNo, so user 42
			// reads BGM_SAVE + "42" and falls back to track 1.
			_curBgm = QUADABEX.PJPlayerPrefs.GetInt(QUADABEX.PJConst.BGM_SAVE + StorageUser.instance.userNo.ToString(), 1);
			_bgmLabel.text = QUADABEX.TableSound.GetBGMTitle(_curBgm);
		}

		//----------------------------------------------
		// UI CallBack
		//----------------------------------------------
		private void BGMValueChangeAction(float value)
		{
			GameOptionController.instance.SetSettingValue(GameOptionController.OptionFlag.BGM_SOUND, value);
		}

		//----------------------------------------------
		private void SFXValueChangeAction(float value)
		{
			GameOptionController.instance.SetSettingValue(GameOptionController.OptionFlag.EFFECT_SOUND, value);
		}

		//----------------------------------------------
		private void FPSFlagSettingAction(int value)
		{
			// Saves the flag, then lights only the toggle whose value matches. Choosing 1, for
			// example, turns button 0 off and button 1 on, which gives radio-button behaviour.
			GameOptionController.instance.SetSettingFlag(GameOptionController.OptionFlag.FPS, value);

			OptionToggleButton frameOption = null;
			for (int i = 0; i < _frameToggleButtonList.Count; ++i)
			{
				frameOption = _frameToggleButtonList[i];
				frameOption.SetValue(value == frameOption.buttonValue);
			}
		}

		//----------------------------------------------
		private void ChangeLanguageButtonClick()
		{
			// The popup is opened first, then given the callback that receives the chosen language
			// as an int.
			LanguageSelectPopup languageSelectPopup = GetPopup<LanguageSelectPopup>(QUADABEX.UIPopupNo.kLanguageSelectPopup);
			languageSelectPopup.OpenPopup(true, false, false);
			languageSelectPopup.SetLanguageSelectAction(LanguageSelectAction);
		}

		//----------------------------------------------
		void LanguageSelectAction(int language)
		{
			TableCustomDataManager.SettingLanguageData settingLanguageData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);

			// A language that SettingLanguageData does not allow gets a toast and stops, and
			// picking the current language does nothing. Otherwise a Yes/No prompt asks before
			// restarting.
			if (!settingLanguageData.IsSettingAbleLocalizingNations((QUADABEX.LocalizingNations)language))
			{
				QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(QUADABEX.TableUIString.GetUIString(397), 0.75f);
				return;
			}

			if (language == (int)TableSingleton<QUADABEX.StringTableLoader>.instance.localizing)
				return;

			QUADABEX.GlobalMessagePopup.instance.OpenPopup(
					QUADABEX.GlobalMessagePopup.PopupType.YesNo
					, QUADABEX.TableUIString.GetUIString(570)
					, QUADABEX.TableUIString.GetUIString(666)
					, QUADABEX.TableUIString.GetUIString(667)
					, () =>
					{
						// On Yes, the language is saved and input is blocked. Both the message and
						// matchmaking handlers then drop their response delegates and disconnect,
						// and the game reloads from the Logo scene.
						PlayerPrefs.SetInt(LANGUAGE_KEY, language);

						QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(true);
						QUADABEX.NetSingleton<MessageNetHandler>.instance.ClearResponseDelegateList();
						QUADABEX.NetSingleton<MessageNetHandler>.instance.DisconnectFromServer();

						QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.ClearResponseDelegateList();
						QUADABEX.NetSingleton<MatchmakingNetHandler>.instance.DisconnectFromServer();

						QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.Logo);
					}
					, QUADABEX.TableUIString.GetUIString(668));
		}

		//----------------------------------------------
		private void ChangeNickNameButtonClick()
		{
			ChangeNamePopup changeNamePopup = GetPopup<ChangeNamePopup>(QUADABEX.UIPopupNo.kChangeNamePopup);
			changeNamePopup.OpenPopup(true, false, false);
		}

		//----------------------------------------------
		private void ChangeSoundButtonClick()
		{
			SoundSelectPopup soundSelectPopup = GetPopup<SoundSelectPopup>(QUADABEX.UIPopupNo.kSoundSelectPopup);
			soundSelectPopup.OpenPopup(true, false, false);
			// Passes the current BGM, with SoundSelectAction as the callback for the choice.
			soundSelectPopup.SetSoundPopup(_curBgm, SoundSelectAction);
		}

		//----------------------------------------------
		void SoundSelectAction(int bgm)
		{
			// Updates the label and saves under the same per-user key that SetUI reads.
			_curBgm = bgm;
			_bgmLabel.text = QUADABEX.TableSound.GetBGMTitle(_curBgm);

			QUADABEX.PJPlayerPrefs.SetInt(QUADABEX.PJConst.BGM_SAVE + StorageUser.instance.userNo.ToString(), _curBgm);
		}

		//----------------------------------------------
		private void PushNotificationButtonClick()
		{
			// Asks the server for the opposite of the current state. The controller, local push
			// manager and button change only when the response arrives, and they use the server's
			// enablePush value rather than the requested one, so without a reply nothing changes
			// locally.
			bool isAllowPush = !GameOptionController.instance.isPushNotificationEnable;
			HTTPRequest request = new HTTPRequest("user/push");

			request.EncodeStr("key", StorageUser.instance.key);
			request.EncodeUInt64("userNo", StorageUser.instance.userNo);
			request.EncodeBool("enablePush", isAllowPush);

			QUADABEX.NetSingleton<QUADABEX.GameHTTPHandler_Clone>.instance.SendRequest(request, ((HTTPResponse res, object[] param) =>
			{
				isAllowPush = res.DecodeBool("enablePush");

				GameOptionController.instance.SetPushNotificationEnable(isAllowPush);
				QUADABEX.MonoSingleton<QUADABEX.LocalPushManager>.instance.isLocalPushEnable = isAllowPush;

				// The button value stays inverted relative to the push state.
				_allowPush.SetValue(!isAllowPush);

				QUADABEX.Debug.LogWarning("Change Push State : " + isAllowPush);
			}));
		}

		//----------------------------------------------
		private void PowerSavingButtonClick()
		{
			// Allowing sleep hands the timeout back to the system setting, while disallowing it
			// sets NeverSleep so the screen stays on. The new state is saved, and OnInitialize
			// reads it on the next initialization.
			_isAbleSleep = !_isAbleSleep;

			if (_isAbleSleep)
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
			else
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}

			_powerSaving.SetValue(!_isAbleSleep);

			QUADABEX.Debug.LogWarning("Change Sleep State : " + _isAbleSleep);
			QUADABEX.PJPlayerPrefs.SetBool(QUADABEX.PJConst.POWER_SAVING, _isAbleSleep);
		}

		//----------------------------------------------
		private void OpenAccountPopup()
		{
			// Marks the account tab as current before fetching and opening the account popup, as
			// OpenSettingTab does the other way round.
			currentOptionPopup = QUADABEX.UIPopupNo.kGameAccountOptionPopup;

			GameOptionAccountPopup gameOptionAccountPopup = QUADABEX.PopupBase.GetPopup<GameOptionAccountPopup>(currentOptionPopup);
			gameOptionAccountPopup.OpenPopup(false, false, false);
		}
	}
}
