namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Catalogue fields of a product; mbFasterProductHelper adds prices, basket state and notification.
    /// </summary>
    public class mbFasterProduct
    {
        public int ID { get; set; }
        public int FirmaID { get; set; }
        public int KategoriID { get; set; }
        public string UrunKodu { get; set; }
        public string UrunAdi { get; set; }
        public string UrunAciklama { get; set; }
        public string UrunResmiPath { get; set; }
        public int AnaBirimID { get; set; }
        public int SatisYili { get; set; }
        public bool IsSefim { get; set; }
    }
}
