/*
 * Shows one cost line of an upgrade, either as an amount or as a duration.
 */
using drataVio.core;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class UpgradeResource : MonoBehaviour
    {
        public Text _textCosts;

        public void SetValues(int price, int stock)
        {
            var diff = stock - price;
            _textCosts.text = price.ToString("N0");
            // Red only when stock falls short of the price: a price of 500 with stock 500 gives
            // diff 0 and stays white.
            _textCosts.color = diff < 0 ? VikColor.RED : VikColor.WHITE;
        }

        public void SetTime(int val)
        {
            _textCosts.text = Utilities.FormatTime(val);
            _textCosts.color = VikColor.WHITE;
        }

        public void SetBuildingTime(int val)
        {
            _textCosts.text = Utilities.FormatTime(val);
            // The building time turns red whenever the town has job coins above zero.
            _textCosts.color = drataVio.models.Models.town.GetJobCoins() > 0 ? VikColor.RED : VikColor.WHITE;
        }
    }
}
