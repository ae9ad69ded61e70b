// Stand-in of the UTNotifications plugin (no push service): the host hands in a push registration or a notification click.
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class Manager
    {
        public delegate void OnSendRegistrationIdHandler(string providerName, string registrationId);

        public delegate void OnNotificationClickedHandler(ReceivedNotification notification);

        private static readonly Manager instance = new Manager();

        public static Manager Instance
        {
            get { return instance; }
        }

        public event OnSendRegistrationIdHandler OnSendRegistrationId;

        public event OnNotificationClickedHandler OnNotificationClicked;

        public bool Initialize()
        {
            Debug.Log("UTNotifications.Manager.Initialize");
            return true;
        }

        // Host side: the push provider registered this device.
        public void SendRegistrationId(string providerName, string registrationId)
        {
            if (OnSendRegistrationId != null)
            {
                OnSendRegistrationId(providerName, registrationId);
            }
        }

        // Host side: the player tapped a notification carrying userData.
        public void ClickNotification(IDictionary<string, string> userData)
        {
            if (OnNotificationClicked != null)
            {
                OnNotificationClicked(new ReceivedNotification { userData = userData });
            }
        }
    }
}
