// Plain stand-in of the Unity engine: Social and UnityEngine.SocialPlatforms (sign-in answers at once with a local user).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        public static IAchievement CreateAchievement() => new Achievement();

        /// <summary>
        /// This only logs and calls back true, whereas Unity hands the score to the active social
        /// platform.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social.ReportScore " + board + " " + score);
            callback(true);
        }

        public static void ShowAchievementsUI() => Debug.Log("Social.ShowAchievementsUI");
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { set; }
        double percentCompleted { set; }
        void ReportProgress(Action<bool> callback);
    }

    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    internal class LocalUser : ILocalUser
    {
        public string id => "local-user";
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    internal class Achievement : IAchievement
    {
        public string id { get; set; }
        public double percentCompleted { get; set; }

        public void ReportProgress(Action<bool> callback)
        {
            Debug.Log("Social.ReportProgress " + id + " " + percentCompleted);
            callback(true);
        }
    }
}
