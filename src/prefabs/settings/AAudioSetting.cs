/*
 * Holds one audio channel's volume on a 0 to 10 scale and acts as the model behind a RangeSetting.
 * The sign of value encodes mute: a negative number is the muted form of its magnitude, Toggle
 * flips the sign, and stepping while muted only unmutes. Each change updates the setting's enabled
 * flag, saves the value, applies it through the subclass's SetVolume and raises Changed.
 */
using System;
using drataVio.models.types;
using scene.audio;
using UnityEngine;

namespace prefabs.settings {
    public abstract class AAudioSetting : MonoBehaviour, RangeSetting.Model {

        #region Fields

        protected const int VOLUME_OFF = 0;
        private const int MIN = 0;
        private const int MAX = 10;
        private const int STEP = 1;

        protected Settings _setting;

        public event Action Changed;

        /// <summary>
        /// -99 marks "not loaded yet". The first assignment, made by Init, therefore skips saving
        /// and SetVolume but still raises Changed so the view draws itself.
        /// </summary>
        private int _value = -99;

        #endregion Fields

        #region Methods

        public abstract void Init();

        public void StepUp() {
            if (value < 0) {
                Toggle();
                return;
            }
            if (CanStepUp()) {
                value++;
            }
        }

        public void StepDown() {
            if (value < 0) {
                Toggle();
                return;
            }
            if (CanStepDown()) {
                value--;
            }
        }

        public bool CanStepUp() {
            // At 9 this returns true and one step reaches 10; at 10 it returns false. A muted
            // value such as -4 also passes, but StepUp unmutes instead of stepping.
            return value <= MAX - STEP;
        }

        public bool CanStepDown() {
            return value >= MIN + STEP;
        }

        public void Toggle() {
            // 4 becomes -4 and back to 4. A value of 0 stays 0, so a volume stepped down to zero
            // cannot be toggled back on.
            value = -value;
        }

        public override string ToString() {
            // Shows the magnitude, so a muted -4 still reads "4".
            return (value < 0 ? -value : value).ToString("N0");
        }

        protected abstract void SetVolume();

        #endregion Methods

        #region Properties

        public int value {
            get { return _value; }
            set {
                var previous = _value;
                _value = value;
                // The enabled flag follows value > 0, so both zero and muted count as off.
                _setting.SetValue(_value > 0);
                if (_value != previous) {
                    if (previous != -99) {
                        _setting.SaveLocally(_value);
                        SetVolume();
                    }
                    if (Changed != null) {
                        Changed();
                    }
                }
            }
        }

        #endregion Properties
    }
}
