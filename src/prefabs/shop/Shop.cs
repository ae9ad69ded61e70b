/*
 * Full-screen shop. ShowPage passes the chosen key to every page so that each sets its own status.
 * Tiles call the static ShowDetails to become the single selected item and fill the shared details
 * pane, and the action button then forwards to that item. The static _instance is set in Awake, so
 * ShowDetails works only once a Shop has woken.
 */
using drataVio.core;
using prefabs.shop.item;
using prefabs.shop.page;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop
{
    // The shop window: one page per key, and the details pane of the selected tile.
    public class Shop : FullscreenWindow
    {
        public AShopPage[] pages;
        public Text actionLabel;
        public Text actionIconLabel;
        public Text description;
        public Image actionIcon;
        public Button actionButton;

        private static Shop _instance;
        private IShopItem _selected;

        private void Awake()
        {
            // A later Shop replaces this reference, so the last one to wake is used.
            _instance = this;
        }

        public void ShowPage(string key)
        {
            foreach (AShopPage page in pages)
            {
                page.SetStatusByCurrentKey(key);
            }
        }

        // Selects the tile and fills the details pane with it.
        public static void ShowDetails(IShopItem item)
        {
            Shop shop = _instance;
            // Unselect is skipped when the same tile is chosen again, which then only gets Select
            // once more.
            if (shop._selected != null && shop._selected != item)
            {
                shop._selected.Unselect();
            }
            shop._selected = item;
            item.Select();
            shop.actionLabel.text = item.GetActionLabel();
            shop.actionLabel.color = item.GetActionColor();
            shop.actionIconLabel.text = item.GetActionIconLabel();
            shop.actionIcon.sprite = item.GetActionIcon();
            shop.description.text = item.GetActionDescription();
            // The button is hidden for items that report no action.
            shop.actionButton.SetActive(item.HasAction());
        }

        public void OnActionClick()
        {
            _selected.Action();
        }
    }
}
