namespace drataVio.core.actions
{
    // Claims the reward of a fully watched video ad.
    public class ClaimVideoRewardDoubleLoot : AbstractAction<ClaimVideoRewardDoubleLoot.Result>
    {
        public int battleID;

        public ClaimVideoRewardDoubleLoot(ActionButton button, int battleID) : base(button)
        {
            this.battleID = battleID;
        }

        public class Result : AResult
        {
        }
    }
}
