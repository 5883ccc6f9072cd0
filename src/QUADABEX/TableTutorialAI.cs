/*
 * Follows the same load-and-localize pattern as the tutorial table, for rows of
 * TableTutorialAIData read from "tabledata/703_TutorialAI". Per-language strings come from
 * "tabledatalocalize/703_TutorialAI_" followed by the language name. The constructor parses all
 * rows, then ReloadStringSheet hands each localized row to ChangeLocalizeData, which replaces that
 * row's aiName. GetAiName is the only getter that checks for a language change and reloads before
 * reading.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace QUADABEX
{
    internal class TableTutorialAI : TableSingleton<TableTutorialAI>
    {
        /// <summary>
        /// Language last applied; it starts as the enum's default value until the first reload
        /// assigns it.
        /// </summary>
        private LocalizingNations _localize;
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        /// <summary>
        /// Rows keyed by TableTutorialAIData.no; a repeated no throws ArgumentException during
        /// construction.
        /// </summary>
        private Dictionary<int, TableTutorialAIData> _sheet = new Dictionary<int, TableTutorialAIData>();

        public TableTutorialAI() {
            string fileName = "tabledata/703_TutorialAI";
            TextAsset data = ResourceLoader.LoadResource<TextAsset> (fileName, true);

            // Skips the header row, strips the CR of CRLF endings and skips blank lines before
            // parsing, in the same way as the tutorial table.
            string[] lines = data.text.Split( '\n' );
            for (int i = 1; i < lines.Length; ++i) {
                string[] values = lines [i].Split ('\r');
                string[] splitData = values [0].Split ('\t');

                if (splitData.Length <= 1) {
                    continue;
                }

                TableTutorialAIData tableData = new TableTutorialAIData (splitData);
                _sheet.Add (tableData.no, tableData);
            }

            ReloadStringSheet (StringTableLoader.instance.localizing);
        }

        // ==============================================================
        // Custom Method
        public LocalizingNations localize {
            get { return _localize; }
        }

        static public int GetTableCount() {
            return instance._sheet.Count;
        }

        /// <summary>
        /// Returns null for an unknown number; the column readers below instead log the error and
        /// then throw KeyNotFoundException.
        /// </summary>
        static public TableTutorialAIData GetData(int tableNo) {
            if (instance._sheet.ContainsKey (tableNo) == false) {
                return null;
            }
            return instance._sheet [tableNo];
        }

        /// <summary>
        /// Returns the live dictionary, not a copy.
        /// </summary>
        static public Dictionary<int, TableTutorialAIData> GetSheet() {
            return instance._sheet;
        }


		// ==============================================================
		// Get Method

		// TableTutorialAIData
		static public int GetNo(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].no;
		}
		static public string GetAiName(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}

			// Brings aiName up to the current language before it is read.
			if (instance.localize != StringTableLoader.instance.localizing) {
				instance.ReloadStringSheet (StringTableLoader.instance.localizing);
			}
			return instance._sheet [tableNo].aiName;
		}
		static public int GetTutorialBattleAICondition(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialBattleAICondition;
		}
		static public int GetAICastleRevise(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].aICastleRevise;
		}
		static public int GetAIGuardianRevise(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].aIGuardianRevise;
		}
		static public int GetWinCondition(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].winCondition;
		}
		static public int GetAIEmoticon(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].aIEmoticon;
		}
		static public int GetInitMana(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].initMana;
		}
		static public int GetLimitTime(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].limitTime;
		}
		static public List<LineType> GetSummonLineList(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].summonLineList;
		}

		/// <summary>
		/// order indexes the summon line list directly. Columns given as -1 in the data add no
		/// entry, so order counts only the filled slots, and an index past them throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		static public LineType GetSummonLineByOrder(int tableNo, int order) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].summonLineList [order];
		}
		static public List<int> GetSummonTimeList(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].summonTimeList;
		}

		/// <summary>
		/// Same indexing rule as GetSummonLineByOrder, applied to the summon time list.
		/// </summary>
		static public int GetSummonTimeByOrder(int tableNo, int order) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].summonTimeList [order];
		}
		static public List<int> GetUnitNoLinkList(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].unitNoLinkList;
		}

		/// <summary>
		/// Same indexing rule as GetSummonLineByOrder, applied to the unit number list.
		/// </summary>
		static public int GetUnitNoLinkByOrder(int tableNo, int order) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].unitNoLinkList [order];
		}

        /// <summary>
        /// Each key in the localized file must exist in _sheet and appear only once. Otherwise
        /// KeyNotFoundException or ArgumentException ends the reload, and the rows already
        /// processed keep the new text.
        /// </summary>
        public void ReloadStringSheet( LocalizingNations nation ) {
            if ( _localize == nation ) {
                return;
            }

            _localize = nation;
            _stringSheet.Clear();

            string fileName = "tabledatalocalize/703_TutorialAI_" + nation.ToString();
            TextAsset data = ResourceLoader.LoadResource<TextAsset> ( fileName, true );

            string[] lines = data.text.Split( '\n' );
            for (int i = 1; i < lines.Length; ++i) {
                string[] values = lines [i].Split ('\r');
                string[] splitData = values [0].Split ('\t');

                if (splitData.Length <= 1) {
                    continue;
                }

                int key = 0;
                try {
                    key = Convert.ToInt32 ( splitData[0] );
                } catch ( System.Exception exception ) {
                    Debug.LogError ( "[TableTutorialAIData] Exception, Message = " + exception.Message + " Line = " + i );
                    continue;
                }

                List<string> array = new List<string> ();

                // The blank-line check above ensures at least one column after the key, and
                // ChangeLocalizeData reads that first column as the name.
                for (int j = 1; j < splitData.Length; j++) {
                    array.Add ( splitData [j].Replace("\\n", "\n") );
                }

                _stringSheet.Add ( key, array );

                _sheet [key].ChangeLocalizeData ( array );
            }
        }
    }
}
