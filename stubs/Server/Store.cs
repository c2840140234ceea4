// Stand-in for the app's backend REST server: in-memory data, loaded from seed.json, and the rules the endpoints apply.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Dratalio.Server
{
    public class Language { public int ID { get; set; } public string DilKodu { get; set; } public string DilAdi { get; set; } }
    public class Country { public int ID { get; set; } public string UcluKod { get; set; } public string UlkeAdi { get; set; } public string TelefonKodu { get; set; } }
    public class Place { public int ID { get; set; } public double Latitude { get; set; } public double Longitude { get; set; } }
    public class City : Place { public string Sehir { get; set; } }
    public class District : Place { public int SehirID { get; set; } public string Ilce { get; set; } }
    public class Neighbourhood : Place { public int IlceID { get; set; } public string Mahalle { get; set; } }
    public class Street : Place { public int MahalleID { get; set; } public string SokakCadde { get; set; } }
    public class FirmCategory { public int ID { get; set; } public string KategoriAd { get; set; } public string KategoriAdEn { get; set; } public string Icon { get; set; } }
    public class Zone { public int SehirID { get; set; } public int IlceID { get; set; } public int MahalleID { get; set; } }
    public class Table { public string MasaNo { get; set; } }
    public class Firm
    {
        public int ID { get; set; }
        public int KategoriID { get; set; }
        public string Adi { get; set; }
        public string Unvan { get; set; }
        public string Address { get; set; }
        public string Telefon { get; set; }
        public string FaxNo { get; set; }
        public string FirmaMail { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool IsOnline { get; set; }
        public bool IsSefim { get; set; }
        public decimal MinSiparisTutari { get; set; }
        public int MinTeslimatSuresi { get; set; }
        public List<int> OdemeTurleri { get; set; } = new();
        public List<Zone> TeslimatBolgeleri { get; set; } = new();
        public List<Table> Masalar { get; set; } = new();
    }
    public class ProductCategory { public int ID { get; set; } public int ParentID { get; set; } public int FirmaID { get; set; } public string KategoriAdi { get; set; } public string IconUrl { get; set; } }
    public class Choice { public string Name { get; set; } public string Title { get; set; } public decimal Price { get; set; } }
    public class OptionDef : Choice { public int MinSelection { get; set; } public int MaxSelection { get; set; } public int DefaultSelection { get; set; } }
    public class Product
    {
        public int ID { get; set; }
        public int FirmaID { get; set; }
        public int KategoriID { get; set; }
        public string UrunKodu { get; set; }
        public string UrunAdi { get; set; }
        public string UrunAciklama { get; set; }
        public string Barcode { get; set; }
        public string Birim { get; set; }
        public decimal SatisFiyati { get; set; }
        public decimal IndirimliSatisFiyati { get; set; }
        public int SellCount { get; set; }
        public string ImageUrl { get; set; }
        public bool PosetCanta { get; set; }
        public List<Choice> Choice1 { get; set; } = new();
        public List<Choice> Choice2 { get; set; } = new();
        public List<OptionDef> Options { get; set; } = new();
    }
    public class Opportunity { public int ID { get; set; } public int UrunID { get; set; } public int BaslangicGunOnce { get; set; } public int BitisGunSonra { get; set; } public DateTime Baslangic; public DateTime Bitis; }
    public class Announcement
    {
        public int ID { get; set; } public int FirmaID { get; set; } public string Baslik { get; set; } public string Duyuru { get; set; } public string DuyuruResmiPath { get; set; }
        public int BaslangicGunOnce { get; set; } public int BitisGunSonra { get; set; } public DateTime Baslangic; public DateTime Bitis;
    }
    public class PaymentType { public int ID { get; set; } public string OdemeTuru { get; set; } public string OdemeKodu { get; set; } public bool IsShow { get; set; } public bool IsOnline { get; set; } public string Image { get; set; } public string OdemeAciklama { get; set; } }
    public class DeliverySlot { public int ID { get; set; } public string TeslimatAciklama { get; set; } public int BitisZamaniDakika { get; set; } }
    public class FavProduct { public int FirmaID { get; set; } public int UrunID { get; set; } }
    public class Address
    {
        public int ID { get; set; } public int KullaniciID { get; set; } public string Baslik { get; set; }
        public int SehirID { get; set; } public int IlceID { get; set; } public int MahalleID { get; set; } public int SokakCaddeID { get; set; }
        public string Adres { get; set; } public string AdresTarifi { get; set; } public string Latitude { get; set; } public string Longitude { get; set; }
    }
    public class SeedUser
    {
        public int ID { get; set; } public string KullaniciAdi { get; set; } public string Sifre { get; set; } public string Ad { get; set; } public string Soyad { get; set; }
        public string MailAdres { get; set; } public string Telefon { get; set; } public string UlkeKodu { get; set; } public string TCKimlikNo { get; set; }
        public List<int> FavoriFirmalar { get; set; } = new(); public List<FavProduct> FavoriUrunler { get; set; } = new(); public List<Address> Adresler { get; set; } = new();
    }
    public class User
    {
        public int ID; public string KullaniciAdi; public string Salt; public string Hash; public string Ad = ""; public string Soyad = ""; public string MailAdres = "";
        public string Telefon = ""; public string UlkeKodu = ""; public string TCKimlikNo = "";
        public List<int> FavoriFirmalar = new(); public List<FavProduct> FavoriUrunler = new();
    }
    public class SeedLine { public int UrunID { get; set; } public int Adet { get; set; } public string Secenekler { get; set; } }
    public class SeedOrder
    {
        public int SiparisId { get; set; } public int KullaniciID { get; set; } public int FirmaID { get; set; } public int GunOnce { get; set; } public string Durum { get; set; }
        public int OdemeTuruID { get; set; } public int AdresID { get; set; } public string SiparisTeslimatZamani { get; set; } public string MasaNo { get; set; } public List<SeedLine> Satirlar { get; set; } = new();
    }
    public class OrderLine { public int ID; public int UrunID; public string UrunAdi; public int KategoriID; public int Adet; public decimal BirimFiyat; public decimal Toplam; public string Secenekler = ""; public string ImageUrl; }
    public class Order
    {
        public int SiparisId; public string SiparisNo; public int KullaniciID; public int FirmaID; public string FirmaAd; public DateTime Tarih;
        public string Durum = "Bekliyor"; public string OdemeTuru = ""; public bool IsPaid; public string Adres = "";
        public string Aciklama = ""; public string SiparisTeslimatZamani = ""; public string MasaNo = ""; public bool SiparisIptalIstegi; public decimal Toplam; public List<OrderLine> Lines = new();
    }
    public class PendingSms { public string KullaniciAdi; public string Telefon; public int Kod; public DateTime Bitis; }

    public class SeedData
    {
        public string TokenAnahtari { get; set; } = "";
        public int TokenSuresiSaniye { get; set; } = 86400;
        public int SaatDilimiDakika { get; set; } = 180;
        public List<Language> Languages { get; set; } = new();
        public List<Country> Countries { get; set; } = new();
        public List<City> Cities { get; set; } = new();
        public List<District> Districts { get; set; } = new();
        public List<Neighbourhood> Neighbourhoods { get; set; } = new();
        public List<Street> Streets { get; set; } = new();
        public List<FirmCategory> FirmCategories { get; set; } = new();
        public List<Firm> Firms { get; set; } = new();
        public List<ProductCategory> ProductCategories { get; set; } = new();
        public List<Product> Products { get; set; } = new();
        public List<Opportunity> Opportunities { get; set; } = new();
        public List<Announcement> Announcements { get; set; } = new();
        public List<PaymentType> PaymentTypes { get; set; } = new();
        public List<DeliverySlot> DeliverySlots { get; set; } = new();
        public List<SeedUser> Users { get; set; } = new();
        public List<SeedOrder> Orders { get; set; } = new();
    }

    /// <summary>All server state. Every read or write of the mutable parts happens under <see cref="Lock"/>.</summary>
    public class Store
    {
        public readonly object Lock = new();
        public SeedData Seed { get; }
        public List<User> Users { get; } = new();
        public List<Address> Addresses { get; } = new();
        public List<Order> Orders { get; } = new();
        public Dictionary<string, PendingSms> PendingSms { get; } = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>Every "SMS" the server sent, as the line written to the log.</summary>
        public List<string> SentSms { get; } = new();
        int nextUserId, nextAddressId, nextOrderId, nextLineId;
        readonly byte[] tokenKey;

        public Store(string seedPath)
        {
            Seed = JsonSerializer.Deserialize<SeedData>(File.ReadAllText(seedPath), new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip });
            tokenKey = SHA256.HashData(Encoding.UTF8.GetBytes(string.IsNullOrEmpty(Seed.TokenAnahtari) ? Guid.NewGuid().ToString() : Seed.TokenAnahtari));
            var now = Now;
            foreach (var o in Seed.Opportunities) { o.Baslangic = now.Date.AddDays(-o.BaslangicGunOnce); o.Bitis = now.Date.AddDays(o.BitisGunSonra + 1).AddSeconds(-1); }
            foreach (var a in Seed.Announcements) { a.Baslangic = now.Date.AddDays(-a.BaslangicGunOnce); a.Bitis = now.Date.AddDays(a.BitisGunSonra + 1).AddSeconds(-1); }
            foreach (var su in Seed.Users)
            {
                var u = new User { ID = su.ID, KullaniciAdi = su.KullaniciAdi, Ad = su.Ad ?? "", Soyad = su.Soyad ?? "", MailAdres = su.MailAdres ?? "", Telefon = su.Telefon ?? "", UlkeKodu = su.UlkeKodu ?? "", TCKimlikNo = su.TCKimlikNo ?? "", FavoriFirmalar = su.FavoriFirmalar.ToList(), FavoriUrunler = su.FavoriUrunler.ToList() };
                SetPassword(u, su.Sifre);
                Users.Add(u);
                foreach (var a in su.Adresler) { a.KullaniciID = u.ID; Addresses.Add(a); }
            }
            nextUserId = Users.Select(x => x.ID).DefaultIfEmpty(0).Max();
            nextAddressId = Addresses.Select(x => x.ID).DefaultIfEmpty(0).Max();
            foreach (var so in Seed.Orders)
            {
                var firm = Firm(so.FirmaID);
                var pt = Seed.PaymentTypes.FirstOrDefault(x => x.ID == so.OdemeTuruID);
                var adr = Addresses.FirstOrDefault(x => x.ID == so.AdresID);
                var o = new Order
                {
                    SiparisId = so.SiparisId, KullaniciID = so.KullaniciID, FirmaID = so.FirmaID, FirmaAd = firm?.Adi ?? "", Tarih = now.AddDays(-so.GunOnce).AddHours(-1),
                    Durum = so.Durum ?? "Teslim", OdemeTuru = pt?.OdemeTuru ?? "", Adres = adr == null ? "" : (adr.Baslik + " " + adr.Adres).Trim(),
                    SiparisTeslimatZamani = so.SiparisTeslimatZamani ?? "", MasaNo = so.MasaNo ?? ""
                };
                foreach (var l in so.Satirlar)
                {
                    var p = Product(l.UrunID);
                    if (p == null) continue;
                    o.Lines.Add(new OrderLine { ID = ++nextLineId, UrunID = p.ID, UrunAdi = p.UrunAdi, KategoriID = p.KategoriID, Adet = l.Adet, BirimFiyat = p.SatisFiyati, Toplam = p.SatisFiyati * l.Adet, Secenekler = l.Secenekler ?? "", ImageUrl = p.ImageUrl });
                }
                o.Toplam = o.Lines.Sum(x => x.Toplam);
                o.SiparisNo = OrderNo(o);
                Orders.Add(o);
            }
            nextOrderId = Orders.Select(x => x.SiparisId).DefaultIfEmpty(0).Max();
        }

        /// <summary>Local time of the shops (seed's offset from UTC), as an unspecified-kind DateTime.</summary>
        public DateTime Now { get { var t = DateTime.UtcNow.AddMinutes(Seed.SaatDilimiDakika); return new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second, DateTimeKind.Unspecified); } }

        public int NewUserId() => ++nextUserId;
        public int NewAddressId() => ++nextAddressId;
        public int NewOrderId() => ++nextOrderId;
        public int NewLineId() => ++nextLineId;
        public static string OrderNo(Order o) => "S" + o.Tarih.ToString("yyMMdd", CultureInfo.InvariantCulture) + o.SiparisId.ToString("D5", CultureInfo.InvariantCulture);

        public Firm Firm(int id) => Seed.Firms.FirstOrDefault(x => x.ID == id);
        public Product Product(int id) => Seed.Products.FirstOrDefault(x => x.ID == id);
        public User UserByName(string name) => Users.FirstOrDefault(x => string.Equals(x.KullaniciAdi, name?.Trim(), StringComparison.OrdinalIgnoreCase));

        // ---- passwords and tokens ----
        public static void SetPassword(User u, string password)
        {
            var salt = RandomNumberGenerator.GetBytes(16);
            u.Salt = Convert.ToHexString(salt);
            u.Hash = Convert.ToHexString(Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password ?? ""), salt, 10000, HashAlgorithmName.SHA256, 32));
        }
        public static bool CheckPassword(User u, string password)
        {
            var hash = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password ?? ""), Convert.FromHexString(u.Salt), 10000, HashAlgorithmName.SHA256, 32);
            return CryptographicOperations.FixedTimeEquals(hash, Convert.FromHexString(u.Hash));
        }
        /// <summary>Signed token "id|name|expiry" + HMAC: it names its user and outlives a server restart (same seed key).</summary>
        public string IssueToken(User u)
        {
            long exp = DateTimeOffset.UtcNow.AddSeconds(Seed.TokenSuresiSaniye).ToUnixTimeSeconds();
            var payload = Encoding.UTF8.GetBytes(u.ID + "|" + u.KullaniciAdi + "|" + exp);
            return B64(payload) + "." + B64(HMACSHA256.HashData(tokenKey, payload));
        }
        public User UserFromToken(string token)
        {
            try
            {
                var parts = (token ?? "").Split('.');
                if (parts.Length != 2) return null;
                var payload = UnB64(parts[0]);
                if (!CryptographicOperations.FixedTimeEquals(HMACSHA256.HashData(tokenKey, payload), UnB64(parts[1]))) return null;
                var f = Encoding.UTF8.GetString(payload).Split('|');
                if (f.Length != 3 || long.Parse(f[2], CultureInfo.InvariantCulture) < DateTimeOffset.UtcNow.ToUnixTimeSeconds()) return null;
                int id = int.Parse(f[0], CultureInfo.InvariantCulture);
                return Users.FirstOrDefault(x => x.ID == id && x.KullaniciAdi == f[1]);
            }
            catch (Exception e) when (e is FormatException or OverflowException or ArgumentException) { return null; }
        }
        static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        static byte[] UnB64(string s) { s = s.Replace('-', '+').Replace('_', '/'); return Convert.FromBase64String(s + new string('=', (4 - s.Length % 4) % 4)); }

        // ---- places ----
        public static double DistanceKm(double lat1, double lon1, double lat2, double lon2)
        {
            double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLon = (lon2 - lon1) * r;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371.0 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
        /// <summary>Folds Turkish letters and case so "İSTANBUL", "istanbul" and "Istanbul" compare equal.</summary>
        public static string Fold(string s)
        {
            if (string.IsNullOrEmpty(s)) return "";
            var sb = new StringBuilder(s.Length);
            foreach (var ch in s)
            {
                char c = ch switch { 'İ' or 'I' or 'ı' => 'i', 'Ş' or 'ş' => 's', 'Ğ' or 'ğ' => 'g', 'Ü' or 'ü' => 'u', 'Ö' or 'ö' => 'o', 'Ç' or 'ç' => 'c', _ => char.ToLowerInvariant(ch) };
                sb.Append(char.IsLetterOrDigit(c) ? c : ' ');
            }
            return " " + string.Join(' ', sb.ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries)) + " ";
        }
        static bool Has(string foldedText, string name) { var n = Fold(name); return n.Trim().Length > 0 && foldedText.Contains(n); }

        /// <summary>Finds the most precise seed place named in a free address text: street, then neighbourhood, district, city.</summary>
        public Place Geocode(string text)
        {
            var t = Fold(text);
            Neighbourhood MahOf(Street s) => Seed.Neighbourhoods.FirstOrDefault(m => m.ID == s.MahalleID);
            District IlceOf(Neighbourhood m) => m == null ? null : Seed.Districts.FirstOrDefault(d => d.ID == m.IlceID);
            var streets = Seed.Streets.Where(s => Has(t, s.SokakCadde)).ToList();
            var st = streets.FirstOrDefault(s => MahOf(s) is { } m && Has(t, m.Mahalle)) ?? streets.FirstOrDefault();
            if (st != null) return st;
            var mahs = Seed.Neighbourhoods.Where(m => Has(t, m.Mahalle)).ToList();
            var mh = mahs.FirstOrDefault(m => IlceOf(m) is { } d && Has(t, d.Ilce)) ?? mahs.FirstOrDefault();
            if (mh != null) return mh;
            var dists = Seed.Districts.Where(d => Has(t, d.Ilce)).ToList();
            var di = dists.FirstOrDefault(d => Seed.Cities.Any(c => c.ID == d.SehirID && Has(t, c.Sehir))) ?? dists.FirstOrDefault();
            if (di != null) return di;
            return Seed.Cities.FirstOrDefault(c => Has(t, c.Sehir));
        }

        public bool InZone(Firm f, int sehirId, int ilceId, int mahalleId) =>
            f.TeslimatBolgeleri.Any(z => z.SehirID == sehirId && (z.IlceID == 0 || z.IlceID == ilceId) && (z.MahalleID == 0 || z.MahalleID == mahalleId));

        public IEnumerable<int> CategoryAndChildren(int firmId, int categoryId)
        {
            var result = new HashSet<int> { categoryId };
            bool added = true;
            while (added)
            {
                added = false;
                foreach (var c in Seed.ProductCategories.Where(c => c.FirmaID == firmId && result.Contains(c.ParentID) && !result.Contains(c.ID))) { result.Add(c.ID); added = true; }
            }
            return result;
        }

        public Opportunity ActiveOpportunity(int productId)
        {
            var now = Now;
            return Seed.Opportunities.FirstOrDefault(o => o.UrunID == productId && o.Baslangic <= now && o.Bitis >= now);
        }
    }
}
