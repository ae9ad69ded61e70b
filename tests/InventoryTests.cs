/*
 * Builds inventory rows and checks their captions and charges. It also checks whether the use
 * button or the not-usable text shows against the town's wares, and the use flow against the
 * user's coins. ItemHelper's amount and caption formatting is checked on its own. Tests that swap
 * town wares save the old ones and restore them in finally.
 */
using core.helper;
using drataVio.models;
using drataVio.models.types;
using prefabs.inventory;
using prefabs.ui.overlay.animated;
using scene;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class InventoryTests
    {
        // An inventory row as the inventory page's prefab holds it, its use button wired.
        private static InventoryItemEntry Entry(Inventory.Clazz clazz, string type)
        {
            // The parts are attached while inactive and the row is activated; only then does
            // SetData fill it, always with two charges.
            var entry = ScenePart.Inactive<InventoryItemEntry>("Entry");
            entry.icon = ScenePart.Child<Image>(entry, "Icon");
            entry.charges = ScenePart.Child<Text>(entry, "Charges");
            entry.caption = ScenePart.Child<Text>(entry, "Caption");
            entry.description = ScenePart.Child<Text>(entry, "Description");
            entry.useButton = ScenePart.Child<Button>(entry, "Use");
            entry.useButtonText = ScenePart.Child<Text>(entry, "UseText");
            entry.notUsableText = ScenePart.Child<Text>(entry, "NotUsable");
            entry.selectionBuilding = ScenePart.Child<SelectionBuilding>(entry, "Buildings");
            entry.selectionBuilding.dropdown = ScenePart.Child<Dropdown>(entry.selectionBuilding, "Dropdown");
            entry.selectionAvatarItem = ScenePart.Child<SelectionAvatarItem>(entry, "AvatarItems");
            entry.selectionAvatarItem.dropdown = ScenePart.Child<Dropdown>(entry.selectionAvatarItem, "Dropdown");
            entry.useButton.onClick.AddListener(entry.OnConsumeClick);
            entry.gameObject.SetActive(true);
            entry.SetData(new Inventory.Item { clazz = clazz, type = type, charges = 2 });
            return entry;
        }

        [Fact]
        public void UsingACoinItemAddsItsCoinsAndShowsTheReward()
        {
            TestGame.Start();
            int coins = Models.user.coin;
            var entry = Entry(Inventory.Clazz.resource, "coin");
            try
            {
                Assert.Equal("Coins", entry.caption.text);
                Assert.Equal("2 x", entry.charges.text);
                Assert.Equal("Use", entry.useButtonText.text);

                entry.useButton.onClick.Invoke();
                // The coin item's use is awaited through the overlay. It adds 20 coins, and the
                // overlay reports one charge left of the two.
                TestGame.RunUntil(() => AnimatedOverlay.IsVisible());

                Assert.Equal(coins + 20, Models.user.coin);
                Assert.Equal("Item used (1 x).", GameController.instance.animatedOverlay.text.text);
            }
            finally
            {
                AnimatedOverlay.Close();
                UnityEngine.Object.Destroy(entry.gameObject);
            }
        }

        [Fact]
        public void UsingAnItemThePlayerHasNoChargeOfSaysItCannotBeUsed()
        {
            TestGame.Start();
            // Using this other-class gold item is answered with a dialog titled as not usable,
            // which is then closed.
            var entry = Entry(Inventory.Clazz.other, "gold");

            entry.useButton.onClick.Invoke();
            TestGame.RunUntil(() => drataVio.App.instance.dialog.gameObject.activeSelf);

            Assert.Equal("This item can't be used now.", drataVio.App.instance.dialog.titleText.text);
            drataVio.App.instance.dialog.okButton.onClick.Invoke();
            UnityEngine.Object.Destroy(entry.gameObject);
        }

        /// <summary>
        /// Base wares are 3200 money, 80 food, 150 wood and 40 iron, with one ware then set to the
        /// row's stock. A production item for all wares is refused with food at 100 or money at
        /// 9800, naming the full building. A wood production item with wood at 260 stays usable. A
        /// money resource item is refused at 10000 money, while a coin item is not.
        /// </summary>
        [Theory]
        [InlineData(Inventory.Clazz.production, "all", "food", 100, "The Granary is full.")]
        [InlineData(Inventory.Clazz.production, "all", "money", 9800, "The Money depot is full.")]
        [InlineData(Inventory.Clazz.production, "wood", "wood", 260, null)]
        [InlineData(Inventory.Clazz.resource, "money", "money", 10000, "The Money depot is full.")]
        [InlineData(Inventory.Clazz.resource, "coin", "money", 10000, null)]
        public void ItemIsUsableOnlyWhileItsWaresFitTheStorage(Inventory.Clazz clazz, string type, string ware, int stock, string full)
        {
            TestGame.Start();
            Wares wares = Models.town.wares;
            var local = new Wares { { "money", 3200 }, { "food", 80 }, { "wood", 150 }, { "iron", 40 } };
            local[ware] = stock;
            Models.town.wares = local;
            try
            {
                var entry = Entry(clazz, type);

                // The use button and the not-usable text exclude each other: exactly one of them
                // is active.
                Assert.Equal(full == null, entry.useButton.gameObject.activeSelf);
                Assert.Equal(full != null, entry.notUsableText.gameObject.activeSelf);
                if (full != null)
                {
                    Assert.Equal(full, entry.notUsableText.text);
                }
                UnityEngine.Object.Destroy(entry.gameObject);
            }
            finally
            {
                Models.town.wares = wares;
            }
        }

        /// <summary>
        /// elite gives empty text, and gold 1500 gives "+ 1,500". A construction time of 90 becomes
        /// "01m 30s", one minute and thirty seconds. wood 1500 gives "1.50k", and an unknown class
        /// gives empty text.
        /// </summary>
        [Theory]
        [InlineData("other", "elite", 20, "")]
        [InlineData("other", "gold", 1500, "+ 1,500")]
        [InlineData("constructionTime", "constructionTime", 90, "01m 30s")]
        [InlineData("resource", "wood", 1500, "1.50k")]
        [InlineData("unknown", "x", 5, "")]
        public void AmountIsFormattedByItemClass(string clazz, string type, int amount, string text)
        {
            TestGame.Start();
            Assert.Equal(text, ItemHelper.GetFormattedAmount(clazz, type, amount));
        }

        /// <summary>
        /// production with all is just "Production", and with food it adds ": Food". decoration 1
        /// is named "Fountain" in quotes, and an unknown class gives an empty caption.
        /// </summary>
        [Theory]
        [InlineData("production", "all", "Production")]
        [InlineData("production", "food", "Production: Food")]
        [InlineData("decoration", "1", "Decoration \"Fountain\"")]
        [InlineData("durationItem", "salesBoost", "Sales boost")]
        [InlineData("unknown", "x", "")]
        public void CaptionIsBuiltFromTheClassAndType(string clazz, string type, string caption)
        {
            TestGame.Start();
            Assert.Equal(caption, ItemHelper.GetCaption(clazz, type));
        }
    }
}
