/*
 * Buyer details of the card payment request, held in CreatePaymentRequest.Buyer. Every field is a
 * string, the dates and the IP included, so any formatting is left to the code that fills it.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models.IyzicoPay
{
    public class Buyer
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string GsmNumber { get; set; }
        public string Email { get; set; }
        public string IdentityNumber { get; set; }
        public string RegistrationDate { get; set; }
        public string LastLoginDate { get; set; }
        public string RegistrationAddress { get; set; }
        public string Ip { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string ZipCode { get; set; }
    }
}
