/*
 * Keeps a table of scheduled local notifications keyed by ID, saved as JSON under one PlayerPrefs
 * key, and leaves scheduling with the OS to subclass hooks. Initialize must run first: it loads
 * the saved table, skips keys that are not integers, prunes and re-saves. Every change goes
 * through UpdatePushDataTextFile, which drops entries whose launch time has passed or will not
 * parse before saving. RegisterAllPushAlarm and RemoveRegisterAllPushAlarm walk the pruned table
 * and call RegisterPushAlarm or RemoveRegisterPushAlarm for each entry.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using JsonFx.Json;

namespace QUADABEX
{
    public class LocalPushBase
    {
        protected class BasePushAlarmInfo
        {
            public int _pushRegisterID;
            public int _pushLaunchDelayMillisecond;
            /// <summary>
            /// Written with DateTime.ToString() and read back with DateTime.TryParse, both in the
            /// current culture; an entry that does not parse is dropped.
            /// </summary>
            public string _pushLaunchTime;
            public string _pushTitle;
            public string _pushDescription;
        }
        const string PLAYERPREFS_KEY = "PUSH_ALARM_DATA";

        /// <summary>
        /// Null until Initialize runs, and every public method except Initialize dereferences it.
        /// </summary>
        protected Dictionary<int, BasePushAlarmInfo> _basePushAlarmInfoDictionary;

        /// <summary>
        /// Push ID, 등록 함수 실행시 해당 값을 사용하여 알람 제거 가능
        /// </summary>
        /// <returns>Push ID</returns>
        protected int GetPushID()
        {
            // The counter persists across runs. Example: a stored 5 returns 6 and saves 6. IDs
            // start at 1, which leaves 0 free to mean "generate one" in AddPushAlarmData.
            int pushID = PlayerPrefs.GetInt("PUSH_COUNTER", 0);
            pushID++;
            PlayerPrefs.SetInt("PUSH_COUNTER", pushID);
            return pushID;
        }
        private BasePushAlarmInfo GetPushInfo(int pushRegisterID)
        {
            // Returns null for an unknown ID instead of throwing.
            if (_basePushAlarmInfoDictionary.ContainsKey(pushRegisterID) == false)
            {
                return null;
            }
            return _basePushAlarmInfoDictionary[pushRegisterID];
        }
        private void RemovePassedPushAlarm()
        {
            // The survivors are copied into a new dictionary, because removing entries while
            // enumerating would throw.
            Dictionary<int, BasePushAlarmInfo> newDictionary = new Dictionary<int, BasePushAlarmInfo>();

            TimeSpan timeSpanBetweenNow;
            BasePushAlarmInfo tempBasePushAlarmInfo = null;
            IDictionaryEnumerator iterator = _basePushAlarmInfoDictionary.GetEnumerator();
            while (iterator.MoveNext())
            {
                tempBasePushAlarmInfo = iterator.Value as BasePushAlarmInfo;

                DateTime launchTime;
                if (DateTime.TryParse(tempBasePushAlarmInfo._pushLaunchTime, out launchTime) == false)
                {
                    continue;
                }
                // Example: a launch at 10:00:05 with now at 10:00:00 gives +5000 ms, so the entry
                // is kept. Launch times at or before now are dropped.
                timeSpanBetweenNow = launchTime - DateTime.Now;
                if (timeSpanBetweenNow.TotalMilliseconds > 0)
                {
                    newDictionary.Add((int)iterator.Key, tempBasePushAlarmInfo);
                }
            }

            _basePushAlarmInfoDictionary = newDictionary;
        }
        private void UpdatePushDataTextFile()
        {
            RemovePassedPushAlarm();
            // JSON object keys are strings, which is why Initialize reads the table back as
            // string-keyed and parses each key to an int.
            string saveString = JsonWriter.Serialize(_basePushAlarmInfoDictionary);
            PlayerPrefs.SetString(PLAYERPREFS_KEY, saveString);
        }

        public void Initialize()
        {
            _basePushAlarmInfoDictionary = new Dictionary<int, BasePushAlarmInfo>();
            // The "{}" default gives an empty table on first run.
            string saveString = PlayerPrefs.GetString(PLAYERPREFS_KEY, "{}");
            Dictionary<string, BasePushAlarmInfo> loadedPushDictionary = JsonReader.Deserialize<Dictionary<string, BasePushAlarmInfo>>(saveString);
            IDictionaryEnumerator iterator = loadedPushDictionary.GetEnumerator();

            string tempString = string.Empty;
            while (iterator.MoveNext())
            {
                tempString = iterator.Key as string;

                int validationPushID = 0;
                if (int.TryParse(tempString, out validationPushID) == false)
                {
                    continue;
                }

                _basePushAlarmInfoDictionary.Add(validationPushID, iterator.Value as BasePushAlarmInfo);
            }

            // Prunes and saves before the subclass Init hook runs.
            UpdatePushDataTextFile();

            Init();
        }

        public int AddPushAlarmData(string pushTitle, string pushDescription, int pushLaunchMillisecond, int pushRegisterID = 0)
        {
            BasePushAlarmInfo tempPush = new BasePushAlarmInfo();

            // Zero means auto-generate. A caller-supplied ID is used as given and may match a
            // counter-generated one.
            if (pushRegisterID == 0)
            {
                tempPush._pushRegisterID = GetPushID();
            }
            else
            {
                // 특정 아이디를 넣어준 경우
                tempPush._pushRegisterID = pushRegisterID;
            }

            tempPush._pushLaunchDelayMillisecond = pushLaunchMillisecond;
            // Example: 60000 ms gives a launch time one minute from now, stored as a
            // current-culture string.
            tempPush._pushLaunchTime = DateTime.Now.AddMilliseconds(pushLaunchMillisecond).ToString();
            tempPush._pushTitle = pushTitle;
            tempPush._pushDescription = pushDescription;

            // For an existing ID the entry is replaced and the subclass is asked to unregister it.
            // Registration with the OS happens only in RegisterAllPushAlarm.
            if (_basePushAlarmInfoDictionary.ContainsKey(tempPush._pushRegisterID))
            {
                Debug.LogWarning("[LocalPushBase] AddPushAlarm, Already contain key= " + tempPush._pushRegisterID);
                _basePushAlarmInfoDictionary[tempPush._pushRegisterID] = tempPush;
                RemoveRegisterPushAlarm(tempPush._pushRegisterID);
            }
            else
            {
                _basePushAlarmInfoDictionary.Add(tempPush._pushRegisterID, tempPush);
            }
            Debug.Log("[LocalPushBase] AddPushAlarm, ParanoidPush RegisterAlarm regID=" + tempPush._pushRegisterID);
            // Saving also prunes. A delay of 0 or less gives a launch time that is not in the
            // future, so the entry is dropped right away, yet its ID is still returned.
            UpdatePushDataTextFile();

            return tempPush._pushRegisterID;
        }
        public void RemovePushAlarmData(int pushRegisterID)
        {
            if (_basePushAlarmInfoDictionary.ContainsKey(pushRegisterID) == false)
            {
                return;
            }

            _basePushAlarmInfoDictionary.Remove(pushRegisterID);
            Debug.Log("[LocalPushBase] RemovePushAlarm, ParanoidPush RemoveAlarm regID=" + pushRegisterID);
            UpdatePushDataTextFile();
        }
        public void RegisterAllPushAlarm()
        {
            // Pruning first keeps expired alarms from being registered.
            UpdatePushDataTextFile();
            BasePushAlarmInfo tempPushAlarmData = null;

            IDictionaryEnumerator enumerator = _basePushAlarmInfoDictionary.GetEnumerator();
            while (enumerator.MoveNext())
            {
                tempPushAlarmData = enumerator.Value as BasePushAlarmInfo;
                RegisterPushAlarm(tempPushAlarmData);
            }
        }
        public void RemoveRegisterAllPushAlarm()
        {
            // Pruning first means expired entries are never passed to RemoveRegisterPushAlarm.
            UpdatePushDataTextFile();
            BasePushAlarmInfo tempPushAlarmData = null;

            IDictionaryEnumerator enumerator = _basePushAlarmInfoDictionary.GetEnumerator();
            while (enumerator.MoveNext())
            {
                tempPushAlarmData = enumerator.Value as BasePushAlarmInfo;
                RemoveRegisterPushAlarm(tempPushAlarmData._pushRegisterID);
            }
        }

        /// <summary>
        /// These three hooks do nothing by default, so without a subclass the table is only stored.
        /// </summary>
        protected virtual void Init()
        { 
        }
        protected virtual void RegisterPushAlarm(BasePushAlarmInfo pushAlarm)
        {
        }
        protected virtual void RemoveRegisterPushAlarm(int registerPushID)
        { 
        }
    }
}
