using System.Collections.Generic;
using System.Linq;
using drataVio.models.Town;

namespace drataVio.models.manager
{
    /// <summary>
    /// Keeps the town's upgrades by building, renewed on each town change; an upgrade counts as
    /// running until its end time has passed.
    /// </summary>
    public static class NextModelManager
    {
        private static Dictionary<string, NextEntry> _byBuilding = new Dictionary<string, NextEntry>();

        public static void Init()
        {
            types.Town.Changed += OnTownChanged;
        }

        private static void OnTownChanged()
        {
            _byBuilding = Models.town.nexts.ToDictionary(n => n.building);
        }

        public static IEnumerable<NextEntry> GetRunning()
        {
            return _byBuilding.Values.Where(n => n.end > App.ServerNow);
        }

        public static NextEntry GetNext(string building)
        {
            return _byBuilding.TryGetValue(building, out var next) && next.end > App.ServerNow ? next : null;
        }
    }
}
