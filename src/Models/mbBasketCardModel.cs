/*
 * The order as it is built and sent: the delivery and invoice addresses, the payment type, the
 * product lines and the table number.
 */
using System;
using System.Collections.Generic;

namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// The order being put together (App.BasketOrderCard); sent to MbOrderProduct.
    /// </summary>
    public class mbBasketCardModel
    {
        public Guid Guid { get; set; }
        public string Address { get; set; }
        public mbAddress AddressModel { get; set; }
        public mbAddress FaturaAddressModel { get; set; }
        public string Aciklama { get; set; }
        public string SiparisTeslimatZamani { get; set; }
        public string OdemeTuru { get; set; }
        /// <summary>
        /// OdemeViewModel sets this field and OdemeTuru from the same tapped item, so the model and
        /// its string stay in step.
        /// </summary>
        public mbFasterPaymentType OdemeTuruModel { get; set; }
        /// <summary>
        /// CreditCard is typed object, so this class sets no shape for the card data it holds.
        /// </summary>
        public object CreditCard { get; set; }
        public List<mbFasterProductHelper> ListProduct { get; set; }
        public mbFasterProductHelper PosetCanta { get; set; }
        public string MasaNo { get; set; }
        public bool IsPaid { get; set; }
    }
}
