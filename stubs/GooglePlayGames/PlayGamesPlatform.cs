// Stand-in of the Google Play Games plugin (a sign-in service): it activates and hands out a new server auth code
// on each call, with no real sign-in behind it. Sign-in itself goes through Social.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

        private int _codes;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Debug.Log("PlayGamesPlatform.InitializeInstance");
        }

        public static PlayGamesPlatform Activate()
        {
            Instance = new PlayGamesPlatform();
            return Instance;
        }

        public string GetServerAuthCode()
        {
            _codes++;
            return "server-auth-code-" + _codes;
        }

        public void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback)
        {
            callback(GetServerAuthCode());
        }
    }
}
