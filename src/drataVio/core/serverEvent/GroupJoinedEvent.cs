namespace drataVio.core.serverEvent
{
    // The player joined a group, now in Models.group.
    public class GroupJoinedEvent : AServerEvent<GroupJoinedEvent>
    {
    }
}
