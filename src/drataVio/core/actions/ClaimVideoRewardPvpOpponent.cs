namespace drataVio.core.actions
{
    // Claims a duel opponent for a fully watched video ad.
    public class ClaimVideoRewardPvpOpponent : AbstractAction<GetDuelOpponent.Result>
    {
        public ClaimVideoRewardPvpOpponent(ActionButton button) : base(button)
        {
        }
    }
}
