/*
 * Tracks elapsed and remaining battle time in DateTime ticks (10,000,000 per second), either from
 * the wall clock aligned to a server start time or by summing Unity frame deltas. A battle begins
 * with StartTimer, or with StartTimerForSingle, which feeds StartTimer the local clock and a zero
 * gap. Each frame, UpdateTimer advances _playTimeTicks and reports the change since its last call.
 * MakeServerGapTime may be called before or after starting, because ResetTimer leaves the gap
 * untouched. StopTimer, RestartTimer and EndTimer only switch the state that UpdateTimer checks.
 */
using UnityEngine;
using System;

using QUADABEX;

namespace FENNODEX
{
    public class BattleTimer
    {
        public enum TimerState
        {
            Wait,
            Playing,
            Pause,
            End
        }

        // Fields

        private long _totalTimeTicks;
        private long _previousPlayTimeTicks;
        private long _playTimeTicks; // 플레이한 시간
        private long _startUTCTick;
        /// <summary>
        /// Server clock minus local UTC clock, in ticks; adding it to DateTime.UtcNow puts play
        /// time on the server's timeline.
        /// </summary>
        private long _serverTimeTickGap;

        private TimerState _timerState;

        // Construction
        public BattleTimer()
        {
        }

        //  Property

        public long leftTimeTicks { get { return _totalTimeTicks - _playTimeTicks; } }
        public double leftTimeSecond { get { return (_totalTimeTicks - _playTimeTicks) / (double)10000000; } }

        public long playTimeTicks { get { return _playTimeTicks; } }
        public double playTimeSecond { get { return _playTimeTicks / (double)10000000; } }
        public long prevTimeTicks { get { return _previousPlayTimeTicks; } }
        public double prevTimeSecond { get { return _previousPlayTimeTicks / (double)10000000; } }

        public double serverTickGap { get { return _serverTimeTickGap; } }
        public TimerState timerState { get { return _timerState; } }

        /// <summary>
        /// Absolute tick of the current play position: the start tick plus elapsed ticks, on the
        /// same epoch-based scale that ConvertMakeTime produces.
        /// </summary>
        public long serverPlayTime { get { return _playTimeTicks + _startUTCTick; } }

        //  Implement

        private void ResetTimer()
        {
            _totalTimeTicks = 0L;
            _previousPlayTimeTicks = 0L;
            _playTimeTicks = 0L;
            _startUTCTick = 0L;
            _timerState = TimerState.Wait;
        }

        public void StopTimer()
        {
            _timerState = TimerState.Pause;
        }

        public void EndTimer()
        {
            _timerState = TimerState.End;
        }

        public void RestartTimer()
        {
            _timerState = TimerState.Playing;
        }

        public void MakeServerGapTime(long currentServerMilliseconds)
        {
            long makeCurrentServerTicks = ConvertMakeTime(currentServerMilliseconds);
            _serverTimeTickGap = makeCurrentServerTicks - DateTime.UtcNow.Ticks;
        }

        public long ConvertMakeTime(long currentMilliseconds)
        {
            // Milliseconds since the Unix epoch become DateTime ticks counted from year 1; e.g.
            // 1,000 ms yields the epoch's ticks plus 10,000,000.
            return new DateTime(1970, 1, 1).AddMilliseconds(currentMilliseconds).Ticks;
        }

        public void StartTimerForSingle(double totalTimeSecond)
        {
            DateTime epoch = new DateTime(1970, 1, 1);
            // Current UTC time as whole milliseconds since the epoch, so StartTimer turns it back
            // into a start tick truncated to the millisecond.
            long currentServerMilliseconds = (DateTime.UtcNow.Ticks - epoch.Ticks) / System.TimeSpan.TicksPerMillisecond;

            _serverTimeTickGap = 0;
            StartTimer(currentServerMilliseconds, totalTimeSecond);
        }

        public void StartTimer(long startMilliseconds, double totalTimeSecond)
        {
            QUADABEX.Debug.LogWarning("==============================Battle Start Timer");

            ResetTimer();

            // Three seconds are added to the requested length; e.g. 180 s gives (180 + 3) *
            // 10,000,000 = 1,830,000,000 ticks.
            _totalTimeTicks = (long)((totalTimeSecond + 3) * 10000000);

            DateTime epoch = new DateTime(1970, 1, 1);
            long startUtcTick = epoch.AddMilliseconds(startMilliseconds).Ticks;

            _startUTCTick = startUtcTick;
            _playTimeTicks = 0;
            _timerState = TimerState.Playing;
        }

        public long UpdateTimer(out long deltaTimeTicks, bool isLocal = false)
        {
            deltaTimeTicks = 0;

            // Paused, ended or waiting timers neither advance nor overwrite the previous value,
            // and they report a zero delta.
            if (_timerState != TimerState.Playing)
                return _playTimeTicks;

            _previousPlayTimeTicks = _playTimeTicks;

            // Local mode sums frame deltas, so paused frames add nothing; server mode recomputes
            // from the clock, so time spent in Pause is counted once Playing resumes.
            if (isLocal)
                _playTimeTicks = _playTimeTicks + (long)(Time.deltaTime * 10000000);
            else
                _playTimeTicks = DateTime.UtcNow.Ticks + _serverTimeTickGap - _startUTCTick;

            deltaTimeTicks = _playTimeTicks - _previousPlayTimeTicks;

            return _playTimeTicks;
        }
    }
}
