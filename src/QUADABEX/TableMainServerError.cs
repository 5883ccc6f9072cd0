/*
 * Loads the main server error table, mapping each row number to a server error code and a message.
 * Each message is then replaced with text from the string file for the language StringTableLoader
 * reports. The constructor reads the base file and then calls ReloadStringSheet. GetMessage checks
 * the cached language on every call and reloads when it has changed, while the other getters read
 * the stored rows as they are. Rows are keyed by their own no column, not by the error code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    public class TableMainServerErrorData
    {
        protected int _no;
        protected MainServerErrorCode _errorCode;
        protected string _message;

        public TableMainServerErrorData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _errorCode = (MainServerErrorCode)Convert.ToInt32(splitData[1]);
            _message = splitData[2];
        }

		//! 번호
		public int no { get { return _no; } }
		//! 서버 에러 코드
		public MainServerErrorCode errorCode { get { return _errorCode; } }
		//! 에러 메세지
		public string message { get { return _message; } }

        /// <summary>
        /// Keeps only the first localized cell; any further cells in the string row have no effect
        /// on the message.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _message = localizeString[0];
        }
    }

    class TableMainServerError : TableSingleton<TableMainServerError>
	{
		LocalizingNations _localize;
        Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        Dictionary<int, TableMainServerErrorData> _sheet = new Dictionary<int, TableMainServerErrorData>();

        public TableMainServerError()
        {
            {
                string path = "tabledata/1003_MainServerError";
                TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
                string[] lines = textAsset.text.Split('\n');
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] stringArr = lines[i].Split('\r');
                    string[] splitData = stringArr[0].Split('\t');
                    // The loop skips the first line (index 0) and any line with at most one cell,
                    // such as an empty line after the final newline.
                    if (splitData.Length <= 1) continue;
                    TableMainServerErrorData data = new TableMainServerErrorData(splitData);
                    _sheet.Add(data.no, data);
                }
            }
            // Runs after the base rows are loaded because the reload writes into them. _localize
            // starts at the enum's default value, and a file is read only when the requested
            // language differs from it.
            ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
        }

		public LocalizingNations localize { get { return _localize; } }

		public static int GetTableCount()
		{
			return instance._sheet.Count;
		}

		public static TableMainServerErrorData GetData(int tableNo)
		{
			// Returns null for an unknown number, whereas the field getters log the number and
			// then throw KeyNotFoundException.
			if (!instance._sheet.ContainsKey(tableNo)) { return null; }
			return instance._sheet[tableNo];
		}

		public static Dictionary<int, TableMainServerErrorData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// 번호
		/// </summary>
		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].no;
		}

		/// <summary>
		/// 서버 에러 코드
		/// </summary>
		public static MainServerErrorCode GetErrorCode(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			return instance._sheet[tableNo].errorCode;
		}

		/// <summary>
		/// 에러 메세지
		/// </summary>
		public static string GetMessage(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo)) { Debug.LogError("The key is not valid : " + tableNo); }
			// Reloads before reading so the returned message follows the loader's current
			// language.
			if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
			{ 
				instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing); 
			}
			return instance._sheet[tableNo].message;
		}

		public void ReloadStringSheet(LocalizingNations nation)
		{
			if (_localize != nation)
			{
				_localize = nation;
				_stringSheet.Clear();
				string path = "tabledatalocalize/1003_MainServerError_" + nation.ToString();
				TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(path, true);
				string[] lines = textAsset.text.Split('\n');
				for (int i = 1; i < lines.Length; i++)
				{
					string[] stringArr = lines[i].Split('\r');
					string[] splitData = stringArr[0].Split('\t');
					if (splitData.Length <= 1) continue;
					int key = 0;
					try
					{
						key = Convert.ToInt32(splitData[0]);
					}
					catch (Exception ex)
					{
						Debug.LogError("[TableMainServerErrorData] Exception, Message = " + ex.Message + " Line = " + i);
						continue;
					}
					List<string> localizeString = new List<string>();
					for (int j = 1; j < splitData.Length; j++)
					{
						// A typed backslash and n pair becomes a line break in the message.
						localizeString.Add(splitData[j].Replace("\\n", "\n"));
					}
					_stringSheet.Add(key, localizeString);
					// A row number missing from the base table throws KeyNotFoundException here.
					_sheet[key].ChangeLocalizeData(localizeString);
				}
			}
		}
    }

}
