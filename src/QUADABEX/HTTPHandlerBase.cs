/*
 * Base MonoBehaviour that sends JSON POST requests through Unity's WWW, one at a time, and turns
 * replies into HTTPResponse objects or error popups. Subclasses supply the server URL and an init
 * step that Awake runs. SendRequest stores the request, callback and parameters in shared fields,
 * blocks the UI and starts WaitForRequest. WaitForRequest polls until the reply arrives or time
 * runs out, then decompresses and optionally decrypts the body and passes the parsed result to
 * ProcessResponse. Error popups offer RetryCurrentRequest, which resends the stored request, or
 * ChangeToLoginScene. For this reason the timeout and connection-error branches exit without
 * resetting the stored fields.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using BestHTTP.Decompression.Zlib;

namespace QUADABEX
{
    public abstract class HTTPHandlerBase : MonoBehaviour
    {
        /// <summary>
        /// Passed when the PoorNetwork blocker is set at send and again when it is cleared after
        /// the reply, so the two calls pair up.
        /// </summary>
        private const int HTTP_BLOCK_KEY = 8819;

        public delegate void CallbackOnComplete(HTTPResponse res, params object[] param);

        protected bool _useEncrypted;
        protected bool _useCompression = true;
        protected float _maxWaitTime = 10.0f;
        protected float _maxWaitTimeRetry = 7.0f;
        protected float _maxWaitingProgressAppearTime = 3.0f;
        /// <summary>
        /// Guards against overlapping sends. The _current* fields below keep the last request so a
        /// popup button can resend it.
        /// </summary>
        protected bool _isWaitingForResponse = false;
        protected HTTPRequest _currentRequest = null;
        protected object[] _currentRequestParameter = null;
        protected CallbackOnComplete _currentCompletCallback = null;

        protected abstract void OnInitialize();
        protected abstract string GetServerUrl();



        #region InitFunc

        private void Awake()
        {
            OnInitialize();
        }

        #endregion

        public WWW SendRequest(HTTPRequest req, CallbackOnComplete callbackOnComplete, params object[] param)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                // 인터넷 연결이 되어있지 않으면..
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableUIString.GetUIString(734), string.Empty, null, string.Empty, null);
                return null;
            }

            if (_isWaitingForResponse == true)
            {
                Debug.LogError("[HTTPHandlerBase] Already requesting for=" + _currentCompletCallback.Method + " RequestCallback failed!=" + callbackOnComplete.Method);
                return null;
            }

            // Encoded on every send, so a retry writes the version into the same request object
            // again.
            req.EncodeStr("GameVersion", PlatformBridge.GetAppVersion());
            // Only the retry path reaches this point with _currentRequest still set: a timeout or
            // connection-error popup kept it, and ResetCurrentRequestInfo nulls it everywhere
            // else. The flag therefore arrives in WaitForRequest as isRetry and selects the
            // shorter timings.
            bool isBattleThreadRequest = _currentRequest != null;
            _isWaitingForResponse = true;
            _currentRequest = req;
            Debug.LogWarning("_currentRequest : " + _currentRequest);
            _currentCompletCallback = callbackOnComplete;
            _currentRequestParameter = param;

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-type", "application/json");
            if (_useCompression)
            {
                headers.Add("accept-encoding", "gzip");
            }

            string serverUrl = GetServerUrl();
            // Body pipeline: params to JSON, optionally AES-encrypted, then UTF-8 bytes posted to
            // serverUrl + req.Type. WaitForRequest reverses this by decompressing and then
            // decrypting.
            string contentString = JsonFx.Json.JsonWriter.Serialize(req.Params);
            if (_useEncrypted)
            {
                contentString = AES.AESEncrypt128(contentString, null);
            }

            WWW www = new WWW(serverUrl + req.Type, UTF8Encoding.UTF8.GetBytes(contentString), headers);

            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true, EventBlockType.PoorNetwork, HTTP_BLOCK_KEY);
            StartCoroutine(WaitForRequest(www, callbackOnComplete, isBattleThreadRequest, param));

            Debug.Log("[HTTPHandlerBase] Sending Request!=" + callbackOnComplete.Method.Name);
            return www;
        }

        protected virtual IEnumerator WaitForRequest(WWW www, CallbackOnComplete callbackOnComplete, bool isRetry, params object[] param)
        {
            // Example: a first send waits 10 s, and the Loading blocker appears after 3 s. A retry
            // waits 7 s, and the blocker appears after about 0.1 s.
            float waitTime = isRetry == true ? _maxWaitTimeRetry : _maxWaitTime;
            float waitingProgressAppearingTime = isRetry == true ? 0.1f : _maxWaitingProgressAppearTime;
            bool showProgressImage = false;
            while (www.isDone == false)
            {
                waitTime -= Time.deltaTime;

                // The countdown only decreases in the else branch, so the blocker shows on the
                // frame after it first drops below zero.
                if (waitingProgressAppearingTime < 0.0f && showProgressImage == false)
                {
                    showProgressImage = true;
                    MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(true, EventBlockType.Loading);
                }
                else
                {
                    waitingProgressAppearingTime -= Time.deltaTime;
                }

                // On timeout the stored request is left in place. The popup's first button calls
                // RetryCurrentRequest and the second calls RetryCurrentRequestCancel.
                if (waitTime < 0.0f)
                {
                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(405), TableUIString.GetUIString(735), TableUIString.GetUIString(311), RetryCurrentRequest, TableUIString.GetUIString(312), RetryCurrentRequestCancel);
                    yield break;
                }

                yield return null;
            }

            yield return null;

            // Everything needed is copied out before Dispose, so nothing reads the WWW afterwards.
            Dictionary<string, string> wwwResponseHeaderDictioanry = www.responseHeaders;
            byte[] wwwByteArray = www.bytes;
            string wwwErrorText = www.error;
            string wwwContentText = www.text;

            www.Dispose();

            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, EventBlockType.None, HTTP_BLOCK_KEY);

            Debug.Log("[HTTPHandlerBase] Finished Request!=" + callbackOnComplete.Method.Name);

            if (string.IsNullOrEmpty(wwwErrorText) == true)
            {
                string unzippedText = wwwContentText;
                if (wwwResponseHeaderDictioanry.ContainsValue("gzip"))
                {
                    using (MemoryStream ms = new MemoryStream(wwwByteArray))
                    {
                        GZipStream gzip = new GZipStream(ms, CompressionMode.Decompress);
                        unzippedText = StreamToString(gzip);
                    }
                }

                HTTPResponse response;
                try
                {
                    if (_useEncrypted)
                    {
                        unzippedText = AES.AESDecrypt128(unzippedText, null);
                    }

                    // If decryption or JSON parsing fails, the state is reset and the coroutine
                    // ends. No callback runs and no popup opens.
                    response = new HTTPResponse(JsonFx.Json.JsonReader.Deserialize(unzippedText));
                }
                catch (Exception exception)
                {
                    Debug.LogErrorWithAdditionalData("[HTTPHandlerBase] WaitForRequest, Response Decode Error= ", exception.Message);
                    ResetCurrentRequestInfo();
                    yield break;
                }
                Debug.Log("<color=#9999FF>[HTTPHandlerBase] WWW OK= </color> " + unzippedText);

                // When a SET-COOKIE header key is present, the callback is not invoked. The state
                // is still reset at the end of the method.
                if (wwwResponseHeaderDictioanry.ContainsKey("SET-COOKIE") == false)
                {
                    // Resetting before the callback lets the callback start a new SendRequest
                    // without it being rejected as overlapping.
                    ResetCurrentRequestInfo();
                    ProcessResponse(response, callbackOnComplete, param);
                }
            }
            else
            {
                Debug.LogWarning("[HTTPHandlerBase] WWW Unhandled Error= " + wwwErrorText);
                Debug.LogWarning("[HTTPHandlerBase] Error text= " + wwwContentText);

                // Connection loss on either platform offers retry or a return to login, and keeps
                // the stored request for the retry.
                if (string.Compare(wwwErrorText, "couldn't connect to host") == 0
                    || wwwErrorText.Contains("ENETUNREACH") // 인터넷 연결 에러(아이폰으로 연결 끊었을 경우)
                    || wwwErrorText.Contains("UnknownHostException")) // 안드로이드 연결 끊었을 경우
                {
                    GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(405), TableUIString.GetUIString(735), string.Empty, RetryCurrentRequest, string.Empty, ChangeToLoginScene);
                    yield break;
                }
                else
                {
                    // An error with no body leaves nothing to parse, so it falls back to the same
                    // retry-or-login popup.
                    if (string.IsNullOrEmpty(wwwContentText) == true)
                    {
                        GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(405), TableUIString.GetUIString(735), string.Empty, RetryCurrentRequest, string.Empty, ChangeToLoginScene);
                        yield break;
                    }
                }

                // try to process the reponse json
                try
                {
                    // Any other error is expected to carry a JSON body with an integer "code",
                    // which is mapped to a localized message.
                    HTTPResponse errorInformation = new HTTPResponse(JsonFx.Json.JsonReader.Deserialize(wwwContentText));
                    int errorCode = errorInformation.DecodeInt("code");
                    string errorMessage = TableMainServerError.GetMessage(errorCode);

                    // Session-type errors force login after confirmation. DifferentCardTableNo
                    // refreshes the shop if it is the open view. Authentication and maintenance
                    // errors send the user to login. Any other code only shows its message.
                    switch ((MainServerErrorCode)errorCode)
                    {
                        case MainServerErrorCode.KeyExpired:
                        case MainServerErrorCode.ContentsOff:
                        case MainServerErrorCode.DuplicateLogin:
                            {
                                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.YesNo, TableUIString.GetUIString(405), errorMessage, TableUIString.GetUIString(311), ChangeToLoginScene, string.Empty, null);
                            }
                            break;
                        case MainServerErrorCode.DifferentCardTableNo:
                            {
                                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), TableUIString.GetUIString(651), TableUIString.GetUIString(652), ()=>
                                    {
                                        if (ContentsUIBase.currentView.viewNo == UIViewNo.kShopView)
                                        {
                                            ContentsUIBase.GetView<FENNODEX.ShopView>(UIViewNo.kShopView).UpdateShop();
                                        }
                                    } , string.Empty, null);
                            }
                            break;
                        case MainServerErrorCode.TimeToRefresh:
                            {
                                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), errorMessage, TableUIString.GetUIString(1011), ChangeToLoginScene, string.Empty, null);
                            }
                            break;
                        case MainServerErrorCode.HashKeyRequired:
                        case MainServerErrorCode.DifferentHashKey:
                        case MainServerErrorCode.GoogleAuthCodeRequired:
                        case MainServerErrorCode.GoogleAuthFailed:
                        case MainServerErrorCode.AppleGameCenterIDRequired:
                        case MainServerErrorCode.AppleGameCenterAuthFailed:
                        case MainServerErrorCode.IsntGuestUser:
                            {
                                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(404), errorMessage, string.Empty, ChangeToLoginScene, string.Empty, null);
                            }
                            break;
                        case MainServerErrorCode.ServerInMaintenanceMode:
                            {
                                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(404), errorMessage, string.Empty, ChangeToLoginScene, string.Empty, null);
                            }
                            break;
                        default:
                            {
                                GSingleton<GlobalMessagePopup>.instance.OpenPopup(GlobalMessagePopup.PopupType.Yes, TableUIString.GetUIString(405), errorMessage, TableUIString.GetUIString(311), null, string.Empty, null);
                            }
                            break;
                    }
                }
                catch (Exception exception)
                {
                    // No Json decode
                    Debug.LogErrorWithAdditionalData("[HTTPHandlerBase] WaitForRequest, Json Parse Error= ", exception.Message);
                }
            }

            // Reached after the success, cookie and server-error paths. From here a retry button
            // finds _currentRequest null and cancels instead.
            ResetCurrentRequestInfo();
        }

        private void ChangeToLoginScene()
        {
            // Cancelling first clears the stored request and blockers before the scene change.
            RetryCurrentRequestCancel();
            MonoSingleton<BackButton>.instance.CloseAllOpenView();
            SceneChanger.ChangeScene(SceneList.Login, true);
        }

        protected virtual void ProcessResponse(HTTPResponse res, CallbackOnComplete callbackOnComplete, params object[] param)
        {
            // Default hook: hands the parsed response and the original parameters straight to the
            // caller's callback.
            callbackOnComplete(res, param);
        }

        // Info Reset
        protected void ResetCurrentRequestInfo()
        {
            _isWaitingForResponse = false;
            _currentRequest = null;
            Debug.LogWarning("_currentRequest : " + _currentRequest);
            _currentCompletCallback = null;
            _currentRequestParameter = null;
        }

        // Retry
        protected void RetryCurrentRequest()
        {
            // Covers a retry button pressed after the state was already reset. In that case it
            // falls back to cancelling.
            if (_currentRequest == null)
            {
                Debug.LogError("[HTTPHandlerBase] RetryCurrentRequest, _currentRequest is null");
                RetryCurrentRequestCancel();
                return;
            }
            // Clearing only this flag lets SendRequest's overlap guard pass. _currentRequest stays
            // set, so the resend uses the retry timings.
            _isWaitingForResponse = false;
            SendRequest(_currentRequest, _currentCompletCallback, _currentRequestParameter);
        }
        protected void RetryCurrentRequestCancel()
        {
            ResetCurrentRequestInfo();
            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(false, EventBlockType.None);
        }
        protected string StreamToString(Stream stream)
        {
            string content = string.Empty;
            // Disposing the reader also closes the stream it wraps, here the GZipStream.
            using (StreamReader sReader = new StreamReader(stream))
            {
                content = sReader.ReadToEnd();
            }
            return content;
        }
    }
}
