namespace Zalvaren.Dratalio.Mobile.App.Models.IyzicoPay
{
    /// <summary>
    /// Card payment request with the shop's payment keys, sent to OdemeServiceManager.PaymentIyizico.
    /// </summary>
    public class IyzicoPayment
    {
        public int FirmaID { get; set; }
        public string ApiKey { get; set; }
        public string SecretKey { get; set; }
        public string BaseUrl { get; set; }
        public CreatePaymentRequest CreatePaymentRequest { get; set; }
    }
}
