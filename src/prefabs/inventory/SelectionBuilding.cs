/*
 * Fills a dropdown with localized building names for running constructions. The selected dropdown
 * index picks the NextEntry at the same position in _items.
 */
using System.Collections.Generic;
using System.Linq;
using drataVio.models;
using drataVio.models.Town;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.inventory
{
    // Picks the running construction that a construction time item shortens.
    public class SelectionBuilding : MonoBehaviour
    {
        public Dropdown dropdown;

        private NextEntry[] _items;

        public void SetData(IEnumerable<NextEntry> items)
        {
            _items = items.ToArray();
            dropdown.options = _items
                .Select(n => new Dropdown.OptionData(Models.i18n.Get("building." + n.building + ".name")))
                .ToList();
            dropdown.value = 0;
        }

        public NextEntry GetSelectedItem()
        {
            // SetData must run first; with an empty list there is no entry to return and the
            // indexing throws.
            return _items[dropdown.value];
        }
    }
}
