using System;
using drataVio.core;
using drataVio.models;
using drataVio.sharedUI;
using Newtonsoft.Json;
using prefabs;
using scene;
using Xunit;
using Town = drataVio.models.types.Town;

namespace tests
{
    public class UserAndTownChangeTests
    {
        // An account that must verify its e-mail gets that window; one without a name gets the name window,
        // with the PIN entry over it when a PIN is set.
        [Fact]
        public void AccountsThatNeedSomethingGetTheirWindow()
        {
            TestGame.Start();
            User original = Models.user;
            try
            {
                AdoptUser(original, u => u.needsVerification = true);
                Assert.Single(GameController.instance.GetComponentsInChildren<VerifyEmail>());
                Fullscreen.Hide();

                AdoptUser(original, u => { u.name = ""; u.hasActivePin = true; });
                Assert.Single(GameController.instance.GetComponentsInChildren<EnterPin>());
                Assert.Empty(GameController.instance.GetComponentsInChildren<NameOrLogin>());
                Fullscreen.Back();
                Assert.Single(GameController.instance.GetComponentsInChildren<NameOrLogin>());
            }
            finally
            {
                Fullscreen.Hide();
                AdoptUser(original, u => { });
            }
        }

        // Only a change from no reward to a reward adds the message; repeated updates add nothing.
        [Fact]
        public void TheDailyRewardIsAnnouncedWhenItBecomesAvailable()
        {
            TestGame.Start();
            User original = Models.user;
            DialogFeedbackTests.Swapped(feedback =>
            {
                try
                {
                    AdoptUser(original, u => u.dailyReward.available = false);
                    AdoptUser(original, u => u.dailyReward.available = true);
                    AdoptUser(original, u => u.dailyReward.available = true);
                    Feedback.Show();
                    Assert.Equal("Your daily reward is ready.", feedback.text.text);
                    Feedback.Next();
                    Assert.False(feedback.panel.activeSelf);
                }
                finally
                {
                    AdoptUser(original, u => { });
                }
            });
        }

        // A town change shows the first due tutorial step; once shown, the next change doesn't show it again.
        [Fact]
        public void ATownChangeShowsTheDueTutorialStepOnce()
        {
            TestGame.Start();
            int old = DataStore.GetInt("tutorial.training");
            DataStore.SetInt("tutorial.training", 0);
            DialogFeedbackTests.Swapped(feedback =>
            {
                try
                {
                    AdoptTown();
                    Assert.Equal("Train units at the training grounds.", feedback.text.text);
                    while (feedback.panel.activeSelf)
                    {
                        Feedback.Next();
                    }
                    AdoptTown();
                    Assert.False(feedback.panel.activeSelf);
                }
                finally
                {
                    DataStore.SetInt("tutorial.training", old);
                }
            });
        }

        // A copy of the user, changed, as the server sends it along with an answer.
        internal static void AdoptUser(User from, Action<User> change)
        {
            var user = JsonConvert.DeserializeObject<User>(JsonConvert.SerializeObject(from));
            change(user);
            new Response { models = new Response.ModelSet { user = user } }.Adopt();
        }

        private static void AdoptTown()
        {
            var town = JsonConvert.DeserializeObject<Town>(JsonConvert.SerializeObject(Models.town));
            new Response { models = new Response.ModelSet { town = town } }.Adopt();
        }
    }
}
