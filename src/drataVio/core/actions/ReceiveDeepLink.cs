namespace drataVio.core.actions
{
    // Hands an opened deep link or dynamic link to the server.
    public class ReceiveDeepLink : AbstractAction<DefaultResult>
    {
        public string url;

        public ReceiveDeepLink(string url)
        {
            this.url = url;
        }
    }
}
