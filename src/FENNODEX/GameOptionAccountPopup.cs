/*
 * Shows the account tab of the game options: the player ID with a copy button, links to the
 * notice, support, terms and privacy pages, and buttons that bind the current account to Google on
 * Android or Apple on iOS. Binding runs as a chain of callbacks. It goes from a Yes/No prompt to
 * LoginPlatformManager initialization and an optional platform login, then a half-second coroutine
 * wait and a fetch of account login info. Last comes a bind request, whose response decides
 * whether to ask about switching users before the Login scene loads. A loading blocker is raised
 * under BINDING_BLOCKER_KEY once initialization ends, and CancelPlatformLogin lowers it on
 * failure, when a user switch is declined, and just before the scene change. The static
 * GameOptionSettingPopup.currentOptionPopup is shared with the settings popup to switch between
 * the two tabs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
	//==================================================
	// 게임 옵션 Account Popup
	//==================================================
	public class GameOptionAccountPopup : QUADABEX.PopupBase
	{
		//----------------------------------------------
		// Define
		//----------------------------------------------
		enum Parts
		{
			/// <summary>
			/// Each value is the index used with parts and GetPart. The first six count up from 0,
			/// and the later ones are pinned to explicit indices that must match the popup's part
			/// layout.
			/// </summary>
			kPlayerIDLabel,
			kAndroidDescription,
			kiOSDescription,
			kConnectFacebookButton,
			kConnectGoogleButton,
			kConnectGameCenter,
			kPlayerIDCopyButton = 21,
			kNoticeButton = 30,
			kHelpAndSupportButton = 31,
			kCredits = 32,
			kTermsOfServiceButton = 33,
			kPrivacyPolicyButton = 34,
			kSettingTab = 102,
		}

		/// <summary>
		/// The same key is passed when raising and when lowering the loading blocker, so
		/// LoginPlatformInitializeEndAction and CancelPlatformLogin act on the same block.
		/// </summary>
		private readonly int BINDING_BLOCKER_KEY = 1004;

		//----------------------------------------------
		// Member Variable
		//----------------------------------------------
		private UILabel _playerIDLabel;
		private GameObject _androidDescriptionObject;
		private GameObject _iOSDescriptionObject;

		/// <summary>
		/// The Facebook button gets its own pair of UI strings, while the Google and Game Center
		/// buttons are initialized with the same pair.
		/// </summary>
		private OptionButton _connectFacebookButton;
		private OptionButton _connectGoogleButton;
		private OptionButton _connectGameCenter;

		//----------------------------------------------
		// Function
		//----------------------------------------------
		//System
		//----------------------------------------------
		protected override void OnInitialize()
		{
			_playerIDLabel = GetPart<UILabel>(Parts.kPlayerIDLabel);
			_androidDescriptionObject = parts[(int)Parts.kAndroidDescription];
			_iOSDescriptionObject = parts[(int)Parts.kiOSDescription];

			_connectFacebookButton = new OptionButton();
			_connectFacebookButton.Initialize(parts[(int)Parts.kConnectFacebookButton], QUADABEX.TableUIString.GetUIString(307), QUADABEX.TableUIString.GetUIString(306));
			_connectFacebookButton.SetButtonClickAction(ConnectFacebookButtonClick);

			_connectGoogleButton = new OptionButton();
			_connectGoogleButton.Initialize(parts[(int)Parts.kConnectGoogleButton], QUADABEX.TableUIString.GetUIString(395), QUADABEX.TableUIString.GetUIString(360));
			_connectGoogleButton.SetButtonClickAction(GooglePlatformButtonClick);

			_connectGameCenter = new OptionButton();
			_connectGameCenter.Initialize(parts[(int)Parts.kConnectGameCenter], QUADABEX.TableUIString.GetUIString(395), QUADABEX.TableUIString.GetUIString(360));
			_connectGameCenter.SetButtonClickAction(ApplePlatformButtonClick);

			UIButton tButton = null;
			tButton = GetPart<UIButton>(Parts.kSettingTab);
			EventDelegate.Add(tButton.onClick, OpenSettingTab);

			tButton = GetPart<UIButton>(Parts.kPlayerIDCopyButton);
			EventDelegate.Add(tButton.onClick, PlayerIDCopyButtonClick);

			// Notice
			tButton = GetPart<UIButton>(Parts.kNoticeButton);
			EventDelegate.Add(tButton.onClick, NoticeButtonClick);

			// Help & Support
			tButton = GetPart<UIButton>(Parts.kHelpAndSupportButton);
			EventDelegate.Add(tButton.onClick, HelpAndSupportButtonClick);

			// Credits
			tButton = GetPart<UIButton>(Parts.kCredits);
			EventDelegate.Add(tButton.onClick, CreditsButtonClick);

			// Terms Of Service
			tButton = GetPart<UIButton>(Parts.kTermsOfServiceButton);
			EventDelegate.Add(tButton.onClick, TermsOfServiceButtonClick);

			// Privacy Policy
			tButton = GetPart<UIButton>(Parts.kPrivacyPolicyButton);
			EventDelegate.Add(tButton.onClick, PrivacyPolicyButtonClick);

			// Only the description and connect button for the running OS are shown. On any OS
			// other than Android or iOS, both descriptions and both platform buttons are hidden,
			// and the Facebook button is left as it was.
			QUADABEX.OSType currentOSType = PlatformInfoManager.GetCurrentOSType();

			_androidDescriptionObject.SetActive(currentOSType == QUADABEX.OSType.Android);
			_iOSDescriptionObject.SetActive(currentOSType == QUADABEX.OSType.IOS);

			parts[(int)Parts.kConnectGoogleButton].SetActive(currentOSType == QUADABEX.OSType.Android);
			parts[(int)Parts.kConnectGameCenter].SetActive(currentOSType == QUADABEX.OSType.IOS);

			bool isLogin = LoginPlatformManager.instance.IsLogin();

			// When already logged in, the button for the current platform is marked as connected.
			// Google and Apple also lose their click action so binding cannot be started again,
			// while Facebook keeps its toast-only action. A login on any other platform type
			// changes nothing here.
			if (isLogin)
			{
				switch (LoginPlatformManager.instance.currentLoginPlatformType)
				{
					case QUADABEX.LoginPlatformType.Facebook:
					_connectFacebookButton.SetValue(true);
					break;

					case QUADABEX.LoginPlatformType.Google:
					_connectGoogleButton.SetValue(true);
					_connectGoogleButton.SetButtonClickAction(null);
					break;

					case QUADABEX.LoginPlatformType.Apple:
					_connectGameCenter.SetValue(true);
					_connectGameCenter.SetButtonClickAction(null);
					break;
				}
			}
		}

		//----------------------------------------------
		public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			// The base open runs first, then SetUI refreshes the player ID on every open. The
			// button states set in OnInitialize are not recomputed here.
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

			SetUI();
		}

		//----------------------------------------------
		// Logical
		//----------------------------------------------
		private void SetUI()
		{
			_playerIDLabel.text = StorageUser.instance.userData.userID;
		}

		//----------------------------------------------
		// UI CallBack
		//----------------------------------------------
		private void ConnectFacebookButtonClick()
		{
			// Facebook connect does not bind anything; it only shows a toast with the same UI
			// string the Credits button uses.
			QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(QUADABEX.TableUIString.GetUIString(16), 0.75f, 0);
		}

		//----------------------------------------------
		private void GooglePlatformButtonClick()
		{
			// Google and Apple use the same prompt texts and differ only in the Yes callback. The
			// No side gets an empty label and a null callback, so declining runs nothing, and the
			// blocker has not been raised yet.
			string message = QUADABEX.TableUIString.GetUIString(898);

			QUADABEX.GlobalMessagePopup.instance.OpenPopup(
				QUADABEX.GlobalMessagePopup.PopupType.YesNo
				, QUADABEX.TableUIString.GetUIString(570)
				, message
				, QUADABEX.TableUIString.GetUIString(311)
				, LoginGooglePlatform
				, "", null);
		}

		//----------------------------------------------
		private void ApplePlatformButtonClick()
		{
			string message = QUADABEX.TableUIString.GetUIString(898);

			QUADABEX.GlobalMessagePopup.instance.OpenPopup(
				QUADABEX.GlobalMessagePopup.PopupType.YesNo
				, QUADABEX.TableUIString.GetUIString(570)
				, message
				, QUADABEX.TableUIString.GetUIString(311)
				, LoginApplePlatform
				, "", null);
		}

		//----------------------------------------------
		// Process
		//----------------------------------------------
		private void LoginGooglePlatform()
		{
			// Both the Google and Apple paths continue in the same
			// LoginPlatformInitializeEndAction callback.
			LoginPlatformManager.instance.InitializeLoginPlatform(QUADABEX.LoginPlatformType.Google, LoginPlatformInitializeEndAction);
		}

		//----------------------------------------------
		private void LoginApplePlatform()
		{
			LoginPlatformManager.instance.InitializeLoginPlatform(QUADABEX.LoginPlatformType.Apple, LoginPlatformInitializeEndAction);
		}

		//----------------------------------------------
		private void LoginPlatformInitializeEndAction()
		{
			// The blocker is raised before the path is chosen, so input stays blocked through
			// login, the wait and the server round trip. If not yet logged in, Login reports its
			// result into BindingPlatform; if already logged in, binding starts directly with a
			// success flag.
			QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(true, QUADABEX.EventBlockType.Loading, BINDING_BLOCKER_KEY);
			bool isLogin = LoginPlatformManager.instance.IsLogin();

			QUADABEX.Debug.LogWarning("[LoginView] LoginPlatformInitializeEndAction, isLogin= " + isLogin);

			if (!isLogin)
			{
				LoginPlatformManager.instance.Login(BindingPlatform);
			}
			else
			{
				BindingPlatform(true);
			}
		}

		//----------------------------------------------
		private System.Collections.IEnumerator WaitingServerAuthKey(bool result)
		{
			// Waits half a second before asking for account login info.
			yield return QUADABEX.YieldUtil.GetWaitForSeconds(0.5f);

			QUADABEX.Debug.LogWarning(" Step 3");

			HTTPRequest request = null;

			// The bind request is built inside the callback from accountInfo, in the order the
			// platform returns it. Google sends only the first entry, as authCode. Apple expects
			// at least five entries: player ID, public key URL, signature, salt, and a timestamp
			// string that Convert.ToUInt64 must parse or it throws. Only these two platform types
			// build a request, and both carry key and userNo for the current account.
			LoginPlatformManager.instance.GetAccountLoginInfo((List<string> accountInfo) =>
			{
				QUADABEX.Debug.LogWarning(" Step 4");

				QUADABEX.Debug.LogWarning("accountInfo Count : " + accountInfo.Count);
				QUADABEX.Debug.LogWarning("LoginPlatformManager.instance.currentLoginPlatformType : " + LoginPlatformManager.instance.currentLoginPlatformType);

				switch (LoginPlatformManager.instance.currentLoginPlatformType)
				{
					case QUADABEX.LoginPlatformType.Google:
					request = new HTTPRequest("bind/google");
					request.EncodeStr("key", StorageUser.instance.key);
					request.EncodeUInt64("userNo", StorageUser.instance.userNo);
					request.EncodeStr("authCode", accountInfo[0]);
					break;

					case QUADABEX.LoginPlatformType.Apple:
					request = new HTTPRequest("bind/apple");
					request.EncodeStr("key", StorageUser.instance.key);
					request.EncodeUInt64("userNo", StorageUser.instance.userNo);
					request.EncodeStr("playerID", accountInfo[0]);
					request.EncodeStr("publicKeyURL", accountInfo[1]);
					request.EncodeStr("signature", accountInfo[2]);
					request.EncodeStr("salt", accountInfo[3]);
					request.EncodeUInt64("timestamp", System.Convert.ToUInt64(accountInfo[4]));
					break;
				}

				// The server reply is handled by ResponseBinding.
				QUADABEX.NetSingleton<QUADABEX.GameHTTPHandler_Clone>.instance.SendRequest(request, ResponseBinding);
			});
		}

		//----------------------------------------------
		private void BindingPlatform(bool result)
		{
			// Failure covers both a false login result and a platform type of NONE. In that case
			// the blocker is lowered, a Yes-only error popup is shown, and the method stops.
			if (!result || LoginPlatformManager.instance.currentLoginPlatformType == QUADABEX.LoginPlatformType.NONE)
			{
				CancelPlatformLogin();
				QUADABEX.GlobalMessagePopup.instance.OpenPopup(
					QUADABEX.GlobalMessagePopup.PopupType.Yes
					, QUADABEX.TableUIString.GetUIString(405)
					, QUADABEX.TableUIString.GetUIString(804)
					, string.Empty, null);

				return;
			}

			// On success the work moves to the coroutine, so this method returns before the server
			// request is sent.
			StartCoroutine(WaitingServerAuthKey(result));
		}

		//---------------------------------------------
		private void ResponseBinding(HTTPResponse res, params object[] param)
		{
			// The response must hold alreadySigned and differentUser, plus nick when differentUser
			// is true; a missing key throws from the dictionary indexer. alreadySigned is only
			// logged and does not change the flow.
			Dictionary<string, HTTPResponse> parameterinfo = res.DecodeDic();

			bool alreadySigned = parameterinfo["alreadySigned"].DecodeBool();

			if (alreadySigned)
			{
				QUADABEX.Debug.LogWarning("[GameOptionAccountPopup] ResponseBinding, Aready Binding");
			}

			bool differentUser = parameterinfo["differentUser"].DecodeBool();

			if (differentUser)
			{
				// The nickname is wrapped in NGUI color tags that color it and then return to
				// white, and is used as the first format argument of UI string 899. Yes switches
				// to the Login scene; No only lowers the blocker.
				string nickName = "[FFF358]" + parameterinfo["nick"].DecodeStr() + "[FFFFFF]";
				string message = string.Format(QUADABEX.TableUIString.GetUIString(899), nickName);

				QUADABEX.GlobalMessagePopup.instance.OpenPopup(
					QUADABEX.GlobalMessagePopup.PopupType.YesNo
					, QUADABEX.TableUIString.GetUIString(570)
					, message
					, string.Empty, ChangeLoginScene
					, string.Empty, CancelPlatformLogin);
			}
			else
			{
				// For the same user, the code goes straight to the Login scene without asking.
				ChangeLoginScene();
			}
		}

		//---------------------------------------------
		private void ChangeLoginScene()
		{
			// Lowers the blocker first and resets the restart info. It then saves the current
			// platform type's enum name under LOGIN_PLATFORM_KEY in encrypted prefs before loading
			// the Login scene.
			CancelPlatformLogin();
			StorageUser.instance.ResetRestartInfo();
			EncryptedPlayerPrefs.SetString(QUADABEX.PJConst.LOGIN_PLATFORM_KEY, LoginPlatformManager.instance.currentLoginPlatformType.ToString());
			QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.Login);
		}

		//---------------------------------------------
		private void CancelPlatformLogin()
		{
			QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false, QUADABEX.EventBlockType.Loading, BINDING_BLOCKER_KEY);
		}

		//----------------------------------------------
		private void OpenSettingTab()
		{
			// Sets the shared static to the settings popup before fetching it, as OpenAccountPopup
			// does the other way round, so currentOptionPopup names the tab just opened.
			GameOptionSettingPopup.currentOptionPopup = QUADABEX.UIPopupNo.kGameSettingOptionPopup;

			GameOptionSettingPopup gameOptionSettingPopup = QUADABEX.PopupBase.GetPopup<GameOptionSettingPopup>(GameOptionSettingPopup.currentOptionPopup);
			gameOptionSettingPopup.OpenPopup(false, false, false);
		}

		//----------------------------------------------
		private void PlayerIDCopyButtonClick()
		{
			// The toast and the clipboard both use the same userID that SetUI puts in the label.
			QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(QUADABEX.TableUIString.GetUIString(793), 0.75f);
			PlatformBridge.CopyToClipboard(StorageUser.instance.userData.userID);
		}

		//----------------------------------------------
		private void NoticeButtonClick()
		{
			string noticeURL = QUADABEX.PJConst.NOTICE_URL;
			Application.OpenURL(noticeURL);
		}

		//----------------------------------------------
		private void HelpAndSupportButtonClick()
		{
			// The support, terms and privacy URLs are each a base constant with the current
			// localizing nation appended in lower case; the notice URL is used as is.
			string helpAndSupportURL = QUADABEX.PJConst.CONTACT_URL + FENNODEXUtil.GetCurrentLocalizingNationLowerString();
			Application.OpenURL(helpAndSupportURL);
		}

		//----------------------------------------------
		private void CreditsButtonClick()
		{
			QUADABEX.MonoSingleton<ToastMessage>.instance.SetMessage(QUADABEX.TableUIString.GetUIString(16), 0.75f);
		}

		//----------------------------------------------
		private void TermsOfServiceButtonClick()
		{
			string termsOfServiceURL = QUADABEX.PJConst.TERM_OF_SERVICE_URL + FENNODEXUtil.GetCurrentLocalizingNationLowerString();
			Application.OpenURL(termsOfServiceURL);
		}

		//----------------------------------------------
		private void PrivacyPolicyButtonClick()
		{
			string privacyPolicyURL = QUADABEX.PJConst.PERSONAL_INFOMATION_URL + FENNODEXUtil.GetCurrentLocalizingNationLowerString();
			Application.OpenURL(privacyPolicyURL);
		}
	}
}
