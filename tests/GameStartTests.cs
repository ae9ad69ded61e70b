using drataVio;
using drataVio.models;
using scene;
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
    }
}
