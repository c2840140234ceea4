/*
 * Offered product with three decimal price fields, SatisFiyati, IndirimFiyati and
 * IndirimliSatisFiyati, and two image fields. Nothing here derives one price from the others, so
 * each price is taken as given.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbFasterOpportunity
    {
        public int UrunID { get; set; }
        public int FirmaID { get; set; }
        public int KategoriID { get; set; }
        public string UrunAdi { get; set; }
        public string UrunKodu { get; set; }
        public string ImageUrl { get; set; }
        public string UrunResmiPath { get; set; }
        public string UrunAciklama { get; set; }
        public string Birim { get; set; }
        public decimal SatisFiyati { get; set; }
        public decimal IndirimFiyati { get; set; }
        public decimal IndirimliSatisFiyati { get; set; }
    }
}
