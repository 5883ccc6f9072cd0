/*
 * Loads a table of prohibited strings keyed by row number, and exposes it through static lookups
 * on a singleton. TableProhibitedData keeps the row's number and the text of its second field as
 * read. The constructor of TableProhibited builds one entry per usable line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

namespace QUADABEX
{
    public class TableProhibitedData
    {
        protected int _no;
        protected string _prohibitedString;

        public TableProhibitedData (string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // The text is stored as read, without trimming. Any later field is ignored, so text
            // that contains a tab is cut off at that tab.
            _prohibitedString = splitData[1];
        }
        
        public int no
		{
            get{ return _no; }
		}
        
        public string prohibitedString
		{
            get{ return _prohibitedString; }
		}
    }

    class TableProhibited : TableSingleton<TableProhibited>
    {
        LocalizingNations                   _localize;
        Dictionary<int, TableProhibitedData>   _sheet = new Dictionary<int, TableProhibitedData>();
        
        public TableProhibited()
        {
            string inputPath = "tabledata/1301_Prohibited";

            TextAsset txt = ResourceLoader.LoadResource<TextAsset>(inputPath, true);
            string[] lines = txt.text.Split('\n');

            // 1행은 Comment
            for (int i=1; i<lines.Length; ++i)
            {
                // Taking the part before '\r' keeps a carriage return out of the stored text.
                string[] words = lines[i].Split('\r');

                string[] splitData = words[0].Split('\t');

                // A line without a tab has no text column and is skipped.
                if (splitData.Length <= 1)
                    continue;

                TableProhibitedData metaData = new TableProhibitedData(splitData);

                // Two rows with the same number make Add throw ArgumentException.
                _sheet.Add(metaData.no, metaData);
            }
        }

        public LocalizingNations localize
        {
            get { return _localize; }
        }

        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        public static TableProhibitedData GetData (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo))
                return null;

            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableProhibitedData> GetSheet ()
        {
            // Callers get the live dictionary, not a copy.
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

        public static string GetProhibitedString (int tableNo)
        {
            // key 존재유무 체크
            if (!instance._sheet.ContainsKey(tableNo)) {
                // A missing key is logged, and then the indexer throws KeyNotFoundException.
                Debug.LogError("The key is not valid : " + tableNo);
            }

            return instance._sheet[tableNo].prohibitedString;
        }
    }
}
