/*
 * Scrolls a tall background with a scroll view by recycling a fixed set of tiles. A top piece and
 * a loop-bottom container move with the panel's clip offset until the offset passes one background
 * height. After that the top piece is hidden, the container is pinned, and its children are
 * shifted and wrapped between the ends of a linked list so they keep covering the view. SetUp must
 * run first, after which LateUpdate polls the offset.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    public class LoopBackground : MonoBehaviour
    {
        /// <summary>
        /// Keys into the child dictionary: 0 for the top piece and 1 for the loop-bottom container.
        /// </summary>
        private enum Parts
        {
            kTop,
            kLoopBottom
        }

        private Dictionary<int, Transform> _parts;

        private Transform _loopBackgroundTop;
        private Transform _loopBackgroundBottom;
        private int _loopBackgroundTopIndex;
        private int _loopBackgroundObjectCount;
        /// <summary>
        /// Height covered by the top and bottom pieces; an offset below its negative switches
        /// Scroll into looping.
        /// </summary>
        private float _loopBackgroundSize;

        private UIScrollView _scrollView;

        //각각의 배경 밑에 붙어 있는 배경들간의 간격 ( 픽셀 단위입니다 )
        private float _objectGap;

        //Panel의 y position 과 관계
        private float _offSetValue;

        //상하로 약간 여유값을 두도록 한다.
        private float _limitGap;

        private bool _isInitialize = false;
        private bool _isMomentumMove = false;
        private bool _previousTopBackgroundMoveState = false;
        private bool _isAdjustLoopBackgrounds = false;

        private Vector3 _topOriginPosition = Vector3.zero;
        private Vector3 _bottomOriginPosition = Vector3.zero;

        /// <summary>
        /// Children of the loop-bottom container; the wrapping code treats First as the highest
        /// tile and Last as the lowest.
        /// </summary>
        private LinkedList<Transform> _loopBackgroundObjects = new LinkedList<Transform>();


        #region Initiailze

        private void Initialize()
        {
            if (_isInitialize)
                return;

            _parts = TREE.GetChildList<Transform>(gameObject);
            _loopBackgroundTop = _parts[(int)Parts.kTop];
            _loopBackgroundBottom = _parts[(int)Parts.kLoopBottom];

            _topOriginPosition = _loopBackgroundTop.localPosition;
            _bottomOriginPosition = _loopBackgroundBottom.localPosition;

            //BottomBackground 종속되어 있는 Background의 개수
            _loopBackgroundObjectCount = _loopBackgroundBottom.childCount;

            for (int i = 0; i < _loopBackgroundObjectCount; ++i)
            {
                _loopBackgroundObjects.AddLast(_loopBackgroundBottom.GetChild(i));
            }

            // Example: a top piece starting at y 500 and a bottom at y -700 give a size of 1200.
            _loopBackgroundSize = Mathf.Abs(_bottomOriginPosition.y) + Mathf.Abs(_topOriginPosition.y);

            _isInitialize = true;
        }

        public void SetUp(UIScrollView scrollView, float objectGap = 100f)
        {
            Initialize();

            _scrollView = scrollView;
            _objectGap = objectGap;

            if (null == _scrollView)
            {
                QUADABEX.Debug.LogError("[LoopBackground] SetUp, _scrollView is null!!");
                return;
            }

            _scrollView.onMomentumMove += UpdateScroll;
            _scrollView.onStoppedMoving += ScrollStoppedMoving;

            float totalHeight = _objectGap * _loopBackgroundObjectCount;

            if (totalHeight < _loopBackgroundSize)
            {
                QUADABEX.Debug.LogWarning("[LoopBackground] Initialize not enough object");
            }

            // Half of the tile height beyond the background size, kept as slack above and below
            // before a tile wraps. Example: gap 100 with 15 tiles gives 1500, so with size 1200
            // the slack is 150; fewer tiles make it negative.
            _limitGap = (totalHeight - _loopBackgroundSize) * 0.5f;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// An unchanged offset returns early, which keeps per-frame polling cheap. SetUp must have
        /// run, and the container needs at least one child because First and Last are dereferenced.
        /// </summary>
        public void Scroll(float offset)
        {
            if (_offSetValue == offset)
                return;

            // Positive when the new offset is below the previous one. The loop branch moves tiles
            // by this amount and uses its sign to pick which end to wrap.
            float offsetGap = _offSetValue - offset;

            _offSetValue = offset;

            bool isTopBackgroundMove = offset > -_loopBackgroundSize;
            _loopBackgroundTop.gameObject.SetActive(isTopBackgroundMove);

            // On entering the loop state, tiles more than the slack below the background bottom
            // are moved above the first tile, one gap apart.
            if (_previousTopBackgroundMoveState != isTopBackgroundMove)
            {
                if (false == isTopBackgroundMove)
                {
                    Transform firstTransform = _loopBackgroundObjects.First.Value;
                    Transform lastTransform = _loopBackgroundObjects.Last.Value;

                    while (lastTransform.localPosition.y < -(_loopBackgroundSize + _limitGap))
                    {
                        lastTransform.localPosition = firstTransform.localPosition + (Vector3.up * _objectGap);

                        //맨앞으로 이동
                        _loopBackgroundObjects.RemoveLast();
                        _loopBackgroundObjects.AddFirst(lastTransform);

                        firstTransform = _loopBackgroundObjects.First.Value;
                        lastTransform = _loopBackgroundObjects.Last.Value;
                    }
                }
            }

            _previousTopBackgroundMoveState = isTopBackgroundMove;

            if (isTopBackgroundMove)
            {
                Vector3 topLoopBackgroundTargetPosition = _topOriginPosition;
                topLoopBackgroundTargetPosition.y -= offset;
                _loopBackgroundTop.transform.localPosition = topLoopBackgroundTargetPosition;

                Vector3 bottomLoopBackgroundTargetPosition = _bottomOriginPosition;
                bottomLoopBackgroundTargetPosition.y -= offset;
                _loopBackgroundBottom.transform.localPosition = bottomLoopBackgroundTargetPosition;

                Transform firstTransform = _loopBackgroundObjects.First.Value;
                Transform lastTransform = _loopBackgroundObjects.Last.Value;

                while (firstTransform.localPosition.y > 0)
                {
                    firstTransform.localPosition = lastTransform.localPosition + (Vector3.down * _objectGap);

                    //맨뒤로 이동
                    _loopBackgroundObjects.RemoveFirst();
                    _loopBackgroundObjects.AddLast(firstTransform);

                    firstTransform = _loopBackgroundObjects.First.Value;
                    lastTransform = _loopBackgroundObjects.Last.Value;
                }
            }
            else
            {
                // The top piece is parked one background height above its start and the container
                // is pinned at the top piece's start, so from here only the tiles move.
                _loopBackgroundTop.transform.localPosition = _topOriginPosition + (Vector3.up * _loopBackgroundSize);
                _loopBackgroundBottom.transform.localPosition = _topOriginPosition;

                Vector3 localPosition = Vector3.zero;
                bool isTopMove = offsetGap > 0;

                Transform firstTransform = _loopBackgroundObjects.First.Value;

                // Every tile is relaid from the first tile's shifted y, one gap apart. Example:
                // first at 40, offsetGap 30 and gap 100 give 70, -30, -130 and so on.
                localPosition = firstTransform.localPosition;
                localPosition.y += offsetGap;

                var node = _loopBackgroundObjects.First;
                Transform current = null;
                int falsePositionOrder = 0;
                while (node != null)
                {
                    current = node.Value;
                    //현 위치에서 카운트를 이용해 배치해주고 있음
                    current.localPosition = localPosition + (Vector3.down * _objectGap * falsePositionOrder);
                    falsePositionOrder++;
                    node = node.Next;
                }

                firstTransform = _loopBackgroundObjects.First.Value;
                Transform lastTransform = _loopBackgroundObjects.Last.Value;

                // Only the end the tiles moved toward is wrapped. Example with slack 150: rising
                // tiles wrap when the first tile is above 150, so a first tile at 160 moves to the
                // last tile's y minus 100.
                if (isTopMove)
                {
                    while (firstTransform.localPosition.y > _limitGap)
                    {
                        firstTransform.localPosition = lastTransform.localPosition + (Vector3.down * _objectGap);

                        //맨뒤로 이동
                        _loopBackgroundObjects.RemoveFirst();
                        _loopBackgroundObjects.AddLast(firstTransform);

                        firstTransform = _loopBackgroundObjects.First.Value;
                        lastTransform = _loopBackgroundObjects.Last.Value;
                    }
                }
                else
                {
                    while (lastTransform.localPosition.y < -(_loopBackgroundSize + _limitGap))
                    {
                        lastTransform.localPosition = firstTransform.localPosition + (Vector3.up * _objectGap);

                        //맨앞으로 이동
                        _loopBackgroundObjects.RemoveLast();
                        _loopBackgroundObjects.AddFirst(lastTransform);

                        firstTransform = _loopBackgroundObjects.First.Value;
                        lastTransform = _loopBackgroundObjects.Last.Value;
                    }
                }
            }
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Skips until SetUp has supplied a scroll view or while the momentum flag is set.
        /// </summary>
        private void LateUpdate()
        {
            if (null == _scrollView)
                return;

            if (_isMomentumMove)
                return;

            UpdateScroll();
        }

        //스크롤이 움직이고 있을때는 momentum이 호출된다.
        void MomentMove()
        {
            _isMomentumMove = true;
            UpdateScroll();
        }

        //스크롤이 멈췄을때.
        private void ScrollStoppedMoving()
        {
            // Clearing the flag lets LateUpdate resume polling.
            _isMomentumMove = false;
        }

        private void UpdateScroll()
        {
            float offset = _scrollView.panel.clipOffset.y;
            Scroll(offset);
        }

        #endregion
    }
}
