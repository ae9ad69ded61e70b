using UnityEngine;

namespace prefabs.shop.item
{
    // What the shop's details pane shows of the selected tile.
    public interface IShopItem
    {
        string GetActionIconLabel();

        string GetActionLabel();

        Color GetActionColor();

        bool HasAction();

        void Action();

        Sprite GetActionIcon();

        string GetActionDescription();

        void Select();

        void Unselect();
    }
}
