/*
 * Holds one round's rank result for a kingdom: its round index, its score, and its start and end
 * times kept as the strings decoded from the response. ConvertToData builds an instance from an
 * HTTPResponse, and because there are only getters, the values stay fixed once it is built.
 */
using UnityEngine;

namespace FENNODEX
{
    // 연합군 라운드 랭크 데이터
    public class KingdomRoundRankData
    {
        private int     _roundIndex;
        private int     _score          = 0;
        private string  _startTime      = string.Empty;
        private string  _endTime        = string.Empty;

        public KingdomRoundRankData(int roundIndex_, int score_, string startTime_, string endTime_)
        {
            _roundIndex     = roundIndex_;
            _score          = score_;
            _startTime      = startTime_;
            _endTime        = endTime_;
        }

        public int roundIndex { get { return _roundIndex; } }
        public int score { get { return _score; } }
        public string startTime { get { return _startTime; } }
        public string endTime { get { return _endTime; } }

        // HTTPResponse 로 온 데이터를 KingdomRoundRankData 로 변환
        public static KingdomRoundRankData ConvertToData(HTTPResponse res)
        {
            // A null response gives null, so the round list in KingdomSeasonTopRankDetailData can
            // hold a null entry for a null array element.
            if (res == null)
            {
                return(null);
            }

            // The round number is read from the key "roundIdx"; the other keys match their field
            // names.
            int roundIndex      = res.DecodeInt("roundIdx");
            int score           = res.DecodeInt("score");
            string startTime    = res.DecodeStr("startTime");
            string endTime      = res.DecodeStr("endTime");

            KingdomRoundRankData data = new KingdomRoundRankData(roundIndex, score, startTime, endTime);

            return(data);
        }
    }
}
