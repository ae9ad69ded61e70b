/*
 * Turns a reward or item, given as a class string and a type string, into display data: amount
 * text, a localized caption, a sprite and a localized class label. Each method switches on the
 * class. Classes a method does not know log a warning and return an empty string, or the empty
 * sprite for GetSprite. The methods accept different sets of classes. "premiumItem" and "skinItem"
 * have captions and class labels but no amount text or sprite. GetClass knows only four classes,
 * so callers must pair each method with the classes it handles.
 */
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

namespace core.helper
{
    public static class ItemHelper
    {
        private static Dictionary<string, int> _enduranceMap;
        private static Dictionary<string, int> _categoryMap;
        private static Dictionary<string, int> _sizeMap;

        /// <summary>
        /// Count-like classes give a grouped number followed by " x", e.g. 1500 becomes "1,500 x"
        /// under a culture that groups with commas. constructionTime goes through
        /// Utilities.FormatTime, resource through Utilities.ShortNum, and units is a bare grouped
        /// number. decoration has no amount text.
        /// </summary>
        public static string GetFormattedAmount(string clazz, string type, int amount)
        {
            switch (clazz)
            {
                case "avatarItemChoice":
                    return amount.ToString("N0") + " x";
                case "bikeItemChoice":
                    return amount.ToString("N0") + " x";
                case "booster":
                    return amount.ToString("N0") + " x";

                case "constructionTime":
                    return drataVio.core.Utilities.FormatTime(amount);
                case "decoration":
                    return string.Empty;
                case "durationItem":
                    return amount.ToString("N0") + " x";
                case "other":
                    // For "other", the "elite" type shows no amount, and any other type gets a
                    // plus prefix, e.g. 20 gives "+ 20".
                    return type == "elite" ? string.Empty : "+ " + amount.ToString("N0");
                case "production":
                    return amount.ToString("N0") + " x";
                case "resource":
                    return drataVio.core.Utilities.ShortNum(amount);
                case "units":
                    return amount.ToString("N0");
                default:
                    Debug.LogWarning("GetFormattedAmount("+clazz+", "+type+", "+amount+") - using fallback");
                    return string.Empty;
            }
        }

        /// <summary>
        /// Captions come from i18n keys. Some classes look up the class name itself, and others
        /// insert the type into a key pattern; for example, booster with type "speed" looks up
        /// "booster_speed_title".
        /// </summary>
        public static string GetCaption(string clazz, string type)
        {
            switch (clazz)
            {
                case "avatarItemChoice":
                    return drataVio.models.Models.i18n.Get(clazz);
                case "bikeItemChoice":
                    return drataVio.models.Models.i18n.Get(clazz);
                case "booster":
                    return drataVio.models.Models.i18n.Get("booster_" + type + "_title");
                case "constructionTime":
                    return drataVio.models.Models.i18n.Get(clazz);
                case "decoration":
                    // A decoration caption is the generic "decoration" text followed by the
                    // decoration's own localized name in double quotes.
                    return drataVio.models.Models.i18n.Get("decoration") + " \"" + drataVio.models.Models.i18n.Get("townDecoration_" + type + "_name") + "\"";
                case "durationItem":
                    return drataVio.models.Models.i18n.Get("shop_items_duration_title_" + type);
                case "other":
                    return type == "elite" ? drataVio.models.Models.i18n.Get("elite.claimed.description") : drataVio.models.Models.i18n.Get(type);
                case "premiumItem":
                    return drataVio.models.Models.i18n.Get("shop_items_premium_title_" + type);
                case "production":
					string productionText = drataVio.models.Models.i18n.Get("quests.reward.production");
					// The "all" type shows only the generic production text; any other type adds
					// ": " and the type's localized name.
					return type == "all" ?
					productionText :
					productionText + ": " + drataVio.models.Models.i18n.Get(type);
                case "resource":
                    return drataVio.models.Models.i18n.Get(type);
                case "skinItem":
                    return drataVio.models.Models.i18n.Get("shop_items_skins_title_" + type);
                case "units":
                    return drataVio.models.Models.i18n.Get(type);
                default:
                    Debug.LogWarning("GetCaption(" + clazz + ", " + type + ") - using fallback");
                    return string.Empty;
            }
        }

        /// <summary>
        /// Sprites come from ResourceHolder tables picked by class. The lookup key is the class for
        /// class-wide icons, the type for per-item icons, or "deco_" plus the type for decorations.
        /// Only an unknown class reaches the emptySprite fallback; a known class with an unknown
        /// type is not handled here.
        /// </summary>
        public static UnityEngine.Sprite GetSprite(string clazz, string type)
        {
            switch (clazz)
            {
                case "avatarItemChoice":
                    return scene.ResourceHolder.questRewardsNamed[clazz];
                case "bikeItemChoice":
                    return scene.ResourceHolder.questRewardsNamed[clazz];
                case "booster":
                    return scene.ResourceHolder.questRewardsNamed[type];
                case "constructionTime":
                    return scene.ResourceHolder.questRewardsNamed[clazz];
                case "decoration":
                    return scene.ResourceHolder.questRewardsNamed["deco_" + type];
                case "durationItem":
                    return scene.ResourceHolder.durationIconsNamed[type];
                case "other":
                    return scene.ResourceHolder.questRewardsNamed[type];
                case "production":
                    return scene.ResourceHolder.productionsNamed[type];
                case "resource":
                    return scene.ResourceHolder.resourcesNamed[type];
                case "units":
                    return scene.ResourceHolder.questRewardsNamed[type];
                default:
                    Debug.LogWarning("GetSprite(" + clazz + ", " + type + ") - using fallback");
                    return scene.ResourceHolder.emptySprite;
            }
        }

        /// <summary>
        /// Only these four classes get a localized label, taken from the class name itself; every
        /// other class logs a warning and returns an empty string.
        /// </summary>
        public static string GetClass(string clazz)
        {
            switch (clazz)
            {
                case "booster":
                    return drataVio.models.Models.i18n.Get(clazz);
                case "durationItem":
                    return drataVio.models.Models.i18n.Get(clazz);
                case "premiumItem":
                    return drataVio.models.Models.i18n.Get(clazz);
                case "skinItem":
                    return drataVio.models.Models.i18n.Get(clazz);
                default:
                    Debug.LogWarning("GetClass(" + clazz + ") - using fallback");
                    return string.Empty;
            }
        }
    }
}
