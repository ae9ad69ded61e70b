namespace drataVio.core.actions
{
    // The first action of a game start; its answer carries every model.
    public class InitApp : AbstractAction<DefaultResult>
    {
        public string token;
        public string platform;
        public string version = App.APP_VERSION;

        public InitApp()
        {
            DeviceIdentifier device = DeviceIdentifier.Get();
            token = device.GetToken();
            platform = device.GetPlatformName();
        }
    }
}
