/*
 * Holds one kingdom's ranking entry decoded from a server response, plus two values derived from
 * game tables when it is built. ConvertToData reads each field from an HTTPResponse by key and
 * builds the logo dictionary through FENNODEXUtil. It then passes everything to the constructor,
 * which turns the location index into a location string and the member-setting index into a
 * maximum member count. After construction the entry is read-only through its getters, though the
 * dictionary is stored by reference and handed out as is.
 */
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public class KingdomRankingData
    {
        private ulong _kingdomNo;

        private int _rank;
        private int _score;
        private string _kingdomName = string.Empty;

        private int _kingdomLocationIndex;
        private string _kingdomLocation = string.Empty;
        private int _kingdomLevel;
        private string _kingNickName = string.Empty;

        private int _kingdomMemberCount;
        /// <summary>
        /// The index is a position in the SettingMembers filter's value list, and
        /// _kingdomMaxMemberCount is the value found at that position; both are set only in the
        /// constructor.
        /// </summary>
        private int _kingdomMaxMemberCountIndex;
        private int _kingdomMaxMemberCount;

        /// <summary>
        /// Assigned from the constructor argument without copying, so the caller, this object and
        /// anyone using the getter all share one dictionary.
        /// </summary>
        private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary;

        public KingdomRankingData(ulong kingdomNo_, int rank_, int score_, 
            string kingdomName_, int kingdomLocationIndex_, int kingdomLevel_, string kingNickName_, 
            int kingdomMemberCount_, int kingdomMaxMemberCountIndex_,Dictionary<LogoType, int> kingdomMarkTableNoDictionary_)
        {
            _kingdomNo = kingdomNo_;

            _rank = rank_;
            _score = score_;
            _kingdomName = kingdomName_;

            _kingdomLocationIndex = kingdomLocationIndex_;
            _kingdomLevel = kingdomLevel_;
            _kingNickName = kingNickName_;

            _kingdomMemberCount = kingdomMemberCount_;
            _kingdomMaxMemberCountIndex = kingdomMaxMemberCountIndex_;

            _kingdomMarkTableNoDictionary = kingdomMarkTableNoDictionary_;

            // 추가 정보 생성
            _kingdomLocation = TableCounntyCodeString.GetLocationString(_kingdomLocationIndex);

            // The filter row's result is used without a check, so the SettingMembers row must
            // exist and the stored index must fall inside its value list, or the constructor
            // throws.
            TableKingdomFilterData tempKingdomFilterData = TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.SettingMembers);
            // Worked example: with a value list of 20, 30 and 40 and an index of 1, the maximum
            // member count becomes 30.
            _kingdomMaxMemberCount = tempKingdomFilterData.filterValueList[_kingdomMaxMemberCountIndex];
        }

        public ulong kingdomNo
        {
            get
            {
                return _kingdomNo;
            }
        }

        public int rank 
        {
            get
            {
                return _rank;
            }
        }

        public int score
        {
            get
            {
                return _score;
            }
        }

        public string kingdomName
        {
            get
            {
                return _kingdomName;
            }
        }

        public int kingdomLocationIndex
        {
            get
            {
                return _kingdomLocationIndex;
            }
        }

        public string kingdomLocation
        {
            get
            {
                return _kingdomLocation;
            }
        }

        public int kingdomLevel
        {
            get
            {
                return _kingdomLevel;
            }
        }

        public string kingNickName
        {
            get
            {
                return _kingNickName;
            }
        }

        public int kingdomMemberCount
        {
            get
            {
                return _kingdomMemberCount;
            }
        }

        public int kingdomMaxMemberCountIndex
        {
            get
            {
                return _kingdomMaxMemberCountIndex;
            }
        }

        public int kingdomMaxMemberCount
        {
            get
            {
                return _kingdomMaxMemberCount;
            }
        }

        public Dictionary<LogoType, int> kingdomMarkTableNoDictionary
        {
            get
            {
                return _kingdomMarkTableNoDictionary;
            }
        }

        /// <summary>
        /// Returns null for a null response; otherwise each field is decoded by its key and passed
        /// to the constructor, so the table lookups done there also run here and can throw.
        /// </summary>
        public static KingdomRankingData ConvertToData(HTTPResponse res)
        {
            if(res == null)
            {
                return null;
            }

            ulong kingdomNo                                       = res.DecodeUInt64("kingdomNo");
            int rank                                              = res.DecodeInt("rank");
            int score                                             = res.DecodeInt("score");
            string kingdomName                                    = res.DecodeStr("kingdomName");
            int location                                          = res.DecodeInt("kingdomLocation");
            int level                                             = res.DecodeInt("kingdomLevel");
            string kingNickName                                   = res.DecodeStr("kingNick");
            int kingdomMemberCount                                = res.DecodeInt("kingdomMemberCount");
            // The value decoded under kingdomMaxMemberCount goes into the constructor's index
            // parameter, so it is used as a position in the filter's value list, not as the count
            // itself.
            int kingdomMaxMemberCount                             = res.DecodeInt("kingdomMaxMemberCount");
            // Unlike the other fields, the logo dictionary is built from the whole response rather
            // than read from a single key.
            Dictionary<LogoType, int> kingdomMarkTableNoDictionary = FENNODEXUtil.GetKingdomMarkTableNoDictionary(res);

            KingdomRankingData data = new KingdomRankingData(kingdomNo,
                                                             rank, score, kingdomName,
                                                             location,
                                                             level,
                                                             kingNickName,
                                                             kingdomMemberCount,
                                                             kingdomMaxMemberCount,
                                                             kingdomMarkTableNoDictionary);

            return data;
        }
    }
}
