namespace drataVio.core.actions
{
    // Pays coins to finish a running construction at once.
    public class FinishNext : AbstractAction<DefaultResult>
    {
        public int nextID;

        public FinishNext(ActionButton button, int nextID) : base(button)
        {
            this.nextID = nextID;
        }
    }
}
