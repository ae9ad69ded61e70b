namespace drataVio.core.actions
{
    // Renames a device linked to the player's account.
    public class RenameDevice : AbstractAction<DefaultResult>
    {
        public string token;
        public string name;

        public RenameDevice(ActionButton button, GetDevices.UserDevice device, string newName) : base(button)
        {
            token = device.token;
            name = newName;
        }
    }
}
