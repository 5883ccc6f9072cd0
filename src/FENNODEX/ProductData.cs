/*
 * Holds one product entry decoded from a server response: ConvertToData reads a number, a wealth
 * type, a direction type, a sub-value and a signed quantity delta, and the constructor casts the
 * two type codes to their enums.
 */
using QUADABEX;

namespace FENNODEX
{
    public class ProductData
    {
        private ulong _no;
        private WealthType _wealthType;
        private DirectionType _directionType;
        private ulong _subValue;
        /// <summary>
        /// Kept as a signed int, so the delta can be negative.
        /// </summary>
        private int _deltaQuantity;

        public ProductData(ulong no_, int wealthType_, int directionType_, ulong subValue_, int deltaQuantity_)
        {
            _no = no_;
            // Enum casts accept any int, so unknown codes from the server are stored as unnamed
            // enum values.
            _wealthType = (WealthType)wealthType_;
            _directionType = (DirectionType)directionType_;
            _subValue = subValue_;
            _deltaQuantity = deltaQuantity_;
        }

        public ulong no => _no;
        public WealthType wealthType => _wealthType;
        public DirectionType directionType => _directionType;
        public ulong subValue => _subValue;
        public int deltaQuantity => _deltaQuantity;

        public static ProductData ConvertToData(HTTPResponse res)
        {
            if (res == null)
                return null;

            var no = res.DecodeUInt64("no");
            var wealthType = res.DecodeInt("wealthType");
            var directionType = res.DecodeInt("directionType");
            var subValue = res.DecodeUInt64("subValue");
            var deltaQuantity = res.DecodeInt("deltaQuantity");

            ProductData resultData = new ProductData(no, wealthType, directionType, subValue, deltaQuantity);
            return resultData;
        }
    }
}
