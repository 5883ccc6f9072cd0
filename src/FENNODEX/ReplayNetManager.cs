/*
 * Forwards replay upload and download requests, unchanged, to the ReplayHTTPHandler_Clone
 * singleton.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    public class ReplayNetManager : GSingleton<ReplayNetManager>
    {
        public ReplayNetManager()
        {
        }
        
        public void RequestReplayBattleDataUpload(string fileName, string token)
        {
            NetSingleton<ReplayHTTPHandler_Clone>.instance.UploadReplayData(fileName, token);
        }

        /// <summary>
        /// Passes the callback straight on; this class keeps no state of its own.
        /// </summary>
        public void RequestReplayBattleDataDownload(string fileName, Callback callback)
        {
            NetSingleton<ReplayHTTPHandler_Clone>.instance.DownloadReplayData(fileName, callback);
        }
    }
}
