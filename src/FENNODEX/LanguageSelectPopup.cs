/*
 * Lists the languages that settings allow, one row per entry in the setting-language table, and
 * reports the tapped language's number to a callback. Because OpenPopup clears the callback,
 * SetLanguageSelectAction must be called after opening.
 */
namespace FENNODEX
{
    using System;
    using System.Collections.Generic;
    using QUADABEX;

    public class LanguageSelectPopup : PopupListViewerBase
    {
        private Action<int> _languageSelectAction;

        private List<LanguageSimpleInfoData> _languageSimpleInfoDataList = new List<LanguageSimpleInfoData>();

        protected override void OnInitialize()
        {
            base.OnInitialize();

            var tableManager = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            var nation = LocalizingNations.NONE;
            LanguageSimpleInfoData data = null;
            // Row order follows the table's list; each row carries the nation's enum value and its
            // localized display name.
            for (int i = 0; i < tableManager.settingAbleLocalizingNationsList.Count; i++)
            {
                nation = tableManager.settingAbleLocalizingNationsList[i];
                data = new LanguageSimpleInfoData((int)nation, FENNODEXUtil.GetLocalizeNationName(nation));
                _languageSimpleInfoDataList.Add(data);
            }

            // Rows sit 65 units apart vertically, and a tap on any row runs
            // LanguageSimpleInfoClickAction.
            SetSimpleInfoGap(65, LineUpType.Vertical);
            SetSimpleInfoFunc(LanguageSimpleInfoClickAction);
            SetDataListWithRefresh(ResponsePacketType.LanguageSimpleInfo, _languageSimpleInfoDataList);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
            // Clearing here drops a callback left from an earlier opening.
            _languageSelectAction = null;
            Refresh();
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        public void SetLanguageSelectAction(Action<int> action)
        {
            _languageSelectAction = action;
        }

        private void LanguageSimpleInfoClickAction()
        {
            // The popup closes before the callback runs; the tapped row is then read from
            // LanguageSimpleInfo.current.
            ClosePopup();
            var languageSimpleInfo = LanguageSimpleInfo.current;
            if (_languageSelectAction != null)
            {
                _languageSelectAction.Invoke(languageSimpleInfo.language);
            }
        }
    }
}
