/*
 * Loads the tutorial table from the "tabledata/702_Tutorial" text asset into a dictionary of
 * TableTutorialData keyed by each row's no, then overlays localized text from a per-language file.
 * The constructor parses every data row first and then calls ReloadStringSheet with the language
 * reported by StringTableLoader. That call pushes each localized row into the matching entry
 * through ChangeLocalizeData. The static getters read through the singleton instance.
 * GetTutorialText is the only getter that re-checks the current language and reloads the strings
 * before answering, so text follows a language switch while the other columns stay as first
 * parsed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace QUADABEX
{
    internal class TableTutorial : TableSingleton<TableTutorial>
    {
        /// <summary>
        /// Language whose strings were last applied to _sheet; ReloadStringSheet compares against
        /// it and skips the reload when the requested language is the same.
        /// </summary>
        private LocalizingNations _localize;
        /// <summary>
        /// Localized text columns per row key, rebuilt from scratch on each language reload; index
        /// 0 of each list is the first column after the key.
        /// </summary>
        private Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        /// <summary>
        /// Parsed rows keyed by TableTutorialData.no; each no must be unique, since Dictionary.Add
        /// throws ArgumentException on a repeated key.
        /// </summary>
        private Dictionary<int, TableTutorialData> _sheet = new Dictionary<int, TableTutorialData>();

        /// <summary>
        /// Every base row is loaded before ReloadStringSheet runs, which is required because the
        /// reload writes into _sheet by key and fails on a key that is not there yet.
        /// </summary>
        public TableTutorial() {
            string fileName = "tabledata/702_Tutorial";
            TextAsset data = ResourceLoader.LoadResource<TextAsset> (fileName, true);

            // Row 0 is the header and is skipped by starting at 1. Splitting on '\r' and keeping
            // the first piece strips the carriage return of CRLF files, e.g. "7\tfoo\r" becomes
            // "7\tfoo" and then the fields ["7", "foo"].
            string[] lines = data.text.Split( '\n' );
            for (int i = 1; i < lines.Length; ++i) {
                string[] values = lines [i].Split ('\r');
                string[] splitData = values [0].Split ('\t');

                // An empty line, such as the one after a trailing newline, splits into a single
                // field and is skipped here instead of reaching the row parser.
                if (splitData.Length <= 1) {
                    continue;
                }

                TableTutorialData tableData = new TableTutorialData (splitData);
                _sheet.Add (tableData.no, tableData);
            }

            // Applies the localized strings for the active language once all rows exist.
            ReloadStringSheet (StringTableLoader.instance.localizing);
        }

        // ==============================================================
        // Custom Method
        public LocalizingNations localize {
            get { return _localize; }
        }

        /// <summary>
        /// Counts parsed rows only; the header and skipped blank lines are not included.
        /// </summary>
        static public int GetTableCount() {
            return instance._sheet.Count;
        }

        /// <summary>
        /// Returns null for an unknown number, unlike the column readers below, which log the error
        /// and then still index the dictionary.
        /// </summary>
        static public TableTutorialData GetData(int tableNo) {
            if (instance._sheet.ContainsKey (tableNo) == false) {
                return null;
            }
            return instance._sheet [tableNo];
        }

        /// <summary>
        /// Returns the live dictionary itself, so any change a caller makes to it alters what every
        /// getter sees.
        /// </summary>
        static public Dictionary<int, TableTutorialData> GetSheet() {
            return instance._sheet;
        }


		// ==============================================================
		// Get Method

		// TableTutorialData
		static public int GetNo(int tableNo) {
			// Every column reader in this block follows this pattern: a missing key is reported
			// with Debug.LogError, and the dictionary index that follows then throws
			// KeyNotFoundException, so callers must pass a number that exists.
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].no;
		}
		static public QuestTargetType GetTutorialLimitCondition(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialLimitCondition;
		}
		static public int GetLimitLevel(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].limitLevel;
		}
		static public int GetLimitTutorialBattleWin(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].limitTutorialBattleWin;
		}
		static public int GetTutorialSave(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialSave;
		}
		static public PauseType GetPauseType(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].pauseType;
		}
		static public SkipButtonExposure GetSkipButtonExposure(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].skipButtonExposure;
		}
		static public TutorialSkipType GetSkipSection(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].skipSection;
		}
		static public int GetNextTutorialLink(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].nextTutorialLink;
		}
		static public float GetDelayTime(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].delayTime;
		}
		static public float GetTutorialKeepTime(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialKeepTime;
		}
		static public string GetTutorialPrefabRoute(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialPrefabRoute;
		}
		static public string GetPrefabString(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].prefabString;
		}
		static public float GetPrefabXLocation(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].prefabXLocation;
		}
		static public float GetPrefabYLocation(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].prefabYLocation;
		}
		static public string GetTutorialHandUIRoute(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialHandUIRoute;
		}
		static public string GetTutorialHandIMG(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialHandIMG;
		}
		static public FingerType GetFingerType(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].fingerType;
		}
		static public FingerUIType GetFingerUIType(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].fingerUIType;
		}
		static public FingerAnchorType GetFingerAnchorType(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].fingerAnchorType;
		}
		static public int GetFingerAngle(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].fingerAngle;
		}
		static public float GetXLocation(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].xLocation;
		}
		static public float GetYLocation(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].yLocation;
		}
		static public string GetTutorialCharacterUIRoute(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialCharacterUIRoute;
		}
		static public string GetTutorialCharacterIMG(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialCharacterIMG;
		}
		static public float GetCharacterXLocation(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].characterXLocation;
		}
		static public float GetCharacterYLocation(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].characterYLocation;
		}
		static public TutorialCharacterDirectionType GetTutorialCharacterDirection(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialCharacterDirection;
		}
		static public string GetTutorialText(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}

			// Reloads when the language has changed since the last load, so the text read on the
			// next line is in the current language; when the language is unchanged, no reload
			// happens.
			if (instance.localize != StringTableLoader.instance.localizing) {
				instance.ReloadStringSheet (StringTableLoader.instance.localizing);
			}
			return instance._sheet [tableNo].tutorialText;
		}
		static public float GetTextXLocation(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].textXLocation;
		}
		static public float GetTextYLocation(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].textYLocation;
		}
		static public LadderTier GetTutorialSeasonPromotion(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialSeasonPromotion;
		}
		static public List<int> GetTutorialRewardList(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialRewardList;
		}

		/// <summary>
		/// order is a zero-based index into the reward list; a negative value, or one at or past
		/// its Count, throws ArgumentOutOfRangeException.
		/// </summary>
		static public int GetTutorialRewardByOrder(int tableNo, int order) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialRewardList [order];
		}
		static public List<int> GetTutorialRewardCountList(int tableNo) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialRewardCountList;
		}

		/// <summary>
		/// Same indexing rule as GetTutorialRewardByOrder, applied to the reward count list.
		/// </summary>
		static public int GetTutorialRewardCountByOrder(int tableNo, int order) {
			if (instance._sheet.ContainsKey (tableNo) == false) {
				Debug.LogError ("The key is not valid : " + tableNo);
			}
			return instance._sheet [tableNo].tutorialRewardCountList [order];
		}

        /// <summary>
        /// Replaces the localized text of every row listed in the file named
        /// "tabledatalocalize/702_Tutorial_" followed by nation.ToString(). It returns at once when
        /// nation equals _localize.
        /// </summary>
        public void ReloadStringSheet( LocalizingNations nation ) {
            if ( _localize == nation ) {
                return;
            }

            // The new language is recorded before parsing. If a later row throws, _localize
            // already names the new language while only the rows before the failure carry its
            // text.
            _localize = nation;
            // Clearing is required because Add below throws on a key left over from the previous
            // language.
            _stringSheet.Clear();

            string fileName = "tabledatalocalize/702_Tutorial_" + nation.ToString();
            TextAsset data = ResourceLoader.LoadResource<TextAsset> ( fileName, true );

            string[] lines = data.text.Split( '\n' );
            for (int i = 1; i < lines.Length; ++i) {
                string[] values = lines [i].Split ('\r');
                string[] splitData = values [0].Split ('\t');

                if (splitData.Length <= 1) {
                    continue;
                }

                // A first field that is not an integer is logged with its line index and that row
                // is skipped, while the rest of the file still loads.
                int key = 0;
                try {
                    key = Convert.ToInt32 ( splitData[0] );
                } catch ( System.Exception exception ) {
                    Debug.LogError ( "[TableTutorialData] Exception, Message = " + exception.Message + " Line = " + i );
                    continue;
                }

                List<string> array = new List<string> ();

                // Columns after the key become the list in order. A literal backslash followed by
                // n in a cell becomes a real line break, so a cell written as Tap\nhere in the
                // file displays on two lines.
                for (int j = 1; j < splitData.Length; j++) {
                    array.Add ( splitData [j].Replace("\\n", "\n") );
                }

                // A key repeated within the localized file throws ArgumentException here.
                _stringSheet.Add ( key, array );

                // Each key here must already be a row of the base table; an unknown key throws
                // KeyNotFoundException and stops the reload part way through.
                _sheet [key].ChangeLocalizeData ( array );
            }
        }
    }
}
