// Plain stand-in of the Unity engine's ad service (UnityEngine.Advertisements): every ad is watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        /// <summary>
        /// gameId and testMode are ignored and initialization completes at once, unlike Unity's
        /// asynchronous initialization.
        /// </summary>
        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady() => isInitialized;

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options) => Host.tickers.Add(() =>
        {
            options.resultCallback(ShowResult.Finished);
            return true;
        });
    }

    public class ShowOptions
    {
        public string gamerSid { get; set; }
        public Action<ShowResult> resultCallback { get; set; }
    }

    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
