/*
 * Coupon request handler on HTTPHandlerBase that targets the coupon server and replaces the base
 * response handling. When a WWW finishes, it unblocks the loading UI and gunzips the body if a
 * gzip header value is present. It then AES-decrypts the body, parses the JSON into an
 * HTTPResponse and reads its Err code. Only Err 0 reaches the caller's callback, which gets the
 * response's Res entry.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using BestHTTP.Decompression.Zlib;

namespace QUADABEX
{
    public sealed class CouponHTTPHandler_Clone : HTTPHandlerBase
    {
        protected override void OnInitialize()
        {
            ResetCurrentRequestInfo();
        }

        protected override string GetServerUrl()
        {
            return PJConfigHandler.instance.CouponServerURL;
        }

        protected override IEnumerator WaitForRequest(WWW www, CallbackOnComplete callbackOnComplete, bool isRetry, params object[] param)
        {
            yield return www;

            Debug.Log("Finished Request = " + callbackOnComplete.Method.Name);
            GlobalUIEventBlocker.instance.SetEventBlocker(false, EventBlockType.Loading);

            Debug.Log("www.error = " + www.error);

            if (string.IsNullOrEmpty(www.error))
            {
                string newText = www.text;

                if (www.responseHeaders.ContainsValue("gzip"))
                {
                    GZipStream stream = new GZipStream(new MemoryStream(www.bytes), CompressionMode.Decompress);
                    newText = StreamToString(stream);
                }

                string plainText;
                HTTPResponse res;
                try
                {
                    plainText = AES.AESDecrypt128(newText, null);
                    res = new HTTPResponse(JsonFx.Json.JsonReader.Deserialize(plainText));
                }
                catch (System.Exception exception)
                {
                    // A decrypt or parse failure resets the request info and ends without calling
                    // the callback.
                    Debug.LogErrorWithAdditionalData("[CouponHTTPHandler] WaitForRequest, Response Decode Error= ", exception.Message);
                    ResetCurrentRequestInfo();
                    yield break;
                }

                PJCouponError.CODE errorCode = (PJCouponError.CODE)res.DecodeInt("Err");
                Debug.LogWarning("CouponHttp errorCode : " + errorCode);

                // The reset runs before ProcessResponse, so the request info is already cleared
                // while the callback runs.
                if (errorCode == 0)
                {
                    Debug.Log("<color=#9999FF>[WWW OK]</color> " + plainText);
                    ResetCurrentRequestInfo();
                    ProcessResponse(res, callbackOnComplete, param);
                }
                else
                {
                    Debug.Log("[WWW DGW Error] Code: " + errorCode);

                    // UNHANDLED resets and stops here. Any other non-zero code falls through to
                    // the reset at the end, also without a callback.
                    if (errorCode == PJCouponError.CODE.UNHANDLED)
                    {
                        ResetCurrentRequestInfo();
                        yield break;
                    }
                }
            }
            else
            {
                Debug.Log("[WWW Unhandled Error] " + www.error );

                // These connection failures end the coroutine without resetting the request info;
                // every other WWW error reaches the final reset.
                if (www.error == "couldn't connect to host" || www.error.Contains("ENETUNREACH") || www.error.Contains("UnknownHostException"))
                {
                    yield break;
                }
            }

            ResetCurrentRequestInfo();
        }

        /// <summary>
        /// Passes only the Res value of the decoded dictionary to the callback, together with the
        /// original param array.
        /// </summary>
        protected override void ProcessResponse(HTTPResponse res,CallbackOnComplete callbackOnComplete, params object[] param)
        {
            var dicRes = res.DecodeDic();
            callbackOnComplete(dicRes["Res"], param);            
        }

    }

}
