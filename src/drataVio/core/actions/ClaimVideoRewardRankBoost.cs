namespace drataVio.core.actions
{
    // Claims the reward of a fully watched video ad.
    public class ClaimVideoRewardRankBoost : AbstractAction<DefaultResult>
    {
        public ClaimVideoRewardRankBoost(ActionButton button) : base(button)
        {
        }
    }
}
