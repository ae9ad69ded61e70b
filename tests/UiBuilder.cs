using System.Linq;
using System.Reflection;
using prefabs;
using prefabs.ui.hud;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;

namespace tests
{
    // Finds the scene's parts, and builds a Window that stands in for the scene's while a test runs (its Awake
    // takes the static instance; Restore gives it back): the project holds no page for the scene's.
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

        // The scene's Fullscreen window of type T: its instance under the Fullscreen's content, once shown.
        public static T FullscreenWindow<T>() where T : FullscreenWindow
        {
            return Find<T>(((Fullscreen)Instance<Fullscreen>()).content);
        }

        // The scene's head-up display.
        public static UiController Hud()
        {
            return (UiController)Instance<UiController>();
        }

        // The active button named name under parent.
        public static Button Button(GameObject parent, string name)
        {
            return parent.transform.GetComponentsInChildren<Button>().First(b => b.name == name);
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
