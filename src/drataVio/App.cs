/*
 * Boots the app as the scene-wide App behaviour. Awake sets the frame rate and culture, starts the
 * helpers, subscribes to constants and localization changes, loads both data sets from file and
 * fires the combined model updates. Start waits for the socket connection and the game scene load
 * together. It then hands over to the game scene, starts the late services, forwards action and
 * socket end events to ServerEventStore, and resolves readyPromise. Update drives the shared
 * promiseTimer. Static members expose server-adjusted time, the chosen culture, and URL and store
 * navigation.
 */
using System;
using System.Threading;
using System.Globalization;
using core.helper;
using core.unityAds;
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using drataVio.models.chat;
using drataVio.models.manager;
using RSG;
using scene;
using Debug = drataVio.core.Debug;
using prefabs;
using UnityEngine;

namespace drataVio
{
    public class App : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and null before it. Static callers such as Feedback and Request reach the
        /// scene's App through this field.
        /// </summary>
        public static App instance;

        public readonly static string UNITY_ID = "YOUR_UNITY_PROJECT_ID";
        public readonly static string APP_VERSION = "1.0.7";
        public readonly static string IOS_STORE_ID = "YOUR_IOS_STORE_ID";

        public Request request;
        public SceneController sceneController;
        public GameObject baseUI;

        public Camera baseCamera;
        public AudioListener baseAudioListener;

        public Dialog dialog;
        public FeedbackController feedback;

        public UpdateWarning updateWarning;
        public UserBlocked userBlocked;
        public GameObject lowMemoryWarning;
        public ReviewPopup reviewPopupPrefab;

        [NonSerialized] public DeviceIdentifier deviceIdentifier;

        /// <summary>
        /// Offset added to the local UTC clock to estimate server time. Request recomputes it from
        /// each response that carries server timestamps, and it stays zero until the first such
        /// response.
        /// </summary>
        public static TimeSpan serverTimeDelta = new TimeSpan(0);

        private static CultureInfo _currentCulture;

        /// <summary>
        /// Shared timer for delayed promises. It advances only through App.Update, so every
        /// WaitFor, including NetworkStatus's start-up wait and the low-memory warning, depends on
        /// this component updating.
        /// </summary>
        public static readonly PromiseTimer promiseTimer = new PromiseTimer();
        /// <summary>
        /// Resolved only at the end of Start's promise chain, after the late services are
        /// initialised and server event forwarding is wired.
        /// </summary>
        public static readonly Promise readyPromise = new Promise();

        /// <summary>
        /// Versions last read from or written to file, -1 until Awake reads the files. The change
        /// handlers compare against them to decide whether to rewrite the file.
        /// </summary>
        private int _prevI18nVersion = -1;
        private int _prevConVersion = -1;

        /// <summary>
        /// Example: with a delta of +1.5 s, a local UTC time of 12:00:00 gives 12:00:01.5.
        /// </summary>
        public static DateTime ServerNow
        {
            get { return DateTime.UtcNow.Add(serverTimeDelta); }
        }

        /// <summary>
        /// Null until SetupCulture runs in Awake. It holds the user's language culture even while
        /// the thread culture is forced to en-US.
        /// </summary>
        public static CultureInfo Culture
        {
            get { return _currentCulture; }
        }

        void Awake()
        {
            instance = this;
            Application.targetFrameRate = 60;
            Application.backgroundLoadingPriority = UnityEngine.ThreadPriority.Low;
            // With paymentReady false, the thread formats in en-US while Culture already holds the
            // user's language. A later SetupCulture(true) switches the thread as well.
            SetupCulture(false);
            DeepLinkHelper.Init();
            StoreReferrerHelper.HandleReferrer();
            StoreReferrerHelper.CheckForFirstInstallAndHandleReferrer();
            PlayPlatformHelper.Connect();
            FacebookHelper.Init();
            NextModelManager.Init();
            // The handlers are attached before the stored data is loaded and passed to
            // ChangeEventSource below, so they are in place for that first update.
            ChangeEventSource<Constants>.Changed += OnConstantsChanged;
            ChangeEventSource<Localization>.Changed += OnLocalizationChanged;
            AskForReviewEvent.On += OnAskForReviewEvent;

            // Each file's version is recorded before its data is passed on. If the model then
            // carries that same version, the change handler sees no increase and does not write
            // the file straight back.
            Localization i18n = Localization.TryReadFromFile();
            _prevI18nVersion = i18n.version;

            Constants con = Constants.TryReadFromFile();
            _prevConVersion = con.version;

            ChangeEventSource<Localization>.MaybeUpdate(i18n);
            ChangeEventSource<Constants>.MaybeUpdate(con);
            // The change types from both sources are OR-ed together, so Models.MaybeFire receives
            // one combined flag set.
            Models.Types toFire = ChangeEventSource<Localization>.FireIfUpdated();
            toFire |= ChangeEventSource<Constants>.FireIfUpdated();
            Models.MaybeFire(toFire);
            deviceIdentifier = DeviceIdentifier.Get();
            Chat.Init();

            feedback.RegisterEvents();
        }

