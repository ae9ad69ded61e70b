using System;
using drataVio;
using drataVio.core;
using drataVio.models.types;
using models;
using prefabs;
using prefabs.settings;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace tests
{
    // The settings rows as the settings window holds them, with their buttons wired as in the scene.
    public class SettingsTests
    {
        private static void Labels(ASetting row, string settingName)
        {
            row.settingName = settingName;
            row.icon = ScenePart.Add<Image>(row.gameObject, "Icon");
            row.label = ScenePart.Add<Text>(row.gameObject, "Label");
            row.hint = ScenePart.Add<Text>(row.gameObject, "Hint");
        }

        private static RangeSetting VolumeRow<T>(string settingName, int stored) where T : AAudioSetting
        {
            TestGame.Start();
            DataStore.SetInt("setting." + settingName, stored);
            var go = ScenePart.Child(null, settingName, false);
            var row = go.AddComponent<RangeSetting>();
            Labels(row, settingName);
            row.up = ScenePart.Add<Button>(go, "Up");
            row.down = ScenePart.Add<Button>(go, "Down");
            row.toggle = ScenePart.Add<Button>(go, "Mute");
            row.display = ScenePart.Add<Text>(go, "Display");
            row.off = ScenePart.Add<Image>(go, "Off");
            row.model = go.AddComponent<T>();
            row.up.onClick.AddListener(row.OnButtonUpClick);
            row.down.onClick.AddListener(row.OnButtonDownClick);
            row.toggle.onClick.AddListener(row.OnToggleClick);
            go.SetActive(true);
            return row;
        }

        private static void Close(Component row, string settingName)
        {
            Object.Destroy(row.gameObject);
            DataStore.DeleteKey("setting." + settingName);
            Settings.instance[settingName].SetValue(true);
        }

        [Fact]
        public void TheUpButtonRaisesTheMusicVolume()
        {
            var row = VolumeRow<MusicSetting>("music", 6);
            try
            {
                row.up.onClick.Invoke();

                Assert.Equal("7", row.display.text);
                Assert.Equal(7, DataStore.GetInt("setting.music"));
                Assert.Equal(Math.Log(89 * 0.7 + 1) / Math.Log(90) * 80 - 80, SoundControllerTests.Mixer("musicVolume"), 3);
            }
            finally
            {
                Close(row, "music");
            }
        }

        [Fact]
        public void MuteKeepsTheLevelAndAStepUnmutesToIt()
        {
            var row = VolumeRow<SoundSetting>("sound", 4);
            try
            {
                row.toggle.onClick.Invoke();

                Assert.Equal("4", row.display.text);
                Assert.Equal(VikColor.WHITE_A64, row.display.color);
                Assert.True(row.off.gameObject.activeSelf);
                Assert.False(Settings.SOUND.IsEnabled());
                Assert.Equal(-4, DataStore.GetInt("setting.sound"));
                Assert.Equal(-80f, SoundControllerTests.Mixer("sfxVolume"));

                row.up.onClick.Invoke();

                Assert.Equal(4, DataStore.GetInt("setting.sound"));
                Assert.Equal(VikColor.WHITE, row.display.color);
                Assert.False(row.off.gameObject.activeSelf);
                Assert.True(Settings.SOUND.IsEnabled());
            }
            finally
            {
                Close(row, "sound");
            }
        }

        [Theory]
        [InlineData(10, true)]
        [InlineData(0, false)]
        public void StepsStopAtTheBounds(int bound, bool up)
        {
            var row = VolumeRow<AmbienceSetting>("ambience", bound);
            try
            {
                var button = up ? row.up : row.down;
                Assert.False(button.interactable);

                button.onClick.Invoke();

                Assert.Equal(bound.ToString(), row.display.text);
                Assert.Equal(bound, DataStore.GetInt("setting.ambience"));
            }
            finally
            {
                Close(row, "ambience");
            }
        }

        [Fact]
        public void TheMusicToggleSwitchesMusicOffAndOn()
        {
            TestGame.Start();
            var go = ScenePart.Child(null, "MusicToggle", false);
            var row = go.AddComponent<ToggleSetting>();
            Labels(row, "music");
            row.toggle = ScenePart.Add<Button>(go, "Toggle");
            row.on = ScenePart.Add<Image>(go, "On");
            row.off = ScenePart.Add<Image>(go, "Off");
            go.AddComponent<GenericToggleSetting>().toggle = row;
            row.toggle.onClick.AddListener(row.OnToggleClick);
            go.SetActive(true);
            var music = SoundControllerTests.Source("musicDefault");
            try
            {
                Assert.True(row.on.gameObject.activeSelf);

                row.toggle.onClick.Invoke();
                Assert.True(row.off.gameObject.activeSelf);
                Assert.False(row.on.gameObject.activeSelf);
                Assert.False(music.isPlaying);
                Assert.Equal(0, DataStore.GetInt("setting.music"));

                row.toggle.onClick.Invoke();
                Assert.True(row.on.gameObject.activeSelf);
                Assert.True(music.isPlaying);
                Assert.Equal(1, DataStore.GetInt("setting.music"));
            }
            finally
            {
                Close(row, "music");
            }
        }

        private static LanguageSetting LanguageRow()
        {
            TestGame.Start();
            DataStore.SetString("language", "en");
            var go = ScenePart.Child(null, "Language", false);
            var row = go.AddComponent<LanguageSetting>();
            row.label = ScenePart.Add<Text>(go, "Label");
            row.hint = ScenePart.Add<Text>(go, "Hint");
            row.languages = ScenePart.Add<Dropdown>(go, "Languages");
            row.languages.onValueChanged.AddListener(row.OnValueChanged);
            go.SetActive(true);
            return row;
        }

        [Fact]
        public void PickingALanguageAsksAndRestartsInIt()
        {
            var row = LanguageRow();
            var dialog = App.instance.dialog;
            try
            {
                Assert.Equal("Language", row.label.text);
                Assert.Equal("English", row.languages.options[row.languages.value].text);

                row.languages.value = Language.IndexByIso("fr");
                Assert.True(dialog.gameObject.activeSelf);
                Assert.Equal("Change language", dialog.titleText.text);

                dialog.yesButton.onClick.Invoke();
                Assert.Equal("fr", DataStore.GetString("language", null));
                Assert.True(Host.quitRequested);
            }
            finally
            {
                Host.quitRequested = false;
                DataStore.SetString("language", "en");
                Object.Destroy(row.gameObject);
            }
        }

        [Fact]
        public void DecliningTheLanguageChangeKeepsTheLanguage()
        {
            var row = LanguageRow();
            try
            {
                row.languages.value = Language.IndexByIso("de");
                App.instance.dialog.noButton.onClick.Invoke();

                Assert.Equal(Language.IndexByIso("en"), row.languages.value);
                Assert.Equal("en", DataStore.GetString("language", null));
                Assert.False(Host.quitRequested);
                Assert.False(App.instance.dialog.gameObject.activeSelf);
            }
            finally
            {
                Object.Destroy(row.gameObject);
            }
        }

        [Fact]
        public void TheSettingsWindowOpensOnItsFirstSubpageWithItsTitle()
        {
            TestGame.Start();
            var scene = UiBuilder.Instance<Fullscreen>();
            var fullscreen = UiBuilder.Fullscreen(UiBuilder.SettingsWindow());
            try
            {
                Fullscreen.Show<SettingsPageController>();

                var window = UiBuilder.Find<SettingsPageController>(fullscreen.content);
                Assert.Equal("Settings", window.navigation.title.text);
                Assert.True(UiBuilder.Find<SettingsPage>(window.gameObject).gameObject.activeSelf);
                Assert.False(UiBuilder.Find<AudioPage>(window.gameObject).gameObject.activeSelf);
            }
            finally
            {
                UiBuilder.Restore<Fullscreen>(scene);
                Object.Destroy(fullscreen.gameObject);
            }
        }

        [Fact]
        public void TheListRowShowsItsValuesSpriteAndCallsOnlyTheLatestHandler()
        {
            TestGame.Start();
            var go = ScenePart.Child(null, "List", false);
            var row = go.AddComponent<ListSetting>();
            Labels(row, "quality");
            row.listbox = ScenePart.Add<ListBox>(go, "ListBox");
            var low = new Sprite();
            var high = new Sprite();
            row.listbox.sprites = new[] { low, high };
            go.SetActive(true);
            int first = 0, latest = 0;
            try
            {
                row.Init(1, l => first++);
                Assert.Same(high, row.icon.sprite);
                row.Init(0, l => latest++);
                int firstBefore = first;

                row.listbox.SetValue(1);
                Assert.Same(high, row.icon.sprite);
                Assert.Equal(1, latest);
                Assert.Equal(firstBefore, first);

                // A value without a sprite keeps the icon.
                row.listbox.SetValue(5);
                Assert.Same(high, row.icon.sprite);
            }
            finally
            {
                Object.Destroy(go);
            }
        }
    }
}
