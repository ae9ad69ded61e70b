using System;
using System.Collections.Generic;
using drataVio.core;

namespace drataVio.models.types
{
    /// <summary>
    /// An on/off setting kept in the DataStore under dataStoreName. Audio settings store their
    /// volume there, others 1 or 0; a value above 0 means enabled, and no value means enabled.
    /// </summary>
    public class Settings
    {
        public static readonly Dictionary<string, Settings> instance = new Dictionary<string, Settings>();

        public static readonly Settings SOUND = new Settings("sound");
        public static readonly Settings MUSIC = new Settings("music");
        public static readonly Settings AMBIENCE = new Settings("ambience");

        public event Action<bool> Changed;

        public readonly string dataStoreName;

        private bool? _enabled;

        private Settings(string name)
        {
            dataStoreName = "setting." + name;
            instance[name] = this;
        }

        public bool IsEnabled()
        {
            if (_enabled == null)
            {
                _enabled = DataStore.GetInt(dataStoreName, 1) > 0;
            }
            return _enabled.Value;
        }

        /// <summary>
        /// Raises Changed only when the value differs.
        /// </summary>
        public void SetValue(bool enabled)
        {
            if (IsEnabled() == enabled)
            {
                return;
            }
            _enabled = enabled;
            Changed?.Invoke(enabled);
        }

        public void SaveLocally(int value)
        {
            DataStore.SetInt(dataStoreName, value);
        }

        public void SaveLocally(bool value)
        {
            SaveLocally(value ? 1 : 0);
        }
    }
}
