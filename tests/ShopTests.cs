/*
 * Checks two parts of the shop: skin tiles on the skins page, built by hand under that page and
 * pressed through their own buttons, and the duration item model, whose active flag is read
 * against the user's running items.
 */
using System;
using System.Collections.Generic;
using drataVio.models;
using models;
using prefabs;
using prefabs.shop;
using prefabs.shop.item;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class ShopTests
    {
        // A skin tile as the skins page holds it, its button wired to OnClick.
        private static ShopItemSkin Tile(Component page)
        {
            // Each call adds another knight tile under the given page, so two calls give two tiles
            // of the same item.
            var tile = ScenePart.Child<ShopItemSkin>(page, "Knight");
            tile.highlightImage = ScenePart.Child<Image>(tile, "Highlight");
            tile.nameText = ScenePart.Child<Text>(tile, "Name");
            tile.priceText = ScenePart.Child<Text>(tile, "Price");
            // A Button is added and wired to OnClick here, so the test can simulate a tap by
            // invoking the button's onClick.
            tile.gameObject.AddComponent<Button>().onClick.AddListener(tile.OnClick);
            tile.Init(new SkinItemModel(Models.con.skinItems["knight"]));
            return tile;
        }

        [Fact]
        public void PageShowsItsTilesAndATappedTileFillsTheDetails()
        {
            TestGame.Start();
            Fullscreen.Show<Shop>(s => s.ShowPage("skins"));
            var shop = UiBuilder.FullscreenWindow<Shop>();
            var first = Tile(shop.pages[2]);
            var second = Tile(shop.pages[2]);

            first.GetComponent<Button>().onClick.Invoke();
            // Tapping the second tile after the first must move the selection: the second gets the
            // highlight and full scale, and the first loses both and shrinks to 0.95.
            second.GetComponent<Button>().onClick.Invoke();

            Assert.False(shop.pages[0].gameObject.activeSelf);
            Assert.True(shop.pages[2].gameObject.activeSelf);
            Assert.Equal("Knight", second.nameText.text);
            Assert.Equal("300", second.priceText.text);
            Assert.Equal("Buy", shop.actionLabel.text);
            Assert.Equal(VikColor.GREEN, shop.actionLabel.color);
            Assert.Equal("resource/coin", shop.actionIcon.sprite.name);
            Assert.False(shop.actionButton.gameObject.activeSelf);
            Assert.True(second.IsSelected() && second.highlightImage.gameObject.activeSelf);
            Assert.Equal(Vector3.one, second.transform.localScale);
            Assert.False(first.IsSelected() || first.highlightImage.gameObject.activeSelf);
            Assert.Equal(Vector3.one * .95f, first.transform.localScale);
            Fullscreen.Hide();
            UnityEngine.Object.Destroy(first.gameObject);
            UnityEngine.Object.Destroy(second.gameObject);
        }

        [Fact]
        public void DurationItemIsActiveWhileTheUserHasItRunning()
        {
            TestGame.Start();
            var item = new DurationItemModel(Models.con.durationItems["salesBoost"]);
            Dictionary<string, DateTime> running = Models.user.durationItems;
            Models.user.durationItems = new Dictionary<string, DateTime>();
            // isActive is read after each swap, which shows it looks at the user's durationItems
            // each time it is read: an empty dictionary gives false, an entry ending two hours
            // ahead gives true.
            bool before = item.isActive;
            Models.user.durationItems = new Dictionary<string, DateTime> { { "salesBoost", DateTime.UtcNow.AddHours(2) } };
            bool after = item.isActive;
            // The user's own dictionary is put back before any assertion runs, so a failing check
            // does not leave the shared user changed.
            Models.user.durationItems = running;

            Assert.False(before);
            Assert.True(after);
            Assert.Equal("Sales boost", item.name);
            Assert.Equal("Better prices at the market.", item.description);
        }
    }
}
