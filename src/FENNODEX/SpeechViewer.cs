/*
 * Shows tutorial dialogue in a single lazily created panel under the scene's UIRoot. SetSpeech
 * fills the panel from one TableTutorialData row: a character image, a speech bubble and an
 * optional extra prefab. The text is split on ';' into pages. The SpeechSequence coroutine fades
 * the panel in and advances pages either when the per-page time runs out or when the end button is
 * clicked. After the last page it fades out, hides itself and calls the end callback. The skip
 * button stops that coroutine and runs a fade out with the skip callback instead. Characters are
 * pooled by prefab path and reused across calls.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class SpeechViewer : MonoBehaviour
    {
        /// <summary>
        /// 이 UI 시스템에 사용되는 파츠 종류를 설명합니다.
        /// </summary>
        private enum Parts
        {
            /// <summary>
            /// These values are used as keys into the prefab's child dictionary, so their order
            /// must match the child layout that Initialize reads.
            /// </summary>
            kBackground,

            kSkipButton,

            kEndButton,

            kCharacterParent,

            kSpeechLabel,

            kSpeechLabelBackground,

            kPrefabParent
        }

        /// <summary>
        /// 말풍선이 어느 쪽으로 기울어져 있는지 구분합니다.
        /// </summary>
        private enum SpeechBackgroundTails
        {
            /// <summary>
            /// Matched against the keys of the bubble's own child dictionary; only the child whose
            /// key equals the chosen value stays active.
            /// </summary>
            kLeft = 1,
            kRight = 2
        }

        /// <summary>
        /// SetSpeech resets the state to None, and SpeechSequence sets SpeechStopped after the fade
        /// in. OnEndClick only advances pages in SpeechStopped.
        /// </summary>
        public enum State
        {
            None,
            OnSpeech,
            SpeechStopped
        }

        private const string SPEECHVIEWER_PREFAB_PATH = "UIPrefab/SpeechViewer";

        /// <summary>
        /// Table text equal to exactly this string means there is no speech: the bubble is hidden
        /// and only the character and the prefab are shown.
        /// </summary>
        private const string ONLY_PREFAB_TEXT = "-";

        /// <summary>
        /// Also used as the fade rate. Alpha changes by deltaTime times 15 per frame, so fading
        /// from 0.05 to 1 takes about 0.063 seconds.
        /// </summary>
        private const float SPEECH_BACKGROUND_ADDING_VALUE = 15f;

        /// <summary>
        /// The panel never fades to zero. Fade out stops once alpha is at or below this value, and
        /// the object is then deactivated.
        /// </summary>
        private const float MAIN_PANEL_MINIMUM_ALPHA = 0.05f;

        /// <summary>
        /// 대사창을 제어하는 클래스입니다.
        /// </summary>
        private static SpeechViewer _instance = null;

        /// <summary>
        /// 싱글톤 패턴으로 관리됩니다.
        /// </summary>
        public static SpeechViewer instance
        {
            get
            {
                // The first access creates the panel. After OnDestroy clears the field, the next
                // access creates a new one.
                if (_instance == null)
                {
                    _instance = CreateInstance();
                }

                return _instance;
            }
        }

        private State _currentSpeechState;

        private UIPanel _mainPanel;

        private UISprite _backgroundSprite;

        private UIButton _skipButton;

        private UIButton _endButton;

        private Dictionary<string, GameObject> _characterPoolDictionary = new Dictionary<string, GameObject>();

        private Transform _characterParent;

        private UILabel _speechLabel;

        private UISprite _speechLabelBackground;

        private Dictionary<int, GameObject> _speechLabelBackgroundTail;

        private Transform _prefabParent;

        private List<string> _speechStringList = new List<string>();

        private int _currentSpeechOrder;

        private float _speechKeepTime;

        private System.Action _endClickAction;

        private System.Action _skipClickAction;

        private bool _speechFinish;

        private bool _isProcessSkip;

        private void OnDestroy()
        {
            _instance = null;
        }

        private static SpeechViewer CreateInstance()
        {
            UIRoot mainRoot = FindObjectOfType<UIRoot>();
            // Requires a UIRoot in the scene. _instance is assigned before Initialize because
            // Initialize reads its components through _instance.
            _instance = ResourceLoader.CreatePrefab(SPEECHVIEWER_PREFAB_PATH, mainRoot.transform, false).GetComponent<SpeechViewer>();
            // Starts hidden; SetSpeech activates it.
            _instance.gameObject.SetActive(false);
            _instance.Initialize();

            return _instance;
        }

        private void Initialize()
        {
            _mainPanel = _instance.transform.GetComponent<UIPanel>();

            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(_instance.gameObject);

            _backgroundSprite = parts[(int)Parts.kBackground].GetComponentInChildren<UISprite>();

            _skipButton = parts[(int)Parts.kSkipButton].GetComponentInChildren<UIButton>();
            // Click handlers are added once here, since Initialize runs once per created instance.
            EventDelegate.Add(_skipButton.onClick, OnSkipClick);

            _endButton = parts[(int)Parts.kEndButton].GetComponent<UIButton>();
            EventDelegate.Add(_endButton.onClick, OnEndClick);

            _characterParent = parts[(int)Parts.kCharacterParent].transform;

            _speechLabel = parts[(int)Parts.kSpeechLabel].GetComponent<UILabel>();
            _speechLabelBackground = parts[(int)Parts.kSpeechLabelBackground].GetComponent<UISprite>();
            // The bubble's children are the tail variants, keyed to match SpeechBackgroundTails.
            _speechLabelBackgroundTail = TREE.GetChildList<GameObject>(_speechLabelBackground.gameObject);

            _prefabParent = parts[(int)Parts.kPrefabParent].transform;
        }

        private GameObject GetCharacter(string characterPath)
        {
            // A failed load is not cached, so the same path is tried again on the next call.
            if (!_characterPoolDictionary.ContainsKey(characterPath))
            {
                GameObject newCharacter = ResourceLoader.CreatePrefab(characterPath, _characterParent, false);
                if (newCharacter == null)
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[SpeechViewer] GetCharacter, Can't create character. characterPath= ", characterPath);
                    return null;
                }

                _characterPoolDictionary.Add(characterPath, newCharacter);
            }

            return _characterPoolDictionary[characterPath];
        }

        private void DeactiveCharacter()
        {
            foreach (GameObject character in _characterPoolDictionary.Values)
            {
                character.SetActive(false);
            }
        }

        public void SetCharacter(string characterPath)
        {
            // Hides every pooled character first, so afterwards only the requested one is visible,
            // or none if loading fails.
            DeactiveCharacter();

            GameObject characterToSet = null;
            characterToSet = GetCharacter(characterPath);

            //현재 캐릭터에 대해 찾아낸 캐릭터가 없을 경우
            if (characterToSet == null)
            {
                return;
            }

            characterToSet.SetActive(true);
        }

        private void SetSpeechLabelBackgroundTail(SpeechBackgroundTails tail)
        {
            foreach (KeyValuePair<int, GameObject> pair in _speechLabelBackgroundTail)
            {
                int key = pair.Key;
                GameObject tailObject = pair.Value as GameObject;
                // The child whose key matches is shown and every other child is hidden.
                tailObject.SetActive(key == (int)tail);
            }
        }

        private void SetSpeechText(string text)
        {
            // ResizeFreely lets NGUI measure the text on one line. Once the width is fixed,
            // ResizeHeight makes the text wrap to that width instead.
            _speechLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
            _speechLabel.text = text;
            Vector2 size = _speechLabel.printedSize;
            float width = size.x;
            float curPos = _speechLabel.transform.localPosition.x;
            curPos += size.x;
            // curPos is the bubble's right edge in local units: the label's x plus the one-line
            // text width plus 15 of padding.
            curPos += SPEECH_BACKGROUND_ADDING_VALUE;

            float editScreen = Screen.width;

            if (UIRoot.list.Count > 0)
            {
                UIRoot root = UIRoot.list[0];
                // Converts screen pixels to UIRoot units so the limit uses the same scale as local
                // positions.
                editScreen *= root.pixelSizeAdjustment;
            }

            float screenWidth = editScreen * 0.5f;
            // Example: a label at x 100 with text 600 wide ends at 715. On a 1280-pixel screen
            // with adjustment 1 the limit is 640, so the width shrinks by 75 to 525 and the text
            // wraps.
            if (curPos > screenWidth)
            {
                float temp = curPos - screenWidth;
                width -= temp;
            }

            _speechLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _speechLabel.width = (int)width;
        }

        public void SetSpeech(TableTutorialData tableData, System.Action actionForEndSpeech, System.Action skipButtonAction = null)
        {
            _currentSpeechState = State.None;
            gameObject.SetActive(true);
            _mainPanel.alpha = MAIN_PANEL_MINIMUM_ALPHA;
            _endClickAction = actionForEndSpeech;
            _skipClickAction = skipButtonAction;

            // The table row decides whether the skip button shows, and _isProcessSkip is cleared
            // so the new speech can be skipped again.
            bool useSkipButton = tableData.skipButtonExposure == SkipButtonExposure.Use;
            _skipButton.gameObject.SetActive(useSkipButton);
            _isProcessSkip = false;

            _speechKeepTime = tableData.tutorialKeepTime;
            // Any negative keep time becomes float.MaxValue, so pages never advance by time and
            // only the end button moves on.
            if (_speechKeepTime < 0f)
            {
                _speechKeepTime = float.MaxValue;
            }

            string characterPath = tableData.tutorialCharacterIMG;
            if (FENNODEXUtil.HasStringValue(characterPath) == true)
            {
                string characterPrefabPath = tableData.tutorialCharacterUIRoute + characterPath;
                SetCharacter(characterPrefabPath);
            }
            else
            {
                DeactiveCharacter();
            }

            TutorialCharacterDirectionType characterDirection = tableData.tutorialCharacterDirection;
            if (characterDirection == TutorialCharacterDirectionType.NONE)
            {
                // NONE keeps the character unflipped with the left tail; any other direction
                // mirrors the character horizontally and uses the right tail.
                _characterParent.localScale = Vector3.one;
                SetSpeechLabelBackgroundTail(SpeechBackgroundTails.kLeft);
            }
            else
            {
                _characterParent.localScale = new Vector3(-1f, 1f, 1f);
                SetSpeechLabelBackgroundTail(SpeechBackgroundTails.kRight);
            }

            _characterParent.transform.localPosition = new Vector3(tableData.characterXLocation, tableData.characterYLocation, 0f);

            _speechStringList.Clear();

            string speechHasOnlyPrefab = tableData.tutorialText;
            bool isTextEqualHiphen = speechHasOnlyPrefab.Equals(ONLY_PREFAB_TEXT);
            _speechLabelBackground.gameObject.SetActive(isTextEqualHiphen == false);

            if (isTextEqualHiphen == false)
            {
                // Each ';'-separated part is one page: "A;B" gives two pages, and text with no ';'
                // gives one page.
                string[] speech = tableData.tutorialText.Split(';');
                for (int i = 0; i < speech.Length; i++)
                {
                    _speechStringList.Add(speech[i]);
                }

                // The page index is reset here; SpeechSequence and OnEndClick advance it.
                _currentSpeechOrder = 0;

                _speechLabel.transform.localPosition = new Vector3(tableData.textXLocation, tableData.textYLocation, 0f);
                SetSpeechText(_speechStringList[0]);
            }
            else
            {
                // With an empty page list, the sequence ends at the first advance, which comes
                // after the full keep time or at the first end click.
                _speechLabel.text = string.Empty;
            }

            // Any prefab left from an earlier speech is destroyed before a new one is loaded.
            NGUITools.DestroyChildren(_prefabParent);

            string prefabPath = tableData.prefabString;
            if (FENNODEXUtil.HasStringValue(prefabPath) == true)
            {
                string prefabFullPath = tableData.tutorialPrefabRoute + prefabPath;
                GameObject loadedPrefab = ResourceLoader.CreatePrefab(prefabFullPath, _prefabParent, false);
                if (loadedPrefab != null)
                {
                    _prefabParent.localPosition = new Vector3(tableData.prefabXLocation, tableData.prefabYLocation);
                    var sortBehavior = loadedPrefab.GetComponent<UISortBehavior>();
                    if (sortBehavior != null)
                    {
                        sortBehavior._baseWidget = _backgroundSprite;
                        sortBehavior.anotherWidget = _speechLabelBackground;
                    }
                }
                else
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[SpeechViewer] SetSpeech, Can't create prefab. prefabPath= ", prefabFullPath);
                }
            }

            // Stopping by name first means a SetSpeech call during a running sequence restarts it
            // from the fade in.
            StopCoroutine("SpeechSequence");
            StartCoroutine("SpeechSequence");
        }

        public void ClearSpeechViewer()
        {
            // Deactivating the object also stops its coroutines, so neither the end callback nor
            // the skip callback runs.
            NGUITools.DestroyChildren(_prefabParent);
            gameObject.SetActive(false);
        }

        private IEnumerator SpeechSequence()
        {
            _mainPanel.alpha = MAIN_PANEL_MINIMUM_ALPHA;
            yield return YieldUtil.GetWaitForSeconds(0.01f);
            yield return StartCoroutine("FadeIn");

            _currentSpeechState = State.SpeechStopped;
            float timer = 0f;
            // The keep time is split evenly across pages: 6 seconds over 3 pages gives 2 seconds
            // each. The timer adds 0.1 per 0.1-second wait, so it roughly tracks seconds.
            float autoFinishTime = _speechKeepTime / Mathf.Max(1, _speechStringList.Count);

            int talkingOrder = _currentSpeechOrder;

            while (true)
            {
                timer += 0.1f;
                if (timer >= autoFinishTime)
                {
                    _currentSpeechOrder++;
                }

                // The page index was moved by the timer or by OnEndClick. A new page resets the
                // timer, and moving past the last page leaves the loop.
                if (talkingOrder < _currentSpeechOrder)
                {
                    if (_speechStringList.Count > _currentSpeechOrder)
                    {
                        talkingOrder = _currentSpeechOrder;
                        SetSpeechText(_speechStringList[talkingOrder]);
                        timer = 0f;
                    }
                    else
                    {
                        break;
                    }
                }

                yield return YieldUtil.GetWaitForSeconds(0.1f);
            }

            yield return StartCoroutine("FadeOut");

            gameObject.SetActive(false);
            if (_endClickAction != null)
            {
                // The end callback runs only after the fade out, when the panel is already
                // inactive.
                _endClickAction();
            }
        }

        private IEnumerator FadeIn()
        {
            _mainPanel.alpha = MAIN_PANEL_MINIMUM_ALPHA;
            while (_mainPanel.alpha < 1f)
            {
                _mainPanel.alpha += Time.deltaTime * SPEECH_BACKGROUND_ADDING_VALUE;
                yield return null;
            }

            yield return null;
        }

        private IEnumerator FadeOut()
        {
            _mainPanel.alpha = 1f;
            while (_mainPanel.alpha > MAIN_PANEL_MINIMUM_ALPHA)
            {
                _mainPanel.alpha -= Time.deltaTime * SPEECH_BACKGROUND_ADDING_VALUE;
                yield return null;
            }

            yield return null;
        }

        private IEnumerator SkipProgress()
        {
            yield return StartCoroutine("FadeOut");

            gameObject.SetActive(false);
            if (_skipClickAction != null)
            {
                _skipClickAction();
            }
        }

        private void OnEndClick()
        {
            // Clicks in None, which covers the fade in, are ignored. In SpeechStopped a click
            // moves to the next page, and the sequence picks that up on its next 0.1-second step.
            if (_currentSpeechState == State.OnSpeech)
            {
                _currentSpeechState = State.SpeechStopped;
            }
            else if (_currentSpeechState == State.SpeechStopped)
            {
                _currentSpeechOrder++;
            }
        }

        private void OnSkipClick()
        {
            // Blocks repeated clicks while the skip fade runs; SetSpeech clears the flag.
            if (_isProcessSkip == true)
            {
                return;
            }
            _isProcessSkip = true;

            // This also stops SpeechSequence, so the end callback is not called on a skip; only
            // the skip callback runs, after the fade out.
            StopAllCoroutines();
            StartCoroutine("SkipProgress");
        }
    }
}
