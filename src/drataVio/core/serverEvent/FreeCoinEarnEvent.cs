namespace drataVio.core.serverEvent
{
    // The player earned coins for free; clazz is where from.
    public class FreeCoinEarnEvent : AServerEvent<FreeCoinEarnEvent>
    {
        public int coin;
        public string clazz;
    }
}
