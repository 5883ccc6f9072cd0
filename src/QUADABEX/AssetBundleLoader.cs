/*
 * Downloads and caches every asset bundle listed in a remote manifest, then serves assets from
 * them by bundle and asset name. LoadAssetBundles stores three callbacks and starts the
 * LoadAssetBundle coroutine. The coroutine waits for the cache and the network, fetches the
 * manifest bundle and sums the size of bundles not yet cached. If that sum is nonzero, it passes
 * the sum and AllowToDownloadBundle to the need-to-download callback and waits. Each bundle is
 * then loaded into _loadedBundleDictionary while AssetBundleDownloadInfo reports progress, after
 * which the table key text is read and the finish callback runs; a failure calls the error
 * callback and stops the coroutine.
 */
using FENNODEX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace QUADABEX
{
    public class AssetBundleLoader : MonoSingleton<AssetBundleLoader>
    {
        /// <summary>
        /// Compared against DateTime tick differences, where one tick is 100 ns, so 30,000,000
        /// ticks means waiting up to 3 seconds for network reachability.
        /// </summary>
        private const long NETWORK_WAIT_TIME = 30000000L;
        private const string MAIN_BUNDLE_NAME = "AssetBundle";
        private const string ASSET_BUNDLE_MANIFEST = "AssetBundleManifest";
        private const string ASSET_BUNDLE_PATH = "Assets/_FENNODEX/BundleResources/";
        private const string ASSET_BUNDLE_TABLE_KEY = "tablekey";
        private const string RESOURCE_TABLE_KEY = "key";
        /// <summary>
        /// Converted to bytes for Caching.maximumAvailableDiskSpace: 200 × 1024 × 1024 =
        /// 209,715,200.
        /// </summary>
        private const int MAX_CACHING_MB = 200;
        private const string HASH_POSTFIX = "?hash=";
        private const string DOWNLOAD_POSTFIX = "_download";

        /// <summary>
        /// A progress snapshot that callers read from outside while only the coroutine writes to
        /// it. The order is the 0-based index of the bundle being fetched, and the progress is that
        /// bundle's downloadProgress from 0 to 1.
        /// </summary>
        public class AssetBundleDownloadInfo
        {
            public bool isDownloadAssetBundle { get { return _isDownloadAssetBundle; } }
            public int totalDownloadAssetBundleCount { get { return _totalDownloadAssetBundleCount; } }
            public int currnetDownloadAssetBundleOrder { get { return _currentDownloadAssetBundleOrder; } }
            public float currentDownloadAssetBundleProgress { get { return _currentDownloadAssetBundleProgress; } }

            private bool _isDownloadAssetBundle;
            private int _totalDownloadAssetBundleCount;
            private int _currentDownloadAssetBundleOrder;
            private float _currentDownloadAssetBundleProgress;

            public void SetDownloadAssetBundle(bool isDownloadAssetBundle_)
            {
                _isDownloadAssetBundle = isDownloadAssetBundle_;
            }
            public void SetTotalDownloadAssetBundleCount(int totalDownloadAssetBundleCount_)
            {
                _totalDownloadAssetBundleCount = totalDownloadAssetBundleCount_;
            }
            public void SetCurrentDownloadAssetBundleOrder(int currentDownloadAssetBundleOrder_)
            {
                _currentDownloadAssetBundleOrder = currentDownloadAssetBundleOrder_;
            }
            public void SetCurrentDownloadAssetBundleProgress(float currentDownloadAssetBundleProgress_)
            {
                _currentDownloadAssetBundleProgress = currentDownloadAssetBundleProgress_;
            }
        }

        private System.Action _bundleLoadFinishAction;
        private System.Action _bundleDownloadErrorAction;
        /// <summary>
        /// Receives the byte total still to download and a continuation; the coroutine stays paused
        /// until that continuation, AllowToDownloadBundle, is invoked.
        /// </summary>
        private System.Action<UInt64, System.Action> _bundleNeedToDownloadAction;
        /// <summary>
        /// Maps each bundle name to its loaded bundle. Entries are stored only after a non-null
        /// download and stay until ClearLoadedAssetBundle.
        /// </summary>
        private Dictionary<string, AssetBundle> _loadedBundleDictionary = new Dictionary<string, AssetBundle>();
        private bool _isAllowToDownloadBundle = false;
        private string _currentAssetBundleTableKey = string.Empty;
        private AssetBundleDownloadInfo _assetBundleDownloadInfo = new AssetBundleDownloadInfo();

        public string currentAssetBundleTableKey { get { return _currentAssetBundleTableKey; } }
        public int loadedBundleCount { get { return _loadedBundleDictionary.Count; } }
        public AssetBundleDownloadInfo assetBundleDownloadInfo { get { return _assetBundleDownloadInfo; } }

        /// <summary>
        /// A null callback is accepted with only a warning, because the coroutine checks each
        /// callback for null before calling it.
        /// </summary>
        public void SetBundleLoadFinishAction(System.Action bundleLoadFinishAction)
        {
            if (null == bundleLoadFinishAction)
            {
                QUADABEX.Debug.LogWarning("[AssetBundleLoader] SetBundleLoadFinishAction, bundleLoadFinishAction is null");
            }
            _bundleLoadFinishAction = bundleLoadFinishAction;
        }

        public void SetBundleDownloadErrorAction(System.Action bundleDownloadErrorAction)
        {
            if (null == bundleDownloadErrorAction)
            {
                QUADABEX.Debug.LogWarning("[AssetBundleLoader] SetBundleDownloadErrorAction, bundleDownloadErrorAction is null");
            }
            _bundleDownloadErrorAction = bundleDownloadErrorAction;
        }

        public void SetBundleNeedToDownloadAction(Action<ulong, Action> bundleNeedToDownloadAction)
        {
            if (null == bundleNeedToDownloadAction)
            {
                QUADABEX.Debug.LogWarning("[AssetBundleLoader] SetBundleNeedToDownloadAction, bundleNeedToDownloadAction is null");
            }

            _bundleNeedToDownloadAction = bundleNeedToDownloadAction;
        }

        private void AllowToDownloadBundle()
        {
            _isAllowToDownloadBundle = true;
        }

        private IEnumerator LoadAssetBundle(string assetBundleURL)
        {
            Debug.Log("[AssetBundleLoader] LoadAssetBundle, Wait for caching system ready.");
            while (!Caching.ready)
            {
                yield return null;
            }

            Debug.Log("[AssetBundleLoader] LoadAssetBundle, Caching system is ready.");

            // Cast to long first so the byte count is computed in 64-bit arithmetic.
            Caching.maximumAvailableDiskSpace = (long)MAX_CACHING_MB * 1024L * 1024L;
            // Reset for this run so a flag left true by an earlier run cannot skip the download
            // approval.
            _isAllowToDownloadBundle = false;
            _assetBundleDownloadInfo.SetDownloadAssetBundle(false);

            WaitForSeconds waitNetworkCheckDelay = YieldUtil.GetWaitForSeconds(0.1f);
            DateTime networkCheckStartTime = DateTime.UtcNow;
            // Checked every 0.1 s. After more than 3 s without reachability, the error callback
            // fires and the coroutine ends.
            while (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if ((DateTime.UtcNow - networkCheckStartTime).Ticks > NETWORK_WAIT_TIME)
                {
                    if (null != _bundleDownloadErrorAction)
                    {
                        _bundleDownloadErrorAction();
                    }
                    yield break;
                }
                yield return waitNetworkCheckDelay;
            }

            Debug.Log("[AssetBundleLoader] LoadAssetBundle, assetBundleURL= " + assetBundleURL);
            string bundleManifestURL = assetBundleURL + MAIN_BUNDLE_NAME;
            DownloadHandlerAssetBundle tempDownloadHandlerAssetBundle = null;
            AssetBundle manifestBundle = null;
            AssetBundleManifest assetBundleManifest = null;
            var currentTime = DateTime.UtcNow;
            // Built from the current UTC hour, minute, second and millisecond, so the "?hash="
            // query differs between runs; the same value is reused for every URL within one run.
            var downloadHash = new Hash128(
                (uint)currentTime.Hour,
                (uint)currentTime.Minute,
                (uint)currentTime.Second,
                (uint)currentTime.Millisecond);
            var downloadHashPostfix = HASH_POSTFIX + downloadHash;

            // The second argument is the CRC, and 0 disables the CRC check for the manifest
            // bundle.
            using (var webRequest = UnityWebRequest.GetAssetBundle(bundleManifestURL + downloadHashPostfix, 0))
            {
                yield return webRequest.Send();
                if (webRequest.isError)
                {
                    Debug.LogError("[AssetBundleLoader] LoadAssetBundle, webRequest Error = " + webRequest.error);
                    if (null != _bundleDownloadErrorAction)
                    {
                        _bundleDownloadErrorAction();
                    }
                    yield break;
                }
                tempDownloadHandlerAssetBundle = (webRequest.downloadHandler as DownloadHandlerAssetBundle);
                manifestBundle = tempDownloadHandlerAssetBundle.assetBundle;
                if (null == manifestBundle)
                {
                    Debug.LogError("[AssetBundleLoader] LoadAssetBundle, AssetBundleManifest is null");
                    if (null != _bundleDownloadErrorAction)
                    {
                        _bundleDownloadErrorAction();
                    }
                    yield break;
                }

                // The manifest bundle stays loaded until the end of the run; every error path
                // after this point unloads it with Unload(true).
                assetBundleManifest = manifestBundle.LoadAsset<AssetBundleManifest>(ASSET_BUNDLE_MANIFEST);
            }

            var stringBuilder = new StringBuilder();
            string[] allAssetBundles = assetBundleManifest.GetAllAssetBundles();
            string tempBundleName = string.Empty;
            string tempBundleURL = string.Empty;
            Hash128 tempHash = new Hash128();
            ulong needToDownloadBundleFileSize = 0UL;

            for (int i = 0; i < allAssetBundles.Length; i++)
            {
                // 캐쉬에 존재하지 않으면 Range 헤더를 사용하여 번들파일의 크기를 구함
                tempBundleName = allAssetBundles[i];
                tempHash = assetBundleManifest.GetAssetBundleHash(tempBundleName);

                // Only bundles whose name and manifest hash are not in the cache are measured, so
                // a cached version adds nothing to the total.
                if (!Caching.IsVersionCached(tempBundleName, tempHash))
                {
                    stringBuilder.Remove(0, stringBuilder.Length);
                    stringBuilder.Append(assetBundleURL);
                    stringBuilder.Append(tempBundleName);
                    stringBuilder.Append(downloadHashPostfix);
                    tempBundleURL = stringBuilder.ToString();
                    using (var webRequest = UnityWebRequest.Get(tempBundleURL))
                    {
                        // Requests only bytes 0 and 1; the server's Content-Range reply carries
                        // the full file size after the slash.
                        webRequest.SetRequestHeader("Range", "bytes= 0-1");
                        // Send is not yielded on here; the loop below checks isDone once per frame
                        // instead.
                        webRequest.Send();
                        while (!webRequest.isDone)
                        {
                            yield return null;
                        }
                        if (webRequest.isError)
                        {
                            Debug.LogError("[AssetBundleLoader] LoadAssetBundle, Get file size webRequestHead Error = " + webRequest.error );
                            manifestBundle.Unload(true);
                            if (null != _bundleDownloadErrorAction)
                            {
                                _bundleDownloadErrorAction();
                            }
                            yield break;
                        }

                        #region Caution

                        // Range원격 파일 서버(예를 들면 웹 서버) 다운로드 패킷 크기 범위. 웹 응답에 포함된 Range Header 가 바이트 범위. 
                        // ex) 전체 파일 용량이 4096Bytes 일경우 요청했던 바이트 범위가 0-1 이기 때문에 응답이 아래와 같이 온다. 
                        // CONTENT-RANGE = bytes 0-1/4096 
                        // 따라서 아래 코드를 구현하여 원격 파일의 크기를 알아낸다.

                        #endregion

                        string contentRange = webRequest.GetResponseHeader("CONTENT-RANGE");
                        // A missing header becomes an empty string, which splits into one piece
                        // and fails the length check; "bytes 0-1/52000" splits into "bytes 0-1"
                        // and "52000".
                        string[] fileSizeStringArray = (contentRange ?? string.Empty).Split('/');
                        if (2 != fileSizeStringArray.Length)
                        {
                            Debug.LogError("[AssetBundleLoader] LoadAssetBundle, Can't split CONTENT-RANGE. CONTENT-RANGE= " + contentRange);
                            manifestBundle.Unload(true);
                            if (null != _bundleDownloadErrorAction)
                            {
                                _bundleDownloadErrorAction();
                            }
                            yield break;
                        }
                        string fileSizeString = fileSizeStringArray[1];
                        UInt64 fileSize = 0UL;
                        // Size text that is not a number, such as the "*" HTTP allows for an
                        // unknown length, fails TryParse and ends the whole load.
                        if (!UInt64.TryParse(fileSizeString, out fileSize))
                        {
                            Debug.LogError("[AssetBundleLoader] LoadAssetBundle, Can't parse fileSizeString to ulong. fileSizeString= " + fileSizeString);
                            manifestBundle.Unload(true);
                            if (null != _bundleDownloadErrorAction)
                            {
                                _bundleDownloadErrorAction();
                            }
                            yield break;
                        }

                        // Keeps a running total in bytes; for example, two uncached bundles of
                        // 52,000 and 8,000 bytes give 60,000.
                        needToDownloadBundleFileSize += fileSize;

                        Debug.Log("[AssetBundleLoader] LoadAssetBundle, Can't find caching assetBundle. url= " + tempBundleURL + ", fileSize= " + fileSize);
                    }
                }
            }

            // When there is nothing to download, the callback is skipped and the coroutine
            // continues at once; otherwise it waits until AllowToDownloadBundle sets the flag.
            if (needToDownloadBundleFileSize == 0UL)
            {
                _isAllowToDownloadBundle = true;
            }
            else if (null != _bundleNeedToDownloadAction)
            {
                _bundleNeedToDownloadAction(needToDownloadBundleFileSize, AllowToDownloadBundle);
            }

            while (!_isAllowToDownloadBundle)
            {
                yield return null;
            }

            _assetBundleDownloadInfo.SetDownloadAssetBundle(true);
            _assetBundleDownloadInfo.SetTotalDownloadAssetBundleCount(allAssetBundles.Length);

            AssetBundle tempAssetBundle = null;
            // Every bundle in the manifest is requested, cached or not; passing the manifest hash
            // lets Unity load a cached version instead of downloading it again.
            for (int i = 0; i < allAssetBundles.Length; i++)
            {
                tempBundleName = allAssetBundles[i];
                stringBuilder.Remove(0, stringBuilder.Length);
                stringBuilder.Append(assetBundleURL);
                stringBuilder.Append(tempBundleName);
                stringBuilder.Append(downloadHashPostfix);
                // The suffix goes after the hash query, so URLs take the form assetBundleURL +
                // name + "?hash=" + hash + "_download".
                stringBuilder.Append(DOWNLOAD_POSTFIX);
                tempBundleURL = stringBuilder.ToString();
                tempHash = assetBundleManifest.GetAssetBundleHash(tempBundleName);
                _assetBundleDownloadInfo.SetCurrentDownloadAssetBundleOrder(i);
                using (var webRequest = UnityWebRequest.GetAssetBundle(tempBundleURL, tempHash, 0))
                {
                    webRequest.Send();
                    while (!webRequest.isDone)
                    {
                        // Updated only while the request is still running, so the last stored
                        // value can be below 1.
                        _assetBundleDownloadInfo.SetCurrentDownloadAssetBundleProgress(webRequest.downloadProgress);
                        yield return null;
                    }
                    if (webRequest.isError)
                    {
                        Debug.LogError("[AssetBundleLoader] LoadAssetBundle, Download Asset Bundle webRequest Error = " + webRequest.error);
                        manifestBundle.Unload(true);
                        if (null != _bundleDownloadErrorAction)
                        {
                            _bundleDownloadErrorAction();
                        }
                        yield break;
                    }
                    tempDownloadHandlerAssetBundle = (webRequest.downloadHandler as DownloadHandlerAssetBundle);
                    tempAssetBundle = tempDownloadHandlerAssetBundle.assetBundle;

                    if (null == tempAssetBundle)
                    {
                        Debug.LogError("[AssetBundleLoader] LoadAssetBundle, Download Asset Bundle is null");
                        manifestBundle.Unload(true);
                        if (null != _bundleDownloadErrorAction)
                        {
                            _bundleDownloadErrorAction();
                        }
                        yield break;
                    }

                    // Keeps one entry per name; when a name repeats, the last loaded bundle
                    // replaces the earlier one in the dictionary.
                    if (!_loadedBundleDictionary.ContainsKey(tempBundleName))
                    {
                        _loadedBundleDictionary.Add(tempBundleName, null);
                    }
                    _loadedBundleDictionary[tempBundleName] = tempAssetBundle;
                }
            }

            // Unload(true) also frees the manifest asset that was loaded from this bundle.
            manifestBundle.Unload(true);

            _assetBundleDownloadInfo.SetDownloadAssetBundle(false);

            // Runs before the finish callback, so currentAssetBundleTableKey is already set when
            // that callback runs.
            SetAssetBundleTableKeyData();

            if (null != _bundleLoadFinishAction)
            {
                _bundleLoadFinishAction();
            }
        }

        /// <summary>
        /// Logs an error and returns null when the bundle name is not loaded or the bundle lacks
        /// the asset name; otherwise it loads the asset as T.
        /// </summary>
        public T GetAssetBundleResource<T>(string bundleName, string resourceName) where T : UnityEngine.Object
        {
            if (!_loadedBundleDictionary.ContainsKey(bundleName))
            {
                Debug.LogError("[AssetBundleLoader] GetAssetBundleResource, _loadedBundleDictionary not contain bundle. bundleName= " + bundleName);
                return null;
            }

            AssetBundle bundle = _loadedBundleDictionary[bundleName];
            if (!bundle.Contains(resourceName))
            {
                Debug.LogError("[AssetBundleLoader] GetAssetBundleResource, _loadedBundleDictionary not contain resource. bundleName= " + bundleName + " resourceName= " + resourceName);
                return null;
            }

            return bundle.LoadAsset<T>(resourceName);
        }

        /// <summary>
        /// Unload(true) also destroys objects already loaded from each bundle, so assets returned
        /// earlier by GetAssetBundleResource stop being valid.
        /// </summary>
        public void ClearLoadedAssetBundle()
        {
            Debug.Log("[AssetBundleLoader] ClearLoadedAssetBundle");
            IDictionaryEnumerator dictionaryEnumerator = _loadedBundleDictionary.GetEnumerator();
            AssetBundle tempAssetBundle = null;
            while (dictionaryEnumerator.MoveNext())
            {
                tempAssetBundle = dictionaryEnumerator.Value as AssetBundle;
                if (null != tempAssetBundle)
                {
                    tempAssetBundle.Unload(true);
                }
            }
            _loadedBundleDictionary.Clear();
        }

        /// <summary>
        /// Previously loaded bundles are unloaded first. The coroutine is started by its method
        /// name, so renaming LoadAssetBundle means changing this string too. assetBundleURL is
        /// joined directly to each bundle name, so it needs its own trailing separator.
        /// </summary>
        public void LoadAssetBundles(System.Action bundleLoadFinishAction, System.Action bundleDownloadErrorAction, System.Action<UInt64, Action> bundleNeedToDownloadAction, string assetBundleURL = "")
        {
            if (0 < _loadedBundleDictionary.Count)
            {
                ClearLoadedAssetBundle();
            }
            SetBundleLoadFinishAction(bundleLoadFinishAction);
            SetBundleDownloadErrorAction(bundleDownloadErrorAction);
            SetBundleNeedToDownloadAction(bundleNeedToDownloadAction);
            StartCoroutine("LoadAssetBundle", assetBundleURL);
        }

        #region Download AssetBundle Table Key

        /// <summary>
        /// Reads the text asset "key" from bundle "tablekey"; if either is absent, the key is set
        /// to empty instead of keeping an earlier run's value.
        /// </summary>
        private void SetAssetBundleTableKeyData()
        {
            TextAsset tableKeyTextAsset = GetAssetBundleResource<TextAsset>(ASSET_BUNDLE_TABLE_KEY, RESOURCE_TABLE_KEY);
            if (null == tableKeyTextAsset)
            {
                _currentAssetBundleTableKey = string.Empty;
                return;
            }
            _currentAssetBundleTableKey = tableKeyTextAsset.text;
        }
        #endregion

        /// <summary>
        /// Unloads all bundles before the base singleton's teardown runs.
        /// </summary>
        protected override void OnDestroy()
        {
            ClearLoadedAssetBundle();
            base.OnDestroy();
        }
    }
}
