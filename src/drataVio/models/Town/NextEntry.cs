using System;

namespace drataVio.models.Town
{
    /// <summary>
    /// A running building upgrade, which ends at end (UTC).
    /// </summary>
    public class NextEntry
    {
        public int nextID;
        public string building;
        public DateTime end;

        /// <summary>
        /// Coins to finish it now: coinsPerMinute for each started minute left, e.g. 90 s left at
        /// 2 coins a minute costs 4.
        /// </summary>
        public int GetCompletionCoins()
        {
            double minutes = Math.Max(0, (end - App.ServerNow).TotalMinutes);
            return (int)Math.Ceiling(minutes) * Models.con.game.coinsPerMinute;
        }
    }
}