        void Start()
        {
            CheckDeviceForCompatibility();
            // The socket connection and the scene load run in parallel, and Promise.All continues
            // only when both have resolved. Done at the end of the chain routes any rejection to
            // Promise.UnhandledException, which Logging reports.
            IPromise socketConnectPromise = SocketConnection.Init();
            IPromise loadPromise = sceneController.LoadGameScene();
            IPromise startPromise = Promise.All(socketConnectPromise, loadPromise);
            startPromise.Then(() =>
            {
                // The bootstrap camera and listener are switched off before the game scene starts,
                // so they stop rendering and listening.
                baseCamera.enabled = false;
                baseAudioListener.enabled = false;
                return sceneController.StartGameScene().Then(() =>
                {
                    sceneController.HideLoadingScreen();
                    UTNotificationHelper.Init();
                    UnityAdsHelper.Init();
                    TrackingEvents.Init();
                    // The end of a local action and the end of a socket server event both fire
                    // ServerEventStore. This is wired only after the game scene has started.
                    core.actions.AbstractAction.OnEndAction += ServerEventStore.Fire;
                    SocketConnection.OnEndServerEvent += ServerEventStore.Fire;

                    AppsFlyerHelper.Init(Models.user);
                    FirebaseHelper.Init(Models.user);
                    readyPromise.Resolve();
                });
            })
            .Done();
        }

        void Update()
        {
            // Advances all pending WaitFor timers by the scaled frame time, so they stand still
            // while the time scale is zero.
            promiseTimer.Update(Time.deltaTime);
        }

