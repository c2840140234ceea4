namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Order history filter row: Number is the count of months back, Filter its label.
    /// </summary>
    public class mbFilterHistoryOrder
    {
        public int Number { get; set; }
        public string Filter { get; set; }

        public override string ToString()
        {
            return Filter;
        }
    }
}
