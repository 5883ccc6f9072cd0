/*
 * Lists every country in the country code string sheet and reports the tapped country's table
 * number to a callback. After OpenPopup, which clears the callback, callers set it with
 * SetLocationSelectAction and may call SetSelected to highlight the current country. ClosePopup
 * clears every highlight, so each opening starts with none.
 */
namespace FENNODEX
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using QUADABEX;

    public class LocationSelectPopup : PopupListViewerBase
    {
        private Action<int> _locationSelectAction;

        private List<LocationSimpleInfoData> _locationSimpleInfoDataList = new List<LocationSimpleInfoData>();

        protected override void OnInitialize()
        {
            base.OnInitialize();

            var locationDictionaryEnumerator = (IDictionaryEnumerator)TableCounntyCodeString.GetSheet().GetEnumerator();
            TableCounntyCodeStringData locationDic = null;
            LocationSimpleInfoData data = null;
            // Rows follow the sheet enumerator's order, one per sheet entry.
            while (locationDictionaryEnumerator.MoveNext())
            {
                locationDic = locationDictionaryEnumerator.Value as TableCounntyCodeStringData;
                data = new LocationSimpleInfoData(locationDic);
                _locationSimpleInfoDataList.Add(data);
            }
            
            SetSimpleInfoGap(65, LineUpType.Vertical);
            SetSimpleInfoFunc(LocationSimpleInfoClickAction);
            SetDataListWithRefresh(ResponsePacketType.LocationSimpleInfo, _locationSimpleInfoDataList);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
            // Clearing here drops a callback left from an earlier opening.
            _locationSelectAction = null;
            Refresh();
        }

        public override void ClosePopup()
        {
            // Reset so a later opening does not show the old selection.
            for (int i = 0; i < _locationSimpleInfoDataList.Count; i++)
            {
                _locationSimpleInfoDataList[i].isSelected = false;
            }

            base.ClosePopup();
        }

        /// <summary>
        /// Marks only rows whose table number equals the argument and unmarks the rest; a number
        /// with no match leaves none marked.
        /// </summary>
        public void SetSelected(int currentSelectedLocationIndex)
        {
            var locationTableNo = 0;
            for (int i = 0; i < _locationSimpleInfoDataList.Count; i++)
            {
                locationTableNo = _locationSimpleInfoDataList[i].tableNo;
                _locationSimpleInfoDataList[i].isSelected = (locationTableNo == currentSelectedLocationIndex);
            }
            Refresh();
        }

        public void SetLocationSelectAction(Action<int> action)
        {
            _locationSelectAction = action;
        }

        private void LocationSimpleInfoClickAction()
        {
            // Closing first also clears the highlights before the callback receives the country
            // number.
            ClosePopup();
            var locationSimpleInfo = LocationSimpleInfo.current;
            if (_locationSelectAction != null)
            {
                _locationSelectAction.Invoke(locationSimpleInfo.countryTableNo);
            }
        }
    }
}
