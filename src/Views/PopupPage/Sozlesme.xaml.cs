/*
 * Fills a contract popup with seller, buyer, delivery, billing and payment details taken from the
 * static App state, then reports the user's choice. Both buttons clear App.IsBusy, send a
 * "Sozlesme" message with this page as sender, carrying false for close or true for accept, and
 * then pop the popup with animation.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views.PopupPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Sozlesme : Rg.Plugins.Popup.Pages.PopupPage
    {

        public Sozlesme()
        {
            // InitializeComponent must run first, because it creates the named labels from the
            // XAML; setting their Text before it would hit null fields.
            InitializeComponent();

            // App.DefaultFirma, App.User and App.BasketOrderCard must all be set before this page
            // is built; a null one throws NullReferenceException here.
            lblUnvani.Text = "Unvanı: " + App.DefaultFirma.Unvan;
            lblAdres.Text = "Adres: " + App.DefaultFirma.Address;
            lblTelefon.Text = "Telefon: " + App.DefaultFirma.Telefon;
            lblFaks.Text = "Faks: " + App.DefaultFirma.FaxNo;
            lblEposta.Text = "E-Posta: " + App.DefaultFirma.FirmaMail;
            lblTeslimEdilecekKisi.Text = "Teslim Edilecek Kişi: " + App.User.Ad + " " + App.User.Soyad;
            lblTeslimatAdresi.Text = "Teslimat Adresi: " + App.BasketOrderCard.Address;
            lblTeslimatTelefon.Text = "Telefon: " + App.User.Telefon;
            lblTeslimatFaks.Text = "Fax: ";
            lblEpostaKulAdi.Text = "E-posta/Kullanıcı Adı: " + App.User.MailAdres + " / " + App.User.KullaniciAdi;
            lblOdemeSekliPlani.Text = "Ödeme Şekli ve Planı: " + App.BasketOrderCard.OdemeTuru;
            lblTeslimat_Adresi.Text = "Teslimat Adresi: " + App.BasketOrderCard.Address;
            // Address parts are joined with single spaces, and string concatenation turns a null
            // part into an empty string, so a missing Mahalle leaves two spaces between Adres and
            // SokakCadde.
            lblFaturaAdresi.Text = "Fatura Adresi: " + App.BasketOrderCard.FaturaAddressModel.Adres + " " + App.BasketOrderCard.FaturaAddressModel.Mahalle + " " + App.BasketOrderCard.FaturaAddressModel.SokakCadde + " " + App.BasketOrderCard.FaturaAddressModel.Ilce + " " + App.BasketOrderCard.FaturaAddressModel.Il;
            // Order, delivery and signature dates all read the current device date at
            // construction, formatted as zero-padded day.month.four-digit year.
            lblSiparisTarihi.Text = "Sipariş Tarihi: " + DateTime.Now.ToString("dd.MM.yyyy");
            lblTeslimatTarihi.Text = "Teslimat Tarihi: " + DateTime.Now.ToString("dd.MM.yyyy");
            lblTeslimatSekli.Text = "Teslimat Şekli: Adrese Teslim ve/veya Kendim Alacağım";
            lblFatura_AdSoyad.Text = "Ad Soyad: " + App.User.Ad + " " + App.User.Soyad;
            lblFatura_Adres.Text = "Adres: " + App.BasketOrderCard.FaturaAddressModel.Adres + " " + App.BasketOrderCard.FaturaAddressModel.Mahalle + " " + App.BasketOrderCard.FaturaAddressModel.SokakCadde + " " + App.BasketOrderCard.FaturaAddressModel.Ilce + " " + App.BasketOrderCard.FaturaAddressModel.Il;
            lblFatura_EpostaKulAdi.Text = "E-posta/Kullanıcı Adı: " + App.User.MailAdres + " / " + App.User.KullaniciAdi;
            lblFatura_Telefon.Text = "Telefon: " + App.User.Telefon;
            lblFatura_Faks.Text = "Fax: ";
            lblSatici.Text = "SATICI: " + App.DefaultFirma.Adi;
            lblAlici.Text = "ALICI: " + App.User.Ad + " " + App.User.Soyad;
            lblSatisTarih.Text = "TARİH: " + DateTime.Now.ToString("dd.MM.yyyy");
        }

        async void BtnClosePopup_Clicked(System.Object sender, System.EventArgs e)
        {
            App.IsBusy = false;
            // The message is sent before the popup is popped; false marks closing without
            // accepting.
            MessagingCenter.Send(this, "Sozlesme", false);
            // Close popup
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void BtnKabulSozlesme_Clicked(System.Object sender, System.EventArgs e)
        {
            App.IsBusy = false;
            // Same steps as the close handler, but true marks acceptance for "Sozlesme"
            // subscribers.
            MessagingCenter.Send(this, "Sozlesme", true);
            // Close popup
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
