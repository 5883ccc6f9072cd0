/*
 * Drives the startup screen. It asks the server for the asset bundle address and downloads bundles
 * through AssetBundleLoader, asking the user to allow the download size. It then clears cached
 * game data and loads the player's info. After that it goes to a reconnected battle, the tutorial
 * choice, the synopsis or the next scene. The loader callbacks use the panels and labels looked up
 * in OnInitialize. Update polls the loader every frame to show download progress, apart from the
 * callback chain.
 */
using UnityEngine;
using System.Collections.Generic;

using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 시작 뷰.
    /// </summary>
    public class StartUpView : StartUpUIBase
    {
        /// <summary>
        /// Keys of the child objects looked up under this view; each panel is then searched with
        /// its own key set below.
        /// </summary>
        enum Parts
        {
            kWaitCheckDownloadFileSize = 1,
            kDownloadAllow = 2,
            kDownloadProgress = 10,
            kTutorialSkip = 100,
        }

        /// <summary>
        /// Keys inside the download consent panel; kButtons is a container searched again with
        /// DownloadAllowButtons.
        /// </summary>
        enum DownloadAllowParts
        {
            kDownloadFileSizeLabel = 1,
            kButtons = 100,
        }

        enum DownloadAllowButtons
        {
            kOkButton = 1,
            kCancelButton = 2,
        }

        enum DownloadProgressParts
        {
            kSlider = 1,
            kLabel = 2,
        }

        /// <summary>
        /// Keys inside the tutorial choice panel; the editor input object is looked up but hidden
        /// in OnInitialize.
        /// </summary>
        enum TutorialSkipParts
        {
            kProceedButton = 1,
            kSkipButton = 2,
            kEditorInput = 10,
        }


        private GameObject _waitCheckDownloadFileSizeObject;
        private GameObject _downloadAllowParent;
        private UILabel _downloadAllowFileSizeLabel;

        private GameObject _downloadProgressParent;
        private UISlider _downloadProgressSlider;
        private UILabel _downloadProgressLabel;

        private GameObject _tutorialSkipParent;
        private UIInput _tutorialSkipEditorInput;

        /// <summary>
        /// Continuation handed over by the loader's size callback; the OK button runs it to let the
        /// download go ahead.
        /// </summary>
        private System.Action _downloadAllowOkButtonAction = null;
        const string LANGUAGE_KEY = "LANGUAGE";
        /// <summary>
        /// Suffix of the per-user flag that SynopsisView sets after the synopsis has played.
        /// </summary>
        const string SYNOPSIS_POSTFIX = "_SYNOPSIS";

        /// <summary>
        /// 초기화
        /// </summary>
        protected override void OnInitialize()
        {
            // Every key read below must be present, or the dictionary indexer throws and the
            // remaining setup is skipped.
            Dictionary<int, GameObject> parts             = TREE.GetChildList<GameObject>(this.gameObject);
            _waitCheckDownloadFileSizeObject = parts[(int)Parts.kWaitCheckDownloadFileSize];
            _downloadAllowParent   = parts[(int)Parts.kDownloadAllow];
            _downloadProgressParent = parts[(int)Parts.kDownloadProgress];
            _tutorialSkipParent     = parts[(int)Parts.kTutorialSkip];

            Dictionary<int, GameObject> downloadAllowParts = null;
            GameObject                  componentsParent   = null;
            UIButton button = null;

            downloadAllowParts      = TREE.GetChildList<GameObject>(_downloadAllowParent);
            _downloadAllowFileSizeLabel = downloadAllowParts[(int)DownloadAllowParts.kDownloadFileSizeLabel].GetComponent<UILabel>();

            componentsParent    = downloadAllowParts[(int)DownloadAllowParts.kButtons];
            // The same variable is reused for the children of the button container, so its keys
            // now follow DownloadAllowButtons.
            downloadAllowParts  = TREE.GetChildList<GameObject>(componentsParent);
            button              = downloadAllowParts[(int)DownloadAllowButtons.kOkButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, DownloadAllowOkButtonClick);

            button              = downloadAllowParts[(int)DownloadAllowButtons.kCancelButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, DownloadAllowCancelButtonClick);

            Dictionary<int, GameObject> downloadProgressParts  = TREE.GetChildList<GameObject>(_downloadProgressParent);
            _downloadProgressSlider = downloadProgressParts[(int)DownloadProgressParts.kSlider].GetComponent<UISlider>();
            _downloadProgressLabel  = downloadProgressParts[(int)DownloadProgressParts.kLabel].GetComponent<UILabel>();

            Dictionary<int, GameObject> tutorialSkipParts  = TREE.GetChildList<GameObject>(_tutorialSkipParent);
            button = tutorialSkipParts[(int)TutorialSkipParts.kProceedButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, TutorialProceedButtonClick);

            button = tutorialSkipParts[(int)TutorialSkipParts.kSkipButton].GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, TutorialSkipButtonClick);

            _tutorialSkipEditorInput  = tutorialSkipParts[(int)TutorialSkipParts.kEditorInput].GetComponent<UIInput>();

            // The wait indicator, the consent panel and the tutorial panel start hidden. The
            // progress panel is left for Update to hide or show.
            _waitCheckDownloadFileSizeObject.SetActive(false);
            _downloadAllowParent.SetActive(false);
            _tutorialSkipParent.SetActive(false);

            _tutorialSkipEditorInput.gameObject.SetActive(false);
        }
        
        void Start()
        {
            // The request carries the platform as an integer osType; the answer arrives in
            // ResponseBundleVersion.
            HTTPRequest req = new HTTPRequest("version/bundle");
            req.EncodeInt("osType", (int)PlatformInfoManager.GetCurrentOSType());

            NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(req, ResponseBundleVersion);
        }

        void ResponseBundleVersion(HTTPResponse res, params object[] param)
        {
            var url = res.DecodeStr("url");

            // Without a bundle address the game cannot continue, so the only popup button quits
            // the application.
            if (string.IsNullOrEmpty(url))
            {
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(
                    GlobalMessagePopup.PopupType.Yes,
                    TableUIString.GetUIString(405),
                    TableUIString.GetUIString(712),
                    TableUIString.GetUIString(260),
                    Application.Quit);

                return;
            }

            // Shown while the loader works out what needs downloading; each of the three callbacks
            // below hides it again.
            this._waitCheckDownloadFileSizeObject.SetActive(true);

            // The first callback runs when the bundles are ready, the second on failure, and the
            // third when a download needs the user's consent.
            MonoSingleton<AssetBundleLoader>.instance.LoadAssetBundles(
                () =>
                {
                    this._waitCheckDownloadFileSizeObject.SetActive(false);

                    // Data setup starts only after the bundles are loaded, because it resets the
                    // tables and reads content.
                    this.SettingDatas();
                },
                () =>
                {
                    this._waitCheckDownloadFileSizeObject.SetActive(false);

                    // A failed bundle load ends the application through the popup, like a missing
                    // address.
                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(
                    GlobalMessagePopup.PopupType.Yes,
                    TableUIString.GetUIString(405),
                    TableUIString.GetUIString(710),
                    TableUIString.GetUIString(260),
                    Application.Quit);
                },
                (downloadFileSize, action) =>
                {
                    this._waitCheckDownloadFileSizeObject.SetActive(false);
                    // Bytes are divided twice by 1024 and shown with at most two decimals:
                    // 52428800 bytes gives "50", and 1572864 gives "1.5".
                    this._downloadAllowFileSizeLabel.text = string.Format(TableUIString.GetUIString(935), ((float)downloadFileSize / 1024 / 1024).ToString("0.##"));
                    this._downloadAllowOkButtonAction     = action;
                    this._downloadAllowParent.SetActive(true);

                    // Stored replay battle files are deleted as soon as a download is offered,
                    // before the user answers.
                    GSingleton<StorageReplay>.instance.DeleteAllReplayBattleDataFile();
                }, url);
        }

        void Update()
        {
            // Update can run before OnInitialize has assigned the panels; until then the frame
            // does nothing.
            if (this._downloadProgressParent == null)
            {
                return;
            }

            AssetBundleLoader.AssetBundleDownloadInfo info =
                MonoSingleton<AssetBundleLoader>.instance.assetBundleDownloadInfo;
            // Outside a download the progress panel is hidden, and only when it is still active.
            if (info.isDownloadAssetBundle == false)
            {
                if (this._downloadProgressParent.activeInHierarchy == true)
                {
                    this._downloadProgressParent.SetActive(false);
                }
                return;
            }

            // The wait indicator is forced off on every downloading frame, so it cannot overlap
            // the progress bar.
            this._waitCheckDownloadFileSizeObject.SetActive(false);
            if (this._downloadProgressParent.activeInHierarchy == false)
            {
                this._downloadProgressParent.SetActive(true);
            }

            // Negative progress values are clamped to 0 so the bar never goes below empty.
            float barValue = Mathf.Max(0f, info.currentDownloadAssetBundleProgress);
            this._downloadProgressSlider.value = barValue;

            float showValue = ((float)barValue * 100f);
            // The order is zero-based, so order 0 of 5 at 0.437 progress reads "1 / 5 [43.7%]".
            this._downloadProgressLabel.text = Util.StringFormat(
                (info.currnetDownloadAssetBundleOrder + 1).ToString(), " / ", 
                info.totalDownloadAssetBundleCount.ToString(), " [", 
                showValue.ToString("0.0"), "%]");
        }

        void SettingDatas()
        {
            // Read before the tables and data are cleared, so it still holds the language in use
            // on the logo screen.
            LocalizingNations localizing = StringTableLoader.instance.localizing;

            // All cached tables, custom data and pooled user, kingdom, buff and tutorial data are
            // cleared, so the newly loaded bundles are read fresh.
            TableSingletonManager.ClearAllTableSingleton();

            TableCustomDataManager.ClearTableCustomDataList();

            GSingleton<KingdomDataPoolManager>.instance.ClearAllData();
            GSingleton<UserDataPoolManager>.instance.ClearData();
            GSingleton<BuffDataManager>.instance.ClearData();
            MonoSingleton<TutorialProcessInfo>.instance.ClearData();

            // The store gets its preparation call before the language change and its Initialize
            // call after it.
            MonoSingleton<IAPManager>.instance.ReadyForInitialize();

            int language = PlayerPrefs.GetInt(LANGUAGE_KEY, (int)LocalizingNations.NONE);
            // A stored value outside NONE..VNM is replaced by the loader's current language.
            if (language <= (int)LocalizingNations.NONE || language > (int)LocalizingNations.VNM)
            {
                language = (int)localizing;
            }
            StringTableLoader.instance.ChangeLocalizeNation((LocalizingNations)language);

            // The store is built once the tables of the new content are in place.
            MonoSingleton<IAPManager>.instance.Initialize();
            
            // The login key and user number stored in StorageUser identify the player; the rest of
            // the startup flow runs inside this response.
            GSingleton<GameInfoNetManager>.instance.RequestMyInfo(GSingleton<StorageUser>.instance.key, GSingleton<StorageUser>.instance.userNo, (HTTPResponse res) =>
            {
                // The server time is stored as a lobby time gap before any user data that may
                // depend on it.
                string ymdhis = res.DecodeStr("serverTime");
                GSingleton<ServerTimeManager>.instance.SetServerTimeGap(ServerType.kLobby, ymdhis);

                GSingleton<StorageUser>.instance.SetUserData(res);

                Dictionary<string, HTTPResponse> partDic = res.DecodeDic();

                // Each optional section is applied only when the response contains its key, so
                // missing parts leave the cleared data empty.
                if (partDic.ContainsKey("completedTutorial"))
                {
                    MonoSingleton<TutorialProcessInfo>.instance.SetTutorialCompleteTableNo(
                        res.DecodeInt("completedTutorial"));
                }

                // The second argument passes true along with the shop section.
                if (partDic.ContainsKey("shop"))
                {
                    GSingleton<StorageShop>.instance.SetShopData(partDic["shop"], true);
                }

                // The contents section is a nested dictionary whose "on" and "events" parts are
                // each optional.
                if (partDic.ContainsKey("contents"))
                {
                    Dictionary<string, HTTPResponse> contentsPartDic = partDic["contents"].DecodeDic();

                    if (contentsPartDic.ContainsKey("on"))
                    {
                        GSingleton<StorageEvent>.instance.SetContentsOnData(contentsPartDic["on"]);
                    }

                    if (contentsPartDic.ContainsKey("events"))
                    {
                        GSingleton<StorageEvent>.instance.SetContentsEventData(contentsPartDic["events"]);
                    }
                }

                if (partDic.ContainsKey("shopItemLimits"))
                {
                    var limits = res.DecodeArr("shopItemLimits");
                    GSingleton<StorageUser>.instance.SetShopItemLimitDataList(limits);
                }

                // The same push flag goes to the option controller and the local push manager, so
                // both agree.
                bool isPushEnable = res.DecodeBool("enablePush");
                GSingleton<GameOptionController>.instance.SetPushNotificationEnable(isPushEnable);
                MonoSingleton<LocalPushManager>.instance.isLocalPushEnable = isPushEnable;
                QUADABEX.Debug.LogWarning("Change Push State : " + isPushEnable);

                // Both server connections are set up from addresses received in SetUserData before
                // any scene is chosen.
                MonoSingleton<MessageServerManager>.instance.Initialize(GSingleton<StorageUser>.instance.MessageServerAddress);
                MonoSingleton<MatchmakingServerManager>.instance.Initialize(GSingleton<StorageUser>.instance.MatchmakingServerAddress);
                // 재접속, 전투씬으로 이동
                if (GSingleton<StorageUser>.instance.isRestart == true)
                {
                    // A restart reuses the stored battle address, port and token, so the player
                    // rejoins the same match instead of going through the tutorial check.
                    IxviLio.ServerInfo serverInfo = new IxviLio.ServerInfo();
                    serverInfo.server_ip = GSingleton<StorageUser>.instance.RestartIp;
                    serverInfo.server_port = GSingleton<StorageUser>.instance.RestartPort;

                    NetSingleton<PVPNetHandler_Clone>.instance.SetServerInfo(serverInfo);
                    GSingleton<StorageUser>.instance.battleConnectToken = GSingleton<StorageUser>.instance.RestartToken;

                    NetSingleton<PVPNetHandler_Clone>.instance.StartReconnectionMatching(ResponseReconnectionMatching);
                }
                else
                {
                    //일반 시작, 로비또는 전투씬으로 이동
                    this.CheckTutorial();
                }
            });
        }

        /// <summary>
        /// Chooses the scene after a reconnection attempt; only a failed match, a result without
        /// matching data, or a listed status leads anywhere.
        /// </summary>
        void ResponseReconnectionMatching(Protocol.Response res)
        {
            // A failed match goes back to the lobby.
            if (res.Error == Protocol.ErrorCode.MATCHING_FAILED)
            {
                SceneChanger.ChangeScene(SceneList.Lobby, true);
                return;
            }

            // With no matching data nothing happens and the startup screen stays as it is.
            if (res.Matching == null)
            {
                return;
            }

            // Statuses other than the four listed also change no scene.
            switch (res.Matching.Status)
            {
                case Protocol.GameStatus.SUCCEED:
                case Protocol.GameStatus.RECONN:
                    SceneChanger.ChangeScene(SceneList.MultiInGame, true);
                    break;

                // A match still waiting or cancelled is not rejoined; the player goes to the
                // lobby.
                case Protocol.GameStatus.WAIT:
                case Protocol.GameStatus.CANCEL:
                    SceneChanger.ChangeScene(SceneList.Lobby, true);
                    break;
            }
        }

        /// <summary>
        /// Decides between showing the tutorial choice and leaving the startup scene, based on the
        /// current tutorial table number.
        /// </summary>
        void CheckTutorial()
        {
            this._tutorialSkipParent.SetActive(false);

            int firstAccessTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(
            TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section1);

            // A player before the first section's start number sees the proceed and skip buttons;
            // their handlers call this method again.
            if (MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo < firstAccessTableNo)
            {
                this._tutorialSkipParent.SetActive(true);
                return;
            }

            // 다음 씬은 이렇게.
            SceneList nextScene = SceneList.None;
            int battleOrder = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(
                TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.SkipBattleTutorial);

            // The battle scene is chosen when TutorialProcessInfo reports IsInclusiveValue true
            // for the battle-skip start number and 0; otherwise the lobby.
            if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(battleOrder, 0))
            {
                nextScene = SceneList.SingleInGame;
            }
            else
            {
                nextScene = SceneList.Lobby;
            }

            // Per-user key: user 1234 reads "1234_SYNOPSIS", the flag SynopsisView sets true after
            // its fade.
            string prefsName = GSingleton<StorageUser>.instance.userNo.ToString() + SYNOPSIS_POSTFIX;
            bool synopsisStarted = PJPlayerPrefs.GetBool(prefsName, false);

            // A player who has not seen the synopsis goes there first, and SynopsisView then loads
            // the scene chosen here.
            if(!synopsisStarted)
            {
                SynopsisView.SetNextScene(nextScene);
                SceneChanger.ChangeScene(SceneList.Synopsis, true);
            } else
            {
                SceneChanger.ChangeScene(nextScene, true);
            }
        }

        /// <summary>
        /// Runs the loader's continuation if one was handed over, then hides the consent panel;
        /// Update shows progress from then on.
        /// </summary>
        void DownloadAllowOkButtonClick()
        {
            if (this._downloadAllowOkButtonAction != null)
            {
                this._downloadAllowOkButtonAction();
            }
            this._downloadAllowParent.SetActive(false);
        }

        /// <summary>
        /// Declining the download quits the application.
        /// </summary>
        void DownloadAllowCancelButtonClick()
        {
            Application.Quit();
        }

        /// <summary>
        /// Sets the current number to the first section's start, so the next check is no longer
        /// below it and leaves the tutorial choice.
        /// </summary>
        void TutorialProceedButtonClick()
        {
            int tutorialTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(
                TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.Section1);
            MonoSingleton<TutorialProcessInfo>.instance.SetCurrentTutorialTableNo(tutorialTableNo);
            this.CheckTutorial();
        }

        /// <summary>
        /// Sets the current number to the battle-skip start before checking the tutorial again.
        /// </summary>
        void TutorialSkipButtonClick()
        {
            int tutorialTableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(
                TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData).GetTutorialStartTableNo(TutorialSkipType.SkipBattleTutorial);
            MonoSingleton<TutorialProcessInfo>.instance.SetCurrentTutorialTableNo(tutorialTableNo);
            this.CheckTutorial();
        }

    }

}
