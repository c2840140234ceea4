namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// Language row; DilKodu is a culture name such as tr-TR.
    /// </summary>
    public class mbLanguage
    {
        public string DilKodu { get; set; }

        public override string ToString()
        {
            return DilKodu;
        }
    }
}
