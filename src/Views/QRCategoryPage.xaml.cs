/*
 * Shows the App.MasaNo value and the default company name for the QR flow and binds a new
 * QRCategoryViewModel. The page registers itself in App.OldPageCP so other pages can later restore
 * it. The back button closes the top popup and returns to the QR reader.
 */
using Rg.Plugins.Popup.Services;
using System;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Zalvaren.Dratalio.Mobile.App.Views.QRCode;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QRCategoryPage : ContentPage
    {
        QRCategoryViewModel qrVM;
        public QRCategoryPage()
        {
            InitializeComponent();
            lblMasaNo.Text = "Masa No: " + App.MasaNo;
            lblFirmaName.Text = App.DefaultFirma.Adi;
            qrVM = new QRCategoryViewModel();
            BindingContext = qrVM;
            // SettingsPage's back handler sets MainPage to App.OldPageCP, so this is what it
            // returns to.
            App.OldPageCP = this;
            App.IsBusy = false;
        }
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
            // The reader page replaces MainPage instead of being popped, and returning true
            // suppresses the default back navigation.
            Application.Current.MainPage = new QRCodeReaderPage();
            return true;
        }


        async void ImgSearch_Tapped(object sender, EventArgs e)
        {
            // Set again because another page may have overwritten App.OldPageCP since
            // construction.
            App.OldPageCP = this;
            await PopupNavigation.Instance.PushAsync(new PopupPage.SearchPage(), true);
        }
    }
     
}
