/*
 * Static access to the scene's animated overlay controller, fetched from GameController on every
 * call. Show writes the localized consumed text, with result.deltaCharges passed as num, and
 * activates the overlay; Close deactivates it.
 */
using drataVio.core.actions;
using drataVio.models;
using scene;

namespace prefabs.ui.overlay.animated
{
    // Shows the reward of a used inventory item over the scene.
    public static class AnimatedOverlay
    {
        private static AnimatedOverlayController Controller()
        {
            return GameController.instance.animatedOverlay;
        }

        public static void Show(ConsumeInventoryItem.Result result)
        {
            Controller().text.text = Models.i18n.Get("inventory_consumed", "num", result.deltaCharges);
            Controller().gameObject.SetActive(true);
        }

        public static bool IsVisible()
        {
            // activeSelf ignores parents, so this can be true while an inactive parent keeps the
            // overlay off screen.
            return Controller().gameObject.activeSelf;
        }

        public static void Close()
        {
            Controller().gameObject.SetActive(false);
        }
    }
}
