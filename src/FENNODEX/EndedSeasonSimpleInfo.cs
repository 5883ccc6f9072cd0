/*
 * Simple-info view for an ended season. OnInitialize caches six labels and one sprite for season,
 * term and kingdom details from numbered parts. OnSetSimpleInfo keeps the incoming data as
 * EndedSeasonSimpleData.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX {
    /// <summary>
    /// Adds no members; it types the data this view accepts.
    /// </summary>
    public class EndedSeasonSimpleData : DataStructBase {
    }

    public class EndedSeasonSimpleInfo : SimpleInfoBase {

        enum Parts {
            kSeason = 1,
            kSeasonTerm,
            kKingdomMark,
            kKingdomName,
            kKingdomLocation,
            kKingdomLeaderName,
            kKingdomSeasonScore,
        }

        UILabel _seasonLabel;
        UILabel _seasonTermLabel;
        UISprite _kingdomMarkSprite;
        UILabel _kingdomNameLabel;
        UILabel _kingdomLocationLabel;
        UILabel _kingdomLeaderNameLabel;
        UILabel _kingdomSeasonScoreLabel;

        public EndedSeasonSimpleData _endedSeasonSimpleData;
        
        public static EndedSeasonSimpleInfo current { get { return _current as EndedSeasonSimpleInfo; } }
        
        protected override void OnInitialize() {

            _seasonLabel = GetPart<UILabel>(Parts.kSeason);
            _seasonTermLabel = GetPart<UILabel>(Parts.kSeasonTerm);
            _kingdomMarkSprite = GetPart<UISprite>(Parts.kKingdomMark);
            _kingdomNameLabel = GetPart<UILabel>(Parts.kKingdomName);
            _kingdomLocationLabel = GetPart<UILabel>(Parts.kKingdomLocation);
            _kingdomLeaderNameLabel = GetPart<UILabel>(Parts.kKingdomLeaderName);
            _kingdomSeasonScoreLabel = GetPart<UILabel>(Parts.kKingdomSeasonScore);
        }

        protected override void OnSetSimpleInfo(DataStructBase data) {
            // The as cast leaves the field null when the data is of another type.
            _endedSeasonSimpleData = data as EndedSeasonSimpleData;
        }

        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func) {

            base.SetSimpleInfoFuncUnit(func);
        }
    }
}
