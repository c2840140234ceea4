/*
 * ID, name and code record; ToString returns Mahalle, so a picker bound to these items shows the
 * name.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models
{
    public class mbMahalle
    {
        public int ID { get; set; }
        public string Mahalle { get; set; }
        public int MahalleKodu { get; set; }

        public override string ToString()
        {
            return Mahalle;
        }
    }
}
