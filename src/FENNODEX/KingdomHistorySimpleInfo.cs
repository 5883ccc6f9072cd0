/*
 * Turns one kingdom history record into a single display sentence and shows it in a one-label list
 * entry. KingdomHistorySimpleInfoData does all the work once, in its constructor. It picks a UI
 * string format by history type (and, for kingdom boxes, by wealth type) and fills it with levels,
 * card names or quantity differences. KingdomHistorySimpleInfo only copies that finished text into
 * its label when OnSetSimpleInfo runs.
 */
namespace FENNODEX
{
    using System;
    using UnityEngine;
    using QUADABEX;

    public class KingdomHistorySimpleInfoData : DataStructBase
    {
        /// <summary>
        /// Stays empty for any history type, card type or wealth type that the switches below do
        /// not handle.
        /// </summary>
        public string text { private set; get; }

        public KingdomHistorySimpleInfoData(KingdomHistoryData kingdomHistoryData)
        {
            text = string.Empty;
            KingdomHistoryType historyType = kingdomHistoryData.historyType;
            string textFormat = string.Empty;
            switch (historyType)
            {
                case KingdomHistoryType.LevelUp:
                {
                    textFormat = QUADABEX.TableUIString.GetUIString(49);
                    text = string.Format(textFormat, kingdomHistoryData.beforeLevel, kingdomHistoryData.afterLevel);
                    break;
                }

                // Only Camp and Guardian pick a format. For any other card type the format stays
                // empty, so string.Format returns an empty text.
                case KingdomHistoryType.NonUnitLevelUp:
                {
                    if (kingdomHistoryData.cardType == QUADABEX.UnitSummonType.Camp)
                    {
                        textFormat = QUADABEX.TableUIString.GetUIString(50);
                    }
                    else if (kingdomHistoryData.cardType == QUADABEX.UnitSummonType.Guardian)
                    {
                        textFormat = QUADABEX.TableUIString.GetUIString(51);
                    }
                
                    text = string.Format(textFormat, kingdomHistoryData.beforeLevel, kingdomHistoryData.afterLevel);
                    break;
                }

                case KingdomHistoryType.BuyCard:
                {
                    textFormat = QUADABEX.TableUIString.GetUIString(54);
                    string cardName = string.Empty;
                    // The card name falls back to an empty string when the table has no row for
                    // the number, so the format still runs with a blank name. The same lookup
                    // pattern repeats in the cases below.
                    TableCardData cardTableData = TableCard.GetData(kingdomHistoryData.cardTableNo);
                    if (cardTableData != null)
                    {
                        cardName = cardTableData.name;
                    }
    
                    text = string.Format(textFormat, cardName);
                    break;
                }
                case KingdomHistoryType.CardLevelUp:
                {
                    textFormat = QUADABEX.TableUIString.GetUIString(52);
                    string cardName = string.Empty;
                    TableCardData cardTableData = TableCard.GetData(kingdomHistoryData.cardTableNo);
                    if (cardTableData != null)
                    {
                        cardName = cardTableData.name;
                    }
    
                    text = string.Format(textFormat, cardName, kingdomHistoryData.beforeLevel, kingdomHistoryData.afterLevel);
                    break;
                }

                case KingdomHistoryType.KingdomDonation:
                {
                    textFormat = QUADABEX.TableUIString.GetUIString(53);
                    string cardName = string.Empty;
                    TableCardData cardTableData = TableCard.GetData(kingdomHistoryData.cardTableNo);
                    if (cardTableData != null)
                    {
                        cardName = cardTableData.name;
                    }
    
                    // The third argument is the donated amount, taken as the change in quantity;
                    // for example, before 10 and after 25 gives 15.
                    text = string.Format(textFormat, kingdomHistoryData.nick, cardName
                                         , kingdomHistoryData.afterQuantity - kingdomHistoryData.beforeQuantity);
                    break;
                }

                case KingdomHistoryType.BuySpecial:
                {
                    textFormat = QUADABEX.TableUIString.GetUIString(55);
                    string cardName = string.Empty;
                    TableCardData cardTableData = TableCard.GetData(kingdomHistoryData.cardTableNo);
                    if (cardTableData != null)
                    {
                        cardName = cardTableData.name;
                    }
    
                    string originCardName = string.Empty;
                    // The record holds the special card's number. The original card is found
                    // through the custom card special table, and its name also falls back to empty
                    // when no card row exists.
                    int originCardTableNo
                        = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.CardSpecialData>
                        (TableCustomDataManager.TableCustomDataType.kCardSpecialData)
                        .GetOriginCardTableNoBySpecialCardTableNo(kingdomHistoryData.cardTableNo);
                    TableCardData originCardData = TableCard.GetData(originCardTableNo);
                    if (originCardData != null)
                    {
                        originCardName = originCardData.name;
                    }
    
                    text = string.Format(textFormat, originCardName, cardName);
                    break;
                }

                case KingdomHistoryType.KingdomBox:
                {
                    // Wealth types other than the four handled here leave the text empty.
                    switch (kingdomHistoryData.wealthType)
                    {
                       case WealthType.KingdomPoint:
                       {
                            textFormat = QUADABEX.TableUIString.GetUIString(99);
                            // The gain is after minus before quantity, turned into display text by
                            // Util.GetPriceStringFromValue; the same applies in the experience
                            // case below.
                            int gettingValue = (kingdomHistoryData.afterQuantity - kingdomHistoryData.beforeQuantity);
                            string valueString = Util.GetPriceStringFromValue(gettingValue);
                            text = string.Format(textFormat, valueString);
                            break;
                       }
                       
                       case WealthType.KingdomExp:
                       {
                            textFormat = QUADABEX.TableUIString.GetUIString(98);
                            int gettingValue = (kingdomHistoryData.afterQuantity - kingdomHistoryData.beforeQuantity);
                            string valueString = Util.GetPriceStringFromValue(gettingValue);
                            text = string.Format(textFormat, valueString);
                            break;
                       }
                       
                       case WealthType.Card:
                       {
                            textFormat = QUADABEX.TableUIString.GetUIString(57);
                            string cardName = string.Empty;
                            TableCardData cardTableData = TableCard.GetData(kingdomHistoryData.cardTableNo);
                            if (cardTableData != null)
                            {
                                cardName = cardTableData.name;
                            }
         
                            // Number of cards received, taken as after minus before quantity.
                            int count = (kingdomHistoryData.afterQuantity - kingdomHistoryData.beforeQuantity);
         
                            text = string.Format(textFormat, cardName, count);
                            break;
                       }

                       case WealthType.Special:
                       {
                            textFormat = QUADABEX.TableUIString.GetUIString(100);
                            string cardName = string.Empty;
                            TableCardData cardTableData = TableCard.GetData(kingdomHistoryData.cardTableNo);
                            if (cardTableData != null)
                            {
                                cardName = cardTableData.name;
                            }
         
                            text = string.Format(textFormat, cardName);
                            break;
                       }
                    }
    
                    break;
                }
            }
        }
    }


/// <summary>
/// Shows the precomputed history sentence in its single label. All wording is decided in
/// KingdomHistorySimpleInfoData.
/// </summary>
public class KingdomHistorySimpleInfo : QUADABEX.SimpleInfoBase
    {
        private enum Parts
        {
            kLabel = 1,
        }
        
        private UILabel _label = null;
        private KingdomHistorySimpleInfoData _kingdomHistorySimpleInfoData = null;
        
        /// <summary>
        /// Null when the base's current entry is another kind of simple info.
        /// </summary>
        public static KingdomHistorySimpleInfo current { get { return _current as KingdomHistorySimpleInfo; } } 
        

        protected override void OnInitialize()
        {
            _label = GetPart<UILabel>((System.Enum)Parts.kLabel);
        }


        protected override void OnSetSimpleInfo(QUADABEX.DataStructBase data)
        {
            // Data must be a KingdomHistorySimpleInfoData. Anything else becomes null, and the
            // next line then throws.
            _kingdomHistorySimpleInfoData = data as KingdomHistorySimpleInfoData;
            _label.text = _kingdomHistorySimpleInfoData.text;
        }

        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            base.SetSimpleInfoFuncUnit(func);
        }
    }
}
