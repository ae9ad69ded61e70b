/*
 * Fixed table of selectable interface languages that pairs display names with ISO codes. The array
 * order defines dropdown indices, so GetDropdownOptions, IsoByIndex and IndexByIso agree with each
 * other as long as they all read this one array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace prefabs.settings {
    public class Language {
        public static readonly Language[] ENABLED = {
            new Language {lang = "Deutsch", iso = "de"},
            new Language {lang = "English", iso = "en"},
            new Language {lang = "Español", iso = "es"},
            new Language {lang = "Français", iso = "fr"},
            new Language {lang = "Italiano", iso = "it"},
            new Language {lang = "Português", iso = "pt"},
            new Language {lang = "ру́сский", iso = "ru"},
            new Language {lang = "Türkçe", iso = "tr"},
            new Language {lang = "Polski", iso = "pl"},
            new Language {lang = "Nederlands", iso = "nl"}
        };

        public string lang;
        public string iso;

        public static List<Dropdown.OptionData> GetDropdownOptions() {
            return ENABLED.Select(l => new Dropdown.OptionData(l.lang)).ToList();
        }

        /// <summary>
        /// The index must lie within ENABLED. Any other value throws IndexOutOfRangeException.
        /// </summary>
        public static string IsoByIndex(int index) {
            return ENABLED[index].iso;
        }

        public static int IndexByIso(string iso) {
            // Returns -1 for any code not in the table, including an empty string.
            return Array.FindIndex(ENABLED, l => l.iso == iso);
        }
    }
}
