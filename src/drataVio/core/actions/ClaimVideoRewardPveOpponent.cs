namespace drataVio.core.actions
{
    // Claims the reward of a fully watched video ad.
    public class ClaimVideoRewardPveOpponent : AbstractAction<DefaultResult>
    {
        public int sectorID;

        public ClaimVideoRewardPveOpponent(ActionButton button, int sectorID) : base(button)
        {
            this.sectorID = sectorID;
        }
    }
}
