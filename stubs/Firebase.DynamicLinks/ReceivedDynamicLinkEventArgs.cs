// Stand-in of Firebase Dynamic Links: the arguments of DynamicLinkReceived.
using System;

namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLinkEventArgs : EventArgs
    {
        internal ReceivedDynamicLinkEventArgs(ReceivedDynamicLink link)
        {
            ReceivedDynamicLink = link;
        }

        public ReceivedDynamicLink ReceivedDynamicLink { get; private set; }
    }
}
