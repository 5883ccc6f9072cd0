// Stand-in for the game's servers: one Kestrel host on 127.0.0.1 listening on every HTTP port the client
// fixes (and the ports this program hands out), sharing one in-memory store. Each part registers itself
// from its own file through a `public static void Register()` (routes, listeners) found here by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;

namespace Servers
{
    public static class StandIn
    {
        static readonly object s_gate = new object();
        static readonly List<Action> s_onStop = new List<Action>();
        static WebApplication s_app;

        // Idempotent: a test fixture and Program.Main both call it.
        public static void Start()
        {
            lock (s_gate)
            {
                if (s_app != null) return;
                Http.Clear();
                UserRoutes.GetUserParts.Clear();
                foreach (MethodInfo register in typeof(StandIn).Assembly.GetTypes()
                    .Select(t => t.GetMethod("Register", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes))
                    .Where(m => m != null))
                    register.Invoke(null, null);

                WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
                builder.Logging.ClearProviders();
                builder.WebHost.ConfigureKestrel(k =>
                {
                    foreach (int port in Http.Ports) k.Listen(IPAddress.Loopback, port);
                });
                WebApplication app = builder.Build();
                app.UseWebSockets();
                app.Run(Http.Dispatch);
                app.StartAsync().GetAwaiter().GetResult();
                s_app = app;
            }
        }

        public static void Stop()
        {
            lock (s_gate)
            {
                if (s_app == null) return;
                s_app.StopAsync().GetAwaiter().GetResult();
                s_app.DisposeAsync().AsTask().GetAwaiter().GetResult();
                s_app = null;
                foreach (Action a in s_onStop) a();
                s_onStop.Clear();
            }
        }

        // Until Ctrl+C or SIGTERM (the host's console lifetime catches both).
        public static void WaitForShutdown() => s_app?.Lifetime.ApplicationStopping.WaitHandle.WaitOne();

        // A part with its own listener (e.g. the PvP TCP server) closes it here.
        public static void OnStop(Action a) { lock (s_gate) s_onStop.Add(a); }
    }
}
