// Stand-in of the Google Play Games plugin (a sign-in service): it activates, but hands out no server auth code,
// which the game reads as "no code" and stops the account link there. Sign-in itself goes through Social.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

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
            return "";
        }

        public void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback)
        {
            callback("");
        }
    }
}
