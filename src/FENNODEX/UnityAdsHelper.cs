/*
 * Wraps Unity Ads rewarded video. OnInitialize starts the SDK with the Android game ID and test
 * mode off. ShowRewardedAd stores the success callback and shows an ad when one is ready, and
 * HandleShowResult calls that callback only when playback finishes.
 */
using UnityEngine.Advertisements;
using System;

namespace FENNODEX
{
    public class UnityAdsHelper : QUADABEX.MonoSingleton<UnityAdsHelper>
    {
        private const string GAME_ID_IOS = "YOUR_IOS_GAME_ID";
        private const string GAME_ID_ANDROID = "YOUR_ANDROID_GAME_ID";
        private const string REWARDED_VIDEO_ID = "rewardedVideo";

        /// <summary>
        /// Holds only the latest success callback, so a new ShowRewardedAd call replaces it and
        /// only the most recent request can be rewarded.
        /// </summary>
        private Action _rewardCallback;

        protected override void OnInitialize()
        {
            string gameId = string.Empty;
            gameId = GAME_ID_ANDROID;

            bool testMode = false;

            Advertisement.Initialize(gameId, testMode);
        }

        public bool IsReadyAds()
        {
            return Advertisement.IsReady(REWARDED_VIDEO_ID);       
        }

        public void ShowRewardedAd(Action initSuccessCallback, Action initFailCallback)
        {
            _rewardCallback = initSuccessCallback;

            if (IsReadyAds())
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(REWARDED_VIDEO_ID, options);
            }
            else
            {
                // Called at once when no ad is ready; a skipped or failed ad later calls neither
                // callback.
                initFailCallback();
            }
        }

        private void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    QUADABEX.Debug.Log("[UnityAdsHelper] HandlerShowResult, The ad was successfully shown.");
                    _rewardCallback();
                    break;
                case ShowResult.Skipped:
                    QUADABEX.Debug.Log("[UnityAdsHelper] HandlerShowResult, The ad was skipped before reaching the end.");
                    break;
                case ShowResult.Failed:
                    QUADABEX.Debug.LogError("[UnityAdsHelper] HandlerShowResult, The ad failed to be shown.");
                    break;
            }
        }

    }
}
