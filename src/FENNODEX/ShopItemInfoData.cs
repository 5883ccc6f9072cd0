namespace FENNODEX
{
    /// <summary>
    /// One shop item row of a bundle with its wealth type.
    /// </summary>
    public class ShopItemInfoData
    {
        public QUADABEX.TableShopItemData shopItemTableData;

        public QUADABEX.WealthType wealthType;
    }
}
