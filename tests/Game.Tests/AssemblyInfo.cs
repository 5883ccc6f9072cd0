extern alias servers;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in, the tables and the storages are process-wide, as in the game, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    static class TestRun
    {
        // Prefs and replays of a test run go to a folder of its own, not the user's; the notice hosts the code
        // names go to the stand-in servers.
        [ModuleInitializer]
        internal static void UseOwnDataPath()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
            Environment.SetEnvironmentVariable("UNITY_WEB_HOSTS", "maintenance.example=127.0.0.1:" + servers::Servers.Http.Notices
                + ",review-state.example=127.0.0.1:" + servers::Servers.Http.Notices);
        }
    }
}
