using System.Collections.Generic;

namespace Zalvaren.Dratalio.Mobile.App.Models
{
    /// <summary>
    /// User profile. The favourite lists start empty so pages can add to them without a null check.
    /// </summary>
    public class mbFasterUser
    {
        public int ID { get; set; }
        public string KullaniciAdi { get; set; }
        public string KullaniciSifre { get; set; }
        public string Ad { get; set; }
        public string Soyad { get; set; }
        public string MailAdres { get; set; }
        public string Telefon { get; set; }
        public string UlkeKodu { get; set; }
        public string TCKimlikNo { get; set; }
        public int Code { get; set; }
        public List<mbFasterUserFavoriteFirm> ListFavoriteFirm { get; set; } = new List<mbFasterUserFavoriteFirm>();
        public List<mbFasterUserFavoriteProduct> ListFavoriteProduct { get; set; } = new List<mbFasterUserFavoriteProduct>();
    }
}
