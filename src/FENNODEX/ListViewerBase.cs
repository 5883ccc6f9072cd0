/*
 * Scrolling list that builds a pool of row objects a few lines larger than the visible area and
 * reuses them as the list scrolls. A subclass calls SetSimpleInfoGap to set spacing and columns,
 * then SetDataList or SetDataListWithRefresh to copy in data and choose the row type; Refresh then
 * creates or reuses rows, binds them and places them. OpenView refreshes and starts
 * UpdateListViewer, which turns the panel's clip offset into a scrolled line count and, through
 * LoadRecycleItem, moves rows that left the view onto the incoming data; CloseView stops it. Row
 * clicks go through RunSimpleInfoFunc.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
	public class ListViewerBase : QUADABEX.ContentsUIBase
	{
		/// <summary>
		/// Given the full data list and a row's current data, returns the data that row should show
		/// next; UpdateDataList logs and skips a row when this returns null.
		/// </summary>
		public delegate QUADABEX.DataStructBase GetSimpleInfoNewData<T> (List<QUADABEX.DataStructBase> dataList, QUADABEX.DataStructBase simpleInfoData);

		private enum Parts
		{
			Background	= 0,

			NoMemberLabel = 80, 

			NoData = 998, 

			SimpleInfoParent = 999, 
		}

		/// <summary>
		/// Refresh loads the row prefab from SimpleInfo/ plus the member name and gets the
		/// component of that same name, so renaming a member changes which prefab and component are
		/// used.
		/// </summary>
		public enum ResponsePacketType
		{
			RankingSimpleInfo = 1, 

			AchievementSimpleInfo = 2, 

			KingdomSimpleInfo = 3, 

			KingdomUserSimpleInfo = 4, 

			KingdomUserDetailSimpleInfo = 5, 

			// 킹덤전 기록
			KingdomHistorySimpleInfo = 6, 

			KingdomHallOfFameSimpleInfo = 7, 

			KingdomHallOfFameDetailSimpleInfo = 8, 

			PlayerRankingSimpleInfo = 9, 

			KingdomRankingSimpleInfo = 10, 

            RecordSimpleInfo = 11,
		}

        public enum LineUpType
        {
            Horizon,
            Vertical,
        }
		
		protected float _loadingOffset = 0f;

		protected GameObject _simpleViewParent = null;

		protected List<QUADABEX.DataStructBase> _dataList = new List<QUADABEX.DataStructBase>();

		protected List<QUADABEX.SimpleInfoBase> _simpleInfoList = new List<QUADABEX.SimpleInfoBase>();

		/// <summary>
		/// Distance between successive lines along the scroll axis; UpdateListViewer casts it to
		/// int and divides by it, so it must be at least 1.
		/// </summary>
		protected float _itemPosGap = 100;

		protected ResponsePacketType _listViewType = ResponsePacketType.RankingSimpleInfo;

		private EventDelegate.Callback _simpleInfoFunc;

		private bool _isListAnimation = true;

		[SerializeField] // 마크업 용
		public LineUpType _lineUp = LineUpType.Vertical;

		private UIPanel _scrollPanel = null;

		private UIScrollView _scrollView = null;

		/// <summary>
		/// Taken from this object's own local position in SetSimpleInfoGap and added to every row
		/// position.
		/// </summary>
		protected Vector3 _startOffset = Vector3.zero;

		/// <summary>
		/// The scroll view's local position at initialisation; Refresh and SetScrollToStartPosition
		/// spring back to it.
		/// </summary>
		protected Vector3 _startScrollOffset = Vector3.zero;

		protected GameObject _noData = null;

        private SpringPanel _springPanel = null;

		/// <summary>
		/// False means the data is held in reverse and lines run up or left from the bottom,
		/// shifted by _simpleInfoItemAdjustPosition.
		/// </summary>
		private bool _isListMoveForward = true;

		private Vector3 _simpleInfoItemAdjustPosition = Vector3.zero;

		protected bool _isAdmin = false;

		public float infoViewPosGap
		{
			get
			{
				return _itemPosGap;
			}
		}

		public bool isListAnimation
		{
			get { return _isListAnimation; }
			set { _isListAnimation = value; }
		}

        /// <summary>
        /// Columns per line; must be at least 1, because the integer width and height properties
        /// divide by it.
        /// </summary>
        private int _colCount = 1;
        /// <summary>
        /// The last scrolled line count that UpdateListViewer acted on; rows are recycled only for
        /// lines between this value and the new count.
        /// </summary>
        private int _preOffsetLineCount = 0;
        /// <summary>
        /// Lines in the row pool: the visible lines plus 5, set by Refresh.
        /// </summary>
        private int _itemCachedLine = 0;


        protected UIScrollView scrollView
        {
            get
            {
                return _scrollView;
            }
        }

        protected SpringPanel springPanel
        {
            get
            {
                return _springPanel;
            }
        }
		
		protected override void OnInitialize ()
		{
			// The same part holds the row parent, the clip panel and the scroll view.
			_simpleViewParent = GetPart<GameObject> (Parts.SimpleInfoParent);
			_scrollPanel = GetPart<UIPanel> (Parts.SimpleInfoParent);
			_scrollView = GetPart<UIScrollView> (Parts.SimpleInfoParent);
            _startScrollOffset = _scrollView.transform.localPosition;
            _springPanel = _scrollView.GetComponent<SpringPanel>();
            // Added when missing, because Refresh and SetScrollToStartPosition drive scrolling
            // through it.
            if (_springPanel == null)
            {
                _springPanel = _scrollView.gameObject.AddComponent<SpringPanel>();
            }
			Debug.LogWarning ("_scrollView : " + _scrollView);
			Debug.LogWarning ("Initialize View : " + _simpleViewParent);			
		}

		private Coroutine _updateListViewerCoroutine;

		public override void OpenView()
		{
			base.OpenView();
            _scrollView.DisableSpring();
			Refresh();
			// Kept so CloseView can stop it; the coroutine never ends on its own.
			_updateListViewerCoroutine = StartCoroutine(UpdateListViewer(_scrollPanel, _scrollView));
		}

		public override void CloseView()
		{
			_scrollView.DisableSpring ();
			_scrollView.ResetPosition();
			if (_updateListViewerCoroutine != null)
				StopCoroutine(_updateListViewerCoroutine);
            base.CloseView();
		}

		public void SetScrollToStartPosition()
		{
			_springPanel.target = _startScrollOffset;
			_springPanel.strength = 1000;
			_springPanel.enabled = true;
		}
		
		public void SetDataListWithRefresh<T>(ResponsePacketType type, List<T> dataList, bool isListMoveForward = true) where T : QUADABEX.DataStructBase
		{
			SetDataList(type, dataList, isListMoveForward);
			Refresh();
		}

		public void SetDataList<T>(ResponsePacketType type, List<T> dataList, bool isListMoveForward = true) where T : QUADABEX.DataStructBase
		{
			// A null list returns early and leaves the previous data and row type in place.
			if(dataList == null)
				return;

			// Elements are copied, so later changes to the caller's list show only after another
			// call.
			_dataList.Clear();

			QUADABEX.DataStructBase dataStructBase;

			foreach(T data in dataList)
			{
				dataStructBase = (QUADABEX.DataStructBase)data;
				_dataList.Add(dataStructBase);
			}

			_isListMoveForward = isListMoveForward;

			// Reversing puts the caller's last element first. Rows are then shifted down by the
			// view height less one gap and the clip softness, so the first row sits at the bottom:
			// a view 600 high, a gap of 100 and a softness of 10 give a shift of 490, so row 0
			// sits at -490 and row 1 at -390 before _startOffset is added.
			if(_isListMoveForward == false)
			{
				_dataList.Reverse();
				float viewSizeY = _scrollPanel.GetViewSize().y - _itemPosGap - _scrollPanel.clipSoftness.y;
				_simpleInfoItemAdjustPosition = new Vector3(0, -viewSizeY, 0);
			}
			else
			{
				_simpleInfoItemAdjustPosition = Vector3.zero;
			}

			// Only stored here; the new row type takes effect at the next Refresh.
			_listViewType = type;
		}

		/// <summary>
		/// Rebinds the rows already in the pool to new data without creating, moving or hiding any;
		/// it reuses the direction from the last SetDataList and leaves the row type unchanged.
		/// </summary>
		public void UpdateDataList<T>(List<T> dataList, GetSimpleInfoNewData<T> getSimpleInfoNewData) where T : QUADABEX.DataStructBase
		{
			if(dataList == null)
				return;

			_dataList.Clear();

			QUADABEX.DataStructBase dataStructBase;

			foreach(T data in dataList)
			{
				dataStructBase = (QUADABEX.DataStructBase)data;
				_dataList.Add(dataStructBase);
			}

			if(_isListMoveForward == false)
			{
				_dataList.Reverse();
			}

			QUADABEX.DataStructBase simpleInfoData = null;

			for(int i = 0; i < _simpleInfoList.Count; ++i)
			{
				simpleInfoData = _simpleInfoList[i].infoData;
				QUADABEX.DataStructBase returnData = getSimpleInfoNewData(_dataList, simpleInfoData);

				if(returnData == null)
				{
					Debug.LogError("[ListViewerBase] UpdateDataList, returnData is null.");
					continue;
				}

				_simpleInfoList[i].SetSimpleInfo(returnData);
			}
		}

		public virtual void SetSimpleInfoGap(int itemPosGap, LineUpType lineup = LineUpType.Vertical, int colCount = 1)
		{
			_lineUp = lineup;
			_itemPosGap = itemPosGap;
            _colCount = colCount;
            _startOffset = this.transform.localPosition;
		}

		/// <summary>
		/// Empties the pool and the data together, so the next Refresh creates rows again instead
		/// of indexing entries whose objects were passed to TREE.RemoveAllChildObject.
		/// </summary>
		public virtual void ClearAllDataList()
		{
			TREE.RemoveAllChildObject(_simpleViewParent);
			_simpleInfoList.Clear();
			_dataList.Clear();
		}

		public virtual void Refresh()
		{
			// For example, a view 600 high with a gap of 82 gives 7 lines; adding 5 spare lines
			// makes a pool of 12 lines, or 36 rows with 3 columns.
			int itemCachedLine = 0;
			if(_lineUp == LineUpType.Vertical)
			{
				itemCachedLine = (int)(_scrollPanel.GetViewSize().y / _itemPosGap);
			}
			else if(_lineUp == LineUpType.Horizon)
			{
				itemCachedLine = (int)(_scrollPanel.GetViewSize().x / _itemPosGap);
			}

            _itemCachedLine = itemCachedLine + 5;

            // 리스트 수 가져오기
			if(_dataList == null)
				return;
				
			if(GetPart<UILabel>(Parts.NoMemberLabel) != null)
			{
				if(_dataList.Count <= 0)
				{
					GetPart<UILabel>(Parts.NoMemberLabel).text = "Requested does not exist.";
				}
				else
				{
					GetPart<UILabel>(Parts.NoMemberLabel).text = string.Empty;
				}
			}
			
			// Binds at most one pool's worth of rows; data past that is shown only when rows are
			// recycled during scrolling.
			int count = _itemCachedCount;
			if(_dataList.Count < _itemCachedCount)
			{
				count = _dataList.Count;
			}
			
			for(int i = 0; i < count; ++i)
			{
				// 정보 컴포넌트 생성
				QUADABEX.DataStructBase data = _dataList[i];
				QUADABEX.SimpleInfoBase infoView = null;
				string simpleInfoName = _listViewType.ToString();
				
				GameObject go = null;
				// The pool only grows: rows are created for indexes it lacks, and existing rows
				// are rebound.
				if(_simpleInfoList.Count <= i)
				{
					string simpleInfoPath = "SimpleInfo/" + simpleInfoName;
					go = QUADABEX.ResourceLoader.CreatePrefab(simpleInfoPath, _simpleViewParent.transform, false);
					infoView = (QUADABEX.SimpleInfoBase)go.GetComponent(simpleInfoName);
					_simpleInfoList.Add(infoView);
				}
				else
				{
					infoView = _simpleInfoList[i];
				}
				
				infoView.SetSimpleInfo(data);
				infoView.SetSimpleInfoFuncUnit(RunSimpleInfoFunc);
				
				SetInfoPosition(infoView, i);
				
				_simpleInfoList[i].gameObject.SetActive(true);
			}

			if(GetPart<GameObject> (Parts.NoData) != null)
			{
				_noData = GetPart<GameObject> (Parts.NoData);
				if(_dataList.Count <= 0)
				{
					_noData.SetActive (true);
				}
				else
				{
					_noData.SetActive (false);
				}
			}

			// Pooled rows beyond the data count are hidden, not destroyed, so a shorter list keeps
			// its spare rows for later use.
			for(int index = count; index < _simpleInfoList.Count; ++index)
			{
				_simpleInfoList[index].gameObject.SetActive(false);				
			}

			for(int i = 0; i < count; ++i)
			{
				var tween = _simpleInfoList[i].GetComponent<UITweener>();
				if(tween != null)
				{
					tween.ResetToBeginning();
					tween.enabled = true;
				}
			}

			// Every Refresh springs the scroll view back to its starting position.
			_springPanel.target = _startScrollOffset;
			_springPanel.strength = 1000;
			_springPanel.enabled = true;
		}

		private void ResetSpringPanel()
		{
		}

		private int _itemCachedCount
		{
			get
			{
				return _itemCachedLine * _colCount;
			}
		}

		private float _itemWidth
		{
            get
            {
                // Integer division: 3 columns give 426, not 426.67.
                return 1280 / _colCount;
            }
		}

		private float _itemHight
		{
            get
            {
                return 720 / _colCount;
            }
		}
		
		private void SetInfoPosition(QUADABEX.SimpleInfoBase info, int order)
		{
			Vector3 simpleInfoPos = Vector3.one;
			Vector3 dirType = Vector3.zero;

			if (_lineUp == LineUpType.Vertical)
			{
				dirType = _isListMoveForward ? Vector3.down : Vector3.up;
			}
			else if(_lineUp == LineUpType.Horizon)
			{
				dirType = _isListMoveForward ? Vector3.right : Vector3.left;
			}

			if (_colCount > 1)
			{
				if (_lineUp == LineUpType.Vertical)
				{
					float startAxisX = -_itemWidth /2 + (_itemWidth * (order % _colCount));
					simpleInfoPos = ((Vector3.right * startAxisX) + (dirType * (_itemPosGap * (order / _colCount))));
				}
				else if (_lineUp == LineUpType.Horizon)
				{
					float startAxisY = -_itemHight /2 + (_itemHight * (order % _colCount));
					simpleInfoPos = (dirType * (_itemPosGap * (order / _colCount))) + (Vector3.down * startAxisY);
				}
			}
			else
			{
				if (_lineUp == LineUpType.Vertical)
				{
					simpleInfoPos =  (dirType * (_itemPosGap * order));
				}
				else if (_lineUp == LineUpType.Horizon)
				{
					simpleInfoPos = (dirType * (_itemPosGap * order));
				}
			}

			info.transform.localPosition = simpleInfoPos + _startOffset + _simpleInfoItemAdjustPosition;
		}

		/// <summary>
		/// Runs every frame until CloseView stops it, and acts only while the panel reports a
		/// constrain offset for the content bounds. The vertical check comes first, so the
		/// horizontal branch runs only when vertical movement is off.
		/// </summary>
		public IEnumerator UpdateListViewer (UIPanel panel, UIScrollView scrollView)
		{
			while(true)
			{
				Vector3 constraint = panel.CalculateConstrainOffset(scrollView.bounds.min, scrollView.bounds.max);
                int direction = 0;

                if (_lineUp == LineUpType.Vertical)
                {
                    direction = _isListMoveForward ? -1 : 1;
                }
                else if (_lineUp == LineUpType.Horizon)
                {
                    direction = _isListMoveForward ? 1 : -1;
                }

                if (constraint.sqrMagnitude > 0.1f && scrollView.shouldMoveVertically)
                {
                    // Turns the clip offset into lines scrolled. With forward vertical scrolling,
                    // a gap of 100 and a clip offset y of -250, the sum is -250 + 70 = -180;
                    // integer division by 100 gives -1, so the count becomes 1. Division truncates
                    // toward zero, so the count first reaches 1 at an offset of -170.
                    float clipOffsetY = panel.clipOffset.y + _itemPosGap * 0.7f * -direction;
                    int offsetLineCount = direction * ((int)clipOffsetY / (int)_itemPosGap);


                    // Each newly passed line recycles a row forward. When scrolling back, lines
                    // from the old count minus one down to the new count are reloaded in place.
                    if (offsetLineCount > _preOffsetLineCount)
                    {
                        for (int i = _preOffsetLineCount + 1; i <= offsetLineCount; ++i)
                        {
                            LoadRecycleItem(i * _colCount, true);
                        }

                        _preOffsetLineCount = offsetLineCount;
                    }
                    else if (offsetLineCount < _preOffsetLineCount)
                    {
                        for (int i = _preOffsetLineCount - 1; i >= offsetLineCount; --i)
                        {
                            LoadRecycleItem(i * _colCount, false);
                        }

                        _preOffsetLineCount = offsetLineCount;
                    }
                }
                else if (constraint.sqrMagnitude > 0.1f && scrollView.shouldMoveHorizontally)
                {
                    float clipOffsetX = panel.clipOffset.x + _itemPosGap * 0.7f * -direction;
                    int offsetLineCount = direction * ((int)clipOffsetX / (int)_itemPosGap);

                    if (offsetLineCount > _preOffsetLineCount)
                    {
                        for (int i = _preOffsetLineCount + 1; i <= offsetLineCount; ++i)
                        {
                            LoadRecycleItem(i * _colCount, true);
                        }

                        _preOffsetLineCount = offsetLineCount;
                    }
                    else if (offsetLineCount < _preOffsetLineCount)
                    {
                        for (int i = _preOffsetLineCount - 1; i >= offsetLineCount; --i)
                        {
                            LoadRecycleItem(i * _colCount, false);
                        }

                        _preOffsetLineCount = offsetLineCount;
                    }
                }
                yield return null;
			}
		}

		private void LoadRecycleItem(int offsetOrderCount, bool isLowerData)
		{
            int _diffOrderCount = ((offsetOrderCount - _colCount) / _itemCachedCount) + 1;
			int listStartCount = (offsetOrderCount - _colCount) % _itemCachedCount;
			int dataStartCount = listStartCount + _itemCachedCount * _diffOrderCount;
			
			if(!isLowerData)
			{
				listStartCount = offsetOrderCount % _itemCachedCount;
				dataStartCount = offsetOrderCount;
			}

			// The C# remainder keeps the sign of the dividend, so offset 0 going forward gives -1
			// here and nothing changes.
			if(listStartCount < 0)
			{
				return;
			}
            
            // Past the end of the data, the rows keep their old content.
            if (dataStartCount >= _dataList.Count)
			{
				return;
			}

            for (int i = 0; i < _colCount; ++i) 
            {
                QUADABEX.SimpleInfoBase simpleInfo = _simpleInfoList[listStartCount + i];

                // Columns past the last data item on the final line are hidden.
                if (dataStartCount + i >= _dataList.Count)
                {
                    simpleInfo.gameObject.SetActive(false);
                }
                else
                {
                    simpleInfo.gameObject.SetActive(true);

                    QUADABEX.DataStructBase data = _dataList[dataStartCount + i];
                    simpleInfo.SetSimpleInfo(data);
                }

                SetInfoPosition(simpleInfo, dataStartCount + i);
            }
		}
		
		/// <summary>
		/// Refresh gives every row this method, so one registered callback serves all rows; with
		/// none set, a click does nothing.
		/// </summary>
		public void RunSimpleInfoFunc()
		{
			if(_simpleInfoFunc != null)
			{
				Debug.LogWarning("Current SimpleInfo : " + _simpleInfoFunc.Method);
				_simpleInfoFunc();
			}
		}
		
		/// <summary>
		/// func must not be null, because its Method is read for the log line.
		/// </summary>
		public void SetSimpleInfoFunc(EventDelegate.Callback func)
		{
			Debug.LogWarning("Setting SimpleInfo : " + func.Method);
			_simpleInfoFunc = func;
		}

		public GameObject GetUIGameObject(int number)
		{
			return GetPart<GameObject>(number);
		}
	}
}
