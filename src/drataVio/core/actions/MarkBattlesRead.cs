namespace drataVio.core.actions
{
    // Tells the server that the player has seen the battle reports.
    public class MarkBattlesRead : AbstractAction<DefaultResult>
    {
    }
}
