// Stand-in of Firebase Dynamic Links (no network): the host hands in a link that was opened.
using System;

namespace Firebase.DynamicLinks
{
    public static class DynamicLinks
    {
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;

        // Host side: the app was opened through the dynamic link url.
        public static void ReceiveLink(string url)
        {
            if (DynamicLinkReceived != null)
            {
                DynamicLinkReceived(null, new ReceivedDynamicLinkEventArgs(new ReceivedDynamicLink(new Uri(url))));
            }
        }
    }
}
