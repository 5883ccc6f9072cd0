using QUADABEX;
using Xunit;

namespace Game.Tests
{
    public class TableSingletonTests
    {
        // Start-up clears every table after the bundles load, so the next read builds each table anew.
        [Fact]
        public void ClearAllTableSingletonGivesFreshTables()
        {
            StringTableLoader before = StringTableLoader.instance;
            before.ChangeLocalizeNation(LocalizingNations.ENG);

            TableSingletonManager.ClearAllTableSingleton();

            Assert.NotSame(before, StringTableLoader.instance);
            Assert.Equal(LocalizingNations.KOR, StringTableLoader.instance.localizing);
        }
    }
}
