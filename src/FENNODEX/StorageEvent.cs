/*
 * Holds content availability windows and timed events received from the lobby server, and answers
 * time-based queries. SetContentsOnData and SetContentsEventData each clear and rebuild their data
 * from an HTTP response array, and event entries are routed to the plunder or quest container by
 * content type. EventData.CurrentEventState classifies an event against a time. The plunder and
 * quest queries call it with the lobby server time converted by Util.ConvertDateTimeToUnixTime,
 * comparing that value directly with the stored start and end doubles.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// Time window during which one content type is switched on, stored as received; nothing here
    /// checks it against the current time.
    /// </summary>
    public class ContentsData
    {
        private QUADABEX.ContentsOnType _contentsType;        // 컨텐츠 타입number
        private double _startTime;                      // 시작일
        private double _endTime;                        // 종료일

        public ContentsData(QUADABEX.ContentsOnType contentsType_, double startTime_, double endTime_)
        {
            _contentsType = contentsType_;
            _startTime = startTime_;
            _endTime = endTime_;
        }

        public QUADABEX.ContentsOnType contentsType { get { return _contentsType; } }
        public double startTime { get { return _startTime; } }
        public double endTime { get { return _endTime; } }
    }

    public class EventData
    {
        private QUADABEX.EventType _eventType;    // 이벤트타입
        private double _startTime;          // 시작일
        private double _endTime;            // 종료일
        private int _increase;              // 증가량

        public EventData(QUADABEX.EventType eventType_, double startTime_, double endTime_, int increase_)
        {
            _eventType = eventType_;
            _startTime = startTime_;
            _endTime = endTime_;
            _increase = increase_;
        }

        public QUADABEX.EventType eventType { get { return _eventType; } }
        public double startTime { get { return _startTime; } }
        public double endTime { get { return _endTime; } }
        public int increase { get { return _increase; } }

        /// <summary>
        /// Uses a half-open window: PROGRESS when start &lt;= currTime &lt; end, READY before the
        /// start, and NONE from the end onwards. Example: with start 100 and end 200, the state is
        /// READY at 50, PROGRESS at 100 and 199, and NONE at 200.
        /// </summary>
        public EventState CurrentEventState(double currTime)
        {
            EventState eventState = EventState.NONE;
            if (_startTime <= currTime && currTime < _endTime)  // 시작 <= 현재 < 종료
            {
                eventState = EventState.PROGRESS;
            }
            else if (currTime < _startTime)                     // 현재 < 시작
            {
                eventState = EventState.READY;
            }
            return eventState;
        }
    }

    /// <summary>
    /// Base container that keeps every added event in arrival order. Subclasses that override
    /// AddEvent and ResetEvent call the base versions so that eventList stays complete.
    /// </summary>
    public abstract class BaseContentsEvent
    {
        // 모든 이벤트 정보.
        protected List<EventData> _eventList = new List<EventData>();
        public List<EventData> eventList { get { return _eventList; } }

        public virtual void AddEvent(EventData event_)
        {
            _eventList.Add(event_);
        }

        public virtual void ResetEvent() 
        {
            _eventList.Clear();
        }
    }

    public class PlunderEvent : BaseContentsEvent
    {
        // 해당 이벤트에 속하는 이벤트 리스트.
        private List<EventData> _battleModeList = new List<EventData>();

        // 이벤트슬롯(한개), 시간이벤트(최대3개).
        private List<EventData> _specialEventList = new List<EventData>();

        /// <summary>
        /// Every event goes into the base list. Normal, Hard and Hell events also go into the
        /// battle mode list, the five listed special types go into the special list, and any other
        /// type goes only into the base list.
        /// </summary>
        public override void AddEvent(EventData event_)
        {
            base.AddEvent(event_);

            switch (event_.eventType)
            {
            case QUADABEX.EventType.Normal:
            case QUADABEX.EventType.Hard:
            case QUADABEX.EventType.Hell:
                _battleModeList.Add(event_);
                break;
            case QUADABEX.EventType.PlunderCardUp:
            case QUADABEX.EventType.GoldUp:
            case QUADABEX.EventType.EXPUp:
            case QUADABEX.EventType.MaNaUnlimited:
            case QUADABEX.EventType.RankingScore:
                _specialEventList.Add(event_);
                break;
            }
        }

        /// <summary>
        /// Clears the base list and both sub-lists so they stay in step.
        /// </summary>
        public override void ResetEvent()
        {
            base.ResetEvent();

            _battleModeList.Clear();
            _specialEventList.Clear();
        }

        /// <summary>
        /// Returns the first battle mode, in insertion order, that is in progress at lobby server
        /// time. If none is, returns the READY mode that starts soonest, or null when there is
        /// neither. Example: at time 1000, with READY modes starting at 1500 and 1200, the 1200
        /// mode is returned.
        /// </summary>
        public EventData GetCurrentPlunderBattleMode()
        {
            double currTime = Util.ConvertDateTimeToUnixTime(GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));

            // 진행중인 모드 찾기.
            for (int i = 0; i < _battleModeList.Count; ++i)
            {
                if (_battleModeList[i].CurrentEventState(currTime) == EventState.PROGRESS)
                {
                    return _battleModeList[i];
                }
            }

            // 진행중인 모드가 없는 경우, 뒤에 남은 모드 중 가장 빠른 모드를 반환.
            double minDistance = double.MaxValue;
            int targetIndex = -1;
            for (int i = 0; i < _battleModeList.Count; ++i)
            {
                if (_battleModeList[i].CurrentEventState(currTime) == EventState.READY)
                {
                    // The strict comparison keeps the earlier list entry when two modes start at
                    // the same time.
                    if (_battleModeList[i].startTime - currTime < minDistance)
                    {
                        minDistance = _battleModeList[i].startTime - currTime;
                        targetIndex = i;
                    }
                }
            }

            if (targetIndex != -1)
            {
                return _battleModeList[targetIndex];
            }

            return null;
        }
    }

    /// <summary>
    /// Uses the base behaviour unchanged; quest events are read through eventList.
    /// </summary>
    public class QuestEvent : BaseContentsEvent
    {

    }

    public class StorageEvent : GSingleton<StorageEvent>
    {
        // 모든 컨텐츠On 리스트.
        private List<ContentsData> _contentsOnList = new List<ContentsData>();
        public List<ContentsData> contentsOnList { get { return _contentsOnList; } }

        // 약탈 컨텐츠 이벤트.
        private PlunderEvent _plunderContents = new PlunderEvent();
        public PlunderEvent plunderContents { get { return _plunderContents; } }

        // 이벤트 퀘스트 컨텐츠 이벤트.
        private QuestEvent _eventQuestContents = new QuestEvent();
        public QuestEvent eventQuestContents { get { return _eventQuestContents; } }

        public void SetContentsOnData(HTTPResponse res)
        {
            _contentsOnList.Clear();

            HTTPResponse[] arr = res.DecodeArr();
            HTTPResponse val = null;
            ContentsData contentsData = null;

            QUADABEX.ContentsOnType contentsType = QUADABEX.ContentsOnType.NONE;
            double startTime = 0;
            double endTime = 0;

            for (int i = 0; i < arr.Length; ++i)
            {
                val = arr[i];

                contentsType = (QUADABEX.ContentsOnType)val.DecodeInt("contentsType");
                startTime = System.Convert.ToDouble(val.DecodeStr("startTime"));
                endTime = System.Convert.ToDouble(val.DecodeStr("endTime"));

                contentsData = new ContentsData(contentsType, startTime, endTime);
                _contentsOnList.Add(contentsData);

                QUADABEX.Debug.LogWarning("\t\ttempEventType : " + contentsType);
            }
        }

        /// <summary>
        /// Resets both containers first, so each response replaces all plunder and quest events.
        /// Elements with any other content type are parsed but not stored.
        /// </summary>
        public void SetContentsEventData(HTTPResponse res)
        {
            _plunderContents.ResetEvent();
            _eventQuestContents.ResetEvent();

            HTTPResponse[] arr = res.DecodeArr();
            HTTPResponse val = null;
            EventData eventData = null;

            QUADABEX.ContentsOnType contentsType = QUADABEX.ContentsOnType.NONE;
            QUADABEX.EventType eventType = QUADABEX.EventType.NONE;
            double startTime = 0;
            double endTime = 0;
            int increase = 0;
            
            for (int i = 0; i < arr.Length; ++i)
            {
                val = arr[i];

                contentsType = (QUADABEX.ContentsOnType)val.DecodeInt("contentsType");
                eventType = (QUADABEX.EventType)val.DecodeInt("eventType");
                startTime = System.Convert.ToDouble(val.DecodeStr("startTime"));
                endTime = System.Convert.ToDouble(val.DecodeStr("endTime"));
                increase = val.DecodeInt("increase");

                eventData = new EventData(eventType, startTime, endTime, increase);

                switch (contentsType)
                {
                    case QUADABEX.ContentsOnType.Plunder:
                        _plunderContents.AddEvent(eventData);
                        break;
                    case QUADABEX.ContentsOnType.EventQuest:
                        _eventQuestContents.AddEvent(eventData);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Maps the three plunder difficulty event types to their battle modes; any other type
        /// gives BattleModeType.NONE.
        /// </summary>
        public QUADABEX.BattleModeType GetPlunderBattleModeType(QUADABEX.EventType eventType)
        {
            QUADABEX.BattleModeType battleModeType = QUADABEX.BattleModeType.NONE;
            
            switch (eventType)
            {
                case QUADABEX.EventType.Normal:
                    battleModeType = QUADABEX.BattleModeType.PlunderNormal;
                    break;
                case QUADABEX.EventType.Hard:
                    battleModeType = QUADABEX.BattleModeType.PlunderHard;
                    break;
                case QUADABEX.EventType.Hell:
                    battleModeType = QUADABEX.BattleModeType.PlunderHell;
                    break;
                default:
                    break;
            }

            return battleModeType;
        }

        /// <summary>
        /// Builds a new list of the quest events in progress at lobby server time; events that are
        /// still READY or have already ended are left out.
        /// </summary>
        public List<EventData> GetOpenedEventQuestList()
        {
            double nowTime = Util.ConvertDateTimeToUnixTime(GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby));
            EventState eventState = EventState.NONE;

            List<EventData> openedEventQuestList = new List<EventData>();

            for (int i = 0; i < _eventQuestContents.eventList.Count; ++i)
            {
                eventState = _eventQuestContents.eventList[i].CurrentEventState(nowTime);
                if (eventState == EventState.PROGRESS)
                {
                    openedEventQuestList.Add(_eventQuestContents.eventList[i]);
                }
            }

            return openedEventQuestList;
        }

        /// <summary>
        /// Returns a new list, in stored order, of the entries whose content type is one of the
        /// four AdventureTime types.
        /// </summary>
        public List<ContentsData> GetBmoGameList()
        {
            QUADABEX.ContentsOnType contentsType = QUADABEX.ContentsOnType.NONE;
            List<ContentsData> contentsList = new List<ContentsData>();

            for (int i = 0; i < _contentsOnList.Count; ++i)
            {
                contentsType = _contentsOnList[i].contentsType;
                switch (contentsType)
                {
                    case QUADABEX.ContentsOnType.AdventureTimePang:
                    case QUADABEX.ContentsOnType.AdventureTimePuzzle:
                    case QUADABEX.ContentsOnType.AdventureTimeRun:
                    case QUADABEX.ContentsOnType.AdventureTimeShooting:
                        contentsList.Add(_contentsOnList[i]);
                        break;
                    default:
                        break;
                }
            }

            return contentsList;
        }
    }
}
