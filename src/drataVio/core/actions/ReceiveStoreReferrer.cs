namespace drataVio.core.actions
{
    // Hands the store's install referrer to the server; installReferrerApi marks one read through the
    // Install Referrer API.
    public class ReceiveStoreReferrer : AbstractAction<DefaultResult>
    {
        public string referrer;
        public bool firstInstall;
        public bool installReferrerApi;

        public ReceiveStoreReferrer(string referrer) : this(referrer, false, false)
        {
        }

        public ReceiveStoreReferrer(string referrer, bool firstInstall, bool installReferrerApi)
        {
            this.referrer = referrer;
            this.firstInstall = firstInstall;
            this.installReferrerApi = installReferrerApi;
        }
    }
}
