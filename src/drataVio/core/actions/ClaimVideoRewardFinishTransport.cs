namespace drataVio.core.actions
{
    // Claims the reward of a fully watched video ad.
    public class ClaimVideoRewardFinishTransport : AbstractAction<DefaultResult>
    {
        public string wareType;

        public ClaimVideoRewardFinishTransport(ActionButton button, string wareType) : base(button)
        {
            this.wareType = wareType;
        }
    }
}
