namespace drataVio.core.actions
{
    // Links the Google Play account to the player's account.
    public class AddCredentialsGooglePlay : AbstractAction<CheckGooglePlayConnection.Result>
    {
        public string playerId;
        public string serverAuthCode;

        public AddCredentialsGooglePlay(string playerId, string serverAuthCode)
        {
            this.playerId = playerId;
            this.serverAuthCode = serverAuthCode;
        }
    }
}
