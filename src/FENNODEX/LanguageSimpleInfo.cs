/*
 * Two list entries, one for picking a language and one for picking a location. Each data class
 * carries an id and display text. Each entry shows its text on a background whose sprite switches
 * between a selected and a normal image. The language entry works out selection itself by
 * comparing against the string table's current localization, while the location entry relies on an
 * isSelected flag set on its data.
 */
namespace FENNODEX
{
    using System;
    using UnityEngine;
    using QUADABEX;
    
    public class LanguageSimpleInfoData : DataStructBase
    {
        public int language { get; private set; }
        public string displayText { get; private set; }

        public LanguageSimpleInfoData(int language_, string displayText_)
        {
            language = language_;
            displayText = displayText_;
        }
    }


    public class LanguageSimpleInfo : QUADABEX.SimpleInfoBase
    {
        private enum Parts
        {
            kLanguageName = 1,
        }

        /// <summary>
        /// Sprite names for the background; LocationSimpleInfo uses the same pair.
        /// </summary>
        private const string SELECTED_IMAGE = "btn_5";
        private const string NORMAL_IMAGE = "btn_6";

        private UISprite _backgroundSprite = null;
        private UILabel _languageNameLabel = null;
        private LanguageSimpleInfoData _languageSimpleInfoData = null;

        public static LanguageSimpleInfo current { get { return _current as LanguageSimpleInfo; } }
        public int language { get { return _languageSimpleInfoData.language; } }


        protected override void OnInitialize()
        {
            // The background sprite comes from the base class's background object, not from a
            // numbered part.
            _backgroundSprite = _background.GetComponent<UISprite>();
            _languageNameLabel = GetPart<UILabel>((System.Enum)Parts.kLanguageName);
        }

        protected override void OnSetSimpleInfo(QUADABEX.DataStructBase data)
        {
            _languageSimpleInfoData = data as LanguageSimpleInfoData;

            // Selected when the string table loader's current localizing value, cast to int,
            // equals this entry's language number.
            bool isSame = ((int)TableSingleton<QUADABEX.StringTableLoader>.instance.localizing == _languageSimpleInfoData.language);
            _backgroundSprite.spriteName = isSame ? SELECTED_IMAGE : NORMAL_IMAGE;
            _languageNameLabel.text = _languageSimpleInfoData.displayText;
        }

        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            base.SetSimpleInfoFuncUnit(func);
        }
    }


    public class LocationSimpleInfoData : DataStructBase
    {
        public int tableNo = 0;
        public string locationName = string.Empty;
        /// <summary>
        /// The constructor does not set this, so it stays false unless the code that builds the
        /// entry sets it before the data is shown.
        /// </summary>
        public bool isSelected = false;

        public LocationSimpleInfoData(QUADABEX.TableCounntyCodeStringData countryStringData)
        {
            tableNo = countryStringData.no;
            locationName = countryStringData.locationString;
        }
    }


    public class LocationSimpleInfo : QUADABEX.SimpleInfoBase
    {
        private enum Parts
        {
            kLocationName = 1,
        }

        private const string SELECTED_IMAGE = "btn_5";
        private const string NORMAL_IMAGE = "btn_6";

        private UISprite _backgroundSprite = null;
        private UILabel _locationNameLabel = null;
        private LocationSimpleInfoData _locationSimpleInfoData = null;

        public static LocationSimpleInfo current { get { return _current as LocationSimpleInfo; } }
        public int countryTableNo { get { return _locationSimpleInfoData.tableNo; } }


        protected override void OnInitialize()
        {
            _backgroundSprite = _background.GetComponent<UISprite>();
            _locationNameLabel = GetPart<UILabel>((System.Enum)Parts.kLocationName);
        }

        protected override void OnSetSimpleInfo(QUADABEX.DataStructBase data)
        {
            _locationSimpleInfoData = data as LocationSimpleInfoData;
            // The flag is read only here, so a change to it shows only when OnSetSimpleInfo is
            // called again.
            _backgroundSprite.spriteName = _locationSimpleInfoData.isSelected ? SELECTED_IMAGE : NORMAL_IMAGE;
            _locationNameLabel.text = _locationSimpleInfoData.locationName;
        }

        public override void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            base.SetSimpleInfoFuncUnit(func);
        }
    }
}
