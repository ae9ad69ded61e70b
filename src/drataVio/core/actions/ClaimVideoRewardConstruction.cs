namespace drataVio.core.actions
{
    // Claims the reward of a fully watched video ad.
    public class ClaimVideoRewardConstruction : AbstractAction<DefaultResult>
    {
        public int nextID;

        public ClaimVideoRewardConstruction(ActionButton button, int nextID) : base(button)
        {
            this.nextID = nextID;
        }
    }
}
