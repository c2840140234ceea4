/*
 * One product line of an mbOrder's Urunler list: name, choices text, status text, count, total and
 * image.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbOrderProducts
    {
        public string UrunAdi { get; set; }
        public string SefimChoicesOptions { get; set; }
        public string SiparisDurumuText { get; set; }
        public int Adet { get; set; }
        public decimal ToplamTutar { get; set; }
        public string ImageURL { get; set; }
    }
}
