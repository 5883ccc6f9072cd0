/*
 * Queues notices and shows them one at a time on top of the UI. SetMessage adds a notice and keeps
 * the list sorted by next show time, and a table notice whose nonzero sequence is already queued
 * is merged into that entry. A coroutine started in OnEnable waits one second whenever a notice is
 * on screen, the list is empty, the scene is Loading or StartUp, or the earliest notice is not yet
 * due. Otherwise it shows the head notice through a prefab that is created on first use under the
 * UIRoot. Each showing lowers the notice's remaining count, which either moves its time forward
 * one interval or removes it, and the prefab's end callback hides the prefab so the next notice
 * can show.
 */
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;


namespace FENNODEX
{
    public class TopNotification : QUADABEX.MonoSingleton<TopNotification>
    {
        private const string TOP_NOTIFICATION_PREFAB_PATH = "UIPrefab/TopNotificationPrefab";
        /// <summary>
        /// When a title or message begins with this marker, GetText strips it and fills {0} with
        /// the remaining time span.
        /// </summary>
        private const string REMAINING_TIME_KEY_WORD = "[REMAINING_TIME]";

        private Transform _uiRoot;
        private TopNotificationPrefab _topNotificationPrefab;
        /// <summary>
        /// Re-sorted by startTime, earliest first, after every add and every showing, so the
        /// coroutine only has to look at index 0.
        /// </summary>
        private List<TopNotificationData> _messageList = new List<TopNotificationData>();
        /// <summary>
        /// This one wait object is reused for every one-second pause of the coroutine.
        /// </summary>
        private WaitForSeconds _updateDelay = YieldUtil.GetWaitForSeconds(1.0f);

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        private void OnEnable()
        {
            // The coroutine is started and stopped by name, so the string must match the method
            // name; disabling the object stops the queue, and enabling it restarts the loop from
            // the top.
            StartCoroutine("UpdateMessageList");
        }

        private void OnDisable()
        {
            StopCoroutine("UpdateMessageList");
        }

        /// <summary>
        /// Caches the first UIRoot found in the scene; when none exists it logs an error, returns
        /// null and caches nothing, so the next call searches again.
        /// </summary>
        private Transform GetUIRootTransform()
        {
            if (_uiRoot != null)
            {
                return _uiRoot;
            }

            // 메인 UIRoot에 메시지를 띄워준다.
            var uiRoot = FindObjectOfType<UIRoot>();
            if (uiRoot == null)
            {
                QUADABEX.Debug.LogError("[TopNotification] GetUIRootTransform, Can't find 'UIRoot'");
                return null;
            }

            _uiRoot = uiRoot.transform;
            return _uiRoot;
        }

        /// <summary>
        /// Three-way compare of two times: ascending by default, descending when isOrderBy is set.
        /// For example, if x is earlier than y the result is -1, or 1 with isOrderBy.
        /// </summary>
        private int Sort(System.DateTime x, System.DateTime y, bool isOrderBy = false)
        {
            if (x < y)
            {
                return (isOrderBy) ? 1 : -1;
            }
            else if (x > y)
            {
                return (isOrderBy) ? -1 : 1;
            }

            return 0;
        }

        /// <summary>
        /// Comparison used by List.Sort to put the earlier startTime first; List.Sort is not
        /// stable, so notices with equal times may swap places.
        /// </summary>
        private int SortTopNotificationData(TopNotificationData notificationDataX, TopNotificationData notificationDataY)
        {
            // 시간이 빠른 순으로 sorting
            var timeX = notificationDataX.startTime;
            var timeY = notificationDataY.startTime;
            bool isOderBy = false;
            return Sort(timeX, timeY, isOderBy);
        }

