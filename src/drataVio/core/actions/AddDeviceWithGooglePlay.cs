namespace drataVio.core.actions
{
    // Moves this device to the account already linked to the Google Play account.
    public class AddDeviceWithGooglePlay : AbstractAction<CheckGooglePlayConnection.Result>
    {
        public string playerId;
        public string serverAuthCode;

        public AddDeviceWithGooglePlay(string playerId, string serverAuthCode)
        {
            this.playerId = playerId;
            this.serverAuthCode = serverAuthCode;
        }
    }
}
