namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Second choice of a restaurant product; Price is added by SefimPriceRefresh.
    /// </summary>
    public class Choice2
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public decimal Price { get; set; }
    }
}
