using System.Collections.Generic;
using System.Linq;
using drataVio.models.Town;

namespace drataVio.models.types
{
    /// <summary>
    /// The player's town: stock, caps, production, buildings and running upgrades.
    /// </summary>
    public class Town : ChangeEventSource<Town>
    {
        public Wares wares;
        public Dictionary<string, int> maxWares;
        public Dictionary<string, int> maxProduction;
        public Building[] buildings;
        public NextEntry[] nexts;
        /// <summary>
        /// By unit class name: the units that can be recruited now, and those in the next batch.
        /// </summary>
        public Dictionary<string, int> recruitableUnits;
        public Dictionary<string, int> nextUnits;

        protected override Models.Types type => Models.Types.town;

        /// <summary>
        /// The town has one builder: while upgrades run, freeing it costs the cheapest completion.
        /// </summary>
        public int GetJobCoins()
        {
            return nexts.Length == 0 ? 0 : nexts.Min(n => n.GetCompletionCoins());
        }
    }
}
