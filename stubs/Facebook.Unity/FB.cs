// Stand-in of the Facebook SDK (no network): initialisation succeeds, sign-in is declined, app events are logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private class LoginResult : ILoginResult
        {
            public AccessToken AccessToken { get; private set; }
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            // Init completes synchronously here, and onInitComplete runs before Init returns; in
            // the Facebook SDK, initialisation is asynchronous and the callback comes later.
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        // There is no Facebook account here: the login ends without a token, as a cancelled one.
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Debug.Log("FB.LogInWithReadPermissions " + string.Join(", ", permissions) + ": declined by the stand-in");
            callback(new LoginResult());
        }

        public static void LogOut()
        {
            Debug.Log("FB.LogOut");
        }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
            Debug.Log("FB.LogPurchase " + logPurchase + " " + currency + " " + Format(parameters));
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            Debug.Log("FB.LogAppEvent " + logEvent + " " + valueToSum + " " + Format(parameters));
        }

        // No network: the query is logged and never answered.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Debug.Log("FB.API " + method + " " + query + ": not sent by the stand-in");
        }

        private static string Format(Dictionary<string, object> parameters)
        {
            return parameters == null ? "{}" : "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        }
    }
}
