/*
 * Stores a card's unit number, table number and slot index, all set in the constructor; only the
 * slot index can change afterwards, through SetSlotIndex, while the other two stay as given.
 */
namespace FENNODEX
{
    public class CardSpecialData
    {
        public CardSpecialData(ulong unitNo_, int cardTableNo_, int slotIndex_)
        {
            _unitNo = unitNo_;
            _cardTableNo = cardTableNo_;
            _slotIndex = slotIndex_;
        }

        private ulong _unitNo { get; set; }
        private int _cardTableNo { get; set; }
        private int _slotIndex { get; set; }

        public ulong unitNo => _unitNo;
        public int cardTableNo => _cardTableNo;
        public int slotIndex => _slotIndex;

        public void SetSlotIndex(int slotIdx_)
        {
            _slotIndex = slotIdx_;
        }
    }
}
