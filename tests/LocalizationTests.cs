/*
 * Checks that the string table travels from a server answer to the cache file and to the live
 * Translator texts, that a held table is only replaced by a higher version, and that an unreadable
 * cache reads as an empty table. Each test starts the shared test game first. Adopt copies the
 * held strings, swaps one key and hands the result to Response.Adopt, the same path a real answer
 * takes. Tests that change a key set it back before they end, so later tests read the strings they
 * expect.
 */
using System.Collections.Generic;
using System.IO;
using drataVio.core;
using drataVio.models;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class LocalizationTests
    {
        // The game start wrote the server's strings and constants to the cache; a Translator's text follows
        // the strings while it is active, and keeps its old text while it is not.
        [Fact]
        public void TextsFollowTheStringsAndTheCacheHoldsThem()
        {
            TestGame.Start();
            Assert.Equal("The connection to the server is lost.", Localization.TryReadFromFile().Get("connection.dead"));
            Assert.Equal(Log.LogLevel.warn, Constants.TryReadFromFile().game.maxLogLevel);

            Text shown = Translated("settings", true);
            Text hidden = Translated("settings", false);
            hidden.gameObject.SetActive(false);
            Adopt(Models.i18n.version, "settings", "Options");
            // The shown Translator was built with upper case, so "Options" appears as "OPTIONS".
            Assert.Equal("OPTIONS", shown.text);
            // The hidden Translator was deactivated before the new strings arrived, so it still
            // holds the empty text that Translated gave it.
            Assert.Equal("", hidden.text);

            Adopt(Models.i18n.version, "settings", "Settings");
            Assert.Equal("SETTINGS", shown.text);
            Object.Destroy(shown.gameObject);
            Object.Destroy(hidden.gameObject);
        }

        // Only a newer version of the strings is cached; an older one is not taken.
        [Fact]
        public void NewerStringsAreCachedAndOlderOnesIgnored()
        {
            TestGame.Start();
            // One above the held version, so the first Adopt counts as newer and reaches the cache
            // file.
            int version = Models.i18n.version + 1;
            try
            {
                Adopt(version, "today", "Now");
                Assert.Equal("Now", Localization.TryReadFromFile().Get("today"));

                Adopt(version - 1, "today", "Then");
                // The older table is refused, so memory still holds "Now".
                Assert.Equal("Now", Models.i18n.Get("today"));
            }
            finally
            {
                // Puts "today" back at the raised version, then writes the held table to the cache
                // so later tests find "Today".
                Adopt(version, "today", "Today");
                Models.i18n.SaveToFile();
            }
        }

        [Fact]
        public void AnUnreadableCacheGivesAnEmptyTableAndMissingKeysShowThemselves()
        {
            TestGame.Start();
            // A cut-off JSON document, so the cache file cannot be parsed.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "data", "i18n.json"), "{\"strings\":");
            Localization cached = Localization.TryReadFromFile();
            // Overwrites the broken file straight after reading it, so later tests find a readable
            // cache.
            Models.i18n.SaveToFile();

            Assert.Equal(0, cached.version);
            // A key missing from the table comes back as the key itself.
            Assert.Equal("connection.dead", cached.Get("connection.dead"));
            // Name and value follow the key; rank 4 lands in the text as shown.
            Assert.Equal("You reached rank 4!", Models.i18n.Get("feedback.rankUp", "rank", 4));
        }

        /// <summary>
        /// The text starts empty, so a Translator that never updates leaves "" behind, which the
        /// first test depends on.
        /// </summary>
        private static Text Translated(string key, bool upperCase)
        {
            var go = new GameObject(key);
            Text text = go.AddComponent<Text>();
            text.text = "";
            Translator translator = go.AddComponent<Translator>();
            translator._key = key;
            translator._upperCase = upperCase;
            return text;
        }

        // The strings as the server sends them along with an answer.
        private static void Adopt(int version, string key, string text)
        {
            // A copy of the held strings, so every other key stays the same and only the given key
            // changes.
            var strings = new Dictionary<string, string>(Models.i18n.strings);
            strings[key] = text;
            new Response { models = new Response.ModelSet { i18n = new Localization { version = version, strings = strings } } }.Adopt();
        }
    }
}
