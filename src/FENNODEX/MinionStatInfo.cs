/*
 * Shows a small panel with a unit's name and stat rows, placed near a clicked point and kept on
 * screen. Initialize must run before DisplayInfo. It caches the name label, the stat grid and its
 * row items in ascending key order, hooks the blocker button and hides the panel. DisplayInfo
 * fills as many rows as the info table lists, using current-level stats and, when allowed,
 * next-level stats. It then sizes the layout, turns the click point into a clamped viewport
 * position and plays the open animation. A blocker click plays the close animation.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX {
    /// <summary>
    /// 미니언 상세 정보 팝업(공격력, 방어력, 생명력 등)
    /// </summary>
    public class MinionStatInfo : MonoBehaviour {
        private enum Parts {
            kNameLabel = 1,
            kStatsParent = 2,
            kBlocker = 10,
        }

        private UILabel _nameLabel;
        private UIGrid _cardInfoSingleStatGrid;
        private bool _isInitalize = false;
        private UIRoot _uiRoot;

        private List<CardInfoSingleStatItem> _cardInfoSingleStatItemList = new List<CardInfoSingleStatItem>();

        #region PRIVATE_METHOD

        #region COMMON

        /// <summary>
        /// Returns null when the scene has no UIRoot; DisplayInfo uses the result directly, so a
        /// UIRoot must exist.
        /// </summary>
        private UIRoot GetUIRoot() {
            if (_uiRoot == null) {
                UIRoot uiRoot = GameObject.FindObjectOfType<UIRoot>();
                if (uiRoot == null) {
                    QUADABEX.Debug.LogError("[ToastMessage] GetUIRootTransform, Can't find 'UIRoot'");
                    return null;
                }
                _uiRoot = uiRoot;
            }
            return _uiRoot;
        }

        #endregion // COMMON

        #region INTIALIZE

        public void Initialize() {
            if (_isInitalize) {
                return;
            }
            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
            _nameLabel = parts[(int)Parts.kNameLabel].GetComponent<UILabel>();
            _cardInfoSingleStatGrid = parts[(int)Parts.kStatsParent].GetComponent<UIGrid>();
            // The SortedDictionary orders the items by ascending child key; that order is how
            // DisplayInfo pairs them with unitInfoList indices.
            SortedDictionary<int, GameObject> tempSingleStatItemDictionary = new SortedDictionary<int, GameObject>(TREE.GetChildList<GameObject>(_cardInfoSingleStatGrid.gameObject));
            System.Collections.IDictionaryEnumerator dictionaryEnumerator = tempSingleStatItemDictionary.GetEnumerator();
            GameObject tempItemObject = null;
            CardInfoSingleStatItem tempInfoSingleStatItem = null;
            while (dictionaryEnumerator.MoveNext()) {
                tempItemObject = dictionaryEnumerator.Value as GameObject;
                tempInfoSingleStatItem = tempItemObject.GetComponent<CardInfoSingleStatItem>();
                _cardInfoSingleStatItemList.Add(tempInfoSingleStatItem);
            }
            UIButton blocker = parts[(int)Parts.kBlocker].GetComponent<UIButton>();
            EventDelegate.Add(blocker.onClick, BlockerButtonClick);

            // Starts hidden; DisplayInfo is what shows it.
            gameObject.SetActive(false);

            _isInitalize = true;
        }

        #endregion // INTIALIZE

        #region DISPLAY

        /// <summary>
        /// Rows is the ceiling of dataCount / maxPerLine. For example, 5 items with maxPerLine 2
        /// give (4 / 2) + 1 = 3 rows, so the result is 3 × cellHeight × scale.y. maxPerLine must be
        /// positive, or the integer division throws.
        /// </summary>
        private float GetStatInfoHeight(UIGrid grid, int dataCount) {
            if (dataCount == 0) {
                return 0;
            }
            int rows = ((dataCount - 1) / grid.maxPerLine) + 1;
            float cellheight = rows * grid.cellHeight * grid.transform.localScale.y;
            return cellheight;
        }

        public void DisplayInfo(int unitLevel, int unitNextLevel, TableUnitData unitTableData, int unitInfoTableNo,
                                bool isPossibleUpgrade, Vector3 clickWorldPosition) {
            if (unitTableData == null) {
                Debug.LogError("[MinionStatInfo] DisplayInfo, unitTableData is null");
                return;
            }
            _nameLabel.text = unitTableData.unitName;

            TableCardInfoControlData unitInfoControlTableData = TableCardInfoControl.GetData(unitInfoTableNo);
            if (unitInfoControlTableData == null) {
                Debug.LogError("[MinionStatInfo] DisplayInfo, unitInfoControlTableData is null");
                return;
            }

            // Levels are 1-based and statTableLinkList is 0-based, so level 3 reads index 2. The
            // upgrade view is kept only when the next level is strictly higher.
            int statControlUnitLevel = unitLevel - 1;
            int statControlUnitNextLevel = unitNextLevel - 1;
            isPossibleUpgrade = isPossibleUpgrade && statControlUnitLevel < statControlUnitNextLevel;

            TableUnitStatControlData unitStatControlTableData = TableUnitStatControl.GetData(unitInfoControlTableData.baseStat);
            TableUnitStatData unitStatTableData = TableUnitStat.GetData(unitStatControlTableData.statTableLinkList[statControlUnitLevel]);
            TableUnitStatData unitNextStatTableData = null;
            if (unitStatTableData == null) {
                Debug.LogError("[MinionStatInfo] DisplayInfo, unitStatTableData is null");
                return;
            }
            // 업그레이드가 불가능한 경우, 현재레벨과 다음레벨이 동일한 경우, 처리도 중요하고, next가 null이 면 level에 따라 화살표를 숨길수도 있기 때문에
            // 그냥 어차피 실행해도 되는 로직이라 처리함.
            if (isPossibleUpgrade) {
                unitNextStatTableData = TableUnitStat.GetData(unitStatControlTableData.statTableLinkList[statControlUnitNextLevel]);
            }
            
            CardInfoSingleStatItem tempStatItem = null;
            // unitInfoList must not have more entries than there are stat items, or the list
            // indexer throws; row i gets info index i.
            for (int i = 0; i < unitInfoControlTableData.unitInfoList.Count; i++) {
                _cardInfoSingleStatItemList[i].gameObject.SetActive(true);
                tempStatItem = _cardInfoSingleStatItemList[i];
                tempStatItem.SetData(statControlUnitLevel, null, unitTableData, unitStatTableData, unitNextStatTableData, unitInfoControlTableData, i, false);
            }

            // 나머지는 비활성
            for (int i = unitInfoControlTableData.unitInfoList.Count; i < _cardInfoSingleStatItemList.Count; i++) {
                _cardInfoSingleStatItemList[i].gameObject.SetActive(false);
            }

            _cardInfoSingleStatGrid.Reposition();

            int count = 0;
            for (int i = 0; i < _cardInfoSingleStatItemList.Count; i++) {
                if (_cardInfoSingleStatItemList[i].gameObject.activeSelf) {
                    count++;
                }
            }
            // Uses the full grid width, cellWidth × maxPerLine × scale.x, even when the last row
            // is not full.
            float singleStatWidth = _cardInfoSingleStatGrid.cellWidth * _cardInfoSingleStatGrid.maxPerLine * _cardInfoSingleStatGrid.transform.localScale.x;
            float singleStatHeight = GetStatInfoHeight(_cardInfoSingleStatGrid, count);

            Vector3 position = _nameLabel.transform.localPosition;
            // Moves the name label to local y equal to the stat block height, so its position
            // follows the number of rows.
            position.y = singleStatHeight;
            _nameLabel.transform.localPosition = position;

            // 클릭한 위치로 팝업 표시 위치 조정
            transform.position = clickWorldPosition;

            // 실행 화면 비율 구함
            int width = Mathf.Max(Screen.width, GetUIRoot().manualWidth);
            int height = GetUIRoot().activeHeight;
            Debug.Log("[MinionStatInfo] DisplayInfo, Screen max size. " + width + "," + height);

            // Adding half the width and height turns a position measured from the center into one
            // measured from the bottom-left. Example with width 1280, height 720, stat width 300
            // and stat height 200: local (400, 100) becomes (1040, 460). Then 1040 + 300 + 20 =
            // 1360 exceeds 1280, so x drops by 80 to 960, and 460 + 200 + 70 = 730 exceeds 720, so
            // y drops by 10 to 450.
            Vector3 tempPosition = transform.localPosition;
            tempPosition.x += width * 0.5f;
            tempPosition.y += height * 0.5f;

            // 화면 밖으로 나가지 않도록 처리
            float horizontalMax = tempPosition.x + singleStatWidth + 20;
            if (horizontalMax > width) {
                tempPosition.x -= horizontalMax - width;
            }
            float verticalMax = tempPosition.y + singleStatHeight + 70;    // 여분 픽셀 포함

            if (verticalMax > height) {
                tempPosition.y -= verticalMax - height;
            }

            // Dividing by the screen size gives viewport coordinates clamped to 0–1; the example
            // ends at (0.75, 0.625).
            tempPosition.x = Mathf.Clamp01(tempPosition.x / width);
            tempPosition.y = Mathf.Clamp01(tempPosition.y / height);

            transform.position = UICamera.currentCamera.ViewportToWorldPoint(tempPosition);

            SetActiveWithDirection(true);
        }

        /// <summary>
        /// Opening activates the object, forces the fade to start at alpha 0 and the scale at 0.5,
        /// and reaches full alpha and scale in 0.25 s. Closing fades from 1 to 0 over 0.3 s while
        /// scaling to 0.3 over 0.75 s. iTween then sends "SetActive" with false, so the object is
        /// deactivated only after the scale ends.
        /// </summary>
        private void SetActiveWithDirection(bool isActive) {
            if (isActive) {
                SetActive(isActive);
                TweenAlpha tweenAlpha = TweenAlpha.Begin(gameObject, 0.25f, 1f, 0f);
                tweenAlpha.from = 0;
                transform.localScale = Vector3.one * 0.5f;
                iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one,
                             "islocal", true,
                             "time", 0.25f,
                             "easetype", iTween.EaseType.easeInOutCubic));
            }
            else {
                TweenAlpha tweenAlpha = TweenAlpha.Begin(gameObject, 0.3f, 0f, 0f);
                tweenAlpha.from = 1;
                iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 0.3f,
                            "islocal", true,
                            "time", 0.75f,
                            "easetype", iTween.EaseType.easeInOutCubic,
                            "oncomplete", "SetActive",
                            "oncompleteparams", false));

            }
        }

        /// <summary>
        /// Target of iTween's oncomplete message, which reaches this private method by name.
        /// </summary>
        private void SetActive(bool isActive) {
            gameObject.SetActive(isActive);
        }

        private void BlockerButtonClick() {
            SetActiveWithDirection(false);
        }

        #endregion // DISPLAY

        #endregion // PRIVATE_METHOD

    }
}
