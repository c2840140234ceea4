/*
 * Body of a card payment request: the amounts, currency and installment count, with the card, the
 * buyer, two addresses and the basket lines. IyzicoPayment wraps it together with the shop's keys
 * for sending.
 */
using System.Collections.Generic;

namespace Zalvaren.Dratalio.Mobile.App.Models.IyzicoPay
{
    public class CreatePaymentRequest
    {
        public string Locale { get; set; }
        public string ConversationId { get; set; }
        /// <summary>
        /// Price and PaidPrice are strings like the basket line prices, and nothing in this class
        /// relates them to the sum of BasketItems.
        /// </summary>
        public string Price { get; set; }
        public string PaidPrice { get; set; }
        public string Currency { get; set; }
        public int Installment { get; set; }
        public string BasketId { get; set; }
        public string PaymentChannel { get; set; }
        public string PaymentGroup { get; set; }
        public PaymentCard PaymentCard { get; set; }
        public Buyer Buyer { get; set; }
        public Address ShippingAddress { get; set; }
        public Address BillingAddress { get; set; }
        public List<BasketItem> BasketItems { get; set; }
    }
}
