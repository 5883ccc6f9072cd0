// Stand-in for the two files a release build reads before log-in from fixed addresses of the client's own,
// https://maintenance.example/maintenance_<language>.json and https://review-state.example/publish/review.txt,
// served on Http.Notices, where the engine stand-in's UNITY_WEB_HOSTS setting sends both hosts. Where the real
// server would decide, the plainest choice the client accepts: no maintenance (a window that ended at the
// epoch, startDate = endDate = "0", with no title or mention) and no version in review ("0", which no client
// version equals).
using System;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using QUADABEX;

namespace Servers
{
    public static class NoticeRoutes
    {
        public static void Register()
        {
            string noMaintenance = JsonSerializer.Serialize(new { startDate = "0", endDate = "0", title = "", mention = "" });
            foreach (LocalizingNations language in Enum.GetValues(typeof(LocalizingNations)))
                Http.AddRaw(Http.Notices, "maintenance_" + language + ".json", ctx => Serve(ctx, "application/json", noMaintenance));
            Http.AddRaw(Http.Notices, "publish/review.txt", ctx => Serve(ctx, "text/plain", "0"));
        }

        static async Task Serve(HttpContext ctx, string contentType, string text)
        {
            ctx.Response.ContentType = contentType;
            await ctx.Response.Body.WriteAsync(Encoding.UTF8.GetBytes(text));
        }
    }
}
