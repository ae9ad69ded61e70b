/*
 * Handles a tap on a building's upgrade button. A disabled or hidden button does nothing;
 * otherwise a click sound plays and one of three paths runs. If the model reports a next entry,
 * the player confirms a coin purchase that finishes it. Otherwise, when missing resources or job
 * coins give a coin price, a confirm dialog with composed text offers to buy and start. With no
 * coin price, the upgrade starts at once.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.Town;
using prefabs;
using UnityEngine;

namespace prefabs
{
    public static class BuildingHelper
    {
        public static void HandleUpgrade(UpgradeButton2 btnUpgrade, Building model)
        {
            HandleUpgrade(btnUpgrade.button, model);
        }

        public static void HandleUpgrade(UnityEngine.UI.Button btnUpgrade, Building model)
        {
            if (!btnUpgrade.interactable || !btnUpgrade.gameObject.activeSelf)
            {
                return;
            }
            scene.audio.Sound.BUTTON.Play();
            NextEntry next = model.GetNext();
            if (next != null)
            {
                Dialog.ConfirmBuy<DefaultResult>(
                    next.GetCompletionCoins(),
                    new FinishNext(new ActionButton(btnUpgrade), next.nextID)
                );
            }
            else
            {
                int resourceCoins = BuyAndStart.GetCoinsForCost(model.upgradeCosts);
                int jobCoins = Models.town.GetJobCoins();
                int sumCoins = resourceCoins + jobCoins;
                if (sumCoins > 0)
                {
                    string title = Models.i18n.Get("buyAndStart.building.title");
                    string text = string.Empty;

                    if (jobCoins > 0)
                    {
                        text = Models.i18n.Get("buyAndStart.building.job");
                    }
                    if (resourceCoins > 0)
                    {
                        // Money shortfall, cost minus stock: a cost of 5000 against 3200 on hand
                        // shows 1,800.
                        int num = model.upgradeCosts.money - Models.town.wares.money;
                        // The resource sentence is placed before any job sentence.
                        text = Models.i18n.Get("buyAndStart.building.resources", "num", num.ToString("N0")) + " " + text;
                    }
                    // The price line always follows on its own line, showing the combined coin
                    // price.
                    text = text + "\n" + Models.i18n.Get("buy.confirm.text", "price", sumCoins.ToString("N0"));

                    Dialog.ConfirmBuy<DefaultResult>(
                        sumCoins,
                        new BuyAndStartBuilding(new ActionButton(btnUpgrade), model, sumCoins),
                        title, text
                    );
                }
                else
                {
                    new UpgradeBuilding(new ActionButton(btnUpgrade), model).Run();
                }
            }
        }
    }
}
