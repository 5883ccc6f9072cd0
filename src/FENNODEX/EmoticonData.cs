/*
 * Tracks whether one emoticon, keyed by table number, is in use: ConvertToData builds an instance
 * from a response's table number and used flag, and UpdateData later copies the used flag from
 * another instance with the same table number.
 */
namespace FENNODEX
{
    public class EmoticonData
    {
        private int _tableNo;
        private bool _isUsed;

        public EmoticonData(int tableNo_, bool isUsed_)
        {
            _tableNo = tableNo_;
            _isUsed = isUsed_;
        }

        public int tableNo => _tableNo;
        public bool isUsed => _isUsed;

        public static EmoticonData ConvertToData(HTTPResponse res)
        {
            if (res == null)
                return null;

            var tableNo = res.DecodeInt("tableNo");
            var isUsed = res.DecodeBool("used");

            var resultData = new EmoticonData(tableNo, isUsed);

            return resultData;
        }

        public void UpdateData(EmoticonData emoticonData)
        {
            if (emoticonData == null)
            {
                QUADABEX.Debug.LogError("[EmoticonData] UpdateData, emoticonData is null");
                return;
            }

            // A mismatched table number is logged and ignored, so the used flag stays as it was.
            if (this._tableNo != emoticonData.tableNo)
            {
                QUADABEX.Debug.LogError("[EmoticonData] UpdateData, _tableNo not equal to emoticonData.tableNo");
                return;
            }

            this._isUsed = emoticonData.isUsed;
        }
    }
}
