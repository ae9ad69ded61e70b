namespace merc.core.payment
{
    /// <summary>
    /// The store's payment service; the code calls none of its members.
    /// </summary>
    public class UnityPaymentController : IPaymentController
    {
    }
}
