/*
 * ID, name and code record; ToString returns Sehir, so a picker bound to these items shows the
 * name.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbSehir
    {
        public int ID { get; set; }
        public string Sehir { get; set; }
        public int SehirKodu { get; set; }

        public override string ToString()
        {
            return Sehir;
        }
    }
}
