using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using drataVio;
using gameServer;
using RSG;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    // The game as the example starts it, once per test run: the server stand-in in-process on a free loopback
    // port, GAME_SERVER_URL pointed at it, the example's scenes, frames until App.readyPromise resolves.
    // Tests never call Host.Reset: they add their own objects next to the running game.
    public static class TestGame
    {
        public static GameServer server;
        public static App app;

        public static void Start()
        {
            if (app != null)
            {
                return;
            }
            // The frame loop runs on one of the test runner's pool threads and blocks it; enough others are kept
            // for the socket's and the server's work.
            ThreadPool.SetMinThreads(8, 8);
            Application.persistentDataPath = Directory.CreateTempSubdirectory("game-tests").FullName;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = GameServer.Start("127.0.0.1", port, Path.Combine(AppContext.BaseDirectory, "state.json"));
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
            app = example.Scenes.BuildApp();
            RunUntil(() => App.readyPromise.CurState == PromiseState.Resolved);
        }

        // Runs frames of 0.1 s, giving the socket's thread time between them, until done; fails after 'seconds' of real time.
        public static void RunUntil(Func<bool> done, double seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!done())
            {
                Assert.True(DateTime.UtcNow < end, "timed out waiting");
                Host.RunFrame(0.1f);
                Thread.Sleep(5);
            }
        }

        public static void Frames(int count, float deltaTime = 0.1f)
        {
            for (int i = 0; i < count; i++)
            {
                Host.RunFrame(deltaTime);
            }
        }
    }
}
