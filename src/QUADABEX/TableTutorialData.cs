/*
 * Holds one parsed row of the tutorial sheet. A row carries limit, pause and skip settings, a link
 * number, two timings, and resource paths with X/Y positions for a prefab, a hand, a character and
 * a text. It also holds a tier value and up to three reward pairs. The constructor reads a
 * tab-split row of at least 38 cells by fixed column index; integer and enum cells go through
 * Convert.ToInt32, float cells use the invariant culture, and string cells are stored as read.
 * After construction, only the tutorial text can change, through ChangeLocalizeData.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using UnityEngine;

namespace QUADABEX
{
    public class TableTutorialData
    {
	
        protected int _no;
        protected QuestTargetType _tutorialLimitCondition;
        protected int _limitLevel;
        protected int _limitTutorialBattleWin;
        protected int _tutorialSave;
        protected PauseType _pauseType;
        protected SkipButtonExposure _skipButtonExposure;
        protected TutorialSkipType _skipSection;
        protected int _nextTutorialLink;
        protected float _delayTime;
        protected float _tutorialKeepTime;
        protected string _tutorialPrefabRoute;
        protected string _prefabString;
        protected float _prefabXLocation;
        protected float _prefabYLocation;
        protected string _tutorialHandUIRoute;
        protected string _tutorialHandIMG;
        protected FingerType _fingerType;
        protected FingerUIType _fingerUIType;
        protected FingerAnchorType _fingerAnchorType;
        protected int _fingerAngle;
        protected float _xLocation;
        protected float _yLocation;
        protected string _tutorialCharacterUIRoute;
        protected string _tutorialCharacterIMG;
        protected float _characterXLocation;
        protected float _characterYLocation;
        protected TutorialCharacterDirectionType _tutorialCharacterDirection;
        protected string _tutorialText;
        protected float _textXLocation;
        protected float _textYLocation;
        protected LadderTier _tutorialSeasonPromotion;
        /// <summary>
        /// Reward numbers and their counts are kept in two separate lists, filled from cells 32 to
        /// 37.
        /// </summary>
        protected List<int> _tutorialRewardList = new List<int>();
        protected List<int> _tutorialRewardCountList = new List<int>();

        /// <summary>
        /// Float cells are parsed with the invariant culture, so a cell such as "0.5" reads the
        /// same on a device whose locale uses a decimal comma.
        /// </summary>
        public TableTutorialData(string[] splitData)
        {
            // A row with fewer than 38 cells throws IndexOutOfRangeException when a later column
            // is read. A non-numeric integer cell throws FormatException.
            _no = Convert.ToInt32(splitData[0]);
            // Enum cells are cast without a range check, so a number with no matching member is
            // stored unchanged.
            _tutorialLimitCondition = (QuestTargetType)Convert.ToInt32(splitData[1]);
            _limitLevel = Convert.ToInt32(splitData[2]);
            _limitTutorialBattleWin = Convert.ToInt32(splitData[3]);
            _tutorialSave = Convert.ToInt32(splitData[4]);
            _pauseType = (PauseType)Convert.ToInt32(splitData[5]);
            _skipButtonExposure = (SkipButtonExposure)Convert.ToInt32(splitData[6]);
            _skipSection = (TutorialSkipType)Convert.ToInt32(splitData[7]);
            // Holds a row number as read; nothing here checks that such a row exists.
            _nextTutorialLink = Convert.ToInt32(splitData[8]);
            // Unlike the integer cells, which Convert.ToInt32 parses with the current culture,
            // float cells such as this one fix the culture explicitly.
            _delayTime = Convert.ToSingle(splitData[9], CultureInfo.InvariantCulture);
            _tutorialKeepTime = Convert.ToSingle(splitData[10], CultureInfo.InvariantCulture);
            // Path and name cells are copied as read, with no trimming and no check that the
            // resource exists.
            _tutorialPrefabRoute = splitData[11];
            _prefabString = splitData[12];
            _prefabXLocation = Convert.ToSingle(splitData[13], CultureInfo.InvariantCulture);
            _prefabYLocation = Convert.ToSingle(splitData[14], CultureInfo.InvariantCulture);
            _tutorialHandUIRoute = splitData[15];
            _tutorialHandIMG = splitData[16];
            _fingerType = (FingerType)Convert.ToInt32(splitData[17]);
            _fingerUIType = (FingerUIType)Convert.ToInt32(splitData[18]);
            _fingerAnchorType = (FingerAnchorType)Convert.ToInt32(splitData[19]);
            // The angle is stored as an integer, so a fractional cell such as "45.5" throws
            // FormatException rather than rounding.
            _fingerAngle = Convert.ToInt32(splitData[20]);
            _xLocation = Convert.ToSingle(splitData[21], CultureInfo.InvariantCulture);
            _yLocation = Convert.ToSingle(splitData[22], CultureInfo.InvariantCulture);
            _tutorialCharacterUIRoute = splitData[23];
            _tutorialCharacterIMG = splitData[24];
            _characterXLocation = Convert.ToSingle(splitData[25], CultureInfo.InvariantCulture);
            _characterYLocation = Convert.ToSingle(splitData[26], CultureInfo.InvariantCulture);
            _tutorialCharacterDirection = (TutorialCharacterDirectionType)Convert.ToInt32(splitData[27]);
            // Holds the sheet's own text until ChangeLocalizeData replaces it.
            _tutorialText = splitData[28];
            _textXLocation = Convert.ToSingle(splitData[29], CultureInfo.InvariantCulture);
            _textYLocation = Convert.ToSingle(splitData[30], CultureInfo.InvariantCulture);
            _tutorialSeasonPromotion = (LadderTier)Convert.ToInt32(splitData[31]);
            // Cells 32 to 37 alternate reward and count, giving three pairs. Each "-1" cell is
            // dropped on its own, so the lists stay aligned only when both cells of a pair are
            // kept or both are "-1". Example: 32="501", 33="2", 34="-1", 35="5" with 36 and 37
            // "-1" gives rewards [501] and counts [2, 5].
            if(splitData[32] != "-1")
                _tutorialRewardList.Add(Convert.ToInt32(splitData[32]));
            if(splitData[33] != "-1")
                _tutorialRewardCountList.Add(Convert.ToInt32(splitData[33]));
            if(splitData[34] != "-1")
                _tutorialRewardList.Add(Convert.ToInt32(splitData[34]));
            if(splitData[35] != "-1")
                _tutorialRewardCountList.Add(Convert.ToInt32(splitData[35]));
            if(splitData[36] != "-1")
                _tutorialRewardList.Add(Convert.ToInt32(splitData[36]));
            if(splitData[37] != "-1")
                _tutorialRewardCountList.Add(Convert.ToInt32(splitData[37]));
        }

        public int no { get { return _no; } }
        public QuestTargetType tutorialLimitCondition { get { return _tutorialLimitCondition; } }
        public int limitLevel { get { return _limitLevel; } }
        public int limitTutorialBattleWin { get { return _limitTutorialBattleWin; } }
        public int tutorialSave { get { return _tutorialSave; } }
        public PauseType pauseType { get { return _pauseType; } }
        public SkipButtonExposure skipButtonExposure { get { return _skipButtonExposure; } }
        public TutorialSkipType skipSection { get { return _skipSection; } }
        public int nextTutorialLink { get { return _nextTutorialLink; } }
        public float delayTime { get { return _delayTime; } }
        public float tutorialKeepTime { get { return _tutorialKeepTime; } }
        public string tutorialPrefabRoute { get { return _tutorialPrefabRoute; } }
        public string prefabString { get { return _prefabString; } }
        public float prefabXLocation { get { return _prefabXLocation; } }
        public float prefabYLocation { get { return _prefabYLocation; } }
        public string tutorialHandUIRoute { get { return _tutorialHandUIRoute; } }
        public string tutorialHandIMG { get { return _tutorialHandIMG; } }
        public FingerType fingerType { get { return _fingerType; } }
        public FingerUIType fingerUIType { get { return _fingerUIType; } }
        public FingerAnchorType fingerAnchorType { get { return _fingerAnchorType; } }
        public int fingerAngle { get { return _fingerAngle; } }
        public float xLocation { get { return _xLocation; } }
        public float yLocation { get { return _yLocation; } }
        public string tutorialCharacterUIRoute { get { return _tutorialCharacterUIRoute; } }
        public string tutorialCharacterIMG { get { return _tutorialCharacterIMG; } }
        public float characterXLocation { get { return _characterXLocation; } }
        public float characterYLocation { get { return _characterYLocation; } }
        public TutorialCharacterDirectionType tutorialCharacterDirection { get { return _tutorialCharacterDirection; } }
        public string tutorialText { get { return _tutorialText; } }
        public float textXLocation { get { return _textXLocation; } }
        public float textYLocation { get { return _textYLocation; } }
        public LadderTier tutorialSeasonPromotion { get { return _tutorialSeasonPromotion; } }
        /// <summary>
        /// Both reward lists are returned by reference, so a caller's changes alter this row.
        /// </summary>
        public List<int> tutorialRewardList { get { return _tutorialRewardList; } }
        public List<int> tutorialRewardCountList { get { return _tutorialRewardCountList; } }

        public void ChangeLocalizeData(List<string> localizeString)
        {
        	// Only the first element is used, and the rest are ignored. An empty list throws
        	// ArgumentOutOfRangeException. The parsed text is not kept, so each call overwrites
        	// the previous value.
        	_tutorialText = localizeString[0];
        }
    }
}
