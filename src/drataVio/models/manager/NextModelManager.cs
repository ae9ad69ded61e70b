using System.Collections.Generic;
using System.Linq;
using drataVio.models.Town;

namespace drataVio.models.manager
{
    /// <summary>
    /// The town's upgrades, read from the current town model; an upgrade counts as running until
    /// its end time has passed.
    /// </summary>
    public static class NextModelManager
    {
        public static void Init()
        {
        }

        public static IEnumerable<NextEntry> GetRunning()
        {
            return Models.town.nexts.Where(n => n.end > App.ServerNow);
        }

        public static NextEntry GetNext(string building)
        {
            return GetRunning().FirstOrDefault(n => n.building == building);
        }
    }
}
