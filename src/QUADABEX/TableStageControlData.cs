/*
 * Turns tab-separated stage tables, loaded as Unity text assets, into row objects keyed by each
 * row's first column, and serves them through static getters on TableSingleton instances. Each
 * table constructor drops the header line, strips a trailing carriage return, splits the line on
 * tabs, skips lines with fewer than two fields, and adds the row keyed by its number. Optional
 * columns hold "-1" for "empty", which is never stored, so list lengths vary by row and the
 * ByOrder getters index into these shortened lists. The stage control table also overlays a
 * localized name and explanation. It loads them for the current language at construction and
 * reloads them from GetName or GetPlunderExplanation when StringTableLoader's language has
 * changed. The sub-matching row type parses condition type and value pairs the same way.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
/// <summary>
/// One stage control row, built once from a split line and read through getters. Only
/// ChangeLocalizeData changes it afterwards, and only its name and explanation.
/// </summary>
public class TableStageControlData
  {
    protected int _no;
    protected BattleModeType _battleModeType;
    protected string _name;
    protected float _rankingScoreIncrease;
    protected IncreaseType _increaseType;
    protected int _plunderLimitLV;
    /// <summary>
    /// Filled from columns 6 to 10, in column order, skipping "-1", so it holds zero to five
    /// rarities.
    /// </summary>
    protected List<CardRarity> _limitCardTypeList = new List<CardRarity>();
    /// <summary>
    /// Filled from columns 11, 13, 15, 17 and 19, and read together with _cardMinLimitList by
    /// index.
    /// </summary>
    protected List<CardRarity> _cardTypeMinLimitList = new List<CardRarity>();
    /// <summary>
    /// Filled from columns 12, 14, 16, 18 and 20. Index i matches _cardTypeMinLimitList[i] only
    /// while each pair's two columns are both "-1" or both set.
    /// </summary>
    protected List<int> _cardMinLimitList = new List<int>();
    /// <summary>
    /// Read directly from column 21; it is not computed from the lengths of the rarity and
    /// max-count lists.
    /// </summary>
    protected int _plunderKindsCount;
    /// <summary>
    /// Filled from columns 22, 24, 26, 28 and 30, and paired by index with _plunderMaxCountList.
    /// </summary>
    protected List<CardRarity> _cardRarityList = new List<CardRarity>();
    /// <summary>
    /// Filled from columns 23, 25, 27, 29 and 31; the same rule about both-or-neither "-1" pairs
    /// keeps it aligned with _cardRarityList.
    /// </summary>
    protected List<int> _plunderMaxCountList = new List<int>();

    /// <summary>
    /// Stored as raw column text; nothing in this code parses or checks it.
    /// </summary>
    protected string _plunderIMGName;
    protected string _plunderExplanation;

    /// <summary>
    /// Needs at least 34 fields, indices 0 to 33, or indexing throws IndexOutOfRangeException. A
    /// numeric column that is not an integer makes Convert throw FormatException, which the table
    /// constructor does not catch.
    /// </summary>
    public TableStageControlData(string[] splitData)
    {
      // The row number, which the table uses as the dictionary key.
      _no = System.Convert.ToInt32(splitData[0]);
      // The integer is cast to the enum without a range check, so an undefined number is kept as
      // is.
      _battleModeType = (BattleModeType)System.Convert.ToInt32(splitData[1]);
      _name = splitData[2];
      // Convert.ToSingle uses the invariant culture, so a decimal such as "1.5" reads as
      // intended whatever the device's decimal separator is.
      _rankingScoreIncrease = System.Convert.ToSingle(splitData[3], System.Globalization.CultureInfo.InvariantCulture);
      _increaseType = (IncreaseType)System.Convert.ToInt32(splitData[4]);
      _plunderLimitLV = System.Convert.ToInt32(splitData[5]);
      // The check is an exact string comparison, so only the text "-1" counts as empty. " -1"
      // would be parsed and stored as -1.
      if (splitData[6] != "-1")
      {
        _limitCardTypeList.Add((CardRarity)System.Convert.ToInt32(splitData[6]));
      }
      if (splitData[7] != "-1")
      {
        _limitCardTypeList.Add((CardRarity)System.Convert.ToInt32(splitData[7]));
      }
      if (splitData[8] != "-1")
      {
        _limitCardTypeList.Add((CardRarity)System.Convert.ToInt32(splitData[8]));
      }
      if (splitData[9] != "-1")
      {
        _limitCardTypeList.Add((CardRarity)System.Convert.ToInt32(splitData[9]));
      }
      if (splitData[10] != "-1")
      {
        _limitCardTypeList.Add((CardRarity)System.Convert.ToInt32(splitData[10]));
      }
      // Pairs alternate type then minimum. For example, columns 11 to 14 reading "2", "3", "-1",
      // "-1" leave cardTypeMinLimitList as [2] and cardMinLimitList as [3].
      if (splitData[11] != "-1")
      {
        _cardTypeMinLimitList.Add((CardRarity)System.Convert.ToInt32(splitData[11]));
      }
      if (splitData[12] != "-1")
      {
        _cardMinLimitList.Add(System.Convert.ToInt32(splitData[12]));
      }
      if (splitData[13] != "-1")
      {
        _cardTypeMinLimitList.Add((CardRarity)System.Convert.ToInt32(splitData[13]));
      }
      if (splitData[14] != "-1")
      {
        _cardMinLimitList.Add(System.Convert.ToInt32(splitData[14]));
      }
      if (splitData[15] != "-1")
      {
        _cardTypeMinLimitList.Add((CardRarity)System.Convert.ToInt32(splitData[15]));
      }
      if (splitData[16] != "-1")
      {
        _cardMinLimitList.Add(System.Convert.ToInt32(splitData[16]));
      }
      if (splitData[17] != "-1")
      {
        _cardTypeMinLimitList.Add((CardRarity)System.Convert.ToInt32(splitData[17]));
      }
      if (splitData[18] != "-1")
      {
        _cardMinLimitList.Add(System.Convert.ToInt32(splitData[18]));
      }
      if (splitData[19] != "-1")
      {
        _cardTypeMinLimitList.Add((CardRarity)System.Convert.ToInt32(splitData[19]));
      }
      if (splitData[20] != "-1")
      {
        _cardMinLimitList.Add(System.Convert.ToInt32(splitData[20]));
      }
      _plunderKindsCount = System.Convert.ToInt32(splitData[21]);
      // Pairs alternate rarity then max count. For example, columns 22 to 25 reading "1", "5",
      // "4", "2" give cardRarityList [1, 4] and plunderMaxCountList [5, 2].
      if (splitData[22] != "-1")
      {
        _cardRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[22]));
      }
      if (splitData[23] != "-1")
      {
        _plunderMaxCountList.Add(System.Convert.ToInt32(splitData[23]));
      }
      if (splitData[24] != "-1")
      {
        _cardRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[24]));
      }
      if (splitData[25] != "-1")
      {
        _plunderMaxCountList.Add(System.Convert.ToInt32(splitData[25]));
      }
      if (splitData[26] != "-1")
      {
        _cardRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[26]));
      }
      if (splitData[27] != "-1")
      {
        _plunderMaxCountList.Add(System.Convert.ToInt32(splitData[27]));
      }
      if (splitData[28] != "-1")
      {
        _cardRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[28]));
      }
      if (splitData[29] != "-1")
      {
        _plunderMaxCountList.Add(System.Convert.ToInt32(splitData[29]));
      }
      if (splitData[30] != "-1")
      {
        _cardRarityList.Add((CardRarity)System.Convert.ToInt32(splitData[30]));
      }
      if (splitData[31] != "-1")
      {
        _plunderMaxCountList.Add(System.Convert.ToInt32(splitData[31]));
      }

      // These two text columns come from the main table. ReloadStringSheet later overwrites _name
      // and _plunderExplanation with localized text.
      _plunderIMGName = splitData[32];
      _plunderExplanation = splitData[33];
    }

    public int no
    {
      get
      {
        return _no;
      }
    }

    public BattleModeType battleModeType
    {
      get
      {
        return _battleModeType;
      }
    }

    public string name
    {
      get
      {
        return _name;
      }
    }

    public float rankingScoreIncrease
    {
      get
      {
        return _rankingScoreIncrease;
      }
    }

    public IncreaseType increaseType
    {
      get
      {
        return _increaseType;
      }
    }

    public int plunderLimitLV
    {
      get
      {
        return _plunderLimitLV;
      }
    }

    /// <summary>
    /// Returns the stored list itself, so any caller that changes it changes the shared table row.
    /// </summary>
    public List<CardRarity> limitCardTypeList
    {
      get
      {
        return _limitCardTypeList;
      }
    }

    public List<CardRarity> cardTypeMinLimitList
    {
      get
      {
        return _cardTypeMinLimitList;
      }
    }

    public List<int> cardMinLimitList
    {
      get
      {
        return _cardMinLimitList;
      }
    }

    public int plunderKindsCount
    {
      get
      {
        return _plunderKindsCount;
      }
    }

    public List<CardRarity> cardRarityList
    {
      get
      {
        return _cardRarityList;
      }
    }

    public List<int> plunderMaxCountList
    {
      get
      {
        return _plunderMaxCountList;
      }
    }

    public string plunderIMGName
    {
      get
      {
        return _plunderIMGName;
      }
    }

    public string plunderExplanation
    {
      get
      {
        return _plunderExplanation;
      }
    }

    /// <summary>
    /// Takes element 0 as the name and element 1 as the explanation, so the list needs at least two
    /// entries or indexing throws. Any further entries are ignored here.
    /// </summary>
    public void ChangeLocalizeData(List<string> localizeString)
    {
      _name = localizeString[0];
      _plunderExplanation = localizeString[1];
    }
  }

  /// <summary>
  /// A singleton over the stage control table. It keeps the parsed rows in _sheet and the localized
  /// strings for one language in _stringSheet.
  /// </summary>
  class TableStageControl : TableSingleton<TableStageControl>
  {
    /// <summary>
    /// The language whose strings were last applied to the rows. Getters compare it with
    /// StringTableLoader's current language to decide whether to reload.
    /// </summary>
    LocalizingNations _localize;

    /// <summary>
    /// Localized string lists by row number for _localize. They are cleared and rebuilt on each
    /// reload.
    /// </summary>
    Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
    Dictionary<int, TableStageControlData> _sheet = new Dictionary<int, TableStageControlData>();

    public LocalizingNations localize
    {
      get
      {
        return _localize;
      }
    }

    /// <summary>
    /// Parses every row first, then applies localization. ReloadStringSheet writes into _sheet
    /// entries by key, so the rows must already exist when it runs.
    /// </summary>
    public TableStageControl()
    {
      string fileName = "tabledata/230_StageControl";
      TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(fileName, true);
      // Records are split on '\n' only. Index 0 is treated as the header and skipped by the loop
      // starting at 1.
      string[] records = textAsset.text.Split('\n');
      for (int i = 1; i < records.Length; ++i)
      {
        // Splitting on '\r' and keeping part 0 removes the carriage return that CRLF line endings
        // leave at the end of each record.
        string[] splitData = records[i].Split('\r');
        string[] value = splitData[0].Split('\t');

        // A blank line, such as the one after a final newline, splits into a single empty field
        // and is skipped here.
        if (value.Length <= 1)
        {
          continue;
        }

        TableStageControlData data = new TableStageControlData(value);
        // Dictionary.Add throws ArgumentException if two rows share a number, which stops the
        // whole load.
        _sheet.Add(data.no, data);
      }

      // Overlays names and explanations in the language active at construction.
      ReloadStringSheet(StringTableLoader.instance.localizing);
    }

    public static int GetTableCount()
    {
      return instance._sheet.Count;
    }

    /// <summary>
    /// Unlike the field getters, this returns null for an unknown number and does no language
    /// check. A row read this way keeps whatever language was last applied.
    /// </summary>
    public static TableStageControlData GetData(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false) { return null; }

      return instance._sheet[tableNo];
    }

    /// <summary>
    /// Returns the live dictionary, so changes made by the caller affect every later lookup.
    /// </summary>
    public static Dictionary<int, TableStageControlData> GetSheet()
    {
      return instance._sheet;
    }

    /// <summary>
    /// The pattern used by all field getters here: an unknown number is logged, and then the
    /// dictionary indexer still runs and throws KeyNotFoundException.
    /// </summary>
    public static int GetNo(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].no;
    }

    public static BattleModeType GetBattleModeType(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].battleModeType;
    }

    public static string GetName(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      // Before returning localized text, strings for the current language are reapplied to all
      // rows if the language has changed since the last load.
      if (instance.localize != StringTableLoader.instance.localizing)
      {
        instance.ReloadStringSheet(StringTableLoader.instance.localizing);
      }

      return instance._sheet[tableNo].name;
    }

    public static float GetRankingScoreIncrease(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].rankingScoreIncrease;
    }

    public static IncreaseType GetIncreaseType(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].increaseType;
    }

    public static int GetPlunderLimitLV(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].plunderLimitLV;
    }

    public static List<CardRarity> GetLimitCardTypeList(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].limitCardTypeList;
    }


    /// <summary>
    /// order indexes the list left after "-1" columns were dropped, not the column position. With
    /// columns 6 to 10 reading "-1", "3", "-1", "-1", "-1", order 0 gives rarity 3, and order 1
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public static CardRarity GetLimitCardTypeByOrder(int tableNo, int order)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].limitCardTypeList[order];
    }

    public static List<CardRarity> GetCardTypeMinLimitList(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].cardTypeMinLimitList;
    }


    public static CardRarity GetCardTypeMinLimitByOrder(int tableNo, int order)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].cardTypeMinLimitList[order];
    }

    public static List<int> GetCardMinLimitList(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].cardMinLimitList;
    }


    public static int GetCardMinLimitByOrder(int tableNo, int order)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].cardMinLimitList[order];
    }

    public static int GetPlunderKindsCount(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].plunderKindsCount;
    }

    public static List<CardRarity> GetCardRarityList(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].cardRarityList;
    }


    public static CardRarity GetCardRarityByOrder(int tableNo, int order)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].cardRarityList[order];
    }

    public static List<int> GetPlunderMaxCountList(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].plunderMaxCountList;
    }


    public static int GetPlunderMaxCountByOrder(int tableNo, int order)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].plunderMaxCountList[order];
    }

    public static string GetPlunderIMGName(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].plunderIMGName;
    }

    public static string GetPlunderExplanation(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      // Same language check as GetName, so the explanation matches the current language.
      if (instance.localize != StringTableLoader.instance.localizing)
      {
        instance.ReloadStringSheet(StringTableLoader.instance.localizing);
      }

      return instance._sheet[tableNo].plunderExplanation;
    }

    /// <summary>
    /// Replaces the localized strings for every row listed in the language sheet. Rows the sheet
    /// omits keep their previous text.
    /// </summary>
    public void ReloadStringSheet(LocalizingNations nation)
    {
      // Returns early when the requested language is already applied, which avoids reloading on
      // every localized getter call.
      if (_localize == nation) { return; }

      // The language is recorded before loading, so the early return above matches it on the next
      // call.
      _localize = nation;

      _stringSheet.Clear();

      // The language sheet path is the base table name plus the enum's name.
      string sheetPath = "tabledatalocalize/230_StageControl_" + nation.ToString();
      TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(sheetPath, true);
      string[] records = textAsset.text.Split('\n');
      for (int i = 1; i < records.Length; ++i)
      {
        string[] splitData = records[i].Split('\r');
        string[] value = splitData[0].Split('\t');

        if (value.Length <= 1)
        {
          continue;
        }

        // A first column that is not an integer is logged with its line index and the line is
        // skipped; the other lines still load.
        int key = 0;
        try
        {
          key = System.Convert.ToInt32(value[0]);
        }
        catch (System.Exception e)
        {
          Debug.LogError("[TableStageControlData] Exception, Message = " + e.Message + " Line = " + i);
          continue;
        }

        List<string> stringData = new List<string>();
        for (int j = 1; j < value.Length; ++j)
        {
          // A literal backslash followed by n in the sheet becomes a real line break in the
          // displayed text.
          stringData.Add(value[j].Replace("\\n", "\n"));
        }

        // A duplicate number in the language sheet makes Add throw ArgumentException.
        _stringSheet.Add(key, stringData);

        // The number must already exist in the main table or the indexer throws
        // KeyNotFoundException. The strings are written straight into that row.
        _sheet[key].ChangeLocalizeData(stringData);
      }
    }

  }

  /// <summary>
  /// One row of tile numbers for two teams. Columns 1 to 10 fill team 1 and columns 11 to 20 fill
  /// team 2, skipping "-1".
  /// </summary>
  public class TableStageFixedTIleInitData
  {
    protected int _no;
    protected List<int> _team1FixedTileNoList = new List<int>();
    protected List<int> _team2FixedTileNoList = new List<int>();

    /// <summary>
    /// Needs at least 21 fields. Each team list holds only the non-"-1" numbers, in column order,
    /// so a number's list index can be lower than its column offset.
    /// </summary>
    public TableStageFixedTIleInitData(string[] splitData)
    {
      _no = System.Convert.ToInt32(splitData[0]);
      if (splitData[1] != "-1")
      {
        _team1FixedTileNoList.Add(System.Convert.ToInt32(splitData[1]));
      }
      if (splitData[2] != "-1")
      {
        _team1FixedTileNoList.Add(System.Convert.ToInt32(splitData[2]));
      }
      if (splitData[3] != "-1")
      {
        _team1FixedTileNoList.Add(System.Convert.ToInt32(splitData[3]));
      }
      if (splitData[4] != "-1")
      {
        _team1FixedTileNoList.Add(System.Convert.ToInt32(splitData[4]));
      }
      if (splitData[5] != "-1")
      {
        _team1FixedTileNoList.Add(System.Convert.ToInt32(splitData[5]));
      }
      if (splitData[6] != "-1")
      {
        _team1FixedTileNoList.Add(System.Convert.ToInt32(splitData[6]));
      }
      if (splitData[7] != "-1")
      {
        _team1FixedTileNoList.Add(System.Convert.ToInt32(splitData[7]));
      }
      if (splitData[8] != "-1")
      {
        _team1FixedTileNoList.Add(System.Convert.ToInt32(splitData[8]));
      }
      if (splitData[9] != "-1")
      {
        _team1FixedTileNoList.Add(System.Convert.ToInt32(splitData[9]));
      }
      if (splitData[10] != "-1")
      {
        _team1FixedTileNoList.Add(System.Convert.ToInt32(splitData[10]));
      }
      // Team 2 starts at column 11 however many of team 1's columns were "-1".
      if (splitData[11] != "-1")
      {
        _team2FixedTileNoList.Add(System.Convert.ToInt32(splitData[11]));
      }
      if (splitData[12] != "-1")
      {
        _team2FixedTileNoList.Add(System.Convert.ToInt32(splitData[12]));
      }
      if (splitData[13] != "-1")
      {
        _team2FixedTileNoList.Add(System.Convert.ToInt32(splitData[13]));
      }
      if (splitData[14] != "-1")
      {
        _team2FixedTileNoList.Add(System.Convert.ToInt32(splitData[14]));
      }
      if (splitData[15] != "-1")
      {
        _team2FixedTileNoList.Add(System.Convert.ToInt32(splitData[15]));
      }
      if (splitData[16] != "-1")
      {
        _team2FixedTileNoList.Add(System.Convert.ToInt32(splitData[16]));
      }
      if (splitData[17] != "-1")
      {
        _team2FixedTileNoList.Add(System.Convert.ToInt32(splitData[17]));
      }
      if (splitData[18] != "-1")
      {
        _team2FixedTileNoList.Add(System.Convert.ToInt32(splitData[18]));
      }
      if (splitData[19] != "-1")
      {
        _team2FixedTileNoList.Add(System.Convert.ToInt32(splitData[19]));
      }
      if (splitData[20] != "-1")
      {
        _team2FixedTileNoList.Add(System.Convert.ToInt32(splitData[20]));
      }
    }

    public int no
    {
      get
      {
        return _no;
      }
    }

    public List<int> team1FixedTileNoList
    {
      get
      {
        return _team1FixedTileNoList;
      }
    }

    public List<int> team2FixedTileNoList
    {
      get
      {
        return _team2FixedTileNoList;
      }
    }
  }

  /// <summary>
  /// A singleton over the fixed tile table, parsed the same way as the stage control table but with
  /// no localization step.
  /// </summary>
  class TableStageFixedTIleInit : TableSingleton<TableStageFixedTIleInit>
  {
    LocalizingNations _localize;

    Dictionary<int, TableStageFixedTIleInitData> _sheet = new Dictionary<int, TableStageFixedTIleInitData>();

    public LocalizingNations localize
    {
      get
      {
        return _localize;
      }
    }

    /// <summary>
    /// Same line handling as the stage control constructor: header skipped, carriage return
    /// stripped, short lines skipped, and a duplicate row number throws.
    /// </summary>
    public TableStageFixedTIleInit()
    {
      string fileName = "tabledata/222_StageFixedTIleInit";
      TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(fileName, true);
      string[] records = textAsset.text.Split('\n');
      for (int i = 1; i < records.Length; ++i)
      {
        string[] splitData = records[i].Split('\r');
        string[] value = splitData[0].Split('\t');

        if (value.Length <= 1)
        {
          continue;
        }

        TableStageFixedTIleInitData data = new TableStageFixedTIleInitData(value);
        _sheet.Add(data.no, data);
      }
    }

    public static int GetTableCount()
    {
      return instance._sheet.Count;
    }

    /// <summary>
    /// Returns null for an unknown number. The other getters log and then throw
    /// KeyNotFoundException.
    /// </summary>
    public static TableStageFixedTIleInitData GetData(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false) { return null; }

      return instance._sheet[tableNo];
    }

    public static Dictionary<int, TableStageFixedTIleInitData> GetSheet()
    {
      return instance._sheet;
    }

    public static int GetNo(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].no;
    }

    public static List<int> GetTeam1FixedTileNoList(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].team1FixedTileNoList;
    }


    /// <summary>
    /// order counts only the stored tile numbers; an index past the list end throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static int GetTeam1FixedTileNoByOrder(int tableNo, int order)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].team1FixedTileNoList[order];
    }

    public static List<int> GetTeam2FixedTileNoList(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].team2FixedTileNoList;
    }


    public static int GetTeam2FixedTileNoByOrder(int tableNo, int order)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].team2FixedTileNoList[order];
    }

  }

  /// <summary>
  /// One row of tile numbers for two teams, with the same column layout as the fixed tile row:
  /// columns 1 to 10 for team 1 and 11 to 20 for team 2.
  /// </summary>
  public class TableStageTileInitData
  {
    protected int _no;
    protected List<int> _team1TileNoList = new List<int>();
    protected List<int> _team2TileNoList = new List<int>();

    /// <summary>
    /// Needs at least 21 fields. "-1" columns are skipped, so each list holds zero to ten numbers
    /// in column order.
    /// </summary>
    public TableStageTileInitData(string[] splitData)
    {
      _no = System.Convert.ToInt32(splitData[0]);
      if (splitData[1] != "-1")
      {
        _team1TileNoList.Add(System.Convert.ToInt32(splitData[1]));
      }
      if (splitData[2] != "-1")
      {
        _team1TileNoList.Add(System.Convert.ToInt32(splitData[2]));
      }
      if (splitData[3] != "-1")
      {
        _team1TileNoList.Add(System.Convert.ToInt32(splitData[3]));
      }
      if (splitData[4] != "-1")
      {
        _team1TileNoList.Add(System.Convert.ToInt32(splitData[4]));
      }
      if (splitData[5] != "-1")
      {
        _team1TileNoList.Add(System.Convert.ToInt32(splitData[5]));
      }
      if (splitData[6] != "-1")
      {
        _team1TileNoList.Add(System.Convert.ToInt32(splitData[6]));
      }
      if (splitData[7] != "-1")
      {
        _team1TileNoList.Add(System.Convert.ToInt32(splitData[7]));
      }
      if (splitData[8] != "-1")
      {
        _team1TileNoList.Add(System.Convert.ToInt32(splitData[8]));
      }
      if (splitData[9] != "-1")
      {
        _team1TileNoList.Add(System.Convert.ToInt32(splitData[9]));
      }
      if (splitData[10] != "-1")
      {
        _team1TileNoList.Add(System.Convert.ToInt32(splitData[10]));
      }
      if (splitData[11] != "-1")
      {
        _team2TileNoList.Add(System.Convert.ToInt32(splitData[11]));
      }
      if (splitData[12] != "-1")
      {
        _team2TileNoList.Add(System.Convert.ToInt32(splitData[12]));
      }
      if (splitData[13] != "-1")
      {
        _team2TileNoList.Add(System.Convert.ToInt32(splitData[13]));
      }
      if (splitData[14] != "-1")
      {
        _team2TileNoList.Add(System.Convert.ToInt32(splitData[14]));
      }
      if (splitData[15] != "-1")
      {
        _team2TileNoList.Add(System.Convert.ToInt32(splitData[15]));
      }
      if (splitData[16] != "-1")
      {
        _team2TileNoList.Add(System.Convert.ToInt32(splitData[16]));
      }
      if (splitData[17] != "-1")
      {
        _team2TileNoList.Add(System.Convert.ToInt32(splitData[17]));
      }
      if (splitData[18] != "-1")
      {
        _team2TileNoList.Add(System.Convert.ToInt32(splitData[18]));
      }
      if (splitData[19] != "-1")
      {
        _team2TileNoList.Add(System.Convert.ToInt32(splitData[19]));
      }
      if (splitData[20] != "-1")
      {
        _team2TileNoList.Add(System.Convert.ToInt32(splitData[20]));
      }
    }

    public int no
    {
      get
      {
        return _no;
      }
    }

    public List<int> team1TileNoList
    {
      get
      {
        return _team1TileNoList;
      }
    }

    public List<int> team2TileNoList
    {
      get
      {
        return _team2TileNoList;
      }
    }
  }

  /// <summary>
  /// A singleton over the tile table, parsed like the fixed tile table, with no localization step.
  /// </summary>
  class TableStageTileInit : TableSingleton<TableStageTileInit>
  {
    LocalizingNations _localize;

    Dictionary<int, TableStageTileInitData> _sheet = new Dictionary<int, TableStageTileInitData>();

    public LocalizingNations localize
    {
      get
      {
        return _localize;
      }
    }

    /// <summary>
    /// Same header skip, carriage return stripping and short-line skip as the other tables.
    /// Dictionary.Add throws on a repeated row number.
    /// </summary>
    public TableStageTileInit()
    {
      string fileName = "tabledata/221_StageTileInit";
      TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(fileName, true);
      string[] records = textAsset.text.Split('\n');
      for (int i = 1; i < records.Length; ++i)
      {
        string[] splitData = records[i].Split('\r');
        string[] value = splitData[0].Split('\t');

        if (value.Length <= 1)
        {
          continue;
        }

        TableStageTileInitData data = new TableStageTileInitData(value);
        _sheet.Add(data.no, data);
      }
    }

    public static int GetTableCount()
    {
      return instance._sheet.Count;
    }

    /// <summary>
    /// Returns null for an unknown number instead of logging and throwing.
    /// </summary>
    public static TableStageTileInitData GetData(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false) { return null; }

      return instance._sheet[tableNo];
    }

    public static Dictionary<int, TableStageTileInitData> GetSheet()
    {
      return instance._sheet;
    }

    public static int GetNo(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].no;
    }

    public static List<int> GetTeam1TileNoList(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].team1TileNoList;
    }


    /// <summary>
    /// order indexes the filtered team 1 list. For example, columns 1 to 3 reading "-1", "7", "9"
    /// give order 0 as 7 and order 1 as 9.
    /// </summary>
    public static int GetTeam1TileNoByOrder(int tableNo, int order)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].team1TileNoList[order];
    }

    public static List<int> GetTeam2TileNoList(int tableNo)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].team2TileNoList;
    }


    /// <summary>
    /// Same filtered indexing for team 2, whose list is built from columns 11 to 20.
    /// </summary>
    public static int GetTeam2TileNoByOrder(int tableNo, int order)
    {
      if (instance._sheet.ContainsKey(tableNo) == false)
      {
        Debug.LogError("The key is not valid : " + tableNo);
      }

      return instance._sheet[tableNo].team2TileNoList[order];
    }

  }

  /// <summary>
  /// One sub-matching row: its number, the value in column 1, and up to three condition type and
  /// value pairs kept in two parallel lists.
  /// </summary>
  public class TableSubMatchingConditionData
  {
    protected int _no;
    protected int _nextLink;
    /// <summary>
    /// Index i lines up with _subMatchingConditionList[i], because each pair is added or skipped on
    /// the same type check.
    /// </summary>
    protected List<MatchingConditionType> _subMatchingConditionTypeList = new List<MatchingConditionType>();
    /// <summary>
    /// Values are floats, so fractional thresholds such as "0.5" are kept as they are.
    /// </summary>
    protected List<float> _subMatchingConditionList = new List<float>();

    /// <summary>
    /// Needs at least 8 fields. Columns 2/4/6 are condition types and 3/5/7 their values. A type of
    /// "-1" leaves its pair empty, so type i matches value i.
    /// </summary>
    public TableSubMatchingConditionData(string[] splitData)
    {
      _no = System.Convert.ToInt32(splitData[0]);
      // Read as a plain integer. Unlike the optional columns, it has no "-1" check.
      _nextLink = System.Convert.ToInt32(splitData[1]);
      if (splitData[2] != "-1")
      {
        _subMatchingConditionTypeList.Add((MatchingConditionType)System.Convert.ToInt32(splitData[2]));
      }
      if (splitData[2] != "-1")
      {
        // The value is kept under its type's check. Values are parsed with the invariant culture.
        _subMatchingConditionList.Add(System.Convert.ToSingle(splitData[3], System.Globalization.CultureInfo.InvariantCulture));
      }
      if (splitData[4] != "-1")
      {
        _subMatchingConditionTypeList.Add((MatchingConditionType)System.Convert.ToInt32(splitData[4]));
      }
      if (splitData[4] != "-1")
      {
        _subMatchingConditionList.Add(System.Convert.ToSingle(splitData[5], System.Globalization.CultureInfo.InvariantCulture));
      }
      if (splitData[6] != "-1")
      {
        _subMatchingConditionTypeList.Add((MatchingConditionType)System.Convert.ToInt32(splitData[6]));
      }
      if (splitData[6] != "-1")
      {
        _subMatchingConditionList.Add(System.Convert.ToSingle(splitData[7], System.Globalization.CultureInfo.InvariantCulture));
      }
    }

    public int no
    {
      get
      {
        return _no;
      }
    }

    public int nextLink
    {
      get
      {
        return _nextLink;
      }
    }

    /// <summary>
    /// Returns the stored list, so changes made by a caller show up for every later reader of this
    /// row.
    /// </summary>
    public List<MatchingConditionType> subMatchingConditionTypeList
    {
      get
      {
        return _subMatchingConditionTypeList;
      }
    }

    public List<float> subMatchingConditionList
    {
      get
      {
        return _subMatchingConditionList;
      }
    }
  }
}
