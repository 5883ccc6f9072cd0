/*
 * Decides whether a rewarded ad may be shown by checking two counters kept as shop item limit
 * records. The first is a shared daily total under a fixed shop table number, and the second is
 * the per-item record the caller names. Each count is compared against its shop row's
 * ableToGainCount. Both checks also report, through an out parameter, when showing may next be
 * possible, and showing itself is passed to UnityAdsHelper with the caller's callbacks.
 */
using System;
using QUADABEX;

namespace FENNODEX
{
    public static class AdManager
    {
        /// <summary>
        /// Shop table number used both to fetch the shared limit record and to fetch its shop row.
        /// </summary>
        private const int AD_DAILY_TOTAL_LIMIT_TABLE_NO = 73;

        /// <summary>
        /// Returns true while the shared count is under its cap. nextAbleTime starts at lobby
        /// midnight and is replaced by the record's reset time once a record exists; with no record
        /// yet nothing is counted, so the answer is true. Example: ableToGainCount 5 with count 4
        /// gives true, and count 5 gives false.
        /// </summary>
        public static bool IsRemainingDailyTotalAd(out System.DateTime nextAbleTime)
        {
            nextAbleTime = GSingleton<ServerTimeManager>.instance.GetMidNightTime(ServerType.kLobby);

            ShopItemLimitData shopItemCountLimitData = GSingleton<StorageUser>.instance.GetShopItemLimitData(AD_DAILY_TOTAL_LIMIT_TABLE_NO);
            if (null == shopItemCountLimitData)
            {
                return true;
            }

            nextAbleTime = Util.ConvertUnixTimeToDateTime(shopItemCountLimitData.resetTime);
            
            TableShopItemData shopItemTableData = TableShopItem.GetData(AD_DAILY_TOTAL_LIMIT_TABLE_NO);
            if (null == shopItemTableData)
            {
                Debug.LogErrorWithAdditionalData("[AdManager] AbleToShowAd, shopItemTableData is null. tableNo= ", AD_DAILY_TOTAL_LIMIT_TABLE_NO);
                return false;
            }

            if (shopItemCountLimitData.count >= shopItemTableData.ableToGainCount)
            {
                return false;
            }

            return true;
        }

        public static bool AbleToShowAd(int shopItemLimitTableNo, out System.DateTime nextAbleTime)
        {
            // 일일횟수제한 체크(총합)
            bool isDailyLimitKeep = AdManager.IsRemainingDailyTotalAd(out nextAbleTime);
            // On refusal nextAbleTime keeps what the daily check set, either midnight or the daily
            // reset time.
            if (false == isDailyLimitKeep)
            {
                return false;
            }

            // If the ads are not ready, the result is false while nextAbleTime still holds the
            // daily value. An item with no limit record has not been watched, so it is allowed now.
            if (MonoSingleton<UnityAdsHelper>.instance.IsReadyAds())
            {
                // 현재 횟수제한 체크시 단순히 횟수만 체크함.
                ShopItemLimitData shopItemCountLimitData = GSingleton<StorageUser>.instance.GetShopItemLimitData(shopItemLimitTableNo);
                if (null == shopItemCountLimitData)
                {
                    nextAbleTime = GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
                    return true;
                }
                if (null != shopItemCountLimitData)
                {
                    TableShopItemData shopItemTableData = TableShopItem.GetData(shopItemLimitTableNo);
                    if (null == shopItemTableData)
                    {
                        Debug.LogErrorWithAdditionalData("[AdManager] AbleToShowAd, shopItemTableData is null. tableNo= ", shopItemLimitTableNo);
                        return false;
                    }

                    // 시도횟수 초과
                    if (shopItemCountLimitData.count >= shopItemTableData.ableToGainCount)
                    {
                        // Refusing here leaves nextAbleTime at the daily value, not at this item's
                        // reset time.
                        return false;
                    }
                    
                    nextAbleTime = Util.ConvertUnixTimeToDateTime(shopItemCountLimitData.resetTime);
                    
                    // A reset time that converts to zero or less refuses, even though nextAbleTime
                    // has already been set from it.
                    if (Convert.ToDouble(shopItemCountLimitData.resetTime) <= 0)
                        return false;

                    return true;
                }
            }

            return false;
        }

        public static void ShowRewardedAd(System.Action initSuccessCallback, System.Action initFailCallback)
        {
            // 광고시청
            MonoSingleton<UnityAdsHelper>.instance.ShowRewardedAd(initSuccessCallback, initFailCallback);
        }
    }
}
