/*
 * Card data of the payment request; the expiry fields and Cvc are strings, while RegisterCard is
 * an int.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models.IyzicoPay
{
    public class PaymentCard
    {
        public string CardHolderName { get; set; }
        public string CardNumber { get; set; }
        public string ExpireMonth { get; set; }
        public string ExpireYear { get; set; }
        public string Cvc { get; set; }
        public int RegisterCard { get; set; }
    }
}
