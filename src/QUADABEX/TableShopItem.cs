using System.Collections.Generic;
using UnityEngine;



/*
 * The data class for TableShopItem
 */
namespace QUADABEX
{
    public class TableShopItemData
    {
        // AUTO : DO NOT EDIT BELOW
        protected int _no;
        protected WealthType _wealthType;
        protected int _wealthValue;
        protected ShopLimitType _limitType;
        protected int _limitValue;
        protected int _gainCoolTime;
        protected int _ableToGainCount;
        protected string _name;
        protected string _imageRoute;
        protected string _imageName;
        protected string _soundName;
        protected LadderTier _itemFixedTier;
        protected List<int> _tierLinkList = new List<int>();

        /* Set value */
        public TableShopItemData(string[] splitData)
        {
            _no = System.Convert.ToInt32(splitData[0]);
            _wealthType = (WealthType)System.Convert.ToInt32(splitData[1]);
            _wealthValue = System.Convert.ToInt32(splitData[2]);
            _limitType = (ShopLimitType)System.Convert.ToInt32(splitData[3]);
            _limitValue = System.Convert.ToInt32(splitData[4]);
            _gainCoolTime = System.Convert.ToInt32(splitData[5]);
            _ableToGainCount = System.Convert.ToInt32(splitData[6]);
            _name = splitData[7];
            _imageRoute = splitData[8];
            _imageName = splitData[9];
            _soundName = splitData[10];
            _itemFixedTier = (LadderTier)System.Convert.ToInt32(splitData[11]);
            if (splitData[12] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[12]));
            }
            if (splitData[13] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[13]));
            }
            if (splitData[14] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[14]));
            }
            if (splitData[15] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[15]));
            }
            if (splitData[16] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[16]));
            }
            if (splitData[17] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[17]));
            }
            if (splitData[18] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[18]));
            }
            if (splitData[19] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[19]));
            }
            if (splitData[20] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[20]));
            }
            if (splitData[21] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[21]));
            }
            if (splitData[22] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[22]));
            }
            if (splitData[23] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[23]));
            }
            if (splitData[24] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[24]));
            }
            if (splitData[25] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[25]));
            }
            if (splitData[26] != "-1")
            {
                _tierLinkList.Add(System.Convert.ToInt32(splitData[26]));
            }
        }

        /* Get value by properties */
        public int no
        {
            get { return _no; }
        }
        public WealthType wealthType
        {
            get { return _wealthType; }
        }
        public int wealthValue
        {
            get { return _wealthValue; }
        }
        public ShopLimitType limitType
        {
            get { return _limitType; }
        }
        public int limitValue
        {
            get { return _limitValue; }
        }
        public int gainCoolTime
        {
            get { return _gainCoolTime; }
        }
        public int ableToGainCount
        {
            get { return _ableToGainCount; }
        }
        public string name
        {
            get { return _name; }
        }
        public string imageRoute
        {
            get { return _imageRoute; }
        }
        public string imageName
        {
            get { return _imageName; }
        }
        public string soundName
        {
            get { return _soundName; }
        }
        public LadderTier itemFixedTier
        {
            get { return _itemFixedTier; }
        }
        public List<int> tierLinkList
        {
            get { return _tierLinkList; }
        }

        /* Set value after setting value. */
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _name = localizeString[0];
        }
    }


    /* 
     * The table class for TableShopItem
     */
    class TableShopItem : TableSingleton<TableShopItem>
    {
        // AUTO : DO NOT EDIT BELOW
        LocalizingNations _localize;
        Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        Dictionary<int, TableShopItemData> _sheet = new Dictionary<int, TableShopItemData>();
        public TableShopItem()
        {
            // Load data
            string route = "tabledata/801_ShopItem";
            TextAsset tableStatic = ResourceLoader.LoadResource<TextAsset>(route, true);
            string[] lines = tableStatic.text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] sheetLine = lines[i].Split('\r');   // Blank Position체크를 위해 한줄을 가져옴
                string[] splitText = sheetLine[0].Split('\t');
                if (splitText.Length <= 1)
                {
                    continue;
                }
                TableShopItemData data = new TableShopItemData(splitText);
                _sheet.Add(data.no, data);
            }

            // Load localize data
            ReloadStringSheet(StringTableLoader.instance.localizing);
        }
        public LocalizingNations localize
        {
            get { return _localize; }
        }

        /* Get value by keyword */
        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        /* Get table data by a key */
        public static TableShopItemData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                return null;
            }
            return instance._sheet[tableNo];
        }

        /* Get entire data list */
        public static Dictionary<int, TableShopItemData> GetSheet()
        {
            return instance._sheet;
        }

        /* Get value by a key */
        public static int GetNo(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }
        public static WealthType GetWealthType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].wealthType;
        }
        public static int GetWealthValue(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].wealthValue;
        }
        public static ShopLimitType GetLimitType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].limitType;
        }
        public static int GetLimitValue(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].limitValue;
        }
        public static int GetGainCoolTime(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].gainCoolTime;
        }
        public static int GetAbleToGainCount(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].ableToGainCount;
        }
        public static string GetName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            if (instance.localize != StringTableLoader.instance.localizing) { instance.ReloadStringSheet(StringTableLoader.instance.localizing); }    // Reload when local settings have been changed
            return instance._sheet[tableNo].name;
        }
        public static string GetImageRoute(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].imageRoute;
        }
        public static string GetImageName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].imageName;
        }
        public static string GetSoundName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].soundName;
        }
        public static LadderTier GetItemFixedTier(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].itemFixedTier;
        }
        public static List<int> GetTierLinkList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].tierLinkList;
        }
        public static int GetTierLinkByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].tierLinkList[order];
        }


        /* Reloading string sheet */
        public void ReloadStringSheet(LocalizingNations nation)
        {
            if (_localize == nation)
            {
                return;
            }
            _localize = nation;
            _stringSheet.Clear();

            string route = "tabledatalocalize/801_ShopItem_" + nation.ToString();
            TextAsset tableStatic = ResourceLoader.LoadResource<TextAsset>(route, true);
            string[] lines = tableStatic.text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] sheetLine = lines[i].Split('\r');
                string[] splitText = sheetLine[0].Split('\t');
                if (splitText.Length <= 1)
                {
                    continue;
                }
                int tableNo = 0;
                try
                {
                    tableNo = System.Convert.ToInt32(splitText[0]);
                }
                catch (System.Exception ex)
                {
                    Debug.LogError("[TableShopItemData] Exception, Message = " + ex.Message + " Line = " + i);
                    continue;
                }
                List<string> strings = new List<string>();
                for (int j = 1; j < splitText.Length; j++)
                {
                    strings.Add(splitText[j].Replace("\\n", "\n"));
                }
                // Insert string data
                _stringSheet.Add(tableNo, strings);
                // Insert string into data in sheet
                _sheet[tableNo].ChangeLocalizeData(strings);
            }
        }
    }
}
