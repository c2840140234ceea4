/*
 * A saved address: each of SehirID, IlceID, MahalleID and SokakCaddeID comes with its own name
 * field, next to free text and the coordinates. mbBasketCardModel holds one for delivery and one
 * in FaturaAddressModel.
 */
namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// User address. Latitude and Longitude are invariant-culture number strings.
    /// </summary>
    public class mbAddress
    {
        public int ID { get; set; }
        public int KullaniciID { get; set; }
        public string Baslik { get; set; }
        public int SehirID { get; set; }
        public string Il { get; set; }
        public int IlceID { get; set; }
        public string Ilce { get; set; }
        public int MahalleID { get; set; }
        public string Mahalle { get; set; }
        public int SokakCaddeID { get; set; }
        public string SokakCadde { get; set; }
        public string Adres { get; set; }
        public string AdresTarifi { get; set; }
        public string Latitude { get; set; }
        public string Longitude { get; set; }

        /// <summary>
        /// Pickers and lists show Baslik and Adres joined by a space; a null part becomes empty, so
        /// "Home" with a null Adres gives "Home ".
        /// </summary>
        public override string ToString()
        {
            return Baslik + " " + Adres;
        }
    }
}
