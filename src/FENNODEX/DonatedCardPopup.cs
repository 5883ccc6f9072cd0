/*
 * Shows who donated copies of a card. OnInitialize finds the labels and the history scroll panel,
 * saves the panel's start position and creates one summon card view that every SetData call
 * reuses. SetData totals the donations, writes one history row per donor and springs the scroll
 * panel back to its start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using QUADABEX;
using FENNODEX;
using MessageProtocol;

namespace FENNODEX
{
    public class DonatedCardPopup : PopupBase
    {
        private enum Parts
        {
            kTitleLabel = 1,
            kDonatedCountLabel = 2,
            kDonateHistoryScrollPanel = 3,
            kCardParent = 10,
        }

        private enum DonateHistoryParts
        {
            kCountLabel = 1,
            kNickLabel = 2,
        }

        private const string SUMMON_CARD_PREFAB = "UIUnitCard/SummonCard";

        private UILabel _titleLabel = null;
        private UILabel _donatedCountLabel = null;
        private UIPanel _donateHistoryPanel = null;
        private SpringPanel _donateHistorySpringPanel = null;
        private Vector3 _donateHistoryPanelOriginPosition = Vector3.zero;

        private UILabel _cardCountHistoryLabel = null;
        private UILabel _donatorNickHistoryLabel = null;

        private Transform _cardParent = null;

        private InGameCard _inGameCard = null;

        protected override void OnInitialize()
        {
            _titleLabel = GetPart<UILabel>(Parts.kTitleLabel);
            _donatedCountLabel = GetPart<UILabel>(Parts.kDonatedCountLabel);

            _donateHistoryPanel = GetPart<UIPanel>(Parts.kDonateHistoryScrollPanel);
            _donateHistorySpringPanel = _donateHistoryPanel.GetComponent<SpringPanel>();
            _donateHistoryPanelOriginPosition = _donateHistoryPanel.transform.localPosition;

            // A SpringPanel is added when the panel has none, so SetData can always drive the
            // reset.
            if (_donateHistorySpringPanel == null)
            {
                _donateHistorySpringPanel = _donateHistoryPanel.gameObject.AddComponent<SpringPanel>();
            }

            Dictionary<int, GameObject> components = null;
            components = TREE.GetChildList<GameObject>(_donateHistoryPanel.gameObject);

            _cardCountHistoryLabel = components[(int)DonateHistoryParts.kCountLabel].GetComponent<UILabel>();
            _donatorNickHistoryLabel = components[(int)DonateHistoryParts.kNickLabel].GetComponent<UILabel>();

            _cardParent = GetPart<Transform>(Parts.kCardParent);
            _inGameCard = ResourceLoader.CreatePrefab(SUMMON_CARD_PREFAB, _cardParent, false).GetComponent<InGameCard>();

        }

        public void SetData(CardData cardData, Dictionary<ulong, DonationProgress> donationProgressDataDictionary)
        {
            // Both builders are appended in the same pass, so row n of the count label matches row
            // n of the nick label, and rows follow the dictionary's enumeration order. Donations
            // of 3 and 2 give a total of "x 5" and count rows "x 3" and "x 2", each ending in a
            // newline.
            IDictionaryEnumerator ite = donationProgressDataDictionary.GetEnumerator();
            int totalDonatedCount = 0;
            StringBuilder cardCountHistorySB = new StringBuilder();
            StringBuilder donatorNickHistorySB = new StringBuilder();
            DonationProgress donateData = null;

            while(ite.MoveNext() == true)
            {
                donateData = ite.Value as DonationProgress;
                totalDonatedCount += donateData.Quantity;
                cardCountHistorySB.Append("x " + donateData.Quantity);
                cardCountHistorySB.Append("\n");
                donatorNickHistorySB.Append(donateData.Nick);
                donatorNickHistorySB.Append("\n");
            }
            
            _donatedCountLabel.text = "x " + totalDonatedCount;
            _cardCountHistoryLabel.text = cardCountHistorySB.ToString();
            _donatorNickHistoryLabel.text = donatorNickHistorySB.ToString();
            _inGameCard.SetData(cardData, null);

            // A very high strength makes the spring reach the saved start position almost at once,
            // which undoes any scroll left from an earlier SetData.
            _donateHistorySpringPanel.target = _donateHistoryPanelOriginPosition;
            _donateHistorySpringPanel.strength = 100000;
            _donateHistorySpringPanel.enabled = true;
        }
    }
}
