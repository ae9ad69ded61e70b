/*
 * Checks that server events and user-model changes reach the analytics calls by capturing
 * everything printed while they fire and searching that text for the expected call lines. Every
 * test starts the test game first. Fire sends events through ServerEventStore, and UserChanged
 * sends the user model through ChangeEventSource<User>, each inside one Printed scope. The
 * AppsFlyer test changes the shared game config flag and sets it back, because Models is state
 * shared by every test.
 */
using drataVio.core.serverEvent;
using drataVio.models;
using Xunit;

namespace tests
{
    public class TrackingTests
    {
        // The events of an answer, fired as the game fires them when the action has ended.
        private static string Fire(params AServerEvent[] events)
        {
            using (var printed = new Printed())
            {
                ServerEventStore.Add(events);
                ServerEventStore.Fire();
                // The text is read inside the using block, before the capture is disposed.
                return printed.text;
            }
        }

        [Fact]
        public void RankUpFromTheServerIsLoggedToFirebaseAndFacebook()
        {
            TestGame.Start();

            string printed = Fire(new RankUpEvent { newRank = 4 });

            Assert.Contains("FirebaseAnalytics.LogEvent level_up {level=4}", printed);
            // The double space in the expected Facebook line is part of the printed format, so the
            // check must keep it.
            Assert.Contains("FB.LogAppEvent fb_mobile_level_achieved  {fb_level=4}", printed);
        }

        [Theory]
        [InlineData(0, 500, true)]
        [InlineData(500, 900, false)]
        public void OnlyTheFirstPaymentIsAFirstPurchaseAndEveryOneSetsTheTotal(int previous, int paid, bool first)
        {
            TestGame.Start();

            // With 0 paid before, the 500 payment counts as a first purchase; with 500 paid
            // before, the 900 payment does not, yet both set paidCent to the new total.
            string printed = Fire(new PaidCentEvent { previousPaidCent = previous, paidCent = paid });

            Assert.Equal(first, printed.Contains("First_InApp_Purchase"));
            Assert.Contains("SetUserProperty paidCent=" + paid, printed);
        }

        [Theory]
        [InlineData(2, true)]
        [InlineData(3, false)]
        public void OnlyMainLevelTwoIsLogged(int level, bool logged)
        {
            TestGame.Start();

            // Only level 2 prints Main_Level_2; level 3 prints nothing with that name.
            Assert.Equal(logged, Fire(new MainLevelEvent { level = level }).Contains("Main_Level_2"));
        }

        [Fact]
        public void AppsFlyerStartsOnlyOnceTheUserAndTheGameAllowIt()
        {
            TestGame.Start();
            // The game flag is saved here and put back after both captures, so later tests see its
            // starting value.
            bool enabled = Models.con.game.appsFlyerEnabled;
            Models.con.game.appsFlyerEnabled = false;
            Models.user.appsFlyerTracked = true;
            string userOnly = UserChanged();
            Models.con.game.appsFlyerEnabled = true;
            string both = UserChanged();
            Models.con.game.appsFlyerEnabled = enabled;

            Assert.DoesNotContain("AppsFlyer.init", userOnly);
            Assert.Contains("AppsFlyer.trackRichEvent af_login {af_partnerID=0}", both);
            Assert.Contains("AppsFlyer.trackAppLaunch", both);
        }

        // The user model changes as when an answer brings it.
        private static string UserChanged()
        {
            using (var printed = new Printed())
            {
                // Registering the update comes before firing it, as when an answer brings a new
                // user.
                ChangeEventSource<User>.MaybeUpdate(Models.user);
                ChangeEventSource<User>.FireIfUpdated();
                return printed.text;
            }
        }
    }
}
