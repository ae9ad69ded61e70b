using System;
using core.unityAds;
using drataVio.models;
using prefabs;
using prefabs.shop.item;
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
            var tile = ScenePart.Inactive<AdsCoin>("AdsCoin");
            var button = ScenePart.Child<Button>(tile, "Button");
            var amount = ScenePart.Child<Text>(tile, "Amount");
            ScenePart.Set(tile, "button", button);
            ScenePart.Set(tile, "amount", amount);
            tile.gameObject.SetActive(true);
            tile.Refresh();
            Assert.True(tile.gameObject.activeSelf);
            int coins = Models.user.coin;
            int tokens = Models.user.rewardedVideoToken;

            using (var printed = new Printed())
            {
                button.onClick.Invoke();
                Assert.False(VideoReward.IsAvailable(VideoReward.Type.Coin));
                TestGame.RunUntil(() => Models.user.coin != coins && button.interactable);

                Assert.Contains("action claimVideoRewardCoin", printed.text);
                Assert.Contains("FB.LogAppEvent rewarded_ad_view  {fb_content_type=Coin}", printed.text);
                Assert.Contains("FirebaseAnalytics.LogEvent Rewarded_Ad_View", printed.text);
            }
            Assert.Equal(coins + 5, Models.user.coin);
            Assert.Equal(tokens - 1, Models.user.rewardedVideoToken);
            Assert.Equal("5 Coins", amount.text);
            tile.gameObject.SetActive(false);
        }

        [Fact]
        public void BoostTilesShowOneHourAndHideWhileTheirBoostRuns()
        {
            TestGame.Start();
            var rank = ScenePart.Inactive<AdsRankBoost>("AdsRankBoost");
            var sales = ScenePart.Inactive<AdsSalesBoost>("AdsSalesBoost");
            var texts = new System.Collections.Generic.List<Text>();
            foreach (var tile in new UnityEngine.MonoBehaviour[] { rank, sales })
            {
                ScenePart.Set(tile, "button", ScenePart.Child<Button>(tile, "Button"));
                texts.Add(ScenePart.Child<Text>(tile, "Header"));
                ScenePart.Set(tile, "header", texts[texts.Count - 1]);
                texts.Add(ScenePart.Child<Text>(tile, "Duration"));
                ScenePart.Set(tile, "duration", texts[texts.Count - 1]);
                tile.gameObject.SetActive(true);
            }
            Assert.Equal("+ 01h 00m", texts[1].text);
            Assert.Equal("Sales boost", texts[2].text);
            var running = Models.user.durationItems;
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
                sales.gameObject.SetActive(false);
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
            Models.user.rewardedVideoToken = 1;
            Assert.Equal(available, VideoReward.IsAvailableInTime(VideoReward.Type.Construction, remaining));
            Models.user.rewardedVideoToken = hadTokens;
        }
    }
}
