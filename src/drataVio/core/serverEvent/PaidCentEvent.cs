namespace drataVio.core.serverEvent
{
    // The player's payments in total rose from previousPaidCent to paidCent.
    public class PaidCentEvent : AServerEvent<PaidCentEvent>
    {
        public int previousPaidCent;
        public int paidCent;
    }
}
