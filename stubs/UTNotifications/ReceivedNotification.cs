// Stand-in of the UTNotifications plugin: a notification the player tapped.
using System.Collections.Generic;

namespace UTNotifications
{
    public class ReceivedNotification
    {
        public IDictionary<string, string> userData;
    }
}
