/*
 * Transfers replay files to and from the replay server URL in coroutines that bypass SendRequest.
 * They therefore skip its overlap guard, UI blocker, compression, encryption, timeout and popups.
 * The upload reads a per-user .dat file from persistent storage and posts it with the token as a
 * multipart form to replay/upload. The download posts userNo and key as JSON to
 * replay/download/<fileName> and writes the reply to ShareData/downloadBattle.dat before running
 * the callback. Errors are logged and end the coroutine without calling the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;

using JsonFx.Json;
using FENNODEX;

namespace QUADABEX
{
    public class ReplayHTTPHandler : NetSingleton<ReplayHTTPHandler_Clone>
    {
        private ReplayHTTPHandler()
        {
        }
    }

    public sealed class ReplayHTTPHandler_Clone : HTTPHandlerBase
    {
        protected override void OnInitialize()
        {
            ResetCurrentRequestInfo();
        }

        protected override string GetServerUrl()
        {
            return GSingleton<PJConfigHandler>.instance.ReplayServerURL;
        }

        public void UploadReplayData(string fileName, string token)
        {
            StartCoroutine(UploadReplayDataSequence(fileName, token));
        }

        private IEnumerator UploadReplayDataSequence(string fileName, string token)
        {
            string exportPath = string.Empty;
            // The folder is specific to the current user number under persistentDataPath.
            exportPath = Util.StringFormat(Application.persistentDataPath, "/ReplayBattle/", GSingleton<StorageUser>.instance.userNo.ToString(), "/");

            string serverUrl = GetServerUrl();

            WWW data = new WWW("file:///" + exportPath + fileName +".dat");
            yield return data;

            if (string.IsNullOrEmpty(data.error) == false)
            {
                Debug.LogErrorWithAdditionalData("[ReplayHTTPHandler] UploadReplayDataSequence, ReplayData Data Load Error= ", data.error);
                yield break;
            }

            WWWForm wwwForm = new WWWForm();
            // The server receives the bytes under form field "replay", with the file name and the
            // .dat suffix.
            wwwForm.AddBinaryData("replay", data.bytes, fileName + ".dat", "application/octet-stream");
            wwwForm.AddField("token", token);

            WWW upload = new WWW(serverUrl + "replay/upload", wwwForm);

            yield return upload;

            if (string.IsNullOrEmpty(upload.error) == false)
            {
                Debug.LogErrorWithAdditionalData("[ReplayHTTPHandler] UploadReplayDataSequence, ReplayData Upload Error= ", upload.error);
                yield break;
            }
            Debug.LogWarning("[ReplayHTTPHandler] UploadReplayDataSequence, ReplayData Upload Complete!!!");
        }

        public void DownloadReplayData(string fileName, Callback callback)
        {
            StartCoroutine(DownloadReplayDataSequence(fileName, callback));
        }

        // key와 파일 명 넣어서 던짐 다운로드..
        private IEnumerator DownloadReplayDataSequence(string fileName, Callback callback)
        {
            var req = new HTTPRequest("replay/download/" + fileName);

            // Unlike SendRequest, no GameVersion is added here.
            req.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            req.EncodeStr("key", GSingleton<StorageUser>.instance.key);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("Content-type", "application/json");

            string contentString = JsonWriter.Serialize(req.Params);

            string serverUrl = GetServerUrl();

            // The JSON body makes this a POST. With no accept-encoding header, the reply bytes are
            // saved unprocessed.
            WWW download = new WWW(serverUrl + req.Type, UTF8Encoding.UTF8.GetBytes(contentString), headers);
            yield return download;

            if (string.IsNullOrEmpty(download.error) == false)
            {
                Debug.LogError("[ReplayHTTPHandler] UploadReplayDataSequence, ReplayData Download Error : " + download.error);
                yield break;
            }


            string exportPath = string.Empty;
            exportPath = Util.StringFormat(Application.persistentDataPath, "/ShareData");
            if(Directory.Exists(exportPath) == false)
            {
                Directory.CreateDirectory(exportPath);
            }

            // The file name is fixed, so each download overwrites the previous one whatever
            // fileName was requested.
            exportPath = exportPath + "/downloadBattle.dat";

            File.WriteAllBytes(exportPath, download.bytes);
            Debug.LogWarning("[ReplayHTTPHandler] UploadReplayDataSequence, ReplayData Download Complete!!!");
            // Runs only after the file has been written.
            callback();

        }
    }
}
