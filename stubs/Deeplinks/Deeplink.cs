// Stand-in of the deep link plugin: the host hands in a link that opened the app.
using System;

namespace Deeplinks
{
    public static class Deeplink
    {
        public static event Action<string> Received;

        // Host side: the app was opened through the deep link.
        public static void Receive(string deepLink)
        {
            if (Received != null)
            {
                Received(deepLink);
            }
        }
    }
}
