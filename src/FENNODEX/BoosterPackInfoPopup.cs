/*
 * Shows one booster pack's name, tier, contents, opening timer and open-now candy cost, and passes
 * the two button clicks to callbacks supplied by the caller. OnInitialize looks up child widgets
 * by numeric part keys and adds a timer component. Callers then call SetButtonAction and SetData;
 * SetData checks whether another non-ad pack is still counting down, then calls SetUI. SetUI works
 * out the shown duration and cost from the shop cooldown and any pack-open-time buff, picks which
 * buttons are visible, and starts the countdown while an unlocked pack's open time has not passed.
 * Timer ticks refresh the label and cost, the timer's end reruns SetUI, and ClosePopup stops the
 * timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    #region 클래스
    public class BoosterPackInfoPopup : QUADABEX.PopupBase
    {
        /// <summary>
        /// Numeric keys for GetPart and the parts collection. Entries 1 to 6 run in order, and
        /// kOpenButton is pinned to 10, so kOpenNowButton is 11.
        /// </summary>
        enum Parts
        {
            kBoosterPackName = 1,
            kBoosterPackSeasonName,
            kBoosterPackImageParent,
            kBoosterPackContainInfo,
            kBoosterPackTimer,
            kAnotherBoosterPackWaiting,
            kOpenButton = 10,
            kOpenNowButton
        }

        enum BoosterPackImageParts
        {
            kBody = 1,
            kHead
        }

        /// <summary>
        /// Keys into the child list of the timer parent: the first three are 1 to 3, and kTimerIcon
        /// is pinned to 10.
        /// </summary>
        enum BoosterPackWaitingParts
        {
            kTitleLabel = 1,
            kTimer,
            kWaitingFX,
            kTimerIcon = 10
        }

        /// <summary>
        /// Key into the child list of the open-now button, used to find its cost label.
        /// </summary>
        enum OpenNowButtonParts
        {
            kCost = 1
        }

        #region Field
        UILabel _boosterPackName;
        UILabel _boosterPackSeasonName;
        BoosterPackContainInfo _boosterPackContainInfo;
        GameObject _boosterPackTimerParent;
        GameObject _anotherBoosterPackWaitingParent;
        UIButton _boosterPackOpenButton;
        UIButton _boosterPackOpenNowButton;
        PackUIDirectionComponent _packUIComponent;
        UILabel _boosterPackTimerTitleLabel;
        UILabel _boosterPackTimerLabel;
        GameObject _boosterPackWaitingFX;
        UITweener _boosterPackTimerTweener;
        UILabel _boosterPackOpenNowCost;

        /// <summary>
        /// Added to this popup's own GameObject in OnInitialize. Its ticks call TimerAction and its
        /// end calls SetUI.
        /// </summary>
        FENNODEXTimer _boosterPackWaitingTimer;
        BoosterData _boosterData;
        QUADABEX.TableTierPackData _tierBoosterData;
        /// <summary>
        /// Moment the pack becomes openable, converted from the pack's unix openTime in SetData.
        /// </summary>
        System.DateTime _openTime;
        int _tableNo;
        /// <summary>
        /// Set by SetUI and again on each timer tick; OpenNowButtonClick compares it with the
        /// player's candy.
        /// </summary>
        int _packImmediatelyOpenCandyCost;
        /// <summary>
        /// True when a different non-ad pack is unlocked and its open time has not passed. It hides
        /// the timer and the normal open button.
        /// </summary>
        bool _anotherBoosterPackIsUnlock;

        Action<BoosterData> _openButtonClickAction;
        Action<BoosterData, bool> _openNowButtonClickAction;

        /// <summary>
        /// Label effect colours: the normal pair is used without a pack-open-time buff, and the
        /// buff pair is used with one.
        /// </summary>
        [SerializeField]
        Color _openTimeLabelNormalEffectColor = Color.white;
        [SerializeField]
        Color _openTimeLabelBuffAppliedEffectColor = Color.white;
        [SerializeField]
        Color _openCostLabelNormalEffectColor = Color.white;
        [SerializeField]
        Color _openCostLabelBuffAppliedEffectColor = Color.white;
        #endregion

        #region Initialize
        protected override void OnInitialize()
        {
            _boosterPackName = GetPart<UILabel>(Parts.kBoosterPackName);
            _boosterPackSeasonName = GetPart<UILabel>(Parts.kBoosterPackSeasonName);
            _boosterPackContainInfo = GetPart<BoosterPackContainInfo>(Parts.kBoosterPackContainInfo);
            // These two parts are used as raw GameObjects, indexed by casting the enum.
            _boosterPackTimerParent = parts[(int)Parts.kBoosterPackTimer];
            _anotherBoosterPackWaitingParent = parts[(int)Parts.kAnotherBoosterPackWaiting];
            _boosterPackOpenButton = GetPart<UIButton>(Parts.kOpenButton);
            EventDelegate.Add(_boosterPackOpenButton.onClick, OpenButtonClick);
            _boosterPackOpenNowButton = GetPart<UIButton>(Parts.kOpenNowButton);
            EventDelegate.Add(_boosterPackOpenNowButton.onClick, OpenNowButtonClick);
            // Initialize runs here, so SetUI can later call the sound and image setters on this
            // component.
            _packUIComponent = parts[(int)Parts.kBoosterPackImageParent].GetComponent<PackUIDirectionComponent>();
            _packUIComponent.Initialize();

            #region Waiting Timer
            Dictionary<int, GameObject> boosterPackWaiting = null;
            // Child lookup keyed by int; the same variable is reused below for the open-now
            // button's children.
            boosterPackWaiting = TREE.GetChildList<GameObject>(_boosterPackTimerParent);
            _boosterPackTimerTitleLabel = boosterPackWaiting[(int)BoosterPackWaitingParts.kTitleLabel].GetComponent<UILabel>();
            _boosterPackTimerLabel = boosterPackWaiting[(int)BoosterPackWaitingParts.kTimer].GetComponent<UILabel>();
            _boosterPackWaitingFX = boosterPackWaiting[(int)BoosterPackWaitingParts.kWaitingFX];
            // SetUI resets this tweener and plays it only while a countdown is running.
            _boosterPackTimerTweener = boosterPackWaiting[(int)BoosterPackWaitingParts.kTimerIcon].GetComponentInChildren<UITweener>();
            #endregion

            #region Open Now Button
            boosterPackWaiting = TREE.GetChildList<GameObject>(parts[(int)Parts.kOpenNowButton]);
            _boosterPackOpenNowCost = boosterPackWaiting[(int)OpenNowButtonParts.kCost].GetComponent<UILabel>();
            #endregion

            // The end action is SetUI, so when the countdown finishes the UI is rebuilt, finds the
            // open time passed, and shows the ready strings.
            _boosterPackWaitingTimer = gameObject.AddComponent<FENNODEXTimer>();
            _boosterPackWaitingTimer.SetTimerAction(TimerAction);
            _boosterPackWaitingTimer.SetTimeEndAction(SetUI);
        }
        #endregion

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
        }
        public override void ClosePopup()
        {
            // Stopped before closing, so ticks no longer rewrite the labels of a closed popup.
            _boosterPackWaitingTimer.StopTimer();
            base.ClosePopup();
        }

        /// <summary>
        /// Either callback may be null; the click handlers check before invoking and call them only
        /// after the popup has closed.
        /// </summary>
        public void SetButtonAction(Action<BoosterData> openButtonAction, Action<BoosterData, bool> openNowButtonAction)
        {
            _openButtonClickAction = openButtonAction;
            _openNowButtonClickAction = openNowButtonAction;
        }

        #region UI Setting
        /// <summary>
        /// A null argument is logged and ignored, which leaves the previous pack's state in place.
        /// </summary>
        public void SetData(BoosterData boosterData)
        {
            if (boosterData == null)
            {
                QUADABEX.Debug.LogError("[BoosterPackInfoPopup] SetData, boosterData is Null");
                return;
            }

            _boosterData = boosterData;
            _openTime = Util.ConvertUnixTimeToDateTime(_boosterData.openTime);
            _tableNo = _boosterData.tableNo;

            // 해당 부스터팩의 정보를 설정
            List<int> tierLinkList = QUADABEX.TableShopItem.GetTierLinkList(_tableNo);
            // The tier is 1-based: for example, tier 3 reads tierLinkList[2].
            int tableTierNo = tierLinkList[(int)_boosterData.tier - 1];
            _tierBoosterData = QUADABEX.TableTierPack.GetData(tableTierNo);

            // 다른 팩이 개봉상태인지 체크
            _anotherBoosterPackIsUnlock = false;
            // Ad-slot packs skip the scan, so for them the flag stays false.
            if (!_boosterData.isAdsSlot)
            {
                System.Collections.IDictionaryEnumerator iter = (System.Collections.IDictionaryEnumerator)GSingleton<StorageUser>.instance.boosterPackDictionary.GetEnumerator();
                BoosterData data = null;
                while (iter.MoveNext())
                {
                    data = iter.Value as BoosterData;
                    // The pack shown in this popup is skipped by matching boosterNo.
                    if (data.boosterNo == _boosterData.boosterNo)
                    {
                        continue;
                    }

                    if (data.isUnlocked)
                    {
                        var dataOpenTime = Util.ConvertUnixTimeToDateTime(data.openTime);
                        // The first other pack that is unlocked and still before its open time
                        // sets the flag and ends the scan.
                        if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, dataOpenTime) == false)
                        {
                            _anotherBoosterPackIsUnlock = true;
                            break;
                        }
                    }
                }
            }



            // UI를 설정한다.
            SetUI();
        }

        private void SetUI()
        {
            QUADABEX.TableShopItemData shopTableData = QUADABEX.TableShopItem.GetData(_tableNo);
            _packUIComponent.SetPackSoundName(_tableNo);
            _packUIComponent.SetPackImagePath(_tableNo, true);

            _boosterPackName.text = shopTableData.name;
            _boosterPackSeasonName.text = FENNODEXUtil.GetTierName(_boosterData.tier);
            _boosterPackContainInfo.SetData(_tierBoosterData.no);


            var now = System.DateTime.UtcNow;
            // Turns gainCoolTime seconds into a TimeSpan. For example, 7200 gives 2 hours, and
            // diffRemainingTimeMinute becomes 120.
            var diff = now.AddSeconds(shopTableData.gainCoolTime) - now;
            var diffRemainingTimeMinute = (float)diff.TotalMinutes;

            // Only a buff of type PackOpenTimeDown counts as affecting the open time.
            BuffData buffData = GSingleton<BuffDataManager>.instance.GetAppliedBuffDataByAppliedType(QUADABEX.WealthType.SlotOpenPack);
            bool packOpenTimeAffected = false;
            if(buffData != null && buffData.buffType == QUADABEX.ShopBuffType.PackOpenTimeDown)
            {
                packOpenTimeAffected = true;
            }

            _boosterPackTimerParent.SetActive(!_anotherBoosterPackIsUnlock);
            bool isPackOpened = _boosterData.isUnlocked;
            // The text is built from the full cooldown. When the buff applies, its value is
            // appended as "(-value)".
            string displayPackOpenTimeString = GetDisplayPackOpenTimeString(diff);
            if(packOpenTimeAffected)
                displayPackOpenTimeString = displayPackOpenTimeString + "(-" + QUADABEX.TableBuff.GetBuffApplyInfoValueString(buffData.buffTableData) + ")";

            _boosterPackTimerTitleLabel.text = isPackOpened ? QUADABEX.TableUIString.GetUIString(536) : QUADABEX.TableUIString.GetUIString(504);
            _boosterPackTimerLabel.text = displayPackOpenTimeString;
            _boosterPackTimerLabel.effectColor = packOpenTimeAffected ? _openTimeLabelBuffAppliedEffectColor : _openTimeLabelNormalEffectColor;

            // The effect and tweener are reset to rest on every call; only the countdown branch
            // below turns them on again.
            _boosterPackWaitingFX.SetActive(false);
            _boosterPackTimerTweener.enabled = false;
            _boosterPackTimerTweener.ResetToBeginning();


            if (packOpenTimeAffected)
            {
                QUADABEX.TableBuffData tableData = buffData.buffTableData;
                switch (tableData.calculateType)
                {
                    case QUADABEX.RankCalculateType.NONE:
                        break;
                    case QUADABEX.RankCalculateType.Percentage:
                        // Percentage reduces the minutes by the buff value as a fraction. For
                        // example, 120 minutes with 0.2 loses 24, leaving 96. NONE leaves the
                        // minutes unchanged.
                        float reduceTime = diffRemainingTimeMinute * tableData.buffContinueImmediatelyValue;
                        diffRemainingTimeMinute -= reduceTime;
                        break;
                }
            }
            // The cost comes from the reduced minutes, so a buff lowers the open-now price.
            _packImmediatelyOpenCandyCost = FENNODEXUtil.GetPackImmediatelyOpenCost(diffRemainingTimeMinute);
            _boosterPackOpenNowCost.effectColor = packOpenTimeAffected? _openCostLabelBuffAppliedEffectColor : _openCostLabelNormalEffectColor;
            _boosterPackOpenNowCost.text = _packImmediatelyOpenCandyCost.ToString();

            // The two flags decide visibility. A locked pack with no other pack counting shows
            // only the open button. Otherwise only the open-now button shows, plus the waiting
            // notice when the pack is locked.
            _anotherBoosterPackWaitingParent.SetActive(!isPackOpened && _anotherBoosterPackIsUnlock);
            // 버튼은 활성화, 비활성화만 해준다.
            _boosterPackOpenButton.gameObject.SetActive(!isPackOpened && !_anotherBoosterPackIsUnlock);
            _boosterPackOpenNowButton.gameObject.SetActive(isPackOpened || _anotherBoosterPackIsUnlock);

            //개봉 가능한 시간인지 체크해서 맞으면 타이머를 시작, 아니면 기본UI를 설정해준다.
            if (isPackOpened)
            {
                // The countdown runs only for an unlocked pack whose open time is still ahead.
                // StopTimer comes first so that rerunning SetUI restarts the timer instead of
                // stacking a second one.
                bool isOpenTimeOver = GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _openTime);
                if (!isOpenTimeOver)
                {
                    _boosterPackWaitingFX.SetActive(true);
                    _boosterPackTimerTweener.PlayForward();
                    // The colour here follows the pack's own isOpenTimeReduced flag, not the
                    // currently active buff.
                    _boosterPackOpenNowCost.effectColor = _boosterData.isOpenTimeReduced ? _openCostLabelBuffAppliedEffectColor : _openCostLabelNormalEffectColor;

                    _boosterPackWaitingTimer.StopTimer();
                    _boosterPackWaitingTimer.StartTimer(_openTime);
                }
                else
                {
                    // 개봉가능한 상태라면 보너스 소환으로 변경해준다.
                    _boosterPackOpenNowCost.text = QUADABEX.TableUIString.GetUIString(461);
                    // After the open time has passed, the cost and timer labels are replaced with
                    // fixed UI strings.
                    _boosterPackTimerLabel.text = QUADABEX.TableUIString.GetUIString(488);
                }
            }
        }

        /// <summary>
        /// Shows whole hours when there is at least one, otherwise total seconds, and "-" for zero
        /// or negative spans. For example, 90 minutes shows 1 hour, and 45 minutes shows 2700
        /// seconds.
        /// </summary>
        string GetDisplayPackOpenTimeString(System.TimeSpan timeSpan)
        {
            string retValue = "-";

            if ((int)timeSpan.TotalHours > 0)
                retValue = string.Format(QUADABEX.TableUIString.GetUIString(719), (int)timeSpan.TotalHours);
            else if (timeSpan.TotalMilliseconds > 0)
                retValue = string.Format(QUADABEX.TableUIString.GetUIString(487), (int)timeSpan.TotalSeconds);

            return retValue;
        }

        /// <summary>
        /// Called by the timer with the remaining time. The cost is recomputed from the remaining
        /// minutes without the buff reduction used in SetUI, and the label switches to the shared
        /// time format.
        /// </summary>
        void TimerAction(System.TimeSpan timeSpan)
        {
            _packImmediatelyOpenCandyCost = FENNODEXUtil.GetPackImmediatelyOpenCost(timeSpan.TotalMinutes);
            _boosterPackTimerLabel.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
            _boosterPackOpenNowCost.text = _packImmediatelyOpenCandyCost.ToString();
        }
        #endregion

        #region Button Click
        /// <summary>
        /// The sound plays only for a locked pack. ClosePopup runs before the callback, which also
        /// stops the timer.
        /// </summary>
        void OpenButtonClick()
        {
            if (_boosterData == null)
                return;

            // 즉시 개봉이 아닌 경우에만 사운드
            if (!_boosterData.isUnlocked)
            {
                QUADABEX.ResourceLoader.PlayEffectSound("Sound/Se/", "pack_time_sound", false);
            }
            ClosePopup();
            if (_openButtonClickAction != null)
                _openButtonClickAction(_boosterData);
        }

        void OpenNowButtonClick()
        {
            if (_boosterData == null)
                return;

            // careNow is true for a locked pack, or for an unlocked pack still before its open
            // time. It is false once the open time has passed, and then the candy check is
            // skipped.
            var careNow = _boosterData.isUnlocked
                ? !GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _openTime)
                : true;
            // The cost is cast to ulong so it can be compared with the stored candy. On a
            // shortfall, a toast and a failure sound are shown and the popup stays open.
            if (careNow && (ulong)_packImmediatelyOpenCandyCost > GSingleton<StorageUser>.instance.candy)
            { // 보유금액이 부족한 상황인지 체크한다.
                var message = System.String.Format(QUADABEX.TableUIString.GetUIString(702), FENNODEXUtil.GetWealthName(QUADABEX.WealthType.Candy));
                FENNODEXUtil.OnToastMessageAndEffectSound(message, "Sound/Se/", "failure_sound");
                return;
            }

            // careNow is passed on so the callback knows whether the open happened before the
            // pack's open time.
            ClosePopup();
            if (_openNowButtonClickAction != null)
                _openNowButtonClickAction(_boosterData, careNow);
        }

        #endregion
    }
    #endregion
}
