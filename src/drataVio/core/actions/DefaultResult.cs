namespace drataVio.core.actions
{
    // The result of an action whose answer carries only models and events.
    public class DefaultResult : AResult
    {
    }
}
