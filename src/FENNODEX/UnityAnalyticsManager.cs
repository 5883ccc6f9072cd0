using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using UnityEngine.Analytics;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Unity Analytics Manager.
    /// 기획측에서 수집하는 CSV 목록에 따라서 유니티 애널리틱스에 로그를 전송한다.
    /// 단, 기획측에서 요구한 항목 외에 자체적으로 필요하다고 판단된 항목 중 하나인 유저 레벨, 티어는
    /// 로그 발생 시점에 유저 데이터가 준비되지 않을 수 있기 때문에 기본정보로 추가한다.
    /// </summary>
    public class UnityAnalyticsManager : GSingleton<UnityAnalyticsManager>
    {
        /// <summary>
        /// Events are sent by member name, not number, so renaming a member files its data under a
        /// new event name.
        /// </summary>
        public enum LogType
        {
            //! 전투 로그. 기획측 요구항목 1.
            Battle = 1,

            //! 상점 구매 로그. 기획측 요구항목 2.
            ShopBuy = 2,

            //! 전투에 사용한 카드 로그. 기획측 요구항목 3.
            BattleCard = 3,

            //! 매칭 소요시간 로그. 기획측 요구항목 4.
            MathcingWaitingTime = 4,

            //! 개인 기부 완료 로그. 기획측 요구항목 5.
            IndivisualCardDonate = 5,

            //! 개인 기부 요청 발행 로그. 기획측 요구항목 6.
            IndivisualCardDonationRequest = 6,

            //! 로그인 후 최초 매칭 시도 시간 로그.
            FirstMatchingTryTimeAfterLogin = 7
        }

        //! Event 구분을 쉽게 할 수 있도록 Prefix를 붙인다.
        const string ANALYTICS_EVENT_NAME_PREFIX = "CNALog_";

        /// <summary>
        /// Reused for every event and cleared at the start of SendAnalytics, so it only ever holds
        /// the fields of the event being sent.
        /// </summary>
        private Dictionary<string, object> _analyticsDataDictionary = new Dictionary<string, object>();

        /// <summary>
        /// Analytics 실행
        /// 유저 데이터, 티어정보는 필수 정보라서 기본으로 세팅한다.
        /// 추가적인 정보는 다음과 같은 KeyValuePair 형식으로 첨부한다.
        /// Key : value
        /// Key는 string으로 통일, value는 object 형태로 보내야 하기 때문에 모든 타입으로 보낼 수 있다.
        /// </summary>
        /// <param name="logType">로그 타입. 서버에서 집계할 로그 구분 시 사용한다.</param>
        /// <param name="additionalDataDictionary">Key : Value 추가 정보로 Key는 string, Value는 모든 타입을 취급한다.</param>
        public void SendAnalytics(LogType logType, Dictionary<string, object> additionalDataDictionary)
        {
            _analyticsDataDictionary.Clear();

            // These defaults (0, 0, NONE) are sent when user data is not ready yet, so the three
            // base keys are present on every event.
            ulong userNo = 0;
            int userLevel = 0;
            QUADABEX.LadderTier userTier = QUADABEX.LadderTier.NONE;

            var userData = StorageUser.instance.userData;
            if (userData != null)
            {
                userNo = userData.userNo;
                userLevel = userData.level;
                userTier = userData.tier;
            }

            _analyticsDataDictionary.Add("userNo", userNo);
            _analyticsDataDictionary.Add("userLevel", userLevel);
            _analyticsDataDictionary.Add("userTier", userTier);

            DateTime serverTime = ServerTimeManager.instance.GetServerTime(ServerType.kLobby);
            // The cast to long truncates after dividing by 1000: a utility result of 1234567 is
            // sent as 1234.
            long currentUnixTime = (long)(Util.ConvertDateTimeToUnixTime(serverTime) / 1000);

            //! 로그 시점
            _analyticsDataDictionary.Add("unixTime", currentUnixTime);

            //! 추가 key-value pair는 additionalDataDictionary가 null이 아닐 경우에만 data에 추가한다.
            if(additionalDataDictionary != null)
            {
                IDictionaryEnumerator dictEnumerator = additionalDataDictionary.GetEnumerator();

                string key = string.Empty;
                object value = null;

                while(dictEnumerator.MoveNext())
                {
                    key = dictEnumerator.Key as string;
                    value = dictEnumerator.Value;

                    // Dictionary.Add throws on a duplicate key, so no additional key may reuse
                    // userNo, userLevel, userTier or unixTime.
                    _analyticsDataDictionary.Add(key, value);
                }
            }

            // The event name is the prefix plus the enum member name, for example "CNALog_Battle".
            Analytics.CustomEvent(ANALYTICS_EVENT_NAME_PREFIX+ logType, _analyticsDataDictionary);
        }

        public void SendBattleLog(BattleModeType battleModeType, float matchingWaitTime)
        {
            Dictionary<string, object> additionalDataDictionary = new Dictionary<string, object>();

            additionalDataDictionary.Add("BattleModeType", battleModeType);
            additionalDataDictionary.Add("MatchingTime", matchingWaitTime);

            SendAnalytics(LogType.Battle, additionalDataDictionary);
        }

        public void SendBattleCardLog(BattleModeType battleModeType, List<DeckInfoItem> deckInfoItemList)
        {
            Dictionary<string, object> additionalDataDictionary = new Dictionary<string, object>();

            //! deckInfoItemList : 덱 구성
            StringBuilder sb = new StringBuilder();

            //! "[22,45,67,99,88]" 형태로 만든다.
            sb.Append("[");

            CardData cardData = null;

            // Entries whose cardData is null add no number to the list.
            for (int i = 0; i < deckInfoItemList.Count; ++i)
            {
                cardData = deckInfoItemList[i].cardData;

                if (cardData == null)
                    continue;

                sb.Append(cardData.tableNo);

                if (i < deckInfoItemList.Count - 1)
                    sb.Append(",");
            }

            sb.Append("]");

            // The deck goes out as a single string such as "[22,45,67]", and an empty deck gives
            // "[]".
            additionalDataDictionary.Add("DeckCardTableNos", sb.ToString());

            //! 현재 들어가 있는 배틀 모드 타입
            additionalDataDictionary.Add("BattleModeType", battleModeType);

            SendAnalytics(LogType.BattleCard, additionalDataDictionary);
        }

        public void SendShopBuyLog(int shopItemPackTableNo)
        {
            Dictionary<string, object> additionalDataDictionary = new Dictionary<string, object>();

            additionalDataDictionary.Add("ShopItemPackTableNo", shopItemPackTableNo);

            SendAnalytics(LogType.ShopBuy, additionalDataDictionary);
        }

        public void SendIndivisualCardDonateLog(int cardTableNo)
        {
            Dictionary<string, object> additionalDataDictionary = new Dictionary<string, object>();

            additionalDataDictionary.Add("CardTableNo", cardTableNo);

            SendAnalytics(LogType.IndivisualCardDonate, additionalDataDictionary);
        }

        public void SendIndivisualCardDonationRequestLog(int cardTableNo)
        {
            Dictionary<string, object> additionalDataDictionary = new Dictionary<string, object>();

            additionalDataDictionary.Add("CardTableNo", cardTableNo);

            SendAnalytics(LogType.IndivisualCardDonationRequest, additionalDataDictionary);
        }
    }
}
