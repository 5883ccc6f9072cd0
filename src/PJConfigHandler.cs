/*
 * Loads a tab-separated key/value config from Resources and keeps it as PJConfigData. Its devMode
 * is turned into server addresses and feature switches. Initialize reads the config once and may
 * spawn a reporter prefab, and LoadConfig and WriteSaveConfigFile share the same line format. Each
 * server URL property picks a host by devMode, adds its own port through
 * NetUtil.ResolveIPv4Address, and caches the result until ServerAddressResetting clears and
 * rebuilds all five. The Is* checks come from devMode plus the debugMode and useIAPModule flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class PJConfigHandler : GSingleton<PJConfigHandler>
{
	/// <summary>
	/// These numbers are what the config's DEVMODE field holds. devMode is stored as an int and
	/// cast to this enum, so any other number matches no case in the URL switches and leaves the
	/// host empty.
	/// </summary>
	public enum DEV_MODE
    {
        QA      = 5,
        LIVE    = 6,
        MANUAL  = 7,
        DEMO    = 8,
        REVIEW  = 9,
    }

    /// <summary>
    /// Used both as the Resources.Load name and as the file name written by WriteSaveConfigFile.
    /// </summary>
    static public string CONFIG_NAME = "pjconfig";
    /// <summary>
    /// Absolute path of the config text file inside the project's data folder. The Windows editor
    /// gets backslash separators and every other platform gets forward slashes.
    /// </summary>
    static public string CONFIG_PATH
    {
        get
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
                return Application.dataPath + @"\_FENNODEX\Resources\" + CONFIG_NAME + ".txt";
            return Application.dataPath + "/_FENNODEX/Resources/" + CONFIG_NAME + ".txt";
        }
    }

    public PJConfigData configData { get { return _configData; } }

    
    /* Private variables : HTTP Server host */
    private bool _isInitalize = false;
    /// <summary>
    /// Starts as a default PJConfigData, so the URL properties and Is* checks can run before
    /// Initialize replaces it.
    /// </summary>
    private PJConfigData _configData = new PJConfigData();


    /// <summary>
    /// Cached resolved addresses. An empty string means not yet resolved, so each getter rebuilds
    /// it on first read.
    /// </summary>
    private string _gameServerURL = string.Empty;
    private string _loginServerURL = string.Empty;
    private string _billingServerURL = string.Empty;
    private string _couponServerURL = string.Empty;
    private string _replayServerURL = string.Empty;
    /* Functions : PJConfigHandler */

    public void Initialize()
    {
        // Makes repeat calls do nothing: the config load, device logging and reporter prefab
        // creation happen once.
        if (_isInitalize)
            return;

        _configData = LoadConfig();
        
        QUADABEX.Debug.LogWarning("SystemInfo.deviceModel : " + SystemInfo.deviceModel);
        QUADABEX.Debug.LogWarning("SystemInfo.deviceName : " + SystemInfo.deviceName);
        QUADABEX.Debug.LogWarning("SystemInfo.deviceType : " + SystemInfo.deviceType);
        QUADABEX.Debug.LogWarning("SystemInfo.systemMemorySize : " + SystemInfo.systemMemorySize);
        QUADABEX.Debug.LogWarning("SystemInfo.operatingSystem : " + SystemInfo.operatingSystem);
        QUADABEX.Debug.LogWarning("Application.systemLanguage : " + Application.systemLanguage);
         
		// True in every mode except LIVE, so non-live builds get the reporter prefab.
		if(IsReporterOn())
		{
        	QUADABEX.ResourceLoader.CreatePrefab("ReporterPrefab/PJReporter", Vector3.zero, false);
		}

        _isInitalize = true;
    }

    void HandleException(string message, string stackTrace, LogType type)
    {
        switch (type)
        {
            case LogType.Log:
                break;

            case LogType.Error:
                break;

            case LogType.Exception:
                break;

            case LogType.Warning:
                break;
            case LogType.Assert:
                break;
        }
    }

    /// <summary>
    /// Carriage returns are dropped and the text is split into lines. Each line is then split on
    /// tabs, with the first field as the key and the second as the value. A missing asset gives a
    /// default PJConfigData instead of an error.
    /// </summary>
    static public PJConfigData LoadConfig()
    {
        Dictionary<string, string> configDic = new Dictionary<string, string>();

        TextAsset textAsset = Resources.Load(CONFIG_NAME) as TextAsset;
        if (textAsset == null)
            return new PJConfigData();

        string text = textAsset.text;
        // Stripping \r lets CRLF files parse the same as LF ones; otherwise every value would end
        // in \r.
        text = text.Replace("\r", string.Empty);

        string[] line = text.Split('\n');
        for (int i = 0; i < line.Length; i++)
        {
            // Fields after the second are ignored: for example "DEVMODE\t5\tx" stores key DEVMODE
            // with value 5.
            string[] s = line[i].Split('\t');

            // A line with no tab, such as the empty line after a trailing newline, is stored with
            // an empty value. Dictionary.Add throws ArgumentException when a first field repeats,
            // and that includes two blank lines.
            if (s.Length < 2)
            {
                configDic.Add(s[0], string.Empty);
            }
            else
            {
                configDic.Add(s[0], s[1]);
            }
        }

        return new PJConfigData(configDic);
    }

    /// <summary>
    /// Writes the five fields in the KEY&lt;tab&gt;value line format LoadConfig parses, overwriting
    /// any existing file at CONFIG_PATH.
    /// </summary>
    static public void WriteSaveConfigFile(PJConfigData data)
    {
        var sb = new System.Text.StringBuilder();
        // Writes devMode as its number, e.g. 5 for QA, so LoadConfig reads it back as the same
        // DEV_MODE.
        sb.AppendFormat("DEVMODE\t{0}", System.Convert.ToInt32(data.devMode));
        sb.AppendLine();
        sb.AppendFormat("DOWNLOAD\t{0}", data.downloadBundle);
        sb.AppendLine();
        sb.AppendFormat("DEBUGMODE\t{0}", data.debugMode);
        sb.AppendLine();
        sb.AppendFormat("USEIAPMODULE\t{0}", data.useIAPModule);
        sb.AppendLine();
        sb.AppendFormat("IP\t{0}", data.manualIP);
        sb.AppendLine();

        File.WriteAllText(CONFIG_PATH, sb.ToString());
    }

    /// <summary>
    /// Picks the game host for the current devMode, with MANUAL built from manualIP, and resolves
    /// it with port 8184. An unrecognised devMode passes an empty url to the resolver. An empty
    /// result is not treated as cached, so the next read resolves again.
    /// </summary>
    public string GameServerURL
    {
        get
        {
            if (string.IsNullOrEmpty(_gameServerURL) == false)
                return _gameServerURL;

            string url = string.Empty;
            string port = "8184";

            switch ((DEV_MODE)_configData.devMode)
            {
                case DEV_MODE.MANUAL:
                    url = "http://" + _configData.manualIP + "";
                    break;
                    
                case DEV_MODE.QA:
                    url = "http://qa-lobby.example";
                    break;

                case DEV_MODE.LIVE:
                    url = "https://lobby.game.example";
                    break;
                case DEV_MODE.DEMO:       
                    url = "http://demo-lobby.example";
                    break;

                case DEV_MODE.REVIEW:
                    url = "http://review.example";
                    break;
            }

            _gameServerURL = NetUtil.ResolveIPv4Address(url, port);
            QUADABEX.Debug.Log("[PJConfigHandler] GameServerURL, " + _gameServerURL);
            return _gameServerURL;
        }
    }

    /// <summary>
    /// Same pattern as GameServerURL, with the login hosts and port 8181.
    /// </summary>
    public string LoginServerURL
    {
        get
        {
            if (string.IsNullOrEmpty(_loginServerURL) == false)
                return _loginServerURL;

            string url = string.Empty;
            string port = "8181";

            switch ((DEV_MODE)_configData.devMode)
            {
                case DEV_MODE.MANUAL:
                    url = "http://" + _configData.manualIP;
                    break;

                case DEV_MODE.QA:
                    url = "http://qa-login.example";
                    break;

                case DEV_MODE.LIVE:
                    url = "https://login.game.example";
                    break;
                case DEV_MODE.DEMO:
                    url = "http://demo-login.example";
                    break;

                case DEV_MODE.REVIEW:
                    url = "http://review.example";
                    break;
            }

            _loginServerURL = NetUtil.ResolveIPv4Address(url, port);
            QUADABEX.Debug.Log("[PJConfigHandler] LoginServerURL, " + _loginServerURL);
            return _loginServerURL;
        }
    }

    /// <summary>
    /// Same caching pattern, on port 8183.
    /// </summary>
    public string BillingServerURL
    {
        get
        {
            if (string.IsNullOrEmpty(_billingServerURL) == false)
                return _billingServerURL;

            string url = string.Empty;
            string port = "8183";
          
            switch ((DEV_MODE)_configData.devMode)
            {
                case DEV_MODE.MANUAL:
                    url = "http://" + _configData.manualIP;
                    break;

                case DEV_MODE.QA:
                    url = "http://qa-login.example";
                    break;

                case DEV_MODE.LIVE:
                    url = "https://billing.game.example";
                    break;
                case DEV_MODE.DEMO:
                    url = "http://demo-billing.example";
                    break;

                case DEV_MODE.REVIEW:
                    url = "http://review.example";
                    break;
            }

            _billingServerURL = NetUtil.ResolveIPv4Address(url, port);
            QUADABEX.Debug.Log("[PJConfigHandler] BillingServerURL, " + _billingServerURL);
            return _billingServerURL;
        }
    }

    /// <summary>
    /// Same pattern on port 8700; QA uses a fixed IP literal instead of a host name.
    /// </summary>
    public string CouponServerURL
    {
        get
        {
            if (string.IsNullOrEmpty(_couponServerURL) == false)
                return _couponServerURL;

            string url = string.Empty;
            string port = "8700";

            switch ((DEV_MODE)_configData.devMode)
            {
                case DEV_MODE.QA:
                    url = "http://203.0.113.10";
                    break;
                    
                case DEV_MODE.MANUAL:
                    url = "http://" + _configData.manualIP;
                    break;

                case DEV_MODE.LIVE:
                    url = "https://coupon.game.example";
                    break;
                case DEV_MODE.DEMO:       
                        url = "http://demo-coupon.example";
                    break;

                case DEV_MODE.REVIEW:       
                    url = "http://review.example";
                    break;
            }

            _couponServerURL = NetUtil.ResolveIPv4Address(url, port);
            QUADABEX.Debug.Log("[PJConfigHandler] CouponServerURL, " + _couponServerURL);
            return _couponServerURL;
        }
    }

    /// <summary>
    /// Same pattern on port 8186; QA uses a fixed IP literal.
    /// </summary>
    public string ReplayServerURL
    {
        get
        {
            if (string.IsNullOrEmpty(_replayServerURL) == false)
                return _replayServerURL;

            string url = string.Empty;
            string port = "8186";

            switch ((DEV_MODE)_configData.devMode)
            {
                case DEV_MODE.QA:
                    url = "http://203.0.113.10";
                    break;
                    
                case DEV_MODE.MANUAL:
                    url = "http://" + _configData.manualIP;
                    break;

                case DEV_MODE.LIVE:
                    url = "https://replay.game.example";
                    break;
                case DEV_MODE.DEMO:       
                    url = "http://demo-replay.example";
                    break;

                case DEV_MODE.REVIEW:       
                    url = "http://review.example";
                    break;
            }

            _replayServerURL = NetUtil.ResolveIPv4Address(url, port);
            QUADABEX.Debug.Log("[PJConfigHandler] ReplayServerURL, " + _replayServerURL);
            return _replayServerURL;
        }
    }

    /// <summary>
    /// Clears all five caches and reads each property at once, so every address is resolved again
    /// from the current _configData. Without this, the getters keep returning what they cached on
    /// their first read.
    /// </summary>
    public void ServerAddressResetting()
    {
        // Reset variables
        _loginServerURL = string.Empty;
        _gameServerURL = string.Empty;
        _billingServerURL = string.Empty;
        _couponServerURL = string.Empty;
		_replayServerURL = string.Empty;

        string result = string.Empty;

        result = LoginServerURL;
        QUADABEX.Debug.Log("[PJConfigHandler] ServerAddressRestting, LoginServerURL" + result);

        result = GameServerURL;
        QUADABEX.Debug.Log("[PJConfigHandler] ServerAddressRestting, GameServerURL" + result);

        result = BillingServerURL;
        QUADABEX.Debug.Log("[PJConfigHandler] ServerAddressRestting, BillingServerURL" + result);

        result = CouponServerURL;
        QUADABEX.Debug.Log("[PJConfigHandler] ServerAddressRestting, CouponServerURL" + result);

		result = ReplayServerURL;
		QUADABEX.Debug.Log("[PJConfigHandler] ServerAddressRestting, ReplayServerURL" + result);
    }

    /// <summary>
    /// Lists every mode except LIVE, so LIVE and any unrecognised devMode number return false.
    /// </summary>
    public bool IsCheatOn()
    {
        return
            _configData.devMode == (int)DEV_MODE.QA ||
            _configData.devMode == (int)DEV_MODE.MANUAL ||
            _configData.devMode == (int)DEV_MODE.DEMO ||
            _configData.devMode == (int)DEV_MODE.REVIEW;
    }

    public bool IsQA()
    {
        return _configData.devMode == (int)DEV_MODE.QA;
    }
    
    public bool IsLive()
    {
        return _configData.devMode == (int)DEV_MODE.LIVE;
    }

    /// <summary>
    /// debugMode only counts outside LIVE; in LIVE this is false whatever the flag says.
    /// </summary>
    public bool IsDebug()
    {
        return IsLive() == false && _configData.debugMode == true;
    }

    /// <summary>
    /// IsDebug is false in LIVE, so this works out to IsLive() == false: QA gives true and LIVE
    /// gives false, whatever debugMode is.
    /// </summary>
    public bool IsReporterOn()
    {
        return IsLive() == false || IsDebug() == true;
    }

    /// <summary>
    /// LIVE always uses the IAP module and other modes follow useIAPModule; the expression is the
    /// same as isLive || useIAPModule.
    /// </summary>
    public bool IsIAPModuleOn()
    {
        bool isLive = IsLive();
        return isLive == true || (isLive == false && _configData.useIAPModule == true);
    }

    /// <summary>
    /// Builds "Ver. " plus the app version from PlatformBridge, and adds " QA" only in QA mode.
    /// </summary>
    public string GetVersionStr()
    {
        return "Ver. " + PlatformBridge.GetAppVersion() + (IsQA() == true ? " QA" : string.Empty);
    }

    /// <summary>
    /// The message is not used; the call logs and asks Unity to unload assets nothing references.
    /// </summary>
    public void ReceivedMemoryWarning(string message)
    {
        QUADABEX.Debug.Log("[QUADABEX Config Handler] Low Memory Manager RECEIVED LOW MEMORY WARNING! ");

        Resources.UnloadUnusedAssets();
    }
}
