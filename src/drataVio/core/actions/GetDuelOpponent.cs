namespace drataVio.core.actions
{
    public class GetDuelOpponent : AbstractAction<GetDuelOpponent.Result>
    {
        // The opponent found for a duel.
        public class Result : AResult
        {
        }
    }
}
