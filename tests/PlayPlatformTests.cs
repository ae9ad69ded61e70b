/*
 * Checks play-platform sign-in after the game start. Connect links the account through
 * checkGooglePlayConnection and reports achievements and the rank score. A device moved to another
 * player's account is moved back once the user answers Yes. An account that opted out is never
 * checked. The lines captured by Printed are the evidence, and each wait ends on the score report
 * or on a later answer.
 */
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using UnityEngine;
using Xunit;

namespace tests
{
    public class PlayPlatformTests
    {
        [Fact]
        public void TheStartLinksTheAccountAndSignInReportsItsAchievementsAndRankings()
        {
            TestGame.Start();

            using (var printed = new Printed())
            {
                PlayPlatformHelper.GetPlayPlatform().Connect();
                // The rank score is the report being waited for, and the lines checked below are
                // expected by the time it appears.
                TestGame.RunUntil(() => printed.Has("Social.ReportScore rank 1200"));

                Assert.Contains("action checkGooglePlayConnection {\"playerId\":\"local-user\"}", printed.text);
                Assert.Contains("Social.ReportProgress firstUpgrade 100", printed.text);
                // Linking here goes through the check alone; no credentials are added.
                Assert.DoesNotContain("addCredentialsGooglePlay", printed.text);
            }
        }

        [Fact]
        public void SignInWithAPlayerOfAnotherAccountMovesTheDeviceThereOnYes()
        {
            TestGame.Start();
            // the device moves to another player's account; the signed-in player stays with this one
            new AddDeviceWithGooglePlay("other-player", "code").Run();

            using (var printed = new Printed())
            {
                PlayPlatformHelper.GetPlayPlatform().Connect();
                TestGame.RunUntil(() => App.instance.dialog.gameObject.activeSelf);
                Assert.Equal("Google Play account", App.instance.dialog.titleText.text);
                // Yes moves the device back
                App.instance.dialog.yesButton.onClick.Invoke();

                TestGame.RunUntil(() => printed.Has("Social.ReportScore rank 1200"));

                // The move-back request carries local-user as playerId and a server auth code with
                // the shown prefix.
                Assert.Contains("action addDeviceWithGooglePlay {\"playerId\":\"local-user\",\"serverAuthCode\":\"server-auth-code-", printed.text);
            }
        }

        [Fact]
        public void SignInDoesNotLinkAnAccountThatOptedOut()
        {
            TestGame.Start();
            // Switched back on in finally, so later tests link as usual.
            PlayPlatformHelper.PlayPlatform.DisableAutoLinkForCurrentAccount();
            try
            {
                using (var printed = new Printed())
                {
                    PlayPlatformHelper.GetPlayPlatform().Connect();
                    // answers come in order: a link check would come before this one
                    new GetDevices().Run();
                    // Waits for the GetDevices timing line, which comes after any answer to an
                    // earlier link check.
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
