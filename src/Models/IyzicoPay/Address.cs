/*
 * Plain address record of the card payment request; CreatePaymentRequest carries one as
 * ShippingAddress and one as BillingAddress.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models.IyzicoPay
{
    public class Address
    {
        public string ContactName { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Description { get; set; }
        public string ZipCode { get; set; }
    }
}
