using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Holds stage geometry. Positions are integers scaled by CONVERT_X_POSITION_VALUE (1000) to
    /// keep sub-tile precision.
    /// </summary>
    public class StageManager : GSingleton<StageManager>
    {
        // 뒤져 있는 캠프의 유닛 생성 포지션 오프셋 값.
        public const int CAMP_POSITION_X_OFFSET_VALUE = 15000;

        // 수호석 유닛 생성 포지션 오프셋 값.
        public const int GUARDIAN_POSITION_X_OFFSET_VALUE = 25000;
        //기준 타일 개수인 20 당 속도 1로 계산. 즉, 10 타일거리면 속도 0.5로 계산한다.
        public const int BULLET_STANDARD_TILE_RANGE = 20;
        private TableStageData _curStageData = null;
        private List<int> _lineTileCountList = null;

        private Dictionary<QUADABEX.LineType, int> _lineLengthList = new Dictionary<QUADABEX.LineType, int>();
        private int _longestLineLength = 0;

        /// <summary>
        /// 총알 속도 계산의 기준이 되는 거리
        /// </summary>
        public float GetBulletSpeedStandardDistance()
        {
            // -1 signals that no stage has been loaded yet.
            if(_curStageData == null)
                return -1;

            // Example: with tileSize 2, the reference distance is 40.
            return (float)BULLET_STANDARD_TILE_RANGE * (float)_curStageData.tileSize;
        }
        
        public int lineCount
        {
            get { return _lineTileCountList == null ? 0 : _lineTileCountList.Count; }
        }

        public int longestLineLength
        {
            get { return _longestLineLength; }
        }

        public TableStageData curStageData
        {
            get { return _curStageData; }
        }
        public int GetTileCount(LineType line)
        {
            // LineType is 1-based and the list is 0-based.
            return _curStageData.tileCountList[(int)line - 1];
        }

        public int tileSize
        {
            get { return _curStageData == null ? -1 : _curStageData.tileSize; }
        }

        // 실제 레벨 설정에 사용하는 타일 크기.
        public int convertTileSize
        {
            get { return tileSize * CONVERT_X_POSITION_VALUE; }
        }
        // 포지션 정보는 정수 이므로 큰 값으로 바꾸어준 뒤에 쓰도록 하자.
        public const int CONVERT_X_POSITION_VALUE = 1000;

        /// <summary>
        /// Must be called before any position query; lineCount stays 0 until then.
        /// </summary>
        public void InitStage(int tableNo)
        {
            Debug.Log("[StageManager] InitState, StageTableNo= " + tableNo);
            _curStageData = TableStage.GetData(tableNo);
            _lineTileCountList = _curStageData.tileCountList;

            _lineLengthList.Clear();
            _longestLineLength = 0;

            for (int i = 0; i < lineCount; ++i)
            {
                int tileCount = _lineTileCountList[i];
                // Example: tileSize 2 and 10 tiles give 2 * 1000 * 10 = 20000.
                int sizeForUnitLine = convertTileSize * tileCount;
                LineType lineType = (LineType)(i + 1);
                _lineLengthList.Add(lineType, sizeForUnitLine);

                // _longestLineLength is reset above, so each stage keeps only its own
                // maximum.
                if(_longestLineLength < _lineLengthList[lineType])
                    _longestLineLength = _lineLengthList[lineType];
            }
        }

        public float GetLineStartPosition(LineType lineType)
        {
            // Dividing by 1000 brings the length back to world units. Example: 10 tiles of size 2
            // gives 20, so the start is -(20 - 2) * 0.5 = -9.
            int unitLineLength = _lineLengthList[lineType] / CONVERT_X_POSITION_VALUE;

            // 라인 전체 길이에 타일의 한칸 길이를 뺀 나머지의 절반 = 라인 그리는 시작 위치.
            return (float)-(unitLineLength - tileSize) * 0.5f;
        }

        public int GetLineLimitPosition(LineType lineType, bool isAlly = true)
        {
            // 라인 제한 포지션을 리턴한다.
            int param = 0;

            if (isAlly)
                param = _lineLengthList[lineType] - convertTileSize;

            return param;
        }
        public float GetAlliesCampPosition(LineType lineType)
        {
            // Integer division: an odd tileSize rounds toward zero.
            return -tileSize / 2;
        }

        public int ConvertTileNoForEnemies(LineType lineType_, int tileNo)
        {
            // Mirrors the tile index for the right-hand team. Example: with 10 tiles, tile 0 maps
            // to 9.
            return _curStageData.tileCountList[(int)lineType_ - 1] - tileNo - 1;
        }

        public int ReverseTileNo(LineType lineType_, int tileNo)
        {
            return _curStageData.tileCountList[(int)lineType_ - 1] - tileNo - 1;
        }

        public float GetEnemiesCampPosition(LineType lineType)
        {
            return _lineLengthList[lineType] / CONVERT_X_POSITION_VALUE - tileSize / 2;
        }

        /// <summary>
        /// 타일 번호를 좌표계로 변경하는 함수.
        /// </summary>
        public int ConvertUnitPositionFromTileNo(bool isRightSideUnit, LineType lineType_, int tileNo_, int offsetPosX)
        {
            int tmp = 0;

            // 타일 번호를 총 타일수에서 뺀 후 사이즈 곱한다.
            if (isRightSideUnit)
            {
                Debug.LogWarning("lineType_ : " + lineType_);
                var tileCount = _curStageData.tileCountList[(int)lineType_ - 1];
                int num = tileCount - tileNo_ - 1;

                tmp = convertTileSize * num - offsetPosX;
            }
            else
                tmp = convertTileSize * tileNo_ + offsetPosX;

            return tmp;
        }
    }
}
