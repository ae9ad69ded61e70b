// Plain stand-in of the Unity engine: Behaviour, MonoBehaviour, coroutines and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledValue = true;
        internal bool awoken;
        internal bool live;
        internal bool started;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                enabledValue = value;
                Sync();
            }
        }

        public bool isActiveAndEnabled => enabledValue && gameObject.activeInHierarchy;

        // Awake once when first active in the hierarchy, then OnEnable/OnDisable as the state changes.
        internal void Sync()
        {
            if (destroyed || !(this is MonoBehaviour))
            {
                return;
            }
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                Host.Call(this, "Awake");
            }
            if (!gameObject.activeInHierarchy)
            {
                Host.coroutines.RemoveAll(co => co.owner == this);
            }
            var want = isActiveAndEnabled;
            if (want == live)
            {
                return;
            }
            live = want;
            Host.Call(this, want ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Host.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            var method = Host.Find(GetType(), methodName, 0);
            Host.invokes.Add(new Host.Repeating { owner = this, method = method, next = Time.time + time, rate = repeatRate });
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> wait;
        internal bool done;

        internal void Step()
        {
            while (!done)
            {
                if (wait != null && !wait())
                {
                    return;
                }
                wait = null;
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        stack.Push(nested);
                        continue;
                    case WaitForSeconds w:
                        var until = Time.time + w.seconds;
                        wait = () => Time.time >= until;
                        return;
                    case AsyncOperation op:
                        wait = () => op.isDone;
                        return;
                    case WWW www:
                        wait = () => www.isDone;
                        return;
                    default:
                        var frame = Host.frame;
                        wait = () => Host.frame > frame;
                        return;
                }
            }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    /// <summary>
    /// This stub does nothing with the attribute: AddComponent never adds the named type, whereas
    /// Unity adds a missing required component alongside the script.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
