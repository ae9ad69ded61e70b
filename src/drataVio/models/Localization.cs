using System.Collections.Generic;
using drataVio.core;

namespace drataVio.models
{
    /// <summary>
    /// The translations by key. Placeholders in a text are written "{name}".
    /// </summary>
    public class Localization : ChangeEventSource<Localization>
    {
        private const string FILENAME = "i18n.json";

        public Dictionary<string, string> strings = new Dictionary<string, string>();

        protected override Models.Types type => Models.Types.i18n;

        /// <summary>
        /// Without a readable cached file this is an empty table of version 0.
        /// </summary>
        public static Localization TryReadFromFile()
        {
            return new FileSerializer<Localization>().Load(FILENAME) ?? new Localization();
        }

        public void SaveToFile()
        {
            new FileSerializer<Localization>().Save(FILENAME, this);
        }

        /// <summary>
        /// A missing key gives the key itself.
        /// </summary>
        public string Get(string key)
        {
            return strings.TryGetValue(key, out var text) ? text : key;
        }

        public string Get(string key, string placeholder, object value)
        {
            return Get(key).Replace("{" + placeholder + "}", value.ToString());
        }
    }
}
