/*
 * An action that carries a push provider name and registration id in two public fields, filled by
 * the constructor, and expects a DefaultResult answer.
 */
namespace drataVio.core.actions
{
    // Registers this device's push token.
    public class SetDevicePush : AbstractAction<DefaultResult>
    {
        public string providerName;
        public string registrationId;

        public SetDevicePush(string providerName, string registrationId)
        {
            this.providerName = providerName;
            this.registrationId = registrationId;
        }
    }
}
