/*
 * Models shop entries: ShopItemPackData carries a pack's table number, buy counts and refresh and
 * exposure time strings, and ShopCardData adds a card table number. Both can be built from values
 * or decoded from an HTTPResponse, and their Update methods then change the counts, times or card
 * table number in place.
 */
namespace FENNODEX
{
    public class ShopItemPackData
    {
        public ShopItemPackData() { }
        public ShopItemPackData(int tableNo_, int buyCount_, string nextRefreshTime_, string endExposeTime_)
        {
            tableNo = tableNo_;
            buyCount = buyCount_;
            nextRefreshTime = nextRefreshTime_;
            endExposeTime = endExposeTime_;
        }
        /// <summary>
        /// Setters are protected so ShopCardData's constructor can fill these inherited values.
        /// </summary>
        public int tableNo { get; protected set; }
        public int buyCount { get; protected set; }
        /// <summary>
        /// The value constructor leaves this at 0; UpdateBuyCount is the only method here that sets
        /// it.
        /// </summary>
        public int accumulatedBuyCount { get; protected set; }
        public string nextRefreshTime { get; protected set; }
        public string endExposeTime { get; protected set; }

        public static ShopItemPackData Decode(HTTPResponse res)
        {
            ShopItemPackData result = res.Decode<ShopItemPackData>();
            return result;
        }
        public void UpdateBuyCount(int buyCount_, int accumulatedBuyCount_)
        {
            buyCount = buyCount_;
            accumulatedBuyCount = accumulatedBuyCount_;
        }
        public void UpdateTimes(string nextRefreshTime_, string endExposeTime_)
        {
            nextRefreshTime = nextRefreshTime_;
            endExposeTime = endExposeTime_;
        }
    }
    public class ShopCardData : ShopItemPackData
    {
        public ShopCardData() { }
        public ShopCardData(int tableNo_, int cardTableNo_, int buyCount_, string nextRefreshTime_, string endExposeTime_)
        {
            tableNo = tableNo_;
            cardTableNo = cardTableNo_;
            buyCount = buyCount_;
            nextRefreshTime = nextRefreshTime_;
            endExposeTime = endExposeTime_;
        }
        public int cardTableNo { get; private set; }
        public int idx { get; private set; }

        /// <summary>
        /// new hides the base Decode so this one yields a ShopCardData; calling
        /// ShopItemPackData.Decode still decodes only the base type.
        /// </summary>
        public static new ShopCardData Decode(HTTPResponse res)
        {
            ShopCardData result = res.Decode<ShopCardData>();
            return result;
        }
        public void UpdateCardTableNo(int cardTableNo_)
        {
            cardTableNo = cardTableNo_;
        }
    }
}
