/*
 * Holds the current localization language, which is KOR until ChangeLocalizeNation sets another;
 * localizing reads it back.
 */
namespace QUADABEX
{
    class StringTableLoader : TableSingleton<StringTableLoader>
    {
        //Default localize language.
        private LocalizingNations _curNation = LocalizingNations.KOR;

        public LocalizingNations localizing {get { return this._curNation; } }

        public void ChangeLocalizeNation(LocalizingNations nation)
        {
            this._curNation = nation;
        }
    }
}
