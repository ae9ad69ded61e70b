/*
 * Shows one of the user's registered devices in the device scroller and lets the player rename or
 * delete it. SetData fills name, model and platform icon, and colours the row blue for the device
 * running the app, which also has no delete button. Rename and delete each run an action tied to
 * their button and, on success, ask the owning DeviceManagerPage to reload the whole list. That
 * page comes from the scroller in Init, which must therefore run before any click handler.
 */
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.settings {
    public class DeviceEntry : InfiniteScroller<GetDevices.UserDevice>.Entry {
        private const int MIN_NAME_LENGTH = 3;
        private const int MAX_NAME_LENGTH = 32;

        public Text deviceName;
        public GameObject editContainer;
        public InputField newName;
        public Text description;

        public Button buttonDelete;
        public Button buttonRename;

        public Image editorIcon;
        public Image androidIcon;
        public Image iosIcon;
        public Image winIcon;
        public Image macIcon;
        public Image webglIcon;

        private DeviceManagerPage _deviceManager;
        private GetDevices.UserDevice _device;

        public override void Init(InfiniteScroller scroller) {
            // Init expects a DeviceScroller. With any other scroller the as-cast yields null and
            // reading deviceManager throws.
            _deviceManager = (scroller as DeviceScroller).deviceManager;
        }

        public override void SetData(GetDevices.UserDevice data) {
            _device = data;
            // The input field starts from the current name, so opening the editor shows it ready
            // to change.
            newName.text = deviceName.text = _device.name;
            description.text = _device.model;

            // A matching token identifies the device the app is running on, which cannot delete
            // itself from this row.
            if (_device.token == App.instance.deviceIdentifier.GetToken()) {
                deviceName.color = VikColor.BLUE;
                description.color = VikColor.BLUE;
                buttonDelete.SetActive(false);
            } else {
                deviceName.color = VikColor.WHITE;
                description.color = VikColor.WHITE;
                buttonDelete.SetActive(true);
            }
            SetPlatformIcon(_device);
        }

        /// <summary>
        /// All icons are hidden first so that exactly one is visible after the switch, whatever the
        /// row showed before.
        /// </summary>
        private void SetPlatformIcon(GetDevices.UserDevice device) {
            editorIcon.SetActive(false);
            androidIcon.SetActive(false);
            iosIcon.SetActive(false);
            winIcon.SetActive(false);
            macIcon.SetActive(false);
            webglIcon.SetActive(false);

            switch (device.platformID) {
            case RuntimePlatform.OSXPlayer:
                macIcon.SetActive(true);
                break;

            case RuntimePlatform.WindowsPlayer:
                winIcon.SetActive(true);
                break;

            case RuntimePlatform.Android:
                androidIcon.SetActive(true);
                break;

            case RuntimePlatform.IPhonePlayer:
                iosIcon.SetActive(true);
                break;

            case RuntimePlatform.WebGLPlayer:
                webglIcon.SetActive(true);
                break;

            // Any platform not listed falls back to the editor icon.
            default:
                editorIcon.SetActive(true);
                break;
            }
        }

        public void OnEditDeviceNameClick() {
            scene.audio.Sound.BUTTON.Play();
            editContainer.SetActive(true);
        }

        public void OnCancelRenameDeviceClick() {
            scene.audio.Sound.BUTTON.Play();
            editContainer.SetActive(false);
            // Cancelling discards typed text and restores the stored name for the next edit.
            newName.text = _device.name;
        }

        public void OnSubmitDeviceNameClick() {
            scene.audio.Sound.BUTTON.Play();
            // Trimming comes before the length check, so "  ab  " becomes "ab", which is 2
            // characters, fewer than 3, and is rejected.
            var newDeviceName = newName.text.Trim();
            if (!newDeviceName.CheckLength(MIN_NAME_LENGTH, MAX_NAME_LENGTH)) {
                Dialog.Ok(Models.i18n.Get("error"), Models.i18n.Get("deviceName.minLengthError"));
                return;
            }
            new RenameDevice(
                    new ActionButton(buttonRename),
                    _device,
                    newDeviceName
                )
                .Run(_ => {
                    // The editor closes and the list reloads, so the row shows the name from the
                    // refreshed device list.
                    editContainer.SetActive(false);
                    _deviceManager.Refresh();
                }
                );
        }

        public void OnDeleteDeviceClick() {
            scene.audio.Sound.BUTTON.Play();
            // Deletion only runs after the player confirms with Yes; the list then reloads without
            // the removed device.
            Dialog.YesNo(
                Models.i18n.Get("deleteDeviceTitle"),
                Models.i18n.Get("deleteDeviceText"),
                () => {
                    new DeleteDevice(
                            new ActionButton(buttonDelete),
                            _device
                        )
                        .Run(_ => {
                            _deviceManager.Refresh();
                        });
                });
        }
    }
}
