namespace Zalvaren.Dratalio.Mobile.App.Language {
    /// <summary>
    ///   Farklı kültürler ile bir girdi aramak veya diğer güçlü girdi işlevlerini 
    ///   kullanmak için güçlü olarak belirlenmiş dize yerelleştirmeleri dizisini döndüren bir kaynak sınıfı.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ApplicationResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ApplicationResource() {
        }
        
        /// <summary>
        ///   Bu sınıf tarafından kullanılan önbelleğe alınmış ResourceManager örneğini döndürür.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalvaren.Dratalio.Mobile.App.Language.ApplicationResource", typeof(ApplicationResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Bu güçlü olarak ayarlanmış kaynak sınıfı kullanarak tüm kaynak aramaları için geçerli şu anki iş parçacığının CurrentUICulture 
        ///   özelliğini geçersiz kılar.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   &quot;ACIK HESAP&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_acik_hesap {
            get {
                return ResourceManager.GetString("lang_acik_hesap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;AD&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_ad {
            get {
                return ResourceManager.GetString("lang_ad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;AD SOYAD&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_ad_soyad {
            get {
                return ResourceManager.GetString("lang_ad_soyad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ADET&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_adet {
            get {
                return ResourceManager.GetString("lang_adet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Adet Seç&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_adet_sec {
            get {
                return ResourceManager.GetString("lang_adet_sec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ADRES&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_adres {
            get {
                return ResourceManager.GetString("lang_adres", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Adres Ekle&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_adres_ekle {
            get {
                return ResourceManager.GetString("lang_adres_ekle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ADRES EKLEME FORMU&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_adres_ekleme_formu {
            get {
                return ResourceManager.GetString("lang_adres_ekleme_formu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Adres Seç&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_adres_sec {
            get {
                return ResourceManager.GetString("lang_adres_sec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ADRES TARİFİ&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_adres_tarifi {
            get {
                return ResourceManager.GetString("lang_adres_tarifi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ADRESİ SİLMEK İSTEDİĞİNİZDEN EMİN MİSİNİZ?&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_adresi_silmek_istediginizden_eminmisiniz {
            get {
                return ResourceManager.GetString("lang_adresi_silmek_istediginizden_eminmisiniz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Adreslerim&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_adreslerim {
            get {
                return ResourceManager.GetString("lang_adreslerim", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Anasayfa&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_anasayfa {
            get {
                return ResourceManager.GetString("lang_anasayfa", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ara&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_ara {
            get {
                return ResourceManager.GetString("lang_ara", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;AY&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_ay {
            get {
                return ResourceManager.GetString("lang_ay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Banyo&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_banyo {
            get {
                return ResourceManager.GetString("lang_banyo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Barkod&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_barcode {
            get {
                return ResourceManager.GetString("lang_barcode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Barkoda Ait Ürün Bulunamdı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_barkoda_ait_urun_bulunamdi {
            get {
                return ResourceManager.GetString("lang_barkoda_ait_urun_bulunamdi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;BEKLEYEN SİPARİŞLERİM&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_bekleyen_siparislerim {
            get {
                return ResourceManager.GetString("lang_bekleyen_siparislerim", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Bekliyor&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_bekliyor {
            get {
                return ResourceManager.GetString("lang_bekliyor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Beni Hatırla&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_beni_hatirla {
            get {
                return ResourceManager.GetString("lang_beni_hatirla", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Benim Sayfam&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_benim_sayfam {
            get {
                return ResourceManager.GetString("lang_benim_sayfam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Benzer Ürünler&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_benzer_urunler {
            get {
                return ResourceManager.GetString("lang_benzer_urunler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Bilgilendirme&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_bilgilendirme {
            get {
                return ResourceManager.GetString("lang_bilgilendirme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Boya Malzemeleri&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_boya_malzemeleri {
            get {
                return ResourceManager.GetString("lang_boya_malzemeleri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;BOYLAM&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_boylam {
            get {
                return ResourceManager.GetString("lang_boylam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Çamaşır Gereçleri&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_camasir_gerecleri {
            get {
                return ResourceManager.GetString("lang_camasir_gerecleri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Çamaşır Suyu&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_camasir_suyu {
            get {
                return ResourceManager.GetString("lang_camasir_suyu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Çanta&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_canta {
            get {
                return ResourceManager.GetString("lang_canta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ÇIKIŞ&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_cikis {
            get {
                return ResourceManager.GetString("lang_cikis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Çikolata &amp; Gofret&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_cikolata_gofret {
            get {
                return ResourceManager.GetString("lang_cikolata_gofret", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Çok Satanlar&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_cok_satanlar {
            get {
                return ResourceManager.GetString("lang_cok_satanlar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;CVC No&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_cvc_no {
            get {
                return ResourceManager.GetString("lang_cvc_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Defter&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_defter {
            get {
                return ResourceManager.GetString("lang_defter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;DİĞER&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_diger {
            get {
                return ResourceManager.GetString("lang_diger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Dil Değiştir&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_dil_degistir {
            get {
                return ResourceManager.GetString("lang_dil_degistir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Dil Seç&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_dil_sec {
            get {
                return ResourceManager.GetString("lang_dil_sec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Dil Seçimi&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_dil_secimi {
            get {
                return ResourceManager.GetString("lang_dil_secimi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Diller&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_diller {
            get {
                return ResourceManager.GetString("lang_diller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;DOĞRULAMA&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_dogrulama {
            get {
                return ResourceManager.GetString("lang_dogrulama", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Duyurular&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_duyurular {
            get {
                return ResourceManager.GetString("lang_duyurular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;En Yakın Mağaza&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_en_yakin_magaza {
            get {
                return ResourceManager.GetString("lang_en_yakin_magaza", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ENLEM&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_enlem {
            get {
                return ResourceManager.GetString("lang_enlem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;E-POSTA&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_eposta {
            get {
                return ResourceManager.GetString("lang_eposta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ET &amp; TAVUK ÜRÜNLERİ&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_et_urunleri {
            get {
                return ResourceManager.GetString("lang_et_urunleri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;EVET&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_evet {
            get {
                return ResourceManager.GetString("lang_evet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Dratalio&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_dratalio {
            get {
                return ResourceManager.GetString("lang_dratalio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Dratalio&apos;dan çıkmak istiyormusunuz?&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_drataliodan_cikmak_istiyormusunuz {
            get {
                return ResourceManager.GetString("lang_drataliodan_cikmak_istiyormusunuz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Favori Mağazalarım&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_favori_magazalarim {
            get {
                return ResourceManager.GetString("lang_favori_magazalarim", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Favori Ürünlerim&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_favori_urunlerim {
            get {
                return ResourceManager.GetString("lang_favori_urunlerim", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Fırsatlar&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_firsatlar {
            get {
                return ResourceManager.GetString("lang_firsatlar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;AD&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_ad {
            get {
                return ResourceManager.GetString("lang_form_ad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Adres&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_adres {
            get {
                return ResourceManager.GetString("lang_form_adres", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Adres Tarifi*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_adres_tarifi {
            get {
                return ResourceManager.GetString("lang_form_adres_tarifi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Boylam&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_boylam {
            get {
                return ResourceManager.GetString("lang_form_boylam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Enlem&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_enlem {
            get {
                return ResourceManager.GetString("lang_form_enlem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;E-Posta&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_eposta {
            get {
                return ResourceManager.GetString("lang_form_eposta", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Fatura Adresi*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_fatura_adresi {
            get {
                return ResourceManager.GetString("lang_form_fatura_adresi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;İl*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_il {
            get {
                return ResourceManager.GetString("lang_form_il", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;İlçe*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_ilce {
            get {
                return ResourceManager.GetString("lang_form_ilce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kullanıcı Adı*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_kullanici_adi {
            get {
                return ResourceManager.GetString("lang_form_kullanici_adi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mahalle*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_mahalle {
            get {
                return ResourceManager.GetString("lang_form_mahalle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mevcut Şifre*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_mevcut_sifre {
            get {
                return ResourceManager.GetString("lang_form_mevcut_sifre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Şifre*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_sifre {
            get {
                return ResourceManager.GetString("lang_form_sifre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sipariş Açıklamanız&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_siparis_aciklama {
            get {
                return ResourceManager.GetString("lang_form_siparis_aciklama", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sokak Cadde*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_sokak_cadde {
            get {
                return ResourceManager.GetString("lang_form_sokak_cadde", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Soyad&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_soyad {
            get {
                return ResourceManager.GetString("lang_form_soyad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Teslimat Adresiniz*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_teslim_adresi {
            get {
                return ResourceManager.GetString("lang_form_teslim_adresi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Teslim Zamanınız*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_teslim_zamani {
            get {
                return ResourceManager.GetString("lang_form_teslim_zamani", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Yeni Şifre*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_yeni_sifre {
            get {
                return ResourceManager.GetString("lang_form_yeni_sifre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Yeni Şifre Tekrar*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_form_yeni_sifre_tekrar {
            get {
                return ResourceManager.GetString("lang_form_yeni_sifre_tekrar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;GEÇMİŞ SİPARİŞLERİM&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_gecmis_siparislerim {
            get {
                return ResourceManager.GetString("lang_gecmis_siparislerim", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Gıda&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_gida {
            get {
                return ResourceManager.GetString("lang_gida", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Giriş Yap&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_giris_yap {
            get {
                return ResourceManager.GetString("lang_giris_yap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Giyim &amp; Konfeksiyon&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_giyim_konfeksiyon {
            get {
                return ResourceManager.GetString("lang_giyim_konfeksiyon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Gram&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_gram {
            get {
                return ResourceManager.GetString("lang_gram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;GSM No&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_gsm_no {
            get {
                return ResourceManager.GetString("lang_gsm_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;GÜN - AY - YIL&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_gun_ay_yil {
            get {
                return ResourceManager.GetString("lang_gun_ay_yil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Harita&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_harita {
            get {
                return ResourceManager.GetString("lang_harita", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Hatalı Kullanıcı Adı ya da Şifre&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_hatali_kullanici {
            get {
                return ResourceManager.GetString("lang_hatali_kullanici", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;HAYIR&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_hayir {
            get {
                return ResourceManager.GetString("lang_hayir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;İçecek&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_icecek {
            get {
                return ResourceManager.GetString("lang_icecek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;İl&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_il {
            get {
                return ResourceManager.GetString("lang_il", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;İl Seç&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_il_sec {
            get {
                return ResourceManager.GetString("lang_il_sec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;İlçe&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_ilce {
            get {
                return ResourceManager.GetString("lang_ilce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;İlçe Seç&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_ilce_sec {
            get {
                return ResourceManager.GetString("lang_ilce_sec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;İnternet Bağlantınızı Kontrol Ediniz&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_internet_baglantinizi_kontrol_ediniz {
            get {
                return ResourceManager.GetString("lang_internet_baglantinizi_kontrol_ediniz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;İPTAL&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_iptal {
            get {
                return ResourceManager.GetString("lang_iptal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;İptal Edildi&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_iptal_edildi {
            get {
                return ResourceManager.GetString("lang_iptal_edildi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;İptal Et&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_iptal_et {
            get {
                return ResourceManager.GetString("lang_iptal_et", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kabul Ediyorum&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kabul_ediyorum {
            get {
                return ResourceManager.GetString("lang_kabul_ediyorum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kalem&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kalem {
            get {
                return ResourceManager.GetString("lang_kalem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kalemtraş&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kalemtras {
            get {
                return ResourceManager.GetString("lang_kalemtras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Nakit - Kredi Kartıyla Kapıda Ödeme&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kapida_ode {
            get {
                return ResourceManager.GetString("lang_kapida_ode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;KART BİLGİLERİ&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kart_bilgileri {
            get {
                return ResourceManager.GetString("lang_kart_bilgileri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;KART NO&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kart_no {
            get {
                return ResourceManager.GetString("lang_kart_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;KART SAHİBİ&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kart_sahibi {
            get {
                return ResourceManager.GetString("lang_kart_sahibi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kartın arka yüzündeki 3 rakam&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kartin_arka_yuzundeki_3_rakam {
            get {
                return ResourceManager.GetString("lang_kartin_arka_yuzundeki_3_rakam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kategoriler&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kategoriler {
            get {
                return ResourceManager.GetString("lang_kategoriler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;KAYDET&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kaydet {
            get {
                return ResourceManager.GetString("lang_kaydet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kendim Alacağım&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kendim_alacagim {
            get {
                return ResourceManager.GetString("lang_kendim_alacagim", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kilogram&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kilogram {
            get {
                return ResourceManager.GetString("lang_kilogram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kilometre&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kilometre {
            get {
                return ResourceManager.GetString("lang_kilometre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Koli&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_koli {
            get {
                return ResourceManager.GetString("lang_koli", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Konum Bilgisi&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_konum_bilgisi {
            get {
                return ResourceManager.GetString("lang_konum_bilgisi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mevcut konum bilgilerinizi kullanmak istiyor musunuz?&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_konum_bilgisi_sourunu {
            get {
                return ResourceManager.GetString("lang_konum_bilgisi_sourunu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kredi - Banka Kartı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kredi_banka_karti {
            get {
                return ResourceManager.GetString("lang_kredi_banka_karti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kredi Kartı Bilgilerini Kontrol Ediniz&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kredi_karti_bilgilerini_kontrol_ediniz {
            get {
                return ResourceManager.GetString("lang_kredi_karti_bilgilerini_kontrol_ediniz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kullanıcı Adı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kullanici_adi {
            get {
                return ResourceManager.GetString("lang_kullanici_adi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kullanıcı Adı ve Şifre Boş Geçilemez&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kullanici_adi_sifre_alani_bos_olamaz {
            get {
                return ResourceManager.GetString("lang_kullanici_adi_sifre_alani_bos_olamaz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;KULLANICI ADINIZ&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kullanici_adiniz {
            get {
                return ResourceManager.GetString("lang_kullanici_adiniz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Kullanıcı Adı veya Şifre Alanı Boş Bırakılamaz&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_kullanizi_adi_sifre_alani_bos_birakilamaz {
            get {
                return ResourceManager.GetString("lang_kullanizi_adi_sifre_alani_bos_birakilamaz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Litre&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_litre {
            get {
                return ResourceManager.GetString("lang_litre", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Lütfen bilgileri eksiksiz doldurun&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_lutfen_bilgileri_eksiksiz_doldurun {
            get {
                return ResourceManager.GetString("lang_lutfen_bilgileri_eksiksiz_doldurun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Lütfen bir ürün giriniz&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_lutfen_bir_urun_giriniz {
            get {
                return ResourceManager.GetString("lang_lutfen_bir_urun_giriniz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Lütfen kullanıcı adınızı girin&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_lutfen_kullanici_adınızı_girin {
            get {
                return ResourceManager.GetString("lang_lutfen_kullanici_adınızı_girin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Lütfen Poşet/Çanta Adetine Seçim Yapınız&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_lutfen_poset_canta_adet_seciniz {
            get {
                return ResourceManager.GetString("lang_lutfen_poset_canta_adet_seciniz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Lütfen sms kodunuzu girin&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_lutfen_sms_kodunuzu_girin {
            get {
                return ResourceManager.GetString("lang_lutfen_sms_kodunuzu_girin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Lütfen urun ya da magaza giriniz&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_lutfen_urun_magaza_giriniz {
            get {
                return ResourceManager.GetString("lang_lutfen_urun_magaza_giriniz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mağaza Bul&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_magaza_bul {
            get {
                return ResourceManager.GetString("lang_magaza_bul", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Magaza favorilerden çıkarıldı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_magaza_favorilere_cikarildi {
            get {
                return ResourceManager.GetString("lang_magaza_favorilere_cikarildi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Magaza favorilere eklendi&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_magaza_favorilere_eklendi {
            get {
                return ResourceManager.GetString("lang_magaza_favorilere_eklendi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mağaza favorilere eklenemedi&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_magaza_favorilere_eklenemedi {
            get {
                return ResourceManager.GetString("lang_magaza_favorilere_eklenemedi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mağaza Getir&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_magaza_getir {
            get {
                return ResourceManager.GetString("lang_magaza_getir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mağaza Teslimat Hizmeti Vermiyor&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_magaza_hizmet_disi {
            get {
                return ResourceManager.GetString("lang_magaza_hizmet_disi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mağazalar&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_magazalar {
            get {
                return ResourceManager.GetString("lang_magazalar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mağazaya Ait Duyuru Bulunamadı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_magazaya_ait_duyuru_bulunamadi {
            get {
                return ResourceManager.GetString("lang_magazaya_ait_duyuru_bulunamadi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mahalle&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_mahalle {
            get {
                return ResourceManager.GetString("lang_mahalle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mahalle Seç&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_mahalle_sec {
            get {
                return ResourceManager.GetString("lang_mahalle_sec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;MESAFELİ SATIŞ SÖZLEŞMESİ&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_mesafeli_satis_sozlesme {
            get {
                return ResourceManager.GetString("lang_mesafeli_satis_sozlesme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mesafeli Satış Sözleşmesini Okuyun Kabul Edin&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_mesafeli_satis_sozlesmesini_oku_kabul {
            get {
                return ResourceManager.GetString("lang_mesafeli_satis_sozlesmesini_oku_kabul", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mesafeli Satış Sözleşmesini Okudum&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_mesafeli_satis_sozlesmesini_okudum {
            get {
                return ResourceManager.GetString("lang_mesafeli_satis_sozlesmesini_okudum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mevcut Konuma Ulaşılamadı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_mevcut_konuma_ulasilamadi {
            get {
                return ResourceManager.GetString("lang_mevcut_konuma_ulasilamadi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Mevcut Şifreyi Yanlış Girdiniz&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_mevcut_sifrenizi_yanlis_girdiniz {
            get {
                return ResourceManager.GetString("lang_mevcut_sifrenizi_yanlis_girdiniz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Min. Sipariş Tutarı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_min_siparis_tutari {
            get {
                return ResourceManager.GetString("lang_min_siparis_tutari", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Min. Teslim Süresi&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_min_teslim_suresi {
            get {
                return ResourceManager.GetString("lang_min_teslim_suresi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Nakit&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_nakit {
            get {
                return ResourceManager.GetString("lang_nakit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ödeme Türü&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_odeme_turu {
            get {
                return ResourceManager.GetString("lang_odeme_turu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ödeme Türü Seçiniz&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_odeme_turu_seciniz {
            get {
                return ResourceManager.GetString("lang_odeme_turu_seciniz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ödeme Tutarı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_odeme_tutari {
            get {
                return ResourceManager.GetString("lang_odeme_tutari", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ödeme Yap &amp; Siparişi Tamamla&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_odeme_yap_siparisi_tamamla {
            get {
                return ResourceManager.GetString("lang_odeme_yap_siparisi_tamamla", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Onaylandı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_onaylandı {
            get {
                return ResourceManager.GetString("lang_onaylandı", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;OTOMATİK TARAMA YAPILACAKTIR&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_otomatik_tarama_yapilacaktir {
            get {
                return ResourceManager.GetString("lang_otomatik_tarama_yapilacaktir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Özel Kod 4&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_ozelkod4 {
            get {
                return ResourceManager.GetString("lang_ozelkod4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Paket&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_paket {
            get {
                return ResourceManager.GetString("lang_paket", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Para Birimi&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_para_birimi {
            get {
                return ResourceManager.GetString("lang_para_birimi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;TL&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_para_birimi_tl {
            get {
                return ResourceManager.GetString("lang_para_birimi_tl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;POS CİHAZI&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_pos_cihazi {
            get {
                return ResourceManager.GetString("lang_pos_cihazi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Poşet&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_poset {
            get {
                return ResourceManager.GetString("lang_poset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Poşet &amp; Çanta Seç&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_poset_canta_sec {
            get {
                return ResourceManager.GetString("lang_poset_canta_sec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sebze &amp; Meyve&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sebze_meyve {
            get {
                return ResourceManager.GetString("lang_sebze_meyve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Seçime Uygun Adres Önerileri&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_secime_uygun_adres_onerileri {
            get {
                return ResourceManager.GetString("lang_secime_uygun_adres_onerileri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Seçtiğiniz kriterler ile uyumlu mağaza bulunamamıştır&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sectiginiz_kriterler_ait_magza_yok {
            get {
                return ResourceManager.GetString("lang_sectiginiz_kriterler_ait_magza_yok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SEPETE EKLE&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sepete_ekle {
            get {
                return ResourceManager.GetString("lang_sepete_ekle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sepete Geri Dön&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sepete_geri_don {
            get {
                return ResourceManager.GetString("lang_sepete_geri_don", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sepetim&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sepetim {
            get {
                return ResourceManager.GetString("lang_sepetim", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sepetinizde başka mağazalara ait ürün var&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sepetinizde_baska_magazalara_ait_urun_var {
            get {
                return ResourceManager.GetString("lang_sepetinizde_baska_magazalara_ait_urun_var", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sepetinizde Ürün Bulunmamaktadır&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sepetinizde_urun_bulunmamaktadir {
            get {
                return ResourceManager.GetString("lang_sepetinizde_urun_bulunmamaktadir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sepetten Çıkar&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sepetten_cikar {
            get {
                return ResourceManager.GetString("lang_sepetten_cikar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sunucu adresi örneğini gösteren yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_server_adres_ornek {
            get {
                return ResourceManager.GetString("lang_server_adres_ornek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SUNUCU ADRESİ&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_server_adresi {
            get {
                return ResourceManager.GetString("lang_server_adresi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Service&apos;e bağlanılmadı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_service_baglanilamadi {
            get {
                return ResourceManager.GetString("lang_service_baglanilamadi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ŞİFRE DEĞİŞTİR&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sifre_degistir {
            get {
                return ResourceManager.GetString("lang_sifre_degistir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Şifreler uyuşmuyor&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sifreler_uyusmuyor {
            get {
                return ResourceManager.GetString("lang_sifreler_uyusmuyor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Şifremi Unuttum&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sifremi_unuttum {
            get {
                return ResourceManager.GetString("lang_sifremi_unuttum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;ŞİFRENİZ&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sifreniz {
            get {
                return ResourceManager.GetString("lang_sifreniz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Şifreniz sisteme kayıtlı GSM&apos;e gönderilecektir&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sifreniz_sisteme_kayitli_gsm_gonderilecektir {
            get {
                return ResourceManager.GetString("lang_sifreniz_sisteme_kayitli_gsm_gonderilecektir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sil&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sil {
            get {
                return ResourceManager.GetString("lang_sil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Silgi&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_silgi {
            get {
                return ResourceManager.GetString("lang_silgi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SİMDİ ÖDE!&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_simdi_ode {
            get {
                return ResourceManager.GetString("lang_simdi_ode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sipariş Açıklaması&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_siparis_aciklamasi {
            get {
                return ResourceManager.GetString("lang_siparis_aciklamasi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sipariş Adeti&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_siparis_adeti {
            get {
                return ResourceManager.GetString("lang_siparis_adeti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sipariş Detayı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_siparis_detayi {
            get {
                return ResourceManager.GetString("lang_siparis_detayi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sipariş Durumu&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_siparis_durumu {
            get {
                return ResourceManager.GetString("lang_siparis_durumu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Siparişi iptal etmek istediğinizden emin misiniz?&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_siparis_iptal_confirm {
            get {
                return ResourceManager.GetString("lang_siparis_iptal_confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sipariş iptali talebi alınmıştır&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_siparis_iptali_talebi_alindi {
            get {
                return ResourceManager.GetString("lang_siparis_iptali_talebi_alindi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sipariş No&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_siparis_no {
            get {
                return ResourceManager.GetString("lang_siparis_no", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sipariş Tarihi&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_siparis_tarihi {
            get {
                return ResourceManager.GetString("lang_siparis_tarihi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Siparişe Devam Et&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_siparise_devam_et {
            get {
                return ResourceManager.GetString("lang_siparise_devam_et", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SİPARİŞİ TAMAMLA&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_siparisi_tamamla {
            get {
                return ResourceManager.GetString("lang_siparisi_tamamla", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Siparişiniz başarıyla alınmıştır&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_siparisiniz_basarili_alinmistir {
            get {
                return ResourceManager.GetString("lang_siparisiniz_basarili_alinmistir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SMS&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sms {
            get {
                return ResourceManager.GetString("lang_sms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SMS Kodu Girin*&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sms_kodu_girin {
            get {
                return ResourceManager.GetString("lang_sms_kodu_girin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sokak Cadde&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sokak_cadde {
            get {
                return ResourceManager.GetString("lang_sokak_cadde", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Sokak Cadde Seç&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sokak_cadde_sec {
            get {
                return ResourceManager.GetString("lang_sokak_cadde_sec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SON 6 AY&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_son_alti_ay {
            get {
                return ResourceManager.GetString("lang_son_alti_ay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SON 1 AY&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_son_bir_ay {
            get {
                return ResourceManager.GetString("lang_son_bir_ay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SON 1 YIL&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_son_bir_yil {
            get {
                return ResourceManager.GetString("lang_son_bir_yil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Son Kullanım Tarihi&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_son_kullanim_tarihi {
            get {
                return ResourceManager.GetString("lang_son_kullanim_tarihi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SON 3 AY&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_son_uc_ay {
            get {
                return ResourceManager.GetString("lang_son_uc_ay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SOYAD&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_soyad {
            get {
                return ResourceManager.GetString("lang_soyad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;SÜT &amp; SÜT ÜRÜNLERİ&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_sut_urunleri {
            get {
                return ResourceManager.GetString("lang_sut_urunleri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Tamam&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_tamam {
            get {
                return ResourceManager.GetString("lang_tamam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Tarihe Göre S.&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_tarihe_gore_sirala {
            get {
                return ResourceManager.GetString("lang_tarihe_gore_sirala", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Telefon Numaranızın Başında (0) Olmamalı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_telefon_numaranizin_basinda_0_olmamali {
            get {
                return ResourceManager.GetString("lang_telefon_numaranizin_basinda_0_olmamali", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Temizlik &amp; Deterjan&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_temizlik_deterjan {
            get {
                return ResourceManager.GetString("lang_temizlik_deterjan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Teslim Zamanı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_teslim_zamani {
            get {
                return ResourceManager.GetString("lang_teslim_zamani", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Teslim Zamanı Seç&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_teslim_zamani_sec {
            get {
                return ResourceManager.GetString("lang_teslim_zamani_sec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Toplam&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_toplam {
            get {
                return ResourceManager.GetString("lang_toplam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Toplam Tutar&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_toplam_tutar {
            get {
                return ResourceManager.GetString("lang_toplam_tutar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Lütfen tüm alanları doldurunuz...&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_tum_alanlari_doldururunuz {
            get {
                return ResourceManager.GetString("lang_tum_alanlari_doldururunuz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Tümü&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_tumu {
            get {
                return ResourceManager.GetString("lang_tumu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Tümünü Gör&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_tumunu_gor {
            get {
                return ResourceManager.GetString("lang_tumunu_gor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ülke&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_ulke {
            get {
                return ResourceManager.GetString("lang_ulke", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ülke Seç&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_ulke_sec {
            get {
                return ResourceManager.GetString("lang_ulke_sec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ürün Ara&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_urun_ara {
            get {
                return ResourceManager.GetString("lang_urun_ara", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Lütfen Ürün Barkodunu Okutunuz&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_urun_barkodunu_okutunuz {
            get {
                return ResourceManager.GetString("lang_urun_barkodunu_okutunuz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ürün Bulunamadı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_urun_bulunamadi {
            get {
                return ResourceManager.GetString("lang_urun_bulunamadi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ürün Detayı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_urun_detayi {
            get {
                return ResourceManager.GetString("lang_urun_detayi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ürün favorilerden kaldırıldı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_urun_favorilerden_cikarildi {
            get {
                return ResourceManager.GetString("lang_urun_favorilerden_cikarildi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ürün favorilere eklenemedi&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_urun_favorilere_eklenemedi {
            get {
                return ResourceManager.GetString("lang_urun_favorilere_eklenemedi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ürün favorilere eklenmiştir&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_urun_favorilere_eklenmistir {
            get {
                return ResourceManager.GetString("lang_urun_favorilere_eklenmistir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ürün Mağaza Adı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_urun_magaza_adi {
            get {
                return ResourceManager.GetString("lang_urun_magaza_adi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Ürünler&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_urunler {
            get {
                return ResourceManager.GetString("lang_urunler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Uyarı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_uyari {
            get {
                return ResourceManager.GetString("lang_uyari", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Üye Giriş Ekranı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_uye_giris_ekrani {
            get {
                return ResourceManager.GetString("lang_uye_giris_ekrani", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Üye Ol&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_uye_ol {
            get {
                return ResourceManager.GetString("lang_uye_ol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Üyelik Formu&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_uyelik_formu_base {
            get {
                return ResourceManager.GetString("lang_uyelik_formu_base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Üye Kaydınız Tamamlanmıştır&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_uyelik_kaydiniz_alindi {
            get {
                return ResourceManager.GetString("lang_uyelik_kaydiniz_alindi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Uzaklık&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_uzaklik {
            get {
                return ResourceManager.GetString("lang_uzaklik", resourceCulture);
            }
        }
        
        /// <summary>
        ///   E-ticaret altyapısını belirten yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_pridara_eticaret_sistemleri_ile_hazirlanmis {
            get {
                return ResourceManager.GetString("lang_pridara_eticaret_sistemleri_ile_hazirlanmis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Yemek Kartı&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_yemek_karti {
            get {
                return ResourceManager.GetString("lang_yemek_karti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;YIL&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_yil {
            get {
                return ResourceManager.GetString("lang_yil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Yıldızlı Alanları Doldurunuz&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_yildizli_alanları_doldurunuz {
            get {
                return ResourceManager.GetString("lang_yildizli_alanları_doldurunuz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   &quot;Yiyecek&quot; benzeri yerelleştirilmiş bir dize arar.
        /// </summary>
        public static string lang_yiyecek {
            get {
                return ResourceManager.GetString("lang_yiyecek", resourceCulture);
            }
        }
    }
}
