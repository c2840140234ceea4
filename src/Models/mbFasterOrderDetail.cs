/*
 * One product line of an mbFasterOrder; ToplamFiyati is held as given and is not computed from
 * Adeti here.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbFasterOrderDetail
    {
        public int ID { get; set; }
        public string UrunAdi { get; set; }
        public int UrunKategoriID { get; set; }
        public decimal ToplamFiyati { get; set; }
        public int Adeti { get; set; }
        public string Secenekler { get; set; }
        public string ImageURL { get; set; }
    }
}