        // 예외 처리(게임 실행 중에 같은 이름의 서버 푸시를 다시 받았을 경우)를 제외한 모든 테이블 공지는 해당 메소드로 푸시 요청된다.
        public void SetMessage(string titleText, string messageText)
        {
            // Forced notices get sequence 0 and the current server time, so they are due at once
            // and the sequence loop below never merges them.
            TopNotificationData notificationData = new TopNotificationData(titleText, messageText);
            _messageList.Add(notificationData);
            _messageList.Sort(SortTopNotificationData);
        }

        /// <summary>
        /// The new data is built first, including its catch-up over show slots already passed, and
        /// is then either copied into the first queued entry with the same nonzero sequence or
        /// appended.
        /// </summary>
        public void SetMessage(ulong sequence, long startTime, long endTime, int showCount, string titleText, string messageText)
        {
            TopNotificationData notificationData = new TopNotificationData(sequence, startTime, endTime, showCount, titleText, messageText);

            bool isMatched = false;
            TopNotificationData oldNotificationData = null;
            for (int i = 0; i < _messageList.Count; ++i)
            {   // 이미 등록된 테이블 공지(강제 공지 제외)인가?
                oldNotificationData = _messageList[i];
                if (oldNotificationData.sequence == 0)
                {   // 강제 공지는 sequence = 0 이고 예외의 경우이므로 continue;
                    continue;
                }

                if (oldNotificationData.sequence == sequence)
                {
                    // Overwrites every field of the queued entry, including its remaining count,
                    // so a repeated push restarts that notice's schedule from the new data.
                    oldNotificationData.UpdateData(notificationData);
                    isMatched = true;
                    break;
                }
            }

            if (isMatched == false)
            {   // 새로 추가되는 테이블 공지인 경우
                _messageList.Add(notificationData);
            }

            // Sorting is needed in both cases, because a merged entry's start time may have moved.
            _messageList.Sort(SortTopNotificationData);
        }

        private IEnumerator UpdateMessageList()
        {
            while (true)
            {
                if (_topNotificationPrefab != null && _topNotificationPrefab.gameObject.activeInHierarchy)
                {   // 기존에 메시지가 떠있는 상태일 경우, 새로 도착한 메시지는 기존 메시지가 끝난 후 띄운다.
                    yield return _updateDelay;
                    continue;
                }

                if (_messageList.Count <= 0)
                {   // 새로 도착한 메시지가 없는 경우
                    yield return _updateDelay;
                    continue;
                }

                var currentScene = SceneChanger.curScene;
                if (currentScene == QUADABEX.SceneList.Loading || currentScene == QUADABEX.SceneList.StartUp)
                {   // 로딩 화면과 스타트업 화면 위로는 메시지를 띄우지 않도록 합니다.
                    yield return _updateDelay;
                    continue;
                }

                // Only the head is checked: the list is sorted, so if the head is not due, no
                // later entry is due either.
                var topNotificationData = _messageList[0];
                var isTimeOver = ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, topNotificationData.startTime);
                if (isTimeOver == false)
                {   // 표시 시간이 되지 않은 메시지는 아직 표시하지 않습니다.
                    yield return _updateDelay;
                    continue;
                }

                // This is the one branch that does not yield; the next pass finds the prefab
                // active and waits there instead.
                SetTopNotification(topNotificationData);
            }
        }

        /// <summary>
        /// Creates the prefab once under the UI root and leaves it inactive; a destroyed Unity
        /// object compares equal to null, so in that case it is created again.
        /// </summary>
        private TopNotificationPrefab GetTopNotificationPrefab()
        {
            if (_topNotificationPrefab == null)
            {
                var parentTransform = GetUIRootTransform();
                _topNotificationPrefab = QUADABEX.ResourceLoader.CreatePrefab(TOP_NOTIFICATION_PREFAB_PATH, parentTransform, false).GetComponent<TopNotificationPrefab>();
                _topNotificationPrefab.gameObject.SetActive(false);
            }

            return _topNotificationPrefab;
        }

