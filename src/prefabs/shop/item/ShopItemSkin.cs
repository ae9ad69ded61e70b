using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item
{
    // A skin tile. It only shows the skin: the client has no server action that buys one.
    public class ShopItemSkin : AShopItem
    {
        public Text nameText;
        public Text priceText;

        private SkinItemModel _model;

        public void Init(SkinItemModel model)
        {
            _model = model;
            nameText.text = model.name;
            priceText.text = model.price.ToString("N0");
        }

        public override bool HasAction()
        {
            return false;
        }

        public override void Action()
        {
        }

        public override Sprite GetActionIcon()
        {
            return scene.ResourceHolder.resourcesNamed["coin"];
        }

        public override string GetActionDescription()
        {
            return _model.description;
        }
    }
}
