// Plain stand-in of the Unity engine: the host side that plays the engine's frame loop (not a Unity type).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // A prefab is a GameObject kept under an inactive parent: its scripts don't run, and a clone made by
    // Instantiate is active when the prefab itself is.
    public static class Host
    {
        public static bool quitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Repeating> invokes = new List<Repeating>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        // Run at the start of each frame until they return true.
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static int frame;
        private static HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal class Repeating
        {
            internal MonoBehaviour owner;
            internal MethodInfo method;
            internal float next;
            internal float rate;
        }

        public static void RunFrame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Here this clock only moves by the simulated step, so it tracks deltaTime; in Unity
            // realtimeSinceStartup is wall-clock time and does not depend on how long each frame
            // was said to take.
            Time.realtimeSinceStartup += deltaTime;
            keys = _pressed;
            _pressed = new HashSet<KeyCode>();
            foreach (var tick in tickers.ToArray())
            {
                if (tick())
                {
                    tickers.Remove(tick);
                }
            }
            for (var any = true; any;)
            {
                any = false;
                foreach (var b in behaviours.ToArray().Where(b => b.live && !b.started))
                {
                    b.started = any = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in behaviours.ToArray())
            {
                if (b.live && b.started)
                {
                    Call(b, "Update");
                }
            }
            foreach (var co in coroutines.ToArray())
            {
                co.Step();
                if (co.done)
                {
                    coroutines.Remove(co);
                }
            }
            foreach (var r in invokes.ToArray())
            {
                if (!r.owner)
                {
                    invokes.Remove(r);
                }
                else if (r.owner.isActiveAndEnabled && Time.time >= r.next)
                {
                    r.next += r.rate;
                    Invoke(r.owner, r.method);
                }
            }
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list)
                {
                    DestroyNow(o);
                }
            }
        }

        public static void PressKey(KeyCode key) => _pressed.Add(key);

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        // Raises OnApplicationPause(paused) on every running script, as the device does when the app is put aside.
        public static void Pause(bool paused)
        {
            foreach (var b in behaviours.ToArray().Where(b => b.live))
            {
                Call(b, "OnApplicationPause", paused);
            }
        }

        internal static void DestroyNow(Object o)
        {
            switch (o)
            {
                case GameObject go when !go.destroyed:
                    foreach (var child in go.transform.children.ToArray())
                    {
                        DestroyNow(child.gameObject);
                    }
                    foreach (var c in go.components.ToArray())
                    {
                        DestroyComponent(c);
                    }
                    go.destroyed = true;
                    go.transform.parentValue?.children.Remove(go.transform);
                    objects.Remove(go);
                    break;
                // Destroying a Transform is silently ignored in this stub; Unity also leaves the
                // Transform in place but logs an error telling the caller to destroy the
                // GameObject instead.
                case Transform _:
                case GameObject _:
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && !b.destroyed)
            {
                if (b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable");
                }
                if (b.awoken)
                {
                    Call(b, "OnDestroy");
                }
            }
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                behaviours.Remove(m);
                coroutines.RemoveAll(co => co.owner == m);
            }
        }

        // Brings the scripts of a GameObject and its children in line with their active state.
        internal static void Sync(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
            {
                b.Sync();
            }
            foreach (var child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        // Calls a message on every running script of the GameObject.
        internal static void Message(GameObject go, string name)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => b.live).ToArray())
            {
                Call(b, name);
            }
        }

        internal static void Call(Behaviour target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            if (m != null)
            {
                Invoke(target, m, args);
            }
        }

        internal static MethodInfo Find(Type type, string name, int parameters)
        {
            if (Methods.TryGetValue((type, name, parameters), out var found))
            {
                return found;
            }
            for (var t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            }
            return Methods[(type, name, parameters)] = found;
        }

        // As Unity: an exception in a script is logged and the frame goes on.
        internal static object Invoke(object target, MethodInfo m, params object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
