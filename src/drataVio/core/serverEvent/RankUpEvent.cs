namespace drataVio.core.serverEvent
{
    // The player reached a new rank.
    public class RankUpEvent : AServerEvent<RankUpEvent>
    {
        public int newRank;
    }
}
