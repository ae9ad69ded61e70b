using System.Collections.Generic;
using System.Linq;
using drataVio;
using drataVio.core.actions;
using models;
using prefabs.settings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    // The device manager subpage against the server stand-in's devices (state.json and the running device).
    public class DeviceManagerTests
    {
        private static DeviceEntry Entry(GameObject parent)
        {
            var row = ScenePart.Add<DeviceEntry>(parent, "Row");
            ((RectTransform)row.transform).sizeDelta = new Vector2(300, 80);
            row.deviceName = ScenePart.Add<Text>(row.gameObject, "Name");
            row.description = ScenePart.Add<Text>(row.gameObject, "Model");
            row.editContainer = ScenePart.Child(row.gameObject, "Edit", false);
            row.newName = ScenePart.Add<InputField>(row.editContainer, "NewName");
            row.buttonRename = ScenePart.Add<Button>(row.editContainer, "Rename");
            row.buttonDelete = ScenePart.Add<Button>(row.gameObject, "Delete");
            row.editorIcon = ScenePart.Add<Image>(row.gameObject, "Editor");
            row.androidIcon = ScenePart.Add<Image>(row.gameObject, "Android");
            row.iosIcon = ScenePart.Add<Image>(row.gameObject, "iOS");
            row.winIcon = ScenePart.Add<Image>(row.gameObject, "Windows");
            row.macIcon = ScenePart.Add<Image>(row.gameObject, "Mac");
            row.webglIcon = ScenePart.Add<Image>(row.gameObject, "WebGL");
            row.buttonRename.onClick.AddListener(row.OnSubmitDeviceNameClick);
            row.buttonDelete.onClick.AddListener(row.OnDeleteDeviceClick);
            return row;
        }

        // The subpage: a scroller 400 high over rows 80 high, so six rows, with one row as the template.
        private static DeviceManagerPage OpenPage()
        {
            var go = ScenePart.Child(null, "DeviceManager", false);
            var page = go.AddComponent<DeviceManagerPage>();
            var scrollRect = ScenePart.Add<ScrollRect>(go, "Scroller");
            ((RectTransform)scrollRect.transform).sizeDelta = new Vector2(300, 400);
            scrollRect.content = (RectTransform)ScenePart.Child(scrollRect.gameObject, "Content").transform;
            Entry(scrollRect.content.gameObject);
            page.deviceScroller = scrollRect.gameObject.AddComponent<DeviceScroller>();
            go.SetActive(true);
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
            return Rows(page).Single(r => r.deviceName.text == name);
        }

        [Fact]
        public void ListsTheServersDevicesAndRenamesAndDeletesThem()
        {
            TestGame.Start();
            var page = OpenPage();
            try
            {
                TestGame.RunUntil(() => page.deviceScroller.gameObject.activeSelf);
                string own = Application.platform.ToString();
                Assert.Equal(new[] { "Phone", "Tablet", "Desktop", own }, Names(page));
                Assert.True(Row(page, "Phone").androidIcon.gameObject.activeSelf);
                Assert.True(Row(page, "Phone").buttonDelete.gameObject.activeSelf);
                Assert.False(Row(page, own).buttonDelete.gameObject.activeSelf);
                Assert.Equal(VikColor.BLUE, Row(page, own).deviceName.color);

                var desktop = Row(page, "Desktop");
                desktop.OnEditDeviceNameClick();
                desktop.newName.text = "  Office PC ";
                desktop.buttonRename.onClick.Invoke();
                TestGame.RunUntil(() => Names(page).Contains("Office PC"));
                Assert.False(desktop.editContainer.activeSelf);

                var tablet = Row(page, "Tablet");
                tablet.buttonDelete.onClick.Invoke();
                App.instance.dialog.yesButton.onClick.Invoke();
                TestGame.RunUntil(() => !Names(page).Contains("Tablet"));
                Assert.Equal(new[] { "Phone", "Office PC", own }, Names(page));
            }
            finally
            {
                Object.Destroy(page.gameObject);
            }
        }

        [Fact]
        public void ANameOutsideThreeToThirtyTwoCharactersIsRefused()
        {
            TestGame.Start();
            var row = Entry(ScenePart.Child(null, "Devices"));
            row.SetData(new GetDevices.UserDevice { name = "Phone", model = "Pixel 7", token = "a1f3" });
            var dialog = App.instance.dialog;
            try
            {
                row.OnEditDeviceNameClick();
                row.newName.text = "  ab  ";
                row.buttonRename.onClick.Invoke();

                Assert.True(dialog.gameObject.activeSelf);
                Assert.Equal("The name needs 3 to 32 characters.", dialog.text.text);
                Assert.True(row.editContainer.activeSelf);
                Assert.True(row.buttonRename.interactable);
            }
            finally
            {
                dialog.okButton.onClick.Invoke();
                Object.Destroy(row.transform.parent.gameObject);
            }
        }
    }
}
