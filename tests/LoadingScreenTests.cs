using drataVio;
using Xunit;

namespace tests
{
    public class LoadingScreenTests
    {
        // The bar creeps on while the real progress stands still, follows the real progress when it jumps,
        // and stops at 99 % until the screen is hidden.
        [Fact]
        public void ProgressCreepsFollowsAndStopsShortOfFull()
        {
            TestGame.Start();
            LoadingScreen screen = App.instance.sceneController.loadingScreen;
            screen.Show();
            Assert.True(screen.gameObject.activeSelf);
            Assert.Equal(0f.ToString("P0"), screen.txtProgress.text);

            TestGame.Frames(1);
            float crept = screen.loadingImage.fillAmount;
            Assert.InRange(crept, 0.01f, 0.1f);

            screen.SetProgress(0.5f);
            TestGame.Frames(1);
            Assert.InRange(screen.loadingImage.fillAmount, 0.5f, 0.6f);

            screen.SetProgress(1f);
            TestGame.Frames(1);
            Assert.Equal(0.99f, screen.loadingImage.fillAmount);
            Assert.Equal(0.99f.ToString("P0"), screen.txtProgress.text);

            screen.Hide();
            Assert.False(screen.gameObject.activeSelf);
        }
    }
}