        /// <summary>
        /// Drops to quality level 0 on devices with at most 512 MB of memory, or with at most 1024
        /// MB and no ETC2 RGBA8 support. Only the 512 MB case also shows the low-memory warning for
        /// 5 seconds. Example: 1024 MB without ETC2 lowers quality silently, while 2048 MB without
        /// ETC2 changes nothing.
        /// </summary>
        private void CheckDeviceForCompatibility()
        {
            if (
                (!SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA8) && SystemInfo.systemMemorySize <= 1024) ||
                (SystemInfo.systemMemorySize <= 512)
            )
            {
                if (SystemInfo.systemMemorySize <= 512)
                {
                    lowMemoryWarning.SetActive(true);
                    promiseTimer.WaitFor(5f)
                        .Then(() => lowMemoryWarning.SetActive(false))
                        .Done();
                }
                QualitySettings.SetQualityLevel(0);
            }
        }

        /// <summary>
        /// Pausing closes the socket. Resuming does not reopen it here; NetworkStatus's periodic
        /// check and any request that finds it closed call SocketConnection.Open.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                SocketConnection.Close();
            }
            else
            {
                FacebookHelper.OnResume();
            }
        }

        /// <summary>
        /// Writes the constants to file only when the version rose, then records the current
        /// version even if it fell. Example: prev 3, new 5 saves and stores 5; prev 5, new 4 stores
        /// 4 without saving.
        /// </summary>
        private void OnConstantsChanged()
        {
            if (Models.con.version > _prevConVersion)
            {
                UnityEngine.Debug.Log("writing con - updated " + _prevConVersion + " to " + Models.con.version);
                Models.con.SaveToFile();
            }
            _prevConVersion = Models.con.version;
        }

        /// <summary>
        /// Same rule as OnConstantsChanged, applied to the localization model.
        /// </summary>
        private void OnLocalizationChanged()
        {
            if (Models.i18n.version > _prevI18nVersion)
            {
                UnityEngine.Debug.Log("writing i18n - updated " + _prevI18nVersion + " to " + Models.i18n.version);
                Models.i18n.SaveToFile();
            }
            _prevI18nVersion = Models.i18n.version;
        }

        public void ShowBlockedScreen()
        {
            userBlocked.SetActive(true);
        }

        public void ShowUpdateScreen()
        {
            updateWarning.SetActive(true);
        }

        /// <summary>
        /// Detects the language and stores it, so later starts use the stored choice instead of the
        /// system language.
        /// </summary>
        private static string SetLanguage()
        {
            string language = GetLanguage();
            DataStore.SetString("language", language);
            return language;
        }

        /// <summary>
        /// Maps the system language to one of nine two-letter codes. Every other language falls
        /// back to en.
        /// </summary>
        private static string GetLanguage()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.German: return "de";
                case SystemLanguage.Spanish: return "es";
                case SystemLanguage.French: return "fr";
                case SystemLanguage.Italian: return "it";
                case SystemLanguage.Dutch: return "nl";
                case SystemLanguage.Polish: return "pl";
                case SystemLanguage.Portuguese: return "pt";
                case SystemLanguage.Russian: return "ru";
                case SystemLanguage.Turkish: return "tr";
            }
            return "en";
        }

        /// <summary>
        /// Uses the stored language, detecting and storing it when the stored value is empty. Codes
        /// not listed, en included, map to en-US.
        /// </summary>
        private static CultureInfo GetCulture()
        {
            string language = DataStore.GetString("language", string.Empty);
            if (string.IsNullOrEmpty(language))
            {
                language = SetLanguage();
            }

            switch (language)
            {
                case "de":
                    return CultureInfo.CreateSpecificCulture("de-DE");
                case "es":
                    return CultureInfo.CreateSpecificCulture("es-ES");
                case "fr":
                    return CultureInfo.CreateSpecificCulture("fr-FR");
                case "it":
                    return CultureInfo.CreateSpecificCulture("it-IT");
                case "nl":
                    return CultureInfo.CreateSpecificCulture("nl-NL");
                case "pl":
                    return CultureInfo.CreateSpecificCulture("pl-PL");
                case "pt":
                    return CultureInfo.CreateSpecificCulture("pt-PT");
                case "ru":
                    return CultureInfo.CreateSpecificCulture("ru-RU");
                case "tr":
                    return CultureInfo.CreateSpecificCulture("tr-TR");
            }
            return CultureInfo.CreateSpecificCulture("en-US");
        }

        /// <summary>
        /// The thread culture follows the user's language only when paymentReady is true. Otherwise
        /// formatting on this thread stays en-US, while Culture always holds the user's culture.
        /// </summary>
        public void SetupCulture(bool paymentReady)
        {
            _currentCulture = GetCulture();
            if (paymentReady)
            {
                ChangeThreadCulture(_currentCulture);
            }
            else
            {
                ChangeThreadCulture(CultureInfo.CreateSpecificCulture("en-US"));
            }
        }

        /// <summary>
        /// Changes both the formatting culture and the UI culture, and only for the calling thread.
        /// </summary>
        public void ChangeThreadCulture(CultureInfo culture)
        {
            Thread thread = Thread.CurrentThread;
            thread.CurrentCulture = culture;
            thread.CurrentUICulture = culture;
        }

        /// <summary>
        /// Does nothing when the URL looked up for type is null or empty.
        /// </summary>
        public static void OpenExternalSite(string type)
        {
            string url = Models.con.game.TryGetUrl(type);
            if (!string.IsNullOrEmpty(url))
            {
                Application.OpenURL(url);
            }
        }

        public static void Quit()
        {
            Application.Quit();
        }

        public static void Reload()
        {
            Application.Quit();
        }

        public static void OpenStore()
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
        }

        /// <summary>
        /// Closes the open window without its sound and hides the fullscreen layer. It then
        /// activates a popup added from reviewPopupPrefab under baseUI.
        /// </summary>
        public void OnAskForReviewEvent(AskForReviewEvent e)
        {
            Window.HideSilently();
            Fullscreen.Hide();

            this.baseUI
                .transform
                .AddInstance(this.reviewPopupPrefab)
                .SetActive(true);
        }
    }
}
