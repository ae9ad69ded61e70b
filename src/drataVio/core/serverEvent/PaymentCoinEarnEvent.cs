namespace drataVio.core.serverEvent
{
    // The player bought coins with the product productID.
    public class PaymentCoinEarnEvent : AServerEvent<PaymentCoinEarnEvent>
    {
        public int coin;
        public string productID;
    }
}
