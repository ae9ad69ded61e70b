using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using drataVio;
using UnityEngine;

namespace example
{
    // Plays the engine's part: host settings, the start scene, then frames in real time (about 60 a second)
    // until Application.Quit or Ctrl-C. The Debug lines are printed by the engine stand-in.
    public static class Program
    {
        public static void Main()
        {
            var stop = false;
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop = true;
            };
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-example");
            Scenes.BuildApp();
            App.readyPromise.Then(() => UnityEngine.Debug.Log("app ready")).Done();
            var clock = Stopwatch.StartNew();
            var last = 0.0;
            while (!stop && !Host.quitRequested)
            {
                var now = clock.Elapsed.TotalSeconds;
                Host.RunFrame((float)(now - last));
                last = now;
                Thread.Sleep(16);
            }
        }
    }
}
