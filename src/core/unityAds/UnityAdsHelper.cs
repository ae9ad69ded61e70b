/*
 * Wraps rewarded-video playback from Unity Ads in a promise. Init starts the SDK, IsAvailable
 * checks readiness, and ShowAd keeps its pending promise in a shared static field. That field
 * being non-null is what marks an ad as playing. ShowAd races a readiness poll against a timeout.
 * If the SDK becomes ready first, the rewarded placement is shown and OnAdFinished settles the
 * promise; if the timeout wins, the promise is rejected. In both paths the field is cleared before
 * the promise is settled.
 */
using System;
using drataVio;
using drataVio.models;
using RSG;
using UnityEngine.Advertisements;

namespace core.unityAds
{
    public static class UnityAdsHelper
    {
        private const string GAME_ID = "UNITY_ADS_GAME_ID";
        private const float ADS_TIMEOUT = 10;

        private const string REWARDED_PLACEMENT_ID = "rewardedVideo";

        private static Promise<ShowResult> _showAdPromise;

        public static void Init()
        {
            // Initialization is skipped on platforms without ad support and when no game id is
            // configured.
            if (Advertisement.isSupported && !string.IsNullOrEmpty(GAME_ID))
            {
                Advertisement.Initialize(GAME_ID, false);
            }
        }

        public static bool IsSupported()
        {
            return Advertisement.isSupported;
        }

        public static bool IsAvailable()
        {
            // Returns false while a show is pending, so callers that check first never reach the
            // throw in ShowAd.
            return Advertisement.isSupported && Advertisement.IsReady(REWARDED_PLACEMENT_ID) && !IsAdPlaying();
        }

        public static bool IsAdPlaying()
        {
            return _showAdPromise != null;
        }

        public static IPromise<ShowResult> ShowAd()
        {
            // A second concurrent call throws synchronously instead of returning a rejected
            // promise.
            if (_showAdPromise != null)
            {
                throw new Exception("ad is already running");
            }

            if (!Advertisement.isInitialized)
            {
                return Promise<ShowResult>.Rejected(new Exception("unity isn't initialized"));
            }

            _showAdPromise = new Promise<ShowResult>();

            IPromise timeoutTimerPromise = App.promiseTimer.WaitFor(ADS_TIMEOUT);
            // Uses the parameterless IsReady, so this poll waits for any placement rather than
            // only the rewarded one.
            IPromise readyTimerPromise = App.promiseTimer.WaitUntil(a => Advertisement.IsReady());
            Promise readyPromise = new Promise();
            // Forwards into a plain Promise so that its state can be read once the race has
            // settled.
            readyTimerPromise.Then(readyPromise.Resolve, readyPromise.Reject).Done();

            Promise.Race(timeoutTimerPromise, readyPromise).Then(() =>
            {
                // The race resolves on whichever promise finishes first, and the state of
                // readyPromise tells which one won.
                if (readyPromise.CurState == PromiseState.Resolved)
                {
                    App.promiseTimer.Cancel(timeoutTimerPromise);

                    Advertisement.Show(REWARDED_PLACEMENT_ID,
                        new ShowOptions
                        {
                            gamerSid = Models.user.userID.ToString(),
                            resultCallback = OnAdFinished
                        });
                }
                else
                {
                    App.promiseTimer.Cancel(readyTimerPromise);
                    // The field is cleared before rejecting, so rejection handlers can start a new
                    // ad without hitting the "already running" throw.
                    Promise<ShowResult> showAdPromise = _showAdPromise;
                    _showAdPromise = null;
                    showAdPromise.Reject(new PromiseCancelledException("unity ads timeout"));
                }
            }).Done();

            return _showAdPromise;
        }

        private static void OnAdFinished(ShowResult result)
        {
            // Skipped resolves rather than rejects, so downstream handlers must check the result
            // value themselves.
            Promise<ShowResult> showAdPromise = _showAdPromise;
            _showAdPromise = null;
            switch (result)
            {
                case ShowResult.Failed:
                    showAdPromise.Reject(new PromiseCancelledException("unity ads failed to display ad"));
                    break;
                case ShowResult.Skipped:
                    showAdPromise.Resolve(result);
                    break;
                case ShowResult.Finished:
                    showAdPromise.Resolve(result);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("result", result, null);
            }
        }
    }
}
