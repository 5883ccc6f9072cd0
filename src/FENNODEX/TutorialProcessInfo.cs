using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Singleton that runs one tutorial step at a time from the tutorial table and chains to
    /// nextTutorialLink. It handles speech, finger hints, the battle pause, the input blocker and
    /// saving progress.
    /// </summary>
    public class TutorialProcessInfo : MonoSingleton<TutorialProcessInfo>
    {
        private const string TUTORIAL_FINGER_PREFAB_PATH = "TutorialRelated/" + "TutorialFinger";

        private const string NOT_READ_TUTORIAL = "#";

        /// <summary>
        /// Key that separates this blocker from other users of GlobalUIEventBlocker, so turning it
        /// off here releases only the tutorial's block.
        /// </summary>
        private const int TUTORIAL_EVENT_BLOCKER_KEY = 1987465;

        // 튜토리알 시작단계 시 추가로 처리해야할 기능 목록 ex) 보상, 정보 수정 등
        public delegate void ProcessTutorialAddtionalAction(int tableNo, System.Action<bool> blockerSettingAction, System.Action<bool> processFinishAction);
        private ProcessTutorialAddtionalAction _processTutorialAdditionalAction;

        // 튜토리얼 끝날 시 추가로 처리해야할 기능 목록 ex) 보상, 정보 수정 등
        public delegate void TutorialSectionEndAction(int nextSectionTutorialTableNo);
        private TutorialSectionEndAction _tutorialSectionEndAction;

        private QUADABEX.TableTutorialData _currentTutorialData;
        private TutorialFinger _tutorialFinger;

        private int _currentTutorialTableNo;

        private int _endTutorialNo;
        
        private bool _isPlayTutorial;

        private readonly float _nDefaultWidth   = 1280f;
        private readonly float _nDefaultHeight  = 720f;  
        
        public TutorialProcessInfo() { }

        public int currentTutorialTableNo
        {
            get
            {
                return _currentTutorialTableNo;
            }
        }

        public bool isPlayTutorial
        {
            get
            {
                return _isPlayTutorial;
            }
        }

        public int tutorialBattleWinCount
        {
            get
            {
                // 다시 하기를 한 경우 패배이므로 weak count x 
                return StorageUser.instance.GetBattleResultCount(BattleModeType.TutorialBattle, GameResult.Win, GameResult.CastleWin);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            var _tableCustomData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
            // Table numbers at or above this end point are never started.
            _endTutorialNo = _tableCustomData.GetTutorialStartTableNo(QUADABEX.TutorialSkipType.EndPoint);
        }

        private void CreateFinger()
        {
            var root = GameObject.FindObjectOfType<UIRoot>();
            _tutorialFinger = QUADABEX.ResourceLoader.CreatePrefab(TUTORIAL_FINGER_PREFAB_PATH, root.transform, false).GetComponent<TutorialFinger>();
            _tutorialFinger.Initialize();
        }

        // 튜토리얼 완료상태를 업데이트 해 주기 위한 기능
        public void SetTutorialCompleteTableNo(int completeTutorialTableNo)
        {   // 모든 튜토리얼 단계를 돈 표시인 TutorialCustomData 는 hard-coding으로 설정함.
            var tutorialTableData = QUADABEX.TableTutorial.GetData(completeTutorialTableNo);
            if (tutorialTableData == null)
            {   // TutorialData가 0일 경우는 Lobby의 초기화 작업 시 호출됨.
                if (completeTutorialTableNo != 0)
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[TutorialProcessInfo] SetTutorialCompleteTableNo, tutorialTableData is null. tutorialNo= ", completeTutorialTableNo);
                }

                return;
            }
            
            // If the entry conditions are not met, the completed number itself is stored instead
            // of the next link, so that step is offered again later.
            if(IsTutorialAble(tutorialTableData) == false)
            {
                _currentTutorialTableNo = completeTutorialTableNo;
                return;
            }

            int nextTableNo = tutorialTableData.nextTutorialLink;
            if(nextTableNo < 0)
            {   // 끝난 튜토리얼을 재수행하는 경우 발생으로 임시 수정. 
                // A negative link becomes int.MaxValue, which places the current number past every
                // IsInclusiveValue range.
                nextTableNo = int.MaxValue;
            }

            _currentTutorialTableNo = nextTableNo;
        }

        public void SetCurrentTutorialTableNo(int tutorialTableNo)
        {
            _currentTutorialTableNo = tutorialTableNo;
        }

        /// <summary>
        /// Half-open range: minValue is inclusive and maxValue is exclusive.
        /// </summary>
        public bool IsInclusiveValue(int maxValue, int minValue = 0)
        {
            return ((minValue <= _currentTutorialTableNo) && (_currentTutorialTableNo < maxValue));
        }

        private bool IsTutorialAble(QUADABEX.TableTutorialData tutorialTableData)
        {   // 튜토리얼 진입 조건을 충족하는지
            // Only JoinKingdom and NormalBattleChallenge add conditions here. Level and tutorial
            // battle wins are checked for every step.
            switch(tutorialTableData.tutorialLimitCondition)
            {
                case QuestTargetType.JoinKingdom:
                    {
                        if (StorageUser.instance.userData.GetUserKingdomNo() == 0)
                        {   // 왕국에 가입하지 않은 경우
                            return false;
                        }
                    }
                    break;
                case QuestTargetType.NormalBattleChallenge:
                    {
                        if(StorageUser.instance.GetBattleResultCount(QUADABEX.BattleModeType.Ladder) == 0)
                        {   // 일반 전투를 한 번도 하지 않은 경우
                            return false;
                        }
                    }
                    break;
            }

            if(StorageUser.instance.userData.level < tutorialTableData.limitLevel)
            {   // 레벨이 부족한 경우
                return false;
            }

            if(tutorialBattleWinCount < tutorialTableData.limitTutorialBattleWin)
            {   // 튜토리얼 승리 횟수가 부족한 경우
                return false;
            }

            return true;
        }

        // 본 메서드는 튜토리얼 중 진행 상태를 일시정지/ 업데이트 해 주기 위한 기능으로
        // 인게임에서만 Pause() 기능을 수행한다.
        // 씬 전환과 코루틴의 문제 때문에 코루틴 내부에서 isPause 인자를 설정하도록 처리한다.
        private bool SetPauseState(bool isPause)
        {
            // Returns false only in Login and Lobby, which is what stops the repeating pause
            // coroutine. Any other scene keeps it running.
            switch (SceneChanger.curScene)
            {
                case QUADABEX.SceneList.MultiInGame:
                case QUADABEX.SceneList.SingleInGame:
                case QUADABEX.SceneList.ReplayInGame:
                    {   // 전투 타이머를 멈추거나 다시 시작한다.
                        if (isPause)
                        {
                            BattleController.instance.battleManager.battleTimer.StopTimer();
                        }
                        else
                        {
                            BattleController.instance.battleManager.battleTimer.RestartTimer();
                        }
                    }
                    break;
                // 씬 전환이 Main -> Hero -> Building -> Battle --> Lobby -> Battle 순이므로 에러는 없음
                // Lobby로 전환된 후 코루틴이 종료되지만, Battle로 전환되며 다시 이 부분이 불릴 수 있다.
                case QUADABEX.SceneList.Login:
                case QUADABEX.SceneList.Lobby:
                    {
                        return false;
                    }
            }

            return true;
        }

        private IEnumerator SetPauseWhileTutorial(bool isPause)
        {
            while(true)
            {
                if(SetPauseState(isPause) == false)
                {   // 코루틴 탈출, 로비로 돌아가거나 할 경우
                    yield break;
                }

                // Reapplies the pause every 0.1s so a battle timer created after a scene change is
                // also paused or restarted.
                yield return new WaitForSeconds(0.1f);
            }
        }

        private void SetBlockerActive(bool isActive)
        {
            MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker(isActive, TUTORIAL_EVENT_BLOCKER_KEY);
        }

        // 튜토리알 시작 메소드 
        // tutorialAdditionalAction 와 tutorialSectionEndAction 에 입력값이 null일 경우는 튜토리얼 종료 과정에서 해당 기능을 수행하지 않는다.
        public void StartTutorial(int tutorialTableNo, ProcessTutorialAddtionalAction tutorialAdditionalAction = null, TutorialSectionEndAction tutorialSectionEndAction = null)
        {
            if (_isPlayTutorial == true)
            {   // 진행 중인 튜토리얼이 재생 중인 튜토리얼이 아닌 다른 경우의 예외처리
                QUADABEX.Debug.LogErrorWithAdditionalData("[TutorialProcessInfo] StartTutorial, Already start another tutorial. currentTutorial= ", _currentTutorialTableNo);
                return;
            }

            // Returns before _currentTutorialTableNo is set, so the stored step stays unchanged.
            if (tutorialTableNo >= _endTutorialNo)
            {   // 튜토리얼 종료 지점 이후는 실행하지 않는다.
                return;
            }

            _currentTutorialData = QUADABEX.TableTutorial.GetData(tutorialTableNo);
            if (_currentTutorialData == null)
            {   //! 없어선 안 되는 상황인데 예외 발생!
                QUADABEX.Debug.LogErrorWithAdditionalData("[TutorialProcessInfo] StartTutorial, _currentTutorialData is null. tableNo= ", tutorialTableNo);
                return;
            }

            // Set before the entry check, so a step that fails its conditions still becomes the
            // current step.
            _currentTutorialTableNo = tutorialTableNo;

            if (IsTutorialAble(_currentTutorialData) == false)
            {
                return;
            }
            
            _processTutorialAdditionalAction = tutorialAdditionalAction;
            _tutorialSectionEndAction = tutorialSectionEndAction;

            if (_tutorialFinger == null)
            {
                CreateFinger();
            }

            // The blocker stays on through any delay and is released in SetTutorialData.
            _isPlayTutorial = true;
            SetBlockerActive(true);

            float delayTime = _currentTutorialData.delayTime;
            if (delayTime <= 0)
            {
                SetTutorialData();
            }
            else
            {
                // Invoked by name, so the method name must stay SetTutorialData.
                Invoke("SetTutorialData", delayTime);
            }
        }

        private void SetTutorialData()
        {
            QUADABEX.Debug.Log("[TutorialProcessInfo] SetTutorialData, currentTutorialNo = " + _currentTutorialTableNo);
            bool isPause = (_currentTutorialData.pauseType == QUADABEX.PauseType.Pause);

            // Stops any earlier pause loop before starting a new one, so only one loop drives the
            // timer.
            StopCoroutine("SetPauseWhileTutorial");
            StartCoroutine("SetPauseWhileTutorial", isPause);

            SetBlockerActive(false);

            bool isFingerSet = (_currentTutorialData.fingerType == QUADABEX.FingerType.Finger);

            System.Action endAction = null;
            if (isFingerSet)
            {   // 손가락 표시가 필요한 경우
                // With a finger, speech ends at SetFinger, and the finger's own end then calls
                // TutorialFinish.
                endAction = SetFinger;       
            }
            else
            {   // 손가락 표시가 필요하지 않은 경우(or 마지막 손가락 출력 후)
                endAction = TutorialFinish;  
            }

            string tutorialText = _currentTutorialData.tutorialText;
            if (FENNODEXUtil.HasStringValue(tutorialText) == false)
            {   // 튜토리얼 텍스트가 없으면 null 이던지 빈 스트링이다.
                if (isFingerSet == false)
                {   // 유효하지 못한 데이터 처리
                    QUADABEX.Debug.LogErrorOnLocal("[TutorialProcessInfo] SetTutorialData, Text is empty.");
                }

                // Empty text skips speech entirely and moves straight to the end action.
                endAction();
            }
            else if (string.Equals(tutorialText, NOT_READ_TUTORIAL))
            {   // 스토리가 없는 튜토리얼이면 TutorialCustomData에 hard-coding 으로 설정
                SpeechViewer.instance.ClearSpeechViewer();
                endAction();
            }
            //! 튜토리얼 텍스트가 출력 중에 스킵 버튼을 누르면 튜토리얼을 스킵한다. 한 번 더 누르면 텍스트 다음으로 이동
            else
            {
                // SkipTutorial is passed as the skip callback for the speech viewer.
                SpeechViewer.instance.SetSpeech(_currentTutorialData, endAction, SkipTutorial);
            }
        }

        private void SetFinger()
        {
            // Finger y positions are authored for 1280x720. Screens taller than 16:9 shift top
            // anchors up and bottom anchors down. Example: at 1280x960 the height is 960, so top
            // anchors move by +120.
            float ratio = (float)Screen.height / (float)Screen.width;
            float height = _nDefaultWidth * ratio;

            float yLocation = _currentTutorialData.yLocation;
            switch (_currentTutorialData.fingerAnchorType)
            {
                case QUADABEX.FingerAnchorType.TopLeft:
                case QUADABEX.FingerAnchorType.Top:
                case QUADABEX.FingerAnchorType.TopRight:
                    yLocation = _currentTutorialData.yLocation + (height * 0.5f) - (_nDefaultHeight * 0.5f);
                    break;
                case QUADABEX.FingerAnchorType.BottomLeft:
                case QUADABEX.FingerAnchorType.BottomRight:
                case QUADABEX.FingerAnchorType.Bottom:
                    yLocation = _currentTutorialData.yLocation + (_nDefaultHeight * 0.5f) - (height * 0.5f);
                    break;
            }


            Vector3 position = new Vector3(_currentTutorialData.xLocation, yLocation, 0);
            Vector3 eulerAngles = new Vector3(0, 0, _currentTutorialData.fingerAngle);
            string fingerIMGRoute = _currentTutorialData.tutorialHandUIRoute + _currentTutorialData.tutorialHandIMG;

            _tutorialFinger.SetFinger(fingerIMGRoute, position, eulerAngles, TutorialFinish, 0f, 1.0f, 0.5f);
        }

        private void TutorialFinish()
        {
            StopCoroutine("SetPauseWhileTutorial");

            // Input stays blocked while the save request and the additional action run.
            // EndCurrentTutorial releases it.
            SetBlockerActive(true);

            if (_currentTutorialData.tutorialSave > 0)
            {
                GameInfoNetManager.instance.RequestTutorialComplete(_currentTutorialTableNo, TutorialAddtionalAction);
            }
            else
            {
                TutorialAddtionalAction();
            }
        }

        private void TutorialAddtionalAction()
        {
            if (_processTutorialAdditionalAction != null)
            {
                // isContinue - 보상을 바로 받았을 경우 TRUE (다음 튜토리얼로 넘어가도 됨) 귀환해야 하는 경우 FALSE (다음 튜토리얼로 넘어가지 못하도록)
                _processTutorialAdditionalAction(_currentTutorialTableNo, SetBlockerActive, (bool isContinue) => EndCurrentTutorial(isContinue));
            }
            else
            {
                EndCurrentTutorial();
            }
        }

        private void SkipTutorial()
        {
            _isPlayTutorial = false;
            StopCoroutine("SetPauseWhileTutorial");
            SetPauseState(false);
            SetBlockerActive(false);

            // _isPlayTutorial is already cleared, so an early return here ends the tutorial
            // without a section jump.
            var toSkipType = _currentTutorialData.skipSection;
            if (toSkipType == QUADABEX.TutorialSkipType.NONE)
            {   // 스킵 기능이 없는 경우 
                return;
            }

            var tutorialSectionTableNoData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
            int skipSectionStartTableNo = tutorialSectionTableNoData.GetTutorialStartTableNo(toSkipType);
            if(skipSectionStartTableNo <= 0)
            {   // 스킵 정보가 없음
                return;
            }

            var skipTutorialData = QUADABEX.TableTutorial.GetData(skipSectionStartTableNo);
            // The skip target is saved to the server before the section end callback runs, when
            // its row asks to be saved.
            if(skipTutorialData.tutorialSave > 0)
            {
                GameInfoNetManager.instance.RequestTutorialComplete(skipSectionStartTableNo, () => TutorialSectionEnd(skipSectionStartTableNo));
            }
            else
            {
                TutorialSectionEnd(skipSectionStartTableNo);
            }
        }

        private void EndCurrentTutorial(bool isContinue = true)
        {
            _isPlayTutorial = false;

            SetPauseState(false);
            SetBlockerActive(false);

            int nextTutorialTableNo = _currentTutorialData.nextTutorialLink;
            // A link of zero or less ends the chain without changing the current number.
            if (nextTutorialTableNo <= 0)
            {
                return;
            }

            // 보상을 받으러 가야하는 경우는 다음 튜토리얼로 이어서 수행하지 않는다.
            if(isContinue == false)
            {
                // The next step is recorded but not started, so a later StartTutorial can resume
                // from it.
                _currentTutorialTableNo = nextTutorialTableNo;
                return;
            }

            QUADABEX.TutorialSkipType toSkipType = _currentTutorialData.skipSection;
            // Steps with no skip section have no section end to reach, so they start the next step
            // at once.
            if(toSkipType == QUADABEX.TutorialSkipType.NONE)
            {   // 스킵 기능이 없는 경우 
                StartTutorial(nextTutorialTableNo, _processTutorialAdditionalAction, _tutorialSectionEndAction);
                return;
            }

            var tutorialSectionTableNoData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
            int skipSectionStartTableNo = tutorialSectionTableNoData.GetTutorialStartTableNo(toSkipType);
            if(skipSectionStartTableNo <= 0)
            {   // 스킵 정보가 없음
                return;
            }

            // Reaching the start of the skip section counts as the end of the section and goes to
            // the section callback instead of starting that step.
            if(nextTutorialTableNo == skipSectionStartTableNo)
            {   // 해당 튜토리얼이 스킵 정보에 걸려있는 튜토리얼이라면
                TutorialSectionEnd(skipSectionStartTableNo);
            }
            else
            {   // 다음 튜토리얼로 이어서 시작한다.
                StartTutorial(nextTutorialTableNo, _processTutorialAdditionalAction, _tutorialSectionEndAction);
            }
        }

        private void TutorialSectionEnd(int nextSectionTutorialTableNo)
        {
            _currentTutorialTableNo = nextSectionTutorialTableNo;

            if (_tutorialSectionEndAction != null)
            {
                _tutorialSectionEndAction(nextSectionTutorialTableNo);
            }
        }

        /// <summary>
        /// Resets the step state only. The finger, the callbacks and any running coroutine are left
        /// as they are.
        /// </summary>
        public void ClearData()
        {
            _currentTutorialData = null;
            _currentTutorialTableNo = 0;

            _isPlayTutorial = false;
        }
    }
}
