namespace drataVio.core.serverEvent
{
    // The server asks the player to review the app.
    public class AskForReviewEvent : AServerEvent<AskForReviewEvent>
    {
    }
}
