/*
 * Drives building upgrades through an upgrade button whose click goes to
 * BuildingHelper.HandleUpgrade, and compares the shared models before and after: town wares, the
 * user's coins, and each building's level and pending next state. A first click starts an upgrade
 * and pays its wares. A later click on a running upgrade uses the App's single dialog to ask for
 * coins to finish it. Tests that change town wares or nexts save the old values and put them back
 * in finally. Open dialogs are answered before a test returns.
 */
using System.Linq;
using drataVio;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.Town;
using drataVio.models.types;
using models;
using prefabs;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class BuildingUpgradeTests
    {
        // An upgrade button as a building's panel wires it.
        private static UpgradeButton2 UpgradeButton(Building model)
        {
            // The parts are attached while the object is inactive, and it is activated last, so
            // anything that runs on activation already finds button, image and label. The listener
            // captures the given model, so tests can pass a Building that is not in the town.
            var upgrade = ScenePart.Inactive<UpgradeButton2>("Upgrade");
            upgrade.button = ScenePart.Child<Button>(upgrade, "Button");
            upgrade.image = ScenePart.Child<Image>(upgrade, "Image");
            upgrade.label = ScenePart.Child<Text>(upgrade, "Label");
            upgrade.button.onClick.AddListener(() => BuildingHelper.HandleUpgrade(upgrade, model));
            upgrade.gameObject.SetActive(true);
            return upgrade;
        }

        /// <summary>
        /// The building is looked up afresh on each call from the current town list; First throws
        /// if no building is named granary.
        /// </summary>
        private static Building Granary()
        {
            return Models.town.buildings.First(b => b.name == "granary");
        }

        private static Building MainBuilding()
        {
            return Models.town.buildings.First(b => b.name == "main");
        }

        [Fact]
        public void UpgradeStartsWithTheWaresAndCoinsFinishItOnYes()
        {
            TestGame.Start();
            Building granary = Granary();
            int level = granary.level;
            int money = Models.town.wares.money;
            var upgrade = UpgradeButton(granary);

            upgrade.button.onClick.Invoke();
            // The first click's effect is checked only after the answer has given the granary a
            // next state and the button is interactable again.
            TestGame.RunUntil(() => granary.GetNext() != null && upgrade.interactable);
            Assert.Equal(money - granary.upgradeCosts.money, Models.town.wares.money);

            int coins = Models.user.coin;
            // The price is read from the pending next state before the second click, and both the
            // dialog text and the coin loss are compared with it.
            int price = granary.GetNext().GetCompletionCoins();
            upgrade.button.onClick.Invoke();
            Assert.Equal("Price: " + price + " coins", App.instance.dialog.text.text);
            App.instance.dialog.yesButton.onClick.Invoke();
            // Granary() is called again instead of using the held reference, so the wait reads
            // whatever building the town list holds when the answer arrives.
            TestGame.RunUntil(() => Granary().level == level + 1);

            Assert.Null(granary.GetNext());
            Assert.Equal(coins - price, Models.user.coin);
            UnityEngine.Object.Destroy(upgrade.gameObject);
        }

        [Fact]
        public void UpgradeAboveThePlayersCoinsShowsTheErrorAndChangesNothing()
        {
            TestGame.Start();
            int level = MainBuilding().level;
            int coins = Models.user.coin;
            // The button's model is a new Building with the main building's name and level and a
            // money cost of 1,000,000. Only the town's own main building is checked afterwards.
            var upgrade = UpgradeButton(new Building { name = "main", level = level, upgradeCosts = new Wares { { "money", 1000000 } } });

            upgrade.button.onClick.Invoke();
            App.instance.dialog.yesButton.onClick.Invoke();
            TestGame.RunUntil(() => App.instance.dialog.gameObject.activeSelf);
            Assert.Equal("Error", App.instance.dialog.titleText.text);
            App.instance.dialog.okButton.onClick.Invoke();
            // the next answer carries the server's models
            bool answered = false;
            new GetDevices().Run(r => answered = true);
            TestGame.RunUntil(() => answered);

            Assert.Equal(coins, Models.user.coin);
            Assert.Equal(level, MainBuilding().level);
            Assert.Null(MainBuilding().GetNext());
            UnityEngine.Object.Destroy(upgrade.gameObject);
        }

        /// <summary>
        /// Each row sets town money and wood against a cost of 5000 money and 200 wood, with or
        /// without a granary entry in nexts. With 3200 money the text reports 5000 - 3200 = 1,800
        /// missing. A busy builder alone is offered for 4 coins. With both, the price is 189, the
        /// 185 for the missing wares plus those 4.
        /// </summary>
        [Theory]
        [InlineData(3200, 150, false, "1,800 money is missing. \nPrice: 185 coins")]
        [InlineData(5000, 200, true, "The builder is busy.\nPrice: 4 coins")]
        [InlineData(3200, 150, true, "1,800 money is missing. The builder is busy.\nPrice: 189 coins")]
        public void MissingWaresAndABusyBuilderAreOfferedForCoins(int money, int wood, bool busy, string text)
        {
            TestGame.Start();
            Town town = Models.town;
            Wares wares = town.wares;
            NextEntry[] nexts = town.nexts;
            town.wares = new Wares { { "money", money }, { "wood", wood } };
            // Busy means one nexts entry, for the granary, ending 90 seconds after the server
            // time.
            town.nexts = busy ? new[] { new NextEntry { building = "granary", end = App.ServerNow.AddSeconds(90) } } : new NextEntry[0];
            var model = new Building { name = "testHall", upgradeCosts = new Wares { { "money", 5000 }, { "wood", 200 } } };
            try
            {
                UpgradeButton(model).button.onClick.Invoke();

                Assert.Equal(text, App.instance.dialog.text.text);
                Assert.True(App.instance.dialog.yesButton.gameObject.activeSelf);
            }
            finally
            {
                App.instance.dialog.noButton.onClick.Invoke();
                town.wares = wares;
                town.nexts = nexts;
            }
        }

        [Fact]
        public void DisabledUpgradeButtonDoesNothing()
        {
            TestGame.Start();
            var upgrade = UpgradeButton(new Building { name = "testHall", upgradeCosts = new Wares { { "money", 1000000 } } });
            // With interactable false, the click opens no dialog, even though the 1,000,000 money
            // cost could not be paid.
            upgrade.interactable = false;

            upgrade.button.onClick.Invoke();

            Assert.False(App.instance.dialog.gameObject.activeSelf);
            UnityEngine.Object.Destroy(upgrade.gameObject);
        }

        [Theory]
        [InlineData(800, 800, false)]
        [InlineData(801, 800, true)]
        public void CostIsRedOnlyWhenTheStockIsShort(int price, int stock, bool red)
        {
            // The text shows the price with thousands separators and turns red only when the price
            // exceeds the stock: 800 of 800 stays white, 801 of 800 is red.
            var cost = ScenePart.Inactive<UpgradeResource>("Cost");
            cost._textCosts = ScenePart.Child<Text>(cost, "Text");

            cost.SetValues(price, stock);

            Assert.Equal(price.ToString("N0"), cost._textCosts.text);
            Assert.Equal(red ? VikColor.RED : VikColor.WHITE, cost._textCosts.color);
        }

        [Theory]
        [InlineData(1500, "1.50k", true, false)]
        [InlineData(0, "0", false, true)]
        [InlineData(-5, "-5", true, true)]
        public void ResourceNumberIsHiddenAtZeroAndRedBelowOne(int num, string text, bool shown, bool red)
        {
            // 1500 shows as "1.50k" in white. 0 gets the text "0" but is hidden and red, with the
            // icon dimmed to TRUE_WHITE_A32. -5 is shown in red with the icon in TRUE_WHITE.
            TestGame.Start();
            var resource = ScenePart.Inactive<ResourceEntity>("Resource");
            resource.textNum = ScenePart.Child<Text>(resource, "Num");
            resource.image = ScenePart.Child<Image>(resource, "Icon");

            resource.SetValue(num);

            Assert.Equal(text, resource.textNum.text);
            Assert.Equal(shown, resource.textNum.gameObject.activeSelf);
            Assert.Equal(red ? VikColor.RED : VikColor.WHITE, resource.textNum.color);
            Assert.Equal(shown ? VikColor.TRUE_WHITE : VikColor.TRUE_WHITE_A32, resource.image.color);
        }
    }
}
