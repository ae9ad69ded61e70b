/*
 * Window shell that shows one Page at a time, chosen by its concrete type, with a title bar and a
 * close button. Awake registers the static instance, indexes the configured pages by type and
 * hides the window. The static Show, Hide and Refresh calls then act on that instance. ShowWindow
 * hides any current page, runs an optional init callback, activates the page and sets the title.
 * It stops early if the page closed the window meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using drataVio.core;
using prefabs.ui;
using prefabs.ui.hud;

namespace prefabs
{
    public class Window : MonoBehaviour
    {
        public Text titleText;
        public GameObject content;
        public Page[] pages;
        public HudSteady hudSteady = null;

        /// <summary>
        /// Keyed by each page's concrete type; two pages of the same type make Awake throw.
        /// </summary>
        private Dictionary<Type, Page> _pages;
        /// <summary>
        /// Non-null exactly while the window is open; HideWindow and ShowWindow keep the window's
        /// active state in step with it.
        /// </summary>
        private Page _current;

        private static Window _instance;

        private static Window GetInstance()
        {
            return _instance;
        }

        public void OnCloseClick()
        {
            scene.audio.Sound.WINDOW_CLOSE.Play();
            HideWindow();
        }

        public static bool IsVisible()
        {
            // Every static member assumes Awake has already set _instance.
            return GetInstance().gameObject.activeSelf;
        }

        public static void Show<T>() where T : Page
        {
            Window instance = GetInstance();
            // Reopening the page already shown is ignored, with no sound. The init overload below
            // always reshows.
            if (instance._current is T)
            {
                return;
            }
            scene.audio.Sound.WINDOW_OPEN.Play();
            instance.ShowWindow(instance.GetPage<T>(), null);
        }

        public static void Show<T>(Action<T> init) where T : Page
        {
            if (init == null)
            {
                throw new ArgumentException("init is null");
            }
            Window instance = GetInstance();
            scene.audio.Sound.WINDOW_OPEN.Play();
            instance.ShowWindow(instance.GetPage<T>(), init);
        }

        public static void Hide()
        {
            Window instance = GetInstance();
            scene.audio.Sound.WINDOW_CLOSE.Play();
            instance.HideWindow();
        }

        public static void HideSilently()
        {
            Window instance = GetInstance();
            instance.HideWindow();
        }

        public static void Refresh()
        {
            Window instance = GetInstance();
            // Unity's bool conversion also treats a destroyed page as absent.
            if (instance._current)
            {
                instance.titleText.text = instance._current.GetTitle();
            }
        }

        private void Awake()
        {
            _instance = this;
            _pages = new Dictionary<Type, Page>(pages.Length);
            foreach (Page page in pages)
            {
                _pages.Add(page.GetType(), page);
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Throws when the window's or any page's active state disagrees with _current. Calls to it
        /// are compiled out unless DEBUG is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void Validate()
        {
            if (_current)
            {
                if (!gameObject.activeSelf)
                {
                    throw new InvalidOperationException(
                        "current = " + _current.GetType().Name + ", but window not active"
                    );
                }
                if (!_current.gameObject.activeSelf)
                {
                    throw new InvalidOperationException(
                        "current = " + _current.GetType().Name + ", but page not active"
                    );
                }
            }
            else
            {
                if (gameObject.activeSelf)
                {
                    throw new InvalidOperationException(
                        "no current, but window active"
                    );
                }
                string[] pages = this.pages
                    .Where(p => p.gameObject.activeSelf)
                    .Select(p => p.GetType().Name)
                    .ToArray();
                if (pages.Length > 0)
                {
                    throw new InvalidOperationException(
                        "no current, but page(s) " + string.Join(", ", pages) + " active"
                    );
                }
            }
        }

        public void HideWindow()
        {
            gameObject.SetActive(false);
            if (_current)
            {
                HideCurrent();
            }
            Switcher.MaybeToggle();
        }

        private void HideCurrent()
        {
            _current.SetActive(false);
            _current = null;
        }

        private void ShowWindow<T>(T t, Action<T> init) where T : Page
        {
            if (_current)
            {
                HideCurrent();
            }
            gameObject.SetActive(true);
            _current = t;
            if (init != null)
            {
                // init may close the window, for example by calling Hide, which clears _current.
                // The method then stops without activating the page.
                init(t);
                if (_current == null)
                {
                    Debug.LogWarning("Window " + typeof(T).Name + " self-closed after init()");
                    return;
                }
            }
            hudSteady.SetOldSprite();
            t.SetActive(true);
            // Activating the page can also close the window, so _current is checked again before
            // the title is set.
            if (_current == null)
            {
                Debug.LogWarning("Window " + typeof(T).Name + " self-closed after SetActive(true)");
                return;
            }
            titleText.text = _current.GetTitle();
            Switcher.MaybeToggle();
        }

        private T GetPage<T>() where T : Page
        {
            Page page;
            if (!_pages.TryGetValue(typeof(T), out page))
            {
                throw new InvalidOperationException("page not found (type = " + typeof(T) + ")");
            }
            // On first use, an instance of the page is added under content and replaces the prefab
            // in the index, so later lookups reuse it.
            if (!page.IsInstantiated())
            {
                page = content.AddInstance(page);
                _pages[typeof(T)] = page;
            }
            return page as T;
        }
    }
}
