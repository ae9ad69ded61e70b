namespace merc.core.payment
{
    /// <summary>
    /// The in-app payment service of the game.
    /// </summary>
    public interface IPaymentController
    {
    }
}
