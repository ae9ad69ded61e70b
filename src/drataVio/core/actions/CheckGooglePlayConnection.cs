using System.Collections.Generic;

namespace drataVio.core.actions
{
    // Asks how the Google Play account relates to the player's account.
    public class CheckGooglePlayConnection : AbstractAction<CheckGooglePlayConnection.Result>
    {
        public string playerId;

        public CheckGooglePlayConnection(string playerId)
        {
            this.playerId = playerId;
        }

        // Also the result of AddCredentialsGooglePlay and AddDeviceWithGooglePlay. accountStatus is
        // "migration", "notregistered", "otherAccount" or anything else for linked.
        public class Result : AResult
        {
            public string accountStatus;
            public PlayPlatformHelper.PlayPlatformAchievement[] achievements;
            public Dictionary<string, long> rankings;
        }
    }
}
