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
        public static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
        {
            return Child(parent, name, active).AddComponent<T>();
        }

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

        // A prefab: an inactive root object.
        public static T Prefab<T>() where T : Component
        {
            return Add<T>(null, typeof(T).Name, false);
        }

        public static Window Window(params Page[] pages)
        {
            var go = Child(null, "TestWindow", false);
            var window = go.AddComponent<Window>();
            window.titleText = Add<Text>(go, "Title");
            window.content = Child(go, "Content");
            window.hudSteady = Add<HudSteady>(go, "HudSteady");
            window.hudSteady.image = Add<Image>(window.hudSteady.gameObject, "Image");
            window.pages = pages;
            go.SetActive(true);
            return window;
        }

        public static Fullscreen Fullscreen(params FullscreenWindow[] windows)
        {
            var go = Child(null, "TestFullscreen", false);
            var fullscreen = go.AddComponent<Fullscreen>();
            fullscreen.content = Child(go, "Content");
            fullscreen.windows = windows;
            go.SetActive(true);
            return fullscreen;
        }

        // The settings window prefab: its navigation shows the settings subpage, then the audio one.
        public static SettingsPageController SettingsWindow()
        {
            var window = Prefab<SettingsPageController>();
            window.navigation = window.gameObject.AddComponent<FullscreenSubpageNavigation>();
            window.navigation.title = Add<Text>(window.gameObject, "Title");
            window.navigation.subpages = new AFullscreenSubpage[]
            {
                Add<SettingsPage>(window.gameObject, "Settings"), Add<AudioPage>(window.gameObject, "Audio")
            };
            return window;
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
