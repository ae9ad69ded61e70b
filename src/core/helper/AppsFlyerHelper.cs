/*
 * Sends attribution events for login, in-app purchases and watched reward videos to the AppsFlyer
 * SDK, but only once the user is flagged as tracked and the game config has AppsFlyer enabled.
 * Until both hold, calls go to a no-op implementation and the helper listens to User.Changed,
 * switching to real tracking the first time a change satisfies both flags. The public Track
 * methods all forward to the shared _tracking field, so Init must run before any of them.
 */
using System.Collections.Generic;
using core.unityAds;
using drataVio.models;
using UnityEngine;
using Application = UnityEngine.Application;

namespace core.helper
{
    public static class AppsFlyerHelper
    {
        readonly static string AppsFlyer_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
        readonly static string AppsFlyer_DEV_KEY_IOS = "YOUR_APPSFLYER_DEV_KEY_IOS";
        readonly static string AppsFlyer_APP_ID = "YOUR_APP_ID";
	    readonly static string AppsFlyer_ANDROID_PACKAGE = "YOUR_ANDROID_PACKAGE_NAME";
        
        /// <summary>
        /// Holds either Tracking or DummyTracking; it stays null until Init runs, so Track calls
        /// made earlier fail.
        /// </summary>
        static IAppsFlyerTracking _tracking;
        
        public static void Init(User user)
        {
            if (user.appsFlyerTracked && Models.con.game.appsFlyerEnabled)
            {
                StartTracking(user);
            }
            else
            {
                // Re-checked on every user change; the handler unsubscribes itself once tracking
                // starts.
                User.Changed += OnUserChanged;
                _tracking = new DummyTracking();
            }           
        }

        static void OnUserChanged()
        {
            if (!Models.user.appsFlyerTracked || !Models.con.game.appsFlyerEnabled)
                return;
            
            StartTracking(Models.user);
            // Removed after starting so later user changes do not configure the SDK again.
            User.Changed -= OnUserChanged;
        }

        static void StartTracking(User user)
        {
            _tracking = new Tracking();

            AppsFlyer.setAppsFlyerKey (AppsFlyer_DEV_KEY);
            AppsFlyer.setAppID(AppsFlyer_ANDROID_PACKAGE);
            AppsFlyer.init (AppsFlyer_DEV_KEY);
            AppsFlyer.loadConversionData ("AppsFlyerHelper");

            // Reports the login at once, so tracking that starts mid-session still records one.
            TrackLogin(user.partnerID);
        }
        
        public static void TrackLogin(int partnerSource)
        {
            _tracking.TrackLogin(partnerSource);
        }

        public static void TrackIAP(string contentID, float revenue, string currency)
        {
            _tracking.TrackIAP(contentID, revenue, currency);
        }

        public static void TrackVideoWatched(VideoReward.Type rewardType)
        {
            _tracking.TrackVideoWatched(rewardType);
        }

        public static void didReceiveConversionData(string conversionData) { }
        public static void didReceiveConversionDataWithError(string error) { }
        public static void onAppOpenAttribution(string validateResult) { }
        public static void onAppOpenAttributionFailure(string error) { }
    }
    
    class Tracking : IAppsFlyerTracking {
        public Tracking() { }

        public void TrackLogin(int partnerSource)
        {
            // "D" formats the partner ID as plain decimal digits, e.g. 42 becomes "42".
            var eventValue = new Dictionary<string, string>
            {
                {"af_partnerID", partnerSource.ToString("D")},
            };
            AppsFlyer.trackRichEvent("af_login", eventValue);
            AppsFlyer.trackAppLaunch();
        }

        public void TrackIAP(string contentID, float revenue, string currency)
        {
            var eventValue = new Dictionary<string, string>
            {
                {"af_content_id", contentID},
                {"af_revenue", revenue.ToString("F2")},
                {"af_currency", currency},
            };

            AppsFlyer.trackRichEvent("af_purchase", eventValue);
        }

        public void TrackVideoWatched(VideoReward.Type rewardType)
        {
            var eventValue = new Dictionary<string, string>
            {
                {"af_rewardType", rewardType.ToString()}
            };

            AppsFlyer.trackRichEvent("af_VideoWatched", eventValue);
        }
    }

    /// <summary>
    /// Accepts every call and discards it, so callers need no null or opt-in checks while tracking
    /// is off.
    /// </summary>
    class DummyTracking : IAppsFlyerTracking {
        public DummyTracking() { }

        public void TrackLogin(int partnerSource) { }

        public void TrackIAP(string contentID, float revenue, string currency) { }

        public void TrackVideoWatched(VideoReward.Type rewardType) { }
    }
}
