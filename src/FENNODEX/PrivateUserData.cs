/*
 * Holds a player's saved decks, which deck is selected, and a kingdom withdraw time. ConvertToData
 * walks the response's deck array, collects each deck's card numbers in order and keys an
 * OutGameDeckData by its index; currentDeckData then looks up the selected index in that
 * dictionary. The selected index and withdraw time can be changed later through setters, while the
 * dictionary itself is set only at construction.
 */
using System.Collections.Generic;

namespace FENNODEX
{
    public class PrivateUserData
    {
        private int _selectedDeckNo;
        /// <summary>
        /// The initializer is overwritten by the constructor, so the dictionary held is the
        /// caller's own instance.
        /// </summary>
        private Dictionary<int, OutGameDeckData> _deckDataDictionary = new Dictionary<int, OutGameDeckData>();
        private string _kingdomWithdrawTime = string.Empty;

        public PrivateUserData(int selectedDeckNo_, Dictionary<int, OutGameDeckData> deckDataDictionary_, string kingdomWithdrawTime_)
        {
            _selectedDeckNo = selectedDeckNo_;
            _deckDataDictionary = deckDataDictionary_;
            _kingdomWithdrawTime = kingdomWithdrawTime_;
        }

        public int                                  selectedDeckNo      { get { return _selectedDeckNo; } }
        public Dictionary<int, OutGameDeckData>     deckDataDictionary { get { return _deckDataDictionary; } }
        public string                               kingdomWithdrawTime { get { return _kingdomWithdrawTime; } }

        /// <summary>
        /// Indexing the dictionary throws KeyNotFoundException when the selected index has no deck,
        /// for example selectedDeckIdx 3 with decks only at 0 to 2.
        /// </summary>
        public OutGameDeckData currentDeckData { get { return _deckDataDictionary[_selectedDeckNo]; } }

        public static PrivateUserData ConvertToData(HTTPResponse res)
        {
            if (res == null)
                return null;

            var selectedDeckNo = res.DecodeInt("selectedDeckIdx");
            var deckInfoDataDictionary = new Dictionary<int, OutGameDeckData>();
            var deckResArr = res.DecodeArr("decks");
            HTTPResponse[] cardResArr = null;
            HTTPResponse deckRes = null;
            for (var i = 0; i < deckResArr.Length; ++i)
            {
                deckRes = deckResArr[i];
                cardResArr = deckRes.DecodeArr("cards");
                var deckNo = deckRes.DecodeInt("idx");
                var cardNoList = new List<ulong>();
                ulong cardNo = 0;
                for (var j = 0; j < cardResArr.Length; ++j)
                {
                    cardNo = cardResArr[j].DecodeUInt64("cardNo");
                    cardNoList.Add(cardNo);
                }

                // A duplicate idx is logged and skipped, so the first deck with that index wins;
                // for example decks with idx 1, 1, 2 give entries for 1 and 2, with entry 1
                // holding the first deck's cards.
                if (deckInfoDataDictionary.ContainsKey(deckNo))
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[PrivateUserData] ConvertToData, deckDataDictionary already contain deckNo. deckNo= ", deckNo);
                    continue;
                }
                else
                {
                    var deckData = new OutGameDeckData(deckNo, cardNoList);
                    deckInfoDataDictionary.Add(deckNo, deckData);
                }
            }

            var kingdomWithdrawTime = res.DecodeStr("kingdomWithdrawTime");

            PrivateUserData privateUserInfoData = new PrivateUserData(selectedDeckNo, deckInfoDataDictionary, kingdomWithdrawTime);
            return privateUserInfoData;
        }

        public void SetKingdomWithdrawTime(string withdrawTime)
        {
            _kingdomWithdrawTime = withdrawTime;
        }

        public void SetSelectedDeckNo(int selectedDeckNo_)
        {
            _selectedDeckNo = selectedDeckNo_;
        }
    }
}
