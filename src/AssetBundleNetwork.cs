/*
 * Sends a single form POST to an asset bundle server and hands the reply, parsed as JSON, to a
 * callback. Request packs a command name and key/value pairs into one binary payload with
 * BinaryWriter, starts the upload and stores the callback. UpdateRequestStatus polls that same
 * request until it finishes, then either logs the failure or builds an HTTPResponse for the
 * callback, and finally releases the request. Both methods share the static _unityWebRequest, so
 * only one request can be pending at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// AssetBundle Download 등 Unity에서 제공되는 HTTP Module을 사용한 Network.
/// </summary>
public class AssetBundleNetwork
{
    private const string DATA_PREFIX    = "BundleNetwork";
    private const string BINARY_DATA    = "BinaryData";
    private const string END_MARK       = "/";

    private static System.Action<HTTPResponse> _responseAction;

    #region Method Public

    /// <summary>
    /// Returns true from a Request call until UpdateRequestStatus has seen completion and cleared
    /// the field.
    /// </summary>
    public static bool IsWaitResponse()
    {
        return _unityWebRequest != null;
    }

    /// <summary>
    /// AssetBundleServer로 요청 전송.
    /// </summary>
    /// <param name="serverURL"> AssetBundleSever 주소 </param>
    /// <param name="requestType"> 커맨드 </param>
    /// <param name="dataDictionary"> 전송할 데이터 </param>
    /// <param name="responseAction"> 응답 시 실행할 메서드 </param>
    public static void Request(string serverURL, string requestType, Dictionary<string, object> dataDictionary, Action<HTTPResponse> responseAction = null)
    {
        // A second call while one is pending sends nothing and drops its callback.
        if (_unityWebRequest != null)
        {
            Debug.LogWarning("[AssetBundleNetwork] Request, Alreay request something. Please Wait.");
            return;
        }

        List<IMultipartFormSection> formSections = new List<IMultipartFormSection>();

        using (MemoryStream memoryStream = new MemoryStream())
        {
            // BinaryWriter.Write(string) puts a length prefix before the UTF-8 bytes, so every
            // field, including each "/" separator, arrives length-prefixed rather than as plain
            // text.
            BinaryWriter writer = new BinaryWriter(memoryStream);

            // package 시작.
            writer.Write(DATA_PREFIX);
            writer.Write(END_MARK);

            // 패킷의 타입 작성.
            writer.Write(requestType);
            writer.Write(END_MARK);

            if (dataDictionary != null)
            {
                System.Collections.IDictionaryEnumerator iEnumerator = dataDictionary.GetEnumerator();
                string key  = string.Empty;
                object value = null;

                while (iEnumerator.MoveNext())
                {
                    key     = iEnumerator.Key.ToString();
                    value   = iEnumerator.Value;

                    writer.Write(key);
                    writer.Write(END_MARK);

                    // A byte array is written as the marker, a separator, its length as a decimal
                    // string, a separator and then the raw bytes with no prefix. For example, a
                    // 3-byte array gives "BinaryData", "/", "3", "/" and then the 3 bytes.
                    if(value.GetType() == typeof(byte[]))
                    {
                        writer.Write(BINARY_DATA);
                        writer.Write(END_MARK);
                        byte[] byteValue = (byte[])value;
                        writer.Write(byteValue.Length.ToString());
                        writer.Write(END_MARK);
                        writer.Write(byteValue);
                    }
                    else
                    {
                        // Any other value goes through ToString, so the receiver gets text only
                        // and no type information.
                        writer.Write(value.ToString());
                    }
                    
                    writer.Write(END_MARK);
                }
            }

            // The whole payload is sent as one unnamed form section. ToArray runs here, while the
            // stream is still open inside the using block.
            formSections.Add(new MultipartFormDataSection(memoryStream.ToArray()));
        }
                
        _unityWebRequest = UnityWebRequest.Post(serverURL, formSections);
        _unityWebRequest.Send();
        // UpdateRequestStatus reads this callback once the request completes.
        _responseAction = responseAction;
    }


    #endregion

    #region Method Private

    /// <summary>
    /// 요청에 대한 Response와 에러를 검증.
    /// </summary>
    private static void UpdateRequestStatus()
    {
        // Returns without changes until the request is done, so the method can be called again on
        // every poll.
        if (_unityWebRequest.isDone == false)
        {
            return;
        }

        // Error 체크.
        if (_unityWebRequest.isError == true)
        {
            Debug.LogError("[AssetBundleNetwork] UpdateRequestStatus, Request Error= " + _unityWebRequest.error);
        }
        else if (_unityWebRequest.responseCode != 200)
        {
            Debug.LogError("[AssetBundleNetwork] UpdateRequestStatus, responseCode is not 200");
        }
        else
        {
            // 응답 검증.
            string data = _unityWebRequest.downloadHandler.text;
            // An empty body gives a null response, and the callback still receives it.
            HTTPResponse response = string.IsNullOrEmpty(data) == true ? null : new HTTPResponse(MiniJSON.Json.Deserialize(data));

            // The callback runs only on this success path. On a network error or a non-200 code,
            // it is never called.
            if (_responseAction != null)
            {
                _responseAction(response);
            }
        }

        // 자원 해제.
        _unityWebRequest.Abort();
        _unityWebRequest.Dispose();
        // Clearing the field lets IsWaitResponse return false and lets Request accept a new call.
        _unityWebRequest = null;
    }    

    #endregion

    private static UnityWebRequest _unityWebRequest = null;
}
