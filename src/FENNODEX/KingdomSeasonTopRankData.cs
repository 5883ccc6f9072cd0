/*
 * Describes one kingdom in a season top ranking, decoded from a server response: kingdom and
 * season numbers, score, name, king nickname, location, mark table numbers, and start and end
 * times. ConvertToData reads each value from an HTTPResponse and gets the mark numbers through
 * FENNODEXUtil.GetKingdomMarkTableNoDictionary. It then passes everything to the constructor. The
 * constructor stores the values and turns the location index into a string through
 * QUADABEX.TableCounntyCodeString. Only getters are exposed, so the values are fixed once built.
 */
using System.Collections.Generic;

namespace FENNODEX
{
    // 연합군 시즌 TOP 랭크 데이터
    public class KingdomSeasonTopRankData
    {
        private ulong       _kingdomNo;
        private ulong       _seasonNo;
        private int         _score                              = 0;
        private string      _kingdomName                        = string.Empty;
        /// <summary>
        /// This is the index from the "kingdomLocation" key, and _kingdomLocation is the string
        /// derived from it.
        /// </summary>
        private int         _kingdomLocationIndex               = 0;
        private string      _kingdomLocation                    = string.Empty;
        private string      _kingNickName                       = string.Empty;
        /// <summary>
        /// Maps each logo type to a table number and is stored exactly as passed in, so it is null
        /// if the caller passes null.
        /// </summary>
        private Dictionary<QUADABEX.LogoType, int> _kingdomMarkTableNoDictionary  = null;
        private string      _startTime                          = string.Empty;
        private string      _endTime                            = string.Empty;

        public KingdomSeasonTopRankData(ulong kingdomNo_, ulong seasonNo_, int score_, string kingdomName_, int kingdomLocationIndex_, string kingNickName_, string startTime_, string endTime_, Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary_)
        {
            _kingdomNo                  = kingdomNo_;
            _seasonNo                   = seasonNo_;

            _score                      = score_;
            _kingdomName                = kingdomName_;

            _kingdomLocationIndex       = kingdomLocationIndex_;
            _kingNickName               = kingNickName_;

            _kingdomMarkTableNoDictionary = kingdomMarkTableNoDictionary_;

            _startTime                  = startTime_;
            _endTime                    = endTime_;

            // The location is resolved once here, after the index is stored, and the
            // kingdomLocation getter returns this cached string instead of consulting the table on
            // each read.
            _kingdomLocation            = QUADABEX.TableCounntyCodeString.GetLocationString(_kingdomLocationIndex);
        }

        public ulong kingdomNo { get { return _kingdomNo; } }
        public ulong seasonNo { get { return _seasonNo; } }

        public int score { get { return _score; } }
        public string kingdomName { get { return _kingdomName; } }

        public int kingdomLocationIndex { get { return _kingdomLocationIndex; } }
        public string kingdomLocation { get { return _kingdomLocation; } }
        public string kingNickName { get { return _kingNickName; } }

        /// <summary>
        /// Returns the stored dictionary itself, so a caller that edits it changes this object's
        /// marks as well.
        /// </summary>
        public Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary { get { return _kingdomMarkTableNoDictionary; } }

        public string startTime { get { return _startTime; } }
        public string endTime { get { return _endTime; } }

        // HTTPResponse 로 온 데이터를 KingdomSeasonTopRankData 로 변환
        public static KingdomSeasonTopRankData ConvertToData(HTTPResponse res)
        {
            // A null response returns null instead of an object, so callers must check the result.
            if (res == null)
            {
                return(null);
            }

            ulong kingdomNo             = res.DecodeUInt64("kingdomNo");
            ulong seasonNo              = res.DecodeUInt64("seasonNo");

            int score                   = res.DecodeInt("score");
            string kingdomName          = res.DecodeStr("kingdomName");

            // The response's "kingdomLocation" holds the numeric index rather than text; the
            // constructor derives the text.
            int kingdomLocationIndex    = res.DecodeInt("kingdomLocation");
            string kingNickName         = res.DecodeStr("kingNick");

            string startTime            = res.DecodeStr("startTime");
            string endTime              = res.DecodeStr("endTime");

            // The mark table numbers are gathered by a shared helper that is handed the whole
            // response.
            Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary = FENNODEXUtil.GetKingdomMarkTableNoDictionary(res);

            // The argument order differs from the decode order: the mark dictionary goes last,
            // after the start and end times.
            KingdomSeasonTopRankData data = new KingdomSeasonTopRankData(kingdomNo, seasonNo, score, kingdomName, kingdomLocationIndex, kingNickName, startTime, endTime, kingdomMarkTableNoDictionary);

            return(data);
        }
    }
}
