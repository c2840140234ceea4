namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// First choice of a restaurant product; Price is added by SefimPriceRefresh. Base of Option.
    /// </summary>
    public class Choice1
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public decimal Price { get; set; }
    }
}
