using UnityEngine;

namespace prefabs.settings {
    public class ListSetting : ASetting {

        [Header("List")]
        public ListBox listbox;

        /// <summary>
        /// The assignment with = replaces any earlier handler, so repeated Init calls do not stack
        /// callbacks. The row's own redraw runs before the caller's onChange.
        /// </summary>
        public void Init(int selectedIndex, ValueChangedMethod onChange) {
            SetValue(selectedIndex);
            listbox.onValueChanged = OnValueChange;
            listbox.onValueChanged += onChange;
        }

        private void OnValueChange(ListBox listbox) {
            UpdateVisuals();
        }

        public void SetValue(int value) {
            listbox.SetValue(value);
            UpdateVisuals();
        }


        public override void UpdateVisuals() {
            // A value without a sprite leaves the current icon unchanged.
            if (listbox.valueSprite) {
                icon.sprite = listbox.valueSprite;
            }
        }
    }
}
