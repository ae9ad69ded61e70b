using System.Collections.Generic;

namespace drataVio.models.types
{
    /// <summary>
    /// Amounts by ware type, as a stock or a cost.
    /// </summary>
    public class Wares : Dictionary<string, int>
    {
        public int money
        {
            get { return TryGetValue("money", out var amount) ? amount : 0; }
        }
    }
}
