/*
 * ID, name and code record; ToString returns Ilce, so a picker bound to these items shows the
 * name.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbIlce
    {
        public int ID { get; set; }
        public string Ilce { get; set; }
        public int IlceKodu { get; set; }

        public override string ToString()
        {
            return Ilce;
        }
    }
}
