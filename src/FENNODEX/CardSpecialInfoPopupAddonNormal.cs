/*
 * Concrete list section that creates each list item from a prefab under the grid; its two
 * overrides only call the base behaviour.
 */
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
	public class CardSpecialInfoPopupAddonNormal : CardSpecialInfoPopupAddonBase
    {
        private const string SPECIAL_LIST_ITEM_PATH = "ListItem/SpecialListItemNormal";

        public CardSpecialInfoPopupAddonNormal() : base()
        {
        }

        protected override SpecialListItemBase CreateSpecialListItem()
        {
            // The prefab is parented to the grid so that Reposition in the base class lays it out.
            GameObject slotInfoItemObject = ResourceLoader.CreatePrefab(SPECIAL_LIST_ITEM_PATH, scrollListGrid.transform, false);
            SpecialListItemBase specialListInfo = slotInfoItemObject.GetComponent<SpecialListItemBase>();
            return specialListInfo;
        }

        protected override void SetSpecialListItem()
        {
            base.SetSpecialListItem();
        }

        protected override void SlotClickEvent()
        {
            base.SlotClickEvent();
        }
    }
}
