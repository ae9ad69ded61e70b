using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace tests
{
    // Builds scene objects as the editor's scene holds them (only the fields the scripts use), and reads the
    // state that the engine stand-in keeps internal (animator parameters, playing particles).
    public static class ScenePart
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

        // A component on a new inactive root object (a prefab), so that its fields can be filled before Awake.
        public static T Inactive<T>(string name) where T : Component
        {
            return Add<T>(null, name, false);
        }

        public static T Child<T>(Component parent, string name) where T : Component
        {
            return Add<T>(parent.gameObject, name);
        }

        // Fills a private serialized field, as the scene file does.
        public static void Set(object target, string field, object value)
        {
            Field(target.GetType(), field).SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            return (T)Field(target.GetType(), field).GetValue(target);
        }

        public static bool Triggered(Animator animator, string parameter)
        {
            return Get<Dictionary<int, object>>(animator, "parameters").TryGetValue(Animator.StringToHash(parameter), out var v) && v is true;
        }

        // Calls a method by name, as the engine does for an animation event.
        public static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, null);
        }

        private static FieldInfo Field(System.Type type, string field)
        {
            for (; type != null; type = type.BaseType)
            {
                var f = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }
    }
}
