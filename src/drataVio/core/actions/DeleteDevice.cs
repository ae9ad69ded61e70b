namespace drataVio.core.actions
{
    // Unlinks a device from the player's account.
    public class DeleteDevice : AbstractAction<DefaultResult>
    {
        public string token;

        public DeleteDevice(ActionButton button, GetDevices.UserDevice device) : base(button)
        {
            token = device.token;
        }
    }
}
