using System;
using System.Collections.Generic;
using System.Reflection;
using prefabs;
using UnityEngine;

namespace tests
{
    // Scene objects as a prefab holds them: components on new objects, private serialized fields filled.
    public static class Parts
    {
        // A component on a new inactive object, so that its fields can be filled before Awake.
        public static T Inactive<T>(string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        public static T Child<T>(Component parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        // The Fullscreen window of type T: the example's scene holds no prefab of it, so one is added as the
        // scene would hold it. Once shown, the window is the instance under the Fullscreen's content.
        public static T Window<T>() where T : FullscreenWindow
        {
            object fullscreen = typeof(Fullscreen).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            var windows = (Dictionary<Type, FullscreenWindow>)Get(fullscreen, "_windows");
            if (!windows.ContainsKey(typeof(T)))
            {
                windows.Add(typeof(T), Inactive<T>(typeof(T).Name));
            }
            return (T)windows[typeof(T)];
        }

        public static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .SetValue(target, value);
        }
    }
}
