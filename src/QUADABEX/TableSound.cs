/*
 * Builds the sound table. The constructor reads tab-separated rows from tabledata/1401_Sound,
 * turns each row into a TableSoundData keyed by its no field, and then calls ReloadStringSheet for
 * the language that StringTableLoader reports. ReloadStringSheet reads the matching language file
 * and passes each row's strings to the entry with the same number. Static accessors go through
 * instance. GetBGMTitle compares the loaded language with the current one before it reads, so a
 * language switch is picked up on the next title lookup.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace QUADABEX
{
    internal class TableSound : TableSingleton<TableSound>
    {
        //------------------------------------------------------------------------------------//
        // member field
        //------------------------------------------------------------------------------------//
        private LocalizingNations _localize;
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        /// <summary>
        /// Parsed rows keyed by their no column. Entries are created only in the constructor, so a
        /// language file can only add strings to rows that are already here.
        /// </summary>
        private Dictionary<int, TableSoundData> _sheet = new Dictionary<int, TableSoundData>();

        //------------------------------------------------------------------------------------//
        // Constructor
        //------------------------------------------------------------------------------------//
        public TableSound()
        {
            // Sheet
            string path = "tabledata/1401_Sound";
            TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);

            string[] rows = textAsset.text.Split('\n');
            // The loop starts at 1, so the first line of the file is never parsed as data.
            for (int i = 1; i < rows.Length; i++)
            {
                // Keeping the first piece of a '\r' split drops the carriage return of CRLF line
                // endings, so "12\tabc\r" becomes "12\tabc".
                string[] subRows = rows[i].Split('\r');
                string[] splitDatas = subRows[0].Split('\t');

                // A blank line, including the empty piece after a final newline, yields one field
                // and is skipped.
                if (splitDatas.Length <= 1)
                    continue;

                TableSoundData data = new TableSoundData(splitDatas);
                // Add throws ArgumentException on a repeated number, so each no may appear only
                // once in the file.
                _sheet.Add(data.no, data);
            }

            // StringSheet
            ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
        }

        //------------------------------------------------------------------------------------//
        // member properties
        //------------------------------------------------------------------------------------//
        public LocalizingNations localize {
            get {
                return _localize;
            }
        }

        //------------------------------------------------------------------------------------//
        // member methods
        //------------------------------------------------------------------------------------//
        public static int GetTableCount() {
            return instance._sheet.Count;
        }
        /// <summary>
        /// Returns null for an unknown number without logging, whereas the field getters below
        /// throw for one.
        /// </summary>
        public static TableSoundData GetData(int tableNo) {
            if(!instance._sheet.ContainsKey(tableNo)) {
                return null;
            }            

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableSoundData> GetSheet() {
            return instance._sheet;
        }

        /// <summary>
        /// In this getter and every getter below, a missing key is only logged, and the indexer
        /// that follows still throws KeyNotFoundException.
        /// </summary>
        public static int GetNo(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].no;
        }
        public static int GetSoundUseType(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].soundUseType;
        }
        public static LadderTier GetBGMActivateTier(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].bGMActivateTier;
        }
        public static string GetBGMResourceName(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].bGMResourceName;
        }
        public static string GetBGMTitle(int tableNo) {
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            //이유를 알수 없는 오류로 인하여 언어가 바뀔때 로딩리스트가 바뀌지 않는 경우 발생하여 조건체크하여 다시 로드.
            if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing) {
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }

            return instance._sheet[tableNo].bGMTitle;
        }

        /// <summary>
        /// Runs only when the language differs from the one last loaded. _localize starts at the
        /// enum's default value, so the constructor's first call reads no file when the current
        /// language is that default.
        /// </summary>
        public void ReloadStringSheet(LocalizingNations nation) {
            if (_localize == nation)
                return;

            // The language is recorded before the file is read, so if reading throws partway,
            // later calls for the same language return early.
            _localize = nation;

            _stringSheet.Clear();

            // localize
            string path = "tabledatalocalize/1401_Sound_" + nation.ToString();
            TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);

            string[] rows = textAsset.text.Split('\n');
            for (int i = 1; i < rows.Length; i++) {
                string[] subRows = rows[i].Split('\r');
                string[] splitDatas = subRows[0].Split('\t');

                if (splitDatas.Length <= 1)
                    continue;

                int key = 0;
                try {
                    key = Convert.ToInt32(splitDatas[0]);
                }
                catch (System.Exception e) {
                    // A non-numeric first column is logged with its row index i, counting the
                    // file's first line as 0, and that row is dropped.
                    Debug.LogError("[TableSoundData] Exception, Message = " + e.Message + " Line = " + (i));
                    continue;
                }

                List<string> contents = new List<string>();
                for (int index = 1; index < splitDatas.Length; index++) {
                    // Turns the two-character text backslash-n in a cell into a real line break.
                    contents.Add(splitDatas[index].Replace("\\n", "\n"));
                }
                _stringSheet.Add(key, contents);
                // The key must already be in the main sheet or the indexer throws
                // KeyNotFoundException. contents holds at least one string, because rows with one
                // field were skipped.
                _sheet[key].ChangeLocalizeData(contents);
            }
        }
    }

}
