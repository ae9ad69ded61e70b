/*
 * Drives the settings window the way a player reaches it, through the HUD's Menu button, then
 * finds rows by setting name and presses their buttons. Each test checks the row's display, the
 * value stored under the "setting." key, the Settings objects and the audio mixer. Volume rows are
 * on subpage 1; toggles and the language picker are on subpage 0. The game, the data store and the
 * settings are shared by all tests, so every test undoes its changes in a finally block, and Close
 * turns a setting back on and drops its stored key.
 */
using System;
using System.Linq;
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
    // The rows of the scene's settings window, opened with the HUD's menu button.
    public class SettingsTests
    {
        // The settings window, open on its subpage 0 (settings) or 1 (audio).
        internal static AFullscreenSubpage Subpage(int index)
        {
            TestGame.Start();
            UiBuilder.Button(UiBuilder.Hud().gameObject, "Menu").onClick.Invoke();
            var navigation = UiBuilder.FullscreenWindow<SettingsPageController>().navigation;
            // The subpage is shown before rows are searched, because GetComponentsInChildren skips
            // inactive objects by default, and the navigation test below shows that an unchosen
            // subpage is inactive.
            navigation.Show(navigation.subpages[index]);
            return navigation.subpages[index];
        }

        private static T Row<T>(int subpage, string settingName) where T : ASetting
        {
            // Single throws when no row, or more than one row, carries the name, so a renamed or
            // duplicated row fails here rather than in a later assertion.
            return Subpage(subpage).GetComponentsInChildren<T>().Single(r => r.settingName == settingName);
        }

        private static RangeSetting VolumeRow(string settingName, int stored)
        {
            TestGame.Start();
            // The level is stored before the window opens so the row shows it from the start; each
            // test then reads its changes back from this same key.
            DataStore.SetInt("setting." + settingName, stored);
            return Row<RangeSetting>(1, settingName);
        }

        private static void Close(string settingName)
        {
            Fullscreen.Hide();
            DataStore.DeleteKey("setting." + settingName);
            // Turning the setting back on after its key is deleted leaves the next test with the
            // setting enabled, whatever this one did to it.
            Settings.instance[settingName].SetValue(true);
        }

        [Fact]
        public void TheUpButtonRaisesTheMusicVolume()
        {
            var row = VolumeRow("music", 6);
            try
            {
                row.up.onClick.Invoke();

                Assert.Equal("7", row.display.text);
                Assert.Equal(7, DataStore.GetInt("setting.music"));
                // Level 7 of 10 traced through the curve: log(89 * 0.7 + 1) = log(63.3), divided
                // by log(90) gives about 0.922, times 80 minus 80 gives about -6.26 dB, compared
                // to three decimals.
                Assert.Equal(Math.Log(89 * 0.7 + 1) / Math.Log(90) * 80 - 80, SoundControllerTests.Mixer("musicVolume"), 3);
            }
            finally
            {
                Close("music");
            }
        }

        [Fact]
        public void MuteKeepsTheLevelAndAStepUnmutesToIt()
        {
            var row = VolumeRow("sound", 4);
            try
            {
                // The sign of the stored value carries the mute and its size carries the level, so
                // level 4 muted is stored as -4 and the display keeps showing 4, dimmed.
                row.toggle.onClick.Invoke();

                Assert.Equal("4", row.display.text);
                Assert.Equal(VikColor.WHITE_A64, row.display.color);
                Assert.True(row.off.gameObject.activeSelf);
                Assert.False(Settings.SOUND.IsEnabled());
                Assert.Equal(-4, DataStore.GetInt("setting.sound"));
                Assert.Equal(-80f, SoundControllerTests.Mixer("sfxVolume"));

                // A step up while muted restores the kept level 4 instead of moving on to 5, and
                // it switches sound back on.
                row.up.onClick.Invoke();

                Assert.Equal(4, DataStore.GetInt("setting.sound"));
                Assert.Equal(VikColor.WHITE, row.display.color);
                Assert.False(row.off.gameObject.activeSelf);
                Assert.True(Settings.SOUND.IsEnabled());
            }
            finally
            {
                Close("sound");
            }
        }

        [Theory]
        [InlineData(10, true)]
        [InlineData(0, false)]
        public void StepsStopAtTheBounds(int bound, bool up)
        {
            var row = VolumeRow("ambience", bound);
            try
            {
                var button = up ? row.up : row.down;
                // The button is disabled at the bound, but onClick.Invoke below runs its handler
                // anyway, so the row itself must refuse to step past 0 or 10.
                Assert.False(button.interactable);

                button.onClick.Invoke();

                Assert.Equal(bound.ToString(), row.display.text);
                Assert.Equal(bound, DataStore.GetInt("setting.ambience"));
            }
            finally
            {
                Close("ambience");
            }
        }

        [Fact]
        public void TheMusicToggleSwitchesMusicOffAndOn()
        {
            var row = Row<ToggleSetting>(0, "music");
            Assert.Equal("Music", row.label.text);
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
                Close("music");
            }
        }

        // The language picker, on English as the game started.
        private static LanguageSetting LanguageRow()
        {
            // The first language picker is taken, and the stored language, the row's private
            // default index and the dropdown are all set to English, so each test starts from the
            // same choice.
            var row = Subpage(0).GetComponentsInChildren<LanguageSetting>()[0];
            DataStore.SetString("language", "en");
            ScenePart.Set(row, "_defaultIndex", Language.IndexByIso("en"));
            // Setting a Unity Dropdown's value to the index it already holds raises no change
            // event, so this line does not open the confirmation dialog.
            row.languages.value = Language.IndexByIso("en");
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
                // The quit flag and the stored language are shared state, so they are reset here
                // even when an assertion above fails.
                Host.quitRequested = false;
                DataStore.SetString("language", "en");
                Fullscreen.Hide();
            }
        }

        [Fact]
        public void DecliningTheLanguageChangeKeepsTheLanguage()
        {
            var row = LanguageRow();
            try
            {
                row.languages.value = Language.IndexByIso("de");
                // Declining puts the dropdown back on the default index that LanguageRow set and
                // closes the dialog without storing a language or quitting.
                App.instance.dialog.noButton.onClick.Invoke();

                Assert.Equal(Language.IndexByIso("en"), row.languages.value);
                Assert.Equal("en", DataStore.GetString("language", null));
                Assert.False(Host.quitRequested);
                Assert.False(App.instance.dialog.gameObject.activeSelf);
            }
            finally
            {
                Fullscreen.Hide();
            }
        }

        [Fact]
        public void TheSettingsWindowGoesToTheAudioSubpageAndBackAndReopensOnTheCurrentOne()
        {
            var settings = Subpage(0);
            var navigation = UiBuilder.FullscreenWindow<SettingsPageController>().navigation;
            var audio = navigation.subpages[1];
            Assert.Equal("Settings", navigation.title.text);

            UiBuilder.Button(settings.gameObject, "AudioButton").onClick.Invoke();
            Assert.Equal("Volume", navigation.title.text);
            Assert.False(settings.gameObject.activeSelf);
            // Hiding and then showing the window must reopen it on the audio subpage, so the
            // window keeps its current subpage across a hide.
            Fullscreen.Hide();
            Fullscreen.Show<SettingsPageController>();
            Assert.Equal("Volume", navigation.title.text);
            Assert.True(audio.gameObject.activeSelf);

            UiBuilder.Button(audio.gameObject, "Back").onClick.Invoke();
            Assert.Equal("Settings", navigation.title.text);
            Assert.True(settings.gameObject.activeSelf && !audio.gameObject.activeSelf);
            Fullscreen.Hide();
        }

        [Fact]
        public void TheListRowShowsItsValuesSpriteAndCallsOnlyTheLatestHandler()
        {
            TestGame.Start();
            // The row is built on an inactive object and activated only once its fields are set,
            // so its start-up code already finds the icon, texts and list box in place.
            var go = ScenePart.Child(null, "List", false);
            var row = go.AddComponent<ListSetting>();
            row.icon = ScenePart.Add<Image>(go, "Icon");
            row.label = ScenePart.Add<Text>(go, "Label");
            row.hint = ScenePart.Add<Text>(go, "Hint");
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
                // The count for the replaced handler is taken after the second Init, so only the
                // SetValue call below could change it.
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
