/*
 * Settings row with an on/off button drawn from a Model. Setup must run before any click or
 * UpdateVisuals call, since both read _model; GenericToggleSetting calls it on enable. A click
 * toggles the model and redraws the on and off images, so exactly one of them is visible.
 */
using drataVio.core;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings {
    public class ToggleSetting : ASetting {

        public interface Model {
            #region Methods

            void Toggle();

            #endregion Methods

            #region Properties

            bool value { get; set; }

            #endregion Properties
        }

        [Header("Toggle")]
        public Button toggle;

        public Image on;
        public Image off;

        private Model _model;

        public void Setup(Model model) {
            _model = model;
            UpdateVisuals();
        }

        public virtual void OnToggleClick() {
            Sound.BUTTON.Play();
            _model.Toggle();
            UpdateVisuals();
        }

        public override void UpdateVisuals() {
            on.SetActive(_model.value);
            off.SetActive(!_model.value);
        }
    }
}
