/*
 * Decides whether the running build is the one under store review by downloading a text file that
 * holds a version string and comparing it with Application.version. The answer goes to the
 * caller's callback. The callback runs immediately when the check is skipped (debug build, or an
 * OS other than iOS or Android), and after the download otherwise. A flag rejects a second check
 * while one is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 서버에서 리뷰 상태 값을 받아옴.
    /// </summary>
    public class ReviewStateCheckComponent : MonoBehaviour
    {
        /// <summary>
        /// 리뷰 상태 url.
        /// </summary>
        private const string REVIEW_STATE_PATH = "https://review-state.example/publish/review.txt";

        /// <summary>
        /// 체크 중인 여부.
        /// </summary>
        private bool _isCheckingReviewState = false;

        /// <summary>
        /// 리뷰 상태 체크. 서버에 텍스트 정보로 등록된 버전 정보를 받아 체크.
        /// </summary>
        public void CheckReviewState(Action<bool> checkEndAction)
        {
            // A rejected call only logs and never invokes the new callback.
            if(_isCheckingReviewState == true)
            {
                QUADABEX.Debug.LogError("[ReviewStateCheckManager] CheckReviewState, Already checking review state.");
                return;
            }
            if(checkEndAction == null)
            {
                QUADABEX.Debug.LogError("[ReviewStateCheckManager] CheckReviewState, checkEndAction is null.");
                return;
            }

            // 디버그 시에는 리뷰 체크를 하지 않도록 설정.
            if (GSingleton<PJConfigHandler>.instance.IsDebug() == true)
            {
                // Debug builds always report "not in review" synchronously.
                checkEndAction(false);
                return;
            }
            else
            {
                QUADABEX.OSType osType = PlatformInfoManager.GetCurrentOSType();
                switch(osType)
                {
                    case QUADABEX.OSType.IOS:
                        QUADABEX.Debug.Log("[ReviewStateCheckManager] CheckReviewState, Check OSType.IOS.");
                        break;
                    case QUADABEX.OSType.Android:
                        QUADABEX.Debug.Log("[ReviewStateCheckManager] CheckReviewState, Check OSType.Android.");
                        break;
                    default:
                        QUADABEX.Debug.LogWarning("[ReviewStateCheckManager] CheckReviewState, Not supported check reviwe state OSType."+osType);
                        checkEndAction(false);
                        return;
                }
            }

            // 리뷰 상태 텍스트 파일 다운로드.
            StartCoroutine("DownloadReviewStateData", checkEndAction);
        }

        /// <summary>
        /// 리뷰 상태 텍스트 파일 다운로드.
        /// </summary>
        private System.Collections.IEnumerator DownloadReviewStateData(Action<bool> checkEndAction)
        {
            // The string-based StartCoroutine passes the callback as the single argument. Unity
            // runs a coroutine up to its first yield right away, so this flag is already true when
            // CheckReviewState returns.
            _isCheckingReviewState = true;

            var reviewStateFile = new WWW(REVIEW_STATE_PATH);
            // Yielding the WWW object suspends until the download finishes or fails.
            yield return reviewStateFile;

            // 에러가 있는 경우 팝업.
            if (string.IsNullOrEmpty(reviewStateFile.error) == false)
            {
                // 게임 종료 팝업.
                QUADABEX.GlobalMessagePopup popup = GSingleton<QUADABEX.GlobalMessagePopup>.instance;
                // On a download error the callback is never called; the player only gets a popup
                // whose button quits the application.
                System.Action okAction = () => { Application.Quit(); };
                popup.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405), QUADABEX.TableUIString.GetUIString(736), QUADABEX.TableUIString.GetUIString(311), okAction, string.Empty, null);

                QUADABEX.Debug.LogErrorWithAdditionalData("[ReviewStateCheckManager] DownloadReviewStateData, www has error. error= ", reviewStateFile.error);
                yield break;
            }

            string reviewVersion = reviewStateFile.text;
            // The result is true only when CompareVersion returns 0 for the app version against
            // the downloaded text.
            bool isReview = FENNODEXUtil.CompareVersion(Application.version, reviewVersion) == 0;
            checkEndAction(isReview);

            _isCheckingReviewState = false;
        }
    }
}
