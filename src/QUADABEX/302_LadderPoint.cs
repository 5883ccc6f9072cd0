/*
 * Loads a tab-separated ladder point table from a text resource into a dictionary keyed by each
 * row's first column, and serves it through static lookups. The TableLadderPoint constructor reads
 * the asset, splits it into rows and hands each row's fields to TableLadderPointData, which
 * converts eight integer columns. Static getters reach the rows through the instance inherited
 * from TableSingleton. GetData returns null for an unknown key, while the per-field getters log an
 * error and then index the dictionary anyway.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
        /// <summary>
        /// Read-only from outside: the constructor sets every value once, and callers read them
        /// through getters that have no setters.
        /// </summary>
        public class TableLadderPointData
        {
            protected int _no;
          
            protected int _gap;
            protected int _winPoint;
            protected int _losePoint;
            protected int _drawPoint;

            protected int _maxWinTrophy;
            protected int _maxLoseTrophy;
            protected int _maxDrawTrophy;


            /// <summary>
            /// Expects at least eight fields in this order: no, gap, win, lose and draw points,
            /// then the three max trophy values. Convert.ToInt32 throws FormatException on an empty
            /// or non-numeric cell, and a short row throws IndexOutOfRangeException, so one bad row
            /// stops the whole table load.
            /// </summary>
            public TableLadderPointData(string[] splitData)
            {
                _no = Convert.ToInt32(splitData[0]);

                _gap = Convert.ToInt32(splitData[1]);
                _winPoint = Convert.ToInt32(splitData[2]);
                _losePoint = Convert.ToInt32(splitData[3]);
                _drawPoint = Convert.ToInt32(splitData[4]);

                _maxWinTrophy = Convert.ToInt32(splitData[5]);
                _maxLoseTrophy = Convert.ToInt32(splitData[6]);
                _maxDrawTrophy = Convert.ToInt32(splitData[7]);
            }

            public int no
            {
                get { return _no; }
            }

            public int gap
            {
                get { return _gap; }
            }

            public int winPoint
            {
                get { return _winPoint; }
            }

            public int losePoint
            {
                get { return _losePoint; }
            }

            public int drawPoint
            {
                get { return _drawPoint; }
            }

            public int maxWinTrophy
            {
                get { return _maxWinTrophy; }
            }

            public int maxLoseTrophy
            {
                get { return _maxLoseTrophy; }
            }

            public int maxDrawTrophy
            {
                get { return _maxDrawTrophy; }
            }
        }

        class TableLadderPoint : TableSingleton<TableLadderPoint>
        {
            LocalizingNations _localize;
            /// <summary>
            /// Rows keyed by their no column, filled once in the constructor and read by every
            /// static getter.
            /// </summary>
            Dictionary<int, TableLadderPointData> _sheet = new Dictionary<int, TableLadderPointData>();


            public TableLadderPoint()
            {
                string textPath = "tabledata/302_LadderPoint";
                TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(textPath, true);

                string[] lines = textAsset.text.Split('\n');
                // Starts at 1, so the first line of the asset is never parsed as data.
                for (int i = 1; i < lines.Length; i++)
                {
                    // Keeps only the text before any carriage return, so files saved with CRLF
                    // line endings do not leave a trailing \r on the last field.
                    string[] lineSplits = lines[i].Split('\r');

                    string[] splitData = lineSplits[0].Split('\t');
                    // A blank line, including the empty string after a final newline, splits into
                    // a single field and is skipped here.
                    if (splitData.Length <= 1)
                        continue;

                    TableLadderPointData element = new TableLadderPointData(splitData);
                    // Dictionary.Add throws ArgumentException if two rows share the same no value,
                    // which aborts loading.
                    _sheet.Add(element.no, element);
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

            /// <summary>
            /// Returns null for a missing key instead of throwing, so callers must check the result
            /// before using it.
            /// </summary>
            public static TableLadderPointData GetData(int tableNo)
            {
                if (!instance._sheet.ContainsKey(tableNo))
                    return null;
                return instance._sheet[tableNo];
            }

            /// <summary>
            /// Returns the live dictionary, not a copy; adding or removing entries through it
            /// changes what every other getter in this class sees.
            /// </summary>
            public static Dictionary<int, TableLadderPointData> GetSheet()
            {
                return instance._sheet;
            }


            /// <summary>
            /// Logging does not return early. For a missing key the indexer below then throws
            /// KeyNotFoundException. Every other Get method for a single field in this class
            /// follows the same pattern.
            /// </summary>
            public static int GetNo(int tableNo)
            {
                if (!instance._sheet.ContainsKey(tableNo))
                {
                    Debug.LogError("The key is not valid : " + tableNo);
                }

                return instance._sheet[tableNo].no;
            }

            public static int GetGap(int tableNo)
            {
                if (!instance._sheet.ContainsKey(tableNo))
                {
                    Debug.LogError("The key is not valid : " + tableNo);
                }

                return instance._sheet[tableNo].gap;
            }

            public static int GetWinPoint(int tableNo)
            {
                if (!instance._sheet.ContainsKey(tableNo))
                {
                    Debug.LogError("The key is not valid : " + tableNo);
                }

                return instance._sheet[tableNo].winPoint;
            }

            public static int GetLosePoint(int tableNo)
            {
                if (!instance._sheet.ContainsKey(tableNo))
                {
                    Debug.LogError("The key is not valid : " + tableNo);
                }

                return instance._sheet[tableNo].losePoint;
            }

            public static int GetDrawPoint(int tableNo)
            {
                if (!instance._sheet.ContainsKey(tableNo))
                {
                    Debug.LogError("The key is not valid : " + tableNo);
                }

                return instance._sheet[tableNo].drawPoint;
            }

            public static int GetMaxWinTrophy(int tableNo)
            {
                if (!instance._sheet.ContainsKey(tableNo))
                {
                    Debug.LogError("The key is not valid : " + tableNo);
                }

                return instance._sheet[tableNo].maxWinTrophy;
            }

            public static int GetMaxLoseTrophy(int tableNo)
            {
                if (!instance._sheet.ContainsKey(tableNo))
                {
                    Debug.LogError("The key is not valid : " + tableNo);
                }

                return instance._sheet[tableNo].maxLoseTrophy;
            }

            public static int GetMaxDrawTrophy(int tableNo)
            {
                if (!instance._sheet.ContainsKey(tableNo))
                {
                    Debug.LogError("The key is not valid : " + tableNo);
                }

                return instance._sheet[tableNo].maxDrawTrophy;
            }
        }
}
