/*
 * Opens the device manager from the settings subpage, then renames and deletes devices through the
 * rows' buttons and the App's dialog. Rows are read as the scroll content's active children in
 * child order. Hidden pooled rows are therefore not counted, and the order asserted is the display
 * order. Tests that open the page hide the fullscreen window in finally.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio;
using drataVio.core.actions;
using models;
using prefabs;
using prefabs.settings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    // The device manager of the scene's settings window against the server stand-in's devices (state.json and
    // the running device).
    public class DeviceManagerTests
    {
        // The settings subpage's devices button shows the device manager, which lists the devices once they came.
        private static DeviceManagerPage OpenPage()
        {
            var settings = SettingsTests.Subpage(0);
            UiBuilder.Button(settings.gameObject, "DevicesButton").onClick.Invoke();
            // Single throws unless the settings window holds exactly one DeviceManagerPage among
            // its subpages.
            var page = UiBuilder.FullscreenWindow<SettingsPageController>().navigation.subpages.OfType<DeviceManagerPage>().Single();
            TestGame.RunUntil(() => page.deviceScroller.gameObject.activeSelf);
            return page;
        }

        private static List<DeviceEntry> Rows(DeviceManagerPage page)
        {
            var content = page.deviceScroller.GetComponent<ScrollRect>().content;
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i))
                .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<DeviceEntry>()).ToList();
        }

        private static string[] Names(DeviceManagerPage page)
        {
            return Rows(page).Select(r => r.deviceName.text).ToArray();
        }

        private static DeviceEntry Row(DeviceManagerPage page, string name)
        {
            // Single also throws when two active rows show the same name, which keeps the lookups
            // below unambiguous.
            return Rows(page).Single(r => r.deviceName.text == name);
        }

        [Fact]
        public void ListsTheServersDevicesAndRenamesAndDeletesThem()
        {
            TestGame.Start();
            var page = OpenPage();
            try
            {
                // The running device is named after Application.platform, listed last, drawn in
                // blue, and has no delete button.
                string own = Application.platform.ToString();
                Assert.Equal(new[] { "Phone", "Tablet", "Desktop", own }, Names(page));
                Assert.True(Row(page, "Phone").androidIcon.gameObject.activeSelf);
                Assert.True(Row(page, "Phone").buttonDelete.gameObject.activeSelf);
                Assert.False(Row(page, own).buttonDelete.gameObject.activeSelf);
                Assert.Equal(VikColor.BLUE, Row(page, own).deviceName.color);

                var desktop = Row(page, "Desktop");
                UiBuilder.Button(desktop.gameObject, "Edit").onClick.Invoke();
                // The list later shows "Office PC", so the entered name is trimmed before it is
                // saved, and a successful rename closes the edit container.
                desktop.newName.text = "  Office PC ";
                desktop.buttonRename.onClick.Invoke();
                TestGame.RunUntil(() => Names(page).Contains("Office PC"));
                Assert.False(desktop.editContainer.activeSelf);

                var tablet = Row(page, "Tablet");
                tablet.buttonDelete.onClick.Invoke();
                // Deleting asks for confirmation first. The row goes only after yes and the
                // server's answer, and the remaining rows keep their order.
                App.instance.dialog.yesButton.onClick.Invoke();
                TestGame.RunUntil(() => !Names(page).Contains("Tablet"));
                Assert.Equal(new[] { "Phone", "Office PC", own }, Names(page));
            }
            finally
            {
                Fullscreen.Hide();
            }
        }

        // A list whose content holds more rows than its 400 high viewport needs uses them when it grows to 800.
        [Fact]
        public void AGrowingListUsesTheRowsItsContentHeld()
        {
            TestGame.Start();
            // A copy of the page's scroller is placed under a new List object outside the
            // fullscreen window. Six copies of the content's first row then make seven rows before
            // the list grows.
            var scroller = Object.Instantiate(((Fullscreen)UiBuilder.Instance<Fullscreen>()).windows.OfType<SettingsPageController>().Single()
                .navigation.subpages.OfType<DeviceManagerPage>().Single().deviceScroller, ScenePart.Child(null, "List").transform);
            var content = scroller.GetComponent<ScrollRect>().content;
            for (int i = 0; i < 6; i++)
            {
                Object.Instantiate(content.GetChild(0), content);
            }
            // One frame passes at the original size before the height becomes 800 and eleven
            // devices are set.
            TestGame.Frames(1);
            ((RectTransform)scroller.transform).sizeDelta = new Vector2(300, 800);
            scroller.SetData(Enumerable.Range(0, 11).Select(i => new GetDevices.UserDevice { name = "Device " + i }).ToArray());

            Assert.Equal(11, Enumerable.Range(0, content.childCount).Count(i => content.GetChild(i).gameObject.activeSelf));
            // Destroying the List parent also removes the copied scroller and all its rows.
            Object.Destroy(scroller.transform.parent.gameObject);
        }

        [Fact]
        public void ANameOutsideThreeToThirtyTwoCharactersIsRefusedAndCancelKeepsTheName()
        {
            var row = Row(OpenPage(), "Phone");
            var dialog = App.instance.dialog;
            try
            {
                UiBuilder.Button(row.gameObject, "Edit").onClick.Invoke();
                // Untrimmed, "  ab  " has six characters. It is still refused, so the length is
                // taken after trimming: two characters, below three. The edit container stays open
                // and rename stays clickable.
                row.newName.text = "  ab  ";
                row.buttonRename.onClick.Invoke();

                Assert.True(dialog.gameObject.activeSelf);
                Assert.Equal("The name needs 3 to 32 characters.", dialog.text.text);
                Assert.True(row.editContainer.activeSelf);
                Assert.True(row.buttonRename.interactable);
                dialog.okButton.onClick.Invoke();

                // Cancel closes the editor and sets the input back to the row's current name.
                UiBuilder.Button(row.editContainer, "Cancel").onClick.Invoke();
                Assert.False(row.editContainer.activeSelf);
                Assert.Equal("Phone", row.newName.text);
            }
            finally
            {
                Fullscreen.Hide();
            }
        }
    }
}
