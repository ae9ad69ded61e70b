/*
 * Feeds links from Firebase Dynamic Links and the Deeplink plugin into ReceiveDeepLink, deferring
 * each one until App.readyPromise resolves so links arriving during startup run once the app is
 * ready; the Firebase handler is attached only after FirebaseHelper.Use() resolves.
 */
using Deeplinks;
using Firebase.DynamicLinks;
using drataVio.core.actions;
using UnityEngine.Events;

namespace drataVio.core
{
    public static class DeepLinkHelper
    {
        public static void Init () {
            FirebaseHelper.Use().Then(() => DynamicLinks.DynamicLinkReceived += OnDynamicLinkReceived).Done();
            Deeplink.Received += OnDeeplinkOnReceived;
        }
        
        static void OnDynamicLinkReceived(object sender, ReceivedDynamicLinkEventArgs e)
        {
            App.readyPromise.Then(() => {
                new ReceiveDeepLink(e.ReceivedDynamicLink.Url.OriginalString).Run();
            }).Done();
        }
        
        static void OnDeeplinkOnReceived (string deepLink)
        {
            App.readyPromise.Then(() => {
                new ReceiveDeepLink(deepLink).Run();
            }).Done();
        }
    }
}
