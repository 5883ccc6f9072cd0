/*
 * Shows one shop pack entry: a pack image resolved from the shop item table, plus a
 * caller-supplied text. SetData initializes on first use and stores the item number, ladder tier
 * and text. RefreshBoosterPackUI then builds the image path and fills the label. A number of zero
 * or less only hides the object.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using QUADABEX;

namespace FENNODEX {

    /// <summary>
    /// Initialize fetches PackUIComponent with GetComponent and no null check; this attribute keeps
    /// that component on the same GameObject.
    /// </summary>
    [RequireComponent(typeof(PackUIComponent))]
    public class MinimalizePackItem : MonoBehaviour {

        #region PRIVATE_VARIABLE

        /// <summary>
        /// 팩 아이콘 이미지 경로에 요청하는 팩 타입에 관련된 접미어를 붙인다.
        /// ex) Images/PackIcon/MST_00_head.png
        /// </summary>
        private const string BOOSTER_PACK_HEAD_IMAGE_POSTFIX = "_head";

        private PackUIComponent _packUiComponent;

        private UILabel _stringLabel;

        /// <summary>
        /// Zero means no item is assigned; SetData and RefreshBoosterPackUI both stop when the
        /// value is not positive.
        /// </summary>
        private int _shopItemTableNo = 0;
        private LadderTier _ladderTier;

        private bool _isInitialize = false;

        private string _stringValue = string.Empty;

        #endregion // _PRIVATE_VARIABLE

        #region PUBLIC_PROPERTY
        public int shopItemTableNo {
            get {
                return _shopItemTableNo;
            }
        }

        public LadderTier ladderTier {
            get {
                return _ladderTier;
            }
        }
        #endregion // PUBLIC_PROPERTY

        #region PRIVATE_ENUM
        private enum Parts {
            kStringLabel = 3,
        }
        #endregion // PRIVATE_ENUM

        #region PUBLIC_METHOD

        /// <summary>
        /// Has no guard of its own, so each call repeats the lookups and
        /// PackUIComponent.Initialize; SetData calls it only the first time.
        /// </summary>
        public void Initialize() {
            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
            _packUiComponent = GetComponent<PackUIComponent>();
            _packUiComponent.Initialize();
            _stringLabel = parts[(int)Parts.kStringLabel].GetComponent<UILabel>();

            _isInitialize = true;
        }
        /// <summary>
        /// 이 컴퍼넌트를 사용하기 위한 초기셋팅 함수
        /// 초기 셋팅시 판매중인 아이템의 팩 아이콘이미지가 불러와진다.
        /// </summary>
        public void SetData(int shopItemNo, LadderTier tier, string stringValue) {
            if (_isInitialize == false) {
                Initialize();
            }
            // On a non-positive number the object is hidden, and the previous tier, number and
            // text are kept.
            this.gameObject.SetActive(shopItemNo > 0);
            if (shopItemNo <= 0) {
                return;
            }
            _ladderTier = tier;
            _shopItemTableNo = shopItemNo;
            _stringValue = stringValue;

            RefreshBoosterPackUI();
        }
        #endregion // PUBLIC_METHOD
        #region PRIVATE_METHOD
        /// <summary>
        /// 판매하고 있는 팩 팩의 이미지로 셋팅
        /// </summary>
        private void RefreshBoosterPackUI() {
            if (_shopItemTableNo <= 0) {
                return;
            }

            TableShopItemData itemData = TableShopItem.GetData(_shopItemTableNo);

            StringBuilder str = new StringBuilder(100);
            str.Append(itemData.imageRoute);
            str.Append(itemData.imageName);

            // The path is imageRoute joined directly to imageName. The second argument is false
            // only when the path contains "huge" in any letter case.
            _packUiComponent.SetPackImagePath(str.ToString(), !str.ToString().ToLower().Contains("huge"));

            StringBuilder text = new StringBuilder(32);
            text.Append(_stringValue);
            _stringLabel.text = text.ToString();
        }

        #endregion // PRIVATE_METHOD
    }
}
