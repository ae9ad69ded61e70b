/*
 * Language dropdown row. Awake selects the stored language. Picking another entry asks for
 * confirmation: Yes saves the chosen ISO code and reloads the app, while either of the other two
 * dialog outcomes puts the previous selection back.
 */
using drataVio;
using drataVio.core;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings {
    public class LanguageSetting : MonoBehaviour {
        public Text label;
        public Text hint;

        public Dropdown languages;

        private int _defaultIndex;

        private void Awake() {
            label.text = Models.i18n.Get("setting_language");
            hint.text = Models.i18n.Get("setting_language_hint");

            // Gives -1 when no language is stored or the stored code is unknown.
            _defaultIndex = Language.IndexByIso(DataStore.GetString("language", string.Empty));
            languages.options = Language.GetDropdownOptions();
            languages.value = _defaultIndex;
        }

        public void OnValueChanged(int selectedIndex) {
            // The guard ignores reselecting the current language. It also stops a second dialog
            // when ResetLanguage writes the old index back and raises this event again.
            if (selectedIndex == _defaultIndex) {
                return;
            }
            Dialog.YesNo(
                Models.i18n.Get("settings.language.change.title"),
                Models.i18n.Get("settings.language.change.text"),
                ChangeLanguage,
                ResetLanguage,
                ResetLanguage);
        }

        private void ChangeLanguage() {
            var iDropdown = languages.value;
            DataStore.SetString("language", Language.IsoByIndex(iDropdown));
            _defaultIndex = iDropdown;
            App.Reload();
        }

        private void ResetLanguage() {
            languages.value = _defaultIndex;
        }
    }
}
