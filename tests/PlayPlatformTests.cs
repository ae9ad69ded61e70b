using drataVio.core;
using drataVio.core.actions;
using UnityEngine;
using Xunit;

namespace tests
{
    public class PlayPlatformTests
    {
        [Fact]
        public void SignInOfALinkedAccountReportsItsAchievementsAndRankings()
        {
            TestGame.Start();
            // the account was linked with Google Play on an earlier run
            new AddCredentialsGooglePlay(Social.localUser.id, "code").Run();

            using (var printed = new Printed())
            {
                PlayPlatformHelper.GetPlayPlatform().Connect();
                TestGame.RunUntil(() => printed.Has("Social.ReportScore rank 1200"));

                Assert.Contains("action checkGooglePlayConnection {\"playerId\":\"local-user\"}", printed.text);
                Assert.Contains("Social.ReportProgress firstUpgrade 100", printed.text);
            }
        }

        [Fact]
        public void SignInDoesNotLinkAnAccountThatOptedOut()
        {
            TestGame.Start();
            PlayPlatformHelper.PlayPlatform.DisableAutoLinkForCurrentAccount();
            try
            {
                using (var printed = new Printed())
                {
                    PlayPlatformHelper.GetPlayPlatform().Connect();
                    // answers come in order: a link check would come before this one
                    new GetDevices().Run();
                    TestGame.RunUntil(() => printed.Has("GetDevices' took"));

                    Assert.DoesNotContain("checkGooglePlayConnection", printed.text);
                }
            }
            finally
            {
                PlayPlatformHelper.PlayPlatform.EnableAutoLinkForCurrentAccount();
            }
        }
    }
}
