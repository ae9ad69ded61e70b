// Plain stand-in of the Unity engine: Object, GameObject and Component with Unity's null semantics and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string _name = "";

        public string name
        {
            get => this is Component c ? c.gameObject._name : _name;
            set
            {
                if (this is Component c)
                {
                    c.gameObject._name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Plain reference identity in this stub, so a destroyed object is not Equals to null;
        /// Unity's Object.Equals goes through the same null-aware comparison as ==.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            clone._name = source._name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            if (worldPositionStays)
            {
                clone.transform.position = source.transform.position;
                clone.transform.rotation = source.transform.rotation;
            }
            clone.transform.SetParent(parent, worldPositionStays);
            Host.Sync(clone);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source._name, source.transform.GetType());
            go.activeSelfValue = source.activeSelf;
            map[source] = go;
            var st = source.transform;
            var ct = go.transform;
            ct.localPositionValue = st.localPositionValue;
            ct.localRotationValue = st.localRotationValue;
            ct.localScaleValue = st.localScaleValue;
            if (st is RectTransform sr)
            {
                var cr = (RectTransform)ct;
                cr.sizeDeltaValue = sr.sizeDeltaValue;
                cr.anchoredPosition = sr.anchoredPosition;
            }
            map[st] = ct;
            foreach (var c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in st.children)
            {
                var childClone = CloneTree(child.gameObject, map);
                childClone.transform.parentValue = ct;
                ct.children.Add(childClone.transform);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            // The loop stops before Behaviour's own fields, so enabledValue is not copied and a
            // clone of a disabled script comes out enabled here, while Unity's Instantiate keeps
            // each component's enabled state.
            for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // as Unity: serialized fields are copied, others keep their initial values
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly) && !f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var clone) ? clone : o;
                // as Unity's persistent calls: a listener on an object of the copied hierarchy calls its copy, and one
                // given objects of the copied hierarchy (a closure over them) is given their copies
                case Events.UnityEventBase e:
                    var copiedEvent = (Events.UnityEventBase)Activator.CreateInstance(e.GetType());
                    foreach (var call in e.listeners)
                    {
                        // A listener whose target Object lies outside the copied hierarchy maps to
                        // null and is dropped here, whereas a persistent call in Unity keeps
                        // pointing at that outside object in the clone.
                        object copiedTarget = call.Target is Object target ? (map.TryGetValue(target, out var t) ? t : null) : CopyClosure(call.Target, map);
                        if (copiedTarget != null)
                        {
                            copiedEvent.listeners.Add(Delegate.CreateDelegate(call.GetType(), copiedTarget, call.Method));
                        }
                    }
                    return copiedEvent;
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                    var array = (Array)a.Clone();
                    for (var i = 0; i < array.Length; i++)
                    {
                        array.SetValue(Remap(array.GetValue(i), map), i);
                    }
                    return array;
                case IList l when l.GetType().IsGenericType && typeof(Object).IsAssignableFrom(l.GetType().GetGenericArguments()[0]):
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l)
                    {
                        list.Add(Remap(item, map));
                    }
                    return list;
                // as Unity: an own [Serializable] class is copied by value, its references remapped
                case object o when o.GetType().IsSerializable && o.GetType().IsClass && !(o is Delegate) && o.GetType().Assembly != typeof(object).Assembly:
                    var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(o.GetType());
                    foreach (var f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        f.SetValue(copy, Remap(f.GetValue(o), map));
                    }
                    return copy;
            }
            return value;
        }

        private static object CopyClosure(object closure, Dictionary<Object, Object> map)
        {
            var fields = closure?.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
            if (fields == null || !fields.Any(f => f.GetValue(closure) is Object o && map.ContainsKey(o)))
            {
                return null;
            }
            var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(closure.GetType());
            foreach (var f in fields)
            {
                f.SetValue(copy, Remap(f.GetValue(closure), map));
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Host.pendingDestroy.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target is Component c ? c.gameObject : (GameObject)target;
            go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool keepOnLoad;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Host.objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            Host.Sync(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b)
            {
                b.Sync();
            }
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal void Attach(Component c)
        {
            c.gameObjectValue = this;
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Host.behaviours.Add(m);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject => gameObjectValue;

        public Transform transform => gameObjectValue.transform;

        public T GetComponent<T>() => gameObjectValue.GetComponent<T>();

        public T[] GetComponents<T>() => gameObjectValue.components.OfType<T>().ToArray();

        // Children switched off are left out; the object itself is always searched.
        public T[] GetComponentsInChildren<T>()
        {
            var result = new List<T>();
            Collect(transform, result);
            return result.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> result)
        {
            result.AddRange(t.gameObject.components.OfType<T>());
            foreach (var child in t.children)
            {
                if (child.gameObject.activeSelf)
                {
                    Collect(child, result);
                }
            }
        }
    }
}
