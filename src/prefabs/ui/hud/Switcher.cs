using UnityEngine;

namespace prefabs.ui.hud
{
    // The town/map switch of the head-up display.
    public class Switcher : MonoBehaviour
    {
        public GameObject toggle;

        private static Switcher _instance;

        private void Awake()
        {
            _instance = this;
        }

        // The switch is offered only while no window covers the view.
        public static void MaybeToggle()
        {
            _instance.toggle.SetActive(!Window.IsVisible() && !Fullscreen.IsVisible());
        }
    }
}
