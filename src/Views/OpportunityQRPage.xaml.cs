/*
 * Shows the table number and the default firm's name, with an OpportunityQRViewModel that is given
 * this page. Search stores this page in App.OldPageCP before opening its popup, and the back
 * button makes whatever App.OldPageCP holds the app's main page.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Zalvaren.Dratalio.Mobile.App.ViewModels;
using Zalvaren.Dratalio.Mobile.App.Views.PopupPage;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Zalvaren.Dratalio.Mobile.App.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpportunityQRPage : ContentPage
    {
        public OpportunityQRPage()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            BindingContext = new OpportunityQRViewModel(this);

            App.IsBusy = false;

            // The top popup is removed without waiting, so the page can finish building while the
            // pop runs.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();

            lblMasaNo.Text = "Masa No: " + App.MasaNo;
            lblFirmaName.Text = App.DefaultFirma.Adi;
        }
        private async void ImgSearch_Tapped(object sender, EventArgs e)
        {
            App.OldPageCP = this;
            await PopupNavigation.Instance.PushAsync(new SearchPage());
        }

        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();

            // Returning true stops the platform's own back handling, so swapping the main page is
            // the only thing that happens.
            Application.Current.MainPage = App.OldPageCP;
            return true;
        }
    }
}
