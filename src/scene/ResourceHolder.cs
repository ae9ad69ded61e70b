/*
 * Sprite tables keyed by int id or string name, each with its own name prefix. A table's indexer
 * caches one sprite per key, so repeated lookups of a key return the same Sprite object.
 * emptySprite is made once, when the class is initialised.
 */
using System.Collections.Generic;
using UnityEngine;

namespace scene
{
    // The sprite tables by id or name. The art is not part of this client: each sprite is a blank placeholder,
    // named after its table and key and made on first use.
    public static class ResourceHolder
    {
        public static readonly Sprite emptySprite = Blank("empty");

        public static readonly Table<int> avatarItemsNamed = new Table<int>("avatarItem");
        public static readonly Table<int> avatarFrameNamed = new Table<int>("avatarFrame");
        public static readonly Table<int> logoGroupSignsNamed = new Table<int>("logoGroupSign");
        public static readonly Table<string> buildingsNamed = new Table<string>("building");
        public static readonly Table<string> unitIconsNamed = new Table<string>("unitIcon");
        public static readonly Table<string> unitIconsRedNamed = new Table<string>("unitIconRed");
        public static readonly Table<string> questRewardsNamed = new Table<string>("questReward");
        public static readonly Table<string> durationIconsNamed = new Table<string>("durationIcon");
        public static readonly Table<string> productionsNamed = new Table<string>("production");
        public static readonly Table<string> resourcesNamed = new Table<string>("resource");

        public class Table<TKey>
        {
            private readonly string _name;
            /// <summary>
            /// Per-table cache that nothing clears; it grows by one sprite for each distinct key
            /// that is looked up.
            /// </summary>
            private readonly Dictionary<TKey, Sprite> _sprites = new Dictionary<TKey, Sprite>();

            public Table(string name)
            {
                _name = name;
            }

            public Sprite this[TKey key]
            {
                get
                {
                    Sprite sprite;
                    // An unknown key never fails: it gets a new sprite named after the table and
                    // key, e.g. buildingsNamed["farm"] is named building/farm. A null string key
                    // throws in TryGetValue.
                    if (!_sprites.TryGetValue(key, out sprite))
                    {
                        sprite = Blank(_name + "/" + key);
                        _sprites.Add(key, sprite);
                    }
                    return sprite;
                }
            }
        }

        private static Sprite Blank(string name)
        {
            // A 1x1 texture and a 1x1 rect with the pivot at the bottom-left corner and 100 pixels
            // per unit; nothing is written to the texture's pixels here.
            Sprite sprite = Sprite.Create(new Texture2D(1, 1, TextureFormat.DXT1, false), new Rect(0, 0, 1, 1), new Vector2(0, 0), 100);
            sprite.name = name;
            return sprite;
        }
    }
}
