using System.Collections.Generic;
using drataVio.models;

namespace prefabs.shop.item
{
    // Read-only view of a skin from the constants, with localised name and description.
    public class SkinItemModel
    {
        private readonly Constants.SkinItem _itemData;

        public SkinItemModel(Constants.SkinItem conItem)
        {
            _itemData = conItem;
        }

        public string name
        {
            get { return Models.i18n.Get("shop_items_skins_title_" + _itemData.type); }
        }

        public string description
        {
            get { return Models.i18n.Get("shop_items_skin_description_" + _itemData.type); }
        }

        public int price
        {
            get { return _itemData.coin; }
        }

        // Bonuses in percent by effect, e.g. "power.all": 15.
        public Dictionary<string, double> effects
        {
            get { return _itemData.effects; }
        }
    }
}
