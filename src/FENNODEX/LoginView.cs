/*
 * Drives the login screen. OnInitialize looks up NGUI children by their integer keys and wires
 * their events. It then shows either the platform buttons (release) or the nickname, server and
 * test controls (debug). Start runs a callback chain: storage permission, terms consent, review
 * state, maintenance, client version, then an automatic login with the platform saved last
 * session. A platform login waits on LoginPlatformManager, posts its credentials, and
 * ResponseLogin stores userNo and key in StorageUser. A requested nickname must pass validation
 * before it is set; otherwise the screen animates out into the StartUp scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FENNODEX;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
    public partial class LoginView : LoginUIBase
    {
        // Note : UI 번호 세팅
        private enum Parts 
        {
            /// <summary>
            /// Keys of this view's direct children as returned by TREE.GetChildList; OnInitialize
            /// indexes that dictionary with these casts, so a missing child makes the lookup throw
            /// KeyNotFoundException.
            /// </summary>
            kLoginPlatformParent = 1,
            kTermsParent = 2,
            kPermission = 3,
            kConnectServerParent = 10,
            kDeveloperTest = 11,
            kTutorialTest = 12
        }

        // 계정 로그인 형태
        private enum LoginType 
        {
            /// <summary>
            /// Values double as the keys of the platform buttons in the grid: OnInitialize binds
            /// each button's key as the int argument of LoginPlatformButtonClick, which casts it
            /// back to this enum, so button 2 means kGoogle and button 4 means kGuest.
            /// </summary>
            kFacebook = 1,
            kGoogle,
            kGameCenter,
            kGuest,
        }

        private enum TermsParts
        {
            /// <summary>
            /// Children of the terms panel: the first two buttons open the documents in a browser,
            /// the last two toggle the agreements.
            /// </summary>
            kTerms = 1,
            kPersonalInformation = 2,
            kTermsAgree = 3,
            kPersonalInformationAgree = 4,
        }

        private enum PermissionParts
        {
            kAgreeButton = 1,
        }

        private enum DirectingPart
        {
            /// <summary>
            /// Key of the intermediate child of the platform panel that holds both the platform
            /// button grid and the nickname entry.
            /// </summary>
            kDirectingParent = 100,
        }

        /// <summary>
        /// EncryptedPlayerPrefs key for the last debug login nickname, written by
        /// RequestLoginByNickNameForDevelopment and read back into the input by OnInitialize.
        /// </summary>
        const string LOGIN_DEVELOPMENT_NICKNAME_KEY = "LOGIN_DEVELOPMENT_NICKNAME";
        /// <summary>
        /// Sprite names for the nickname check mark: the OK sprite is set only by a fully
        /// successful validation response, the error sprite by every reset and failure.
        /// </summary>
        const string CHECK_NICK_MARK_OK = "checkbox_bg_1";
        const string CHECK_NICK_MARK_ERROR = "checkbox_bg_2";

        #region UI
        private GameObject _termsObject = null;
        private UIButton _termsAgree = null;
        private UIButton _personalInformationAgree = null; 

        private GameObject _permissionObject = null;
        private UIButton _permissionAgreeButton = null;

        private GameObject _loginPlatformParent               = null;
        private GameObject _platformButtonParent          = null;
        /// <summary>
        /// Platform buttons keyed by their child number, which is also the LoginType value passed
        /// to LoginPlatformButtonClick.
        /// </summary>
        private Dictionary<int, UIButton> _platformButtonDictionary = null;

        private enum LoginPlatformParts
        {
            /// <summary>
            /// Keys under the child with key 100 of the platform panel, not under the panel itself.
            /// </summary>
            kPlatformButtonGrid = 1,
            kEnterNickName = 2,
        }
        
        private GameObject _enterNickNameParent           = null;
        private UIInput _nickNameInput            = null;
        /// <summary>
        /// Tags the Loading event blocker raised in LoginPlatformInitialize, so the release calls
        /// in RequestLogin and ResponseLogin name this same blocker.
        /// </summary>
        private readonly int LOGIN_BLOCKER_KEY = 1004;

        private enum EnterNickNameParts
        {
            /// <summary>
            /// kEnter and kCheckNickNameButton each have a child named Lock that OnInitialize finds
            /// with transform.Find.
            /// </summary>
            kNickNameInput = 1,
            kEnter = 2,
            kCheckNickNameButton = 3,
            kCheckNickMark = 4
        }

        private GameObject      _connectServerParent                = null;
        /// <summary>
        /// Server selector children keyed by ConnectServerParts; SetConnectServerUI reads the
        /// button positions from here to place the check mark.
        /// </summary>
        private Dictionary<int, GameObject> _connectServerParts     = null;
        private UIInput         _manualServerIPInput                = null;
        private GameObject      _connectServerCheckMark             = null;
        private UIInput         _asyncTimeInput                     = null;
        private UIButton        _tutorialTestButton                 = null;

        /// <summary>
        /// Both are added in OnInitialize; CheckPermission treats a missing permission checker as
        /// permission granted and goes straight to the terms step.
        /// </summary>
        private ReviewStateCheckComponent   _reviewStateCheckComponent          = null;
        private BeldevikAndroidPermissionChecker _beldevikAndroidPermissionChecker  = null;

        public int _tutorialTableNo = 0;

        private enum ConnectServerParts
        {
            /// <summary>
            /// kDemo, kQA and kManual are consecutive keys 1 to 3; kCheck at 10 is the check mark,
            /// not a button.
            /// </summary>
            kDemo = 1,
            kQA,
            kManual,

            kCheck = 10
        }

        private enum ManualButtonParts
        {
            kMaunalInput = 1
        }

        /// <summary>
        /// Nickname length limits from row 1 of TableInitTable, checked locally by EnterButtonClick
        /// and CheckNickNameButtonClick and filled into the length error message.
        /// </summary>
        private int _userNickNameMinLength = 0;
        private int _userNickNameMaxLength = 0;

        /// <summary>
        /// Lock overlays on the enter and check buttons: enter starts locked and check unlocked, a
        /// successful validation swaps them, and NickInputChange swaps them back.
        /// </summary>
        GameObject _enterLock                         = null;
        GameObject _checkNickLock                     = null;

        UISprite            _checkNickMark            = null;

        /// <summary>
        /// True only after ResponseCheckNickName reports a nickname with no error flag;
        /// NickInputChange and the start of every validation response clear it, and the release
        /// enter path refuses to send without it.
        /// </summary>
        private bool        _isCheckNick              = false;
        /// <summary>
        /// Each flips on every tap of its agree button; AllAgreeTerms runs when a tap leaves both
        /// true.
        /// </summary>
        private bool        _didAgreeTerms            = false;
        private bool        _didAgreePersonalInformation = false;
        #endregion

        /// <summary>
        /// Every lookup below indexes a Dictionary by key, so a renamed or missing child throws
        /// while wiring. Order sets the final state: panels first get default visibility, the debug
        /// flag then overrides it, and the OS filter finally sets each platform button on or off.
        /// </summary>
        protected override void OnInitialize()
        {
            Dictionary<int, GameObject> childList  = TREE.GetChildList<GameObject>(gameObject);
            Dictionary<int, GameObject> childList2 = null;
            
            UIButton uiButton = null;

            // The terms and permission panels start hidden; CheckTerm and CheckPermission open
            // them only when consent or the storage permission is missing.
            _termsObject = childList[(int)Parts.kTermsParent];
            _termsObject.SetActive(false);

            childList2 = TREE.GetChildList<GameObject>(_termsObject);

            uiButton = childList2[(int)TermsParts.kTerms].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, OpenTerms);
            
            uiButton = childList2[(int)TermsParts.kPersonalInformation].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, OpenPersonalInformaion);

            _termsAgree = childList2[(int)TermsParts.kTermsAgree].GetComponent<UIButton>();
            EventDelegate.Add(_termsAgree.onClick, AgreeTerms);

            _personalInformationAgree = childList2[(int)TermsParts.kPersonalInformationAgree].GetComponent<UIButton>();
            EventDelegate.Add(_personalInformationAgree.onClick, AgreePersonalInformation);

            _permissionObject = childList[(int)Parts.kPermission];
            _permissionObject.SetActive(false);

            childList2 = TREE.GetChildList<GameObject>(_permissionObject);

            _permissionAgreeButton = childList2[(int)PermissionParts.kAgreeButton].GetComponent<UIButton>();
            EventDelegate.Add(_permissionAgreeButton.onClick, PermissionAgree);

            _loginPlatformParent = childList[(int)Parts.kLoginPlatformParent];
            _loginPlatformParent.SetActive(true);
            
            childList2 = TREE.GetChildList<GameObject>(_loginPlatformParent);
            // The platform grid and the nickname entry are not direct children of the platform
            // panel but sit under its child with key 100.
            Dictionary<int, GameObject> childList3 = TREE.GetChildList<GameObject>(childList2[(int)DirectingPart.kDirectingParent]);
            _platformButtonParent = childList3[(int)LoginPlatformParts.kPlatformButtonGrid];

            _platformButtonDictionary = TREE.GetChildList<UIButton>(_platformButtonParent.gameObject);

            // Each button gets its own EventDelegate with the dictionary key stored as its first
            // parameter; a click on the button with key 3, for example, calls
            // LoginPlatformButtonClick(3).
            IDictionaryEnumerator dictEnumerator = (IDictionaryEnumerator)_platformButtonDictionary.GetEnumerator();
            while(dictEnumerator.MoveNext())
            {
                uiButton = dictEnumerator.Value as UIButton;

                // The target method is given as a string and resolved by name, so renaming
                // LoginPlatformButtonClick breaks this binding without a compile error.
                EventDelegate buttonEvent = new EventDelegate(this, "LoginPlatformButtonClick");
                EventDelegate.Parameter eventParam = new EventDelegate.Parameter();
                eventParam.value = (int)dictEnumerator.Key;
                buttonEvent.parameters[0] = eventParam;

                EventDelegate.Add(uiButton.onClick, buttonEvent);
            }

            _enterNickNameParent  = childList3[(int)LoginPlatformParts.kEnterNickName];
            childList2                = TREE.GetChildList<GameObject>(_enterNickNameParent);
            _nickNameInput     = childList2[(int)EnterNickNameParts.kNickNameInput].GetComponent<UIInput>();
            // Any edit to the nickname invalidates a previous successful check through
            // NickInputChange.
            EventDelegate.Add(_nickNameInput.onChange, NickInputChange);

            uiButton = childList2[(int)EnterNickNameParts.kEnter].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, EnterButtonClick);

            // Enter starts locked because no nickname has been validated yet.
            _enterLock = uiButton.transform.Find("Lock").gameObject;
            _enterLock.SetActive(true);
            
            uiButton = childList2[(int)EnterNickNameParts.kCheckNickNameButton].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, CheckNickNameButtonClick);

            _checkNickLock = uiButton.transform.Find("Lock").gameObject;
            _checkNickLock.SetActive(false); 

            _checkNickMark = childList2[(int)EnterNickNameParts.kCheckNickMark].GetComponent<UISprite>();
            // The mark starts hidden with the error sprite; CheckNickNameButtonClick shows it on
            // the first check attempt.
            _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
            _checkNickMark.gameObject.SetActive(false);

            _connectServerParent  = childList[(int)Parts.kConnectServerParent];
            _connectServerParts   = TREE.GetChildList<GameObject>(_connectServerParent);
            _connectServerCheckMark = _connectServerParts[(int)ConnectServerParts.kCheck];
            
            uiButton = _connectServerParts[(int)ConnectServerParts.kDemo].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, DemoServerButtonClick);
            
            uiButton = _connectServerParts[(int)ConnectServerParts.kQA].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, QAServerButtonClick);

            uiButton = _connectServerParts[(int)ConnectServerParts.kManual].GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, ManualServerButtonClick);
            
            // The manual IP input is a child of the manual server button, so it is looked up among
            // that button's children.
            childList2              = TREE.GetChildList<GameObject>(uiButton.gameObject);
            _manualServerIPInput    = childList2[(int)ManualButtonParts.kMaunalInput].GetComponent<UIInput>();
            EventDelegate.Add(_manualServerIPInput.onSubmit, ManualServerIPSummit);

            // The developer-test child is itself the async-time input.
            _asyncTimeInput = childList[(int)Parts.kDeveloperTest].GetComponent<UIInput>();
            EventDelegate.Add(_asyncTimeInput.onSubmit, AsyncTimeSubmit);

            _tutorialTestButton = childList[(int)Parts.kTutorialTest].GetComponent<UIButton>();
            EventDelegate.Add(_tutorialTestButton.onClick, TutorialTestButtonClick);

            // Release builds show only the platform buttons; debug builds show the nickname entry,
            // server selector, async-time input and tutorial test button instead.
            bool isDebug = GSingleton<PJConfigHandler>.instance.IsDebug();

            _platformButtonParent.gameObject.SetActive(false == isDebug);
            _enterNickNameParent.SetActive(isDebug);
            _connectServerParent.SetActive(isDebug);
            _asyncTimeInput.gameObject.SetActive(isDebug);
            _tutorialTestButton.gameObject.SetActive(isDebug);

            if(isDebug == true)
            {
                // Restores the server choice saved by SetConnectServer, defaulting to DEMO, plus
                // the manual IP saved by ManualServerIPSummit and the last debug nickname.
                GSingleton<PJConfigHandler>.instance.configData.devMode = EncryptedPlayerPrefs.GetInt("DevMode", (int)PJConfigHandler.DEV_MODE.DEMO);

                string ip = EncryptedPlayerPrefs.GetString("ManualIP");
                _manualServerIPInput.value = ip;
                GSingleton<PJConfigHandler>.instance.configData.manualIP = ip;

                _nickNameInput.value = EncryptedPlayerPrefs.GetString(LOGIN_DEVELOPMENT_NICKNAME_KEY);
            }

            // Both helpers are added at runtime on this GameObject; the permission checker reports
            // back through the three callbacks passed in the order allow, deny,
            // deny-and-never-ask-again.
            _reviewStateCheckComponent = gameObject.AddComponent<ReviewStateCheckComponent>();

            _beldevikAndroidPermissionChecker = gameObject.AddComponent<BeldevikAndroidPermissionChecker>();
            _beldevikAndroidPermissionChecker.Initialize();
            _beldevikAndroidPermissionChecker.SetAction(AllowPermission, DenyPermission, DenyAndNeverAskAgainPermission);

            QUADABEX.TableInitTableData tableData = QUADABEX.TableInitTable.GetData(1);
            _userNickNameMinLength          = tableData.nickNameLimitMin;
            _userNickNameMaxLength          = tableData.nickNameLimitMax;

            QUADABEX.OSType osType                = PlatformInfoManager.GetCurrentOSType();

            List<int> visibleButtonList = new List<int>();
            // Picks the platform button keys that stay visible per OS: Android keeps 2 and 4
            // (Google, guest), iOS keeps 3 and 4 (Game Center, guest), any other OS only 4.
            // kFacebook (key 1) is in no list, so its button is always hidden.
            switch(osType)
            {
                case QUADABEX.OSType.Android: 
                {
                    visibleButtonList.Add((int)LoginType.kGoogle);
                    visibleButtonList.Add((int)LoginType.kGuest);
                }
                break;

                case QUADABEX.OSType.IOS: 
                {
                    visibleButtonList.Add((int)LoginType.kGameCenter);
                    visibleButtonList.Add((int)LoginType.kGuest);
                }
                break;

                default: 
                {
                    visibleButtonList.Add((int)LoginType.kGuest);
                }
                break;
            }
            
            IDictionaryEnumerator dictEnumerator1 = (IDictionaryEnumerator)_platformButtonDictionary.GetEnumerator();
            int key = 0;
            bool isVisible = false;
            // Every button in the grid is switched here, overriding whatever active state the
            // prefab gave it; on Android, for example, key 3 goes inactive while 2 and 4 go
            // active.
            while(dictEnumerator1.MoveNext())
            {
                key = (int)dictEnumerator1.Key;
                uiButton    = dictEnumerator1.Value as UIButton;

                isVisible   = visibleButtonList.Contains(key);
                uiButton.gameObject.SetActive(isVisible);
            }
            
            if(isDebug == true)
            {
                // Places the server check mark for the devMode just restored above; release builds
                // never show the selector.
                SetConnectServerUI();
            }



            // Saved options are applied and the intro BGM started before any login step runs.
            GSingleton<GameOptionController>.instance.LoadOptionValueAndProcessing();

            MonoSingleton<BGMController>.instance.SetBGM(MonoSingleton<BGMController>.instance.INTRO, true, 1f);

            // Both socket handlers have their response delegates cleared before disconnecting, so
            // no handler registered before this screen stays attached to them.
            NetSingleton<MatchmakingNetHandler>.instance.ClearResponseDelegateList();
            NetSingleton<MatchmakingNetHandler>.instance.DisconnectFromServer();

            NetSingleton<MessageNetHandler>.instance.ClearResponseDelegateList();
            NetSingleton<MessageNetHandler>.instance.DisconnectFromServer();
        }

        /// <summary>
        /// Release builds hide the platform panel until LoadPreviousLoginPlatform decides whether
        /// auto-login applies; debug keeps it visible for the nickname and server controls.
        /// CheckPermission then starts the startup callback chain.
        /// </summary>
        void Start()
        {
            bool isDebug = GSingleton<PJConfigHandler>.instance.IsDebug();
            _loginPlatformParent.SetActive(isDebug);

            CheckPermission();
        }

        /// <summary>
        /// First link of the chain: without the storage permission the permission panel is shown
        /// and the chain pauses until the checker calls AllowPermission; with it, the chain
        /// continues at CheckTerm.
        /// </summary>
        private void CheckPermission()
        {
            if(_beldevikAndroidPermissionChecker == null)
            {
                CheckTerm();
                return;
            }

            if(_beldevikAndroidPermissionChecker.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE) == true)
            {
                CheckTerm();
            }
            else
            {
                _permissionObject.SetActive(true);
            }
        }

        /// <summary>
        /// Called by the permission checker on a grant. Re-running CheckPermission rechecks the
        /// permission instead of assuming it, then continues to CheckTerm.
        /// </summary>
        private void AllowPermission()
        {
            _permissionObject.SetActive(false);
            CheckPermission();
        }

        /// <summary>
        /// Only logs: the permission panel stays open, so the user can press agree again and repeat
        /// the request.
        /// </summary>
        private void DenyPermission()
        {
            Debug.LogWarning("[LoginView] DenyPermission.");
        }

        /// <summary>
        /// Once the OS no longer prompts, the chain cannot go on; the single-button popup's action
        /// is Application.Quit.
        /// </summary>
        private void DenyAndNeverAskAgainPermission()
        {
            Debug.LogWarning("[LoginView] DenyAndNeverAskAgainPermission.");
            GSingleton<GlobalMessagePopup>.instance.OpenPopup(
                GlobalMessagePopup.PopupType.Yes,
                TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.POPUP_SYSCOMMON_TITLE_01), 
                TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.TOAST_PERMISSION_WARNING), 
                string.Empty,
                Application.Quit,
                string.Empty,
                null
            );
        }

        /// <summary>
        /// Consent is saved once by AllAgreeTerms in PJPlayerPrefs, so later launches skip the
        /// panel and go straight to the review state check.
        /// </summary>
        private void CheckTerm()
        {
            if(PJPlayerPrefs.GetBool(PJConst.DID_AGREE_TERMS) == true)
            {
                if (_reviewStateCheckComponent != null) 
                {
                	_reviewStateCheckComponent.CheckReviewState(CheckReviewStateEnd);
                }
            }
            else
            {
                _termsObject.SetActive(true);
            }
        }

        /// <summary>
        /// In review state devMode is set to 9 and the maintenance check is skipped; otherwise the
        /// maintenance manager is asked with the current UTC time and answers through
        /// CheckMaintenanceEnd.
        /// </summary>
        private void CheckReviewStateEnd(bool isReviewState)
        {
            if(isReviewState == true)
            {
                GSingleton<PJConfigHandler>.instance.configData.devMode = 9;
                CheckVersion();
            }
            else
            {
                MonoSingleton<MaintenaceManager>.instance.CheckMaintenance(System.DateTime.UtcNow, CheckMaintenanceEnd);
            }
        }

        /// <summary>
        /// During maintenance the chain stops at a popup showing the manager's title, text and time
        /// string, whose only button quits; otherwise it continues to CheckVersion.
        /// </summary>
        private void CheckMaintenanceEnd(bool isProgressMaintenance)
        {
            if(isProgressMaintenance == true)
            {
                string title    = MonoSingleton<MaintenaceManager>.instance.maintenanceTitle;
                string mention  = MonoSingleton<MaintenaceManager>.instance.maintenanceMention;
                string timeStr  = MonoSingleton<MaintenaceManager>.instance.GetMaintenanceTimeString();
                GSingleton<GlobalMessagePopup>.instance.OpenDescriptionPopup(GlobalMessagePopup.PopupType.Yes, title, mention, timeStr, string.Empty, Application.Quit, string.Empty, null);
            }
            else
            {
                CheckVersion();
            }
        }

        /// <summary>
        /// Debug builds stop the chain here, with no version check and no automatic login, since
        /// they log in through the nickname entry. Release builds send the OS type to the version
        /// endpoint.
        /// </summary>
        private void CheckVersion()
        {
            if(GSingleton<PJConfigHandler>.instance.IsDebug() == true)
            {
                return;
            }
                
            HTTPRequest request = new HTTPRequest("version");
            request.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());
            
            NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(request, ResponseClientVersionInfo);
        }
        
        /// <summary>
        /// An empty or missing version ends at a connection popup whose OK quits. A negative result
        /// from CompareVersion(client version, server version) opens an update popup; only when
        /// neither popup opens does the chain reach LoadPreviousLoginPlatform.
        /// </summary>
        private void ResponseClientVersionInfo(HTTPResponse res, params System.Object[] param)
        {
            string serverVersion  = res.DecodeStr("version");

            if(string.IsNullOrEmpty(serverVersion) == true)
            {
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(
                    GlobalMessagePopup.PopupType.Yes, 
                    TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.POPUP_SYSCOMMON_TITLE_01), 
                    TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.TOAST_CHANNEL_CONNECTING_1), 
                    TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.POPUP_SYSCOMMON_BUTTON_OK), 
                    Application.Quit,
                    string.Empty,
                    null
                );

                return;
            }

            if(FENNODEXUtil.CompareVersion(UnityEngine.Application.version, serverVersion) < 0)
            {
                // The url is read now and captured by the popup action, which opens it and then
                // quits.
                string clientUpdateLink  = res.DecodeStr("url");
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(
                    GlobalMessagePopup.PopupType.Yes, 
                    TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.VERSION_UPDATE_TITLE), 
                    TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.VERSION_UPDATE_MESSAGE), 
                    TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.VERSION_UPDATE_BUTTON), 
                    ()=>
                    {
                        Application.OpenURL(clientUpdateLink);
                        Application.Quit();
                    },
                    string.Empty,
                    null
                ); 
                return;
            }
            
            // This runs only when no update popup was opened.
            LoadPreviousLoginPlatform();
        }

        /// <summary>
        /// Reads the platform name that ResponseLogin saved with ToString. An empty value or any
        /// casing of none shows the platform buttons; otherwise the name is parsed back into a
        /// LoginPlatformType and login starts without user input.
        /// </summary>
        private void LoadPreviousLoginPlatform()
        {
            if(GSingleton<PJConfigHandler>.instance.IsDebug() == true)
            {
                return;
            }

            string previewLoginPlatform = EncryptedPlayerPrefs.GetString(PJConst.LOGIN_PLATFORM_KEY);
            Debug.LogWarning("[LoginView] LoadPreviousLoginPlatform, previewLoginPlatform : " + previewLoginPlatform);
            
            // For example a saved NONE matches here through ToLower, while a saved Google parses
            // to LoginPlatformType.Google below.
            if(string.IsNullOrEmpty(previewLoginPlatform) == true
            || previewLoginPlatform.ToLower().Equals("none") == true)
            {
                _loginPlatformParent.SetActive(true);
            }
            else
            {
                try
                {
                    // Enum.Parse is case-sensitive and throws on a name that is not a member,
                    // which lands in the catch and falls back to showing the buttons.
                    QUADABEX.LoginPlatformType loginPlatformType = (QUADABEX.LoginPlatformType)System.Enum.Parse(typeof(QUADABEX.LoginPlatformType), previewLoginPlatform);
                    LoginPlatformInitialize(loginPlatformType);
                }
                catch(System.Exception ex)
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[LoginView] LoadPreviousLoginPlatform, Parse 'LOGIN_PLATFORM' error, Error= ", ex.Message);
                    _loginPlatformParent.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Stores the choice in the config and in the DevMode pref that OnInitialize reads on the
        /// next launch, then rebuilds the server address from it.
        /// </summary>
        private void SetConnectServer(PJConfigHandler.DEV_MODE devMode)
        {
            GSingleton<PJConfigHandler>.instance.configData.devMode = (int)devMode;
            EncryptedPlayerPrefs.SetInt("DevMode", GSingleton<PJConfigHandler>.instance.configData.devMode);
            GSingleton<PJConfigHandler>.instance.ServerAddressResetting();
        }

        /// <summary>
        /// Moves the check mark onto the selected server button by copying its local position; a
        /// devMode other than DEMO, QA or MANUAL leaves the mark where it was. The manual IP input
        /// is shown only for MANUAL.
        /// </summary>
        private void SetConnectServerUI()
        {
            int devMode = GSingleton<PJConfigHandler>.instance.configData.devMode;
            
            switch(devMode)
            {
                case (int)PJConfigHandler.DEV_MODE.DEMO:
                    _connectServerCheckMark.transform.localPosition = _connectServerParts[(int)ConnectServerParts.kDemo].transform.localPosition;
                    break;

                case (int)PJConfigHandler.DEV_MODE.QA:
                    _connectServerCheckMark.transform.localPosition = _connectServerParts[(int)ConnectServerParts.kQA].transform.localPosition;
                    break;

                case (int)PJConfigHandler.DEV_MODE.MANUAL:
                    _connectServerCheckMark.transform.localPosition = _connectServerParts[(int)ConnectServerParts.kManual].transform.localPosition;
                    break;
            }

            bool isManualMode = (devMode == (int)PJConfigHandler.DEV_MODE.MANUAL) ? true : false;
            _manualServerIPInput.gameObject.SetActive(isManualMode);
        }

        /// <summary>
        /// A visible platform panel slides 420 units down over 0.4 seconds, and iTween then calls
        /// ChangeSceneToStartUp by name on this GameObject; a hidden one changes the scene at once.
        /// Either way a global event blocker goes up so no further taps reach this UI.
        /// </summary>
        private void LoginFinishDirection()
        {
            if(_loginPlatformParent.activeInHierarchy == true)
            {
                iTween.MoveTo(
                    _loginPlatformParent,
                    iTween.Hash("isLocal", true, "y", _loginPlatformParent.transform.localPosition.y - 420f, "easeType", iTween.EaseType.easeInSine, "time", 0.4f, "onCompleteTarget", gameObject, "onComplete", "ChangeSceneToStartUp")
                );
            }
            else
            {
                ChangeSceneToStartUp();
            }

            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true, QUADABEX.EventBlockType.None);
        }

        private void ChangeSceneToStartUp()
        {
            SceneChanger.ChangeScene(SceneList.StartUp);
        }

        // NOTE : OnClick

        // 로그인 버튼 클릭
        private void LoginPlatformButtonClick(int type)
        {
            // The int is the button's dictionary key bound in OnInitialize. Google and Game Center
            // start platform login directly; guest first shows a yes/no caution popup and logs in
            // only through its yes action. Any other value, kFacebook included, does nothing.
            LoginType loginType = (LoginType)type;
            Debug.LogWarning("[LoginView] LoginPlatformButtonClick, loginType= " + loginType);
            switch(loginType)
            {
                case LoginType.kGoogle:
                {
                    LoginPlatformInitialize(LoginPlatformType.Google);
                }
                break;

                case LoginType.kGameCenter:
                {
                    LoginPlatformInitialize(LoginPlatformType.Apple);
                }
                break;

                case LoginType.kGuest:
                {
                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(
                        GlobalMessagePopup.PopupType.YesNo, 
                        TableUIString.GetUIString((int)UIStringTableIDList.POPUP_TITLE_CAUTION), 
                        TableUIString.GetUIString((int)UIStringTableIDList.POPUP_MESSAGE_GUEST_LOGIN), 
                        TableUIString.GetUIString((int)UIStringTableIDList.POPUP_SYSCOMMON_BUTTON_OK), 
                        GuestLoginWarning,
                        string.Empty,
                        null
                    );
                }
                break;
            }
        }

        /// <summary>
        /// Yes action of the guest caution popup.
        /// </summary>
        private void GuestLoginWarning()
        {
            LoginPlatformInitialize(LoginPlatformType.Guest);
        }

        // NOTE : 로그인 플랫폼 초기화
        private void LoginPlatformInitialize(LoginPlatformType loginPlatformType)
        {
            // This key-tagged Loading blocker is released only with the same key, in RequestLogin
            // on failure or in ResponseLogin.
            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true, EventBlockType.Loading, LOGIN_BLOCKER_KEY);

            // Rebuilds the server address from the current config before the platform SDK is
            // initialized; LoginPlatformInitializeEndAction runs when initialization finishes.
            GSingleton<PJConfigHandler>.instance.ServerAddressResetting();
            GSingleton<LoginPlatformManager>.instance.InitializeLoginPlatform(loginPlatformType, LoginPlatformInitializeEndAction);
        }

        /// <summary>
        /// Any edit throws away a previous check: the nickname must be validated again before enter
        /// unlocks.
        /// </summary>
        private void NickInputChange()
        {
            _isCheckNick = false;
            _checkNickLock.SetActive(false);
            _enterLock.SetActive(true);
            _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
        }

        /// <summary>
        /// Both local checks run in every build, before the debug split. With limits 2 and 8, for
        /// example, a one-letter name shows the length message with 2 and 8 filled in and sends
        /// nothing.
        /// </summary>
        private void EnterButtonClick()
        {
            string nick = _nickNameInput.value;
            if(string.IsNullOrEmpty(nick) == true)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(
                    QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.NICK_EMPTY_ERROR_MESSAGE), 
                    "Sound/Se/",
                    "failure_sound"
                );
                return;
            }

            if(nick.Length < _userNickNameMinLength || nick.Length > _userNickNameMaxLength)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(
                    string.Format(QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.NICK_NOT_ENOUGH_ERROR_MESSAGE), _userNickNameMinLength, _userNickNameMaxLength), 
                    "Sound/Se/",
                    "failure_sound"
                );
                return;
            }

			GSingleton<PJConfigHandler>.instance.ServerAddressResetting();

            // Debug builds log in with the nickname itself and skip validation; release builds set
            // the nickname on the account from ResponseLogin, using the userNo and key it stored,
            // and only after a successful check.
            if(GSingleton<PJConfigHandler>.instance.IsDebug() == true)
            {
                RequestLoginByNickNameForDevelopment();
            }
            else
            {
                if(_isCheckNick == false)
                {
                    FENNODEXUtil.OnToastMessageAndEffectSound(
                        QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.NICK_CHECK_ERROR_MESSAGE), 
                        "Sound/Se/",
                        "failure_sound"
                    );
                    return;
                }
                
                HTTPRequest request = new HTTPRequest("user/nick/set");
                request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
                request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
                request.EncodeStr("nick", nick);

                NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, ResponseSetNickName);
            }
        }

        /// <summary>
        /// Refuses a second check until the nickname is edited. The mark is shown from the first
        /// attempt on and gets the error sprite for each local failure; a nickname passing the
        /// local checks is sent for validation and the verdict arrives in ResponseCheckNickName.
        /// </summary>
        private void CheckNickNameButtonClick()
        {
            if(_isCheckNick == true)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(
                        QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.ALREADY_CHECKED_NICKNAME), 
                        "Sound/Se/",
                        "failure_sound"
                    );
                return;
            }

            _checkNickMark.gameObject.SetActive(true);

            string nick = _nickNameInput.value;
            if(string.IsNullOrEmpty(nick) == true)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(
                    QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.NICK_EMPTY_ERROR_MESSAGE), 
                    "Sound/Se/",
                    "failure_sound"
                );
                
                return;
            }

            if(nick.Length < _userNickNameMinLength || nick.Length > _userNickNameMaxLength)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(
                    string.Format(QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.NICK_NOT_ENOUGH_ERROR_MESSAGE), _userNickNameMinLength, _userNickNameMaxLength), 
                    "Sound/Se/",
                    "failure_sound"
                );

                return;
            }

            // The validation request carries the same userNo and key as the later set request.
            HTTPRequest request = new HTTPRequest("user/nick/validation");
            request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            request.EncodeStr("nick", nick);

            NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, ResponseCheckNickName);
        }

        /// <summary>
        /// Each server button saves its mode, then refreshes the check mark and the manual input's
        /// visibility.
        /// </summary>
        private void DemoServerButtonClick()
        {
            SetConnectServer(PJConfigHandler.DEV_MODE.DEMO);
            SetConnectServerUI();
        }

        private void QAServerButtonClick()
        {
            SetConnectServer(PJConfigHandler.DEV_MODE.QA);
            SetConnectServerUI();
        }

        private void ManualServerButtonClick()
        {
            SetConnectServer(PJConfigHandler.DEV_MODE.MANUAL);
            SetConnectServerUI();
        }

        /// <summary>
        /// Runs on submit of the manual input; the IP goes into the config at once and into the
        /// ManualIP pref that OnInitialize restores.
        /// </summary>
        private void ManualServerIPSummit()
        {
            GSingleton<PJConfigHandler>.instance.configData.manualIP = _manualServerIPInput.value;
            EncryptedPlayerPrefs.SetString("ManualIP", _manualServerIPInput.value);
        }
        
        /// <summary>
        /// Empty input is ignored. The value is multiplied by 10000 as a long, so entering 5 stores
        /// 50000 in asyncTime; the long literal keeps the product from overflowing int for large
        /// entries.
        /// </summary>
        private void AsyncTimeSubmit()
        {
            if (string.IsNullOrEmpty(_asyncTimeInput.value) == true)
            {
                return;
            }
                
            int asyncTime = System.Convert.ToInt32(_asyncTimeInput.value);
            GSingleton<PJConfigHandler>.instance.configData.asyncTime = asyncTime * 10000L;
            Debug.LogWarning("asyncTime : " + GSingleton<PJConfigHandler>.instance.configData.asyncTime);
        }

        /// <summary>
        /// Sets the battle AI table number to 1 and colors the button red while TutorialProcessInfo
        /// reports a tutorial being played, white otherwise.
        /// </summary>
        private void TutorialTestButtonClick()
        {
            StorageBattle storageBattle = GSingleton<StorageBattle>.instance;
            storageBattle.aiTableNo     = 1;

            Color color = (MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial == true) ? Color.red : Color.white;
            _tutorialTestButton.defaultColor = color;
        }

        // NOTE : 로그인 플랫폼 초기화 종료 후 액션
        private void LoginPlatformInitializeEndAction()
        {
            // If the platform already has a signed-in user, the server login runs at once as a
            // success; otherwise the platform login starts and its result flag reaches
            // RequestLogin.
            bool isLogin = GSingleton<LoginPlatformManager>.instance.IsLogin();
            Debug.LogWarning("[LoginView] LoginPlatformInitializeEndAction, isLogin= " + isLogin);

            if(isLogin == false)
            {
                GSingleton<LoginPlatformManager>.instance.Login(RequestLogin);
            }
            else
            {
                RequestLogin(true);
            }
        }

        /// <summary>
        /// Every login request carries the current OS type as osType.
        /// </summary>
        private HTTPRequest GetBaseLoginRequest(string type)
        {
            HTTPRequest request = new HTTPRequest(type);
            request.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());

            return request;
        }

        /// <summary>
        /// Debug-only login by nickname; the nickname is saved so OnInitialize can refill the input
        /// next launch, and ResponseLogin handles the reply as for platform logins.
        /// </summary>
        private void RequestLoginByNickNameForDevelopment()
        {
            HTTPRequest request = GetBaseLoginRequest("login/nick");
            request.EncodeStr("nick", _nickNameInput.value);
            EncryptedPlayerPrefs.SetString(LOGIN_DEVELOPMENT_NICKNAME_KEY, _nickNameInput.value);

            NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(request, ResponseLogin);
        }

        /// <summary>
        /// A failed platform login or a platform type still NONE releases the keyed loading blocker
        /// and shows a failure popup with no action; otherwise the server login continues in a
        /// coroutine.
        /// </summary>
        private void RequestLogin(bool result)
        {
            if(result == false || GSingleton<LoginPlatformManager>.instance.currentLoginPlatformType == LoginPlatformType.NONE)
            {
                MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, EventBlockType.Loading, LOGIN_BLOCKER_KEY);
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(
                    GlobalMessagePopup.PopupType.Yes, 
                    TableUIString.GetUIString((int)UIStringTableIDList.POPUP_SYSCOMMON_TITLE_01), 
                    TableUIString.GetUIString((int)UIStringTableIDList.FAIL_COMMON), 
                    string.Empty, 
                    null,
                    string.Empty,
                    null
                );

                return;
            }

            StartCoroutine(WaitingServerAuthKey(result));
        }

        /// <summary>
        /// After a 0.5 second wait, asks the platform for its account data and builds the request
        /// inside the callback. The array layout depends on the platform: Google uses index 0 as
        /// authCode, guest index 0 as id, Apple indexes 0 to 4 as player ID, public key URL,
        /// signature, salt and timestamp.
        /// </summary>
        IEnumerator WaitingServerAuthKey(bool result)
        {
            yield return YieldUtil.GetWaitForSeconds(0.5f);
            HTTPRequest request = null;

            GSingleton<LoginPlatformManager>.instance.GetAccountLoginInfo(
                (accountInfo) =>
                {
                    switch(GSingleton<LoginPlatformManager>.instance.currentLoginPlatformType)
                    {
                        case LoginPlatformType.Google:
                        {
                            request = GetBaseLoginRequest("login/google");
                            request.EncodeStr("authCode", accountInfo[0]);
                        }
                        break;

                        case LoginPlatformType.Apple:
                        {
                            request = GetBaseLoginRequest("login/apple");
                            request.EncodeStr("playerID", accountInfo[0]);
                            request.EncodeStr("publicKeyURL", accountInfo[1]);
                            request.EncodeStr("signature", accountInfo[2]);
                            request.EncodeStr("salt", accountInfo[3]);
                            // The timestamp arrives as a string in the array, so it is parsed with
                            // Convert.ToUInt64 before encoding.
                            request.EncodeUInt64("timestamp", System.Convert.ToUInt64(accountInfo[4]));
                        }
                        break;

                        case LoginPlatformType.Guest:
                        {
                            request = GetBaseLoginRequest("login/guest");
                            request.EncodeStr("id", accountInfo[0]);
                        }
                        break;
                    }

                    // The request is sent from inside the platform callback, so nothing reaches
                    // the server until the platform returns its account data.
                    NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(request, ResponseLogin);
                }
            );
        }

        /// <summary>
        /// userNo, key and requireToSetNick are all required; a missing field releases the keyed
        /// loading blocker, logs which one was missing, and shows a failure popup, leaving the user
        /// on this screen.
        /// </summary>
        private void ResponseLogin(HTTPResponse res, params System.Object[] param)
        {
            Dictionary<string, HTTPResponse> jsonData = res.DecodeDic();

            ulong userNo                  = 0;
            string key                    = string.Empty;
            bool isNeedNickName           = false;

            if (jsonData.ContainsKey("userNo")) {
                userNo      = jsonData["userNo"].DecodeUInt64();
            }
            else {
                MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, EventBlockType.Loading, LOGIN_BLOCKER_KEY);
                Debug.LogError("[LoginView] ResponseLogin, userNo is Empty");
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(
                    GlobalMessagePopup.PopupType.Yes, 
                    TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.POPUP_SYSCOMMON_TITLE_01), 
                    TableUIString.GetUIString((int)UIStringTableIDList.FAIL_COMMON), 
                    string.Empty, 
                    null,
                    string.Empty,
                    null
                );

                return;
            }

            if (jsonData.ContainsKey("key")) {
                key         = jsonData["key"].DecodeStr();
            }
            else {
                MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, EventBlockType.Loading, LOGIN_BLOCKER_KEY);
                Debug.LogError("[LoginView] ResponseLogin, key is Empty");
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(
                    GlobalMessagePopup.PopupType.Yes, 
                    TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.POPUP_SYSCOMMON_TITLE_01), 
                    TableUIString.GetUIString((int)UIStringTableIDList.FAIL_COMMON), 
                    string.Empty, 
                    null,
                    string.Empty,
                    null
                );

                return;
            }

            if (jsonData.ContainsKey("requireToSetNick")) {
                isNeedNickName  = jsonData["requireToSetNick"].DecodeBool();
            }
            else {
                MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, EventBlockType.Loading, LOGIN_BLOCKER_KEY);
                Debug.LogError("[LoginView] ResponseLogin, requireToSetNick is Empty");
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(
                    GlobalMessagePopup.PopupType.Yes, 
                    TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.POPUP_SYSCOMMON_TITLE_01), 
                    TableUIString.GetUIString((int)UIStringTableIDList.FAIL_COMMON), 
                    string.Empty, 
                    null,
                    string.Empty,
                    null
                );
                return;
            }

            // The stored userNo and key authenticate the nickname validation and set requests that
            // follow.
            GSingleton<StorageUser>.instance.userNo     = userNo;
            GSingleton<StorageUser>.instance.key        = key;
            
            // The platform type name saved here is what LoadPreviousLoginPlatform parses on the
            // next launch to log in automatically.
            EncryptedPlayerPrefs.SetString(PJConst.LOGIN_PLATFORM_KEY, GSingleton<LoginPlatformManager>.instance.currentLoginPlatformType.ToString());

            // The platform buttons are hidden after any successful login; the panel stays only
            // when a nickname is still needed, showing the nickname entry in place of the buttons.
            _platformButtonParent.gameObject.SetActive(false);

            if(isNeedNickName == false)
            {
                LoginFinishDirection();
            }
            else
            {
                _loginPlatformParent.SetActive(isNeedNickName);
                _enterNickNameParent.SetActive(isNeedNickName);
            }
            
            // The keyed Loading blocker is released last, after LoginFinishDirection has raised
            // its own blocker on the no-nickname path.
            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, EventBlockType.Loading, LOGIN_BLOCKER_KEY);
        }

        /// <summary>
        /// Clears the check flag first, so any error result leaves it false. Flags are tested in
        /// order punctuation, whitespace, prohibited word, invalidLength, duplicated; the first one
        /// set decides the message, and the first three share the special-character message.
        /// </summary>
        private void ResponseCheckNickName(HTTPResponse res, params System.Object[] param)
        {
            _isCheckNick = false;
            if(res.DecodeBool("hasPunctuation") == true)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(
                    QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.NICK_SPECIAL_CHARACTER_ERROR), 
                    "Sound/Se/",
                    "failure_sound"
                );
                
                return;
            }

            if(res.DecodeBool("hasWhitespace") == true)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(
                    QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.NICK_SPECIAL_CHARACTER_ERROR), 
                    "Sound/Se/",
                    "failure_sound"
                );
                
                return;
            }

            if(res.DecodeBool("hasProhibitedWord") == true)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(
                    QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.NICK_SPECIAL_CHARACTER_ERROR), 
                    "Sound/Se/",
                    "failure_sound"
                );
                
                return;
            }

            if(res.DecodeBool("invalidLength") == true)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(
                    string.Format(QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.NICK_NOT_ENOUGH_ERROR_MESSAGE), _userNickNameMinLength, _userNickNameMaxLength), 
                    "Sound/Se/",
                    "failure_sound"
                );
                
                return;
            }

            // duplicated is the last test, so reaching its else branch means no flag was set.
            if(res.DecodeBool("duplicated") == true)
            {
                _checkNickMark.spriteName = CHECK_NICK_MARK_ERROR;
                FENNODEXUtil.OnToastMessageAndEffectSound(
                    QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.NICK_DUPLICATED_ERROR_MESSAGE), 
                    "Sound/Se/",
                    "failure_sound"
                );
            }
            else
            {
                // Only this branch marks the nickname valid, unlocks enter and locks the check
                // button until the next edit.
                _checkNickMark.spriteName = CHECK_NICK_MARK_OK;
                FENNODEXUtil.OnToastMessageAndEffectSound(
                    QUADABEX.TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.ALREADY_CHECKED_NICKNAME), 
                    "Sound/Se/",
                    "success_sound"
                );
                _enterLock.SetActive(false);
                _checkNickLock.SetActive(true);
                _isCheckNick = true;
            }
        }

        /// <summary>
        /// A response without nick ends at a popup whose only action quits; otherwise the nickname
        /// counts as set and the screen finishes like a direct login.
        /// </summary>
        private void ResponseSetNickName(HTTPResponse res, params System.Object[] param)
        {
            if(res.IsEmpty("nick"))
            {
                Debug.LogError("[LoginView] ResponseSetNickName, nick is Empty");
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(
                    GlobalMessagePopup.PopupType.Yes, 
                    TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.POPUP_SYSCOMMON_TITLE_01), 
                    TableUIString.GetUIString(578) + " " + TableUIString.GetUIString((int)QUADABEX.UIStringTableIDList.POPUP_SYSCOMMON_TITLE_01), 
                    string.Empty, 
                    Application.Quit,
                    string.Empty,
                    null
                );

                return;
            }

            LoginFinishDirection();
        }
        
        /// <summary>
        /// Opens the terms page: the base URL followed by the lowercase localizing nation string.
        /// </summary>
        private void OpenTerms()
        {
            string url = PJConst.TERM_OF_SERVICE_URL + FENNODEXUtil.GetCurrentLocalizingNationLowerString();
            Application.OpenURL(url);
        }
        
        private void OpenPersonalInformaion()
        {
            string url = PJConst.PERSONAL_INFOMATION_URL + FENNODEXUtil.GetCurrentLocalizingNationLowerString();
            Application.OpenURL(url);
        }
        
        /// <summary>
        /// Toggles the terms agreement and switches its button sprite between btn_1 (agreed) and
        /// btn_2; consent completes on the tap that leaves both agreements set.
        /// </summary>
        private void AgreeTerms()
        {
            _didAgreeTerms = !_didAgreeTerms;
            _termsAgree.GetComponent<UIButton>().normalSprite = _didAgreeTerms ? "btn_1" : "btn_2";
            if(_didAgreeTerms == true && _didAgreePersonalInformation == true)
            {
                AllAgreeTerms();
            }
        }

        private void AgreePersonalInformation()
        {
            _didAgreePersonalInformation = !_didAgreePersonalInformation;
            _personalInformationAgree.GetComponent<UIButton>().normalSprite = _didAgreePersonalInformation ? "btn_1" : "btn_2";
            if(_didAgreeTerms == true && _didAgreePersonalInformation == true)
            {
                AllAgreeTerms();
            }
        }

        /// <summary>
        /// Saves consent so CheckTerm skips the panel on later launches, hides the panel, and
        /// continues the startup chain at the review state check, as CheckTerm does for a returning
        /// user.
        /// </summary>
        private void AllAgreeTerms()
        {
            PJPlayerPrefs.SetBool(PJConst.DID_AGREE_TERMS, true);
            _termsObject.SetActive(false);

            if (_reviewStateCheckComponent != null)
            {
            	_reviewStateCheckComponent.CheckReviewState(CheckReviewStateEnd);
            }
        }

        /// <summary>
        /// Asks the OS for the storage permission; the answer comes back through the callbacks
        /// registered in OnInitialize.
        /// </summary>
        private void PermissionAgree()
        {
            if(_beldevikAndroidPermissionChecker == null)
            {
                return;
            }

            _beldevikAndroidPermissionChecker.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
        }
    }
}
