// Stand-in of the Android store referrer plugin (no store): answers the referrer the host set on InstallReferrer.
using RSG;

namespace Plugins.Android
{
    public static class SealGooglePlayReferrer
    {
        public static IPromise<string> GetReferrer(IPromiseTimer timer)
        {
            return Promise<string>.Resolved(InstallReferrer.installReferrer);
        }
    }
}
