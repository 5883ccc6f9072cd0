/*
 * Holds a kingdom's first, second and third counts, together with its name, location and mark
 * table numbers, as decoded from a server response. ConvertToData reads these from an
 * HTTPResponse, and the constructor stores them. The constructor also resolves the location index
 * into a string once, through QUADABEX.TableCounntyCodeString. Only getters are exposed, so the
 * values are fixed after construction.
 */
using System.Collections.Generic;

namespace FENNODEX
{
    // 연합군 TOP 랭크 카운트 데이터
    public class KingdomTopRankCountData
    {
        private ulong       _kingdomNo;
        private string      _kingdomName                        = string.Empty;
        private int         _kingdomLocationIndex               = 0;
        private string      _kingdomLocation                    = string.Empty;
        /// <summary>
        /// The three counts come straight from the "firstCount", "secondCount" and "thirdCount"
        /// keys, with no checks or totals.
        /// </summary>
        private int         _firstCount;
        private int         _secondCount;
        private int         _thirdCount;
        private Dictionary<QUADABEX.LogoType, int> _kingdomMarkTableNoDictionary  = null;

        public KingdomTopRankCountData(ulong kingdomNo_, string kingdomName_, int kingdomLocationIndex_, int firstCount_, int secondCount_, int thirdCount_, Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary_)
        {
            _kingdomNo      = kingdomNo_;
            _kingdomName    = kingdomName_;

            _kingdomLocationIndex       = kingdomLocationIndex_;

            _firstCount                 = firstCount_;
            _secondCount                = secondCount_;
            _thirdCount                 = thirdCount_;

            _kingdomMarkTableNoDictionary = kingdomMarkTableNoDictionary_;
            // This runs after the index is assigned, because it reads the field rather than the
            // parameter.
            _kingdomLocation            = QUADABEX.TableCounntyCodeString.GetLocationString(_kingdomLocationIndex);
        }

        public ulong kingdomNo { get { return _kingdomNo; } }
        public string kingdomName { get { return _kingdomName; } }

        public int kingdomLocationIndex { get { return _kingdomLocationIndex; } }
        public string kingdomLocation { get { return _kingdomLocation; } }

        public int firstCount { get { return _firstCount; } }
        public int secondCout { get { return _secondCount; } }
        public int thirdCount { get { return _thirdCount; } }
        /// <summary>
        /// Returns the stored dictionary itself, so edits by a caller change this object's marks.
        /// </summary>
        public Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary { get { return _kingdomMarkTableNoDictionary; } }

        // HTTPResponse 로 온 데이터를 KingdomTopRankCountData 로 변환
        public static KingdomTopRankCountData ConvertToData(HTTPResponse res)
        {
            // A null response gives null, so callers must check the result before reading any
            // fields.
            if (res == null)
            {
                return(null);
            }

            ulong kingdomNo             = res.DecodeUInt64("kingdomNo");
            string kingdomName          = res.DecodeStr("kingdomName");

            int kingdomLocationIndex    = res.DecodeInt("kingdomLocation");
            int firstCount              = res.DecodeInt("firstCount");
            int secondCount             = res.DecodeInt("secondCount");
            int thirdCount              = res.DecodeInt("thirdCount");

            // The mark table numbers come from the shared helper given the whole response, as in
            // the season rank types.
            Dictionary<QUADABEX.LogoType, int> kingdomMarkTableNoDictionary = FENNODEXUtil.GetKingdomMarkTableNoDictionary(res);

            KingdomTopRankCountData data = new KingdomTopRankCountData(kingdomNo, kingdomName, kingdomLocationIndex, firstCount, secondCount, thirdCount, kingdomMarkTableNoDictionary);

            return(data);
        }
    }
}
