/*
 * Shows a rank-change indicator made of an icon and a label. Initialize caches the UIGrid on this
 * object and the icon and label from children 1 and 2, marks itself initialized, hides the object
 * and repositions the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX {
    public class DeltaRank : MonoBehaviour {
        private enum Parts {
            kDeltaIcon = 1,
            kDeltaRankLabel,
        }

        private enum DeltaRankType {
            kUp = 1,
            kStay,
            kDown,
        }

        /// <summary>
        /// Sprite name for each direction of rank change.
        /// </summary>
        private readonly Dictionary<DeltaRankType, string> DELTA_RANK_ICON = new Dictionary<DeltaRankType, string> {
        { DeltaRankType.kUp, "ranking_icon_3"},
        { DeltaRankType.kStay, "ranking_icon_1"},
        { DeltaRankType.kDown, "ranking_icon_2"},
        };

        private UIGrid _grid = null;
        private UISprite _deltaIcon = null;
        private UILabel _deltaRankLabel = null;
        private bool _isInitialize = false;

        /// <summary>
        /// Later calls return at once; after the first call the object stays hidden until something
        /// re-enables it.
        /// </summary>
        public void Initialize() {
            if(_isInitialize == true) {
                return;
            }
            Dictionary<int, GameObject> children = TREE.GetChildList<GameObject>(gameObject);

            _grid = this.GetComponent<UIGrid>();
            _deltaIcon = children[(int)Parts.kDeltaIcon].GetComponent<UISprite>();
            _deltaRankLabel = children[(int)Parts.kDeltaRankLabel].GetComponent<UILabel>();

            _isInitialize = true;

            gameObject.SetActive(false);

            _grid.Reposition();
        }

        public void SetData() {

        }

        private void SetListUI() {

        }
    }
}
