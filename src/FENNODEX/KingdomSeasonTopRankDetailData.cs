/*
 * Holds the detailed season top-ranking entry for one kingdom: rank, name, level, king nickname,
 * location, member counts, score, mark table numbers and a list of per-round results.
 * ConvertToData decodes the scalar fields from an HTTPResponse and converts each element of the
 * "rounds" array with KingdomRoundRankData.ConvertToData. It then hands everything to the
 * constructor. The constructor derives two values from tables. One is the location string, taken
 * from the location index. The other is the maximum member count, found by indexing the
 * SettingMembers filter's value list with the index the server sent.
 */
using System.Collections.Generic;

namespace FENNODEX
{
    // 연합군 시즌 TOP 랭크 세부 데이터
    public class KingdomSeasonTopRankDetailData
    {
        private ulong       _kingdomNo;
        private int         _rank               = 0;
        private string      _kingdomName        = string.Empty;

        private int         _kingdomLevel       = 0;
        private string      _kingNickName       = string.Empty;

        private int         _kingdomLocationIndex       = 0;
        private string      _kingdomLocation            = string.Empty;
        private int         _kingdomMemberCount         = 0;
        /// <summary>
        /// This is a position in the SettingMembers filter's filterValueList, received under
        /// "kingdomMaxMemberCount", and _kingdomMaxMemberCount is the value at that position.
        /// </summary>
        private int         _kingdomMaxMemberCountIndex = 0;
        private int         _kingdomMaxMemberCount      = 0;
        private int         _score                      = 0;
        private Dictionary<QUADABEX.LogoType, int> _kingdomMarkTableNoDictionary = null;
        /// <summary>
        /// Holds the per-round results in the same order as the response's "rounds" array.
        /// </summary>
        private List<KingdomRoundRankData> _kingdomRoundRankDataList = null;

        public KingdomSeasonTopRankDetailData(ulong kingdomNo_, int rank_, string kingdomName_, int kingdomLevel_, string kingNickName_, int kingdomLocationIndex_, int kingdomMemberCount_,
                                                int kingdomMaxMemberCountIndex_, int score_, Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary_, List<KingdomRoundRankData> kingdomRoundRankDataList_)
        {
            _kingdomNo                          = kingdomNo_;
            _rank                               = rank_;
            _kingdomName                        = kingdomName_;

            _kingdomLevel                       = kingdomLevel_;
            _kingNickName                       = kingNickName_;

            _kingdomLocationIndex               = kingdomLocationIndex_;
            _kingdomMemberCount                 = kingdomMemberCount_;
            _kingdomMaxMemberCountIndex         = kingdomMaxMemberCountIndex_;

            _score                              = score_;
            _kingdomMarkTableNoDictionary       = kingdomMarkTableNoDictionary_;
            _kingdomRoundRankDataList           = kingdomRoundRankDataList_;

            // The location is resolved once and cached, as in the other rank data types.
            _kingdomLocation                    = QUADABEX.TableCounntyCodeString.GetLocationString(_kingdomLocationIndex);
            
            QUADABEX.TableKingdomFilterData data      = null;

            // The SettingMembers filter's value list turns the received index into an actual
            // count.
            data                                = QUADABEX.TableKingdomFilter.GetKingdomFilterByFilterType(QUADABEX.KingdomFilterType.SettingMembers);
            // For example, an index of 2 gives filterValueList[2] as the maximum. The index must
            // lie within that list's bounds, or construction fails at this line.
            _kingdomMaxMemberCount              = data.filterValueList[_kingdomMaxMemberCountIndex];
        }

        public ulong kingdomNo { get { return _kingdomNo; } }
        public int rank { get { return _rank; } }
        public string kingdomName { get { return _kingdomName; } }

        public int kingdomLevel { get { return _kingdomLevel; } }
        public string kingNickName { get { return _kingNickName; } }

        public int kingdomLocationIndex { get { return _kingdomLocationIndex; } }
        public string kingdomLocation { get { return _kingdomLocation; } }

        public int kingdomMemberCount { get { return _kingdomMemberCount; } }
        /// <summary>
        /// Exposes the raw index, while kingdomMaxMemberCount gives the count looked up from it.
        /// </summary>
        public int kingdomMaxMemberCountIndex { get { return _kingdomMaxMemberCountIndex; } }
        public int kingdomMaxMemberCount { get { return _kingdomMaxMemberCount; } }

        public int score { get { return _score; } }
        public Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary { get { return _kingdomMarkTableNoDictionary; } }

        /// <summary>
        /// Returns the list built in ConvertToData itself, and an entry can be null where the
        /// matching round element was null.
        /// </summary>
        public List<KingdomRoundRankData> kingdomRoundRankDataList { get { return _kingdomRoundRankDataList; } }

        // HTTPResponse 로 온 데이터를 KingdomSeasonTopRankDetailData 로 변환
        public static KingdomSeasonTopRankDetailData ConvertToData(HTTPResponse res)
        {
            if (res == null)
            {
                return(null);
            }

            ulong kingdomNo                 = res.DecodeUInt64("kingdomNo");

            int rank                        = res.DecodeInt("rank");
            string kingdomName              = res.DecodeStr("kingdomName");

            int kingdomLevel                = res.DecodeInt("kingdomLevel");
            string kingNickName             = res.DecodeStr("kingNick");

            int kingdomLocationIndex        = res.DecodeInt("kingdomLocation");
            int kingdomMemberCount          = res.DecodeInt("kingdomMemberCount");
            // Despite the key name, this value is used as an index, not a count, by the
            // constructor's table lookup.
            int kingdomMaxMemberCountIndex  = res.DecodeInt("kingdomMaxMemberCount");
            
            int score                       = res.DecodeInt("score");
            Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary = FENNODEXUtil.GetKingdomMarkTableNoDictionary(res);

            // A new list is always created, so an empty "rounds" array leaves the object with an
            // empty list rather than null.
            List<KingdomRoundRankData> kingdomRoundRankDataList = new List<KingdomRoundRankData>();

            HTTPResponse[] roundDatas = null;
            // The loop below reads Length directly, so "rounds" must decode to an array; an empty
            // array simply skips the loop.
            roundDatas = res.DecodeArr("rounds");

            HTTPResponse roundData = null;

            for (int i = 0; i < roundDatas.Length; i++)
            {
                roundData = roundDatas[i];
                // KingdomRoundRankData.ConvertToData returns null for a null element, so the list
                // keeps one entry per array element, in array order.
                kingdomRoundRankDataList.Add(KingdomRoundRankData.ConvertToData(roundData));
            }

            KingdomSeasonTopRankDetailData data = new KingdomSeasonTopRankDetailData(kingdomNo, rank, kingdomName, kingdomLevel, kingNickName, kingdomLocationIndex, kingdomMemberCount, kingdomMaxMemberCountIndex, score, kingdomMarkTableNoDictionary, kingdomRoundRankDataList);

            return(data);
        }
    }
}
