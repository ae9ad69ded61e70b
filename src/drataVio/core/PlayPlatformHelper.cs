/*
 * Sets up Google Play Games as Unity's social platform and links the signed-in player to the
 * game's server account. GetPlayPlatform configures and activates PlayGamesPlatform on first use
 * and caches a GooglePlay instance. Connect authenticates the player if not already signed in. A
 * successful sign-in triggers auto-linking unless it was turned off for that local user id in
 * DataStore. Linking asks the server for the account status. Depending on the answer, it registers
 * the account, migrates it after a yes/no dialog, or reports the achievements and rankings the
 * server returns. Server auth codes come from sign-in the first time and are requested fresh after
 * that.
 */
using System.Collections.Generic;
using drataVio.core.actions;
using drataVio.models;
using RSG;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using prefabs;

namespace drataVio.core {
    public static class PlayPlatformHelper {
        /// <summary>
        /// A server-side achievement given as an id and a completion percent, converted into
        /// Unity's IAchievement for reporting.
        /// </summary>
        public class PlayPlatformAchievement {

            public string id;
            public double percentCompleted;

            public IAchievement ToSocialAchievement() {
                var socialAchievement = Social.CreateAchievement();
                socialAchievement.id = id;
                socialAchievement.percentCompleted = percentCompleted;
                return socialAchievement;
            }
        }


        static PlayPlatform instance;

        public static PlayPlatform GetPlayPlatform() {
            // Configuration and activation happen only on the first call; later calls return the
            // cached platform.
            if (instance == null) {
                // The sign-in config asks for a server auth code, which the first
                // RequestServerAuthToken call then reads.
                var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
                    .RequestServerAuthCode(false)
                    .Build();
                PlayGamesPlatform.InitializeInstance(config);
                PlayGamesPlatform.Activate();

                instance = new GooglePlay();
            }
            return instance;
        }

        public static void Connect() {
            var platform = GetPlayPlatform();
            // An already authenticated player is not authenticated again.
            if (platform == null || platform.IsConnected()) {
                return;
            }

            platform.Connect();
        }

        public abstract class PlayPlatform {
            public abstract void Connect();

            public abstract void LinkAccount();

            protected void AutoLinkAccount() {
                // The opt-out flag is stored per social user id, so turning auto-link off for one
                // account leaves others unaffected. DisableAutoLinkForCurrentAccount sets the
                // flag, and EnableAutoLinkForCurrentAccount deletes the key.
                if (DataStore.GetInt("disableAutoLink." + Social.localUser.id) == 0) {
                    LinkAccount();
                }
            }

            public virtual bool IsConnected() {
                return Social.localUser.authenticated;
            }

            public virtual void ReportAchievements(PlayPlatformAchievement[] achievements) {
                foreach (var achievement in achievements) {
                    // Each achievement is reported on its own, and the success result is ignored.
                    achievement.ToSocialAchievement().ReportProgress(success => {});
                }
            }

            public virtual void ReportRankings(Dictionary<string, long> rankings) {
                foreach (var ranking in rankings) {
                    // Each dictionary key is used as the leaderboard id and its value as the
                    // score.
                    Social.ReportScore(ranking.Value, ranking.Key, success => {});
                }
            }

            public static void ShowAchievements() {
                Social.ShowAchievementsUI();
            }

            public static void DisableAutoLinkForCurrentAccount() {
                DataStore.SetInt("disableAutoLink." + Social.localUser.id, 1);
            }

            public static void EnableAutoLinkForCurrentAccount() {
                DataStore.DeleteKey("disableAutoLink." + Social.localUser.id);
            }
        }

        private class GooglePlay : PlayPlatform {
            public override void Connect() {
                Social.localUser.Authenticate(OnUserAuthenticate);
            }

            void OnUserAuthenticate(bool success) {
                if (success) {
                    AutoLinkAccount();
                }
            }

            /// <summary>
            /// This static flag is shared by every GooglePlay instance, so only the first request
            /// in the process reuses the sign-in code.
            /// </summary>
            static bool _firstServerAuthCall = true;
            static IPromise<string> RequestServerAuthToken()
            {
                // The first call returns the code obtained at sign-in. Later calls ask Play Games
                // for a new one, because an OAuth server auth code can be exchanged only once.
                if (_firstServerAuthCall)
                {
                    _firstServerAuthCall = false;
                    return Promise<string>.Resolved(PlayGamesPlatform.Instance.GetServerAuthCode());
                }
                else
                {
                    var promise = new Promise<string>();
                    PlayGamesPlatform.Instance.GetAnotherServerAuthCode(true, promise.Resolve);
                    return promise;
                }
            }

            public override void LinkAccount() {
                var checkPlayGoogleAction = new CheckGooglePlayConnection(Social.localUser.id);
                checkPlayGoogleAction.Run(result => {
                    // On "migration" the player gets a code and is migrated, and on
                    // "notregistered" the account is registered. "otherAccount" does nothing. Any
                    // other status counts as linked, and the server's achievements and rankings
                    // are reported.
                    if (result.accountStatus == "migration") {
                        RequestServerAuthToken().Then(serverAuthCode => {
							// An empty or null code drops the step silently; no retry is made.
							if(!string.IsNullOrEmpty(serverAuthCode)) {
                                MigrateAccount(serverAuthCode);
                            }
						}).Done();
                    } else if (result.accountStatus == "notregistered") {
                        RequestServerAuthToken().Then(serverAuthCode => {
							if(!string.IsNullOrEmpty(serverAuthCode)) {
                                RegisterAccount(serverAuthCode);
                            }
						}).Done();
                    } else if (result.accountStatus == "otherAccount") {
                    } else {
                        if (result.achievements != null) {
                            ReportAchievements(result.achievements);
                        }

                        if (result.rankings != null) {
                            ReportRankings(result.rankings);
                        }
                    }
                });
            }

            /// <summary>
            /// Sends the player id and auth code to the server. The answer may still be
            /// "migration", which then needs a fresh code, since this one was just used.
            /// </summary>
            void RegisterAccount(string serverAuthCode) {
                var addGooglePlaysCredentialsAction = new AddCredentialsGooglePlay(
                    Social.localUser.id,
                    serverAuthCode
                );

                addGooglePlaysCredentialsAction.Run(result => {
                    if (result.accountStatus == "otherAccount") {
                    } else if (result.accountStatus == "migration") {
                        RequestServerAuthToken().Then(newServerAuthCode => {
							if(!string.IsNullOrEmpty(newServerAuthCode)) {
                                MigrateAccount(newServerAuthCode);
							}
						}).Done();
                    } else {
                        if (result.achievements != null) {
                            ReportAchievements(result.achievements);
                        }

                        if (result.rankings != null) {
                            ReportRankings(result.rankings);
                        }
                    }
                });
            }

            void MigrateAccount(string serverAuthCode) {
                // Migration runs only if the player confirms. No action is supplied for the other
                // choices, so declining leaves the account unlinked until the next link attempt.
                Dialog.YesNo(
                    Models.i18n.Get("googlePlayMigrationTitle"),
                    Models.i18n.Get("googlePlayMigrationText"),
                    () => {
                        var migrateAction = new AddDeviceWithGooglePlay(Social.localUser.id, serverAuthCode);
                        migrateAction.Run(result => {
                            if (result.achievements != null) {
                                ReportAchievements(result.achievements);
                            }

                            if (result.rankings != null) {
                                ReportRankings(result.rankings);
                            }
                        });
                    },
                    null,
                    null
                );
            }
        }
    }
}
