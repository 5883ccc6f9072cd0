/*
 * After the base popup UI is set, calls SetAllCompletObjectDeactive on the quest target whose
 * progress quest is complete.
 */
using UnityEngine;

namespace FENNODEX{
public class EventPopupDetailAchievementOne : EventPopupDetailBase {

	protected override void SetUI() {
		base.SetUI();

		if(currentEventQuestTarget!=null &&
			currentEventQuestTarget.progressQuestData.isComplete ){
				currentEventQuestTarget.SetAllCompletObjectDeactive();
		}
	}
}
}
