using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    // Starts the game as the player would: scene 0, then frames until the game quits or for the
    // seconds given on the command line (`dotnet run --project start -- 10`).
    public static class Program
    {
        public static void Main(string[] args)
        {
            double seconds = args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : double.PositiveInfinity;
            Scenes.Register();
            SceneManager.LoadScene(0);
            PlayerLoop.Run(seconds);
        }
    }
}
