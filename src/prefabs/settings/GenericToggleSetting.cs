/*
 * Model for a ToggleSetting, bound to the Settings entry named by the toggle's settingName. Each
 * enable rereads the stored state before handing this model to the toggle. Every assignment to
 * value saves it locally and applies it.
 */
using drataVio.models.types;
using UnityEngine;

namespace prefabs.settings {
    public class GenericToggleSetting : MonoBehaviour, ToggleSetting.Model {

        public ToggleSetting toggle;

        private Settings _setting;
        private bool _val;

        #region Methods

        private void Awake() {
            // The lookup happens once. The toggle's settingName must match an existing Settings
            // entry.
            _setting = Settings.instance[toggle.settingName];
        }

        private void OnEnable() {
            _val = _setting.IsEnabled();
            toggle.Setup(this);
        }

        public void Toggle() {
            value = !value;
        }

        #endregion Methods

        #region Properties

        public bool value {
            get { return _val; }
            set {
                _val = value;
                _setting.SaveLocally(_val);
                _setting.SetValue(_val);
            }
        }
        #endregion Properties
    }
}
