/*
 * Shows one card donation request in chat: the requested card, the group's progress toward its
 * target, how many copies of that card the current user owns, and a countdown to the request's
 * end. SetData binds the message, finds the user's matching card and loads the per-tier limits;
 * SetUI then draws the gauges and chooses between the donate and lock buttons. Either button runs
 * DonateAccept, which repeats the checks with a toast for each failure and otherwise posts a
 * one-card donation. Its response updates StorageUser and triggers a redraw. A toggled info panel
 * shows the remaining daily allowance and a countdown to server midnight.
 */
using Protocols;
using QUADABEX;
using PJ.Book.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class RequestDonation : BaseChatItem
    {
        /// <summary>
        /// Positions in the info panel's own child list, separate from the item's _parts positions
        /// in RequestChatParts.
        /// </summary>
        private enum InfoParts
        {
            kDailyTotalLimitLabel = 1,
            kResetTimeLabel = 2,

            kCloseButton = 10,
        }

        private enum RequestChatParts
        {
            kDonationProgress = 10,
            kDonationButton = 21,
            kDonationLockButton = 22,
            kCardParent = 31,
            kMyCardCounting = 41,
            kMyCardProgress = 42,
            kGainCardCounting = 51,
            kInfoButton = 61,

            kInfoParent = 100,
        }

        private DonationMessageData donationMessageData { get { return _messageData as DonationMessageData; } }
        /// <summary>
        /// Stays -1 until the tier lookup fills it, which happens on the first SetData and whenever
        /// the tier differs from _tableTier.
        /// </summary>
        private int _dailyDonationLimit = -1; // 일일 기부 한계치

        UISprite _donationProgressSprite = null;
        UIButton _donationButton = null;
        UIButton _donationLockButton = null;
        InGameCard _cardObject = null;
        UILabel _myCardCountingLabel = null;
        UISprite _myCardCountingProgress = null;
        UILabel _gainCardCounting = null;
        UIButton _infoButton = null;

        /// <summary>
        /// Full widths of the two gauge sprites, captured in Initialize; each fill width is this
        /// value times a ratio between 0 and 1.
        /// </summary>
        float _originDonateWidth = 0f;
        float _originMyCardCountWidth = 0f;
        /// <summary>
        /// What SetUI last drew. UpdateItem compares the live values against these to decide
        /// whether to redraw.
        /// </summary>
        int _currentDisplayDonateCount = 0;
        int _currentDisplayQuantity = 0;
        CardData _myCardData = null;
        FENNODEXTimer _remainingTimer = null;
        // 정보
        GameObject _infoParentObject = null; 
        UILabel _dailyTotalLimitLabel = null;
        UILabel _dailyTotalLimitResetTimeLabel = null;
        UIButton _infoCloseButton = null;

        FENNODEXTimer _dailyTotalLimitResetTimer = null;
        bool _isInfoOpen = false;
        TableCustomDataManager.KingdomDonationData _kingdomDonationLimitData = null;
        Dictionary<CardRarity, TableCustomDataManager.KingdomDonationData.DonationData> _rarityDonationTableDictionary = null; // 현재 유저의 티어에 대한 희귀도별 기부 한계치
        /// <summary>
        /// Tier the limit dictionary was loaded for, compared with the user's current tier in
        /// SetData.
        /// </summary>
        LadderTier _tableTier;
        

        public override void Initialize()
        {
            base.Initialize();
            _donationButton = _parts[(int)RequestChatParts.kDonationButton].GetComponent<UIButton>();
            EventDelegate.Add(_donationButton.onClick, () => DonateAccept());
            _donationLockButton = _parts[(int)RequestChatParts.kDonationLockButton].GetComponent<UIButton>();
            // The lock button also calls DonateAccept, so tapping a locked request shows the toast
            // that explains why donation is blocked.
            EventDelegate.Add(_donationLockButton.onClick, () => DonateAccept());
            _donationProgressSprite = _parts[(int)RequestChatParts.kDonationProgress].GetComponent<UISprite>();
            _cardObject = _parts[(int)RequestChatParts.kCardParent].GetComponent<InGameCard>();
            _myCardCountingLabel = _parts[(int)RequestChatParts.kMyCardCounting].GetComponent<UILabel>();
            _myCardCountingProgress = _parts[(int)RequestChatParts.kMyCardProgress].GetComponent<UISprite>();
            _gainCardCounting = _parts[(int)RequestChatParts.kGainCardCounting].GetComponent<UILabel>();
            _infoButton = _parts[(int)RequestChatParts.kInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(_infoButton.onClick, () => InfoButtonClick());

            _originDonateWidth = _donationProgressSprite.width;
            _originMyCardCountWidth = _myCardCountingProgress.width;

            // Both timers are added as components at runtime: the request countdown on this object
            // and the midnight countdown on the info panel object.
            _remainingTimer = gameObject.AddComponent<FENNODEXTimer>();
            _remainingTimer.SetTimerAction(DonationRemainingTimerAction);
            _remainingTimer.SetTimeEndAction(DonationRemainingTimeEndAction);

            // 정보 셋팅
            _infoParentObject = _parts[(int)RequestChatParts.kInfoParent];
            _infoParentObject.SetActive(false);
            var childList = TREE.GetChildList<GameObject>(_infoParentObject);
            _dailyTotalLimitLabel = childList[(int)InfoParts.kDailyTotalLimitLabel].GetComponent<UILabel>();
            _dailyTotalLimitResetTimeLabel = childList[(int)InfoParts.kResetTimeLabel].GetComponent<UILabel>();
            _infoCloseButton = childList[(int)InfoParts.kCloseButton].GetComponent<UIButton>();
            EventDelegate.Add(_infoCloseButton.onClick, () => InfoCloseButtonClick());
            _dailyTotalLimitResetTimer = _infoParentObject.AddComponent<FENNODEXTimer>();
            _dailyTotalLimitResetTimer.SetTimerAction(DailyTotalLimitResetTimerAction);
            _dailyTotalLimitResetTimer.SetTimeEndAction(DailyTotalLimitResetTimeEndAction);
            _kingdomDonationLimitData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomDonationData>(TableCustomDataManager.TableCustomDataType.kKingdomDonationData);
        }

        /// <summary>
        /// Cancels any SetUI call scheduled by IsAppliedKingdomNewMemberLimit, so a disabled item
        /// does not redraw when the new-member lock ends.
        /// </summary>
        void OnDisable()
        {
            CancelInvoke();
        }

        /// <summary>
        /// Each tick writes the request's remaining time into the base class's _chatTime label.
        /// </summary>
        void DonationRemainingTimerAction(System.TimeSpan timeSpan)
        {
            _chatTime.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
        }

        /// <summary>
        /// When the request has expired, only a warning is logged, and the countdown label keeps
        /// its last text.
        /// </summary>
        void DonationRemainingTimeEndAction()
        {
            QUADABEX.Debug.LogWarning("[RequestDonation] DonationRemainingTimeEndAction");
        }

        void DailyTotalLimitResetTimerAction(System.TimeSpan timeSpan)
        {
            _dailyTotalLimitResetTimeLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
        }

        /// <summary>
        /// When the midnight countdown ends, the label is set to 0 over the daily limit, and the
        /// countdown restarts toward the time GetMidNightTime returns.
        /// </summary>
        void DailyTotalLimitResetTimeEndAction()
        {
            _dailyTotalLimitLabel.text = "0 / " + _dailyDonationLimit;
            _dailyTotalLimitResetTimer.StartTimer(GSingleton<ServerTimeManager>.instance.GetMidNightTime(ServerType.kLobby), 0);
        }

        public override void SetData(ChatMessageData messageData)
        {
            base.SetData(messageData);
            // A null card is only logged; the card lookup below is then skipped.
            if (donationMessageData.donateCardData == null)
            {
                QUADABEX.Debug.LogError("[RequestDonation] SetData, Null Data Card Data in Chat Data.");
            }
            else
            {
                _cardObject.SetData(donationMessageData.donateCardData);
            }

            // Takes the first owned card with the same table number; with no match _myCardData
            // stays null.
            var allCard = GSingleton<StorageUser>.instance.GetAllCardListEnumerator();
            _myCardData = null;
            ulong cardNo = 0ul;
            // The loop condition also guards against a null donated card. In that case cardNo
            // stays 0, which below means no owned copy.
            while(donationMessageData.donateCardData != null && allCard.MoveNext())
            {
                CardData cardData = (CardData)allCard.Value;
                if(cardData.tableNo != donationMessageData.donateCardData.tableNo)
                {
                    // Table Info가 틀다면 넘어감
                    continue;
                }

                cardNo = cardData.cardNo;
                break;
            }

            if(cardNo > 0ul)
            {
                _myCardData = GSingleton<StorageUser>.instance.GetCardData(cardNo);
            }            

            // The old countdown is stopped before a new one starts, so the item never keeps
            // counting for earlier data. A request that has already expired goes straight to the
            // end action instead.
            _chatTime.gameObject.SetActive(true);
            _remainingTimer.StopTimer();
            if(GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, donationMessageData.endDateTime))
            {
                DonationRemainingTimeEndAction();
            }
            else
            {
                _remainingTimer.StartTimer(donationMessageData.endDateTime, 0);
            }

            // The tier is read on first use and again only when it changes.
            if(GSingleton<StorageUser>.instance.userData.tier != _tableTier || _rarityDonationTableDictionary == null)
            {
                // 변경된 티어 확인
                _rarityDonationTableDictionary = _kingdomDonationLimitData.GetDonationLimitDataDictionary(DonationType.Individual, GSingleton<StorageUser>.instance.userData.tier, out _dailyDonationLimit);
                _tableTier = GSingleton<StorageUser>.instance.userData.tier;
            }
            // New data always closes the info panel; SetUI applies this through
            // SetInfoParentActive.
            _isInfoOpen = false;
            SetUI();
        }

        /// <summary>
        /// Redraws only when the group's donation count or the owned quantity differs from what
        /// SetUI last drew.
        /// </summary>
        protected override void UpdateItem()
        {
            base.UpdateItem();
            bool isUpdate = false;
            if (_currentDisplayDonateCount != donationMessageData.currentCount) isUpdate = true;
            if(_myCardData != null)
            {
                if(_myCardData.quantity != _currentDisplayQuantity) isUpdate = true;
            }
            if(isUpdate == true)
            {
                SetUI();
            }
        }

        void SetUI()
        {
            // 기부 진행 상태
            _currentDisplayDonateCount = donationMessageData.currentCount;
            // The gauge ratio is capped at 1. With an origin width of 200, 3 of 10 donated gives a
            // fill 60 wide, and 12 of 10 still draws 200. The sprite is hidden while nothing has
            // been donated.
            float progress = (float)donationMessageData.currentCount / (float)(donationMessageData.maxCount);
            if (progress > 1f)
            {
                progress = 1f;
            }
            _donationProgressSprite.width = (int)(_originDonateWidth * progress);
            _donationProgressSprite.gameObject.SetActive(_currentDisplayDonateCount > 0);

            // 나의 카드 수량
            _currentDisplayQuantity = GetCurrentCardCount();
            // Without an owned card, the quantity and the gauge maximum are both 0, and the bar is
            // hidden because the quantity is not above 0.
            int cardGaugeMaxValue = 0;
            if (_myCardData != null)
            {
                cardGaugeMaxValue = FENNODEXUtil.GetCardGaugeMaxValue(_myCardData);
            }
            progress = (float)_currentDisplayQuantity / (float)(cardGaugeMaxValue);
            if(progress > 1f)
            {
                progress = 1f;
            }
            // The owned count is wrapped in an NGUI color tag that [-] closes, followed by the
            // gauge maximum.
            _myCardCountingLabel.text = Util.StringFormat("[00FF00FF]", _currentDisplayQuantity.ToString(), "[-]/", cardGaugeMaxValue.ToString());
            _myCardCountingProgress.width = (int)(_originMyCardCountWidth * progress);
            _myCardCountingProgress.gameObject.SetActive(_currentDisplayQuantity > 0);

            // 모금 진행도
            _gainCardCounting.text = Util.StringFormat(donationMessageData.currentCount.ToString(), "/", donationMessageData.maxCount.ToString());

            // 기부 가능 여부
            bool canDonate = false;
            DateTime limitTime; // 가입 일자에 따른 기여도 기부 가능 시간 체크
            // Donation opens only when every condition holds: the request is not the user's own,
            // the new-member lock has passed, at least one copy is owned, and both the daily total
            // and per-rarity limits have room. Passing SetUI also schedules a redraw for when the
            // new-member lock expires. The && skips the rarity check once the daily limit is used
            // up.
            if (IsCurrentUser() == false
                && IsAppliedKingdomNewMemberLimit(out limitTime, SetUI) == false
                )
            {
                if(GetCurrentCardCount() > 0)
                {
                    int rarityDonationLimitCount = 0;
                    canDonate = IsRemainingDailyTotalDonationLimit() && IsRemainingRarityDonationLimit(out rarityDonationLimitCount);
                }
            }
            _donationButton.gameObject.SetActive(canDonate);
            _donationLockButton.gameObject.SetActive(!canDonate);

            // 정보 여는 버튼 상태는 Update때만 확인
            SetInfoParentActive();
        }

        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure, each with its own UI
        /// string toast and failure sound. The new-member toast shows the remaining wait, computed
        /// as lock end minus current server time.
        /// </summary>
        void DonateAccept()
        {
            if(IsCurrentUser())
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(820), "Sound/Se/", "failure_sound");
                return;
            }

            DateTime limitTime; // 가입 일자에 따른 기여도 기부 가능 시간 체크
            if (IsAppliedKingdomNewMemberLimit(out limitTime) == true)
            {
                var timer = limitTime - GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(819), FENNODEXUtil.GetDisplayTimeString(timer)), "Sound/Se/", "failure_sound");
                return;
            }

            if(GetCurrentCardCount() <= 0)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(831), "Sound/Se/", "failure_sound");
                return;
            }

            if(IsRemainingDailyTotalDonationLimit() == false)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(TableUIString.GetUIString(832), "Sound/Se/", "failure_sound");
                return;
            }
            int rarityDonationLimitCount = 0; // 해당 희귀도 기부 한계치
            if(IsRemainingRarityDonationLimit(out rarityDonationLimitCount) == false)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(string.Format(TableUIString.GetUIString(821), rarityDonationLimitCount), "Sound/Se/", "failure_sound");
                return;
            }

            // 최종 기부하기
            HTTPRequest request = new HTTPRequest(@"kingdom/individual_donation/donate");
            request.EncodeUInt64("userNo", GSingleton<StorageUser>.instance.userNo);
            request.EncodeUInt64("receiverUserNo", this.donationMessageData.userNo);
            request.EncodeStr("key", GSingleton<StorageUser>.instance.key);
            request.EncodeUInt64("sequence", this.donationMessageData.sequence);
            request.EncodeUInt64("cardNo", _myCardData.cardNo);
            request.EncodeInt("donationQuantity", 1);
            NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest(request, ResponseDonateAccept);
        }
        
        /// <summary>
        /// Applies the server's results in order: level, experience, every returned card, quest
        /// progress, wealth and donation totals are all written to StorageUser before any UI is
        /// touched. The level and gold animations and SetUI therefore read the stored values after
        /// the donation.
        /// </summary>
        void ResponseDonateAccept(HTTPResponse res, params object[] param)
        {
            // level
            var level = res.DecodeInt("level");
            GSingleton<StorageUser>.instance.userData.SetLevel(level);

            // exp
            var exp = res.DecodeInt("exp");
            GSingleton<StorageUser>.instance.SetUserExpInfo(exp);

            // cards
            var cardsResponses = res.DecodeArr("cards");
            for (int i = 0; i < cardsResponses.Length; i++)
            {
                var card = cardsResponses[i];

                var cardData = CardData.ConvertToData(card);

                GSingleton<StorageUser>.instance.SetCardData(cardData);
            }
            
            // quests
            var achievements = res.DecodeArr("quests");
            int tableNo = 0;
            int detailTableNo = 0;
            int achievementCount = 0;
            bool isComplete = false;
            double nextRefreshTime = 0.0;
            for (int i = 0; i < achievements.Length; ++i)
            {
                var achievement = achievements[i];
                tableNo = achievement.DecodeInt("tableNo");
                detailTableNo = achievement.DecodeInt("detailTableNo");
                achievementCount = achievement.DecodeInt("count");
                isComplete = achievement.DecodeBool("isComplete");
                nextRefreshTime = Convert.ToDouble(achievement.DecodeStr("nextRefreshTime"));

                AchievementData achievementData = new AchievementData(tableNo, detailTableNo, achievementCount, isComplete, nextRefreshTime);

                GSingleton<StorageUser>.instance.SetQuestData(achievementData.tableNo, achievementData);
            }

            // wealth
            var wealthList = res.DecodeArr("wealth");
            GSingleton<StorageUser>.instance.SetUserWealthDataDictionary(wealthList);

            // donationTotalLimit
            var donationTotalLimitsResponses = res.DecodeArr("donationTotalLimits");
            GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData.SetDonationTotalLimitData(donationTotalLimitsResponses);

            // UI 갱신
            MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kUserLevel, _donationButton.transform.position);
            MonoSingleton<FixedUI>.instance.UpdateUISingleDataWithDirection(FixedUI.InfoType.kGold, _donationButton.transform.position);

            // 기부 UI 갱신
            SetUI();

            ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound", false);

            // 로그
            GSingleton<UnityAnalyticsManager>.instance.SendIndivisualCardDonateLog(donationMessageData.donateCardData.tableNo);
        }
        
        /// <summary>
        /// Toggles the panel, so a second tap on the info button closes it again.
        /// </summary>
        void InfoButtonClick()
        {
            _isInfoOpen = !_isInfoOpen;
            SetInfoParentActive();
        }

        void InfoCloseButtonClick()
        {
            _isInfoOpen = false;
            SetInfoParentActive();
        }

        #region 기부 가능 체크 부분
        bool IsCurrentUser() // 기부자가 유저인지 체크
        {
            if (donationMessageData == null)
            {
                return false;
            }

            return donationMessageData.userNo == GSingleton<StorageUser>.instance.userNo;
        }

        /// <summary>
        /// The lock lasts until the kingdom join time plus the table's limit in seconds. Without
        /// kingdom data, the lock end defaults to one day after current server time. While locked
        /// and given a callback, earlier scheduled calls are cancelled and the callback is queued
        /// by method name after the remaining time in seconds: 90 seconds left is 90000 ms times
        /// 0.001, so 90. Invoke looks the name up on this component, so the callback must be one of
        /// its methods, as SetUI is.
        /// </summary>
        bool IsAppliedKingdomNewMemberLimit(out System.DateTime limitTime, System.Action donationAbleTimeAction = null) // 가입 일자에 따라 제한이 걸리는지 확인
        {
            limitTime = GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby).AddDays(1);
            var kingdomUserData = GSingleton<StorageUser>.instance.userData.kingdomUserData;
            if(kingdomUserData != null)
            {
                // 처음 가입한 유저는 x시간동안 기여도 기부를 할수 없음.
                int invisibleTime = TableKingdom.GetNewMemberIndividualDonationLimitTime(1);
                limitTime = Util.ConvertUnixTimeToDateTime(kingdomUserData.kingdomJoinTime).AddSeconds(invisibleTime);
            }
            else
            {
                QUADABEX.Debug.LogError("[RequestDonation] IsAppliedKingdomNewMemberLimit, StorageUser.instance.userData.kingdomUserData is null.");
            }

            if(GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, limitTime) == false)
            {
                // 기부 가능한 때에 대한 액션이 있는 경우, 기부가 가능할때 액션을 실행 예약.
                if (donationAbleTimeAction != null)
                {
                    var nowTime = GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
                    CancelInvoke(); // 이전에 실행된 액션들이 있다면 취소
                    Invoke(donationAbleTimeAction.Method.Name, (float)(limitTime - nowTime).TotalMilliseconds * 0.001f);
                    QUADABEX.Debug.Log("[RequestDonation] IsAppliedKingdomNewMemberLimit, donationAbleTimeAction= " + donationAbleTimeAction.Method.Name);
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        int GetCurrentCardCount()
        {
            if (_myCardData != null)
            {
                return _myCardData.quantity;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// True while today's individual donation count is below the tier's daily limit. With a
        /// limit of 10, a count of 9 allows one more donation and a count of 10 blocks.
        /// </summary>
        bool IsRemainingDailyTotalDonationLimit()
        {
            int dailyDonationCount = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData.GetDonationDailyTotalCount(DonationType.Individual);

            return dailyDonationCount < _dailyDonationLimit;
        }

        /// <summary>
        /// Compares how many cards the current user has already given to this request with the max
        /// count for the card's rarity in the current tier's table. The limit is passed out so
        /// DonateAccept can show it in its toast.
        /// </summary>
        bool IsRemainingRarityDonationLimit(out int rarityDonationLimitCount) // 해당 희귀도 기부 한계치가 남았는지 확인
        {
            int donationQuantity = donationMessageData.GetDonationQuantity(GSingleton<StorageUser>.instance.userNo);
            rarityDonationLimitCount = _rarityDonationTableDictionary[donationMessageData.donateCardData.cardTableData.rarity].donationCardRarityMaxCount;
            return donationQuantity < rarityDonationLimitCount;
        }
        #endregion

        /// <summary>
        /// SetUI also calls this on every redraw. When the panel is open, the label shows the
        /// remaining allowance over the daily limit, for example a limit of 10 with 3 donated gives
        /// "7 / 10", and the midnight countdown restarts.
        /// </summary>
        void SetInfoParentActive()
        {
            _infoParentObject.SetActive(_isInfoOpen);
            if (_isInfoOpen)
            {
                // 남은 기부량 / 1일 일일 기여도 기부 최대량
                int dailyDonationCount = GSingleton<StorageUser>.instance.userData.kingdomPrivateUserData.GetDonationDailyTotalCount(DonationType.Individual);
                _dailyTotalLimitLabel.text = (_dailyDonationLimit - dailyDonationCount) + " / " + _dailyDonationLimit;
                _dailyTotalLimitResetTimer.StopTimer();
                _dailyTotalLimitResetTimer.StartTimer(GSingleton<ServerTimeManager>.instance.GetMidNightTime(ServerType.kLobby), 0);
            }
        }

    }
}
