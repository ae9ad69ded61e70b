namespace drataVio.core.serverEvent
{
    // The player's main building reached a level.
    public class MainLevelEvent : AServerEvent<MainLevelEvent>
    {
        public int level;
    }
}
