using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 리플레이 저장소.
    /// Each saved replay is two files under persistentDataPath/ReplayBattle/userNo/: the battle
    /// data in fileName.dat (the file ReplayHTTPHandler uploads) and the record in fileName.rec.
    /// The record list is read from the .rec files; battle data is read only when a replay is
    /// watched.
    /// </summary>
    public class StorageReplay : GSingleton<StorageReplay>
    {
        private const string REPLAY_FOLDER = "/ReplayBattle/";

        private const string BATTLE_DATA_EXTENSION = ".dat";

        private const string RECORD_DATA_EXTENSION = ".rec";

        /// <summary>
        /// Writes every field of the [Serializable] replay types, private ones included, as JSON.
        /// </summary>
        private static readonly JsonSerializerSettings SERIALIZER_SETTINGS = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false },
        };

        private ReplayData _playBattleReplayData = null;

        /// <summary>
        /// Newest first.
        /// </summary>
        private List<ReplayData> _recordDataList = new List<ReplayData>();

        private bool _isNewRecord = false;

        /// <summary>
        /// The replay the replay scene plays.
        /// </summary>
        public ReplayData playBattleReplayData
        {
            get { return _playBattleReplayData; }
        }

        public List<ReplayData> recordDataList
        {
            get { return _recordDataList; }
        }

        /// <summary>
        /// Set by a save, cleared when the record room is opened.
        /// </summary>
        public bool isNewRecord
        {
            get { return _isNewRecord; }
            set { _isNewRecord = value; }
        }

        public void SetPlayBattleReplayData(ReplayData replayData)
        {
            _playBattleReplayData = replayData;
        }

        public void ResetPlayBattleReplayData()
        {
            _playBattleReplayData = null;
        }

        /// <summary>
        /// Writes a finished battle under its owner and puts it first in the list.
        /// </summary>
        public void SaveReplayData(ReplayData replayData)
        {
            string filePath = GetFolderPath(replayData.recordData.owner) + replayData.recordData.dataFileName;

            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllText(filePath + BATTLE_DATA_EXTENSION, JsonConvert.SerializeObject(replayData.battleData, SERIALIZER_SETTINGS));
            File.WriteAllText(filePath + RECORD_DATA_EXTENSION, JsonConvert.SerializeObject(replayData.recordData, SERIALIZER_SETTINGS));

            _recordDataList.Insert(0, replayData);
            _isNewRecord = true;
        }

        /// <summary>
        /// Replaces the list with the user's saved records. File names are UTC timestamps, so
        /// sorting them backwards puts the newest first.
        /// </summary>
        public void LoadLocalDataList(ulong userNo)
        {
            _recordDataList.Clear();

            string folderPath = GetFolderPath(userNo);
            if (Directory.Exists(folderPath) == false)
            {
                return;
            }

            string[] recordFilePaths = Directory.GetFiles(folderPath, "*" + RECORD_DATA_EXTENSION);
            Array.Sort(recordFilePaths);
            Array.Reverse(recordFilePaths);

            for (int i = 0; i < recordFilePaths.Length; ++i)
            {
                ReplayData replayData = new ReplayData();
                replayData.SetRecordData(JsonConvert.DeserializeObject<RecordData>(File.ReadAllText(recordFilePaths[i]), SERIALIZER_SETTINGS));
                replayData.SetHasBattleData(File.Exists(Path.ChangeExtension(recordFilePaths[i], BATTLE_DATA_EXTENSION)));
                _recordDataList.Add(replayData);
            }
        }

        /// <summary>
        /// Null when the battle data file is missing.
        /// </summary>
        public ReplayBattleData LoadReplayBattleDataLocal(ulong owner, string dataFileName)
        {
            string filePath = GetFolderPath(owner) + dataFileName + BATTLE_DATA_EXTENSION;
            if (File.Exists(filePath) == false)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[StorageReplay] LoadReplayBattleDataLocal, no file. path= ", filePath);
                return null;
            }

            return JsonConvert.DeserializeObject<ReplayBattleData>(File.ReadAllText(filePath), SERIALIZER_SETTINGS);
        }

        /// <summary>
        /// Deletes the saved replays of every user.
        /// </summary>
        public void DeleteAllReplayBattleDataFile()
        {
            string folderPath = Application.persistentDataPath + REPLAY_FOLDER;
            if (Directory.Exists(folderPath))
            {
                Directory.Delete(folderPath, true);
            }

            _recordDataList.Clear();
        }

        private string GetFolderPath(ulong userNo)
        {
            return Application.persistentDataPath + REPLAY_FOLDER + userNo.ToString() + "/";
        }
    }
}
