using System;
using System.Collections.Generic;
using System.Reflection;
using prefabs;
using prefabs.settings;
using prefabs.ui.hud;
using UnityEngine;
using UnityEngine.UI;

namespace tests
{
    // Builds test objects as a scene holds them, and a Window or Fullscreen that stands in for the scene's
    // while a test runs (their Awake takes the static instance; Restore gives it back).
    public static class UiBuilder
    {
        // The first child of parent that holds a T.
        public static T Find<T>(GameObject parent) where T : Component
        {
            for (int i = 0; i < parent.transform.childCount; i++)
            {
                var found = parent.transform.GetChild(i).GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static Window Window(params Page[] pages)
        {
            var go = ScenePart.Child(null, "TestWindow", false);
            var window = go.AddComponent<Window>();
            window.titleText = ScenePart.Add<Text>(go, "Title");
            window.content = ScenePart.Child(go, "Content");
            window.hudSteady = ScenePart.Add<HudSteady>(go, "HudSteady");
            window.hudSteady.image = ScenePart.Add<Image>(window.hudSteady.gameObject, "Image");
            window.pages = pages;
            go.SetActive(true);
            return window;
        }

        public static Fullscreen Fullscreen(params FullscreenWindow[] windows)
        {
            var go = ScenePart.Child(null, "TestFullscreen", false);
            var fullscreen = go.AddComponent<Fullscreen>();
            fullscreen.content = ScenePart.Child(go, "Content");
            fullscreen.windows = windows;
            go.SetActive(true);
            return fullscreen;
        }

        // The settings window prefab: its navigation shows the settings subpage, then the audio one.
        public static SettingsPageController SettingsWindow()
        {
            var window = ScenePart.Inactive<SettingsPageController>("Settings");
            window.navigation = window.gameObject.AddComponent<FullscreenSubpageNavigation>();
            window.navigation.title = ScenePart.Add<Text>(window.gameObject, "Title");
            window.navigation.subpages = new AFullscreenSubpage[]
            {
                ScenePart.Add<SettingsPage>(window.gameObject, "Settings"), ScenePart.Add<AudioPage>(window.gameObject, "Audio")
            };
            return window;
        }

        // The Fullscreen window of type T: the example's scene holds no prefab of it, so one is added as the
        // scene would hold it. Once shown, the window is the instance under the Fullscreen's content.
        public static T FullscreenWindow<T>() where T : FullscreenWindow
        {
            var windows = ScenePart.Get<Dictionary<Type, FullscreenWindow>>(Instance<Fullscreen>(), "_windows");
            if (!windows.ContainsKey(typeof(T)))
            {
                windows.Add(typeof(T), ScenePart.Inactive<T>(typeof(T).Name));
            }
            return (T)windows[typeof(T)];
        }

        public static object Instance<T>()
        {
            return typeof(T).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        }

        public static void Restore<T>(object instance)
        {
            typeof(T).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, instance);
        }
    }
}
