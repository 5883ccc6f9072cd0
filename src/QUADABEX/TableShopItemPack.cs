using System.Collections.Generic;
using UnityEngine;



/*
 * The data class for TableShopItemPack
 */
namespace QUADABEX
{
    public class TableShopItemPackData
    {
        // AUTO : DO NOT EDIT BELOW
        protected int _no;
        protected string _packageName;
        protected int _limitLV;
        protected RepeatType _repeatType;
        protected int _repeatCount;
        protected string _iAPProductID;
        protected WealthType _wealthType;
        protected int _wealthValue;
        protected int _cardIncrease;
        protected ShopLimitTimeType _shopLimitTimeType;
        protected int _validTime;
        protected int _limitValue;
        protected ShopDisplayType _shopDisplayType;
        protected IPType _iPType;
        protected string _shopUIRoute;
        protected string _imagePackName;
        protected string _imageName;
        protected List<int> _shopItemLinkList = new List<int>();
        protected List<int> _shopItemCountList = new List<int>();
        protected string _discountRate;
        protected string _shopItemExplanation;

        /* Set value */
        public TableShopItemPackData(string[] splitData)
        {
            _no = System.Convert.ToInt32(splitData[0]);
            _packageName = splitData[1];
            _limitLV = System.Convert.ToInt32(splitData[2]);
            _repeatType = (RepeatType)System.Convert.ToInt32(splitData[3]);
            _repeatCount = System.Convert.ToInt32(splitData[4]);
            _iAPProductID = splitData[5];
            _wealthType = (WealthType)System.Convert.ToInt32(splitData[6]);
            _wealthValue = System.Convert.ToInt32(splitData[7]);
            _cardIncrease = System.Convert.ToInt32(splitData[8]);
            _shopLimitTimeType = (ShopLimitTimeType)System.Convert.ToInt32(splitData[9]);
            _validTime = System.Convert.ToInt32(splitData[10]);
            _limitValue = System.Convert.ToInt32(splitData[11]);
            _shopDisplayType = (ShopDisplayType)System.Convert.ToInt32(splitData[12]);
            _iPType = (IPType)System.Convert.ToInt32(splitData[13]);
            _shopUIRoute = splitData[14];
            _imagePackName = splitData[15];
            _imageName = splitData[16];
            if (splitData[17] != "-1")
            {
                _shopItemLinkList.Add(System.Convert.ToInt32(splitData[17]));
            }
            if (splitData[18] != "-1")
            {
                _shopItemCountList.Add(System.Convert.ToInt32(splitData[18]));
            }
            if (splitData[19] != "-1")
            {
                _shopItemLinkList.Add(System.Convert.ToInt32(splitData[19]));
            }
            if (splitData[20] != "-1")
            {
                _shopItemCountList.Add(System.Convert.ToInt32(splitData[20]));
            }
            if (splitData[21] != "-1")
            {
                _shopItemLinkList.Add(System.Convert.ToInt32(splitData[21]));
            }
            if (splitData[22] != "-1")
            {
                _shopItemCountList.Add(System.Convert.ToInt32(splitData[22]));
            }
            if (splitData[23] != "-1")
            {
                _shopItemLinkList.Add(System.Convert.ToInt32(splitData[23]));
            }
            if (splitData[24] != "-1")
            {
                _shopItemCountList.Add(System.Convert.ToInt32(splitData[24]));
            }
            _discountRate = splitData[25];
            _shopItemExplanation = splitData[26];
        }

