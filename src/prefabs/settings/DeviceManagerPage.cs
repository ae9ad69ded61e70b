/*
 * Subpage listing the user's devices. Awake gives the scroller a reference back to this page so
 * that entries can call Refresh. Each enable and each Refresh hides the scroller, runs GetDevices
 * and shows it again with the returned list.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using scene.audio;
using UnityEngine;

namespace prefabs.settings {
    public class DeviceManagerPage : AFullscreenSubpage {

        public DeviceScroller deviceScroller;

        public override string GetTitle() {
            return Models.i18n.Get("deviceManager");
        }

        private void Awake() {
            deviceScroller.deviceManager = this;
        }

        private void OnEnable() {
            Refresh();
        }

        public void Refresh() {
            // The scroller stays hidden until the request returns, so the old list is not shown
            // meanwhile.
            deviceScroller.SetActive(false);
            new GetDevices().Run(result => {
                deviceScroller.SetData(result.devices);
                deviceScroller.SetActive(true);
            });
        }

        public void OnToggleClick() {
            Sound.BUTTON.Play();
            gameObject.SetActive(!gameObject.activeSelf);
        }
    }
}
