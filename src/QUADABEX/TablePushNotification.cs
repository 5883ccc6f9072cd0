/*
 * Loads the push notification table and replaces each row's title and contents with text from a
 * per-language file. The constructor fills _sheet from the base resource, then calls
 * ReloadStringSheet with the language StringTableLoader currently reports. ReloadStringSheet reads
 * the localized file for that language and passes each row's text columns to the matching row's
 * ChangeLocalizeData. GetTitle and GetContents compare the loaded language with the current one
 * and reload first if it has changed, so the text follows a language switch. The other getters
 * read stored fields only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

namespace QUADABEX
{
    public class TablePushNotificationData
    {
        protected int _no;
        protected int _registerID;
        protected int _secondValue;
        protected string _title;
        protected string _contents;

        public TablePushNotificationData (string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _registerID = Convert.ToInt32(splitData[1]);
            _secondValue = Convert.ToInt32(splitData[2]);
            _title = splitData[3];
            _contents = splitData[4];
        }
        /// <summary>
        /// Takes the title from index 0 and the contents from index 1, so the list needs at least
        /// two entries or it throws ArgumentOutOfRangeException.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _title = localizeString[0];
            _contents = localizeString[1];
        }
        
        public int no
		{
            get{ return _no; }
		}
        
        public int registerID
		{
            get{ return _registerID; }
		}

        public int secondValue
        {
            get { return _secondValue; }
        }
        
        public string title
		{
            get{ return _title; }
		}
        
        public string contents
		{
            get{ return _contents; }
		}
    }

    class TablePushNotification : TableSingleton<TablePushNotification>
    {
        /// <summary>
        /// Language of the last localized file loaded. It holds the enum's default value until
        /// ReloadStringSheet first assigns it.
        /// </summary>
        LocalizingNations                                   _localize;
        /// <summary>
        /// Maps row number to the text columns of the localized file last loaded, and is cleared on
        /// each reload.
        /// </summary>
        Dictionary<int, List<string>>                       _stringSheet = new Dictionary<int, List<string>>();
        Dictionary<int, TablePushNotificationData>          _sheet = new Dictionary<int, TablePushNotificationData>();
        
        public TablePushNotification()
        {
            string inputPath = "tabledata/1501_PushNotification";

            TextAsset txt = ResourceLoader.LoadResource<TextAsset>(inputPath, true);
            string[] lines = txt.text.Split('\n');

            // 1행은 Comment
            for (int i=1; i<lines.Length; ++i)
            {
                string[] words = lines[i].Split('\r');

                string[] splitData = words[0].Split('\t');

                if (splitData.Length <= 1)
                    continue;

                TablePushNotificationData metaData = new TablePushNotificationData(splitData);

                _sheet.Add(metaData.no, metaData);
            }

            // Must come after the loop, because ReloadStringSheet writes into existing rows of
            // _sheet by key.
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

        public static TablePushNotificationData GetData (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo))
                return null;

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TablePushNotificationData> GetSheet ()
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

        public static int GetRegisterID (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].registerID;
        }

        public static int GetSecondValue (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].secondValue;
        }

        public static string GetTitle (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            
            // A reload only rewrites text in rows that already exist, so the key check above is
            // not affected by it.
            if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
            {
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }

            return instance._sheet[tableNo].title;
        }

        public static string GetContents (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            
            if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
            {
                instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
            }

            return instance._sheet[tableNo].contents;
        }

        public void ReloadStringSheet (LocalizingNations nation)
        {
            // Returns early when nation matches the loaded language, so repeated getter calls cost
            // only one comparison.
            if (_localize == nation)
                return;

            _localize = nation;
            _stringSheet.Clear();

            // The path ends with the enum member's name, so each language needs a resource with
            // exactly that suffix.
            string inputPath = "tabledatalocalize/1501_PushNotification_" + nation.ToString();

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
                    // A row whose key is not an integer is logged with its line index and skipped,
                    // and the rest of the file still loads.
                    key = Convert.ToInt32(splitData[0]);
                }
                catch (Exception e)
                {
                    Debug.LogError("[TablePushNotificationData] Exception, Message = " + e.Message + " Line = " + i);
                    continue;
                }

                List<string> value = new List<string>();

                for (int j = 1; j < splitData.Length; ++j)
                {
                    // Turns the two characters backslash and n, as written in the file, into a
                    // real line break.
                    value.Add(splitData[j].Replace("\\n", "\n"));
                }

                // Add throws ArgumentException if the localized file repeats a key, and
                // _sheet[key] throws KeyNotFoundException for a key absent from the base table.
                // Base rows missing from this file keep the texts they already held.
                _stringSheet.Add(key, value);
                _sheet[key].ChangeLocalizeData(value);
            }
        }
    }
}
