namespace drataVio.core.actions
{
    // The base of every action's result, the "result" of its Response.
    public abstract class AResult
    {
    }
}
