using System.Collections.Generic;
using drataVio.core;
using drataVio.models.types;
using Newtonsoft.Json;
using UnityEngine;

namespace drataVio.models
{
    /// <summary>
    /// The game config sent by the server and cached in a file between starts.
    /// </summary>
    public class Constants : ChangeEventSource<Constants>
    {
        private const string FILENAME = "con.json";

        public GameConfig game = new GameConfig();
        public Dictionary<int, AvatarItem> avatarItems;
        public Dictionary<string, Unit> units;
        public Dictionary<string, BoosterItem> boosterItems;
        public Dictionary<string, SkinItem> skinItems;
        public Dictionary<string, DurationItem> durationItems;

        protected override Models.Types type => Models.Types.con;

        /// <summary>
        /// Without a readable cached file this is a default config of version 0.
        /// </summary>
        public static Constants TryReadFromFile()
        {
            return new FileSerializer<Constants>().Load(FILENAME) ?? new Constants();
        }

        public void SaveToFile()
        {
            new FileSerializer<Constants>().Save(FILENAME, this);
        }

        public class GameConfig
        {
            public Dictionary<string, string> urls = new Dictionary<string, string>();
            public Log.LogLevel maxLogLevel = Log.LogLevel.info;
            public string[] logFilters = new string[0];
            public bool appsFlyerEnabled;
            public int videoRewardCoins;
            /// <summary>
            /// The price of finishing a running upgrade early, per started minute left.
            /// </summary>
            public int coinsPerMinute;
            /// <summary>
            /// The price of each missing ware unit when an upgrade is bought with coins.
            /// </summary>
            public double coinsPerWare;

            public string TryGetUrl(string type)
            {
                return urls.TryGetValue(type, out var url) ? url : null;
            }
        }

        public class AvatarItem
        {
            public int id;
            /// <summary>
            /// The choice type that offers this item, e.g. "face".
            /// </summary>
            public string type;
            public Sex sex;
        }

        public class Unit
        {
            /// <summary>
            /// Damage factor against each unit type, e.g. 1.5 for strong, 0.5 for weak.
            /// </summary>
            public Dictionary<string, double> damage;
        }

        public class BoosterItem
        {
            public Dictionary<string, double> effects;
        }

        public class SkinItem
        {
            public string type;
            public int coin;
            /// <summary>
            /// Bonuses in percent, e.g. "power.all": 15.
            /// </summary>
            public Dictionary<string, double> effects;
        }

        public class DurationItem
        {
            public string type;
            public int coin;
            public int duration;

            [JsonIgnore]
            public Sprite icon => scene.ResourceHolder.durationIconsNamed[type];
        }

        public static class Outpost
        {
            /// <summary>
            /// The building that stores each ware other than money.
            /// </summary>
            public static readonly IDictionary<string, string> WARETYPE_TO_SHOP = new Dictionary<string, string>
            {
                { "food", "granary" },
                { "wood", "woodStore" },
                { "iron", "ironStore" }
            };
        }
    }
}
