/*
 * Checks the modal Window and the stack of the Fullscreen. The first test builds a Window around a
 * NoticePage and wires a Close button to OnCloseClick. It checks the title, that the switcher
 * toggle hides while the window shows, and that closing hides window and page and shows the toggle
 * again. The second test stacks EnterPin over VerifyEmail and steps back through them one at a
 * time.
 */
using drataVio.sharedUI;
using prefabs;
using scene;
using UnityEngine;
using Xunit;

namespace tests
{
    // A page for the modal Window: the project holds no Page of its own.
    public class NoticePage : Page
    {
        public override string GetTitle()
        {
            // The window shows this string as its title.
            return "Notice";
        }
    }

    public class WindowTests
    {
        [Fact]
        public void ShowsAPageWithItsTitleAndTheCloseButtonHidesIt()
        {
            TestGame.Start();
            var toggle = GameController.instance.switcher.toggle;
            var scene = UiBuilder.Instance<Window>();
            var window = UiBuilder.Window(ScenePart.Inactive<NoticePage>("Notice"));
            var close = ScenePart.Add<UnityEngine.UI.Button>(window.gameObject, "Close");
            close.onClick.AddListener(window.OnCloseClick);
            try
            {
                Window.Show<NoticePage>();
                var page = UiBuilder.Find<NoticePage>(window.content);
                Assert.True(page.gameObject.activeSelf);
                Assert.Equal("Notice", window.titleText.text);
                // While the window is open, the switcher toggle is hidden.
                Assert.False(toggle.activeSelf);

                close.onClick.Invoke();

                Assert.False(window.gameObject.activeSelf);
                Assert.False(page.gameObject.activeSelf);
                Assert.True(toggle.activeSelf);
            }
            finally
            {
                UiBuilder.Restore<Window>(scene);
                Object.Destroy(window.gameObject);
            }
        }

        [Fact]
        public void FullscreenBackReturnsToTheWindowItWasOpenedOver()
        {
            TestGame.Start();

            Fullscreen.Show<VerifyEmail>();
            Fullscreen.Show<EnterPin>();
            var fullscreen = (Fullscreen)UiBuilder.Instance<Fullscreen>();
            var verify = UiBuilder.Find<VerifyEmail>(fullscreen.content);
            // The page underneath is hidden while EnterPin is on top.
            Assert.False(verify.gameObject.activeSelf);
            // The back key leaves a window that must be answered open.
            Host.PressKey(KeyCode.Escape);
            TestGame.Frames(1);
            // After the key, EnterPin is still shown.
            Assert.True(UiBuilder.Find<EnterPin>(fullscreen.content).gameObject.activeSelf);

            Fullscreen.Back();
            // Back reveals the page it was opened over and hides EnterPin.
            Assert.True(verify.gameObject.activeSelf);
            Assert.False(UiBuilder.Find<EnterPin>(fullscreen.content).gameObject.activeSelf);

            Fullscreen.Back();
            // Back on the last page closes the fullscreen itself.
            Assert.False(Fullscreen.IsVisible());
            Assert.False(fullscreen.gameObject.activeSelf);
        }
    }
}
