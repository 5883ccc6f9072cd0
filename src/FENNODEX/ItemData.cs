/*
 * Holds one owned item as read from a server response: ConvertToData decodes its number, table
 * number, quantity and two time strings, and the constructor stores them for read-only access;
 * nothing in the class changes them afterwards.
 */
namespace FENNODEX
{
    public class ItemData
    {
        private ulong _no;
        private int _tableNo;
        private int _quantity;
        /// <summary>
        /// The empty-string initializer is replaced by the constructor argument, so a null argument
        /// leaves the field null.
        /// </summary>
        private string _expireTime = string.Empty;
        private string _nextAvailableTime = string.Empty;

        public ItemData(ulong no_, int tableNo_, int quantity_, string expireTime_, string nextAvailableTime_)
        {
            _no = no_;
            _tableNo = tableNo_;
            _quantity = quantity_;
            _expireTime = expireTime_;
            _nextAvailableTime = nextAvailableTime_;
        }

        public ulong    no                { get { return _no; } }
        public int      tableNo           { get { return _tableNo; } }
        public int      quantity          { get { return _quantity; } }
        public string   expireTime        { get { return _expireTime; } }
        public string   nextAvailableTime { get { return _nextAvailableTime; } }
        
        public static ItemData ConvertToData(HTTPResponse res)
        {
            if (res == null)
                return null;

            var no = res.DecodeUInt64("no");
            var tableNo = res.DecodeInt("tableNo");
            var quantity = res.DecodeInt("quantity");
            // Both times are kept as the raw decoded strings; no parsing into a date type happens
            // here.
            var expireTime = res.DecodeStr("expireTime");
            var nextAvailableTime = res.DecodeStr("nextAvailableTime");

            ItemData resultData = new ItemData(no, tableNo, quantity, expireTime, nextAvailableTime);
            return resultData;
        }
    }
}