        private void SetTopNotification(TopNotificationData topNotificationData)
        {
            // This guard matters because the method ends by removing index 0; the caller always
            // passes the head of the list.
            if (_messageList.Count <= 0)
            {
                QUADABEX.Debug.LogError("[TopNotifiaction] SetTopNotification, _messageList.Count <= 0");
                return;
            }

            var notiMessagePrefab = GetTopNotificationPrefab();
            // The prefab is activated before SetData, so the coroutine treats it as on screen
            // until DisplayTopNotificationEnd hides it.
            notiMessagePrefab.gameObject.SetActive(true);

            string title = GetText(topNotificationData.titleText, topNotificationData);
            string text = GetText(topNotificationData.messageText, topNotificationData);
            notiMessagePrefab.SetData(title, text, DisplayTopNotificationEnd);

            // The texts are built before the count is lowered, so the shown span uses the current
            // start. Example: with a window of 10:00 to 10:30 and 3 showings, the first shows 30
            // minutes and start moves to 10:10, so the next shows 20 minutes.
            bool isShowTopNotificationDoneAllCount = topNotificationData.IsRemovedDataByDecreaseShowCount();
            if (isShowTopNotificationDoneAllCount == true)
            {   // 남은 표시 횟수가 0일경우 목록에서 제거한다.
                _messageList.RemoveAt(0);
            }
            else
            {   // 남은 표시 횟수차감 시간만큼 뒤로 갈 경우, 정렬 상태가 변하므로 다시 정렬해준다.
                _messageList.Sort(SortTopNotificationData);
            }
        }

        /// <summary>
        /// Passed to the prefab as its end callback; hiding the prefab lets the coroutine go on to
        /// the next due notice.
        /// </summary>
        private void DisplayTopNotificationEnd()
        {   //! 코루틴 애니메이션 끝남 
            var notiMessagePrefab = GetTopNotificationPrefab();
            notiMessagePrefab.gameObject.SetActive(false);
        }

        /// <summary>
        /// Null or empty text gives an empty string; any other text without the leading marker is
        /// returned unchanged.
        /// </summary>
        private string GetText(string text, TopNotificationData notificationData)
        {
            string changedText = text;

            if (string.IsNullOrEmpty(changedText) == true)
            {
                return string.Empty;
            }

            // Text starting with the keyword has the keyword removed and then has {0} replaced by
            // the remaining time. Any other braces in that text stay as they are.
            if (changedText.StartsWith(REMAINING_TIME_KEY_WORD))
            {
                changedText = changedText.Remove(0, REMAINING_TIME_KEY_WORD.Length);

                // The span is end minus the current start, so it shrinks as showings advance the
                // start; for a forced notice the two times are equal and the span is zero.
                System.TimeSpan remainingTimeSpan = (notificationData.endTime - notificationData.startTime);
                changedText = changedText.Replace("{0}", FENNODEXUtil.GetDisplayTimeString(remainingTimeSpan));
            }

            return changedText;
        }

        /// <summary>
        /// One queued notice. startTime is the next time it will be shown, at first its start (or
        /// the slot it was created in, if late), and it advances after each showing.
        /// </summary>
        public class TopNotificationData
        {
            private ulong _sequence;
            private System.DateTime _startTime;
            private System.DateTime _endTime;
            private int _remainingShowCount;           // 남은 표시 횟수
            /// <summary>
            /// Gap between showings in milliseconds: the total window divided by the count. For
            /// example, a 60-minute window with 3 showings gives 1,200,000 ms, so showings fall at
            /// the start, +20 and +40 minutes.
            /// </summary>
            private double _nextNotificationMillieSecond;   // 다음 표시 시간
            private string _titleText = string.Empty;
            private string _messageText = string.Empty;

