namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Country row; UcluKod is the three-letter code (TUR).
    /// </summary>
    public class mbUlke
    {
        public string UcluKod { get; set; }

        public override string ToString()
        {
            return UcluKod;
        }
    }
}
