/*
 * Inventory helpers: the item classes, the choice lists for two of those classes, and an Item
 * record. An Item's sprite, caption and description are all looked up through its class converted
 * to text. That makes the Clazz member names themselves part of the lookup keys, so renaming a
 * member changes which sprite and text are found.
 */
using System.Collections.Generic;
using System.Linq;
using core.helper;
using drataVio.models.manager;
using UnityEngine;

namespace drataVio.models
{
    public static class Inventory
    {
        public enum Clazz
        {
            constructionTime,
            avatarItemChoice,
            durationItem,
            production,
            resource,
            units,
            other
        }

        /// <summary>
        /// The running upgrades that a construction time item can shorten.
        /// </summary>
        public static IEnumerable<Town.NextEntry> GetConstructionTimeOptions()
        {
            return NextModelManager.GetRunning();
        }

        /// <summary>
        /// The avatar items of the choice type that the player does not own yet.
        /// </summary>
        public static IEnumerable<Constants.AvatarItem> GetAvatarItemChoiceOptions(string itemType)
        {
            // Keeps avatar items of the given type whose id is not in the user's owned list; the
            // query is lazy and is evaluated only when enumerated.
            return Models.con.avatarItems.Values.Where(a => a.type == itemType && !Models.user.avatarItems.Contains(a.id));
        }

        public class Item
        {
            public Clazz clazz;
            public string type;
            public int charges;

            public Sprite GetSprite()
            {
                return ItemHelper.GetSprite(clazz.ToString(), type);
            }

            public string GetCharges()
            {
                // N0 adds group separators and no decimals in the current culture, e.g. 1234
                // charges gives "1,234 x" in an English culture.
                return charges.ToString("N0") + " x";
            }

            public string GetName()
            {
                return ItemHelper.GetCaption(clazz.ToString(), type);
            }

            public string GetDescription()
            {
                // The key depends only on the class, not on the type, so all items of one class
                // share a description, e.g. inventory_resource_description.
                return Models.i18n.Get("inventory_" + clazz + "_description");
            }
        }
    }
}
