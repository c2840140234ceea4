namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Product category of a shop; ParentID 0 is a top-level category.
    /// </summary>
    public class mbFasterProductCategory
    {
        public int ID { get; set; }
        public int ParentID { get; set; }
        public int FirmaID { get; set; }
        public string KategoriAdi { get; set; }
        public string IconUrl { get; set; }
    }
}
