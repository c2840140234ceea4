/*
 * One basket line of the card payment request, listed in CreatePaymentRequest.BasketItems; its
 * Price is a string, not a number.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models.IyzicoPay
{
    public class BasketItem
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Category1 { get; set; }
        public string Category2 { get; set; }
        public string ItemType { get; set; }
        public string Price { get; set; }
    }
}