            public TopNotificationData(ulong sequence_, long startTime_, long endTime_,
                int remainingShowCount_, string titleText_, string messageText_)
            {
                _sequence = sequence_;
                _startTime = Util.ConvertUnixTimeToDateTime((double)startTime_);
                _endTime = Util.ConvertUnixTimeToDateTime((double)endTime_);
                _remainingShowCount = remainingShowCount_;
                // A count of zero or less is treated as a single showing, which also keeps the
                // interval below finite.
                if (_remainingShowCount <= 0)
                {
                    _remainingShowCount = 1;
                }

                var totalTimeSpan = (_endTime - _startTime);
                _nextNotificationMillieSecond = totalTimeSpan.TotalMilliseconds / _remainingShowCount;

                _titleText = titleText_;
                _messageText = messageText_;

                // Catches up when created late by skipping showings whose slot has already passed,
                // that is whose next slot is due too. The first slot is start itself. If every slot
                // has passed, the count reaches 0, and the first showing still happens and then
                // removes the notice.
                if (_remainingShowCount > 1)
                {
                    while (_remainingShowCount > 0)
                    {   // 이벤트 표시 시간전에 함수 호출이 늦을 경우를 대비 
                        // Example: start 10:00, a 20-minute interval, count 3, created at 10:25.
                        // The 10:20 slot has passed, so start becomes 10:20 and the count 2. The
                        // 10:40 slot has not passed, so the loop stops and the notice is due at
                        // once.
                        var elapsedDateTime = _startTime.AddMilliseconds(_nextNotificationMillieSecond);
                        var isTimeOver = ServerTimeManager.instance.IsTimeOver(ServerType.kLobby, elapsedDateTime);
                        if (isTimeOver == false)
                        {
                            break;
                        }

                        _startTime = elapsedDateTime;
                        --_remainingShowCount;
                    }
                }
            }

            /// <summary>
            /// A forced notice is due at the current lobby server time, is shown once, and has a
            /// zero interval and a zero remaining-time span.
            /// </summary>
            public TopNotificationData(string titleText_, string messageText_)
            {
                _sequence = 0;
                _startTime = ServerTimeManager.instance.GetServerTime(ServerType.kLobby);
                _endTime = _startTime;
                _remainingShowCount = 1;
                _nextNotificationMillieSecond = 0;
                _titleText = titleText_;
                _messageText = messageText_;
            }

            public ulong sequence
            {
                get
                {
                    return _sequence;
                }
            }

            public System.DateTime startTime
            {
                get
                {
                    return _startTime;
                }
            }

            public System.DateTime endTime
            {
                get
                {
                    return _endTime;
                }
            }

            public string titleText
            {
                get
                {
                    return _titleText;
                }
            }

            public string messageText
            {
                get
                {
                    return _messageText;
                }
            }
            
            /// <summary>
            /// Counts one showing. While showings remain, it moves the next show time forward one
            /// interval and returns false; otherwise it returns true so the caller removes the
            /// entry. A count of 1 returns true at once.
            /// </summary>
            public bool IsRemovedDataByDecreaseShowCount()
            {
                // 남은 표시 횟수차감
                --_remainingShowCount;

                if (_remainingShowCount > 0)
                {
                    _startTime = _startTime.AddMilliseconds(_nextNotificationMillieSecond);
                    return false;
                }

                return true;
            }

            /// <summary>
            /// When the sequences differ it only logs and changes nothing; the other object's
            /// private fields can be read because both objects are the same class.
            /// </summary>
            public void UpdateData(TopNotificationData topNotificationData)
            {
                if (_sequence != topNotificationData.sequence)
                {
                    QUADABEX.Debug.LogError("[TopNotification] UpdateData, _sequence is not equal.");
                    return;
                }

                _startTime = topNotificationData.startTime;
                _endTime = topNotificationData.endTime;
                _remainingShowCount = topNotificationData._remainingShowCount;
                _nextNotificationMillieSecond = topNotificationData._nextNotificationMillieSecond;
                _titleText = topNotificationData.titleText;
                _messageText = topNotificationData.messageText;
            }
        }
    }
}
