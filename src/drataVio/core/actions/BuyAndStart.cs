using System;
using System.Collections.Generic;
using drataVio.models;
using drataVio.models.types;

namespace drataVio.core.actions
{
    // Starts a job with coins that buy the wares the town lacks and free the busy builder.
    public abstract class BuyAndStart : AbstractAction<DefaultResult>
    {
        public int coins;

        protected BuyAndStart(ActionButton button, int coins) : base(button)
        {
            this.coins = coins;
        }

        // The coins for the wares of the cost that the town lacks, rounded up.
        public static int GetCoinsForCost(Wares cost)
        {
            int missing = 0;
            foreach (KeyValuePair<string, int> ware in cost)
            {
                int stock;
                Models.town.wares.TryGetValue(ware.Key, out stock);
                missing += Math.Max(0, ware.Value - stock);
            }
            return (int)Math.Ceiling(missing * Models.con.game.coinsPerWare);
        }
    }
}
