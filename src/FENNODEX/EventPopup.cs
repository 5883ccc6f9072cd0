/*
 * Lists the events that are currently open and shows the details of one of them. SetDataAndUI runs
 * on each open: it gets the open events from storage, sorts them by their increase value, and
 * shows a placeholder when none are open. Otherwise it fills a pool of button items, hides the
 * unused ones and selects the first. SelectEventItem highlights one item and, by the event's UI
 * type, shows and fills one of two detail panels while hiding the other.
 */
using UnityEngine;
using QUADABEX;
using System.Collections.Generic;
using System;

namespace FENNODEX {
	public class EventPopup : PopupBase {
        /// <summary>
        /// Pooled list entry that pairs a created button with the event it currently shows and its
        /// highlight object and name label.
        /// </summary>
        private class EventQuestItem {
            public EventData eventQuest;
            public UIButton button;
            public GameObject selectObj;
            public UILabel name;
        }

        private enum Parts {
            EventList = 1,
            /// <summary>
            /// Parts indices; the detail parent's children hold the two detail panels at the
            /// DetailParts indices.
            /// </summary>
            NotOpenedEventObj = 2,
            EventDetailParent = 10,
        }
        private enum DetailParts {
			QuestSeven = 1,
            AchievementOne = 2,
        }
        private enum EventItemParts {
            SelectObj = 1,
            MenuName = 2,
        }

        private readonly string EVENT_QUEST_BUTTON_PREFAB = "SimpleInfo/EventQuestButton";
        private readonly Color32 EVENT_ITEM_NAME_SELECTED_COLOR = new Color32( 226, 133, 0, 255 );
        private readonly Color32 EVENT_ITEM_NAME_NOT_SELECTED_COLOR = new Color32( 8, 62, 137, 255 );

        List<EventQuestItem> _eventItemList = new List<EventQuestItem>( );
        UIGrid _eventListGrid;
        GameObject _notOpenedEventObj;
        GameObject _eventDetailParent;
        EventPopupDetailAchievementOne _eventTypeAchievementOne;
        EventPopupDetailQuestSeven _eventTypeQuestSeven;

        protected override void OnInitialize() {
            _eventListGrid = parts[(int)Parts.EventList].GetComponentInChildren<UIGrid>();
            _notOpenedEventObj = parts[(int)Parts.NotOpenedEventObj];
            _eventDetailParent = parts[(int)Parts.EventDetailParent];

            var childList = TREE.GetChildList<GameObject>(_eventDetailParent);
            _eventTypeAchievementOne = childList[(int)DetailParts.AchievementOne].GetComponent<EventPopupDetailAchievementOne>();
            _eventTypeQuestSeven = childList[(int)DetailParts.QuestSeven].GetComponent<EventPopupDetailQuestSeven>();
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true) {
            base.OpenPopup( isIndependent, isFadeDirecting, isScaleDirecitng );
            SetDataAndUI( );
        }

        private void SetDataAndUI() {
            var openedEvent = GSingleton<StorageEvent>.instance.GetOpenedEventQuestList();
            // Events are ordered by increase ascending, so item 0 is the event with the lowest
            // increase.
            openedEvent.Sort( (a, b) => { return a.increase.CompareTo(b.increase); } );
            // With no open events, only the placeholder object is shown and no item is selected.
            if(openedEvent.Count <= 0) {
                _eventListGrid.gameObject.SetActive( false );
                _eventDetailParent.SetActive( false );
                _notOpenedEventObj.SetActive( true );
                return;
			} else {
                _eventListGrid.gameObject.SetActive( true );
                _eventDetailParent.SetActive( true );
                _notOpenedEventObj.SetActive( false );
            }

            EventQuestItem item = null;
            GameObject eventItemObj = null;
            EventDelegate selectItemDelegate = null;
            int continueIndex = 0;
            for(int i = 0; i < openedEvent.Count; ++i) {
				// New buttons are created only when there are more events than pooled items; each
				// gets a click delegate carrying its index i, which later reaches SelectEventItem.
				if(i >= _eventItemList.Count) {
                    item = new EventQuestItem();
					eventItemObj = ResourceLoader.CreatePrefab(EVENT_QUEST_BUTTON_PREFAB, _eventListGrid.transform);
                    item.button = eventItemObj.GetComponent<UIButton>();
                    selectItemDelegate = UI.MakeEventDelegate(this, "SelectEventItem", i);
                    EventDelegate.Add(item.button.onClick, selectItemDelegate);
                    _eventItemList.Add(item);
                } else {
                    item = _eventItemList[i];
                    eventItemObj = item.button.gameObject;
                }
                eventItemObj.SetActive(true);

                // Child references are looked up again on every refresh, for reused items as well
                // as new ones.
                var childList = TREE.GetChildList<GameObject>(eventItemObj);
                item.eventQuest = openedEvent[i];
				item.selectObj = childList[(int)EventItemParts.SelectObj];
				item.name = childList[(int)EventItemParts.MenuName].GetComponent<UILabel>();
				item.name.text = TableEventQuest.GetEventTitleName(item.eventQuest.increase);

                // After the loop continueIndex equals the event count; items from there to the end
                // of the pool are hidden.
                ++continueIndex;
			}

            for(int i = continueIndex; i < _eventItemList.Count; ++i) {
                _eventItemList[i].button.gameObject.SetActive( false );
            }
            _eventListGrid.Reposition();

			// Refreshing always resets the selection to the first event.
			SelectEventItem(0); // 제일 첫 번째 아이템을 선택시킨다.
     }

        private void SelectEventItem(int order) {
            // Every pooled item, hidden ones included, gets its highlight turned on only when its
            // index equals order, and its name effect color set to match.
            for(int i = 0; i < _eventItemList.Count; ++i) {
                _eventItemList[i].selectObj.SetActive( i == order );
				_eventItemList[i].name.effectColor = (i == order) ? EVENT_ITEM_NAME_SELECTED_COLOR : EVENT_ITEM_NAME_NOT_SELECTED_COLOR;
            }

            // Only AchievementOne and QuestSeven are handled; for any other UI type neither panel
            // changes.
            switch (TableEventQuest.GetEventUIType( _eventItemList[ order ].eventQuest.increase )) {
                case EventUIType.AchievementOne:
                    _eventTypeAchievementOne.gameObject.SetActive( true );
                    _eventTypeQuestSeven.gameObject.SetActive( false );

                    _eventTypeAchievementOne.SetData( _eventItemList[ order ].eventQuest );
                    break;
                case EventUIType.QuestSeven:
                    _eventTypeAchievementOne.gameObject.SetActive( false );
                    _eventTypeQuestSeven.gameObject.SetActive( true );

                    _eventTypeQuestSeven.SetData( _eventItemList[ order ].eventQuest );
                    break;
            }
        }

        public override void ClosePopup() {
            base.ClosePopup( );
        }
	}
}
