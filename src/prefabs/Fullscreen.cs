using System;
using System.Collections.Generic;
using System.Linq;
using drataVio.core;
using prefabs.ui.hud;
using UnityEngine;

namespace prefabs
{
    // Shows one FullscreenWindow at a time over the scene. The windows are the prefabs in `windows`, instantiated
    // under `content` on first use; each window shown over another keeps that one in the history for Back.
    public class Fullscreen : MonoBehaviour
    {
        public FullscreenWindow[] windows;
        public GameObject content;

        private Dictionary<Type, FullscreenWindow> _windows;
        private readonly Stack<FullscreenWindow> _history = new Stack<FullscreenWindow>();
        private FullscreenWindow _current;

        private static Fullscreen _instance;

        private void Awake()
        {
            _instance = this;
            _windows = windows.ToDictionary(w => w.GetType());
            gameObject.SetActive(false);
        }

        public static void Show<T>() where T : FullscreenWindow
        {
            if (_instance._current is T)
            {
                return;
            }
            Show<T>(null);
        }

        public static void Show<T>(Action<T> init) where T : FullscreenWindow
        {
            Fullscreen instance = _instance;
            T window = instance.GetWindow<T>();
            if (instance._current != null && instance._current != window)
            {
                instance._history.Push(instance._current);
                instance._current.SetActive(false);
            }
            scene.audio.Sound.WINDOW_OPEN.Play();
            instance._current = window;
            instance.gameObject.SetActive(true);
            if (init != null)
            {
                init(window);
            }
            window.SetActive(true);
            Switcher.MaybeToggle();
        }

        public static bool IsVisible()
        {
            return _instance._current != null;
        }

        public static bool IsEscapable()
        {
            return _instance._current.IsEscapable();
        }

        // Closes the current window and shows the one it was opened over, if any.
        public static void Back()
        {
            Fullscreen instance = _instance;
            scene.audio.Sound.WINDOW_CLOSE.Play();
            instance._current.SetActive(false);
            instance._current = null;
            if (instance._history.Count > 0)
            {
                instance._current = instance._history.Pop();
                instance._current.SetActive(true);
            }
            else
            {
                instance.gameObject.SetActive(false);
            }
            Switcher.MaybeToggle();
        }

        public static void Hide()
        {
            _instance.Close();
            _instance._history.Clear();
        }

        // The hidden window stays in the history, so Back from the next window returns to it.
        public static void HideKeepingHistory()
        {
            Fullscreen instance = _instance;
            if (instance._current != null)
            {
                instance._history.Push(instance._current);
            }
            instance.Close();
        }

        private void Close()
        {
            if (_current != null)
            {
                _current.SetActive(false);
                _current = null;
            }
            gameObject.SetActive(false);
            Switcher.MaybeToggle();
        }

        private T GetWindow<T>() where T : FullscreenWindow
        {
            FullscreenWindow window;
            if (!_windows.TryGetValue(typeof(T), out window))
            {
                throw new InvalidOperationException("fullscreen window not found (type = " + typeof(T) + ")");
            }
            // A prefab is a root object; its instance sits under the content.
            if (window.transform.parent == null)
            {
                window = content.AddInstance(window);
                window.SetActive(false);
                _windows[typeof(T)] = window;
            }
            return (T)window;
        }
    }
}
