/*
 * Base for a settings row. Awake swaps in an optional custom icon and fills label and hint from
 * the keys setting_<settingName> and setting_<settingName>_hint. Subclasses redraw their state in
 * UpdateVisuals.
 */
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings {
    public abstract class ASetting : MonoBehaviour {

        [Header("Setting")]
        public string settingName;
        public Image icon;
        public Sprite iconSource;
        public Text label;
        public Text hint;

        private void Awake() {
            if (iconSource) {
                icon.sprite = iconSource;
            }
            label.text = Models.i18n.Get("setting_" + settingName);
            hint.text = Models.i18n.Get("setting_" + settingName + "_hint");
        }

        public abstract void UpdateVisuals();
    }
}
