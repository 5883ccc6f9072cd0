/*
 * Shows a top notice as one timed sequence. SetData stores a title and a message and restarts the
 * Direction coroutine, which pops the panel in, reveals the title, unfolds the message background,
 * and then shows or scrolls the message. It then folds everything away and calls the supplied end
 * action. Initialize runs once from Awake and looks up the title label, message background, scroll
 * view and message label by the integer values of Parts and MessageScrollParts. Direction works
 * only through the private fields that Initialize and SetData fill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// 상단 공지
    /// </summary>
    public class TopNotificationPrefab : MonoBehaviour
    {
        /// <summary>
        /// Integer keys into the child lookup done in Initialize; values start at 1 and must match
        /// the keys that lookup returns.
        /// </summary>
        public enum Parts
        {
            kTitleLabel = 1,
            kMessageAreaBackground,
            kMessageScroll,
        }

        public enum MessageScrollParts
        {
            kMessageLabel = 1,
        }

        /// <summary>
        /// Seconds the message rests before scrolling begins, or its whole rest time when it fits
        /// the view; _lastDisplayTime is added after either path.
        /// </summary>
        [SerializeField]
        private float _firstDisplayTime = 2.0f;       // 표시 시간
        [SerializeField]
        private float _lastDisplayTime = 1.2f;

        private UIPanel _parentPanel;               // 부모 판넬

        private UILabel _titleLabel;                // 타이틀 라벨

        private Transform _messageAreaBackground;       // 메세지 영역 배경

        private UIScrollView _messageScrollView;        // 메세지 스크롤뷰
        private UILabel _messageLabel;                  // 메세지 라벨

        private string _titleText = string.Empty;       // 타이틀 텍스트
        private string _messageText = string.Empty;     // 메시지 텍스트

        /// <summary>
        /// Set at the end of Initialize so a second call returns at once.
        /// </summary>
        private bool _isInitialize = false;

        /// <summary>
        /// With both at 0.1, the Mathf.Min in Direction yields 0.1 seconds for any title of one or
        /// more characters.
        /// </summary>
        private const float TITLE_ONE_TEXT_DIRECTION_TIME = 0.1f;       // 글자 한개당 연출 시간
        private const float TITLE_MAX_DIRECTION_TIME = 0.1f;            // 타이틀 총 연출 시간
        /// <summary>
        /// Scroll seconds per unit of half the overflow width; see the worked case in Direction.
        /// </summary>
        private const float MESSAGE_TIME = 0.03f;                       // 메세지 시간

        private void Awake()
        {
            Initialize();
        }

        /// <summary>
        /// 초기화
        /// </summary>
        private void Initialize()
        {
            if (_isInitialize == true)
            {
                return;
            }

            // Keys here are the Parts values, so a prefab missing key 1, 2 or 3 throws on the
            // lookups below.
            Dictionary<int, GameObject> _childList = new Dictionary<int, GameObject>( TREE.GetChildList<GameObject>( gameObject ) );

            _parentPanel = gameObject.GetComponent<UIPanel>();

            _titleLabel = _childList[(int)Parts.kTitleLabel].GetComponent<UILabel>();
            _messageAreaBackground = _childList[(int)Parts.kMessageAreaBackground].transform;

            _messageScrollView = _childList[(int)Parts.kMessageScroll].GetComponent<UIScrollView>();

            Dictionary<int, GameObject> messageScrollChildren = new Dictionary<int, GameObject>( TREE.GetChildList<GameObject>( _messageScrollView.gameObject ) );
            _messageLabel = messageScrollChildren[(int)MessageScrollParts.kMessageLabel].GetComponent<UILabel>();

            _isInitialize = true;
        }

        /// <summary>
        /// 데이터 입력, 연출 시작
        /// </summary>
        /// <param name="titleText">제목</param>
        /// <param name="messageText">메시지</param>
        /// <param name="noticeEndAction">연출 종료 후 실행 할 Action</param>
        public void SetData(string titleText, string messageText, System.Action noticeEndAction)
        {
            _titleText = titleText;
            _messageText = messageText;

            // Stopping by name only halts a run that was started by name, as on the next line; an
            // interrupted run never reaches its end, so its end action is not invoked.
            StopCoroutine("Direction");
            StartCoroutine("Direction", noticeEndAction);
        }

        /// <summary>
        /// 연출
        /// </summary>
        private IEnumerator Direction(System.Action noticeEndAction)
        {
            // Read before the scroll view is hidden; this view width is what the printed message
            // is compared against to decide on scrolling.
            Vector2 panelSize = _messageScrollView.panel.GetViewSize();

            _titleLabel.text = string.Empty;
            _messageLabel.text = _messageText;
            _messageAreaBackground.gameObject.SetActive( false );
            _messageScrollView.gameObject.SetActive( false );

            // Alpha and scale are zeroed first so the 0.3 second fade and the 0.35 second
            // easeOutBack pop both start from nothing; the wait below matches the scale time.
            _parentPanel.alpha = 0.0f;
            TweenAlpha.Begin( gameObject, 0.3f, 1.0f, 0.0f );

            transform.localScale = Vector3.zero;
            iTween.ScaleTo( gameObject, iTween.Hash( "scale", Vector3.one, "islocal", true, "time", 0.35f, "easetype", iTween.EaseType.easeOutBack ) );

            yield return new WaitForSeconds(0.35f);

            // An empty title gives 0 here; the division below then yields infinity, Lerp clamps,
            // and the loop leaves after one frame with an empty label.
            float titleDirectionTime = Mathf.Min( TITLE_ONE_TEXT_DIRECTION_TIME * _titleText.Length, TITLE_MAX_DIRECTION_TIME );

            float titleTimer = 0.0f;
            int currentDisplayLength = 0;

            // titleTimer climbs from 0 to 1 over titleDirectionTime and Lerp maps it to a
            // character count: for a 5-character title, progress 0.5 gives (int)2.5 = 2
            // characters. Lerp clamps past 1, so the last step shows the whole title.
            while (titleTimer < 1.0f)
            {
                titleTimer += Time.deltaTime / (titleDirectionTime);

                int displayTitleLength = (int)Mathf.Lerp(0.0f, (float)_titleText.Length, titleTimer);
                // The label is only rewritten when the visible count changes, not on every frame.
                if (currentDisplayLength == displayTitleLength)
                {
                    yield return null;
                    continue;
                }

                currentDisplayLength = displayTitleLength;
                _titleLabel.text = _titleText.Substring(0, currentDisplayLength);
                yield return null;
            }

            float messageAreaAppearDirectionTime = 0.5f;

            // The background opens in two stages: width grows to full at a tenth of the height,
            // then, delayed by the first stage's time, height grows to full. The wait of twice the
            // stage time covers both.
            _messageAreaBackground.localScale = new Vector3( 0.0f, 0.1f, 0.0f );
            _messageAreaBackground.gameObject.SetActive( true );
            iTween.ScaleTo( _messageAreaBackground.gameObject, iTween.Hash( "scale", new Vector3( 1.0f, 0.1f, 0.0f ), "islocal", true, "time", messageAreaAppearDirectionTime, "easetype", iTween.EaseType.easeOutBack ) );
            iTween.ScaleTo( _messageAreaBackground.gameObject, iTween.Hash( "scale", Vector3.one, "islocal", true, "time", messageAreaAppearDirectionTime, "delay", messageAreaAppearDirectionTime, "easetype", iTween.EaseType.easeOutBack ) );

            yield return new WaitForSeconds( messageAreaAppearDirectionTime * 2.0f );

            // Resets any offset left by a previous scroll before the label is measured and shown.
            _messageLabel.transform.localPosition = Vector3.zero;
            _messageScrollView.gameObject.SetActive( true );

            // 입력한 글자가 너무 길 경우 좌우로 스크롤 되도록 한다.
            float deltaSize = _messageLabel.printedSize.x - panelSize.x;
            // Example: printed width 800 in a 600 view gives deltaSize 200 and movePosition 100.
            // The label starts at x 100, rests _firstDisplayTime, then moves linearly to x -100
            // over 100 × 0.03 = 3 seconds, so both ends are seen in turn.
            if (deltaSize > 0.0f)
            {
                float movePosition = deltaSize * 0.5f;
                _messageLabel.transform.localPosition = Vector3.right * movePosition;

                yield return new WaitForSeconds( _firstDisplayTime );

                float durationTime = movePosition * MESSAGE_TIME;
                iTween.MoveTo( _messageLabel.gameObject, iTween.Hash( "position", Vector3.left * movePosition, "islocal", true, "time", durationTime, "easeType", iTween.EaseType.linear ) );

                yield return new WaitForSeconds( durationTime );
            }
            else
            {

                yield return new WaitForSeconds( _firstDisplayTime );
            }

            // This rest applies after both the scrolling and the fitting case.
            yield return new WaitForSeconds( _lastDisplayTime );

            _messageScrollView.gameObject.SetActive( false );

            // Closing mirrors opening in reverse: height drops to a tenth, then after one stage
            // the width drops to zero; the wait covers both stages.
            float messageAreaDisappearDirectionTime = 0.25f;
            _messageAreaBackground.localScale = Vector3.one;
            iTween.ScaleTo( _messageAreaBackground.gameObject, iTween.Hash( "scale", new Vector3( 1.0f, 0.1f, 0.0f ), "islocal", true, "time", messageAreaDisappearDirectionTime, "easetype", iTween.EaseType.easeInBack ) );
            iTween.ScaleTo( _messageAreaBackground.gameObject, iTween.Hash( "scale", Vector3.zero, "islocal", true, "time", messageAreaDisappearDirectionTime, "delay", messageAreaDisappearDirectionTime, "easetype", iTween.EaseType.easeInBack ) );

            yield return new WaitForSeconds( messageAreaDisappearDirectionTime * 2.0f );

            _messageAreaBackground.gameObject.SetActive( false );
            iTween.ScaleTo( gameObject, iTween.Hash( "scale", new Vector3( 1.0f, 0.1f, 0.0f ), "islocal", true, "time", messageAreaAppearDirectionTime, "easetype", iTween.EaseType.easeInBack ) );

            // Fades from full to zero and scales to zero over 0.2 seconds, matching the wait
            // before the end action runs.
            _parentPanel.alpha = 1.0f;
            TweenAlpha.Begin( gameObject, 0.2f, 0.0f, 0.0f );

            transform.localScale = Vector3.one;
            iTween.ScaleTo( gameObject, iTween.Hash( "scale", Vector3.zero, "islocal", true, "time", 0.2f, "easetype", iTween.EaseType.easeInBack ) );

            yield return new WaitForSeconds(0.2f);

            // A null end action is allowed; the sequence then just ends.
            if (noticeEndAction != null)
            {
                noticeEndAction.Invoke();
            }
        }
    }
}
