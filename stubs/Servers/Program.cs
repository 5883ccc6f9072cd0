// Stand-in for the game's servers: starts every part on 127.0.0.1 and runs until stopped (Ctrl+C).
using System;

namespace Servers
{
    public static class Program
    {
        public static void Main()
        {
            StandIn.Start();
            Console.WriteLine("Stand-in servers on 127.0.0.1: login " + Http.Login + ", billing " + Http.Billing + ", game " + Http.Game
                + ", replay " + Http.Replay + ", coupon " + Http.Coupon + ", asset download " + Http.Assets
                + ", message " + Http.Message + ", matchmaking " + Http.Matchmaking + ", PvP " + PvpServer.Port
                + ", maintenance and review notices " + Http.Notices + ". Ctrl+C stops.");
            StandIn.WaitForShutdown();
            StandIn.Stop();
        }
    }
}
