// Stand-in of the Android install referrer plugin (no store): a first install is the first run that finds no
// marker file in Application.persistentDataPath; the referrer is the one the host sets.
using System.IO;
using RSG;
using UnityEngine;

namespace Plugins.Android
{
    public class InstallReferrer
    {
        public enum Status
        {
            Requesting,
            Connected
        }

        public class Referrer
        {
            public Status GetStatus()
            {
                return Status.Connected;
            }

            public string GetInstallReferrer()
            {
                return installReferrer;
            }
        }

        // Host side: the referrer the store handed to this install.
        public static string installReferrer = "";

        public static IPromise<bool> IsFirstInstall(IPromiseTimer timer)
        {
            var marker = Path.Combine(Application.persistentDataPath, "installed");
            var firstInstall = !File.Exists(marker);
            if (firstInstall)
            {
                File.WriteAllText(marker, "");
            }
            return Promise<bool>.Resolved(firstInstall);
        }
    }
}
