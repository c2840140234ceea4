// Stand-in for the app's backend REST server: the actions of api/FasterPosMobileService (and ...Sfm), as the app's callers read them.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace Dratalio.Server
{
    public class Api
    {
        public Store Store { get; }
        readonly ILogger log;
        readonly Dictionary<string, Func<Req, object>> actions;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public Api(Store store, ILogger log)
        {
            Store = store;
            this.log = log;
            actions = new(StringComparer.OrdinalIgnoreCase)
            {
                ["MbUserProfile"] = UserProfile,
                ["MbChangePassword"] = ChangePassword,
                ["MbSendSmsConfirmForForgetPassword"] = ForgetPassword,
                ["MbSendSmsConfirmForNewUser"] = SmsForNewUser,
                ["MbAddShortUser"] = AddShortUser,
                ["MbUpdateUserInfo"] = UpdateUserInfo,
                ["MbGetListFavoriteCompanyWithUser"] = FavoriteFirms,
                ["MbSetFavoriteFirm"] = SetFavoriteFirm,
                ["MbSetFavoriteProduct"] = SetFavoriteProduct,
                ["MbGetListFavoriteProducWithUser"] = FavoriteProducts,
                ["MbGetListCountry"] = r => Ok(Store.Seed.Countries),
                ["MbGetListLanguage"] = r => Ok(Store.Seed.Languages),
                ["MbListSehir"] = r => Ok(Store.Seed.Cities.Select(c => new { c.ID, c.Sehir, SehirKodu = c.ID })),
                ["MbListIlce"] = r => Ok(Store.Seed.Districts.Where(d => d.SehirID == r.QInt("sehirKodu")).Select(d => new { d.ID, d.Ilce, IlceKodu = d.ID, d.SehirID })),
                ["MbListMahalle"] = r => Ok(Store.Seed.Neighbourhoods.Where(m => m.IlceID == r.QInt("ilceKodu")).Select(m => new { m.ID, m.Mahalle, MahalleKodu = m.ID, m.IlceID })),
                ["MbListSokakCadde"] = r => Ok(Store.Seed.Streets.Where(s => s.MahalleID == r.QInt("mahalleKodu")).Select(s => new { s.ID, s.SokakCadde, SokakCaddeKodu = s.ID, s.MahalleID })),
                ["MbGetListCompanyCategory"] = r => Ok(Store.Seed.FirmCategories.Select(c => new { c.ID, KategoriAd = r.English && !string.IsNullOrEmpty(c.KategoriAdEn) ? c.KategoriAdEn : c.KategoriAd, c.Icon })),
                ["MbGetListCompany"] = ListCompany,
                ["MbGetListCompanyWithProductName"] = CompaniesWithProductName,
                ["MbGetListCompanyWithBarcode"] = CompaniesWithBarcode,
                ["MbGetSingleCompanyWithFirmNo"] = SingleCompany,
                ["IsCompanyOnline"] = r => Store.Firm(r.QInt("FirmaNo"))?.IsOnline == true,
                ["MbGetIsSendAddress"] = IsSendAddress,
                ["MbGetListAnnouncement"] = Announcements,
                ["MbGetListAnnouncementWithFirmId"] = r => FirmAnnouncements(r, r.QInt("FirmaNo"), true),
                ["MbListDuyurular"] = r => FirmAnnouncements(r, r.QInt("FirmaId"), false),
                ["MbGetListOpportunity"] = Opportunities,
                ["MbGetListProduct"] = ListProduct,
                ["MbGetListProductForBestSelling"] = BestSelling,
                ["MbGetListProductForOpp"] = ProductsForOpp,
                ["MbListProductName"] = r => Ok(Sellable().Select(p => p.UrunAdi).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(x => x, StringComparer.Ordinal)),
                ["MbListProductNameWithFirm"] = r => Ok(Sellable().Where(p => p.FirmaID == r.QInt("FirmaNo")).Select(p => p.UrunAdi).Distinct().OrderBy(x => x, StringComparer.Ordinal)),
                ["MbGetSingleProductWithBarcode"] = SingleProductWithBarcode,
                ["MbGetListProductWithBarcode"] = ProductsWithBarcode,
                ["MbGetPosetCanta"] = r => Ok(Store.Seed.Products.Where(p => p.PosetCanta && p.FirmaID == r.QInt("FirmaID")).Select(Wire)),
                ["MbGetListKategori"] = r => Ok(Store.Seed.ProductCategories.Where(c => c.FirmaID == r.QInt("FirmaNo"))),
                ["MbGetListProductWithCategory"] = ProductsWithCategory,
                ["MbGetListProductWithCategorySefim"] = ProductsWithCategory,
                ["MbGetListProductWithSearch"] = ProductsWithSearch,
                ["MbGetListRelatedProductWithAmount"] = RelatedWithAmount,
                ["MbGetListSimilarProduct"] = Similar,
                ["MbGetListChoise1"] = r => Ok(Store.Product(r.Body["PostObject"]["ID"].Int)?.Choice1 ?? new List<Choice>()),
                ["MbGetListChoise2"] = r => Ok(Store.Product(r.Body["PostObject"]["ID"].Int)?.Choice2 ?? new List<Choice>()),
                ["MbGetListOptions"] = r => Ok((Store.Product(r.Body["PostObject"]["ID"].Int)?.Options ?? new List<OptionDef>()).Select(o => new { o.Name, o.Title, o.Price, o.MinSelection, o.MaxSelection, o.DefaultSelection, Adet = o.DefaultSelection })),
                ["MbGetListAddress"] = ListAddress,
                ["MbDeleteAddressForUser"] = DeleteAddress,
                ["MbAddUserAddress"] = AddAddress,
                ["MbGetLocationFromAddress"] = LocationFromAddress,
                ["MbGetListSiparisTeslimat"] = DeliverySlots,
                ["MbGetListPaymentType"] = r => Ok(Store.Seed.PaymentTypes),
                ["MbGetListPaymentTypeForFirm"] = PaymentTypesForFirm,
                ["MbOrderProduct"] = OrderProduct,
                ["MbOrderHistory"] = OrderHistory,
                ["MbPendingOrders"] = r => UserOrders(r, o => o.MasaNo == "" && o.Durum != "Teslim" && o.Durum != "Iptal"),
                ["MbCanceledOrders"] = r => UserOrders(r, o => o.Durum == "Iptal" || o.SiparisIptalIstegi),
                ["MbCancelPendingOrder"] = CancelOrder,
                ["MbGetListOrderHeaderForTable"] = TableOrderHeaders,
                ["MbGetListOrderProductsForTable"] = TableOrderLines,
                // The payment gateways are billing services that can't be had here: a plain stand-in that never takes a payment.
                ["MbPaymentGarantiBank"] = r => Fail(T(r, "Ödeme alınamadı: ödeme hizmeti bu ortamda yok.", "Payment not taken: no payment service here.")),
                ["MbPaymentIyizico"] = r => Fail(T(r, "Ödeme alınamadı: ödeme hizmeti bu ortamda yok.", "Payment not taken: no payment service here.")),
            };
        }

        public object Handle(string action, Req r)
        {
            if (!actions.TryGetValue(action, out var f)) return Fail(T(r, "Bilinmeyen servis: ", "Unknown service: ") + action);
            lock (Store.Lock) return f(r);
        }

        // ---- envelope ----
        public class ActionResult { public bool result_BOOL { get; set; } public string result_STR { get; set; } = ""; public int result_INT { get; set; } public string result_OBJECT { get; set; } }
        /// <summary>result_OBJECT carries the payload as a JSON document in a string (the app reads result_OBJECT.ToString()).</summary>
        public static ActionResult Ok(object payload, string message = "", int number = 0) =>
            new() { result_BOOL = true, result_STR = message ?? "", result_INT = number, result_OBJECT = payload == null ? null : JsonSerializer.Serialize(payload, ServerHost.Json) };
        public static ActionResult Fail(string message) => new() { result_BOOL = false, result_STR = message ?? "", result_OBJECT = null };
        static string T(Req r, string tr, string en) => r.English ? en : tr;
        ActionResult NeedLogin(Req r) => Fail(T(r, "Oturumunuzun süresi dolmuş, lütfen tekrar giriş yapın.", "Your session has expired, please sign in again."));
        static string Money(decimal d) => d.ToString("0.00", CultureInfo.GetCultureInfo("tr-TR"));

        // ---- token ----
        public object Token(string grantType, string userName, string password)
        {
            lock (Store.Lock)
            {
                if (!string.Equals(grantType, "password", StringComparison.OrdinalIgnoreCase))
                    return new { error = "unsupported_grant_type", error_description = "grant_type=password bekleniyor." };
                var u = Store.UserByName(userName);
                if (u == null || !Store.CheckPassword(u, password))
                    return new { error = "invalid_grant", error_description = "Kullanıcı adı veya şifre hatalı." };
                return new { access_token = Store.IssueToken(u), token_type = "bearer", expires_in = Store.Seed.TokenSuresiSaniye, userName = u.KullaniciAdi };
            }
        }

        // ---- account ----
        object UserWire(User u) => new
        {
            u.ID, u.KullaniciAdi, KullaniciSifre = (string)null, u.Ad, u.Soyad, u.MailAdres, u.Telefon, u.UlkeKodu, u.TCKimlikNo, Code = 0,
            ListFavoriteFirm = u.FavoriFirmalar.Select(f => new { FirmaID = f, IsFavorite = true }),
            ListFavoriteProduct = u.FavoriUrunler.Select(f => new { f.FirmaID, f.UrunID, IsFavorite = true }),
        };

        object UserProfile(Req r) => r.User == null ? NeedLogin(r) : Ok(UserWire(r.User));

        object ChangePassword(Req r)
        {
            if (r.User == null) return NeedLogin(r);
            string old = r.F("Password"), neu = r.F("NewPassword");
            if (!Store.CheckPassword(r.User, old)) return Fail(T(r, "Mevcut şifreniz hatalı.", "Your current password is wrong."));
            if (string.IsNullOrEmpty(neu)) return Fail(T(r, "Yeni şifre boş olamaz.", "The new password cannot be empty."));
            Store.SetPassword(r.User, neu);
            return Ok(true, T(r, "Şifreniz değiştirildi.", "Your password has been changed."));
        }

        void Sms(string gsm, string text)
        {
            string line = "SMS to " + gsm + ": " + text;
            Store.SentSms.Add(line);
            log.LogInformation("{Sms}", line);
        }

        object ForgetPassword(Req r)
        {
            var u = Store.UserByName(r.Q("UserName"));
            if (u == null) return Fail(T(r, "Kullanıcı bulunamadı.", "User not found."));
            if (string.IsNullOrEmpty(u.Telefon)) return Fail(T(r, "Kayıtlı bir GSM numaranız yok.", "No mobile number is registered."));
            const string chars = "abcdefghkmnprstuvyz23456789";
            string pass = new string(Enumerable.Range(0, 8).Select(_ => chars[RandomNumberGenerator.GetInt32(chars.Length)]).ToArray());
            Store.SetPassword(u, pass);
            Sms(u.Telefon, "new password " + pass);
            return Ok(true, T(r, "Yeni şifreniz kayıtlı GSM numaranıza gönderildi.", "Your new password has been sent to your registered mobile number."));
        }

        object SmsForNewUser(Req r)
        {
            string name = r.F("userName")?.Trim(), gsm = r.F("number")?.Trim(), pass = r.F("password");
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pass) || string.IsNullOrEmpty(gsm)) return Fail(T(r, "Kullanıcı adı, şifre ve GSM numarası gereklidir.", "User name, password and mobile number are required."));
            if (Store.UserByName(name) != null) return Fail(T(r, "Bu kullanıcı adı kullanılmaktadır.", "This user name is taken."));
            if (Store.Users.Any(u => u.Telefon == gsm)) return Fail(T(r, "Bu GSM numarası ile kayıtlı bir üye var.", "This mobile number is already registered."));
            int code = RandomNumberGenerator.GetInt32(1000, 10000);
            Store.PendingSms[name] = new PendingSms { KullaniciAdi = name, Telefon = gsm, Kod = code, Bitis = DateTime.UtcNow.AddMinutes(10) };
            Sms(gsm, "code " + code);
            return Ok(true, T(r, "Doğrulama kodu GSM numaranıza gönderildi.", "A confirmation code has been sent to your mobile number."));
        }

        object AddShortUser(Req r)
        {
            var b = r.Body;
            string name = b["KullaniciAdi"].Str?.Trim(), pass = b["KullaniciSifre"].Str, gsm = b["Telefon"].Str?.Trim() ?? "", country = b["UlkeKodu"].Str ?? "";
            int code = b["Code"].Int;
            if (string.IsNullOrEmpty(name)) return Fail(T(r, "Kullanıcı adı boş olamaz.", "The user name cannot be empty."));
            if (string.IsNullOrEmpty(pass)) return Fail(T(r, "Şifre boş olamaz.", "The password cannot be empty."));
            if (Store.UserByName(name) != null) return Fail(T(r, "Bu kullanıcı adı kullanılmaktadır.", "This user name is taken."));
            if (code != 0 || country.Equals("TUR", StringComparison.OrdinalIgnoreCase))
            {
                if (!Store.PendingSms.TryGetValue(name, out var p) || p.Kod != code || p.Bitis < DateTime.UtcNow || (gsm != "" && p.Telefon != gsm))
                    return Fail(T(r, "SMS doğrulama kodu hatalı veya süresi dolmuş.", "The SMS code is wrong or has expired."));
                Store.PendingSms.Remove(name);
                gsm = p.Telefon;
            }
            var u = new User { ID = Store.NewUserId(), KullaniciAdi = name, Telefon = gsm, UlkeKodu = country };
            Store.SetPassword(u, pass);
            Store.Users.Add(u);
            log.LogInformation("New user {Id} {Name}", u.ID, u.KullaniciAdi);
            return Ok(UserWire(u), T(r, "Üyeliğiniz oluşturuldu.", "Your account has been created."), u.ID);
        }

        object UpdateUserInfo(Req r)
        {
            var b = r.Body;
            var u = Store.Users.FirstOrDefault(x => x.ID == b["ID"].Int);
            if (u == null || !string.Equals(u.KullaniciAdi, b["KullaniciAdi"].Str?.Trim(), StringComparison.OrdinalIgnoreCase))
                return Fail(T(r, "Kullanıcı bulunamadı.", "User not found."));
            u.Ad = b["Ad"].Str ?? u.Ad;
            u.Soyad = b["Soyad"].Str ?? u.Soyad;
            u.MailAdres = b["MailAdres"].Str ?? u.MailAdres;
            u.TCKimlikNo = b["TCKimlikNo"].Str ?? u.TCKimlikNo;
            if (!string.IsNullOrWhiteSpace(b["Telefon"].Str)) u.Telefon = b["Telefon"].Str.Trim();
            if (!string.IsNullOrWhiteSpace(b["UlkeKodu"].Str)) u.UlkeKodu = b["UlkeKodu"].Str;
            return Ok(UserWire(u), T(r, "Bilgileriniz güncellendi.", "Your details have been updated."));
        }

        // ---- firms ----
        record Geo(double? Lat, double? Lng, double Radius);
        static Geo GeoOf(Req r) => new(r.QDouble("latitude"), r.QDouble("longitude"), r.QDouble("domainArea") ?? 0);
        /// <summary>Firms within domainArea km of the position (domainArea ≤ 0 or no position: no limit), nearest first.</summary>
        IEnumerable<(Firm f, double? km)> Near(Geo g, IEnumerable<Firm> firms)
        {
            var list = firms.Select(f => (f, km: g.Lat.HasValue && g.Lng.HasValue ? Store.DistanceKm(g.Lat.Value, g.Lng.Value, f.Latitude, f.Longitude) : (double?)null));
            if (g.Radius > 0) list = list.Where(x => x.km == null || x.km <= g.Radius);
            return list.OrderBy(x => x.km ?? 0).ThenBy(x => x.f.ID).ToList();
        }

        object FirmWire(Firm f, double? km = null, User u = null) => new
        {
            f.ID, f.Adi, f.Unvan, f.Address, f.Telefon, f.FaxNo, f.FirmaMail,
            Latitude = f.Latitude.ToString(Inv), Longitude = f.Longitude.ToString(Inv),
            f.IsOnline, f.IsSefim, f.MinSiparisTutari, f.MinTeslimatSuresi, f.KategoriID,
            KategoriAd = Store.Seed.FirmCategories.FirstOrDefault(c => c.ID == f.KategoriID)?.KategoriAd ?? "",
            Mesafe = km.HasValue ? Math.Round(km.Value, 3) : 0,
            IsFavorite = u != null && u.FavoriFirmalar.Contains(f.ID),
        };

        object ListCompany(Req r)
        {
            int cat = r.QInt("category");
            var firms = Store.Seed.Firms.Where(f => cat <= 0 || f.KategoriID == cat);
            return Ok(Near(GeoOf(r), firms).Select(x => FirmWire(x.f, x.km)));
        }

        object CompaniesWithProductName(Req r)
        {
            var text = Store.Fold(r.Q("productName")).Trim();
            if (text.Length == 0) return Fail(T(r, "Ürün adı giriniz.", "Enter a product name."));
            var ids = Sellable().Where(p => Store.Fold(p.UrunAdi).Contains(text)).Select(p => p.FirmaID).ToHashSet();
            var list = Near(GeoOf(r), Store.Seed.Firms.Where(f => ids.Contains(f.ID))).Select(x => FirmWire(x.f, x.km)).ToList();
            return list.Count == 0 ? Fail(T(r, "Seçtiğiniz kriterler ile uyumlu mağaza bulunamamıştır.", "No shop matches your search.")) : Ok(list);
        }

        object CompaniesWithBarcode(Req r)
        {
            var code = r.Q("barcode")?.Trim();
            var ids = Sellable().Where(p => !string.IsNullOrEmpty(code) && p.Barcode == code).Select(p => p.FirmaID).ToHashSet();
            var list = Near(GeoOf(r), Store.Seed.Firms.Where(f => ids.Contains(f.ID))).Select(x => FirmWire(x.f, x.km)).ToList();
            return list.Count == 0 ? Fail(T(r, "Bu barkodlu ürünü satan mağaza bulunamadı.", "No shop sells a product with this barcode.")) : Ok(list);
        }

        object SingleCompany(Req r)
        {
            var f = Store.Firm(r.QInt("FirmaNo"));
            return f == null ? Fail(T(r, "Mağaza bulunamadı.", "Shop not found.")) : Ok(FirmWire(f));
        }

        object IsSendAddress(Req r)
        {
            var f = Store.Firm(r.QInt("FirmaNo"));
            if (f == null) return Fail(T(r, "Mağaza bulunamadı.", "Shop not found."));
            bool ok = Store.InZone(f, r.QInt("SehirNo"), r.QInt("IlceNo"), r.QInt("MahalleNo"));
            return Ok(ok, ok ? "" : T(r, "Seçmiş olduğunuz teslimat adresi firmamızın gönderim bölgesi içerisinde değildir.", "The delivery address is outside the shop's delivery area."));
        }

        object FavoriteFirms(Req r)
        {
            if (r.User == null) return NeedLogin(r);
            // The favourites list is not cut by the radius the app passes (0.5): a favourite stays listed wherever the user is.
            var g = GeoOf(r) with { Radius = 0 };
            return Ok(Near(g, Store.Seed.Firms.Where(f => r.User.FavoriFirmalar.Contains(f.ID))).Select(x => FirmWire(x.f, x.km, r.User)));
        }

        object SetFavoriteFirm(Req r)
        {
            if (r.User == null) return NeedLogin(r);
            var f = Store.Firm(r.QInt("FirmNo"));
            if (f == null) return Fail(T(r, "Mağaza bulunamadı.", "Shop not found."));
            bool now = !r.User.FavoriFirmalar.Remove(f.ID);
            if (now) r.User.FavoriFirmalar.Add(f.ID);
            return Ok(new { FirmaID = f.ID, IsFavorite = now }, now ? T(r, "Mağaza favorilere eklendi.", "Shop added to favourites.") : T(r, "Mağaza favorilerden çıkarıldı.", "Shop removed from favourites."));
        }

        object SetFavoriteProduct(Req r)
        {
            if (r.User == null) return NeedLogin(r);
            var p = Store.Product(r.QInt("ProductNo"));
            if (p == null || p.FirmaID != r.QInt("FirmNo")) return Fail(T(r, "Ürün bulunamadı.", "Product not found."));
            bool now = r.User.FavoriUrunler.RemoveAll(x => x.UrunID == p.ID && x.FirmaID == p.FirmaID) == 0;
            if (now) r.User.FavoriUrunler.Add(new FavProduct { FirmaID = p.FirmaID, UrunID = p.ID });
            return Ok(new { FirmaID = p.FirmaID, UrunID = p.ID, IsFavorite = now }, now ? T(r, "Ürün favorilere eklendi.", "Product added to favourites.") : T(r, "Ürün favorilerden çıkarıldı.", "Product removed from favourites."));
        }

        object FavoriteProducts(Req r)
        {
            if (r.User == null) return NeedLogin(r);
            return Ok(r.User.FavoriUrunler.Select(x => Store.Product(x.UrunID)).Where(p => p != null).Select(Wire));
        }

        // ---- announcements, opportunities ----
        object AnnWire(Announcement a) => new
        {
            a.ID, a.FirmaID, FirmaAdi = Store.Firm(a.FirmaID)?.Adi ?? "", a.Baslik, a.Duyuru,
            StrDuyuruMessageShort = a.Duyuru.Length > 60 ? a.Duyuru.Substring(0, 60).TrimEnd() + "..." : a.Duyuru,
            a.DuyuruResmiPath, BaslangicTarih = a.Baslangic, BitisTarih = a.Bitis,
        };
        IEnumerable<Announcement> ActiveAnnouncements() { var now = Store.Now; return Store.Seed.Announcements.Where(a => a.Baslangic <= now && a.Bitis >= now); }

        object Announcements(Req r)
        {
            var firms = Near(GeoOf(r), Store.Seed.Firms).Select(x => x.f.ID).ToList();
            return Ok(ActiveAnnouncements().Where(a => firms.Contains(a.FirmaID)).OrderBy(a => firms.IndexOf(a.FirmaID)).ThenByDescending(a => a.Baslangic).Select(AnnWire));
        }

        object FirmAnnouncements(Req r, int firmId, bool failWhenEmpty)
        {
            var list = ActiveAnnouncements().Where(a => a.FirmaID == firmId).OrderByDescending(a => a.Baslangic).Select(AnnWire).ToList();
            return list.Count == 0 && failWhenEmpty ? Fail(T(r, "Mağazaya ait duyuru bulunamadı.", "The shop has no announcements.")) : Ok(list);
        }

        object Opportunities(Req r)
        {
            var firms = Near(GeoOf(r), Store.Seed.Firms).Select(x => x.f.ID).ToList();
            var list = Sellable().Where(p => firms.Contains(p.FirmaID) && p.IndirimliSatisFiyati > 0 && Store.ActiveOpportunity(p.ID) != null)
                .OrderBy(p => firms.IndexOf(p.FirmaID)).ThenBy(p => p.ID)
                .Select(p =>
                {
                    var o = Store.ActiveOpportunity(p.ID);
                    return new
                    {
                        o.ID, p.FirmaID, FirmaAdi = Store.Firm(p.FirmaID)?.Adi ?? "", UrunID = p.ID, p.KategoriID, p.UrunAdi, p.UrunKodu, p.ImageUrl, UrunResmiPath = p.ImageUrl,
                        p.UrunAciklama, p.Birim, p.SatisFiyati, IndirimFiyati = p.SatisFiyati - p.IndirimliSatisFiyati, p.IndirimliSatisFiyati,
                        BaslangicTarihi = o.Baslangic, BitisTarihi = o.Bitis, KalanGun = (o.Bitis.Date - Store.Now.Date).Days,
                    };
                });
            return Ok(list);
        }

        // ---- products ----
        IEnumerable<Product> Sellable() => Store.Seed.Products.Where(p => !p.PosetCanta);
        static readonly Choice NoChoice = new() { Name = "", Title = "", Price = 0 };

        /// <summary>mbFasterProductHelper as the app reads it; TempSatisFiyati holds the base price (Sefim cards show it).</summary>
        object Wire(Product p)
        {
            var f = Store.Firm(p.FirmaID);
            var o = Store.ActiveOpportunity(p.ID);
            return new
            {
                p.ID, p.FirmaID, p.KategoriID, p.UrunKodu, p.UrunAdi, p.UrunAciklama, UrunResmiPath = p.ImageUrl, p.ImageUrl, p.Barcode, p.Birim, Firma = f?.Adi ?? "",
                p.SatisFiyati, p.IndirimliSatisFiyati, IndirimFiyati = p.IndirimliSatisFiyati > 0 ? p.SatisFiyati - p.IndirimliSatisFiyati : 0, TempSatisFiyati = p.SatisFiyati,
                p.SellCount, KalanGun = o == null ? 0 : (o.Bitis.Date - Store.Now.Date).Days, IsSefim = f?.IsSefim == true,
                Count = 0, EkTutar = 0m, ToplamTutar = 0m, SefimChoicesOptions = "", Choice1 = NoChoice, Choice2 = NoChoice, Options = Array.Empty<object>(),
            };
        }

        object ListProduct(Req r)
        {
            var q = r.Body["PostObject"];
            int firm = q["FirmaID"].Int, cat = q["KategoriID"].Int, id = q["ID"].Int;
            string name = Store.Fold(q["UrunAdi"].Str).Trim(), barcode = q["Barcode"].Str?.Trim();
            var cats = cat > 0 ? Store.CategoryAndChildren(firm, cat).ToHashSet() : null;
            return Ok(Sellable().Where(p => (firm == 0 || p.FirmaID == firm) && (id == 0 || p.ID == id) && (cats == null || cats.Contains(p.KategoriID))
                && (name.Length == 0 || Store.Fold(p.UrunAdi).Contains(name)) && (string.IsNullOrEmpty(barcode) || p.Barcode == barcode)).Select(Wire));
        }

        object BestSelling(Req r)
        {
            int firm = r.Body["PostObject"]["FirmaID"].Int;
            return Ok(Sellable().Where(p => p.FirmaID == firm).OrderByDescending(p => p.SellCount).ThenBy(p => p.ID).Take(10).Select(Wire));
        }

        object ProductsForOpp(Req r)
        {
            int firm = r.Body["PostObject"]["FirmaID"].Int;
            return Ok(Sellable().Where(p => p.FirmaID == firm && p.IndirimliSatisFiyati > 0 && Store.ActiveOpportunity(p.ID) != null).Select(Wire));
        }

        object SingleProductWithBarcode(Req r)
        {
            string code = r.Q("Barcode")?.Trim();
            var p = Sellable().FirstOrDefault(x => x.FirmaID == r.QInt("FirmaID") && !string.IsNullOrEmpty(code) && x.Barcode == code);
            return p == null ? Fail(T(r, "Bu barkoda ait ürün bulunamadı.", "No product with this barcode.")) : Ok(Wire(p));
        }

        object ProductsWithBarcode(Req r)
        {
            string code = r.Q("Barcode")?.Trim();
            var firms = Near(GeoOf(r), Store.Seed.Firms).Select(x => x.f.ID).ToList();
            var list = Sellable().Where(p => !string.IsNullOrEmpty(code) && p.Barcode == code && firms.Contains(p.FirmaID)).OrderBy(p => firms.IndexOf(p.FirmaID)).Select(Wire).ToList();
            return list.Count == 0 ? Fail(T(r, "Bu barkoda ait ürün bulunamadı.", "No product with this barcode.")) : Ok(list);
        }

        object ProductsWithCategory(Req r)
        {
            var c = r.Body["PostObject"];
            int firm = c["FirmaID"].Int, cat = c["ID"].Int;
            var cats = Store.CategoryAndChildren(firm, cat).ToHashSet();
            return Ok(Sellable().Where(p => p.FirmaID == firm && (cat == 0 || cats.Contains(p.KategoriID))).Select(Wire));
        }

        object ProductsWithSearch(Req r)
        {
            var c = r.Body["PostObject"];
            int firm = c["FirmaID"].Int;
            string text = Store.Fold(c["KategoriAdi"].Str).Trim();
            if (text.Length == 0) return Fail(T(r, "Arama metni giriniz.", "Enter a search text."));
            return Ok(Sellable().Where(p => p.FirmaID == firm && (Store.Fold(p.UrunAdi).Contains(text) || Store.Fold(p.UrunKodu).Contains(text) || p.Barcode == c["KategoriAdi"].Str.Trim())).Select(Wire));
        }

        /// <summary>Products to reach the minimum: those at least the missing amount (cheapest first), then the rest (dearest first).</summary>
        object RelatedWithAmount(Req r)
        {
            decimal missing = r.QDec("Tutar");
            var own = Sellable().Where(p => p.FirmaID == r.QInt("FirmaNo")).ToList();
            return Ok(own.Where(p => p.SatisFiyati >= missing).OrderBy(p => p.SatisFiyati)
                .Concat(own.Where(p => p.SatisFiyati < missing).OrderByDescending(p => p.SatisFiyati)).Take(20).Select(Wire));
        }

        object Similar(Req r)
        {
            int firm = r.QInt("FirmaNo");
            var p = Sellable().FirstOrDefault(x => x.FirmaID == firm && string.Equals(x.UrunKodu, r.Q("UrunKodu")?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (p == null) return Ok(Array.Empty<object>());
            var same = Sellable().Where(x => x.FirmaID == firm && x.ID != p.ID && x.KategoriID == p.KategoriID).ToList();
            if (same.Count == 0)
            {
                int parent = Store.Seed.ProductCategories.FirstOrDefault(c => c.ID == p.KategoriID)?.ParentID ?? 0;
                var cats = parent > 0 ? Store.CategoryAndChildren(firm, parent).ToHashSet() : new HashSet<int>();
                same = Sellable().Where(x => x.FirmaID == firm && x.ID != p.ID && cats.Contains(x.KategoriID)).ToList();
            }
            return Ok(same.Select(Wire));
        }

        // ---- addresses, geocoding ----
        object AddressWire(Address a) => new
        {
            a.ID, a.KullaniciID, Baslik = a.Baslik ?? "",
            a.SehirID, Il = Store.Seed.Cities.FirstOrDefault(x => x.ID == a.SehirID)?.Sehir ?? "",
            a.IlceID, Ilce = Store.Seed.Districts.FirstOrDefault(x => x.ID == a.IlceID)?.Ilce ?? "",
            a.MahalleID, Mahalle = Store.Seed.Neighbourhoods.FirstOrDefault(x => x.ID == a.MahalleID)?.Mahalle ?? "",
            a.SokakCaddeID, SokakCadde = Store.Seed.Streets.FirstOrDefault(x => x.ID == a.SokakCaddeID)?.SokakCadde ?? "",
            Adres = a.Adres ?? "", AdresTarifi = a.AdresTarifi ?? "", a.Latitude, a.Longitude,
        };

        object ListAddress(Req r) => r.User == null ? NeedLogin(r) : Ok(Store.Addresses.Where(a => a.KullaniciID == r.User.ID).OrderBy(a => a.ID).Select(AddressWire));

        object DeleteAddress(Req r)
        {
            if (r.User == null) return NeedLogin(r);
            int id = r.Body["PostObject"]["ID"].Int;
            var a = Store.Addresses.FirstOrDefault(x => x.ID == id && x.KullaniciID == r.User.ID);
            if (a == null) return Fail(T(r, "Adres bulunamadı.", "Address not found."));
            Store.Addresses.Remove(a);
            return Ok(id, T(r, "Adresiniz silindi.", "Your address has been deleted."));
        }

        object AddAddress(Req r)
        {
            if (r.User == null) return NeedLogin(r);
            var b = r.Body;
            int id = b["ID"].Int, sehir = b["SehirID"].Int, ilce = b["IlceID"].Int, mah = b["MahalleID"].Int, sokak = b["SokakCaddeID"].Int;
            if (!Store.Seed.Cities.Any(c => c.ID == sehir)) return Fail(T(r, "Lütfen il seçiniz.", "Please choose a city."));
            if (!Store.Seed.Districts.Any(d => d.ID == ilce && d.SehirID == sehir)) return Fail(T(r, "Lütfen ilçe seçiniz.", "Please choose a district."));
            var m = Store.Seed.Neighbourhoods.FirstOrDefault(x => x.ID == mah && x.IlceID == ilce);
            if (m == null) return Fail(T(r, "Lütfen mahalle seçiniz.", "Please choose a neighbourhood."));
            var s = Store.Seed.Streets.FirstOrDefault(x => x.ID == sokak && x.MahalleID == mah);
            if (sokak != 0 && s == null) return Fail(T(r, "Sokak/cadde bu mahallede değil.", "The street is not in this neighbourhood."));
            if (string.IsNullOrWhiteSpace(b["Adres"].Str)) return Fail(T(r, "Lütfen adres giriniz.", "Please enter the address."));
            Address a;
            if (id > 0)
            {
                a = Store.Addresses.FirstOrDefault(x => x.ID == id && x.KullaniciID == r.User.ID);
                if (a == null) return Fail(T(r, "Adres bulunamadı.", "Address not found."));
            }
            else a = new Address { ID = Store.NewAddressId(), KullaniciID = r.User.ID };
            a.SehirID = sehir; a.IlceID = ilce; a.MahalleID = mah; a.SokakCaddeID = s?.ID ?? 0;
            a.Adres = b["Adres"].Str.Trim(); a.AdresTarifi = b["AdresTarifi"].Str ?? ""; a.Baslik = b["Baslik"].Str ?? "";
            string lat = b["Latitude"].Str?.Replace(',', '.'), lng = b["Longitude"].Str?.Replace(',', '.');
            a.Latitude = lat; a.Longitude = lng;
            if (id == 0) Store.Addresses.Add(a);
            return Ok(AddressWire(a), id > 0 ? T(r, "Adresiniz güncellendi.", "Your address has been updated.") : T(r, "Adresiniz kaydedildi.", "Your address has been saved."), a.ID);
        }

        /// <summary>Bare JSON string "Latitude=..;Longitude=.." (latitude first), or "" when no seed place is named.</summary>
        object LocationFromAddress(Req r)
        {
            var p = Store.Geocode(r.Q("Address"));
            return p == null ? "" : "Latitude=" + p.Latitude.ToString(Inv) + ";Longitude=" + p.Longitude.ToString(Inv);
        }

        // ---- checkout ----
        int NowMinutes => (int)Store.Now.TimeOfDay.TotalMinutes;
        bool SlotOpen(DeliverySlot s) => s.BitisZamaniDakika == 0 || s.BitisZamaniDakika > NowMinutes;

        object DeliverySlots(Req r) => Ok(Store.Seed.DeliverySlots.Where(SlotOpen));

        object PaymentTypesForFirm(Req r)
        {
            var f = Store.Firm(r.QInt("FirmaNo"));
            if (f == null) return Fail(T(r, "Mağaza bulunamadı.", "Shop not found."));
            return Ok(Store.Seed.PaymentTypes.Where(p => f.OdemeTurleri.Contains(p.ID)));
        }

        object OrderProduct(Req r)
        {
            if (r.User == null) return NeedLogin(r);
            var card = r.Body["PostObject"];
            var items = card["ListProduct"].Items.ToList();
            if (items.Count == 0) return Fail(T(r, "Sepetinizde ürün bulunmamaktadır.", "Your basket is empty."));

            var order = new Order { KullaniciID = r.User.ID, Tarih = Store.Now, Aciklama = card["Aciklama"].Str ?? "", IsPaid = card["IsPaid"].Bool };
            Firm firm = null;
            // The app puts the chosen bag into ListProduct as well as PosetCanta: a bag counts once.
            var bag = card["PosetCanta"];
            if (bag.Exists && bag["ID"].Int > 0 && bag["Count"].Int > 0) items.Add(bag);
            var seenBags = new HashSet<int>();
            items = items.Where(i => Store.Product(i["ID"].Int)?.PosetCanta != true || seenBags.Add(i["ID"].Int)).ToList();
            foreach (var it in items)
            {
                var p = Store.Product(it["ID"].Int);
                if (p == null) return Fail(T(r, "Ürün bulunamadı: ", "Product not found: ") + it["UrunAdi"].Str);
                firm ??= Store.Firm(p.FirmaID);
                if (firm == null || p.FirmaID != firm.ID) return Fail(T(r, "Sepetteki ürünler tek bir mağazaya ait olmalıdır.", "All products in the basket must be from one shop."));
                int count = it["Count"].Int;
                if (count <= 0) return Fail(T(r, "Geçersiz ürün adedi: ", "Invalid quantity: ") + p.UrunAdi);
                decimal unit = p.SatisFiyati;
                var parts = new List<string>();
                foreach (var (sent, list) in new[] { (it["Choice1"], p.Choice1), (it["Choice2"], p.Choice2) })
                {
                    if (string.IsNullOrEmpty(sent["Name"].Str)) continue;
                    var ch = list.FirstOrDefault(c => c.Title == sent["Title"].Str && c.Name == sent["Name"].Str);
                    if (ch == null) return Fail(T(r, "Geçersiz seçim: ", "Invalid choice: ") + p.UrunAdi + " / " + sent["Title"].Str);
                    unit += ch.Price; parts.Add(ch.Title);
                }
                foreach (var sent in it["Options"].Items)
                {
                    var op = p.Options.FirstOrDefault(o => o.Name == sent["Name"].Str || (o.Title == sent["Title"].Str && !string.IsNullOrEmpty(o.Title)));
                    if (op == null) return Fail(T(r, "Geçersiz seçenek: ", "Invalid option: ") + p.UrunAdi + " / " + sent["Name"].Str);
                    unit += op.Price * sent["Adet"].Int; parts.Add(op.Title);
                }
                order.Lines.Add(new OrderLine { UrunID = p.ID, UrunAdi = p.UrunAdi, KategoriID = p.KategoriID, Adet = count, BirimFiyat = unit, Toplam = unit * count, Secenekler = string.Join(" + ", parts), ImageUrl = p.ImageUrl });
            }
            if (!firm.IsOnline) return Fail(firm.Adi + T(r, " Mağaza Teslimat Hizmeti Vermiyor", " is not taking orders now"));
            order.FirmaID = firm.ID; order.FirmaAd = firm.Adi;

            string table = card["MasaNo"].Str?.Trim() ?? "";
            if (table != "")
            {
                var t = firm.Masalar.FirstOrDefault(x => string.Equals(x.MasaNo, table, StringComparison.OrdinalIgnoreCase));
                if (t == null) return Fail(T(r, "Masa bulunamadı: ", "Table not found: ") + table);
                order.MasaNo = t.MasaNo;
            }
            else
            {
                var adr = Store.Addresses.FirstOrDefault(a => a.ID == card["AddressModel"]["ID"].Int && a.KullaniciID == r.User.ID);
                if (adr == null) return Fail(T(r, "Lütfen teslimat adresi seçiniz.", "Please choose a delivery address."));
                if (!Store.InZone(firm, adr.SehirID, adr.IlceID, adr.MahalleID))
                    return Fail(T(r, "Seçmiş olduğunuz teslimat adresi firmamızın gönderim bölgesi içerisinde değildir.", "The delivery address is outside the shop's delivery area."));
                int invoice = card["FaturaAddressModel"]["ID"].Int;
                if (invoice > 0 && !Store.Addresses.Any(a => a.ID == invoice && a.KullaniciID == r.User.ID)) return Fail(T(r, "Fatura adresi bulunamadı.", "Invoice address not found."));
                var pm = card["OdemeTuruModel"];
                var pt = Store.Seed.PaymentTypes.FirstOrDefault(x => firm.OdemeTurleri.Contains(x.ID) && (x.ID == pm["ID"].Int || (!string.IsNullOrEmpty(pm["OdemeKodu"].Str) && x.OdemeKodu == pm["OdemeKodu"].Str)));
                if (pt == null) return Fail(T(r, "Lütfen geçerli bir ödeme türü seçiniz.", "Please choose a valid payment type."));
                decimal goods = order.Lines.Where(l => Store.Product(l.UrunID)?.PosetCanta != true).Sum(l => l.Toplam);
                if (goods < firm.MinSiparisTutari)
                    return Fail(T(r, "Minimum sipariş tutarı " + Money(firm.MinSiparisTutari) + " TL'dir.", "The minimum order amount is " + firm.MinSiparisTutari.ToString("0.00", Inv) + " TL."));
                string slotText = card["SiparisTeslimatZamani"].Str?.Trim() ?? "";
                if (slotText != "")
                {
                    var slot = Store.Seed.DeliverySlots.FirstOrDefault(s => s.TeslimatAciklama == slotText);
                    if (slot == null || !SlotOpen(slot)) return Fail(T(r, "Seçilen teslimat zamanı geçerli değil.", "The chosen delivery time is not available."));
                }
                order.Adres = (adr.Baslik + " " + adr.Adres).Trim();
                order.OdemeTuru = pt.OdemeTuru; order.SiparisTeslimatZamani = slotText;
            }

            order.SiparisId = Store.NewOrderId();
            order.SiparisNo = Store.OrderNo(order);
            foreach (var l in order.Lines) { l.ID = Store.NewLineId(); var p = Store.Product(l.UrunID); p.SellCount += l.Adet; }
            order.Toplam = order.Lines.Sum(l => l.Toplam);
            Store.Orders.Add(order);
            log.LogInformation("Order {No} user {User} firm {Firm} table '{Table}' total {Total}", order.SiparisNo, r.User.KullaniciAdi, firm.ID, order.MasaNo, order.Toplam.ToString("0.00", Inv));
            var payload = new { ID = order.SiparisId, order.SiparisNo, ToplamTutar = order.Toplam, ListOrderProduct = order.Lines.Select(LineWire) };
            return Ok(payload, T(r, "Siparişiniz başarıyla alınmıştır. Sipariş No: ", "Your order has been received. Order no: ") + order.SiparisNo, order.SiparisId);
        }

        // ---- orders ----
        static object LineWire(OrderLine l) => new
        {
            l.ID, l.UrunID, l.UrunAdi, UrunKategoriID = l.KategoriID, BirimFiyati = l.BirimFiyat, ToplamFiyati = l.Toplam, Adeti = l.Adet, l.Secenekler, ImageURL = l.ImageUrl,
        };

        static string StatusText(string durum, bool en) => durum switch
        {
            "Bekliyor" => en ? "Awaiting confirmation" : "Onay Bekliyor",
            "Hazirlaniyor" => en ? "Preparing" : "Hazırlanıyor",
            "Yolda" => en ? "On the way" : "Yolda",
            "Teslim" => en ? "Delivered" : "Teslim Edildi",
            "Iptal" => en ? "Cancelled" : "İptal Edildi",
            _ => durum,
        };
        static string StatusText(Order o, bool en) => o.SiparisIptalIstegi && o.Durum != "Iptal" ? (en ? "Cancellation requested" : "İptal Talebi Alındı") : StatusText(o.Durum, en);

        object OrderWire(Order o, bool en) => new
        {
            o.SiparisId, o.SiparisNo, SiparisTarihi = o.Tarih, SiparisToplamTutar = o.Toplam, o.FirmaID, o.FirmaAd, o.OdemeTuru, o.SiparisIptalIstegi,
            SiparisDurumu = o.Durum, SiparisDurumuText = StatusText(o, en), o.MasaNo, o.Adres, o.Aciklama, o.SiparisTeslimatZamani, o.IsPaid,
            Urunler = o.Lines.Select(l => new { l.ID, l.UrunID, l.UrunAdi, SefimChoicesOptions = l.Secenekler, SiparisDurumuText = StatusText(o, en), Adet = l.Adet, BirimFiyat = l.BirimFiyat, ToplamTutar = l.Toplam, ImageURL = l.ImageUrl }),
        };

        object UserOrders(Req r, Func<Order, bool> which)
        {
            if (r.User == null) return NeedLogin(r);
            return Ok(Store.Orders.Where(o => o.KullaniciID == r.User.ID && which(o)).OrderByDescending(o => o.Tarih).Select(o => OrderWire(o, r.English)));
        }

        /// <summary>Filter = months back (1, 3, 6, 12); ≤ 0 means all.</summary>
        object OrderHistory(Req r)
        {
            int months = r.QInt("Filter");
            var from = months > 0 ? Store.Now.AddMonths(-months) : DateTime.MinValue;
            return UserOrders(r, o => o.Tarih >= from);
        }

        object CancelOrder(Req r)
        {
            if (r.User == null) return NeedLogin(r);
            int id = r.Body["SiparisId"].Int;
            string no = r.Body["SiparisNo"].Str;
            var o = Store.Orders.FirstOrDefault(x => x.KullaniciID == r.User.ID && (id > 0 ? x.SiparisId == id : x.SiparisNo == no));
            if (o == null) return Fail(T(r, "Sipariş bulunamadı.", "Order not found."));
            if (o.Durum == "Iptal") return Fail(T(r, "Sipariş zaten iptal edilmiş.", "The order is already cancelled."));
            if (o.SiparisIptalIstegi) return Fail(T(r, "Bu sipariş için iptal talebi zaten alınmıştır.", "A cancellation has already been requested for this order."));
            if (o.Durum != "Bekliyor") return Fail(T(r, "Hazırlanan veya teslim edilen sipariş iptal edilemez.", "An order being prepared or delivered cannot be cancelled."));
            o.SiparisIptalIstegi = true;
            log.LogInformation("Cancellation requested for order {No}", o.SiparisNo);
            return Ok(OrderWire(o, r.English), T(r, "Sipariş iptali talebi alınmıştır.", "Your cancellation request has been received."));
        }

        /// <summary>The user's table orders of the last 12 hours that are not cancelled (lines are loaded separately).</summary>
        object TableOrderHeaders(Req r)
        {
            if (r.User == null) return NeedLogin(r);
            var from = Store.Now.AddHours(-12);
            return Ok(Store.Orders.Where(o => o.KullaniciID == r.User.ID && o.MasaNo != "" && o.Durum != "Iptal" && o.Tarih >= from)
                .OrderByDescending(o => o.Tarih).Select(o => OrderWire(o, r.English)));
        }

        object TableOrderLines(Req r)
        {
            if (r.User == null) return NeedLogin(r);
            var o = Store.Orders.FirstOrDefault(x => x.SiparisId == r.QInt("OrderNo") && x.KullaniciID == r.User.ID);
            return o == null ? Fail(T(r, "Sipariş bulunamadı.", "Order not found.")) : Ok(o.Lines.Select(LineWire));
        }
    }
}
