/*
 * Read-only shop view over a Constants.DurationItem. Price and duration pass straight through.
 * Name and description are localized from keys built from the item type. isActive is true while
 * the user's durationItems contain that type.
 */
using drataVio.models;
using UnityEngine;

namespace prefabs.shop {
    public class DurationItemModel {
        private readonly Constants.DurationItem _itemData;

        public DurationItemModel(Constants.DurationItem conItem) {
            _itemData = conItem;
        }

        public string type {
            get { return _itemData.type; }
        }

        public Sprite icon {
            get { return _itemData.icon; }
        }

        public string name {
            get { return Models.i18n.Get("shop_items_duration_title_" + _itemData.type); }
        }

        public string description {
            get { return Models.i18n.Get("shop_items_duration_description_" + _itemData.type); }
        }

        public int price {
            get { return _itemData.coin; }
        }

        public int duration {
            get { return _itemData.duration; }
        }

        public bool isActive {
            // Stays true for as long as the item runs, because it only checks that the type is
            // present, not the expiry time.
            get { return Models.user.durationItems.ContainsKey(_itemData.type); }
        }
    }
}
