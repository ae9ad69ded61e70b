/*
 * Feeds outside inputs to their handlers and checks the result. Deep links, dynamic links and the
 * store referrer must appear as sent actions in the text a Printed collects while in scope. Push
 * registration must appear as a setDevicePush action, and notification clicks must open the window
 * or map view named by their "open" key. Referrer runs a handler with Application.platform set to
 * Android and the given install referrer, then sets both back.
 */
using System.Collections.Generic;
using Deeplinks;
using drataVio.core.actions;
using Firebase.DynamicLinks;
using Plugins.Android;
using prefabs;
using prefabs.battleReports;
using prefabs.profile;
using prefabs.shop;
using scene;
using UnityEngine;
using UTNotifications;
using Xunit;

namespace tests
{
    // What reaches the game from outside: deep links, the store's install referrer and push notifications.
    public class IncomingLinkTests
    {
        [Fact]
        public void DeepLinkAndDynamicLinkAreHandedToTheServer()
        {
            TestGame.Start();
            using (var printed = new Printed())
            {
                Deeplink.Receive("game://invite/42");
                DynamicLinks.ReceiveLink("https://game.page.link/abc");
                // Only the dynamic link's text is waited for. The deep link was received first, so
                // its receiveDeepLink action is checked once that wait ends.
                TestGame.RunUntil(() => printed.Has("https://game.page.link/abc\"}"));

                Assert.Contains("action receiveDeepLink {\"url\":\"game://invite/42\"}", printed.text);
            }
        }

        [Fact]
        public void StoreReferrerOnAndroidIsHandedToTheServer()
        {
            TestGame.Start();
            using (var printed = new Printed())
            {
                // The plain handler reports firstInstall and installReferrerApi as false, where
                // the experimental one below reports both as true.
                Referrer("utm_source=ads", () => StoreReferrerHelper.HandleReferrer());
                TestGame.RunUntil(() => printed.Has("action receiveStoreReferrer"));

                Assert.Contains("{\"referrer\":\"utm_source=ads\",\"firstInstall\":false,\"installReferrerApi\":false}", printed.text);
            }
        }

        [Theory]
        [InlineData("utm_source=ads", "action receiveStoreReferrer {\"referrer\":\"utm_source=ads\",\"firstInstall\":true,\"installReferrerApi\":true}")]
        [InlineData("Error: service unavailable", "Warning: Error: service unavailable")]
        [InlineData("", null)]
        public void ReferrerApiSendsOnlyAReferrerThatIsNoError(string referrer, string expected)
        {
            TestGame.Start();
            using (var printed = new Printed())
            {
                Referrer(referrer, () =>
                {
                    // Frames run inside the callback, so the handler gets frames while the
                    // platform and referrer are still set.
                    StoreReferrerHelper.HandleExperimentalReferrer(true);
                    TestGame.Frames(3);
                });
                // answers come in order: a referrer sent above comes before this one
                new GetDevices().Run();
                TestGame.RunUntil(() => printed.Has("GetDevices' took"));

                // A plain referrer is sent. Text starting with "Error" is only logged as a
                // warning. An empty referrer sends nothing, and no text is checked for it. In the
                // last two cases no receiveStoreReferrer appears.
                Assert.Equal(expected == null || expected.StartsWith("Warning"), !printed.Has("receiveStoreReferrer"));
                if (expected != null)
                {
                    Assert.Contains(expected, printed.text);
                }
            }
        }

        private static void Referrer(string referrer, System.Action handle)
        {
            RuntimePlatform platform = Application.platform;
            Application.platform = RuntimePlatform.Android;
            InstallReferrer.installReferrer = referrer;
            handle();
            Application.platform = platform;
            InstallReferrer.installReferrer = "";
        }

        [Fact]
        public void PushRegistrationReachesTheServerAndAClickOpensTheProfile()
        {
            TestGame.Start();
            using (var printed = new Printed())
            {
                Manager.Instance.SendRegistrationId("FCM", "reg-1");
                TestGame.RunUntil(() => printed.Has("action setDevicePush {\"providerName\":\"FCM\",\"registrationId\":\"reg-1\"}"));
            }

            // The click comes after the Printed block, and the profile window is checked at once,
            // with no wait, holding userID 42 parsed from the string.
            Manager.Instance.ClickNotification(new Dictionary<string, string> { { "open", "profile" }, { "userID", "42" } });

            Assert.True(Fullscreen.IsVisible());
            Assert.Equal(42, UiBuilder.FullscreenWindow<ProfilePageController>().userID);
            Fullscreen.Hide();
        }

        private static void Click(string open)
        {
            // Every click made through here carries wareType money, which is why the outpost
            // window below is titled Money depot.
            Manager.Instance.ClickNotification(new Dictionary<string, string> { { "open", open }, { "wareType", "money" } });
        }

        // The coin shop, the battle reports and the outposts of the notification's ware type.
        [Fact]
        public void NotificationClicksOpenTheirWindows()
        {
            TestGame.Start();

            Click("payment");
            var shop = UiBuilder.FullscreenWindow<Shop>();
            // payment opens the shop on its first page, with the second page hidden.
            Assert.True(shop.gameObject.activeSelf && shop.pages[0].gameObject.activeSelf);
            Assert.False(shop.pages[1].gameObject.activeSelf);
            Click("battleReports");
            Assert.True(UiBuilder.FullscreenWindow<BattleReportsPageController>().gameObject.activeSelf);
            Click("outpost");
            Assert.Equal("Money depot", UiBuilder.FullscreenWindow<OutpostsPageController>().title.text);
            Fullscreen.Hide();
        }

        [Fact]
        public void AGroupWarClickShowsTheGroupWarRegionOnTheMap()
        {
            TestGame.Start();
            var game = GameController.instance;

            Click("groupWar");

            Assert.True(game.map.IsActive());
            // The map's camera is moved to the group war region's position; ToggleMap then returns
            // to the town view.
            Assert.Equal(game.map.groupWarRegion.position, game.map.cameraController.transform.localPosition);
            game.ToggleMap();
            Assert.True(game.town.IsActive());
        }

        [Theory]
        [InlineData("profile", null, "Error: expected userID within notification userData")]
        [InlineData("profile", "abc", "Error: couldn't parse userID = abc")]
        [InlineData("outpost", null, "Error: expected wareType within notification userData")]
        public void NotificationWithoutItsTargetIsLoggedAndOpensNothing(string open, string userID, string error)
        {
            TestGame.Start();
            // Three cases are covered: profile without userID, profile with a userID that is not a
            // number, and outpost without wareType. Each logs its error and leaves no fullscreen
            // window open.
            var userData = new Dictionary<string, string> { { "open", open } };
            if (userID != null)
            {
                userData.Add("userID", userID);
            }
            using (var printed = new Printed())
            {
                Manager.Instance.ClickNotification(userData);

                Assert.Contains(error, printed.text);
            }
            Assert.False(Fullscreen.IsVisible());
        }
    }
}
