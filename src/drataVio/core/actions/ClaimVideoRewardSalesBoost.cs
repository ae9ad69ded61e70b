namespace drataVio.core.actions
{
    // Claims the reward of a fully watched video ad.
    public class ClaimVideoRewardSalesBoost : AbstractAction<DefaultResult>
    {
        public ClaimVideoRewardSalesBoost(ActionButton button) : base(button)
        {
        }
    }
}
