/*
 * Firm record that the app reads through App.DefaultFirma: its ID keys the payment-type and offer
 * queries, and IsSefim chooses ProductDetailPageSfm over ProductDetailPage.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Shop. Latitude and Longitude are invariant-culture number strings.
    /// </summary>
    public class mbFirma
    {
        public int ID { get; set; }
        public string Adi { get; set; }
        public string Unvan { get; set; }
        public string Address { get; set; }
        public string Telefon { get; set; }
        public string FaxNo { get; set; }
        public string FirmaMail { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public bool IsOnline { get; set; }
        public bool IsSefim { get; set; }
        /// <summary>
        /// MinSiparisTutari is a decimal amount; MinTeslimatSuresi is an int.
        /// </summary>
        public decimal MinSiparisTutari { get; set; }
        public int MinTeslimatSuresi { get; set; }
    }
}
