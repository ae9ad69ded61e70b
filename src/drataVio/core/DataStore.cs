/*
 * Passes int and string values by key straight to Unity's PlayerPrefs. The getters return the
 * caller's default when a key is absent, and the setters and DeleteKey each end with an explicit
 * PlayerPrefs.Save.
 */
using UnityEngine;

namespace drataVio.core
{
    // Local key/value settings of this install, kept in the engine's PlayerPrefs and saved at each change.
    public static class DataStore
    {
        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Unlike GetInt, no default is given here, so every caller must pass its own fallback.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }
    }
}
