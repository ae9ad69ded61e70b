/*
 * Fills a dropdown with localized avatar item names and maps the chosen option back to its item.
 * _items keeps the same order as the options, so the dropdown index is also the array index.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.inventory
{
    // Picks the avatar item that a choice item gives.
    public class SelectionAvatarItem : MonoBehaviour
    {
        public Dropdown dropdown;

        private Constants.AvatarItem[] _items;

        public void SetData(IEnumerable<Constants.AvatarItem> items)
        {
            // Copying to an array evaluates a lazy query once, so later changes to the source
            // cannot shift the indexes.
            _items = items.ToArray();
            dropdown.options = _items
                .Select(a => new Dropdown.OptionData(Models.i18n.Get("avatarItem." + a.id)))
                .ToList();
            dropdown.value = 0;
        }

        public Constants.AvatarItem GetSelectedItem()
        {
            // SetData must run first; with an empty list there is no entry to return and the
            // indexing throws.
            return _items[dropdown.value];
        }
    }
}
