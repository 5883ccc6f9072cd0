// 일반 상점 한정판매 아이템 데이터

namespace FENNODEX
{
    /// <summary>
    /// Keeps a count and reset time for one limited shop entry per user and table number; the
    /// properties have private setters, so only the constructor and UpdateData change them.
    /// </summary>
    public class ShopItemLimitData
    {
        public ulong    userNo      { get; private set; }
        public int      tableNo     { get; private set; }
        public int      count       { get; private set; }
        public string   resetTime   { get; private set; } = string.Empty;

        public ShopItemLimitData(ulong userNo_, int tableNo_, int count_, string resetTime_)
        {
            userNo = userNo_;
            tableNo = tableNo_;
            count = count_;
            resetTime = resetTime_;
        }

        public static ShopItemLimitData ConvertToData(HTTPResponse res)
        {
            if (res == null)
                return null;

            var userNo = res.DecodeUInt64("userNo");
            var tableNo = res.DecodeInt("tableNo");
            var count = res.DecodeInt("count");
            var resetTime = res.DecodeStr("resetTime");

            var result = new ShopItemLimitData(userNo, tableNo, count, resetTime);
            return result;
        }

        public void UpdateData(ShopItemLimitData shopItemLimitData)
        {
            // Only entries with the same table number are merged; a mismatch is logged and nothing
            // changes. userNo is neither compared nor copied.
            if (this.tableNo != shopItemLimitData.tableNo)
            {
                QUADABEX.Debug.LogError("[ShopItemLimitData] UpdateData, tableNo not equal.");
                return;
            }

            // count and resetTime are overwritten with the incoming values, not added, so a stored
            // count of 2 followed by an update of 3 leaves 3.
            this.count = shopItemLimitData.count;
            this.resetTime = shopItemLimitData.resetTime;
        }
    }
}