        /* Get value by properties */
        public int no
        {
            get { return _no; }
        }
        public string packageName
        {
            get { return _packageName; }
        }
        public int limitLV
        {
            get { return _limitLV; }
        }
        public RepeatType repeatType
        {
            get { return _repeatType; }
        }
        public int repeatCount
        {
            get { return _repeatCount; }
        }
        public string iAPProductID
        {
            get { return _iAPProductID; }
        }
        public WealthType wealthType
        {
            get { return _wealthType; }
        }
        public int wealthValue
        {
            get { return _wealthValue; }
        }
        public int cardIncrease
        {
            get { return _cardIncrease; }
        }
        public ShopLimitTimeType shopLimitTimeType
        {
            get { return _shopLimitTimeType; }
        }
        public int validTime
        {
            get { return _validTime; }
        }
        public int limitValue
        {
            get { return _limitValue; }
        }
        public ShopDisplayType shopDisplayType
        {
            get { return _shopDisplayType; }
        }
        public IPType iPType
        {
            get { return _iPType; }
        }
        public string shopUIRoute
        {
            get { return _shopUIRoute; }
        }
        public string imagePackName
        {
            get { return _imagePackName; }
        }
        public string imageName
        {
            get { return _imageName; }
        }
        public List<int> shopItemLinkList
        {
            get { return _shopItemLinkList; }
        }
        public List<int> shopItemCountList
        {
            get { return _shopItemCountList; }
        }
        public string discountRate
        {
            get { return _discountRate; }
        }
        public string shopItemExplanation
        {
            get { return _shopItemExplanation; }
        }

        /* Set value after setting value. */
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _packageName = localizeString[0];
            _imageName = localizeString[1];
            _discountRate = localizeString[2];
            _shopItemExplanation = localizeString[3];
        }
    }


    /* 
     * The table class for TableShopItemPack
     */
    class TableShopItemPack : TableSingleton<TableShopItemPack>
    {
        // AUTO : DO NOT EDIT BELOW
        LocalizingNations _localize;
        Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();
        Dictionary<int, TableShopItemPackData> _sheet = new Dictionary<int, TableShopItemPackData>();
        public TableShopItemPack()
        {
            // Load data
            string route = "tabledata/802_ShopItemPack";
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
                TableShopItemPackData data = new TableShopItemPackData(splitText);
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
        public static TableShopItemPackData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                return null;
            }
            return instance._sheet[tableNo];
        }

        /* Get entire data list */
        public static Dictionary<int, TableShopItemPackData> GetSheet()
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
        public static string GetPackageName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            if (instance.localize != StringTableLoader.instance.localizing) { instance.ReloadStringSheet(StringTableLoader.instance.localizing); }    // Reload when local settings have been changed
            return instance._sheet[tableNo].packageName;
        }
        public static int GetLimitLV(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].limitLV;
        }
        public static RepeatType GetRepeatType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].repeatType;
        }
        public static int GetRepeatCount(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].repeatCount;
        }
        public static string GetIAPProductID(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].iAPProductID;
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
        public static int GetCardIncrease(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].cardIncrease;
        }
        public static ShopLimitTimeType GetShopLimitTimeType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].shopLimitTimeType;
        }
        public static int GetValidTime(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].validTime;
        }
        public static int GetLimitValue(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].limitValue;
        }
        public static ShopDisplayType GetShopDisplayType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].shopDisplayType;
        }
        public static IPType GetIPType(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].iPType;
        }
        public static string GetShopUIRoute(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].shopUIRoute;
        }
        public static string GetImagePackName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].imagePackName;
        }
        public static string GetImageName(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            if (instance.localize != StringTableLoader.instance.localizing) { instance.ReloadStringSheet(StringTableLoader.instance.localizing); }    // Reload when local settings have been changed
            return instance._sheet[tableNo].imageName;
        }
        public static List<int> GetShopItemLinkList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].shopItemLinkList;
        }
        public static int GetShopItemLinkByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].shopItemLinkList[order];
        }
        public static List<int> GetShopItemCountList(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].shopItemCountList;
        }
        public static int GetShopItemCountByOrder(int tableNo, int order)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].shopItemCountList[order];
        }
        public static string GetDiscountRate(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            if (instance.localize != StringTableLoader.instance.localizing) { instance.ReloadStringSheet(StringTableLoader.instance.localizing); }    // Reload when local settings have been changed
            return instance._sheet[tableNo].discountRate;
        }
        public static string GetShopItemExplanation(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            if (instance.localize != StringTableLoader.instance.localizing) { instance.ReloadStringSheet(StringTableLoader.instance.localizing); }    // Reload when local settings have been changed
            return instance._sheet[tableNo].shopItemExplanation;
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

            string route = "tabledatalocalize/802_ShopItemPack_" + nation.ToString();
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
                    Debug.LogError("[TableShopItemPackData] Exception, Message = " + ex.Message + " Line = " + i);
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
