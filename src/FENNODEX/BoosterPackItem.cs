/*
 * Drives one booster pack slot through three states derived from its BoosterData: locked
 * (kNormal), unlocked and counting down (kWaiting), and ready to open (kOpen). Initialize caches
 * the child widgets, wires the backboard button, attaches a FENNODEXTimer and stores three
 * callbacks. SetData then stores the data, and each refresh runs SetBoosterPackState followed by
 * SetBoosterPackUI. While waiting, every timer tick rewrites the remaining time and the
 * immediate-open gem cost. When the countdown ends, the timer reruns the same state and UI pair. A
 * backboard click hands the data to the callback that matches the current state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace FENNODEX
{
    public class BoosterPackItem : MonoBehaviour
    {
        /// <summary>
        /// Declared without explicit values, so kNormal is 0, which is also the value
        /// _currentStatus holds before the first SetBoosterPackState.
        /// </summary>
        private enum BoosterPackState
        {
            kNormal,
            kWaiting,
            kOpen
        }

        /// <summary>
        /// Keys into the child dictionaries from TREE.GetChildList. The nested enums below index
        /// one level deeper: under the normal parent, under the waiting parent, and under the cash
        /// arrow inside the waiting parent.
        /// </summary>
        private enum Parts
        {
            kBackboardButton = 0,
            kBoosterPackImageParent = 1,
            kBoosterPackSeasonName = 2,
            kBoosterNormal = 10,
            kBoosterWaiting = 11,
            kBoosterOpen = 12
            
        }

        private enum BoosterNormalParts
        {
            kOpenSpendTime = 1
        }

        private enum BoosterWaitingParts
        {
            kCashArrow = 1,
            kRemainingTime = 2
        }

        private enum CashArrowParts
        {
            kCost = 1,
        }

        public BoosterData boosterData
        {
            get
            {
                return _boosterData;
            }
        }

        private PackUIComponent _packUIComponent = null;
        private UITweener _boosterPackImageTweener = null;
        private UILabel _boosterPackSeasonNameLabel = null;
        private GameObject _boosterPackNormalParent = null;
        private GameObject _boosterPackWaitingParent = null;
        private GameObject _boosterPackOpenParent = null;
                
        private UILabel _boosterPackNormalOpenSpendTime = null;

        private UILabel _boosterPackWaitingRightOffOpenCost = null;
        private UILabel _boosterPackWaitingOpenRemainingTime = null;

        private FENNODEXTimer _boosterPackWaitingTimer = null;

        // 평상시 팩 오픈 시간 텍스트 색상
        [SerializeField]
		private Color _openTimeLabelNormalEffectColor = Color.white; 
        // 버프 효과 받았을 때 팩 오픈 시간 텍스트 색상
        [SerializeField]
		private Color _openTimeLabelBuffAppliedEffectColor = Color.white;

        private BoosterPackState _currentStatus;    
        private BoosterData _boosterData;
        /// <summary>
        /// Open time converted from the Unix value in BoosterData. It is compared with lobby server
        /// time to choose between kWaiting and kOpen, and it is the countdown target while waiting.
        /// </summary>
        private DateTime _openTime;
        /// <summary>
        /// Copied from the data once SetData's table check passes; reused to fetch the shop table
        /// entry and the pack image on each UI refresh.
        /// </summary>
        private int _tableNo;

        // 잠금해제
        private System.Action<BoosterData> _boosterPackUnlockAction;
        // 내용 확인
        private System.Action<BoosterData> _boosterPackInfoPopupOpenAction;
        // 오픈
        private System.Action<BoosterData> _boosterPackOpenAction;

        /// <summary>
        /// Must run before SetData, because every field the state and UI methods read is assigned
        /// here. Each call adds a new timer component and a new click handler.
        /// </summary>
        public void Initialize(System.Action<BoosterData> boosterPackUnlockAction, System.Action<BoosterData> boosterPackInfoPopupOpenAction, System.Action<BoosterData> boosterPackOpenAction)
        {
            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(gameObject);
            Dictionary<int, GameObject> normalChildList = null;
            Dictionary<int, GameObject> waitingChildList = null;
            _packUIComponent = childList[(int)Parts.kBoosterPackImageParent].GetComponent<PackUIComponent>();
            _packUIComponent.Initialize();

            _boosterPackImageTweener = _packUIComponent.GetComponent<UITweener>();
            _boosterPackSeasonNameLabel = childList[(int)Parts.kBoosterPackSeasonName].GetComponent<UILabel>();
            _boosterPackNormalParent = childList[(int)Parts.kBoosterNormal];
            _boosterPackWaitingParent = childList[(int)Parts.kBoosterWaiting];
            _boosterPackOpenParent = childList[(int)Parts.kBoosterOpen];

            UIButton backboardButton = childList[(int)Parts.kBackboardButton].GetComponent<UIButton>();
            EventDelegate.Add(backboardButton.onClick, BackboardButtonClick);

            normalChildList = TREE.GetChildList<GameObject>(_boosterPackNormalParent);
            _boosterPackNormalOpenSpendTime = normalChildList[(int)BoosterNormalParts.kOpenSpendTime].GetComponent<UILabel>();

            waitingChildList = TREE.GetChildList<GameObject>(_boosterPackWaitingParent);
            _boosterPackWaitingOpenRemainingTime = waitingChildList[(int)BoosterWaitingParts.kRemainingTime].GetComponent<UILabel>();
            // Reuses the variable to step one level further down, into the cash arrow's children,
            // to reach the cost label.
            waitingChildList = TREE.GetChildList<GameObject>(waitingChildList[(int)BoosterWaitingParts.kCashArrow]);
            _boosterPackWaitingRightOffOpenCost = waitingChildList[(int)CashArrowParts.kCost].GetComponent<UILabel>();

            // Each tick updates the waiting labels. At the end, the state is recomputed against
            // server time and the UI redrawn, so an elapsed countdown can move the slot out of
            // kWaiting.
            _boosterPackWaitingTimer = gameObject.AddComponent<FENNODEXTimer>();
            _boosterPackWaitingTimer.SetTimerAction(TimerAction);
            _boosterPackWaitingTimer.SetTimeEndAction(SetBoosterPackState, SetBoosterPackUI);

            _boosterPackUnlockAction = boosterPackUnlockAction;
            _boosterPackInfoPopupOpenAction = boosterPackInfoPopupOpenAction;
            _boosterPackOpenAction = boosterPackOpenAction;
        }

        /// <summary>
        /// Null data, or data whose table number has no shop item entry, hides the slot and returns
        /// before anything is stored, so earlier data stays in the fields.
        /// </summary>
        public void SetData(BoosterData boosterData) 
        {
            if (boosterData == null) 
            {
                gameObject.SetActive(false);
                return;
            }

            
            // 현재 클라에 없는 테이블은 표시를 안한다
            if (QUADABEX.TableShopItem.GetData(boosterData.tableNo) == null)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);

            _boosterData = boosterData;
            _openTime = Util.ConvertUnixTimeToDateTime(_boosterData.openTime);
            _tableNo = _boosterData.tableNo;
            
            SetBoosterPackState();
            SetBoosterPackUI();
        }

        /// <summary>
        /// The order of checks matters: the lock check comes first, so a locked pack is kNormal
        /// whatever its open time; an unlocked pack waits until the lobby server clock passes
        /// _openTime.
        /// </summary>
        private void SetBoosterPackState()
        {
            if (_boosterData == null) 
            {
                return;    
            }
            
            if (!_boosterData.isUnlocked) 
            {
                _currentStatus = BoosterPackState.kNormal;
            } 
            else if (!GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, _openTime)) 
            {
                _currentStatus = BoosterPackState.kWaiting; 
            } 
            else 
            {
                _currentStatus = BoosterPackState.kOpen; 
            }

            QUADABEX.Debug.Log("[BoosterPackItem] SetBoosterPackState, CurrentState = " + _currentStatus.ToString());
        }

        private void SetBoosterPackUI()
        {
            if (_boosterData == null) {
                return;
            }

            // Not null-checked here; SetData only stores data whose table entry exists.
            QUADABEX.TableShopItemData data = QUADABEX.TableShopItem.GetData(_tableNo);

            _packUIComponent.SetPackImagePath(_tableNo, true);
            _boosterPackSeasonNameLabel.text = FENNODEXUtil.GetTierName(_boosterData.tier);
            
            // Reset on every refresh so the pack image tween starts from its beginning and plays
            // forward only in the kOpen case.
            _boosterPackImageTweener.ResetToBeginning();
            switch(_currentStatus)
            {
                case BoosterPackState.kNormal:
                    // 로컬시간으로해도 상관 없다
                    DateTime currentTime = DateTime.UtcNow;
                    // Adding and then subtracting the same instant leaves exactly gainCoolTime
                    // seconds; for example, 7200 gives a two-hour span.
                    TimeSpan leftTimeSpan = currentTime.AddSeconds(data.gainCoolTime) - currentTime;
                    // The reduction suffix and highlight colour apply only when the buff on pack
                    // slot opening is of the pack-open-time-down type; any other buff, or no buff,
                    // keeps the normal colour.
                    BuffData appliedBuffData =  GSingleton<BuffDataManager>.instance.GetAppliedBuffDataByAppliedType(QUADABEX.WealthType.SlotOpenPack);

                    bool isOpenTimeReduced = false;
                    if (appliedBuffData != null && appliedBuffData.buffType == QUADABEX.ShopBuffType.PackOpenTimeDown)
                    {
                        isOpenTimeReduced = true;
                    }

                    string displayPackOpenTimeString = GetDisplayPackOpenTimeString(leftTimeSpan);
                    if (isOpenTimeReduced)
                    {
                        displayPackOpenTimeString += "(-" + QUADABEX.TableBuff.GetBuffApplyInfoValueString(appliedBuffData.buffTableData) + ")";
                    }
                    
                    _boosterPackNormalOpenSpendTime.effectColor = isOpenTimeReduced ? _openTimeLabelBuffAppliedEffectColor : _openTimeLabelNormalEffectColor;
                    _boosterPackNormalOpenSpendTime.text = displayPackOpenTimeString;
                    break;
                case BoosterPackState.kWaiting:
                    // In the waiting state, the colour comes from the pack's own isOpenTimeReduced
                    // flag rather than from the currently applied buff.
                    _boosterPackWaitingOpenRemainingTime.effectColor = _boosterData.isOpenTimeReduced ? _openTimeLabelBuffAppliedEffectColor : _openTimeLabelNormalEffectColor;
                    _boosterPackWaitingTimer.StartTimer(_openTime);
                    break;
                case BoosterPackState.kOpen:
                    _boosterPackImageTweener.PlayForward();
                    break;
                default:
                    break;
            }

            // Exactly one state parent is shown, and the season name label appears only with the
            // locked view.
            _boosterPackSeasonNameLabel.gameObject.SetActive(_currentStatus == BoosterPackState.kNormal);
            _boosterPackNormalParent.SetActive(_currentStatus == BoosterPackState.kNormal);
            _boosterPackWaitingParent.SetActive(_currentStatus == BoosterPackState.kWaiting);
            _boosterPackOpenParent.SetActive(_currentStatus == BoosterPackState.kOpen);

        }

        /// <summary>
        /// 시간 또는 초 단위로 Display
        /// </summary>
        /// <returns>The display pack open time string.</returns>
        /// <param name="timeSpan">Time span.</param>
        string GetDisplayPackOpenTimeString(TimeSpan timeSpan)
        {
            string displayString = "-";
            // Whole hours are used when there is at least one: 90 minutes truncates to 1 and uses
            // the hours string. A positive span under an hour, such as 45 minutes, puts its 2700
            // total seconds into the seconds string. Zero or a negative span keeps "-".
            if ((int)timeSpan.TotalHours > 0)
            {
                displayString = string.Format(QUADABEX.TableUIString.GetUIString(719), (int)timeSpan.TotalHours);
            }
            else if (timeSpan.TotalMilliseconds > 0)
            {
                displayString = string.Format(QUADABEX.TableUIString.GetUIString(487), (int)timeSpan.TotalSeconds);
            }
            return displayString;
        }

        /// <summary>
        /// Runs on every timer tick with the remaining span. The gem cost is recomputed from the
        /// remaining total minutes, so the cost label and the time label stay in step.
        /// </summary>
        private void TimerAction(TimeSpan timeSpan)
        {
            int gemCost = FENNODEXUtil.GetPackImmediatelyOpenCost(timeSpan.TotalMinutes);

            _boosterPackWaitingOpenRemainingTime.text = FENNODEXUtil.GetDisplayTimeString(timeSpan);
            _boosterPackWaitingRightOffOpenCost.text = gemCost.ToString();
        }

        /// <summary>
        /// Dispatches on the state set by the last refresh; if no callback was supplied for that
        /// state, the click does nothing.
        /// </summary>
        private void BackboardButtonClick()
        {
            switch (_currentStatus) 
            {
                case BoosterPackState.kNormal :
                    if (_boosterPackUnlockAction != null) 
                    {
                        _boosterPackUnlockAction(_boosterData);
                    }
                    break;
                case BoosterPackState.kWaiting:
                     if (_boosterPackInfoPopupOpenAction != null) 
                     {
                         _boosterPackInfoPopupOpenAction(_boosterData);
                     }
                    break;
                case BoosterPackState.kOpen:
                     if (_boosterPackOpenAction != null) 
                     {
                         _boosterPackOpenAction(_boosterData);
                     }
                    break;
            }
        }
    }
}
