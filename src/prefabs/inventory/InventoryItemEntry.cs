/*
 * Shows one inventory item as a row and lets the player use it. SetData stores the item, fills
 * icon and texts, then asks IsButtonActive whether the item can be used. If it can, the row shows
 * the use button and, for construction-time and avatar-item-choice items, a picker with the valid
 * targets. If it cannot, the row shows the reason from GetNotUsableText. Consume takes the target
 * from whichever picker is active and runs ConsumeInventoryItem, then shows a dialog or an
 * animated overlay.
 */
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.inventory {
    public class InventoryItemEntry : MonoBehaviour {
        public Image icon;
        public Text charges;
        public Text caption;
        public Text description;

        public Button useButton;
        public Text useButtonText;
        public Text notUsableText;

        public SelectionBuilding selectionBuilding;
        public SelectionAvatarItem selectionAvatarItem;

        private Inventory.Item _item;

        public void SetData(Inventory.Item item) {
            _item = item;
            icon.sprite = _item.GetSprite();
            charges.text = _item.GetCharges();
            caption.text = GetText();
            description.text = _item.GetDescription();

            // Both pickers are hidden first so that at most the one matching this item's class is
            // shown again below. Consume depends on this, because it picks its target from
            // whichever picker is active.
            selectionBuilding.SetActive(false);
            selectionAvatarItem.SetActive(false);
            if (IsButtonActive()) {
                useButtonText.text = GetButtonText();
                useButton.SetActive(true);
                notUsableText.SetActive(false);
                // Only these two classes need a target, so every other usable class gets just the
                // button.
                switch (_item.clazz) {
                    case Inventory.Clazz.constructionTime:
                        selectionBuilding.SetActive(true);
                        selectionBuilding.SetData(Inventory.GetConstructionTimeOptions());
                        break;
                    case Inventory.Clazz.avatarItemChoice:
                        selectionAvatarItem.SetActive(true);
                        selectionAvatarItem.SetData(Inventory.GetAvatarItemChoiceOptions(_item.type));
                        break;
                }
            } else {
                notUsableText.text = GetNotUsableText();
                notUsableText.SetActive(true);
                useButton.SetActive(false);
            }
        }

        private string GetText() {
            if (_item.clazz == Inventory.Clazz.durationItem && Models.user.durationItems.ContainsKey(_item.type)) {
                // The remaining time is the expiry minus the server time. For example, an expiry
                // 90 minutes after App.ServerNow appends a 90-minute span, formatted by
                // FormatTime, in brackets.
                var remaining = " (" + Models.user.durationItems[_item.type].Subtract(App.ServerNow).FormatTime() +
                                ")";
                return _item.GetName() + remaining;
            }
            return _item.GetName();
        }

        /// <summary>
        /// Runs only when IsButtonActive returned false. durationItem and other always return true
        /// there, so they never reach this switch.
        /// </summary>
        private string GetNotUsableText() {
            switch (_item.clazz) {
                case Inventory.Clazz.constructionTime:
                    return Models.i18n.Get("inventory_noConstruction");
                case Inventory.Clazz.production:
                    // For "all", this names the first ware type whose stock plus maximum
                    // production exceeds its capacity. Because IsButtonActive returned false for
                    // "all", at least one such ware exists.
                    var warenType = _item.type == "all"
                        ? WareTypes.ALL.First(
                            v => Models.town.wares[v] + Models.town.maxProduction[v] > Models.town.maxWares[v])
                        : _item.type;
                    // Money maps to the moneyDepot building, and other ware types map to their
                    // building through WARETYPE_TO_SHOP. That building's localized name fills the
                    // "depot" placeholder.
                    var shopName = warenType == "money"
                        ? "moneyDepot"
                        : Constants.Outpost.WARETYPE_TO_SHOP[warenType];
                    return Models.i18n.Get("inventory_fullStorage", "depot", Models.i18n.Get("building." + shopName + ".name"));
                case Inventory.Clazz.resource:
                    return Models.i18n.Get("inventory_fullStorage", "depot", Models.i18n.Get("building.moneyDepot.name"));
                case Inventory.Clazz.units:
                    return Models.i18n.Get("inventory_fullUnits");
                case Inventory.Clazz.avatarItemChoice:
                    return Models.i18n.Get("inventory_allAvatarItemsOwned");
                default:
                    throw new InvalidOperationException("unsupported clazz = " + _item.clazz);
            }
        }

        private string GetButtonText() {
            return Models.i18n.Get("use");
        }

        /// <summary>
        /// Production items need room for a full production run. For example, 80 wares plus 30
        /// production against a capacity of 100 gives 110, which is over 100, so the item is not
        /// usable. For "all", every ware type must fit.
        /// </summary>
        private bool IsButtonActive() {
            var town = Models.town;
            switch (_item.clazz) {
                case Inventory.Clazz.production:
                    if (_item.type == "all") {
                        return WareTypes.ALL.All(v => town.wares[v] + town.maxProduction[v] <= town.maxWares[v]);
                    }
                    return town.wares[_item.type] + town.maxProduction[_item.type] <= town.maxWares[_item.type];
                case Inventory.Clazz.resource:
                    // Coins are always usable. Other resources need at least one free unit of
                    // storage.
                    if (_item.type == "coin") {
                        return true;
                    }
                    return town.maxWares[_item.type] - town.wares[_item.type] > 0;
                case Inventory.Clazz.units:
                    // Unit items are usable if any battle unit can be recruited now or the next
                    // unit count is above zero.
                    return UnitClass.BATTLE.GetRecruitableUnitCount() > 0 || UnitClass.BATTLE.GetNextUnitCount() > 0;
                case Inventory.Clazz.durationItem:
                    return true;
                case Inventory.Clazz.constructionTime:
                    return Inventory.GetConstructionTimeOptions().Any();
                case Inventory.Clazz.avatarItemChoice:
                    return Inventory.GetAvatarItemChoiceOptions(_item.type).Any();
                case Inventory.Clazz.other:
                    return true;
                default:
                    throw new InvalidOperationException("IsButtonActive - clazz = " + _item.clazz);
            }
        }

        public void OnConsumeClick() {
            scene.audio.Sound.BUTTON.Play();
            Consume();
        }

        /// <summary>
        /// targetId stays empty when neither picker is active, which is the case for every class
        /// except the two handled in SetData.
        /// </summary>
        private void Consume() {
            var targetId = string.Empty;
            if (selectionBuilding.isActiveAndEnabled) {
                targetId = selectionBuilding.GetSelectedItem().nextID.ToString();
            } else if (selectionAvatarItem.isActiveAndEnabled) {
                targetId = selectionAvatarItem.GetSelectedItem().id.ToString();
            }
            new ConsumeInventoryItem(new ActionButton(useButton), _item, targetId)
                .Run(itemConsumedResult => {
                    // A result with no positive charge change means nothing was consumed, so the
                    // player gets a dialog instead of the reward animation.
                    if (itemConsumedResult.deltaCharges <= 0) {
                        Dialog.Ok(Models.i18n.Get("inventory_notConsumable_title"),Models.i18n.Get("inventory_notConsumable_text"));
                        return;
                    }
                    ui.overlay.animated.AnimatedOverlay.Show(itemConsumedResult);
                }
                );
        }
    }
}
