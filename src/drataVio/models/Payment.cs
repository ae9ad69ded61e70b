/*
 * Payment model holding one flag, aPayer, and raising change events tagged with the payment model
 * type.
 */
namespace drataVio.models
{
    public class Payment : ChangeEventSource<Payment>
    {
        public bool aPayer;

        protected override Models.Types type => Models.Types.payment;
    }
}
