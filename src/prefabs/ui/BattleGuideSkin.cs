/*
 * Shows one configured skin in a shop item view along with its power, health and med-evac bonuses,
 * and rebuilds the model each time the object is enabled.
 */
using System.Collections.Generic;
using drataVio.core;
using drataVio.models;
using prefabs.shop.item;
using prefabs.shop.page;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui
{
    public class BattleGuideSkin : MonoBehaviour
    {
        public string skinType;
        public ShopItemSkin skin;
        public Text powerText, healthText, medEvacText;
        private Constants.SkinItem _skin;

        private void Awake()
        {
            _skin = Models.con.skinItems[skinType];
        }

        private void OnEnable()
        {
            var item = new SkinItemModel(_skin);
            skin.Init(item);
            PrepareEffects(item.effects);
        }

        private void PrepareEffects(Dictionary<string, double> effects)
        {
            // A missing key leaves value at 0, which is shown as --. Values are percentage points,
            // so 15 becomes 0.15, which P0 prints as +15% under en-US.
            effects.TryGetValue("power.all", out double value);
            powerText.text = value > 0 ? "+" + (value * 0.01).ToString("P0") : "--";
            effects.TryGetValue("health.all", out value);
            healthText.text = value > 0 ? "+" + (value * 0.01).ToString("P0") : "--";
            effects.TryGetValue("medEvac", out value);
            medEvacText.text = value > 0 ? "+" + (value * 0.01).ToString("P0") : "--";
        }
    }
}
