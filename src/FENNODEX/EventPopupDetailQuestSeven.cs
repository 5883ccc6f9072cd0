using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// 포인트 / 보상 ui
    /// </summary>
    public class EventPopupDetailQuestSeven : EventPopupDetailBase
    {
    }
}
