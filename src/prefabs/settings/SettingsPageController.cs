/*
 * Full-screen settings window that shows the navigation's current subpage each time it is enabled.
 */
using UnityEngine.UI;

namespace prefabs.settings {
    public class SettingsPageController : FullscreenWindow {
        public FullscreenSubpageNavigation navigation;

        private void OnEnable() {
            navigation.ShowCurrent();
        }
    }
}
