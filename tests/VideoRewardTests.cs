/*
 * Drives the rewarded-video flow through the real shop UI and checks the availability rules of
 * VideoReward. The coin test taps the first AdsCoin tile and runs frames until the claim has
 * landed. It then checks the printed claim and analytics lines and the new coin and token counts.
 * The other tests set payer status, tokens or running boosts on the shared models. Most put them
 * back in finally blocks, so later tests see the starting values.
 */
using System;
using core.unityAds;
using drataVio.models;
using prefabs;
using prefabs.shop;
using prefabs.shop.item;
using scene.ui;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class VideoRewardTests
    {
        [Fact]
        public void CoinTileTapPlaysTheVideoAndTheClaimAddsTheCoins()
        {
            TestGame.Start();
            UiController.overlay.ShowCoinShop();
            var tile = UiBuilder.FullscreenWindow<Shop>().GetComponentsInChildren<AdsCoin>()[0];
            var button = ScenePart.Get<Button>(tile, "button");
            // Refreshing first makes the tile reflect the current availability before its
            // visibility is asserted.
            tile.Refresh();
            Assert.True(tile.gameObject.activeSelf);
            int coins = Models.user.coin;
            int tokens = Models.user.rewardedVideoToken;

            using (var printed = new Printed())
            {
                button.onClick.Invoke();
                // Right after the tap, while the video is pending, the coin reward already reports
                // itself unavailable.
                Assert.False(VideoReward.IsAvailable(VideoReward.Type.Coin));
                // Both conditions are awaited: the coins changing shows the claim arrived, and the
                // button turning interactive again shows the tile has reset.
                TestGame.RunUntil(() => Models.user.coin != coins && button.interactable);

                Assert.Contains("action claimVideoRewardCoin", printed.text);
                Assert.Contains("FB.LogAppEvent rewarded_ad_view  {fb_content_type=Coin}", printed.text);
                Assert.Contains("FirebaseAnalytics.LogEvent Rewarded_Ad_View", printed.text);
            }
            // One claim adds 5 coins and uses up exactly one token.
            Assert.Equal(coins + 5, Models.user.coin);
            Assert.Equal(tokens - 1, Models.user.rewardedVideoToken);
            Assert.Equal("5 Coins", ScenePart.Get<Text>(tile, "amount").text);
            // The shop is hidden so the next test starts without a fullscreen open.
            Fullscreen.Hide();
        }

        [Fact]
        public void BoostTilesShowOneHourAndHideWhileTheirBoostRuns()
        {
            TestGame.Start();
            Fullscreen.Show<Shop>(s => s.ShowPage("boosts"));
            var shop = UiBuilder.FullscreenWindow<Shop>();
            var rank = shop.GetComponentsInChildren<AdsRankBoost>()[0];
            var sales = shop.GetComponentsInChildren<AdsSalesBoost>()[0];
            // Boost tiles show their one-hour length in the two-unit time format, prefixed with a
            // plus.
            Assert.Equal("+ 01h 00m", ScenePart.Get<Text>(rank, "duration").text);
            Assert.Equal("Sales boost", ScenePart.Get<Text>(sales, "header").text);
            var running = Models.user.durationItems;
            // Only the rank boost runs, ending an hour from now, so only the rank tile should
            // hide.
            Models.user.durationItems = new System.Collections.Generic.Dictionary<string, DateTime>
            {
                { "rankBoost", DateTime.UtcNow.AddHours(1) }
            };
            try
            {
                rank.Refresh();
                sales.Refresh();
                Assert.False(rank.gameObject.activeSelf);
                Assert.True(sales.gameObject.activeSelf);
            }
            finally
            {
                Models.user.durationItems = running;
                // Refresh hid the rank tile, so it is shown again along with restoring the
                // durations.
                rank.gameObject.SetActive(true);
                Fullscreen.Hide();
            }
        }

        [Theory]
        [InlineData(false, 3, VideoReward.Type.Coin, true)]
        [InlineData(true, 3, VideoReward.Type.Coin, false)]
        [InlineData(true, 3, VideoReward.Type.RankBoost, true)]
        [InlineData(false, 0, VideoReward.Type.SalesBoost, false)]
        public void VideoIsOfferedToNonPayersForCoinsAndOnlyWhileTokensRemain(bool payer, int tokens, VideoReward.Type type, bool available)
        {
            TestGame.Start();
            bool wasPayer = Models.payment.aPayer;
            int hadTokens = Models.user.rewardedVideoToken;
            Models.payment.aPayer = payer;
            Models.user.rewardedVideoToken = tokens;
            try
            {
                // A non-payer with tokens gets the coin video, and a payer does not. A payer still
                // gets the rank-boost video. With zero tokens no video is offered at all.
                Assert.Equal(available, VideoReward.IsAvailable(type));
            }
            finally
            {
                Models.payment.aPayer = wasPayer;
                Models.user.rewardedVideoToken = hadTokens;
            }
        }

        [Theory]
        [InlineData(61, true)]
        [InlineData(60, false)]
        public void VideoToShortenATimerNeedsMoreThanAMinuteLeft(double remaining, bool available)
        {
            TestGame.Start();
            int hadTokens = Models.user.rewardedVideoToken;
            // One token is given so that only the remaining time decides availability.
            Models.user.rewardedVideoToken = 1;
            // 61 seconds left offers the video, while exactly 60 does not.
            Assert.Equal(available, VideoReward.IsAvailableInTime(VideoReward.Type.Construction, remaining));
            Models.user.rewardedVideoToken = hadTokens;
        }
    }
}
