using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene;
using UnityEngine;
using Xunit;

namespace tests
{
    public class GameStartTests
    {
        [Fact]
        public void StartsAgainstTheServerAndAdoptsThePlayer()
        {
            TestGame.Start();

            Assert.Equal("Player", Models.user.name);
            Assert.False(App.instance.sceneController.loadingScreen.gameObject.activeSelf);
            Assert.True(GameController.instance.town.IsActive());
        }

        // The start announces the daily reward and the unread battle reports, and tells the server they were seen.
        [Fact]
        public void TheStartShowsItsFeedbackAndMarksTheBattlesRead()
        {
            TestGame.Start();
            Assert.True(App.instance.feedback.panel.activeSelf);
            Assert.Equal("Your daily reward is ready.", App.instance.feedback.text.text);

            bool answered = false;
            new GetDevices().Run(r => answered = true);
            TestGame.RunUntil(() => answered);
            Assert.Equal(0, Models.user.numUnreadBattles);
        }

        // Put aside, the app closes its socket; back, the next request opens it again and is answered.
        [Fact]
        public void PauseClosesTheSocketAndTheNextRequestReopensIt()
        {
            TestGame.Start();

            Host.Pause(true);
            TestGame.RunUntil(() => !SocketConnection.IsOpen());
            Host.Pause(false);
            bool answered = false;
            new GetDevices().Run(r => answered = true);
            TestGame.RunUntil(() => answered);

            Assert.True(SocketConnection.IsOpen());
        }
    }
}
