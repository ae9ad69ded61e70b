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
            token = App.instance.deviceIdentifier.GetToken();
            platform = App.instance.deviceIdentifier.GetPlatformName();
        }
    }
}
