using core.unityAds;

namespace core.helper
{
    /// <summary>
    /// Where AppsFlyerHelper sends its events: AppsFlyer itself, or nowhere.
    /// </summary>
    interface IAppsFlyerTracking
    {
        void TrackLogin(int partnerSource);

        void TrackIAP(string contentID, float revenue, string currency);

        void TrackVideoWatched(VideoReward.Type rewardType);
    }
}
