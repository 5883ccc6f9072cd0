/*
 * Plays a chain of SynopsisControlComponent scenes looked up by consecutive integer keys from
 * _sceneOrder. Then it fades to black and loads the scene StartUpView chose through SetNextScene.
 * A touch advances the current component by one cut, and the skip button goes straight to the
 * fade. When the fade ends it saves a per-user flag, so StartUpView sends that player past this
 * scene next time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
    using QUADABEX;

    /// <summary>
    /// 시놉시스 뷰.
    /// </summary>
    public class SynopsisView : SynopsisUIBase
    {
        enum Parts
        {
            kNextButton = 50,
            kSkipButton = 100,
            kFadePanel = 1000,
        }

        /// <summary>
        /// Static, so the value set from the startup scene is still there after this scene loads;
        /// it is None if nobody set it.
        /// </summary>
        static SceneList _nextScene = SceneList.None;

        const string ANIMATION_PREFIX = "scene";
        const string SYNOPSIS_POSTFIX = "_SYNOPSIS";

        Dictionary<int, GameObject> _parts;

        public Dictionary<int, SynopsisControlComponent> _synopsisControlComponentDictionary;

        [SerializeField]
        float _fadeDirectionTime = 0.5f;

        UIButton _nextButton;
        UIButton _skipButton;
        UIPanel _fadePanel;

        SynopsisControlComponent _currentSynosisControlComponent;

        /// <summary>
        /// 시놉시스가 끝나고 넘어갈 씬 설정.
        /// </summary>
        public static void SetNextScene(SceneList scene)
        {
            _nextScene = scene;
        }

        /// <summary>
        /// Key of the next component to play; each SetSynopsisControlData call reads it and then
        /// adds one.
        /// </summary>
        public int _sceneOrder;

        /// <summary>
        /// Set on the first GoToNextScene call, so the skip button and the end of the chain cannot
        /// start two fades.
        /// </summary>
        private bool _isSkip;

        /// <summary>
        /// 초기화.
        /// </summary>
        protected override void OnInitialize()
        {
            this._parts = TREE.GetChildList<GameObject>(this.gameObject);

            this._synopsisControlComponentDictionary = TREE.GetChildList<SynopsisControlComponent>(this.gameObject);

            System.Collections.IDictionaryEnumerator componentDictionaryEnumerator = this._synopsisControlComponentDictionary.GetEnumerator();
            SynopsisControlComponent synopsisControlComponent = null;
            // Every component is initialized before any is played, including the ones later in the
            // chain.
            while (componentDictionaryEnumerator.MoveNext())
            {
                synopsisControlComponent = componentDictionaryEnumerator.Value as SynopsisControlComponent;
                synopsisControlComponent.Initialize();
            }

            this._nextButton = this._parts[(int)Parts.kNextButton].GetComponent<UIButton>();
            this._nextButton.gameObject.SetActive(true);
            EventDelegate.Add(this._nextButton.onClick, TouchScreen);
            GameObject skipButtonParent = this._parts[(int)Parts.kSkipButton];
            skipButtonParent.SetActive(true);
            // The clickable button sits below the skip part object, so it is found among that
            // object's children.
            this._skipButton = skipButtonParent.GetComponentInChildren<UIButton>();
            EventDelegate.Add(this._skipButton.onClick, GoToNextScene);
            this._fadePanel = this._parts[(int)Parts.kFadePanel].GetComponent<UIPanel>();
            this._fadePanel.gameObject.SetActive(false);

            // Starts the first scene; if no component has the starting key, the view fades out at
            // once.
            this.SetSynopsisControlData();
        }

        /// <summary>
        /// 시놉시스 데이터 설정.
        /// </summary>
        void SetSynopsisControlData()
        {
            // Running past the last key ends the synopsis: with keys 0 to 2, the fourth call finds
            // no key 3 and fades out.
            if (this._synopsisControlComponentDictionary.ContainsKey(this._sceneOrder) == false)
            {
                this.GoToNextScene();
                return;
            }

            if (this._currentSynosisControlComponent != null)
            {
                this._currentSynosisControlComponent.gameObject.SetActive(false);
            }

            this._currentSynosisControlComponent = this._synopsisControlComponentDictionary[this._sceneOrder];
            // This method is passed as the callback, so each callback plays the following key,
            // which the increment below has prepared.
            this._currentSynosisControlComponent.SetData(ANIMATION_PREFIX, this._sceneOrder, this.SetSynopsisControlData);
            ++this._sceneOrder;
        }

        /// <summary>
        /// 화면을 터치했을때.
        /// </summary>
        void TouchScreen()
        {
            if (this._currentSynosisControlComponent != null)
            {
                this._currentSynosisControlComponent.GoToNextCut();
            }
        }

        /// <summary>
        /// 다음 씬으로 넘어가기
        /// </summary>
        void GoToNextScene()
        {
            if(_isSkip == true)
            {
                return;
            }
            // UI input stays blocked for the whole fade and is released just before the scene
            // change.
            MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(true);
            _isSkip = true;
            StartCoroutine("FadeEffect");
        }

        /// <summary>
        /// 씬 페이드 아웃
        /// </summary>
        System.Collections.IEnumerator FadeEffect()
        {
            this._fadePanel.alpha = 0.0f;
            this._fadePanel.gameObject.SetActive(true);

            float time = 0.0f;
            while (time < 1.0f)
            {
                // With _fadeDirectionTime 0.5 at 60 frames per second, each frame adds about
                // 0.033, so alpha reaches 1 after about 30 frames.
                time += Time.deltaTime / this._fadeDirectionTime;
                this._fadePanel.alpha = Mathf.Lerp(0f, 1f, time);
                yield return null;
            }
            this._fadePanel.alpha = 1f;

            MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false);

            // Same key that StartUpView.CheckTutorial reads: user 1234 gives "1234_SYNOPSIS", and
            // true sends that user past this scene next time.
            string prefsName = GSingleton<StorageUser>.instance.userNo.ToString() + SYNOPSIS_POSTFIX;
            PJPlayerPrefs.SetBool(prefsName, true);

            SceneChanger.ChangeScene(_nextScene, true);
        }
    }
}
