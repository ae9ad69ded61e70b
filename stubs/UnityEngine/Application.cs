// Plain stand-in of the Unity engine: Application, Time, Input, Debug, PlayerPrefs, SystemInfo, QualitySettings, Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        private static string _persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");

        public static string persistentDataPath
        {
            // Unity's path is read-only and fixed per application; here it can be set, and every
            // read creates the folder.
            get => Directory.CreateDirectory(_persistentDataPath).FullName;
            set => _persistentDataPath = value;
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static SystemLanguage systemLanguage { get; set; } = CultureLanguage();

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string identifier { get; } = "local.game";

        public static int targetFrameRate { get; set; }

        public static ThreadPriority backgroundLoadingPriority { get; set; }

        private static SystemLanguage CultureLanguage()
        {
            var culture = CultureInfo.CurrentCulture;
            var neutral = culture.IsNeutralCulture ? culture : culture.Parent;
            return Enum.TryParse(neutral.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
        }

        /// <summary>
        /// Only logs the URL, while Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void Quit() => Host.quitRequested = true;

        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Dutch = 9,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Polish = 27,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Turkish = 37,
        Unknown = 42
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum ThreadPriority
    {
        Low
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Input
    {
        /// <summary>
        /// GetKeyUp answers exactly as GetKeyDown, whereas Unity reports the frame of the release
        /// apart from the frame of the press.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Host.keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);

        public static void LogException(Exception exception) =>
            Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? "");

        private static void Write(object message, LogType type, string stackTrace = "")
        {
            var text = message?.ToString() ?? "Null";
            var line = text.Replace("\r", "").Replace("\n", " | ");
            Console.WriteLine(type == LogType.Log ? line : type + ": " + line);
            Application.Raise(text, stackTrace, type);
        }
    }

    // Kept in a file in persistentDataPath, written by Save.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;
        private static string _file;

        private static Dictionary<string, string> Values
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != _file)
                {
                    _file = file;
                    _values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.StartsWith("i:") ? int.Parse(v.Substring(2), CultureInfo.InvariantCulture) : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;

        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));

        public static void SetString(string key, string value) => Set(key, "s:" + value);

        public static void DeleteKey(string key) => Values.Remove(key);

        /// <summary>
        /// Nothing else writes the file here, while Unity also saves PlayerPrefs by itself when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            var values = Values;
            File.WriteAllText(_file, JsonSerializer.Serialize(values));
        }

        private static void Set(string key, string value) => Values[key] = value;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));

        // Nothing is rendered, so every format is accepted.
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => true;

        public static bool SupportsTextureFormat(TextureFormat format) => true;
    }

    public static class QualitySettings
    {
        internal static int level;

        public static void SetQualityLevel(int index) => level = index;
    }

    public static class Resources
    {
        // As in Unity, inactive objects are found too.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Host.objects.SelectMany(go => go.components.Cast<Object>().Prepend(go)).OfType<T>().Where(o => o).ToArray();
    }
}
