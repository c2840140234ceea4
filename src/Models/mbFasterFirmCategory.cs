namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Shop category; ID 0 stands for all shops.
    /// </summary>
    public class mbFasterFirmCategory
    {
        public int ID { get; set; }
        public string KategoriAd { get; set; }
        public string Icon { get; set; }
    }
}
