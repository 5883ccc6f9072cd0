using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// A popup holding a list: the API of FENNODEX.ListViewerBase on PopupBase. The lists shown in
    /// popups are short, so every data row gets its own SimpleInfo and nothing is recycled while
    /// scrolling.
    /// </summary>
    public class PopupListViewerBase : PopupBase
    {
        private enum Parts
        {
            SimpleInfoParent = 999,
        }

        /// <summary>
        /// Names the SimpleInfo prefab under "SimpleInfo/" and its component; numbered on from
        /// ListViewerBase.ResponsePacketType.
        /// </summary>
        public enum ResponsePacketType
        {
            LanguageSimpleInfo = 12,

            LocationSimpleInfo = 13,

            SoundSimpleInfo = 14,

            FriendSimpleInfo = 15,

            ApproveSignSimpleInfo = 16,
        }

        public enum LineUpType
        {
            Horizon,
            Vertical,
        }

        protected List<SimpleInfoBase> _simpleInfoList = new List<SimpleInfoBase>();

        private List<DataStructBase> _dataList = new List<DataStructBase>();

        private ResponsePacketType _listViewType = ResponsePacketType.LanguageSimpleInfo;

        private GameObject _simpleViewParent = null;

        private EventDelegate.Callback _simpleInfoFunc = null;

        private int _itemPosGap = 100;

        private LineUpType _lineUp = LineUpType.Vertical;

        private int _colCount = 1;

        protected override void OnInitialize()
        {
            _simpleViewParent = GetPart<GameObject>(Parts.SimpleInfoParent);
        }

        public void SetDataListWithRefresh<T>(ResponsePacketType type, List<T> dataList) where T : DataStructBase
        {
            if (dataList == null)
            {
                return;
            }

            _listViewType = type;
            _dataList = new List<DataStructBase>(dataList);

            Refresh();
        }

        public void SetSimpleInfoGap(int itemPosGap, LineUpType lineup = LineUpType.Vertical, int colCount = 1)
        {
            _itemPosGap = itemPosGap;
            _lineUp = lineup;
            _colCount = colCount;
        }

        public void SetSimpleInfoFunc(EventDelegate.Callback func)
        {
            _simpleInfoFunc = func;
        }

        /// <summary>
        /// Views are made from the prefab named after the list type and kept; views beyond the
        /// data count are hidden for a longer list later.
        /// </summary>
        public void Refresh()
        {
            string simpleInfoName = _listViewType.ToString();

            for (int i = 0; i < _dataList.Count; ++i)
            {
                if (_simpleInfoList.Count <= i)
                {
                    GameObject go = ResourceLoader.CreatePrefab("SimpleInfo/" + simpleInfoName, _simpleViewParent.transform, false);
                    _simpleInfoList.Add((SimpleInfoBase)go.GetComponent(simpleInfoName));
                }

                SimpleInfoBase infoView = _simpleInfoList[i];
                infoView.SetSimpleInfo(_dataList[i]);
                infoView.SetSimpleInfoFuncUnit(RunSimpleInfoFunc);
                infoView.transform.localPosition = GetInfoPosition(i);
                infoView.gameObject.SetActive(true);
            }

            for (int i = _dataList.Count; i < _simpleInfoList.Count; ++i)
            {
                _simpleInfoList[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Rows step one gap down (or right); columns split the 1280 by 720 layout evenly, as in
        /// ListViewerBase.
        /// </summary>
        private Vector3 GetInfoPosition(int order)
        {
            Vector3 lineDirection = _lineUp == LineUpType.Vertical ? Vector3.down : Vector3.right;
            Vector3 position = lineDirection * (_itemPosGap * (order / _colCount));

            if (_colCount > 1)
            {
                float cellSize = (_lineUp == LineUpType.Vertical ? 1280f : 720f) / _colCount;
                Vector3 columnDirection = _lineUp == LineUpType.Vertical ? Vector3.right : Vector3.down;
                position += columnDirection * (-cellSize / 2 + cellSize * (order % _colCount));
            }

            return position;
        }

        private void RunSimpleInfoFunc()
        {
            if (_simpleInfoFunc != null)
            {
                _simpleInfoFunc();
            }
        }
    }
}
