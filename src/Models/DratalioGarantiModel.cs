namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Request of the Garanti bank payment of an order.
    /// </summary>
    public class DratalioGarantiModel
    {
        public int firmaId { get; set; }
        public int siparisId { get; set; }
        public int? taksitSayisi { get; set; }
        public int userId { get; set; }
        public string IPAdresi { get; set; }
    }
}
