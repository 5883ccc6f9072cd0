/*
 * Shows a tooltip for one shop booster pack at a given ladder tier: the pack name, the tier name
 * and, through a child BoosterPackContainInfo, what that tier's pack contains. SetData looks up
 * the widgets, then resolves the tier-specific booster pack table number and passes it to the
 * child.
 */
using UnityEngine;
using System.Collections.Generic;
namespace FENNODEX
{
    public class BoosterPackDetailInfoTooltip : MonoBehaviour 
    {
        private enum Parts
        {
            PackNameLabel = 1,
            TierLabel = 2,
            ContainInfo = 11,
        }

        // 고정 텍스트
        private UILabel _packName = null;
        // 고정 텍스트
        private UILabel _tier = null;
        // 부스터 내 포함된 카드 정보
        private BoosterPackContainInfo _packContainInfo = null;

        private bool _isInitialize = false;

        private void Initialize()
		{
			if (_isInitialize) 
            {
				return;
			}

            Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(gameObject);

            _packName = childList[(int)Parts.PackNameLabel].GetComponent<UILabel>();
            _tier = childList[(int)Parts.TierLabel].GetComponent<UILabel>();
            _packContainInfo = childList[(int)Parts.ContainInfo].GetComponent<BoosterPackContainInfo>();
		}

        public void SetData(int shopItemTableNo, QUADABEX.LadderTier tier)
        {
            if (!_isInitialize) 
            {
                Initialize();
            }

            _packName.text = QUADABEX.TableShopItem.GetName(shopItemTableNo);
            _tier.text = FENNODEXUtil.GetTierName(tier);

            // The tier's integer value minus one is passed as the order index, so a tier with
            // value 3 asks for order 2.
            int boosterPackTableNo = QUADABEX.TableShopItem.GetTierLinkByOrder(shopItemTableNo, (int)tier - 1);
            _packContainInfo.SetData(boosterPackTableNo);
        }
    }
}
