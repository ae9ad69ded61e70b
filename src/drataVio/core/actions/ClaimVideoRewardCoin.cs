namespace drataVio.core.actions
{
    // Claims the reward of a fully watched video ad.
    public class ClaimVideoRewardCoin : AbstractAction<DefaultResult>
    {
        public ClaimVideoRewardCoin(ActionButton button) : base(button)
        {
        }
    }
}
