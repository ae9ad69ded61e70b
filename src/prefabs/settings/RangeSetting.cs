/*
 * Settings row with up, down and mute buttons driving an AAudioSetting model. On enable it
 * subscribes to Changed and calls Init, whose first assignment triggers the initial redraw; on
 * disable it unsubscribes. Clicks only forward to the model, and the model's Changed event redraws
 * the row.
 */
using drataVio.core;
using models;
using scene.audio;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace prefabs.settings {
    public class RangeSetting : ASetting {

        #region Fields

        /// <summary>
        /// AAudioSetting implements this contract. A value below zero is read as muted by
        /// UpdateVisuals.
        /// </summary>
        public interface Model {

            #region Methods

            void StepUp();

            void StepDown();

            bool CanStepUp();

            bool CanStepDown();

            void Toggle();

            #endregion Methods

            #region Properties

            event Action Changed;

            int value {
                get;
                set;
            }

            #endregion Properties
        }

        [Header("Range")]
        public Button up;
        public Button down;
        public Text display;

        [Header("Mute")]
        public Button toggle;

        public Image off;

        [Header("Model")]
        public AAudioSetting model;

        #endregion Fields

        #region Methods

        private void OnEnable() {
            // Subscribing before Init lets the Changed event from the first load reach
            // UpdateVisuals.
            model.Changed += UpdateVisuals;
            model.Init();
        }

        private void OnDisable() {
            model.Changed -= UpdateVisuals;
        }

        public virtual void OnButtonUpClick() {
            model.StepUp();
            Sound.BUTTON.Play();
        }

        public virtual void OnButtonDownClick() {
            model.StepDown();
            Sound.BUTTON.Play();
        }

        public void OnToggleClick() {
            model.Toggle();
            Sound.BUTTON.Play();
        }

        public override void UpdateVisuals() {
            up.interactable = model.CanStepUp();
            down.interactable = model.CanStepDown();
            display.text = model.ToString();
            // Muted values show dimmed text, and the off image appears for both zero and muted.
            display.color = model.value < 0 ? VikColor.WHITE_A64 : VikColor.WHITE;
            off.SetActive(model.value <= 0);
        }

        #endregion Methods
    }
}
