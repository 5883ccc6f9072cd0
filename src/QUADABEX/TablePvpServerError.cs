/*
 * Loads the PvP server error table and keeps each message in the current language. The constructor
 * fills _sheet from the base resource. ReloadStringSheet then overwrites the message of each row
 * it lists with the first text column of the localized file for the language. GetMessage reloads
 * first whenever StringTableLoader reports a language other than the one last loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

namespace QUADABEX
{
    public class TablePvpServerErrorData
    {
        protected int _no;
        protected string _message;

        public TablePvpServerErrorData (string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // The base-table message stays until a localized file supplies a row with this number.
            _message = splitData[1];
        }
        public void ChangeLocalizeData(List<string> localizeString)
        {
            // Only index 0 is read; any further text columns stay in the list and are ignored
            // here.
            _message = localizeString[0];
        }
        
        public int no
		{
            get{ return _no; }
		}
        
        public string message
		{
            get{ return _message; }
		}
    }

    class TablePvpServerError : TableSingleton<TablePvpServerError>
    {
        LocalizingNations                                   _localize;
        Dictionary<int, List<string>>                       _stringSheet = new Dictionary<int, List<string>>();
        Dictionary<int, TablePvpServerErrorData>            _sheet = new Dictionary<int, TablePvpServerErrorData>();
        
        public TablePvpServerError()
        {
            string inputPath = "tabledata/1005_PvpServerError";

            TextAsset txt = ResourceLoader.LoadResource<TextAsset>(inputPath, true);
            string[] lines = txt.text.Split('\n');

            // 1행은 Comment
            for (int i=1; i<lines.Length; ++i)
            {
                string[] words = lines[i].Split('\r');

                string[] splitData = words[0].Split('\t');

                if (splitData.Length <= 1)
                    continue;

                TablePvpServerErrorData metaData = new TablePvpServerErrorData(splitData);

                _sheet.Add(metaData.no, metaData);
            }

            // Runs after the base rows exist, since the reload changes them by key.
            ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
        }

        public LocalizingNations localize
        {
            get { return _localize; }
        }

        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        public static TablePvpServerErrorData GetData (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo))
                return null;

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TablePvpServerErrorData> GetSheet ()
        {
            return instance._sheet;
        }

        public static int GetNo (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].no;
        }

        public static string GetMessage (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            
            // Checks for a language switch on every call, so a message fetched after the switch
            // comes from the new file.
            if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
            {
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }

            return instance._sheet[tableNo].message;
        }

        public void ReloadStringSheet (LocalizingNations nation)
        {
            // An unchanged language skips the file read entirely.
            if (_localize == nation)
                return;

            _localize = nation;
            _stringSheet.Clear();

            string inputPath = "tabledatalocalize/1005_PvpServerError_" + nation.ToString();

            TextAsset txt = ResourceLoader.LoadResource<TextAsset>(inputPath, true);
            string[] lines = txt.text.Split('\n');

            // 1행은 Comment
            for (int i=1; i<lines.Length; ++i)
            {
                string[] words = lines[i].Split('\r');

                string[] splitData = words[0].Split('\t');

                if (splitData.Length <= 1)
                    continue;

                int key = 0;

                try
                {
                    // A non-integer key is logged with its line index, and only that row is
                    // skipped.
                    key = Convert.ToInt32(splitData[0]);
                }
                catch (Exception e)
                {
                    Debug.LogError("[TablePvpServerErrorData] Exception, Message = " + e.Message + " Line = " + i);
                    continue;
                }

                List<string> value = new List<string>();

                for (int j = 1; j < splitData.Length; ++j)
                {
                    // A literal backslash followed by n in the file becomes a line break in the
                    // message.
                    value.Add(splitData[j].Replace("\\n", "\n"));
                }

                // A duplicate key throws ArgumentException, and a key with no base row makes the
                // _sheet indexer throw KeyNotFoundException.
                _stringSheet.Add(key, value);
                _sheet[key].ChangeLocalizeData(value);
            }
        }
    }
}
