// Stand-in for the game's main server (port 8184), the replay part the record room uses: watching a replay
// (quest/replay/view) counts toward the user's quests that ask for watched replays (table 601 questTargetType 9,
// QUADABEX.QuestTargetType.Replay), each complete once its step's questCount (table 602) is reached. Replays
// themselves stay on the client (StorageReplay).
using System.Linq;

namespace Servers
{
    public static class ReplayRoutes
    {
        const int ReplayTarget = 9;

        public static void Register() => Http.Add(Http.Game, "quest/replay/view", View);

        static object View(Req req)
        {
            foreach (Quest q in req.User.Quests.Where(q => !q.IsComplete && Tables.Int(Tables.Rows(601).FirstOrDefault(r => Tables.Int(r, "no") == q.TableNo), "questTargetType") == ReplayTarget))
            {
                q.Count++;
                q.IsComplete = q.Count >= Tables.Int(Tables.Rows(602).FirstOrDefault(r => Tables.Int(r, "no") == q.DetailTableNo), "questCount", 1);
            }
            return new { quests = req.User.Quests.Select(UserRoutes.QuestJson).ToList() };
        }
    }
}
